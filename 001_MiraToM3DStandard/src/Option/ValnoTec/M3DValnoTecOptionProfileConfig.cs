/*
 * Adds the abrasion loss option's profile type after the base configuration's profile types. The
 * property builds a new array on every read, so changes a caller makes to the result do not affect
 * later reads.
 */
using System.Collections.Generic;

using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.ValnoTec;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DStandard.Option.ValnoTec
{
    internal class M3DValnoTecOptionProfileConfig : M3DOptionProfileConfig
    {
        public M3DValnoTecOptionProfileConfig(IProfileConfig _baseConfig)
            : base(_baseConfig)
        {
        }

        public override IExtendProfileType[] ExtendProfileMode
        {
            get
            {
                var ret = new List<IExtendProfileType>();
                ret.AddRange(base.ExtendProfileMode);
                ret.Add(ExtendValnoTecOptionType.Instance);
                return ret.ToArray();
            }
        }
    }
}
