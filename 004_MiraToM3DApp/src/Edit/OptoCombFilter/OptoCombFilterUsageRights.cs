/*
 * Keeps one process-wide flag that says whether filter operations are permitted; it starts false
 * and any caller can set it.
 */
namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// フィルタ操作ユーザー権限クラス
    /// </summary>
    public static class OptoCombFilterUsageRights
    {
        /// <summary>フィルタ操作権限</summary>
        private static bool hasUsageRights;

        /// <summary>
        /// フィルタ操作権限を取得または設定する。
        /// </summary>
        public static bool HasUsageRights
        {
            get { return hasUsageRights; }
            set { hasUsageRights = value; }
        }
    }
}
