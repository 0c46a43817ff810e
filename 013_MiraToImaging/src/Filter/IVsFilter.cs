/*
 * Declares a filter contract taking source and destination images, a region and a parameter
 * object, with one overload that adds a parallel-processing flag.
 */
namespace MiraTo.Imaging.Filter
{
    public interface IVsFilter
    {
        //--------------------------------------------------------------------------
        // メソッド
        //--------------------------------------------------------------------------

        void Do(
            IVsiImage src,
            IVsiImage dest,
            IRoi roi,
            IVsFilterParameters parameter);

        /// <summary>
        /// Same inputs as above, plus a flag that chooses parallel or serial processing.
        /// </summary>
        void Do(
            IVsiImage src,
            IVsiImage dest,
            IRoi roi,
            IVsFilterParameters parameter,
            bool parallelProc);
    }
}
