/*
 * Base for graph filter steps. It pairs a filter with optional parameters, both fixed at
 * construction, and adds an Enable flag that defaults to true. Subclasses implement Do to process
 * an image within a region of interest.
 */
using MiraTo.Imaging.Filter;

namespace MiraTo.Imaging.GraphFilter
{
    /// <summary>
    /// グラフフィルタの基底クラス
    /// 
    /// フィルタとそのパラメータを保持し、VsFilterGraph から順に実行されます。
    /// </summary>
    public abstract class VsGraphFilterBase : IVsGraphFilter
    {
        private bool enable = true;
        private readonly IVsFilter filter;
        private readonly IVsFilterParameters filterParameters;

        /// <summary>
        /// With this constructor FilterParameters stays null.
        /// </summary>
        protected VsGraphFilterBase(IVsFilter filter)
            : this(filter, null)
        {
        }

        protected VsGraphFilterBase(IVsFilter filter, IVsFilterParameters filterParameters)
        {
            this.filter = filter;
            this.filterParameters = filterParameters;
        }

        /// <summary>
        /// 実行するかどうか（既定は実行する）
        /// </summary>
        public bool Enable
        {
            get { return this.enable; }
            // The flag is only stored here, and any skipping of a disabled step is left to the
            // caller.
            set { this.enable = value; }
        }

        /// <summary>
        /// 処理を行うフィルタ
        /// </summary>
        public IVsFilter Filter
        {
            get { return this.filter; }
        }

        public IVsFilterParameters FilterParameters
        {
            get { return this.filterParameters; }
        }

        /// <summary>
        /// Each subclass defines how the image and region are used and which image is returned.
        /// </summary>
        public abstract IVsiImage Do(IVsiImage image, IRoi roi);
    }
}
