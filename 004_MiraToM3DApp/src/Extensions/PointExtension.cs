/*
 * Clamps points into a rectangle and tests containment, treating Right and Bottom as inclusive
 * limits.
 */
namespace MiraTo.M3DApp.Extensions
{
    using System.Diagnostics.CodeAnalysis;

    internal static class PointExtension
    {
        /// <summary>
        /// Clamps each axis on its own and reports whether either one moved. Bounds (0, 0, 100, 50)
        /// and point (120, -5) give (100, 0) and true. System.Drawing defines Right as X + Width,
        /// so a clamped X can equal that value.
        /// </summary>
        public static bool PutPointInBounds(this System.Drawing.Point srcPos, System.Drawing.Rectangle bounds, out System.Drawing.Point destPos)
        {
            bool ret = false;
            System.Drawing.Point tempPos = srcPos;

            if (tempPos.X < bounds.Left)
            {
                ret = true;
                tempPos.X = bounds.Left;
            }
            else if (tempPos.X > bounds.Right)
            {
                ret = true;
                tempPos.X = bounds.Right;
            }

            if (tempPos.Y < bounds.Top)
            {
                ret = true;
                tempPos.Y = bounds.Top;
            }
            else if (tempPos.Y > bounds.Bottom)
            {
                ret = true;
                tempPos.Y = bounds.Bottom;
            }

            destPos = tempPos;
            return ret;
        }

        /// <summary>
        /// Whether the point lies in the bounds, edges included (Right and Bottom are the last
        /// pixels, as PutPointInBounds takes them).
        /// </summary>
        public static bool Contains(this System.Drawing.Point pos, System.Drawing.Rectangle bounds)
        {
            return pos.X >= bounds.Left && pos.X <= bounds.Right && pos.Y >= bounds.Top && pos.Y <= bounds.Bottom;
        }

        /// <summary>
        /// Same clamping as the overload above, without the changed flag; a point already inside is
        /// returned unchanged.
        /// </summary>
        public static System.Drawing.Point PutPointInBounds(this System.Drawing.Point srcPos, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Point p = srcPos;
            if (p.X < bounds.Left)
            {
                p.X = bounds.Left;
            }
            else if (p.X > bounds.Right)
            {
                p.X = bounds.Right;
            }

            if (p.Y < bounds.Top)
            {
                p.Y = bounds.Top;
            }
            else if (p.Y > bounds.Bottom)
            {
                p.Y = bounds.Bottom;
            }

            return p;
        }
    }
}
