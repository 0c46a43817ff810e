/*
 * Picks out, in the result list's order, the profile results without a comparison profile; whether
 * history can be shown is just whether that selection is non-empty.
 */
using System.Linq;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイル履歴: 結果リストに追加されたプロファイル計測結果 (比較プロファイルを持たないもの) を、
    /// 追加された順にチャートへ重ねて表示するためのものです。
    /// </summary>
    internal class ProfileResultHistoryHelper
    {
        /// <summary>履歴として表示できるプロファイル計測結果があるかどうか</summary>
        public bool CanDisplayProfileHistory(ResultCollection results)
        {
            return GetProfileHistory(results).Length != 0;
        }

        /// <summary>履歴として表示するプロファイル計測結果 (結果リストの順)</summary>
        public ProfileResult[] GetProfileHistory(ResultCollection results)
        {
            // A new array is built on every call, so each check scans the whole list.
            return results.OfType<ProfileResult>().Where(r => r.ComparisonProfile == null).ToArray();
        }
    }
}
