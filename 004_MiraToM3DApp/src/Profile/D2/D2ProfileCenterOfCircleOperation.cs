/*
 * Drives a two-step mouse interaction on a 2D image view that places a profile line through a
 * fixed point. Until BeginSetMeasureLine is called, a left click inside the image only raises
 * Pointed with that image point. After it is called, each mouse move recomputes a line through the
 * fixed point and the cursor, clipped to D2ValidBounds, and shows it through drawingMeasureLine,
 * which a private wrapper registers with the model drawer between Initialize and Uninitialize. A
 * left click then fixes the line and raises Finished, and a right click hides the context menu and
 * raises Canceled. Magnifier drags go to magnifyOperation first and suppress both steps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;

using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Utility;

using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// D2プロファイル、円の中心Xを通るプロファイルの操作
    /// </summary>
    internal class D2ProfileCenterOfCircleOperation : AbstractProfileOperation
    {
        /// <summary>
        /// Carries the image-coordinate point of a left click made while no line is being set.
        /// </summary>
        public class PointedEventArgs : EventArgs
        {
            private Point point;

            public PointedEventArgs(Point point)
            {
                this.point = point;
            }

            public Point Point
            {
                get
                {
                    return point;
                }
            }

        }

        /// <summary>
        /// Carries the line ROI read from drawingMeasureLine at the moment of the click that ends
        /// line setting; it is ProfileLineRoi.Empty if fixing the result failed.
        /// </summary>
        public class FinishEventArgs : EventArgs
        {
            private ProfileLineRoi lineRoi;

            public FinishEventArgs(ProfileLineRoi lineRoi)
            {
                this.lineRoi = lineRoi;
            }

            public ProfileLineRoi LineRoi
            {
                get
                {
                    return lineRoi;
                }
            }
        }

        /// <summary>
        /// Adapter that lets the model drawer paint drawingMeasureLine; its setters only forward to
        /// that line, and its own Enabled flag can hide it without changing the line's state.
        /// </summary>
        private class MeasuringProfileLine : ID2MeasuringProfileLine, ID2Model
        {
            private D2ProfileLine drawingMeasureLine;

            public bool Enabled { get; set; } = true;

            public MeasuringProfileLine(D2ProfileLine _drawingMeasureLine)
            {
                drawingMeasureLine = _drawingMeasureLine;
            }

            public Color Color
            {
                set
                {
                    drawingMeasureLine.Color = value;
                }
            }

            public Color SelectedColor
            {
                set
                {
                    drawingMeasureLine.SelectedColor = value;
                }
            }

            public Color DirectProfileColor
            {
                set
                {
                    drawingMeasureLine.DirectProfileColor = value;
                }
            }

            public int LineWidth
            {
                set
                {
                    drawingMeasureLine.LineWidth = value;
                }
            }

            public bool VisibleProfile
            {
                set
                {
                    drawingMeasureLine.VisibleProfile = value;
                }
            }

            public void Draw(Graphics g, Rectangle clipRect)
            {
                if (!Enabled)
                {
                    return;
                }

                drawingMeasureLine.Draw(g, clipRect);
            }
        }

        private D2ProfileModelDrawer modelDrawer;
        private MeasuringProfileLine measuringProfile;

        private ID2ViewerControlRenderer renderer;
        /// <summary>
        /// Fixed point every computed line passes through; set only by BeginSetMeasureLine.
        /// </summary>
        private Point centerOfCircle;

        private bool isMeasureLineSetting;
        /// <summary>
        /// Last control-coordinate mouse location that produced a line; null forces the next move
        /// to recompute, which is why every mode change and magnifier drag clears it.
        /// </summary>
        private Point? oldMousePos;

        /// <summary>
        /// measuringProfile wraps the same drawingMeasureLine object used below, so changes made to
        /// that line here show up when the model drawer draws the wrapper.
        /// </summary>
        public D2ProfileCenterOfCircleOperation(D3MeasurementDocument _document, D2ViewerCtrl _control, ID2ViewerControlRenderer _renderer, D2ProfileModelDrawer _d2ProfileModelDrawer) : base(_document, _control, false /*not multiple*/, null)
        {
            renderer = _renderer;
            modelDrawer = _d2ProfileModelDrawer;

            measuringProfile = new MeasuringProfileLine(drawingMeasureLine);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public event EventHandler<PointedEventArgs> Pointed;

        /// <summary>
        /// Pointedイベントに渡してよい時だけ動かしたい時に
        /// </summary>
        public event EventHandler<D2MouseEventArgs> MouseMoved;

        public event EventHandler Canceled;
        /// <summary>
        /// Raised on every left click while a line is being set, even when fixing the result
        /// failed.
        /// </summary>
        public event EventHandler<FinishEventArgs> Finished;

        public bool IsMeasureLineSetting
        {
            get
            {
                return isMeasureLineSetting;
            }
        }

        /// <summary>
        /// Resets to the pointing step, attaches the wrapper to the drawer and clears any shown
        /// line; CancelRoi also fires the cancel-drawing notification.
        /// </summary>
        public override void Initialize()
        {
            isMeasureLineSetting = false;
            modelDrawer.SetMeasuringProfileLine(measuringProfile);
            drawingMeasureLine.LineEndArrowHeadEnabled = true;
            this.oldMousePos = null;
            CancelRoi();
        }

        /// <summary>
        /// Undoes Initialize: the wrapper is detached and the line is hidden, deselected and loses
        /// its arrowhead.
        /// </summary>
        public override void Uninitialize()
        {
            modelDrawer.ResetMeasuringProfileLine(measuringProfile);
            isMeasureLineSetting = false;
            drawingMeasureLine.Enabled = false;
            drawingMeasureLine.Select = false;
            drawingMeasureLine.LineEndArrowHeadEnabled = false;
        }

        public override void CancelRoi()
        {
            drawingMeasureLine.Enabled = false;
            drawingMeasureLine.Select = false;
            drawingMeasureLine.Roi = ProfileLineRoi.Empty;
            FireCancelDrawingRoi();
        }

        public override void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            magnifyOperation.MouseDownOnModel(sender, e);
        }

        /// <summary>
        /// A release that ends a magnifier drag is consumed here, so it never counts as a point
        /// pick or a finish.
        /// </summary>
        public override void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            if (magnifyOperation.IsDragging)
            {
                magnifyOperation.MouseUpOnModel(sender, e);
                return;
            }

            var button = e.Button;
            if ((button & MouseButtons.Left) != MouseButtons.None)
            {
                if (isMeasureLineSetting)
                {
                    // If the fixed result is rejected, the ROI is cleared first, so Finished then
                    // reports an empty ROI.
                    if (!FireCurrentResultFixed(drawingMeasureLine.Roi))
                    {
                        CancelRoi();
                    }

                    // isMeasureLineSetting stays true here; only CancelSetMeasureLine, Initialize
                    // and Uninitialize clear it.
                    if (Finished != null)
                    {
                        Finished(this, new FinishEventArgs(drawingMeasureLine.Roi));
                    }
                }
                else
                {
                    var point = new Point(e.ImageX, e.ImageY);
                    // Clicks outside the image raise nothing.
                    if (!IsInImage(point))
                    {
                        return;
                    }

                    if (Pointed != null)
                    {
                        Pointed(this, new PointedEventArgs(point));
                    }
                }
            }
            else if ((button & MouseButtons.Right) != MouseButtons.None)
            {
                // The menu is hidden so that the right click acts only as a cancel.
                KillContextMenu();

                // キャンセルのイベントを投げる
                if (Canceled != null)
                {
                    Canceled(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The magnifier sees every move first; while it drags, no line is updated and MouseMoved
        /// is not raised.
        /// </summary>
        public override void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            magnifyOperation.MouseMoveOnModel(sender, e);

            if (magnifyOperation.IsDragging)
            {
                oldMousePos = null;
                return;
            }

            // A move to the same control location as the last handled one skips recomputation and
            // falls to the else branch, which clears oldMousePos when inside the image, so the
            // next event recomputes.
            if (isMeasureLineSetting && (!oldMousePos.HasValue || oldMousePos.Value != e.Location))
            {
                // Rendering is held back while the ROI and result change together and is resumed
                // with the same token object.
                var lockObj = SuspendRender();
                oldMousePos = e.Location;

                var point = new Point(e.ImageX, e.ImageY);

                var roi = CalculateLine(point);
                if (roi.IsEmpty)
                {
                    drawingMeasureLine.Enabled = false;
                    FireCancelDrawingRoi();
                }
                else
                {
                    drawingMeasureLine.Enabled = true;
                    drawingMeasureLine.Roi = roi;
                    FireCurrentResultChanged(roi);
                }

                ResumRender(lockObj);
            }
            else
            {
                // Outside the image, MouseMoved is not raised and oldMousePos is left as it is.
                if (!IsInImage(new PointF(e.ImageX, e.ImageY)))
                {
                    return;
                }

                oldMousePos = null;
            }

            if (MouseMoved != null)
            {
                MouseMoved(this, e);
            }
        }

        /// <summary>
        /// This operation keeps no result list; results leave only through FireCurrentResultFixed.
        /// </summary>
        public override bool AddResult(ProfileResult result)
        {
            return false;
        }

        public override void RemoveResult(ProfileResult result)
        {
        }

        public override bool CanAddResult()
        {
            return false;
        }

        /// <summary>
        /// Switches to the line-setting step; the line becomes visible and selected, but it has no
        /// new ROI until the next mouse move.
        /// </summary>
        public void BeginSetMeasureLine(Point centerOfCircle)
        {
            this.centerOfCircle = centerOfCircle;
            drawingMeasureLine.Enabled = true;
            drawingMeasureLine.Select = true;

            isMeasureLineSetting = true;
            this.oldMousePos = null;
        }

        /// <summary>
        /// Returns to the pointing step without raising any event or clearing the ROI.
        /// </summary>
        public void CancelSetMeasureLine()
        {
            drawingMeasureLine.Enabled = false;
            drawingMeasureLine.Select = false;
            isMeasureLineSetting = false;
            this.oldMousePos = null;
        }

        /// <summary>
        /// A fresh object serves as the token; ResumRender must receive the same one. A null
        /// renderer makes both calls no-ops.
        /// </summary>
        private object SuspendRender()
        {
            var lockObj = new object();
            if (renderer != null)
            {
                renderer.SuspendRender(lockObj);
            }
            return lockObj;
        }

        private void ResumRender(object lockObj)
        {
            if (renderer != null)
            {
                renderer.ResumeRender(lockObj);
            }
        }

        private void CancelSuspendRender(object lockObj)
        {
            if (renderer != null)
            {
                renderer.CancelSuspend(lockObj);
            }
        }

        /// <summary>
        /// Returns the chord of D2ValidBounds along the line through centerOfCircle and point, or
        /// Empty when the cursor is on the fixed point, the line misses the bounds, or the chord
        /// collapses to one pixel.
        /// </summary>
        private ProfileLineRoi CalculateLine(Point point)
        {
            if (centerOfCircle == point)
            {
                return ProfileLineRoi.Empty;
            }

            var bounds = D2ValidBounds;

            var p0 = Point.Empty;
            var p1 = Point.Empty;

            // A vertical line has no linear function, so its ends are taken straight from the
            // bounds top and bottom; for example, center (40,10), cursor (40,70) and bounds
            // (0,0,100,100) give (40,0) and (40,100).
            if (centerOfCircle.X == point.X)
            {
                if (point.X < bounds.Left || point.X > bounds.Right)
                {
                    return ProfileLineRoi.Empty;
                }

                p0 = new Point(point.X, bounds.Top);
                p1 = new Point(point.X, bounds.Bottom);
            }
            else
            {
                var func = new MiraTo.D2Model.LinearFunction(centerOfCircle, point);
                PointF[] intersections = func.GetIntersection(bounds);
                // Anything other than two crossings, such as touching only a corner, yields no
                // line.
                if (intersections.Length != 2)
                {
                    return ProfileLineRoi.Empty;
                }

                var points = new Point[intersections.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    // Rounding away from zero maps a crossing at 12.5 to pixel 13 and one at -12.5
                    // to -13.
                    points[i] = new Point((int)Math.Round(intersections[i].X, MidpointRounding.AwayFromZero),
                                        (int)Math.Round(intersections[i].Y, MidpointRounding.AwayFromZero));
                }

                p0 = points[0];
                p1 = points[1];
            }

            // Rounding can merge two close crossings into one pixel, which is not a usable line.
            if (p0 == p1)
            {
                return ProfileLineRoi.Empty;
            }

            // マウスの座標に一番近い方が始点
            var distance = p0.GetDistance(point);
            // In the vertical example, the cursor (40,70) is 70 from (40,0) and 30 from (40,100),
            // so the ends swap and the line starts at (40,100) and points away from the cursor
            // through the fixed point.
            if (p1.GetDistance(point) < distance)
            {
                var p = p0;
                p0 = p1;
                p1 = p;
            }

            return new ProfileLineRoi(p0, p1, true);
        }

        /// <summary>
        /// Only one menu is hidden: the control's own menu if it has one, otherwise the parent
        /// form's.
        /// </summary>
        private void KillContextMenu()
        {
            if (control.ContextMenuStrip != null)
            {
                control.ContextMenuStrip.Visible = false;
            }
            else if (control.ParentForm.ContextMenuStrip != null)
            {
                control.ParentForm.ContextMenuStrip.Visible = false;
            }
        }
    }
}
