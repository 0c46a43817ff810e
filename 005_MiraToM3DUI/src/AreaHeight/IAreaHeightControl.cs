namespace MiraTo.M3DUI.AreaHeight
{   
    /// <summary>
    /// 面指定15点平均Control用インタフェース
    /// </summary>
    public interface IAreaHeightControl : IControlPalette
	{
        /// <summary>結果を表示します。</summary>
        /// <param name="value">計算結果の数値データです。</param>
        void ShowResult(AreaHeightValueText value);
	}
}
