using System;
using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
    /// <summary>
    /// ROI操作インターフェースを表します。
    /// </summary>
	public interface IRoi :ICloneable ,IDisposable
	{
		///<summary>
		///マスク画像を作成します。
		///</summary>
        ///<param name="w">作成するマスク画像の横サイズ</param>
		///<param name="h">作成するマスク画像の縦サイズ</param>
		///<remarks>
		///スライド座標は有効領域だけのなので注意！ 
		///</remarks>
		MaskImage GetMask(int w ,int h);
        

		/// <summary>
		/// 外周のサイズを取得します。
		/// </summary>
		/// <param name="w">横サイズ。</param>
		/// <param name="h">縦サイズ。</param>
		/// <returns>外周矩形のインスタンス。</returns>
        D2Rectangle GetOuterRectangle(int w, int h);

		/// <summary>
		/// 反転フラグの取得/設定を行います。
		/// </summary>		
		/// <remarks>
		/// 反転すると既存の領域以外が有効領域となります.
		/// </remarks>		
		bool IsReverse{get;set;}

      
        /// <summary>
        /// 形状変更時に発生するイベント
        /// </summary>
        event EventHandler ChangedRoi;
        

    }	
}
