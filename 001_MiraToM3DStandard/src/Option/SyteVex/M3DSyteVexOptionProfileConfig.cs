/*
 * Adds the depth option's profile type to the base configuration and reads one startup flag that
 * decides whether profile lines start on the short side.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.SyteVex;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DStandard.Option.SyteVex
{
    internal class M3DSyteVexOptionProfileConfig : M3DOptionProfileConfig
    {
        private bool profileLineInitLocationByShortSide;

        public M3DSyteVexOptionProfileConfig(IProfileConfig _baseConfig)
            : base(_baseConfig)
        {
            // Only the existence of this file in the program folder counts: its content is never
            // read, and it is checked once, at construction.
            var shortSideFlagFile = Path.Combine(Application.StartupPath, "$ProfileLineShort");
            this.profileLineInitLocationByShortSide = File.Exists(shortSideFlagFile);
        }

        public override IExtendProfileType[] ExtendProfileMode
        {
            get
            {
                var ret = new List<IExtendProfileType>();
                ret.AddRange(base.ExtendProfileMode);
                ret.Add(ExtendSyteVexOptionType.Instance);
                return ret.ToArray();
            }
        }

        public override bool ProfileLineInitLocationByShortSide { get { return this.profileLineInitLocationByShortSide; } }
    }
}
