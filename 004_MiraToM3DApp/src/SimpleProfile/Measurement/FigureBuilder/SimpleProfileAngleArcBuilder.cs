/*
 * Lets the user place an angle arc on the profile chart by clicking. While the mouse hovers with
 * no button held inside the chart bounds, the one arc object given to the constructor follows the
 * cursor as a preview through ReportProgress. A left click whose press and release both fall
 * inside the bounds sets the arc's measurement point and hands it to Complete. A right click
 * without a drag raises Cancel. Both presses are kept in nullable fields and forgotten once the
 * pointer moves more than two pixels, so drags never complete or cancel.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder
{
    /// <summary>
    /// 断面プロファイルの角度測弧フィギュアのビルダーです。
    /// </summary>
    internal class SimpleProfileAngleArcBuilder : SimpleProfileFigureBuilder
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SimpleProfileAngleArcBuilder(SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileAngleArc defaultAngleArc)
            : base(drawingFigures)
        {
            // The arc is kept by reference, so the preview and the completed figure are the same
            // object, and its settings other than the measurement point come from the caller.
            this.guideLine = defaultAngleArc;
        }

        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (this.ProfileLine == null || this.IsSuspending)
            {
                return false;
            }
            switch (e.MouseEventArgs.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    // A left press outside the plot area is not recorded, so the release that
                    // follows it is ignored.
                    if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location))
                    {
                        this.mouseDownPos = e.MouseEventArgs.Location;
                        return true;
                    }
                    return false;
                case System.Windows.Forms.MouseButtons.Right:
                    this.cancelMouseDownPos = e.MouseEventArgs.Location;
                    return true;
                default:
                    return false;
            }
        }

        public override bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (this.ProfileLine == null || this.IsSuspending)
            {
                return false;
            }
            switch (e.MouseEventArgs.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    // Only a release that follows a recorded left press counts; a press that
                    // turned into a drag was already cleared in MouseMove.
                    if (this.mouseDownPos.HasValue)
                    {
                        if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location))
                        {
                            var x = e.XValue;
                            // Chart values are in the axis display units. They are converted to
                            // nanometres, the unit of the section data the arc's lines lie on.
                            x = Calibration.Convert(x, e.XUnit, CalibrationUnit.Nanometer);
                            var y = e.YValue;
                            y = Calibration.Convert(y, e.YUnit, CalibrationUnit.Nanometer);

                            this.guideLine.MeasurementPoint = new PointD(x, y);
                            this.Complete(this.guideLine, e);
                        }

                        // The press is cleared and true is returned even when the release falls
                        // outside the chart, so that click ends without completing.
                        this.mouseDownPos = null;
                        return true;
                    }
                    return false;
                case System.Windows.Forms.MouseButtons.Right:
                    // A right release cancels the placement only when it follows a right press
                    // that did not become a drag.
                    if (this.cancelMouseDownPos.HasValue)
                    {
                        this.cancelMouseDownPos = null;
                        this.Cancel();
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        public override bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (this.ProfileLine == null || this.IsSuspending)
            {
                return false;
            }
            // While a press is pending, every move is claimed by returning true; once the pointer
            // strays past the drag threshold the press is dropped and the preview hidden, so this
            // gesture can no longer complete.
            if (this.mouseDownPos.HasValue)
            {
                if (IsMouseDrag(this.mouseDownPos.Value, e.MouseEventArgs.Location))
                {
                    this.mouseDownPos = null;

                    this.guideLineVisible = false;
                    this.ReportProgress(null, null, null);
                }
                return true;
            }
            if (this.cancelMouseDownPos.HasValue)
            {
                if (IsMouseDrag(this.cancelMouseDownPos.Value, e.MouseEventArgs.Location))
                {
                    this.cancelMouseDownPos = null;
                }
                return true;
            }
            // A chart drag leaves the preview as it is and is not claimed.
            if (e.IsChartDrag)
            {
                return false;
            }
            // Hover with no button held: the preview follows the cursor inside the bounds and is
            // hidden outside them; with any other button held it is hidden.
            if (e.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.None)
            {
                if (e.DisplayChartBounds.Contains(e.MouseEventArgs.Location))
                {
                    var x = e.XValue;
                    x = Calibration.Convert(x, e.XUnit, CalibrationUnit.Nanometer);
                    var y = e.YValue;
                    y = Calibration.Convert(y, e.YUnit, CalibrationUnit.Nanometer);

                    this.guideLine.MeasurementPoint = new PointD(x, y);
                    this.guideLineVisible = true;
                    // A new one-element array is built on each move, but ReportProgress compares
                    // contents, so the drawing collection is not rebuilt while the same arc is
                    // passed.
                    this.ReportProgress(this.guideLine, new ISimpleProfileFigure[] { this.guideLine }, null);
                }
                else
                {
                    this.guideLineVisible = false;
                    this.ReportProgress(null, null, null);
                }
            }
            else
            {
                this.guideLineVisible = false;
                this.ReportProgress(null, null, null);
            }
            // Hover moves are never claimed.
            return false;
        }

        public override bool MouseLeave(object sender, EventArgs e)
        {
            // Clears the preview only if it was last shown; the flag is set on hover and cleared
            // when MouseMove hides the preview.
            if (this.guideLineVisible)
            {
                this.ReportProgress(null, null, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Location of a pending left press; null when none is pending or it became a drag.
        /// </summary>
        private Point? mouseDownPos;

        /// <summary>
        /// Location of a pending right press that may still cancel placement.
        /// </summary>
        private Point? cancelMouseDownPos;

        private SimpleProfileAngleArc guideLine;

        /// <summary>
        /// True while MouseMove last reported the arc preview as shown.
        /// </summary>
        private bool guideLineVisible;
    }
}
