/*
 * Adds an IsVisible overload for profile chart modes; the overload for measurement modes is
 * inherited, so implementations answer both.
 */
using MiraTo.M3DUI.Profile;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public interface IDisplayProfileColumn : IDisplayMeasurementColumn
    {
        /// <summary>
        /// 指定したプロファイル線モードに対してこのカラムを表示するか
        /// </summary>
        bool IsVisible(ProfileChartModeIndex profileChartMode);
    }
}
