using System.Windows.Forms;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// Chart control for profiles; BindCommands must run before the commands can reach the chart.
    /// </summary>
    public interface IProfileChartControl
    {
        #region プロパティ

        /// <summary>
        /// チャートコントロールセットを取得します。
        /// </summary>
        ChartControlSet ChartControls { get; }

        /// <summary>
        /// プロファイル計測データコントロールセットを取得します。
        /// </summary>
        ProfileMeasurementControlSet ProfileMeasurementControls { get; }

        /// <summary>
        /// 展開中かどうかを表す値を設定または取得します。
        /// </summary>
        bool Expanding { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// Windows コントロールを使用するコンポーネントを取得します。
        /// </summary>
        /// <value>
        /// Windows コントロールを使用するコンポーネントを返します。
        /// </value>
        Control AsControl { get; }

        /// <summary>
        /// 各プロパティ値をセットします。
        /// </summary>
        /// <param name="_commands">ProfileChartCommandSetを指定します。</param>
        /// <param name="_resultListCommands">ResultListCommandSetを指定します。</param>
        /// <param name="_editCommands">EditCommandSetを指定します。</param>
        void BindCommands(ProfileChartCommandSet _commands, ResultListCommandSet _resultListCommands, EditCommandSet _editCommands);

        #endregion
    }
}
