/*
 * Fits a profile line into a rectangle and reports whether it had to change the line. If both ends
 * pass the Contains check against the bounds, the line is returned unchanged with false. If
 * neither end passes, the line is replaced by the rectangle's centre line along its longer side.
 * Otherwise each coordinate is passed through ClipValue with the rectangle's edges, a collapsed
 * result is stretched across the rectangle, and the ends are ordered to run left to right or top
 * to bottom; every changed line is returned with true.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Extensions;

namespace MiraTo.M3DApp.Profile.Extensions
{
    internal static class ProfileLineRoiExtension
    {
        public static bool PutLineInBounds(this ProfileLineRoi _srcline, Rectangle _bounds, out ProfileLineRoi _destLine)
        {
            var start = _srcline.Start;
            var end = _srcline.End;
            var startInBounds = start.Contains(_bounds);
            var endInBounds = end.Contains(_bounds);

            if (startInBounds && endInBounds)
            {
                _destLine = _srcline;
                return false;
            }

            //両端点が含まれていないときは中心線
            if (!startInBounds && !endInBounds)
            {
                // Width wins only when it is strictly larger, so a square gets the vertical centre
                // line. With integer halving, bounds at (0,0) sized 100x50 give a line from (0,25)
                // to (100,25).
                if (_bounds.Width > _bounds.Height)
                {
                    _destLine = new ProfileLineRoi(
                        new Point(_bounds.Left, _bounds.Top + _bounds.Height / 2), //plot区間左端
                        new Point(_bounds.Right, _bounds.Top + _bounds.Height / 2), //plot区間右端
                        false);
                }
                else
                {
                    _destLine = new ProfileLineRoi(
                        new Point(_bounds.Left + _bounds.Width / 2, _bounds.Top), //plot区間上端
                        new Point(_bounds.Left + _bounds.Width / 2, _bounds.Bottom), //plot区間下端
                        false);
                }
                return true;
            }

            start.X = MathUtility.ClipValue(_bounds.Left, _bounds.Right, start.X);
            start.Y = MathUtility.ClipValue(_bounds.Top, _bounds.Bottom, start.Y);
            end.X = MathUtility.ClipValue(_bounds.Left, _bounds.Right, end.X);
            end.Y = MathUtility.ClipValue(_bounds.Top, _bounds.Bottom, end.Y);

            // Clipping can leave both ends on one point. For example, if ClipValue leaves both
            // ends at (0,10) in bounds (0,0,100,50), the wider side is X and start.X is at Left,
            // so end becomes (100,10).
            if (start == end)
            {
                if (_bounds.Width > _bounds.Height)
                {
                    end.X = start.X <= _bounds.Left ? _bounds.Right : _bounds.Left;
                }
                else
                {
                    end.Y = start.Y <= _bounds.Top ? _bounds.Bottom : _bounds.Top;
                }
            }

            var directionX = System.Math.Abs(start.X - end.X);
            var directionY = System.Math.Abs(start.Y - end.Y);

            // A tie between the X and Y spans falls to the Y branch, so the line is ordered top to
            // bottom.
            if (directionX > directionY)
            {
                if (start.X <= end.X)
                {
                    _destLine = new ProfileLineRoi(start, end, false);
                }
                else
                {
                    _destLine = new ProfileLineRoi(end, start, false);
                }
            }
            else
            {
                if (start.Y <= end.Y)
                {
                    _destLine = new ProfileLineRoi(start, end, false);
                }
                else
                {
                    _destLine = new ProfileLineRoi(end, start, false);
                }
            }

            return true;
        }
    }
}
