/*
 * Scales a font from a source image size to a destination image size by the smaller of the width
 * and height ratios, never going below a minimum of 7 divided by the application's primary scale.
 */
using System;
using System.Linq;
using System.Drawing;

namespace MiraTo.M3DApp.M3DProperties
{
    public class M3DExcelReportAutoFontSize : IAutoImageFontSize
    {
        private const float MinFontSize = 7f;

        public float MinimumFontSize
        {
            get { return MinFontSize / M3DApplicationScale.PrimaryScale; }
        }


        public Font AutoFontSize(Font srcFont, Size srcImageSize, Size destImageSize)
        {
            if (srcFont == null) return null;

            double hRatio = (double)destImageSize.Width / (double)srcImageSize.Width;
            double vRatio = (double)destImageSize.Height / (double)srcImageSize.Height;
            // The smaller ratio wins: 800x600 to 400x450 gives 0.5 and 0.75, so a 12-point font
            // becomes 6 and is raised to the minimum, 7 at scale 1.
            double minRatio = Math.Min(hRatio, vRatio);

            float size = (float)(srcFont.Size * minRatio);
            size = Math.Max(size, MinimumFontSize);
            return new Font(srcFont.FontFamily, size, srcFont.Style, srcFont.Unit, srcFont.GdiCharSet, srcFont.GdiVerticalFont);
        }
    }
}
