/*
 * Profile configuration decorator that reports the wrapped configuration's extend-profile modes
 * with the serration mode added at the end.
 */
using System.Collections.Generic;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.Serration;

namespace MiraTo.M3DStandard.Option.RenviTro
{
    /// <summary>
    /// プロファイル設定情報クラス。
    /// </summary>
    internal class M3DRenviTroOptionProfileConfig : M3DOptionProfileConfig
    {
        public M3DRenviTroOptionProfileConfig(IProfileConfig _baseConfig)
            : base(_baseConfig)
        {
        }

        /// <summary>
        /// プロファイル拡張機能の形状モードを取得設定する。
        /// </summary>
        public override IExtendProfileType[] ExtendProfileMode
        {
            get
            {
                // Rebuilt on every read; with base modes A and B the result is A, B, Serration,
                // and the base array is left unchanged.
                var result = new List<IExtendProfileType>();
                result.AddRange(base.ExtendProfileMode);

                result.Add(ExtendSerrationOptionType.Instance);

                return result.ToArray();
            }
        }
    }
}
