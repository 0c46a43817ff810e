/*
 * Exposes three CheckedCommandComponent instances for profile chart cursors through get-only
 * properties: horizontal cursor mode, horizontal cursor max/min mode, and fixed vertical cursor
 * width.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile
{
    public interface IProfileChartCursorCommandSet
    {
        #region プロパティ

        /// <summary>
        /// 横カーソルのモードを設定するコマンドを取得します。
        /// </summary>
        CheckedCommandComponent HCursorModeCommand { get; }

        /// <summary>
        /// 横カーソルのMax/Minモードを設定するコマンドを取得します。
        /// </summary>
        CheckedCommandComponent HCursorMaxMinCommand { get; }

        /// <summary>
        /// 縦カーソルの幅固定を設定するコマンドを取得します。
        /// </summary>
        CheckedCommandComponent VCursorFixedWidthCommand { get; }

        #endregion
    }
}
