/*
 * Turns a height value into red, green and blue components according to a PseudoColors mode,
 * writing each component through a pointer the caller supplies. GetColor dispatches on the mode:
 * Rainbow, Color5 and Color10 go to private band functions, while the other modes compute inline.
 * The bands assume a height from 0 up to 1. Components are written as computed with no clamping,
 * and a height below 0 fails every lower-bound test and takes the last branch.
 * GetInvalidValueColor gives a single System.Drawing color per mode for invalid values.
 */
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    public partial class PseudoColor
    {
        /// <summary>
        /// The three pointers must point to writable doubles; a mode not handled by the switch
        /// leaves them unchanged.
        /// </summary>
        public static unsafe void GetColor(PseudoColors mode, double height, double* pRed, double* pGreen, double* pBlue)
        {
            switch (mode)
            {
                case PseudoColors.Rainbow:
                    GetColorRainbow(height, pRed, pGreen, pBlue);
                    break;
                case PseudoColors.Rainbow2:
                    double num;
                    // Two linear halves split at 0.5, so blue fades into green and then green into
                    // red. Height 0.25 gives num 0.5 and (0, 0.5, 0.5); height 0.75 gives num 1.5
                    // and (0.5, 0.5, 0).
                    if (0.0 <= height && height < 0.5)
                    {
                        *pRed = 0.0;
                        num = height * 2.0;
                        *pGreen = num;
                        *pBlue = 1.0 - num;
                    }
                    else
                    {
                        // At height 0.5, num is 1, giving (0, 1, 0), the same green the first half
                        // approaches, so the two halves join.
                        num = height * 2.0;
                        *pRed = num - 1.0;
                        *pGreen = 2.0 - num;
                        *pBlue = 0.0;
                    }
                    break;
                // The single-hue modes scale fixed channels by height, so height 0 gives black and
                // height 1 gives full intensity; Gold at height 1 is (1, 0.8, 0.2).
                case PseudoColors.Mono:
                    *pRed = height;
                    *pGreen = height;
                    *pBlue = height;
                    break;
                case PseudoColors.Gold:
                    *pRed = height;
                    *pGreen = height * 0.8;
                    *pBlue = height * 0.2;
                    break;
                case PseudoColors.Blue:
                    *pRed = 0.0;
                    *pGreen = 0.0;
                    *pBlue = height;
                    break;
                case PseudoColors.Green:
                    *pRed = 0.0;
                    *pGreen = height;
                    *pBlue = 0.0;
                    break;
                case PseudoColors.Red:
                    *pRed = height;
                    *pGreen = 0.0;
                    *pBlue = 0.0;
                    break;
                // Yellow, Cyan and Magenta set two channels to the height; Cyan at 0.5 is (0, 0.5,
                // 0.5).
                case PseudoColors.Yellow:
                    *pRed = height;
                    *pGreen = height;
                    *pBlue = 0.0;
                    break;
                case PseudoColors.Cyan:
                    *pRed = 0.0;
                    *pGreen = height;
                    *pBlue = height;
                    break;
                case PseudoColors.Magenta:
                    *pRed = height;
                    *pGreen = 0.0;
                    *pBlue = height;
                    break;
                // Three flat bands: blue below 0.334, green below 0.667, red otherwise. Height 0.5
                // gives pure green.
                case PseudoColors.Color3:
                    if (0.0 <= height && height < 0.334)
                    {
                        *pRed = 0.0;
                        *pGreen = 0.0;
                        *pBlue = 1.0;
                    }
                    else if (0.334 <= height && height < 0.667)
                    {
                        *pRed = 0.0;
                        *pGreen = 1.0;
                        *pBlue = 0.0;
                    }
                    else
                    {
                        *pRed = 1.0;
                        *pGreen = 0.0;
                        *pBlue = 0.0;
                    }
                    break;
                case PseudoColors.Color5:
                    GetColorBlock5(height, pRed, pGreen, pBlue);
                    break;
                case PseudoColors.Color10:
                    GetColorBlock10(height, pRed, pGreen, pBlue);
                    break;
            }
        }

        /// <summary>
        /// Each mode gets a color its formula does not produce. Red, which gives (h, 0, 0), gets
        /// yellow. The multi-hue modes never light red and blue together at full strength, so they
        /// get magenta. The remaining modes get red.
        /// </summary>
        public static Color GetInvalidValueColor(PseudoColors mode)
        {
            if (mode == PseudoColors.Red)
            {
                return Color.Yellow;
            }
            if (mode == PseudoColors.Rainbow || mode == PseudoColors.Rainbow2 ||
                mode == PseudoColors.Color3 || mode == PseudoColors.Color5 || mode == PseudoColors.Color10)
                return Color.Magenta;
            return Color.Red;
        }

        /// <summary>
        /// Four linear quarters: blue to cyan, cyan to green, green to yellow, and yellow to red,
        /// each moving one channel between 0 and 1. Height 0.125 gives (0, 0.5, 1), 0.375 gives (0,
        /// 1, 0.5), 0.625 gives (0.5, 1, 0), and 0.875 gives (1, 0.5, 0). Both formulas agree at
        /// every boundary, so the scale has no jumps, and height 1 gives (1, 0, 0).
        /// </summary>
        private static unsafe void GetColorRainbow(double height, double* pRed, double* pGreen, double* pBlue)
        {
            if (0.0 <= height && height < 0.25)
            {
                *pRed = 0.0;
                *pGreen = height * 4.0;
                *pBlue = 1.0;
            }
            else if (0.25 <= height && height < 0.5)
            {
                *pRed = 0.0;
                *pGreen = 1.0;
                *pBlue = 2.0 - height * 4.0;
            }
            else if (0.5 <= height && height < 0.75)
            {
                *pRed = height * 4.0 - 2.0;
                *pGreen = 1.0;
                *pBlue = 0.0;
            }
            else
            {
                *pRed = 1.0;
                *pGreen = 4.0 - height * 4.0;
                *pBlue = 0.0;
            }
        }

        private static unsafe void GetColorRainbow2(double height, double* pRed, double* pGreen, double* pBlue)
        {
            double num;
            if (0.0 <= height && height < 0.5)
            {
                *pRed = 0.0;
                num = height * 2.0;
                *pGreen = num;
                *pBlue = 1.0 - num;
            }
            else
            {
                num = height * 2.0;
                *pRed = num - 1.0;
                *pGreen = 2.0 - num;
                *pBlue = 0.0;
            }
        }

        private static unsafe void GetColorMono(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = height;
            *pGreen = height;
            *pBlue = height;
        }

        private static unsafe void GetColorGold(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = height;
            *pGreen = height * 0.8;
            *pBlue = height * 0.2;
        }

        private static unsafe void GetColorRed(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = height;
            *pGreen = 0.0;
            *pBlue = 0.0;
        }

        private static unsafe void GetColorGreen(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = 0.0;
            *pGreen = height;
            *pBlue = 0.0;
        }

        private static unsafe void GetColorBlue(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = 0.0;
            *pGreen = 0.0;
            *pBlue = height;
        }

        private static unsafe void GetColorCyan(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = 0.0;
            *pGreen = height;
            *pBlue = height;
        }

        private static unsafe void GetColorMagenda(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = height;
            *pGreen = 0.0;
            *pBlue = height;
        }

        private static unsafe void GetColorYellow(double height, double* pRed, double* pGreen, double* pBlue)
        {
            *pRed = height;
            *pGreen = height;
            *pBlue = 0.0;
        }

        private static unsafe void GetColorBlock3(double height, double* pRed, double* pGreen, double* pBlue)
        {
            if (0.0 <= height && height < 0.334)
            {
                *pRed = 0.0;
                *pGreen = 0.0;
                *pBlue = 1.0;
            }
            else if (0.334 <= height && height < 0.667)
            {
                *pRed = 0.0;
                *pGreen = 1.0;
                *pBlue = 0.0;
            }
            else
            {
                *pRed = 1.0;
                *pGreen = 0.0;
                *pBlue = 0.0;
            }
        }

        /// <summary>
        /// Five flat bands of width 0.2: blue, cyan, green, yellow and red. Height 0.5 gives green
        /// (0, 1, 0), and height 1 falls to the last branch, red.
        /// </summary>
        private static unsafe void GetColorBlock5(double height, double* pRed, double* pGreen, double* pBlue)
        {
            if (0.0 <= height && height < 0.2)
            {
                *pRed = 0.0;
                *pGreen = 0.0;
                *pBlue = 1.0;
            }
            else if (0.2 <= height && height < 0.4)
            {
                *pRed = 0.0;
                *pGreen = 1.0;
                *pBlue = 1.0;
            }
            else if (0.4 <= height && height < 0.6)
            {
                *pRed = 0.0;
                *pGreen = 1.0;
                *pBlue = 0.0;
            }
            else if (0.6 <= height && height < 0.8)
            {
                *pRed = 1.0;
                *pGreen = 1.0;
                *pBlue = 0.0;
            }
            else
            {
                *pRed = 1.0;
                *pGreen = 0.0;
                *pBlue = 0.0;
            }
        }

        /// <summary>
        /// Ten flat bands of width 0.1 that step from blue through green to red. Height 0.45 lands
        /// in the fifth band and gives (0.25, 1, 0.5), and heights of 0.9 and above give red.
        /// </summary>
        private static unsafe void GetColorBlock10(double height, double* pRed, double* pGreen, double* pBlue)
        {
            // Each test has the form lower <= height < upper, so a boundary height belongs to the
            // upper band; for example, 0.1 gives (0, 0.3, 1).
            if (0.0 <= height && height < 0.1)
            {
                *pRed = 0.0;
                *pGreen = 0.0;
                *pBlue = 1.0;
            }
            else if (0.1 <= height && height < 0.2)
            {
                *pRed = 0.0;
                *pGreen = 0.3;
                *pBlue = 1.0;
            }
            else if (0.2 <= height && height < 0.3)
            {
                *pRed = 0.0;
                *pGreen = 0.6;
                *pBlue = 1.0;
            }
            else if (0.3 <= height && height < 0.4)
            {
                *pRed = 0.0;
                *pGreen = 1.0;
                *pBlue = 0.75;
            }
            else if (0.4 <= height && height < 0.5)
            {
                *pRed = 0.25;
                *pGreen = 1.0;
                *pBlue = 0.5;
            }
            else if (0.5 <= height && height < 0.6)
            {
                *pRed = 0.5;
                *pGreen = 1.0;
                *pBlue = 0.25;
            }
            else if (0.6 <= height && height < 0.7)
            {
                *pRed = 0.75;
                *pGreen = 1.0;
                *pBlue = 0.0;
            }
            else if (0.7 <= height && height < 0.8)
            {
                *pRed = 1.0;
                *pGreen = 0.6;
                *pBlue = 0.0;
            }
            else if (0.8 <= height && height < 0.9)
            {
                *pRed = 1.0;
                *pGreen = 0.3;
                *pBlue = 0.0;
            }
            else
            {
                *pRed = 1.0;
                *pGreen = 0.0;
                *pBlue = 0.0;
            }
        }
    }
}
