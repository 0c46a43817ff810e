/*
 * Filters one Profile into another, configured by a parameter object. The result goes into dest
 * rather than coming back as a return value.
 */
namespace MiraTo.Imaging.Profile
{
    public interface IProfileFilter
    {
        //--------------------------------------------------------------------------
        // メソッド
        //--------------------------------------------------------------------------

        void Do(Profile src, Profile dest, IProfileFilterParameter parameter);
    }
}
