namespace MiraTo.D3Viewer.Core
{
    /// <summary>表示方法</summary>
    public enum DisplayMethods
    {
        /// <summary>テクスチャ転写</summary>
        Texture,
        /// <summary>ポリゴン表示</summary>
        Surface,
        /// <summary>ワイヤーフレーム</summary>
        WireFrame,
        /// <summary>反射光表示</summary>
        Brightness,
        /// <summary>テクスチャ・反射光合成表示</summary>
        TextureSurfaceBlend,
        /// <summary>等高線表示</summary>
        Contour,
        /// <summary>塗りつぶしとフレーム</summary>
        FillFrame,
        /// <summary>隠線処理</summary>
        Hide,
        /// <summary>2D: ウィンドウに合わせた大きさ</summary>
        FitSize,
        /// <summary>2D: 実寸</summary>
        ActualSize
    }
}
