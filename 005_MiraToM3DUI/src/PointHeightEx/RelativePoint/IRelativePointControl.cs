namespace MiraTo.M3DUI.PointHeightEx.RelativePoint
{
    /// <summary>
    /// 相対点指定パレット用のインターフェースです。
    /// </summary>
    public interface IRelativePointControl : IControlPalette
    {
        /// <summary>
        /// 相対指定座標Xの単位を代入します。
        /// </summary>
        /// <value>値の文字列です。</value>
        string RelativePositionXUnit { set; }

        /// <summary>
        /// 相対指定座標Yの単位を代入します。
        /// </summary>
        /// <value>値の文字列です。</value>
        string RelativePositionYUnit { set; }

        /// <summary>
        /// 計算結果を表示します。
        /// </summary>
        /// <param name="value">値メンバに計算結果の数値データを格納したRelativePointValueTextクラス型のオブジェクトです。</param>
        void ShowResult(RelativePointValueText value);
    }
}
