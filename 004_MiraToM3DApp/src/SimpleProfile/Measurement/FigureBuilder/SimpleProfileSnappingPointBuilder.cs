/*
 * Lets the user place a snapping point on the profile by choosing only its X position with the
 * mouse. While the mouse hovers with no button held, a reused point is moved to the cursor's X and
 * reported as the guide figure, with optional vertical and horizontal guide lines through it
 * reported as additional figures. A left click without a drag completes a new point at that X, and
 * a right click without a drag raises Cancel. Setting ProfileLine rebinds existing previews to the
 * new section data.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder
{
    /// <summary>
    /// 断面プロファイルのスナップされた点フィギュアのビルダーです。
    /// </summary>
    internal class SimpleProfileSnappingPointBuilder : SimpleProfileFigureBuilder
    {
        /// <summary>
        /// On by default, unlike the horizontal guide.
        /// </summary>
        public bool GuideLineVerticalVisible { get; set; } = true;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SimpleProfileSnappingPointBuilder(SimpleProfileDrawingFigureCollection drawingFigures)
            : base(drawingFigures)
        {
        }

        /// <summary>
        /// Only the setter is overridden; reading uses the base getter.
        /// </summary>
        public override SimpleProfileLine ProfileLine
        {
            set
            {
                base.ProfileLine = value;

                // Existing preview figures are rebound to the new section data. A null profile
                // line leaves them as they are.
                if (value != null)
                {
                    this.buildingPoint?.SetSectionData(value.SectionDataNm);
                    this.guideLineHorizontal?.SetSectionData(value.SectionDataNm);
                    this.guideLineVertical?.SetSectionData(value.SectionDataNm);
                }
            }
        }

        /// <summary>
        /// Off by default; when on, a horizontal guide is drawn at the point's height.
        /// </summary>
        public bool GuideLineHorizontalVisible { get; set; }

        public override bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (this.ProfileLine == null || this.IsSuspending)
            {
                return false;
            }

            switch (e.MouseEventArgs.Button)
            {
                case MouseButtons.Left:
                    // Any left press is recorded, with no check against the chart bounds.
                    this.mouseDownPos = e.MouseEventArgs.Location;
                    return true;
                case MouseButtons.Right:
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
                case MouseButtons.Left:
                    if (this.mouseDownPos.HasValue)
                    {
                        // Only X is taken from the click, converted from the axis unit to
                        // Define.DefaultXUnit; the point's Y is not set here.
                        var x = e.XValue;
                        x = Calibration.Convert(x, e.XUnit, Define.DefaultXUnit);

                        // A new point is created for the result, separate from the hover preview.
                        var figure = new SimpleProfileSnappingPoint();
                        figure.SetSectionData(this.ProfileLine.SectionDataNm);
                        figure.X = x;

                        this.Complete(figure, e);

                        this.mouseDownPos = null;
                        return true;
                    }
                    return false;
                case MouseButtons.Right:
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

            // A pending press claims every move until the pointer drifts more than two pixels,
            // after which the press is dropped and all previews are cleared.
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
            if (e.IsChartDrag)
            {
                return false;
            }
            if (e.MouseEventArgs.Button == MouseButtons.None)
            {
                var x = e.XValue;
                x = Calibration.Convert(x, e.XUnit, Define.DefaultXUnit);

                // The preview point is created once and reused; only X changes on each move.
                if (this.buildingPoint == null)
                {
                    this.buildingPoint = new SimpleProfileSnappingPoint();
                    this.buildingPoint.SetSectionData(this.ProfileLine.SectionDataNm);
                }
                this.buildingPoint.X = x;

                // Each guide line is created on first use while its flag is on and then tracks the
                // preview point.
                if (this.GuideLineVerticalVisible)
                {
                    if (this.guideLineVertical == null)
                    {
                        this.guideLineVertical = new SimpleProfileVerticalLine();
                        this.guideLineVertical.SetSectionData(this.ProfileLine.SectionDataNm);
                    }
                    this.guideLineVertical.X = this.buildingPoint.X;
                }
                if (this.GuideLineHorizontalVisible)
                {
                    if (this.guideLineHorizontal == null)
                    {
                        this.guideLineHorizontal = new SimpleProfileHorizontalLine();
                        this.guideLineHorizontal.SetSectionData(this.ProfileLine.SectionDataNm);
                    }
                    // The horizontal guide takes its height from the preview point's Point.Y, read
                    // after X has been set.
                    this.guideLineHorizontal.Y = this.buildingPoint.Point.Y;
                }

                // Unused guide slots are null and filtered out, so with no guides an empty array
                // is passed, which ReportProgress treats as equal to the previous empty one.
                var guideFigures = new ISimpleProfileFigure[] { this.guideLineVertical, this.guideLineHorizontal };
                this.ReportProgress(
                    this.buildingPoint,
                    new ISimpleProfileFigure[] { this.buildingPoint },
                    guideFigures.Where(f => f != null).ToArray());
            }
            else
            {
                // A move with a button held, outside a tracked press, clears all previews.
                this.ReportProgress(null, null, null);
            }
            return false;
        }

        public override bool MouseLeave(object sender, EventArgs e)
        {
            // Only the guide lines are discarded; the preview point is kept for reuse, and nothing
            // is reported when neither guide exists.
            if (this.guideLineVertical != null || this.guideLineHorizontal != null)
            {
                this.guideLineVertical = null;
                this.guideLineHorizontal = null;
                this.ReportProgress(null, null, null);
                return true;
            }
            return false;
        }

        private Point? mouseDownPos;

        private Point? cancelMouseDownPos;

        /// <summary>
        /// Hover preview point, reused across moves and rebound when ProfileLine changes.
        /// </summary>
        private SimpleProfileSnappingPoint buildingPoint;

        private SimpleProfileVerticalLine guideLineVertical;

        private SimpleProfileHorizontalLine guideLineHorizontal;
    }
}
