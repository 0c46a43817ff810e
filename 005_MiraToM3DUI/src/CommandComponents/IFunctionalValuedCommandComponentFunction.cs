/*
 * Declares a two-way conversion between an integer stored value and a double displayed value.
 */
namespace MiraTo.M3DUI.CommandComponents
{
    public interface IFunctionalValuedCommandComponentFunction
    {
        //---------------------------------------------------------------------
        // Methods

        double CalcDisplayValue(int orgValue);

        int CalcOrgValue(double dispValue);
    }
}
