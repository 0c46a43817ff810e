/*
 * Defines pixel-format and pseudo-color enumerations. Pixel formats fall into numeric ranges: 1 to
 * 11 for single-channel formats, 100 to 105 for BGR, BGRA and CMYK, and 200 upward for the
 * underscored depth names. Alias members reuse an existing value, so Gray8, U8 and V8_GRAY all
 * equal Pixel8bppGrayscale.
 */
namespace MiraTo
{
    /// <summary>
    /// 픽셀 포맷
    /// </summary>
    public enum VsiPixelFormat : int
    {
        /// <summary>
        /// All bits set, so this is -1 as an int; Auto aliases it.
        /// </summary>
        Undefined = unchecked((int)0xFFFFFFFF),       //  -1

        Pixel1bppIndexed   = 1,
        Pixel4bppIndexed   = 2,
        Pixel8bppGrayscale = 3,
        Pixel8bppIndexed   = 4,
        Pixel16bppGrayscale= 5,
        Pixel16bppGrayscaleAlpha= 6,
        Pixel16bppIndexed  = 7,
        Pixel32bppGrayscale= 8,
        Pixel32bppIndexed  = 9,
        Pixel64bppGrayscale= 10,
        Pixel64bppIndexed  = 11,

        
        Pixel24bppBgr   = 100,
        Pixel32bppBgr   = 101,
        Pixel32bppBgra  = 102,
        Pixel32bppCmyk  = 103,
        Pixel48bppBgr   = 104,
        Pixel64bppBgra  = 105,

        Pixel10_16bppGrayscale = 200,
        Pixel10_16bppIndexed   = 201,
        Pixel12_16bppGrayscale = 202,
        Pixel12_16bppIndexed   = 203,
        Pixel30_48bppBgr       = 204,
        Pixel36_48bppBgr       = 205,

        // Names the imaging library (013) and the camera/focus units use for the same formats.
        Auto = Undefined,
        Gray8 = Pixel8bppGrayscale,
        U8 = Pixel8bppGrayscale,
        V8_GRAY = Pixel8bppGrayscale,
        Gray10 = Pixel10_16bppGrayscale,
        Gray12 = Pixel12_16bppGrayscale,
        Gray16 = Pixel16bppGrayscale,
        /// <summary>
        /// Gray16 and ScalingGrayscale share the value 5, so converting that value back to a name
        /// can yield either one.
        /// </summary>
        ScalingGrayscale = Pixel16bppGrayscale,
        Format1bppIndexed = Pixel1bppIndexed,
        Format8bppIndexed = Pixel8bppIndexed,
        /// <summary>
        /// Masks and binary images are 8-bit indexed: 0 outside, 255 inside.
        /// </summary>
        Mask = Pixel8bppIndexed,
        Binary = Pixel8bppIndexed,
        Bgr_3x8 = Pixel24bppBgr,
        Bgr32_3x8 = Pixel32bppBgr,
        RGB32 = Pixel32bppBgr,
        Bgr_3x10 = Pixel30_48bppBgr,
        Bgr_3x12 = Pixel36_48bppBgr,
        Bgr_3x16 = Pixel48bppBgr,
        Bgr64_3x16 = Pixel64bppBgra,
        /// <summary>
        /// Only these two aliases have new values, 206 and 207. They are distinct from Bgr_3x10
        /// (204) and Bgr_3x12 (205).
        /// </summary>
        Bgr32_3x10 = 206,
        Bgr64_3x12 = 207,
    }

    /// <summary>
    /// 유사 색상 타입
    /// </summary>
    public enum VsiPseudoColorType : int
    {
        Rainbow,
        Rainbow2,
        SpecialRainbow,
        PAL2,
        PAL3,
        Gold,
        Blue,
        Green,
        Red,
        Yellow,
        Cyan,
        Magenta,
        Color1,
        Color2,
        Color3,
        /// <summary>
        /// Implicit numbering starts at 0, so Max is 15, the count of the color types before it.
        /// </summary>
        Max
    }
}
