/*
 * Profile settings: the chart modes and extended profile types, a comparison switch, whether the
 * line starts by the short side, and the chart line style.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile;

namespace MiraTo.M3DApp.M3DProperties
{
    public interface IProfileConfig
    {
        MiraTo.M3DUI.Profile.ProfileChartModeIndex[] ProfileMode { get; }
        MiraTo.M3DUI.Profile.Extend.IExtendProfileType[] ExtendProfileMode { get; }
        bool ComparisonProfile { get; }
        bool ProfileLineInitLocationByShortSide { get; }

        ProfileChartLineStyle ChartLineStyle { get; }
    }
}
