/*
 * Contract for reflected-light pixel data that is disposable and cloneable. It offers clipping,
 * resizing, copying from another instance, per-pixel reads, conversion to a color Dib and row-wise
 * reading through a stream.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>反射光データ格納用のDib</summary>
    /// <see cref="HeightData"/>
    public interface IBrightnessData : IDisposable, ICloneable
    {
        /// <summary>
        /// Uses plain EventHandler, so subscribers learn nothing about what changed and must
        /// re-read the data they need.
        /// </summary>
        event EventHandler Change;

        /// <summary>総バイト数</summary>
        int ByteCount { get; }

        /// <summary>ClippingRectを適用した場合のBrightnessDataを返します。</summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        IBrightnessData GetClippingData(Rectangle rect);

        /// <summary>指定データをコピーする。</summary>
        /// <remarks>
        /// サイズは不一致でも可。
        /// ただし、自身のデータをリサイズし、指定データをコピーするものではない。
        /// 指定データのサイズが自身より大きい場合はクリップされる。
        /// </remarks>
        void Copy(IBrightnessData src);

        /// <summary>指定サイズに拡大縮小したデータを返します。</summary>
        IBrightnessData GetResizeData(Size size);

        /// <summary>カラー画像を取得</summary>
        Dib GetColorImage();

        /// <summary>データを取得</summary>
        int GetPixel(int x, int y);

        /// <summary>データへの参照ストリームを作成します。</summary>
        IBrightnessDataStream GetDataStream();
    }
}
