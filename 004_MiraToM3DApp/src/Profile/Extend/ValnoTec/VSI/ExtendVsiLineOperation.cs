/*
 * Lets the user drag an existing line across the profile chart. A left press counts only if it
 * lands within a small pixel distance of the line's on-chart segment; it records an anchor pixel.
 * Once a move with the left button held goes past the drag threshold, a drag begins and BeginDrag
 * is raised. Each later move shifts the line's intercept by the chart-value distance since the
 * last pixel. Release ends the drag, stores the release pixel for DrugedMousePos and raises
 * EndDrag. The line is drawn lime while hovered or dragged and gray otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI
{
    /// <summary>
    /// VSI₯ìÉCVB
    /// </summary>
    internal class ExtendVsiLineOperation : IExtendProfileEdittingDragOperation
    {
        /// <summary>
        /// vt@C`[gVB
        /// </summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>
        /// vt@C`[gR^[ZbgVB
        /// </summary>
        private readonly ChartControlSet chartControl;

        /// <summary>
        /// VB
        /// </summary>
        private readonly ChartLinearFunction line;

        /// <summary>
        /// hbO֮Op̌_(rNZ).
        /// </summary>
        private Point? beforeMousePos;

        /// <summary>
        /// hbOIq΂̏ꏊ(rNZ).
        /// </summary>
        private Point? dragedMousePos;

        /// <summary>
        /// hbOthĂ邩̓sB
        /// </summary>
        private bool isDrag;

        /// <summary>
        /// VSI₯ìÉCV̐VB
        /// </summary>
        /// <param name="chartOperator">vt@C`[gVB</param>
        /// <param name="chartControl">vt@C`[gR^[ZbgVB</param>
        /// <param name="line">VB</param>
        public ExtendVsiLineOperation(ProfileChartOperator chartOperator, ChartControlSet chartControl, ChartLinearFunction line)
        {
            // The line object is shared with the chart and is moved in place by MouseMove.
            this.chartOperator = chartOperator;
            this.chartControl = chartControl;
            this.line = line;
        }

        /// <summary>
        /// hbOviChsȂǂ̖ΏۂNbNHvlB
        /// </summary>
        public event EventHandler BeginDrag;

        /// <summary>
        /// hbOI¹悤Ăɒmvl
        /// </summary>
        public event EventHandler EndDrag;

        /// <summary>
        /// sOt@CvB
        /// </summary>
        public ProfileResult CurrentProfileResult { get; set; }

        /// <summary>
        /// }`vB
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            get
            {
                // Reported as the line figure type.
                return ExtendProfileFigureType.Line;
            }
        }

        /// <summary>
        /// hbO肿ꏊ(rNZ)BhbOȂnull.
        /// </summary>
        public Point? DrugedMousePos
        {
            // Set to null when a drag starts and to the release pixel when it ends. Both updates
            // happen only when BeginDrag and EndDrag have subscribers.
            get { return this.dragedMousePos; }
        }

        /// <summary>
        /// яsԂĂɂB
        /// </summary>
        public void Initialize()
        {
            // Only the drag flag is cleared; the anchor and release positions keep whatever they
            // held.
            this.isDrag = false;
        }

        /// <summary>
        /// яsԂƂB
        /// </summary>
        public void Uninitialize()
        {
            this.isDrag = false;
        }

        /// <summary>
        /// EX_E邽тɌĂяoB
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">}EXCxgB</param>
        /// <returns>оB</returns>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // The anchor is recorded only for a left press near the line; it is what MouseMove
            // measures the drag threshold from.
            if (_e.Button == MouseButtons.Left && this.IsNear(_e.Location))
            {
                this.beforeMousePos = _e.Location;

                return true;
            }

            return false;
        }

        /// <summary>
        /// EX グbv邽тɌĂяoB
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">}EXCxgB</param>
        /// <returns>оB</returns>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            // The anchor is cleared on every release, so a press followed by a release without
            // enough movement never turns into a drag.
            this.beforeMousePos = null;
            if (this.isDrag)
            {
                this.isDrag = false;
                this.beforeMousePos = null;

                // The release position is stored only when someone listens to EndDrag.
                if (this.EndDrag != null)
                {
                    this.dragedMousePos = _e.Location;
                    this.EndDrag(this, EventArgs.Empty);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// EXE[uiŉEX݂={B܂BsɃ}[NɈԍ򋗗B
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">}EXCxgB</param>
        /// <param name="_cursor">EXJ[\B</param>
        /// <returns>оB</returns>
        public bool MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {

            // The color is updated on every move, before any drag handling, so hover feedback also
            // works when no drag is in progress.
            if (this.isDrag || this.IsNear(_e.Location))
            {
                this.line.Color = Color.Lime;
            }
            else
            {
                this.line.Color = Color.Gray;
            }

            // A drag starts once the left button is held and the pointer has moved past the
            // threshold from the anchor. The isDrag test keeps BeginDrag from being raised again
            // during the same drag.
            if (!this.isDrag && _e.Button == MouseButtons.Left && this.beforeMousePos.HasValue &&
                MouseOperationUtility.IsDragSizeMoved(this.beforeMousePos.Value, _e.Location))
            {
                this.isDrag = true;
                if (this.BeginDrag != null)
                {
                    this.dragedMousePos = null;
                    this.BeginDrag(this, EventArgs.Empty);
                }
            }

            if (this.isDrag)
            {
                // Both pixels are converted into chart values, so the shift is measured in data
                // units and not in pixels.
                PointF beforeValue = this.chartControl.PositionToValue(_e.Location);
                PointF originValue = this.chartControl.PositionToValue(this.beforeMousePos.Value);

                // Moving y = slope*x + intercept by (dx, dy) gives intercept' = intercept -
                // slope*dx + dy while the slope stays the same. For example, slope 2, intercept 1,
                // dx 0.5 and dy 0.3 give 1 - 1 + 0.3 = 0.3.
                double pmwX = beforeValue.X - originValue.X;
                double pmwY = beforeValue.Y - originValue.Y;

                //move line
                this.line.LinearFunction.Intercept -= this.line.LinearFunction.Slope * pmwX;
                this.line.LinearFunction.Intercept += pmwY;

                // The anchor follows the pointer, so each move applies only the change since the
                // previous move; otherwise the whole distance from the press would be added again
                // on every move.
                this.beforeMousePos = _e.Location;
                this.chartOperator.Invalidate();
                return true;
            }
            else if (this.IsNear(_e.Location))
            {
                // The hand cursor is set both directly and through the ref parameter, so the
                // caller also keeps it.
                Cursor.Current = Cursors.Hand;
                _cursor = Cursors.Hand;
                this.chartOperator.Invalidate();
                return true;
            }

            return false;
        }

        /// <summary>
        /// EX[Xҏ삵邽тɌĂяoB
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">}EXCxgB</param>
        /// <returns>оB</returns>
        public bool MouseWheel(object _sender, MouseEventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// MouseEnterԂɂȂƂɌĂяoB
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">eBB</param>
        /// <returns>оB</returns>
        public bool MouseEnter(object _sender, EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// MouseLeaveԂɂȂƂɌĂяoB
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">eBB</param>
        /// <returns>оB</returns>
        public bool MouseLeave(object _sender, EventArgs _e)
        {
            return false;
        }


        /// <summary>
        /// EXJ[\ñ_OɂǂƂB
        /// </summary>
        /// <param name="_point">ʒuB</param>
        /// <returns>EXJ[\ñ_OɂꍇAtalse.</returns>
        private bool IsNear(Point _point)
        {
            // With no line or no function there is nothing to hit. Otherwise the function is
            // clipped to the chart's visible segment, and the point must lie within a distance of
            // 5 of that segment.
            if (this.line == null) { return false; }
            if (this.line.LinearFunction == null) { return false; }

            var s = ExtendLineTool.GetLineLocationOnChart(this.line.LinearFunction, this.chartControl.Chart);

            if (MathUtility.IsNearLine(_point, s.Start, s.End, 5))
            {
                return true;
            }

            return false;
        }
    }
}
