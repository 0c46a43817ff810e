using System;


namespace MiraTo.Imaging
{
	/// <summary>
	/// 画像操作を行うインターフェースを表します。
	/// </summary>
	public interface IVsiImage :IDisposable ,ICloneable
	{
        /// <summary>
        /// ビットマップの幅を取得します。
        /// </summary>
		int Width { get;}
        
        /// <summary>
        /// ビットマップの高さを取得します。
        /// </summary>
		int Height { get;}
        
        /// <summary>
        /// 1ピクセルあたりのバイト数を示すバイトサイズを取得します。
        /// </summary>
		int BytesPerPixel { get;}
        
        /// <summary>
        /// ビットマップのピクセル形式を取得します。
        /// </summary>
        /// <remarks>
        /// ビットマップのピクセル形式を <see cref="VsiPixelFormat"/> 値で表します。
        /// </remarks>
		VsiPixelFormat PixelFormat{ get;}

        /// <summary>
        /// フォーマットがグレースケールかどうか。
        /// </summary>
        bool IsFormatGrayscale { get;}

        /// <summary>
        /// フォーマットがBGR系かどうか。
        /// </summary>
        bool IsFormatBgr { get;}

        /// <summary>
        /// フォーマットがインデックス付きかどうか。
        /// </summary>
        bool IsFormatIndexed { get;}
        
        /// <summary>
        /// 画像の方向を取得します。
        /// </summary>
        /// <remarks>
        /// トップダウン（原点が左上）とボトムアップ（原点が左下）のどちらの画像であるかを表します
        /// </remarks>
        VsiOrigin Origin { get;}
        
        /// <summary>
        /// グレースケールの場合の最大値を取得します。
        /// </summary>
		int MaxValue{ get;}

        /// <summary>
        /// ビットマップのビット深度 (1 ピクセルあたりのビット数) を取得します。
        /// </summary>        
		int Depth{ get;}
        
        /// <summary>
        /// ビットマップのデータの水平方向のバイト数を取得します。
        /// </summary>
        /// <remarks>
        /// 1 つ目のピクセルデータと、2 つ目のピクセルのデータとの距離を表します。
        /// </remarks>
		int Stride{get;}
        
        /// <summary>
        /// 指定された画像と、このイメージのサイズの幅、高さが同じであるかを調べます。
        /// </summary>
        /// <param name="image"><see cref="IVsiImage"/> フォーマット画像。</param>
        /// <returns>画像が同じサイズである場合は true。それ以外の場合は false。</returns>
		bool IsSameSize(IVsiImage image);
        
        /// <summary>
        /// 指定された画像と、このイメージフォーマットが同じかを調べます。
        /// </summary>
        /// <param name="image"><see cref="IVsiImage"/> フォーマット画像。</param>
        /// <returns>画像のピクセルフォーマットが一致している場合は true。それ以外の場合は false。</returns>
		bool IsSamePixelFormat(IVsiImage image);
        
        /// <summary>
        /// 指定された画像をこの画像にコピーを行います。
        /// </summary>
        /// <param name="image"><see cref="IVsiImage"/> フォーマット画像。</param>
        /// <remarks>画像のコピーです。画像は、サイズ調整されません。</remarks>
		void Copy(IVsiImage image);
        
        /// <summary>
        /// 指定された矩形領域を指定した色で塗りつぶしを行います。
        /// </summary>
		/// <param name="roi">矩形領域。</param>
        /// <param name="color">画素値。</param>
        /// <returns>処理に成功した時に true を返します。</returns>
		bool Fill(IRoi roi, int color);

        /// <summary>
        /// 指定した座標の画素値を取得します。
        /// </summary>
        VsiColor GetPixel(int x, int y);

	}
}
