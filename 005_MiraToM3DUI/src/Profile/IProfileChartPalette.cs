using System;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// VisiblePaletteChanged fires from ShowPalette and HidePalette; call SetChartControl before
    /// showing the palette.
    /// </summary>
    public interface IProfileChartPalette
    {
        #region イベント

        /// <summary>
        /// パレットの表示状態が変わった時に発生するイベントです。
        /// </summary>
        event EventHandler VisiblePaletteChanged;

        #endregion

        #region プロパティ

        /// <summary>
        /// 表示状態の値を取得します。
        /// </summary>
        bool VisiblePalette { get; }

        /// <summary>
        /// パレットの見出し文字を設定します。
        /// </summary>
        string Caption { set; }

        /// <summary>
        /// パレットが配置するチャートコントロールを取得します。
        /// </summary>
        IProfileChartControl ChartControl { get; }
        #endregion

        #region メソッド

        /// <summary>
        /// パレットが配置するチャートコントロールを設定します。
        /// </summary>
        /// <param name="_chart">IProfileChartControl型の値です。</param>
        void SetChartControl(IProfileChartControl _chart);

        /// <summary>
        /// パレットを表示状態にします。
        /// </summary>
        void ShowPalette();

        /// <summary>
        /// パレットを非表示状態にします。
        /// </summary>
        void HidePalette();

        #endregion
    }
}
