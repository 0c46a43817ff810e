/*
 * Defines the numeric enums the viewer uses for image pixel formats, data origin corner,
 * coordinate and rotation axes, color-guide side, pseudo-color palettes, texture selection,
 * smoothing axis and method, surface fill method and the internal drag operation mode, plus a
 * mouse handler delegate. Nearly every member carries an explicit value, so code that stores or
 * compares these enums sees those numbers rather than the order in which members are listed.
 */
namespace MiraTo.D3Viewer.Core
{
    /// <summary>３Dのデータ保持方式</summary>
    public enum ImageTypes
    {
        /// <summary>非画像タイプ</summary>
        NotImage = -1,
        /// <summary>１チャンネルグレースケール</summary>
        Gray8 = 0,
        /// <summary>1,2,3チャンネルグレースケールカラー画像</summary>
        RGB8 = 1,
        /// <summary>1,2,3チャンネルグレースケールカラー画像</summary>
        RGB16 = 2,
        /// <summary>色付きの画像</summary>
        RGB24 = 3,
        /// <summary>10bit グレースケール</summary>
        Gray10 = 4,
        /// <summary>12bit グレースケール</summary>
        Gray12 = 5,
        /// <summary>16bit グレースケール</summary>
        Gray16 = 6,
        /// <summary>30bit 3chグレースケールカラー</summary>
        RGB30 = 7,
        /// <summary>36bit 3chグレースケールカラー</summary>
        RGB36 = 8,
        /// <summary>48bit 3chグレースケールカラー</summary>
        RGB48 = 9,
        /// <summary>０〜２５５表示の画像</summary>
        Index8 = 1,
        /// <summary>0～1023表示の画像</summary>
        Index10 = 10,
        /// <summary>0～4095表示の画像</summary>
        Index12 = 11,
        /// <summary>0～65535表示の画像</summary>
        Index16 = 12,
        /// <summary>符号付16bit</summary>
        Sign16 = 13,
        /// <summary>符号付32bit</summary>
        SignLong = 14,
        /// <summary>符号無32bit</summary>
        UnsignLong = 15,
        /// <summary>フローティング型</summary>
        Floating = 16,
        /// <summary>複素</summary>
        Complex = 17,
        /// <summary>複素</summary>
        Complex16 = 18,
        /// <summary>色付きの画像</summary>
        RGBA32 = 19,
        /// <summary>２値化</summary>
        Binarized = 0x80
    }

    /// <summary>画像データの原点位置</summary>
    public enum ImageDataOrigin
    {
        /// <summary>左上</summary>
        TopLeft = 0,
        /// <summary>左下</summary>
        BottomLeft = 1,
        /// <summary>右上</summary>
        TopRight = 2,
        /// <summary>右下</summary>
        BottomRight = 3
    }

    /// <summary>座標軸</summary>
    public enum Axis
    {
        /// <summary>
        /// Values 0, 1 and 2 follow X, Y, Z order, so a value can serve directly as a 0-based axis
        /// index.
        /// </summary>
        X = 0,
        Y = 1,
        Z = 2
    }

    /// <summary>回転軸</summary>
    public enum D3RotateAxis
    {
        /// <summary>自由回転</summary>
        Free = 0,
        /// <summary>
        /// Offset by one from Axis because 0 is taken by Free. Converting by cast therefore needs a
        /// shift of one, e.g. Axis.Y (1) corresponds to D3RotateAxis.Y (2).
        /// </summary>
        X = 1,
        Y = 2,
        Z = 3
    }

    /// <summary>カラーガイドの配置</summary>
    public enum ColorGuideAlignment
    {
        /// <summary>左</summary>
        Left = 0,
        /// <summary>右</summary>
        Right = 1
    }

    /// <summary>擬似カラー</summary>
    public enum PseudoColors
    {
        /// <summary>
        /// Preset palettes use the contiguous values 0 to 12, and User follows at 13.
        /// </summary>
        Rainbow = 0,
        Rainbow2 = 1,
        Mono = 2,
        Gold = 3,
        Blue = 4,
        Green = 5,
        Red = 6,
        Yellow = 7,
        Cyan = 8,
        Magenta = 9,
        Color3 = 10,
        Color5 = 11,
        Color10 = 12,
        /// <summary>ユーザー定義</summary>
        User = 13
    }

    /// <summary>レンダリングに使用するテクスチャ</summary>
    public enum RenderingTextureType
    {
        D3 = 0,
        MixShading = 1
    }

    /// <summary>平滑化を行う軸</summary>
    public enum SmoothingDimensionals
    {
        DimensionalX = 1,
        DimensionalY = 2,
        /// <summary>
        /// DimensionalXY equals DimensionalX | DimensionalY (1 | 2 = 3), so a bitwise test against
        /// 1 or 2 shows whether that axis is included, even without a Flags attribute.
        /// </summary>
        DimensionalXY = 3
    }

    /// <summary>平滑化方法</summary>
    public enum SmoothingMethods
    {
        /// <summary>指数移動平均</summary>
        ExponentialMovingAverage = 0,
        /// <summary>加重移動平均</summary>
        WeightedMovingAverage = 1
    }

    /// <summary>画像塗りつぶし方式</summary>
    public enum SurfaceDrawingMethods
    {
        /// <summary>頂点色</summary>
        VertexColor = 0,
        /// <summary>テクスチャ</summary>
        Texture = 1
    }

    /// <summary>操作モード</summary>
    enum OperationMode
    {
        /// <summary>なし</summary>
        None = 0,
        /// <summary>移動</summary>
        Translate = 1,
        /// <summary>回転</summary>
        Rotate = 2
    }

    /// <summary>
    /// Handler that takes MouseEventArgsEx in place of the standard MouseEventArgs.
    /// </summary>
    public delegate void MouseEventHandlerEx(object sender, MouseEventArgsEx e);
}
