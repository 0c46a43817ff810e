namespace MiraTo.M3DUI.PointHeight
{   
    /// <summary>
    /// ポイントD値Control用インタフェース
    /// </summary>
    public interface IPointHeightControl : IControlPalette
	{
        /// <summary>結果を表示します。</summary>
        /// <param name="value">計算結果の数値データです。</param>
        void ShowResult(PointHeightValueText value);
	}
}
