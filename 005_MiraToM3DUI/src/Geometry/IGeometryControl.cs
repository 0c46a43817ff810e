using System.Drawing;

namespace MiraTo.M3DUI.Geometry
{
    /// <summary>
    /// Geometry palette; SetMode changes the data panel layout to match the viewers that are shown.
    /// </summary>
    public interface IGeometryControl : IControlPalette
    {
        #region メソッド

        /// <summary>
        /// データパネル表示モードを設定します。
        /// </summary>
        /// <param name="_mode">D3DocumentFormModeです。</param>
        void SetMode(D3DocumentFormMode _mode);

        /// <summary>
        /// 計算結果を表示します。
        /// </summary>
        /// <param name="value">GeometryValueTextです。</param>
        void ShowResult(GeometryValueText value);

        /// <summary>
        /// データパネルの単位表示を設定します。
        /// </summary>
        /// <param name="_value">単位文字列です。</param>
        void SetUnitText(string _value);

        /// <summary>
        /// カラーチャート用のラベルの色を設定します。
        /// </summary>
        /// <param name="_objectAreaColor">設定するColorパラメータです。</param>
        /// <param name="_selectedAreaColor">設定するColorパラメータです。</param>
        /// <param name="_d3CutterColor">設定するColorパラメータです。</param>
        void SetColorLabel(Color _objectAreaColor, Color _selectedAreaColor, Color _d3CutterColor);

        #endregion
    }
}
