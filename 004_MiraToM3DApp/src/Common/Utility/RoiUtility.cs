/*
 * Resizes a line ROI along its own direction by scaling its vector from the end that stays fixed.
 */
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Common.Utility
{
    /// <summary>
    /// ROI の形を変える計算のユーティリティです。
    /// </summary>
    public static class RoiUtility
    {
        /// <summary>
        /// 線の向きを保ったまま長さを変えます。keepStart が true なら始点を残して終点を動かし、
        /// false なら終点を残して始点を動かします。長さ 0 の線は向きがないのでそのまま返します。
        /// </summary>
        /// <example>(0,0)-(3,4) を長さ 10 にすると、始点を残すとき (0,0)-(6,8) になります。</example>
        public static LineRoiD Resize(LineRoiD line, double length, bool keepStart)
        {
            double current = line.Length;
            // Only an exact length of zero is caught. Any nonzero length, however small, is
            // scaled.
            if (current == 0)
            {
                return line;
            }
            // For example, a line of length 5 resized to 10 gives a ratio of 2. A negative length
            // gives a negative ratio, which flips the line through the kept end.
            double ratio = length / current;
            PointD vector = line.Vector;
            if (keepStart)
            {
                return new LineRoiD(line.Start, new PointD(line.Start.X + vector.X * ratio, line.Start.Y + vector.Y * ratio));
            }
            return new LineRoiD(new PointD(line.End.X - vector.X * ratio, line.End.Y - vector.Y * ratio), line.End);
        }
    }
}
