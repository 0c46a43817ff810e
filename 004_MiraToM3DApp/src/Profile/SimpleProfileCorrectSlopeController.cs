/*
 * Runs the slope correction dialog for a simple profile line and keeps the settings chosen there,
 * so GetFunction can later build the correction line for any section data. DoSetup converts the
 * line's heights to the Z unit and fills a before series and an after series. It also wires the
 * mode combo, two range cursors, the clear button and chart clicks. Each of these handlers calls
 * SetAfterData, which fits a straight line through the points chosen by the mode and shows the
 * corrected profile. The modes use all samples, the two samples under the cursors, or the samples
 * inside index pairs clicked on the chart. On OK the mode and cursor fractions are kept; on cancel
 * the clicked indices are restored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Logging;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile {
    public class SimpleProfileCorrectSlopeController {
        SimpleProfileLine profileLine;

        ICorrectSlopeForm form;

        SectionData[] sectionDatas;

        Calibration calib;
        Calibration zCalib;

        /// <summary>
        /// Kept across dialog runs; DoSetup maps it to a combo index when the dialog opens.
        /// </summary>
        CorrectSlope.Mode enmMode = CorrectSlope.Mode.LVC;
        /// <summary>
        /// xdata holds sample indexes 0..n-1 used as the fit's x, and ydata holds the heights in
        /// the Z unit; DoSetup refills both.
        /// </summary>
        double[] xdata;
        double[] ydata;
        /// <summary>
        /// Cursor positions stored as fractions of the point count, so they fit profiles of any
        /// length; with 200 points the defaults put the cursors at indexes 10 and 190.
        /// </summary>
        double dCursor1 = 0.05;
        double dCursor2 = 0.95;

        /// <summary>
        /// Sample indexes clicked in Multi mode, in click order; each consecutive pair bounds one
        /// range.
        /// </summary>
        List<int> pointIndices = new List<int>();

        /// <summary>
        /// Series created for one dialog run and disposed by the using blocks at the end of
        /// DoSetup.
        /// </summary>
        BaseLine afterSeries;
        BaseLine beforeSeries;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SimpleProfileCorrectSlopeController () {
        }

        /// <summary>
        /// ダイアログ設定
        /// </summary>
        /// <param name="_profileLine"></param>
        /// <returns></returns>
        public bool DoSetup (
            SimpleProfileLine _profileLine,
            Calibration xyCalib,
            Calibration zCalib) {
            TraceLog.WriteLine("傾き補正設定 line {0} - {1}", _profileLine.Location.Start, _profileLine.Location.End);

            profileLine = _profileLine;
            sectionDatas = _profileLine.SectionData;
            calib = xyCalib;
            this.zCalib = zCalib;

            // The form and both series are disposed when DoSetup returns; the handlers are removed
            // before that.
            using (form = M3DFactory.Instance.CreateCorrectSlopeForm())
            using (beforeSeries = CreateChartLine())
            using (afterSeries = CreateChartLine()) {
                form.SetSeries(beforeSeries, afterSeries);

                // n must be at least 1, because the last X value is read.
                int n = profileLine.SectionDataNm.Count;

                // 横軸の表示は最終位置までとする
                // (切り出し済みの測定データにしか補正の値が存在しないので)
                double dHPosition = profileLine.SectionDataNm.XArray[n - 1];
                // The bottom axis is fixed from 0 to the last X value in the xy unit, so both
                // series and the cursors share one scale.
                dHPosition = Calibration.Convert(dHPosition, CalibrationUnit.nm, calib.Unit);
                form.ChartControl.Axes.Bottom.Automatic = false;
                form.ChartControl.Axes.Bottom.Minimum = 0;
                form.ChartControl.Axes.Bottom.Maximum = dHPosition;

                double[] YArray = profileLine.SectionDataNm.YArray;
                double[] dYArray = new double[n];

                xdata = new double[n];
                ydata = new double[n];

                // Zスケールで表示する
                for (int i = 0; i < dYArray.Length; i++) {
                    double value = YArray[i];
                    value = Calibration.Convert(value, CalibrationUnit.nm, zCalib.Unit);
                    dYArray[i] = value;

                    // The fit uses the sample index as x, not the distance; the public GetFunction
                    // does the same, so its result matches what the dialog showed.
                    xdata[i] = i;
                    ydata[i] = dYArray[i];
                }

                int modeIndex = 0;
                switch (enmMode) {
                    default:
                        modeIndex = 0;
                        break;

                    case CorrectSlope.Mode.RangeSelect:
                        modeIndex = 1;
                        break;

                    case CorrectSlope.Mode.Multi:
                        modeIndex = 2;
                        break;
                }

                form.ModeComboBox.SelectedIndex = modeIndex;
                // Fraction to index, truncated: n = 201 with 0.95 gives (int)190.95 = 190.
                SetCursorValue(form.Cursor1, (int)(n * dCursor1));
                SetCursorValue(form.Cursor2, (int)(n * dCursor2));

                // The before series shows the raw heights; SetAfterData fills the after series
                // from the current combo and cursors.
                SetLineValue(dYArray, beforeSeries);
                SetAfterData();

                form.ModeComboBox.SelectedIndexChanged += new EventHandler(ModeComboBox_SelectedIndexChanged);
                form.Cursor1.DragLine += new EventHandler(Cursor_DragLine);
                form.Cursor2.DragLine += new EventHandler(Cursor_DragLine);
                form.ClearRangesButton.Click += new EventHandler(ClearRangesButton_Click);

                form.ChartControl.MouseClick += new MouseEventHandler(ChartControl_MouseClick);
                form.ChartControl.M3DChartAfterDraw += new PaintChartEventHandler(ChartControl_AfterDraw);

                UpdateControls();

                // A copy is taken before the dialog so that clicks made during a cancelled dialog
                // are dropped by swapping the copy back.
                List<int> savedIndices = new List<int>(pointIndices);
                DialogResult result = ((Form)form).ShowDialog();
                if (result == DialogResult.OK) {
                    enmMode = GetMode();
                    // Converted back to fractions of n so the next DoSetup call or GetFunction can
                    // scale them to another length.
                    dCursor1 = GetCursorValue(form.Cursor1) / (double)n;
                    dCursor2 = GetCursorValue(form.Cursor2) / (double)n;
                } else {
                    pointIndices = savedIndices;
                }

                // Removing with new delegate instances works because delegates compare equal when
                // their target and method match.
                form.ModeComboBox.SelectedIndexChanged -= new EventHandler(ModeComboBox_SelectedIndexChanged);
                form.Cursor1.DragLine -= new EventHandler(Cursor_DragLine);
                form.Cursor2.DragLine -= new EventHandler(Cursor_DragLine);
                form.ClearRangesButton.Click -= new EventHandler(ClearRangesButton_Click);

                form.ChartControl.MouseClick -= new MouseEventHandler(ChartControl_MouseClick);
                form.ChartControl.M3DChartAfterDraw -= new PaintChartEventHandler(ChartControl_AfterDraw);

                return result == DialogResult.OK;
            }
        }

        /// <summary>
        /// 補正曲線取得
        /// </summary>
        /// <param name="Sd"></param>
        /// <returns></returns>
        public IFunction GetFunction (SectionData sd, Calibration zCalib) {
            // Each section height is calibrated through zCalib.GetCalibValue; x is the section
            // index.
            double[] dXData = new double[sd.Sections.Length];
            double[] dYData = new double[sd.Sections.Length];

            for (int i = 0; i < dXData.Length; i++) {
                dXData[i] = i;
                dYData[i] = zCalib.GetCalibValue(sd.Sections[i]);
            }

            // The fractions are scaled by this section's length: 1000 sections with 0.05 and 0.95
            // give 50 and 950. Min and Max hand the static overload ordered cursors, while
            // pointIndices are used as clicked.
            int iCursor1 = (int)(dCursor1 * sd.Sections.Length);
            int iCursor2 = (int)(dCursor2 * sd.Sections.Length);

            return GetFunction(dXData, dYData, enmMode, Math.Min(iCursor1, iCursor2), Math.Max(iCursor1, iCursor2), pointIndices.ToArray());
        }

        /// <summary>
        /// X values come from SectionDataNm.XArray converted to the xy unit; _value needs at least
        /// as many entries as XArray.
        /// </summary>
        void SetLineValue (double[] _value, BaseLine _line) {
            // EndUpdate sits in finally so the series leaves update mode even if Add throws.
            _line.BeginUpdate();
            _line.Clear();
            try {
                double[] dXArray = profileLine.SectionDataNm.XArray;

                for (int i = 0; i < dXArray.Length; i++) {
                    double value = dXArray[i];
                    value = Calibration.Convert(value, CalibrationUnit.nm, calib.Unit);

                    _line.Add(value, _value[i]);
                }
            }
            finally {
                _line.EndUpdate();
            }
        }

        /// <summary>
        /// 補正後のデータをセットする
        /// </summary>
        void SetAfterData () {
            int i1 = GetCursorValue(form.Cursor1);
            int i2 = GetCursorValue(form.Cursor2);
            // Compares axis values so that i1 is always the left cursor, whichever way the user
            // dragged them.
            if (form.Cursor1.Value > form.Cursor2.Value) {
                i1 = GetCursorValue(form.Cursor2);
                i2 = GetCursorValue(form.Cursor1);
            }

            IFunction f = GetFunction(xdata, ydata, GetMode(), i1, i2, pointIndices.ToArray());
            // The function is null when the mode yields no points (Multi with fewer than two
            // clicks); the after series then shows the uncorrected data.
            if (f != null) {
                CorrectSlope cs = new CorrectSlope(ydata, f);
                SetLineValue(cs.CorrectData, afterSeries);
            } else {
                SetLineValue(ydata, afterSeries);
            }
        }

        /// <summary>
        /// 補正モードコンボ選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ModeComboBox_SelectedIndexChanged (object sender, EventArgs e) {
            SetAfterData();

            UpdateControls();
        }

        /// <summary>
        /// 補正モード取得
        /// </summary>
        /// <returns></returns>
        CorrectSlope.Mode GetMode () {
            // Reverses the mapping done in DoSetup; a combo index outside the three modes throws.
            switch ((CorrectSlopeModeIndex)form.ModeComboBox.SelectedIndex) {
                case CorrectSlopeModeIndex.Auto:
                    return CorrectSlope.Mode.LVC;

                case CorrectSlopeModeIndex.Manual:
                    return CorrectSlope.Mode.RangeSelect;

                case CorrectSlopeModeIndex.MultiRange:
                    return CorrectSlope.Mode.Multi;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 補正曲線取得
        /// </summary>
        /// <param name="xData"></param>
        /// <param name="yData"></param>
        /// <param name="enmMode"></param>
        /// <param name="iCursor1"></param>
        /// <param name="iCursor2"></param>
        /// <returns></returns>
        static IFunction GetFunction (
            double[] xData, double[] yData,
            CorrectSlope.Mode enmMode,
            int iCursor1, int iCursor2,
            int[] pointIndices) {

            // Both cursors are kept inside the array bounds so RangeSelect can index directly.
            iCursor1 = MathUtility.ClipValue(0, xData.Length - 1, iCursor1);
            iCursor2 = MathUtility.ClipValue(0, xData.Length - 1, iCursor2);

            double[] xDatas = null;
            double[] yDatas = null;

            switch (enmMode) {
                // LVC fits over every sample, working on copies of the caller's arrays.
                case CorrectSlope.Mode.LVC:
                    xDatas = new double[xData.Length];
                    Array.Copy(xData, xDatas, xDatas.Length);
                    yDatas = new double[yData.Length];
                    Array.Copy(yData, yDatas, yDatas.Length);
                    break;

                case CorrectSlope.Mode.RangeSelect:
                    // RangeSelect uses only two samples, so with two distinct samples the fitted
                    // straight line passes through the heights under both cursors.
                    xDatas = new double[2];
                    xDatas[0] = xData[iCursor1];
                    xDatas[1] = xData[iCursor2];
                    yDatas = new double[2];
                    yDatas[0] = yData[iCursor1];
                    yDatas[1] = yData[iCursor2];
                    break;

                case CorrectSlope.Mode.Multi:
                    xDatas = GetMultiRangeDatas(pointIndices, xData);
                    yDatas = GetMultiRangeDatas(pointIndices, yData);
                    break;
            }

            // Any non-empty point set goes to a straight least-squares fit; an empty set gives
            // null.
            if (xDatas.Length > 0) {
                MethodOfLeastSquares m = new MethodOfLeastSquares(
                    MethodOfLeastSquares.Type.Straight, xDatas, yDatas);
                return m.Function;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Axis value divided by the slant ratio, then CalcOriginalValue, gives a sample index;
        /// SetCursorValue does the reverse, so the two must stay matched.
        /// </summary>
        int GetCursorValue (M3DChartColorLine _cursor) {
            double value = _cursor.Value / profileLine.SectionDataNm.SlantRatio;
            return calib.CalcOriginalValue(value);
        }

        void SetCursorValue (M3DChartColorLine _cursor, int _value) {
            _cursor.Value = calib.GetCalibValue(_value) * profileLine.SectionDataNm.SlantRatio;
        }

        void Cursor_DragLine (object sender, EventArgs e) {
            M3DChartColorLine line = (M3DChartColorLine)sender;

            // Keeps a dragged cursor inside its axis x range before recomputing the corrected
            // data.
            if (line.Value < line.Axis.MinXValue) {
                line.Value = line.Axis.MinXValue;
            } else if (line.Value > line.Axis.MaxXValue) {
                line.Value = line.Axis.MaxXValue;
            }

            SetAfterData();
        }

        static double[] GetMultiRangeDatas (int[] _pointIndices, double[] _dataSrc) {
            List<double> list = new List<double>();

            // Reads pairs (0,1), (2,3) and so on, and ignores a trailing odd index. Each pair is
            // ordered, clamped to the last sample and taken with both ends included. For length
            // 100 and [30,10,50,120] this gives 10..30 and 50..99, which is 21 + 50 = 71 values.
            // Overlapping ranges repeat samples.
            for (int i = 1; i < _pointIndices.Length; i += 2) {
                int min = Math.Min(_pointIndices[i - 1], _pointIndices[i]);
                int max = Math.Max(_pointIndices[i - 1], _pointIndices[i]);
                int start = Math.Min(min, _dataSrc.Length - 1);
                int end = Math.Min(max, _dataSrc.Length - 1);

                for (int j = start; j <= end; j++) {
                    list.Add(_dataSrc[j]);
                }
            }

            return list.ToArray();
        }

        void ClearRangesButton_Click (object sender, EventArgs e) {
            // After clearing, UpdateControls disables OK in Multi mode because the count becomes
            // zero.
            pointIndices.Clear();

            SetAfterData();

            UpdateControls();
        }

        void ChartControl_MouseClick (object sender, MouseEventArgs e) {
            if (GetMode() != CorrectSlope.Mode.Multi) {
                return;
            }

            if (!GetDisplayChartBounds().Contains(e.Location)) {
                return;
            }

            // Pixel x to axis value, then the same conversion as GetCursorValue to get a sample
            // index.
            double value = form.ChartControl.Axes.Bottom.CalcPosPoint(e.X);
            int index = calib.CalcOriginalValue(value / profileLine.SectionDataNm.SlantRatio);

            // Appended in click order; every second click closes a range.
            pointIndices.Add(index);

            SetAfterData();

            UpdateControls();
        }

        void ChartControl_AfterDraw (object sender, Graphics3D g) {
            if (GetMode() != CorrectSlope.Mode.Multi) {
                return;
            }

            // Clipping keeps markers and bands from being drawn outside the plot area.
            g.ClipRectangle(GetDisplayChartBounds());

            TChart chart = form.ChartControl;

            foreach (int index in pointIndices) {
                Point ptChart = GetChartPosition(index);
                // Draws a 6x6 black square centred on each clicked sample of the raw curve
                // (ydata).
                g.FillRectangle(Brushes.Black, ptChart.X - 3, ptChart.Y - 3, 6, 6);
            }

            // A half-transparent red band covers the full plot height for each complete pair; an
            // unpaired last click gets only its marker.
            using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.Red))) {
                int top = chart.Axes.Left.IStartPos;
                int bottom = chart.Axes.Left.IEndPos;
                int y = Math.Min(top, bottom);
                int height = Math.Abs(top - bottom);

                for (int i = 1; i < pointIndices.Count; i += 2) {
                    int i1 = pointIndices[i - 1];
                    int i2 = pointIndices[i];

                    Point pt1 = GetChartPosition(i1);
                    Point pt2 = GetChartPosition(i2);
                    int left = Math.Min(pt1.X, pt2.X);
                    // Despite its name, 'right' holds the band width.
                    int right = Math.Abs(pt1.X - pt2.X);

                    g.FillRectangle(brush, left, y, right, height);
                }
            }
        }

        Point GetChartPosition (int _index) {
            // Indexes past the end are clamped to the last sample.
            int index = Math.Min(_index, ydata.Length - 1);
            double x = calib.GetCalibValue(index) * profileLine.SectionDataNm.SlantRatio;
            double y = ydata[index];
            return new Point(
                form.ChartControl.Axes.Bottom.CalcPosValue(x),
                form.ChartControl.Axes.Left.CalcPosValue(y));
            }

        void UpdateControls () {
            // The range cursors are active only in RangeSelect mode.
            if (GetMode() == CorrectSlope.Mode.RangeSelect) {
                form.Cursor1.Active = true;
                form.Cursor2.Active = true;
            } else {
                form.Cursor1.Active = false;
                form.Cursor2.Active = false;
            }

            if (GetMode() == CorrectSlope.Mode.Multi) {
                form.ClearRangesButton.Enabled = true;
            } else {
                form.ClearRangesButton.Enabled = false;
            }

            if (GetMode() == CorrectSlope.Mode.Multi) {
                // In Multi mode, OK needs a non-zero, even count, so every range is closed.
                if (pointIndices.Count == 0 || (pointIndices.Count % 2) != 0) {
                    form.OKButton.Enabled = false;
                    return;
                } else {
                    form.OKButton.Enabled = true;
                    return;
                }
            } else {
                form.OKButton.Enabled = true;
            }
        }

        Rectangle GetDisplayChartBounds () {
            TChart chart = form.ChartControl;

            // Pixel rectangle between each axis's minimum and maximum; Min and Abs handle axes
            // whose pixel positions decrease as values increase.
            int left1 = chart.Axes.Bottom.CalcPosValue(chart.Axes.Bottom.Minimum);
            int left2 = chart.Axes.Bottom.CalcPosValue(chart.Axes.Bottom.Maximum);
            int top1 = chart.Axes.Left.CalcPosValue(chart.Axes.Left.Minimum);
            int top2 = chart.Axes.Left.CalcPosValue(chart.Axes.Left.Maximum);

            int left = Math.Min(left1, left2);
            int top = Math.Min(top1, top2);
            int width = Math.Abs(left1 - left2);
            int height = Math.Abs(top1 - top2);

            Rectangle rect = new Rectangle(left, top, width, height);

            return rect;
        }

        BaseLine CreateChartLine () {
            // Each call creates a new line from the configured style, and the caller disposes it.
            ProfileChartLineStyle lineStyle = AppProperties.M3DConfig.ProfileConfig.ChartLineStyle;
            return lineStyle.CreateLine();
        }
    }
}
