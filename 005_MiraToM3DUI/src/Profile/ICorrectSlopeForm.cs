using System;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using Steema.TeeChart.Drawing;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// Exposes its chart, cursors and buttons so a controller can drive the slope correction from
    /// outside.
    /// </summary>
    public interface ICorrectSlopeForm : IDisposable
    {
        #region プロパティ

        /// <summary>
        /// M3DChartコントロールを取得します。
        /// </summary>
        M3DChartControl ChartControl { get; }

        /// <summary>
        /// コンボボックスを取得します。
        /// </summary>
        ComboBox ModeComboBox { get; }

        /// <summary>
        /// カーソル１を取得します。
        /// </summary>
        M3DChartColorLine Cursor1 { get; }

        /// <summary>
        /// カーソル２を取得します。
        /// </summary>
        M3DChartColorLine Cursor2 { get; }

        /// <summary>
        /// 範囲クリアボタンを取得します。
        /// </summary>
        Button ClearRangesButton { get; }

        /// <summary>
        /// 適用ボタンを取得します。
        /// </summary>
        Button OKButton { get; }

        #endregion

        #region メソッド

        /// <summary>
        /// 基準と対象を指定します。
        /// </summary>
        /// <param name="beforeSeries">Steema.TeeChart.Styles.BaseLineです。</param>
        /// <param name="afterSeries">Steema.TeeChart.Styles.BaseLineです。</param>
        void SetSeries(BaseLine beforeSeries, BaseLine afterSeries);

        #endregion
    }

}
