using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.D3
{
    /// <summary>
    /// 3D用のProfileControlのインタフェースです
    /// </summary>
    public interface ID3ProfileControl : IControlPalette
    {
        #region プロパティ

        /// <summary>
        /// 粗さヘッダを表示するか否かを取得または設定します。
        /// </summary>
        /// <value>
        /// 粗さヘッダを表示する場合はtrueです。
        /// </value>
        bool RoughnessVisible { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 指定されたモードに応じたコントロールを表示し、他を非表示にします。
        /// </summary>
        /// <param name="_mode">コントロールを表示する機能のモードを示します。
        /// MiraTo.M3DUI.Profile.ProfileChartModeIndex列挙体から選択して指定してください。</param>
        void ShowValueControl(ProfileChartModeIndex _mode);

        /// <summary>
        /// 高さ計測のデータを表示します
        /// </summary>
        /// <param name="value">グリッド表に表示するデータです</param>
        void ShowProfileResult(ProfileValueText value);

        /// <summary>
        /// 比較モードのデータを表示します
        /// </summary>
        /// <param name="value">グリッド表に表示するデータです</param>
        void ShowProfileComparisonResult(ProfileComparisonValueText value);

        /// <summary>
        /// アングルのデータを表示します
        /// </summary>
        /// <param name="_angleResult">値文字列です</param>
        void ShowAngleResult(string _angleResult);

        /// <summary>
        /// 半径のデータを表示します
        /// </summary>
        /// <param name="_radiusResult">値文字列です</param>
        void ShowRadiusResult(string _radiusResult);

        /// <summary>
        /// 段差のデータを表示します
        /// </summary>
        /// <param name="_stepHighResult">値文字列です</param>
        void ShowStepHighResult(string _stepHighResult);

        /// <summary>
        /// 幅測定のデータを表示します
        /// </summary>
        /// <param name="_width1">値文字列です</param>
        /// <param name="_width2">値文字列です</param>
        void ShowWidthResult(string _width1, string _width2);
        #endregion
    }
}
