/*
 * Turns a filter-size choice into kernel widths: the enum gives kX (3, 5, 7, 9 or 11), and kY is
 * kX scaled by the ratio of pixel pitch to line pitch.
 */
using MiraTo.M3DUI.Edit.OptoComb;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断フィルタ編集補助機能提供クラス
    /// </summary>
    internal static class OptoCombFilterUtility
    {
        /// <summary>
        /// フィルタサイズを計算する。
        /// </summary>
        /// <param name="filterSize">フィルタサイズ</param>
        /// <param name="pixelPitch">X軸方向較正値（ピクセルピッチ）</param>
        /// <param name="linePitch">Y軸方向較正値（ラインピッチ）</param>
        /// <param name="kX">X軸方向フィルタサイズ</param>
        /// <param name="kY">Y軸方向フィルタサイズ</param>
        public static void CaluculateFilterSize(OptoCombFilterSize filterSize, float pixelPitch, float linePitch, out int kX, out int kY)
        {
            // Any other value, such as an undefined integer cast from settings, throws
            // ArgumentException.
            switch (filterSize)
            {
                case OptoCombFilterSize.Size3x3:
                    kX = 3;
                    break;
                case OptoCombFilterSize.Size5x5:
                    kX = 5;
                    break;
                case OptoCombFilterSize.Size7x7:
                    kX = 7;
                    break;
                case OptoCombFilterSize.Size9x9:
                    kX = 9;
                    break;
                case OptoCombFilterSize.Size11x11:
                    kX = 11;
                    break;
                default:
                    throw new System.ArgumentException();
            }

            // Example: Size5x5 with pixel pitch 2 and line pitch 4 gives 5*2/4 = 2.5, which rounds
            // away from zero to 3. The Max below keeps kY at least 1 when the ratio rounds to 0.
            kY = (int)System.Math.Round((kX * pixelPitch) / linePitch, System.MidpointRounding.AwayFromZero);
            kY = System.Math.Max(kY, 1);
        }
    }
}
