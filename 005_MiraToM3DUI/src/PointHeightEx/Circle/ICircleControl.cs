namespace MiraTo.M3DUI.PointHeightEx.Circle
{
    /// <summary>
    /// 円パレット用のインターフェースです。
    /// </summary>
    public interface ICircleControl : IControlPalette
    {
        /// <summary>
        /// 計算結果を表示します。
        /// </summary>
        /// <param name="value">値メンバに計算結果の数値データを格納したCircleValueTextクラス型のオブジェクトです。</param>
        void ShowResult(CircleValueText value);
    }
}
