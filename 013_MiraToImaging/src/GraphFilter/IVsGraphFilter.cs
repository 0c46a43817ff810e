/*
 * Describes a filter stage that can be switched on or off and that exposes its parameter set. It
 * returns an image built from an input image and a region, instead of writing into a destination.
 */
using MiraTo.Imaging.Filter;

namespace MiraTo.Imaging.GraphFilter
{
    public interface IVsGraphFilter
    {
        //--------------------------------------------------------------------------
        // プロパティ
        //--------------------------------------------------------------------------

        bool Enable
        {
            get;
            set;
        }
        /// <summary>
        /// Uses the same parameter type as IVsFilter, so the set can be validated against an image.
        /// </summary>
        IVsFilterParameters FilterParameters { get; }

        //--------------------------------------------------------------------------
        // メソッド
        //--------------------------------------------------------------------------

        IVsiImage Do(IVsiImage image, IRoi roi);
    }
}
