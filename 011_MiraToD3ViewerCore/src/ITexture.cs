using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>３Dテクスチャオブジェクトのインターフェイス</summary>
    public interface ITexture : IDisposable
    {
        /// <summary>テクスチャ画像DIB取得プロパティ</summary>
        Dib DibTexture { get; }

        /// <summary>指定したDIBからテクスチャ画像を転送する</summary>
        void TransferImage(Dib dib);

        /// <summary>レンダリングをオフスクリーンで処理するように設定</summary>
        void Activate();

        /// <summary>レンダリングに使われるテクスチャを設定</summary>
        void SetPoint(Point point);

        /// <summary>テクスチャにプラグインを設定</summary>
        void SetPlugin(ITexturePlugin plugin);
    }
}
