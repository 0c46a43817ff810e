/*
 * Describes a pixel layout; GetImageSize multiplies bytes, planes and pixel count, for example
 * 1×3×(4×2)=24.
 */
using System.Drawing;

namespace MiraTo.D3Viewer.Core;

internal struct ImageBitInfo {
    public int iRGBPlane;

    public int iBitCount;

    public int iBytes;

    public int iDIBType;

    public int GetImageSize(Size size)
    {
        int num = size.Width * size.Height;
        return this.iBytes * this.iRGBPlane * num;
    }
}
