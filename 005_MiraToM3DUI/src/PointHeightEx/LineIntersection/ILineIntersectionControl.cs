namespace MiraTo.M3DUI.PointHeightEx.LineIntersection
{
    /// <summary>
    /// 線交点指定パレット用のインターフェースです。。
    /// </summary>
    public interface ILineIntersectionControl : IControlPalette
    {
        /// <summary>
        /// 計算結果を表示します。
        /// </summary>
        /// <param name="value">値メンバに計算結果の数値データを格納したLineIntersectionValueTextクラス型のオブジェクトです。</param>
        void ShowResult(LineIntersectionValueText value);
    }
}
