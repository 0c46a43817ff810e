/*
 * Lists seven profile chart modes with fixed values, Basic 0 through Comparison 6; the D2 and D3
 * profile palettes take one in ShowValueControl.
 */
using System;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイルチャートの機能モードを示す列挙型です。
    /// </summary>
    public enum ProfileChartModeIndex
    {
        Basic = 0,
        Angle = 1,
        Radius = 2,
        StepHigh = 3,
        Extend = 4,
        Width = 5,
        Comparison = 6
    }
}
