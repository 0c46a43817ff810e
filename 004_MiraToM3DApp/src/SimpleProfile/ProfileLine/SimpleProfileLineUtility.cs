/*
 * Fits a profile line into a rectangle and builds ProfileLineRoi values whose endpoint order is
 * normalized. PutLineInBounds returns a line unchanged when both ends are inside. It replaces a
 * line whose ends are both outside with a centered horizontal or vertical line spanning the
 * bounds. A partly outside line has its ends clamped and is then ordered left-to-right or
 * top-to-bottom. Every line it builds goes through CreateProfileLineRoi, which may still swap the
 * ends when the direction is not fixed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.M3DApp.Common.Utility;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine {
    static class SimpleProfileLineUtility {

        #region PutLineInBounds of SimpleProfileLine

        public static void PutLineInBounds(Rectangle _bounds, SimpleProfileLineEditMode _editingMode, ProfileLineRoi _srcline, out ProfileLineRoi _destLine) {
            bool fix = _srcline.FixedDirection;
            Point start = _srcline.Start;
            Point end = _srcline.End;
            bool startFlag = PointUtility.Contains(start, _bounds);
            bool endFlag = PointUtility.Contains(end, _bounds);

            if (startFlag && endFlag) {
                //both points are inside.
                _destLine = _srcline;
                return;
            }

            // Orientation rule used here: Horizontal mode always gets a horizontal line, and Free
            // mode gets one only when the bounds are wider than tall; everything else is vertical.
            // Example: bounds at (0,0) sized 200x100 in Free mode give a line from (0,50) to
            // (200,50).
            if (!startFlag && !endFlag) {
                //both points are outside.
                if (_editingMode == SimpleProfileLineEditMode.Horizontal ||
                    (_editingMode == SimpleProfileLineEditMode.Free && _bounds.Width > _bounds.Height)) {
                    //horizontal line
                    _destLine = CreateProfileLineRoi(new Point(_bounds.Left, _bounds.Top + _bounds.Height / 2),
                                                     new Point(_bounds.Right, _bounds.Top + _bounds.Height / 2), fix);
                    return;
                }
                else {
                    //vertical line
                    _destLine = CreateProfileLineRoi(new Point(_bounds.Left + _bounds.Width / 2, _bounds.Top),
                                                     new Point(_bounds.Left + _bounds.Width / 2, _bounds.Bottom), fix);
                    return;
                }
            }

            //a part of line is outside.
            start.X = MathUtility.ClipValue(_bounds.Left, _bounds.Right, start.X);
            // Each coordinate is clipped between the rectangle's edges, so an outside end moves
            // onto the nearest edge while the inside end stays put.
            start.Y = MathUtility.ClipValue(_bounds.Top, _bounds.Bottom, start.Y);
            end.X = MathUtility.ClipValue(_bounds.Left, _bounds.Right, end.X);
            end.Y = MathUtility.ClipValue(_bounds.Top, _bounds.Bottom, end.Y);

            //if a clipped line length is zero, the other points should move to other side.
            if (start == end) {
                // The clipped ends can coincide, for instance when the inside end already lies on
                // the edge the outside end was clipped to. The end is then pushed to the opposite
                // edge along one axis, chosen by the same rule as above. Example: bounds 0..200
                // wide by 100 tall, both ends at (0,40), Free mode: end.X becomes 200.
                if (_editingMode == SimpleProfileLineEditMode.Horizontal ||
                    (_editingMode == SimpleProfileLineEditMode.Free && _bounds.Width > _bounds.Height)) {
                    end.X = start.X <= _bounds.Left ? _bounds.Right : _bounds.Left;
                }
                else {
                    end.Y = start.Y <= _bounds.Top ? _bounds.Bottom : _bounds.Top;
                }
            }

            // From here the orientation is judged from the clipped segment itself, not from the
            // bounds. In Free mode a tie (dx == dy) counts as vertical.
            int dx = Math.Abs(start.X - end.X);
            int dy = Math.Abs(start.Y - end.Y);
            if (_editingMode == SimpleProfileLineEditMode.Horizontal ||
                (_editingMode == SimpleProfileLineEditMode.Free && dx > dy)) {

                // Horizontal lines are ordered by X and vertical ones by Y before
                // CreateProfileLineRoi applies its own reversal check.
                if (start.X <= end.X) {
                    _destLine = CreateProfileLineRoi(start, end, fix);
                    return;
                }
                else {
                    _destLine = CreateProfileLineRoi(end, start, fix);
                    return;
                }
            }
            else {
                if (start.Y <= end.Y) {
                    _destLine = CreateProfileLineRoi(start, end, fix);
                    return;
                }
                else {
                    _destLine = CreateProfileLineRoi(end, start, fix);
                    return;
                }
            }
        }
        #endregion //PutLineInBounds of SimpleProfileLine

        /// <summary>
        /// Convenience overload for callers that do not need to know whether the endpoints were
        /// swapped.
        /// </summary>
        public static ProfileLineRoi CreateProfileLineRoi(Point startPos, Point endPos, bool fixedDirection) {
            bool isReversed;
            return CreateProfileLineRoi(startPos, endPos, fixedDirection, out isReversed);
        }

        public static ProfileLineRoi CreateProfileLineRoi(Point startPos, Point endPos, bool fixedDirection, out bool isReversed) {
            isReversed = false;
            // With a fixed direction the caller's order is kept, and isReversed stays false.
            if (fixedDirection) {
                return new ProfileLineRoi(startPos, endPos, fixedDirection);
            }

            // When ProfileUtility.IsReverse judges the pair reversed, the ROI is built from end to
            // start and isReversed reports the swap to the caller.
            if (M3DApp.Profile.ProfileUtility.IsReverse(startPos, endPos)) {
                isReversed = true;
                return new ProfileLineRoi(endPos, startPos, fixedDirection);
            }
            else {
                return new ProfileLineRoi(startPos, endPos, fixedDirection);
            }
        }
    }
}
