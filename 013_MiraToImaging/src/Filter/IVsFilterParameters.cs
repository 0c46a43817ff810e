/*
 * Lets a filter's parameter set check itself against an image and answer true or false.
 */
namespace MiraTo.Imaging.Filter
{
    public interface IVsFilterParameters
    {
        //--------------------------------------------------------------------------
        // メソッド
        //--------------------------------------------------------------------------

        bool Validate(IVsiImage image);
    }
}
