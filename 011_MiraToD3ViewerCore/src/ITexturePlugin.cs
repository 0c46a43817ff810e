namespace MiraTo.D3Viewer.Core
{
    /// <summary>３Dテクスチャプラグインのインターフェイス</summary>
    public interface ITexturePlugin
    {
        /// <summary>テクスチャに設定された</summary>
        void Attached(ITexture texture);

        /// <summary>テクスチャから外された</summary>
        void Detached(ITexture texture);

        /// <summary>画像が設定された</summary>
        void OnSetImage();
    }
}
