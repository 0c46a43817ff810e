/*
 * Creates a vertical line on a profile chart from a left click and shows a guide line that follows
 * the pointer. Mouse down records a pending press for each button. A left release without a drag
 * converts the X value to the default unit and completes a new snapping line; a right release
 * without a drag cancels. Moving with no button held reports the guide line as progress, while
 * dragging or leaving the chart reports empty progress. Every mouse handler does nothing when
 * there is no ProfileLine or the builder is suspended.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder {
    // This builder creates figures with point position snapping. If the points are on the profile line, they snap the line.
    internal class SimpleProfileSnappingVerticalLineBuilder : SimpleProfileFigureBuilder {
        /// <summary>
        /// Non-null only while a left press is pending; clearing it voids the click.
        /// </summary>
        private Point? mouseDownPos;
        /// <summary>
        /// Non-null only while a right press is pending; clearing it voids the cancel.
        /// </summary>
        private Point? cancelMouseDownPos;

        /// <summary>
        /// Created once and then moved, so repeated hovers report the same object.
        /// </summary>
        private SimpleProfileSnappingVerticalLine guideLine;

        public SimpleProfileSnappingVerticalLineBuilder(SimpleProfileDrawingFigureCollection drawingFigures)
            : base(drawingFigures) {
        }

        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e) {
            if(ProfileLine == null || IsSuspending) {
                return false;
            }

            // Only the left and right buttons are handled; both pending positions can be set at
            // the same time.
            switch(e.MouseEventArgs.Button) {
                case MouseButtons.Left: {
                        this.mouseDownPos = e.MouseEventArgs.Location;
                        return true;
                    }
                case MouseButtons.Right: {
                        this.cancelMouseDownPos = e.MouseEventArgs.Location;
                        return true;
                    }
                default: {
                        return false;
                    }
            }
        }

        public override bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e) {
            if(ProfileLine == null || IsSuspending) {
                return false;
            }

            switch(e.MouseEventArgs.Button) {
                case MouseButtons.Left: {
                        if(this.mouseDownPos != null) {
                            var x = e.XValue;
                            // The chart's X is in e.XUnit and is converted to Define.DefaultXUnit
                            // before it is stored on the line.
                            x = Calibration.Convert(x, e.XUnit, Define.DefaultXUnit);

                            var line = new SimpleProfileSnappingVerticalLine();
                            line.SetSectionData(ProfileLine.SectionDataNm);
                            line.X = x;
                            // The event args are passed along with the line, so listeners on
                            // completion receive the click's mouse data.
                            this.Complete(line, e);
                            // Cleared so that a later release without a new press completes
                            // nothing.
                            this.mouseDownPos = null;
                            return true;
                        }
                        break;
                    }
                case MouseButtons.Right: {
                        if(this.cancelMouseDownPos != null) {
                            this.cancelMouseDownPos = null;
                            this.Cancel();
                            return true;
                        }
                        break;
                    }

            }
            // Reached for releases with no pending press and for other buttons.
            return false;
        }

        public override bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e) {
            if(ProfileLine == null || IsSuspending) {
                return false;
            }

            // While a press is pending, moves are consumed even within the drag threshold; only an
            // actual drag abandons the press.
            if(this.mouseDownPos != null) {
                // If the mouse moved from the mouse down point
                if(IsMouseDrag((Point)this.mouseDownPos, e.MouseEventArgs.Location)) {
                    this.mouseDownPos = null;
                    // Cancel this building operation
                    this.ReportProgress(null, null, null);
                }
                return true;
            }
            else if(this.cancelMouseDownPos != null) {
                // If the mouse moved from the mouse down point
                if(IsMouseDrag((Point)this.cancelMouseDownPos, e.MouseEventArgs.Location)) {
                    // Dragging after a right press abandons the cancel, so releasing the button
                    // does nothing.
                    this.cancelMouseDownPos = null;
                }
                return true;
            }

            // Chart dragging is left to other handlers.
            if(e.IsChartDrag) {
                return false;
            }

            // The guide only follows a hovering pointer; with any button held, progress is cleared
            // instead.
            if(e.MouseEventArgs.Button == MouseButtons.None) {
                var x = e.XValue;
                x = Calibration.Convert(x, e.XUnit, Define.DefaultXUnit);

                if(guideLine == null) {
                    guideLine = new SimpleProfileSnappingVerticalLine();
                    guideLine.SetSectionData(ProfileLine.SectionDataNm);
                }
                guideLine.X = x;
                // The guide line is passed both as the figure being built and as the only figure
                // to draw.
                this.ReportProgress(guideLine, new ISimpleProfileFigure[] { this.guideLine }, null);
            }
            else {
                this.ReportProgress(null, null, null);
            }
            return false;
        }

        /// <summary>
        /// The guide line is rebuilt on the next hover after leaving, since it is cleared here.
        /// </summary>
        public override bool MouseLeave(object sender, System.EventArgs e) {
            // Erase guide line for mouse position
            if(this.guideLine != null) {
                this.guideLine = null;
                this.ReportProgress(null, null, null);
                return true;
            }
            return false;
        }
    }
}
