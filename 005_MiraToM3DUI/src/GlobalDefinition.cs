/*
 * Defines two shared enums with fixed integer values: the result list filter, All or Mode, and the
 * ROI shape, rectangle, ellipse or free.
 */
using System.Resources;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI
{
    #region Enums

    /// <summary>
    /// 結果リストの絞り込みを示す列挙型です。
    /// </summary>
    public enum ResultListFilterIndex
    {
        All = 0,
        Mode = 1
    }

    /// <summary>
    /// ROIの形状を示す列挙型です。
    /// </summary>
    public enum RoiIndex
    {
        Rectangle = 0,
        Ellipse = 1,
        Free = 2
    }

    #endregion
}
