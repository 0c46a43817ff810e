/*
 * Lets the user define a line on the profile chart with two left-button releases. The first
 * release places the first cross mark. Later mouse moves preview a line from that mark to the
 * cursor. The second release places the second mark, fixes the line and raises Completed. The
 * marks and the line object come in through the constructor and are changed in place. Whether the
 * first mark is visible is the only state that tells which step the user is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    /// <summary>
    /// VSI2యOy[VB
    /// </summary>
    internal class ExtendVsi2PointOperation : IExtendProfileEdittingOperation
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
        /// 1_VB
        /// </summary>
        private ChartCrossMark point1;

        /// <summary>
        /// ü появилась2_VB
        /// </summary>
        private ChartCrossMark point2;

        /// <summary>
        ///  ¼ oCVB
        /// </summary>
        private ChartLinearFunction line;

        /// <summary>
        /// VSI2యOy[V̐VB
        /// </summary>
        /// <param name="chartOperator">vt@C`[gVB</param>
        /// <param name="chartControl">vt@C`[gR^[ZbgVB</param>
        /// <param name="point1">1_VB</param>
        /// <param name="point2">2_VB</param>
        /// <param name="line">  oCVB</param>
        public ExtendVsi2PointOperation(ProfileChartOperator chartOperator, ChartControlSet chartControl, ChartCrossMark point1, ChartCrossMark point2, ChartLinearFunction line)
        {
            // The two cross marks and the line are kept by reference, so every visibility,
            // position or function change below goes straight to the objects the chart operator
            // redraws on Invalidate.
            this.chartOperator = chartOperator;
            this.chartControl = chartControl;
            this.point1 = point1;
            this.point2 = point2;
            this.line = line;
        }

        /// <summary>
        /// IvViDr¼илAZBɒB
        /// </summary>
        public event EventHandler Completed;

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
                // This operation always reports the point figure type, even though it also sets a
                // line.
                return ExtendProfileFigureType.Point;
            }
        }

        /// <summary>
        /// 1_TĂ邩vB
        /// </summary>
        public bool FirstPointed
        {
            get
            {
                // There is no separate flag for the first point; the visibility of the first mark
                // is the state itself.
                return this.point1.Visible;
            }
        }

        /// <summary>
        /// яsԂĂɂB
        /// </summary>
        public void Initialize()
        {
            // Hiding both marks and clearing the function puts the next release back on the
            // first-point step.
            this.point1.Visible = false;
            this.point2.Visible = false;
            this.line.LinearFunction = null;
        }

        /// <summary>
        /// яsԂƂB
        /// </summary>
        public void Uninitialize()
        {
            // Unlike Initialize and Reset, this leaves the line's function in place, so a
            // completed line keeps its value.
            this.point1.Visible = false;
            this.point2.Visible = false;
        }

        /// <summary>
        /// EX_E邽тɌĂяoB
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">}EXCxgB</param>
        /// <returns>оB</returns>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // Points are taken on release, not on press, so presses are reported as not handled.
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
            // Only the left button places points; any other button returns false.
            if (_e.Button == MouseButtons.Left)
            {
                // First step: the pixel location is turned into chart value coordinates, and the
                // release is consumed without building a line.
                if (!this.point1.Visible)
                {
                    this.point1.Position = this.chartControl.PositionToValueD(_e.Location);
                    this.point1.Visible = true;

                    chartOperator.Invalidate();
                    return true;
                }

                // Second step: the release position becomes the candidate second point.
                PointD pos = this.chartControl.PositionToValueD(_e.Location);

                LinearFunction f = null;
                // If the line cannot be built from this pair of points, the release is still
                // consumed, but nothing changes and the user can click again.
                try
                {
                    f = new LinearFunction(this.point1.Position, pos);
                }
                catch
                {
                    return true;
                }

                // The second mark and the line are set only after the function was built, so they
                // never show a pair that failed.
                this.point2.Position = pos;
                this.point2.Visible = true;
                this.line.LinearFunction = f;

                this.chartOperator.Invalidate();

                // Completed is raised after the line is set, so handlers see the final function.
                // The first mark stays visible, so later moves and releases keep reworking the
                // line from it until Reset or Initialize.
                Completed?.Invoke(this, EventArgs.Empty);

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
            // Before the first point exists there is nothing to preview.
            if (!this.point1.Visible)
            {
                return false;
            }

            var pos = this.chartControl.PositionToValueD(_e.Location);

            // If construction fails, f stays null and the preview line is cleared instead of
            // keeping the previous position.
            LinearFunction f = null;
            try
            {
                f = new LinearFunction(this.point1.Position, pos);
            }
            catch
            {
            }

            this.line.LinearFunction = f;

            // Every move after the first point is reported as handled.
            this.chartOperator.Invalidate();
            return true;
        }

        /// <summary>
        /// EX[Xҏ삵邽тɌĂяoB
        /// </summary>
        /// <param name="_sender">겪Bяo.B</param>
        /// <param name="_e">}EXCxgB</param>
        /// <returns>оB</returns>
        public bool MouseWheel(object _sender, MouseEventArgs _e)
        {
            // Wheel, enter and leave are not used by this operation.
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
        /// 🢏ԂɂB
        /// </summary>
        public void Reset()
        {
            // Does the same as Initialize, then also asks the chart to redraw so the cleared state
            // shows at once.
            this.point1.Visible = false;
            this.point2.Visible = false;
            this.line.LinearFunction = null;
            this.chartOperator.Invalidate();
        }
    }
}
