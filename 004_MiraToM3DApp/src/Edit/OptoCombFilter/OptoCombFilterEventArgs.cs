/*
 * Carries a filter object, its kind and an untyped parameter through an event. The constructor
 * stores all three, and the read-only properties return them unchanged, so the values cannot
 * change after the args are built. FilterParameter is typed object, so a handler has to cast it
 * before use.
 */
using System;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 干渉光フィルタ
    /// </summary>
    class OptoCombFilterEventArgs : System.EventArgs
    {
        /// <summary>
        /// 干渉光フィルタ
        /// </summary>
        private IOptoCombFilter filter;

        /// <summary>
        /// フーリエフィルタ種類
        /// </summary>
        private EditingTypeOptoCombFilter.FilterType filterType;

        /// <summary>
        /// フーリエフィルタのパラメータ
        /// </summary>
        private object filterParameter;

        /// <summary>
        /// コンストラク
        /// </summary>
        public OptoCombFilterEventArgs(IOptoCombFilter filter,
            EditingTypeOptoCombFilter.FilterType filterType, object filterParameter)
        {
            // No null checks are made, so a null filter or parameter is stored and later returned
            // as is.
            this.filter = filter;
            this.filterType = filterType;
            this.filterParameter = filterParameter;
        }

        /// <summary>
        /// フィルタ処理
        /// </summary>
        public IOptoCombFilter Filter
        {
            get
            {
                return filter;
            }
        }

        /// <summary>
        /// フーリエフィルタ種類
        /// </summary>
        public EditingTypeOptoCombFilter.FilterType FilterType
        {
            get
            {
                return filterType;
            }
        }

        /// <summary>
        ///  干渉光フィルタのパラメータ
        /// </summary>
        public object FilterParameter
        {
            get
            {
                // Returned exactly as passed to the constructor; the kind of object depends on
                // whoever raised the event.
                return filterParameter;
            }
        }
    }

}
