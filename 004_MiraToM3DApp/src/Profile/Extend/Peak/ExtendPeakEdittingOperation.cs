/*
 * Handles mouse interaction with peaks that already exist on the profile chart while the peak tool
 * is active. Moving the mouse over a peak on the current profile line shows a hand cursor and
 * marks that peak as pointed; a left click selects it. Both handlers scan the document's results
 * in order and act on the first peak within 5 screen pixels. Every other mouse event is passed on
 * unhandled by returning false.
 */
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Peak
{
    internal class ExtendPeakEdittingOperation : IExtendProfileEdittingOperation
    {
        private readonly D3MeasurementDocument document;

        private readonly ProfileChartOperator chartOperator;
        private readonly ChartControlSet chartControl;
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>
        /// The profile line whose peaks can be hit; a peak on any other line is ignored.
        /// </summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// コンストラクタ「ExtendPeakEdittingOperation」
        /// </summary>
        /// <param name="_document">D3MeasurementDocument</param>
        /// <param name="_chartOperator">ProfileChartOperator</param>
        /// <param name="_chartControl">ChartControlSet</param>
        /// <param name="_selectResultOperation">ExtendProfileSelectResultOperation</param>
        public ExtendPeakEdittingOperation(D3MeasurementDocument _document, ProfileChartOperator _chartOperator,
                                            ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            document = _document;
            chartOperator = _chartOperator;
            chartControl = _chartControl;
            selectResultOperation = _selectResultOperation;
        }

        public ProfileResult CurrentProfileResult
        {
            get { return currentProfileResult; }
            set { currentProfileResult = value; }
        }

        /// <summary>
        /// Reports the figure type as a point.
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            get { return ExtendProfileFigureType.Point; }
        }

        public void Initialize()
        {

        }

        /// <summary>
        /// Peakツールからの切り替え等でPeakToolのUninitializeが呼ばれたときに実行
        /// </summary>
        public void Uninitialize()
        {

        }

        /// <summary>
        /// Only the left button is handled, and only when it lands on a peak; otherwise false lets
        /// other operations handle the click.
        /// </summary>
        public bool MouseDown(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            if (_e.Button != MouseButtons.Left)
            {
                return false;
            }

            // The first matching peak in collection order wins when several overlap.
            foreach (D3Measurement.IMeasurementResult r in document.Results)
            {
                if (r is ExtendPeak)
                {
                    ExtendPeak peak = (ExtendPeak)r;
                    if (peak.SourceProfile.IsSameProfileLine(currentProfileResult) && IsNear(peak, _e.Location))
                    {
                        selectResultOperation.SelectResult(peak);
                        return true;
                    }
                }
            }
            return false;
        }

        public bool MouseUp(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// Each move either points the peak under the mouse or clears the pointed peak, and both
        /// paths invalidate the chart so the highlight follows the mouse.
        /// </summary>
        public bool MouseMove(object _sender, System.Windows.Forms.MouseEventArgs _e, ref System.Windows.Forms.Cursor _cursor)
        {
            foreach (D3Measurement.IMeasurementResult r in document.Results)
            {
                if (r is ExtendPeak)
                {
                    ExtendPeak peak = (ExtendPeak)r;
                    if (peak.SourceProfile.IsSameProfileLine(currentProfileResult) && IsNear(peak, _e.Location))
                    {
                        // Both the global cursor and the ref cursor are set, so the hand stays
                        // when the caller applies _cursor.
                        Cursor.Current = Cursors.Hand;
                        _cursor = Cursors.Hand;

                        selectResultOperation.PointResult(peak);
                        chartOperator.Invalidate();
                        return true;
                    }
                }
            }
            // Passing null clears any earlier highlight once the mouse leaves every peak.
            selectResultOperation.PointResult(null);
            chartOperator.Invalidate();
            return false;
        }

        public bool MouseWheel(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            return false;
        }

        public bool MouseEnter(object _sender, System.EventArgs _e)
        {
            return false;
        }

        public bool MouseLeave(object _sender, System.EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// Compares in screen pixels after converting the peak's chart position; because the
        /// distance is never negative, the int cast still means the distance must be under 5
        /// pixels.
        /// </summary>
        private bool IsNear(ExtendPeak _peak, System.Drawing.Point _point)
        {
            return (int)MathUtility.GetDistance(chartControl.ValueToPosition(_peak.Position), _point) < 5;
        }
    }
}
