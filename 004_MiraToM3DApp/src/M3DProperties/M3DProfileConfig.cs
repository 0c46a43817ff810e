/*
 * Supplies fixed profile settings: every chart mode, the standard extended profile types,
 * comparison enabled, no short-side line placement, and one shared line style.
 */
using System;
using System.Collections.Generic;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DApp.M3DProperties
{
    public sealed class M3DProfileConfig : IProfileConfig
    {
        #region Implementation of IProfileConfig

        public ProfileChartModeIndex[] ProfileMode
        {
            // Enum.GetValues builds a new array of every value, ordered by underlying value.
            get { return (ProfileChartModeIndex[])Enum.GetValues(typeof(ProfileChartModeIndex)); }
        }

        public IExtendProfileType[] ExtendProfileMode
        {
            get
            {
                // Copying through a list gives each caller its own array, leaving
                // ExtendProfileStandardType.All untouched.
                List<IExtendProfileType> types = new List<IExtendProfileType>();
                types.AddRange(ExtendProfileStandardType.All);
                return types.ToArray();
            }
        }

        public bool ComparisonProfile
        {
            get { return true; }
        }

        public bool ProfileLineInitLocationByShortSide
        {
            get { return false; }
        }

        /// <summary>
        /// Each get returns this one instance, so changes to it persist.
        /// </summary>
        private ProfileChartLineStyle chartLineStyle = new ProfileChartLineStyle();
        public ProfileChartLineStyle ChartLineStyle
        {
            get { return this.chartLineStyle; }

        }

        #endregion
    }
}
