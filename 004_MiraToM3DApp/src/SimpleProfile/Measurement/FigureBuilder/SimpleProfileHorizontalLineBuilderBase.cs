/*
 * Holds the mouse handling shared by horizontal line builders, with subclasses supplying the
 * concrete line through CreateFigure. Hovering with no button held moves one reused preview line
 * to the cursor's height. A left click without a drag completes a newly created line at the height
 * under the cursor, and a right click without a drag cancels. The WithinSectionData setting is
 * copied into every line created and pushed into the live preview when it changes.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder
{
    /// <summary>
    /// 断面プロファイルの水平線フィギュアのビルダーです。
    /// </summary>
    internal abstract class SimpleProfileHorizontalLineBuilderBase : SimpleProfileFigureBuilder
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        protected SimpleProfileHorizontalLineBuilderBase(SimpleProfileDrawingFigureCollection drawingFigures)
          : base(drawingFigures)
        {
        }

        /// <summary>
        /// 断面データの中に水平線を作成するかどうか。
        /// </summary>
        public bool WithinSectionData
        {
            get { return this.withinSectionData; }

            set
            {
                // Setting the same value does nothing; a change reaches the current preview at
                // once and later lines when they are created.
                if (value != this.withinSectionData)
                {
                    this.withinSectionData = value;
                    if (this.guideLine != null)
                    {
                        this.guideLine.WithinSectionData = this.withinSectionData;
                    }
                }
            }
        }

        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (this.ProfileLine == null || this.IsSuspending)
            {
                return false;
            }

            switch (e.MouseEventArgs.Button)
            {
                // Any left press is recorded, with no check against the chart bounds.
                case System.Windows.Forms.MouseButtons.Left:
                    this.mouseDownPos = e.MouseEventArgs.Location;
                    return true;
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
                    if (this.mouseDownPos.HasValue)
                    {
                        // Only the height is used: the chart Y value is converted from its axis
                        // unit to millimetres, and the X position of the click is ignored.
                        var y = e.YValue;
                        y = Calibration.Convert(y, e.YUnit, CalibrationUnit.Millimeter);

                        // Each completed click gets a new figure, separate from the hover preview
                        // and set up in the same order as the preview.
                        var figure = this.CreateFigure();
                        figure.WithinSectionData = this.WithinSectionData;
                        figure.SetSectionData(this.ProfileLine.SectionDataNm);
                        figure.Y = y;

                        this.Complete(figure, e);

                        this.mouseDownPos = null;
                        return true;
                    }
                    return false;
                case System.Windows.Forms.MouseButtons.Right:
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

            // A pending press claims every move; drifting more than two pixels turns it into a
            // drag, drops the press and clears the preview.
            if (this.mouseDownPos.HasValue)
            {
                if (IsMouseDrag(this.mouseDownPos.Value, e.MouseEventArgs.Location))
                {
                    this.mouseDownPos = null;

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
            // Chart drags are not claimed and keep the preview as it is.
            if (e.IsChartDrag)
            {
                return false;
            }
            if (e.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.None)
            {
                var y = e.YValue;
                y = Calibration.Convert(y, e.YUnit, CalibrationUnit.Millimeter);

                // The preview is created once and reused, so its section data is the profile
                // line's at creation time; only its height changes on each move.
                if (this.guideLine == null)
                {
                    this.guideLine = this.CreateFigure();
                    this.guideLine.WithinSectionData = this.WithinSectionData;
                    this.guideLine.SetSectionData(this.ProfileLine.SectionDataNm);
                }
                this.guideLine.Y = y;
                // The preview serves both as the figure being built and as the only guide figure.
                this.ReportProgress(this.guideLine, new ISimpleProfileFigure[] { this.guideLine }, null);
            }
            else
            {
                // A move with a button held, other than a tracked press, hides the preview but
                // keeps the object.
                this.ReportProgress(null, null, null);
            }
            return false;
        }

        public override bool MouseLeave(object sender, EventArgs e)
        {
            // Dropping the preview object means the next hover builds a fresh one from the current
            // profile line and setting.
            if (this.guideLine != null)
            {
                this.guideLine = null;
                this.ReportProgress(null, null, null);
                return true;
            }
            return false;
        }

        protected abstract SimpleProfileHorizontalLine CreateFigure();

        /// <summary>
        /// Starts true and is copied into each line created.
        /// </summary>
        private bool withinSectionData = true;

        private Point? mouseDownPos;

        private Point? cancelMouseDownPos;

        private SimpleProfileHorizontalLine guideLine;
    }
}
