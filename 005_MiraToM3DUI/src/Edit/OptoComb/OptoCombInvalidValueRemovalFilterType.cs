/*
 * Chooses the filter that removes invalid values: a mean filter or a median filter, implicitly
 * numbered 0 and 1.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.Edit.OptoComb
{
    public enum OptoCombInvalidValueRemovalFilterType
    {
        /// <summary>
        /// 平均値フィルタ
        /// </summary>
        [Description("平均値フィルタ")]
        Mean,

        /// <summary>
        /// 中央値フィルタ
        /// </summary>
        [Description("中央値フィルタ")]
        Median
    }
}
