/*
 * Profile configuration decorator that reports the wrapped configuration's extend-profile modes
 * with the AutoDies mode added at the end.
 */
using System.Collections.Generic;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.AutoDies;

namespace MiraTo.M3DStandard.Option.AutoDies
{
    /// <summary>
    /// プロファイル設定情報クラス。
    /// </summary>
    internal class M3DAutoDiesOptionProfileConfig : M3DOptionProfileConfig
    {
        public M3DAutoDiesOptionProfileConfig(IProfileConfig _baseConfig)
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
                // A new list is built on every read, so the base array is never changed; with base
                // modes A and B the result is A, B, AutoDies.
                var result = new List<IExtendProfileType>();
                result.AddRange(base.ExtendProfileMode);

                result.Add(ExtendAutoDiesOptionType.Instance);

                return result.ToArray();
            }
        }
    }
}
