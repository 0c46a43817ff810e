/*
 * Fits an item size inside a container size, keeping the item's width-to-height ratio.
 */
using System.Drawing;

namespace MiraTo.D3Viewer.Core.Utility
{
    internal class GeneralUtility
    {
        public static Size GetAspectedSize(Size itemSize, Size containerSize)
        {
            double divX = (double)containerSize.Width / itemSize.Width;
            double divY = (double)containerSize.Height / itemSize.Height;

            // Item 200x100 in 400x400: divX 2, divY 4, so the else branch returns 400x200.
            if (divX > divY)
            {
                return new Size((int)(itemSize.Width * divY), containerSize.Height);
            }
            else
            {
                return new Size(containerSize.Width, (int)(itemSize.Height * divX));
            }
        }
    }

}
