/*
 * Scales a font from a source image size to a destination image size, and exposes a minimum font
 * size.
 */
using System.Drawing;

namespace MiraTo.M3DApp.M3DProperties
{
    public interface IAutoImageFontSize
    {
        Font AutoFontSize(Font srcFont, Size srcImageSize, Size destImageSize);
        float MinimumFontSize { get; }
    }
}
