/*
 * Adds the option's profile type to the base profile types and makes sure the standard circularity
 * type is offered too.
 */
using System.Collections.Generic;

using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.VelteTro;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DStandard.Option.VelteTro
{
    internal class M3DVelteTroOptionProfileConfig : M3DOptionProfileConfig
    {
        public M3DVelteTroOptionProfileConfig(IProfileConfig _baseConfig)
            : base(_baseConfig)
        {
        }

        public override IExtendProfileType[] ExtendProfileMode
        {
            get
            {
                var ret = new List<IExtendProfileType>();
                ret.AddRange(base.ExtendProfileMode);
                ret.Add(ExtendVelteTroOptionType.Instance);
                // Circularity is added only if missing: base [X] gives [X, option, circularity],
                // and base [circularity] gives [circularity, option].
                if (ret.IndexOf(ExtendProfileStandardType.Circulality) < 0)
                {
                    ret.Add(ExtendProfileStandardType.Circulality);
                }
                return ret.ToArray();
            }
        }
    }
}
