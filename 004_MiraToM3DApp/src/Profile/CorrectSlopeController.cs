/*
 * Runs a modal dialog in which the user chooses how a profile's slope is removed, and keeps the
 * chosen mode, cursor positions and picked ranges for later fits. DoSetup averages the result's
 * section data, calibrates it to Z heights and plots it as the before line. SetAfterData then fits
 * a straight line with the static GetFunction and plots the corrected after line. While the dialog
 * is open, mode changes, cursor drags, chart clicks and the clear button each rerun SetAfterData
 * and UpdateControls. Chart positions and section indices are converted both ways through calib
 * and result.SlantRatio, and the public GetFunction reuses the state kept after the last OK to fit
 * other section data without the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Logging;
using MiraTo.D2Model;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// 傾き補正のコントローラークラス.
    /// </summary>
    public class CorrectSlopeController
    {
        /// <summary>
        /// Optional display settings; null when the parameterless constructor is used, and then
        /// fonts and line widths keep the form's and the config's defaults.
        /// </summary>
        private readonly ProfileChartSetting chartSetting;

        /// <summary>
        /// Set at the start of each DoSetup call; the handlers and the cursor conversions read
        /// these fields, so they hold valid data only during or after a DoSetup call.
        /// </summary>
        private ProfileResult result;
        private ICorrectSlopeForm form;
        private SectionData[] sectionDatas;
        private Calibration calib;
        private Calibration zCalib;
        /// <summary>
        /// Section index (0, 1, 2, ...) and calibrated Z average per index; every fit and every dot
        /// drawn on the chart is based on these two arrays.
        /// </summary>
        private double[] xdata;
        private double[] ydata;
        private BaseLine afterSeries;
        private BaseLine beforeSeries;
        /// <summary>
        /// Kept across dialogs and changed only when OK is pressed; the public GetFunction uses
        /// this mode.
        /// </summary>
        private CorrectSlope.Mode enmMode = CorrectSlope.Mode.LVC;
        /// <summary>
        /// Cursor positions kept as fractions of the section count so they carry over to data of
        /// another length: with 200 sections, 0.05 and 0.95 give indices 10 and 190.
        /// </summary>
        private double dCursor1 = 0.05;
        private double dCursor2 = 0.95;
        /// <summary>
        /// Picked section indices in click order; each consecutive pair (0,1), (2,3), ... bounds
        /// one range for the multi-range fit, and a trailing unpaired index is ignored. The public
        /// GetFunction reuses this list after the dialog closes.
        /// </summary>
        private readonly List<int> pointIndices = new List<int>();

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CorrectSlopeController()
        {
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="chartSetting">プロファイル画面の表示設定</param>
        public CorrectSlopeController(ProfileChartSetting chartSetting)
        {
            this.chartSetting = chartSetting;
        }

        /// <summary>
        /// 傾き補正設定を行う.
        /// </summary>
        /// <param name="_result">プロファイル計測結果</param>
        /// <returns>OKボタンが押された場合にOK、押されなかった場合はCancel</returns>
        public DialogResult DoSetup(ProfileResult _result)
        {
            TraceLog.WriteLine("傾き補正設定 line {0} - {1}", _result.ProfileLine.Location.Start, _result.ProfileLine.Location.End);

            result = _result;
            sectionDatas = _result.SectionDatas;
            calib = _result.XYCalibration;
            zCalib = _result.ZCalibration;

            // The form and both series are disposed when the dialog returns, whatever the result.
            using (form = M3DFactory.Instance.CreateCorrectSlopeForm())
            using (beforeSeries = CreateChartLine())
            using (afterSeries = CreateChartLine())
            {
                form.SetSeries(beforeSeries, afterSeries);

                // Only the axis label fonts are taken from the settings, scaled for the display.
                if (chartSetting != null)
                {
                    var font = M3DApplicationScale.ScaleFont(chartSetting.Font);
                    form.ChartControl.Axes.Left.Labels.Font.Name = font.Name;
                    form.ChartControl.Axes.Left.Labels.Font.Size = (int)font.Size;
                    form.ChartControl.Axes.Bottom.Labels.Font.Name = font.Name;
                    form.ChartControl.Axes.Bottom.Labels.Font.Size = (int)font.Size;
                }

                // The bottom axis is fixed to the profile length, so cursor values and clicked
                // positions always map onto the same range.
                form.ChartControl.Axes.Bottom.Automatic = false;
                form.ChartControl.Axes.Bottom.Minimum = 0;
                form.ChartControl.Axes.Bottom.Maximum = result.Length;

                // Each average becomes a calibrated height. X is the bare section index, the unit
                // the fitting works in, while the chart X is computed separately in SetLineValue.
                var avg = SectionData.GetAverage(sectionDatas);
                var sectionZavgs = new double[avg.Length];
                xdata = new double[avg.Length];
                ydata = new double[avg.Length];
                for (var i = 0; i < sectionZavgs.Length; i++)
                {
                    sectionZavgs[i] = zCalib.GetCalibValue(avg[i]);
                    xdata[i] = i;
                    ydata[i] = sectionZavgs[i];
                }
                // The combo index is set before the handlers are attached, so
                // ModeComboBox_SelectedIndexChanged does not fire here; SetAfterData and
                // UpdateControls are called directly instead.
                int index = 0;
                switch (enmMode)
                {
                    case CorrectSlope.Mode.LVC:
                        index = 0;
                        break;
                    case CorrectSlope.Mode.RangeSelect:
                        index = 1;
                        break;
                    case CorrectSlope.Mode.Multi:
                        index = 2;
                        break;
                }
                form.ModeComboBox.SelectedIndex = index;
                // Stored fractions become indices by truncation, and SetCursorValue then turns the
                // indices into chart positions.
                SetCursorValue(form.Cursor1, (int)(avg.Length * dCursor1));
                SetCursorValue(form.Cursor2, (int)(avg.Length * dCursor2));
                SetLineValue(sectionZavgs, result, beforeSeries);
                SetAfterData();

                form.ModeComboBox.SelectedIndexChanged += ModeComboBox_SelectedIndexChanged;
                form.Cursor1.DragLine += Cursor_DragLine;
                form.Cursor2.DragLine += Cursor_DragLine;
                form.ClearRangesButton.Click += ClearRangesButton_Click;
                form.ChartControl.MouseClick += ChartControl_MouseClick;
                form.ChartControl.M3DChartAfterDraw += ChartControl_AfterDraw;

                UpdateControls();

                // Snapshot of the picked ranges, so a cancelled dialog can restore them; clicks
                // made while the dialog is open change pointIndices directly.
                var savedPointIndices = pointIndices.ToArray();
                var ret = ((Form)form).ShowDialog();

                // OKボタンが押された場合
                if (ret == DialogResult.OK)
                {
                    // Cursor chart positions are turned back into indices and stored as fractions
                    // of the section count.
                    enmMode = GetMode();
                    dCursor1 = (double)GetCursorValue(form.Cursor1) / avg.Length;
                    dCursor2 = (double)GetCursorValue(form.Cursor2) / avg.Length;
                }
                else
                {
                    pointIndices.Clear();
                    pointIndices.AddRange(savedPointIndices);
                }

                // Handlers are detached before the form is disposed.
                form.ModeComboBox.SelectedIndexChanged -= ModeComboBox_SelectedIndexChanged;
                form.Cursor1.DragLine -= Cursor_DragLine;
                form.Cursor2.DragLine -= Cursor_DragLine;
                form.ClearRangesButton.Click -= ClearRangesButton_Click;
                form.ChartControl.MouseClick -= ChartControl_MouseClick;
                form.ChartControl.M3DChartAfterDraw -= ChartControl_AfterDraw;

                return ret;
            }
        }

        /// <summary>
        /// 指定された測長結果を近似した関数を返す。
        /// </summary>
        /// <param name="sd">測長結果</param>
        /// <param name="zCalib">Z値のキャリブレーション</param>
        /// <returns>近似された関数</returns>
        public IFunction GetFunction(SectionData sd, Calibration zCalib)
        {
            // 断面線数=Xのデータ数 Xのデータの単位は[segment]
            var xdata = new double[sd.Sections.Length];
            var ydata = new double[sd.Sections.Length];
            for (var i = 0; i < xdata.Length; i++)
            {
                xdata[i] = i;
                ydata[i] = zCalib.GetCalibValue(sd.Sections[i]);
            }
            // The stored cursor fractions are scaled to this data's section count and ordered with
            // Min/Max, so the fit matches what the dialog showed even if the cursors were crossed.
            // The result is null in the same cases as the private overload, for example when no
            // complete range was picked in multi mode.
            var iCursor1 = (int)(dCursor1 * sd.Sections.Length);
            var iCursor2 = (int)(dCursor2 * sd.Sections.Length);
            return GetFunction(xdata, ydata, enmMode, Math.Min(iCursor1, iCursor2), Math.Max(iCursor1, iCursor2), pointIndices.ToArray());
        }

        /// <summary>
        /// 指定されたラインにデータをセットする。
        /// </summary>
        /// <param name="_value">Yにセットするデータ</param>
        /// <param name="_sourceResult">プロファイル解析結果のデータ</param>
        /// <param name="_line">描画するグラフ</param>
        private void SetLineValue(double[] _value, ProfileResult _sourceResult, BaseLine _line)
        {
            // The loop runs to HeightList.Length, so _value must have at least that many entries;
            // X comes from the result's IndexToX, not the raw index. BeginUpdate and EndUpdate
            // batch the redraw, and EndUpdate runs even if Add throws.
            _line.BeginUpdate();
            _line.Clear();
            try
            {
                for (var i = 0; i < _sourceResult.HeightList.Length; i++)
                {
                    _line.Add(_sourceResult.IndexToX(i), _value[i]);
                }
            }
            finally
            {
                _line.EndUpdate();
            }
        }

        /// <summary>
        /// Recomputes the corrected line from the dialog's current state. Cursor positions become
        /// section indices, swapped so the left one comes first, and CorrectSlope then applies the
        /// fit for the selected mode. When no fit is possible, such as no closed range in multi
        /// mode, the uncorrected data is shown.
        /// </summary>
        private void SetAfterData()
        {
            var iCursor1 = GetCursorValue(form.Cursor1);
            var iCursor2 = GetCursorValue(form.Cursor2);

            if (form.Cursor1.Value > form.Cursor2.Value)
            {
                iCursor1 = GetCursorValue(form.Cursor2);
                iCursor2 = GetCursorValue(form.Cursor1);
            }

            IFunction linear = GetFunction(xdata, ydata, GetMode(), iCursor1, iCursor2, pointIndices.ToArray());

            if (linear != null)
            {
                var cSlope = new CorrectSlope(ydata, linear);
                SetLineValue(cSlope.CorrectData, result, afterSeries);
            }
            else
            {
                SetLineValue(ydata, result, afterSeries);
            }
        }

        /// <summary>
        /// モードを変えたときのイベントハンドラ（カーソルの有効無効等の制御を行う）
        /// </summary>
        /// <param name="sender">SelectedIndexChangedイベントが発生したコントロール</param>
        /// <param name="e">イベントデータ</param>
        private void ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetAfterData();
            UpdateControls();
        }

        /// <summary>
        /// Maps the combo's selected index to a correction mode; any index other than the three
        /// known ones throws InvalidOperationException.
        /// </summary>
        private CorrectSlope.Mode GetMode()
        {
            var modeIndex = (CorrectSlopeModeIndex)form.ModeComboBox.SelectedIndex;
            switch (modeIndex)
            {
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
        /// Builds the points to fit for the mode and returns a least-squares linear function. LVC
        /// uses all points, RangeSelect uses only the two cursor points so the line passes through
        /// both, and Multi uses every point inside the picked ranges. Cursors go through ClipValue
        /// with 0 and the last index as bounds before indexing. The result is null when no point
        /// was selected, such as fewer than two picked indices.
        /// </summary>
        private static IFunction GetFunction(double[] xData, double[] yData, CorrectSlope.Mode enmMode, int iCursor1, int iCursor2, int[] pointIndices)
        {
            iCursor1 = MathUtility.ClipValue(0, xData.Length - 1, iCursor1);
            iCursor2 = MathUtility.ClipValue(0, xData.Length - 1, iCursor2);

            double[] xDataForFitting = null;
            double[] yDataForFitting = null;
            switch (enmMode)
            {
                case CorrectSlope.Mode.LVC:
                    xDataForFitting = new double[xData.Length];
                    Array.Copy(xData, xDataForFitting, xDataForFitting.Length);
                    yDataForFitting = new double[yData.Length];
                    Array.Copy(yData, yDataForFitting, yDataForFitting.Length);
                    break;
                case CorrectSlope.Mode.RangeSelect:
                    {
                        xDataForFitting = new double[2];
                        xDataForFitting[0] = xData[iCursor1];
                        xDataForFitting[1] = xData[iCursor2];
                        yDataForFitting = new double[2];
                        yDataForFitting[0] = yData[iCursor1];
                        yDataForFitting[1] = yData[iCursor2];
                        break;
                    }
                case CorrectSlope.Mode.Multi:
                    // Both arrays are built from the same indices, so X and Y stay aligned point
                    // for point.
                    xDataForFitting = GetMultiRangeDatas(pointIndices, xData);
                    yDataForFitting = GetMultiRangeDatas(pointIndices, yData);
                    break;
            }

            if (xDataForFitting.Length == 0)
            {
                return null;
            }
            var mol = new MethodOfLeastSquares(MethodOfLeastSquares.Type.Linear, xDataForFitting, yDataForFitting);
            return mol.Function;
        }

        /// <summary>
        /// Inverse of SetCursorValue: the chart position divided by SlantRatio gives the calibrated
        /// length, which calib turns back into a section index.
        /// </summary>
        private int GetCursorValue(M3DChartColorLine _cursor)
        {
            var mm = _cursor.Value / result.SlantRatio;
            return calib.CalcOriginalValue(mm);
        }

        /// <summary>
        /// The chart X of a section index is its calibrated length times SlantRatio;
        /// GetChartPosition and ChartControl_MouseClick use the same mapping.
        /// </summary>
        private void SetCursorValue(M3DChartColorLine _cursor, int _value)
        {
            _cursor.Value = calib.GetCalibValue(_value) * result.SlantRatio;
        }

        /// <summary>
        /// Keeps a dragged cursor within the axis X range before the corrected line is recomputed.
        /// </summary>
        private void Cursor_DragLine(object sender, EventArgs e)
        {
            var line = (M3DChartColorLine)sender;
            if (line.Value < line.Axis.MinXValue)
            {
                line.Value = line.Axis.MinXValue;
            }
            else if (line.Value > line.Axis.MaxXValue)
            {
                line.Value = line.Axis.MaxXValue;
            }
            SetAfterData();
        }

        /// <summary>
        /// Concatenates the values of each inclusive range given by consecutive index pairs; a pair
        /// may be in either order, and a trailing unpaired index is skipped. Example: indices [10,
        /// 4, 20] take _dataSrc[4..10], seven values, and ignore 20. Indices past the end are cut
        /// to the last element.
        /// </summary>
        private static double[] GetMultiRangeDatas(IReadOnlyList<int> _pointIndices, IReadOnlyList<double> _dataSrc)
        {
            var dataForFit = new List<double>();
            for (var i = 1; i < _pointIndices.Count; i += 2)
            {
                var start = Math.Min(_pointIndices[i - 1], _pointIndices[i]);
                var end = Math.Max(_pointIndices[i - 1], _pointIndices[i]);
                var startClip = Math.Min(start, _dataSrc.Count - 1);
                var endClip = Math.Min(end, _dataSrc.Count - 1);
                for (var j = startClip; j <= endClip; j++)
                {
                    dataForFit.Add(_dataSrc[j]);
                }
            }
            return dataForFit.ToArray();
        }

        /// <summary>
        /// Clearing leaves zero points, so in multi mode UpdateControls then disables OK.
        /// </summary>
        private void ClearRangesButton_Click(object sender, EventArgs e)
        {
            pointIndices.Clear();
            SetAfterData();
            UpdateControls();
        }

        /// <summary>
        /// A click adds an index only in multi mode, only for the left button and only inside the
        /// plot area. The pixel X is converted to an axis value and then to a section index, and
        /// clicks that map outside 0..xdata.Length-1 are dropped.
        /// </summary>
        private void ChartControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (GetMode() != CorrectSlope.Mode.Multi)
            {
                return;
            }

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var chartBounds = GetDisplayChartBounds();
            if (!chartBounds.Contains(e.Location))
            {
                return;
            }

            var point = form.ChartControl.Axes.Bottom.CalcPosPoint(e.X);
            var sectionIndex = calib.CalcOriginalValue(point / result.SlantRatio);
            if (sectionIndex < 0 || sectionIndex >= xdata.Length)
            {
                return;
            }

            pointIndices.Add(sectionIndex);
            SetAfterData();
            UpdateControls();
        }

        /// <summary>
        /// In multi mode, draws a black square on the before curve at each picked index and a
        /// half-transparent red band between each pair spanning the full vertical axis, all clipped
        /// to the plot area.
        /// </summary>
        private void ChartControl_AfterDraw(object sender, Graphics3D g)
        {
            if (GetMode() != CorrectSlope.Mode.Multi)
            {
                return;
            }

            g.ClipRectangle(GetDisplayChartBounds());

            var c = form.ChartControl;
            var radius = M3DApplicationScale.GetProfileChartFigureDrawingSize(6);
            foreach (var pi in pointIndices)
            {
                var pos = GetChartPosition(pi);
                g.FillRectangle(Brushes.Black, pos.X - radius / 2, pos.Y - radius / 2, radius, radius);
            }
            using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.Red)))
            {
                var py1 = c.Axes.Left.IStartPos;
                var py2 = c.Axes.Left.IEndPos;
                var y = Math.Min(py1, py2);
                var height = Math.Abs(py1 - py2);

                for (var i = 1; i < pointIndices.Count; i += 2)
                {
                    var pi1 = pointIndices[i - 1];
                    var pi2 = pointIndices[i];

                    var pos1 = GetChartPosition(pi1);
                    var pos2 = GetChartPosition(pi2);

                    var x = Math.Min(pos1.X, pos2.X);
                    var width = Math.Abs(pos1.X - pos2.X);
                    g.FillRectangle(brush, x, y, width, height);
                }
            }
            g.UnClip();
        }

        /// <summary>
        /// Pixel position of a section on the uncorrected curve; indices past the end are drawn at
        /// the last section.
        /// </summary>
        private Point GetChartPosition(int _index)
        {
            var iSrc = Math.Min(_index, ydata.Length - 1);
            var x = calib.GetCalibValue(iSrc) * result.SlantRatio;
            var y = ydata[iSrc];
            return new Point(
                form.ChartControl.Axes.Bottom.CalcPosValue(x),
                form.ChartControl.Axes.Left.CalcPosValue(y));
        }

        /// <summary>
        /// Cursors can be dragged only in RangeSelect, and ranges can be cleared only in Multi. In
        /// Multi, OK stays disabled until the picked count is non-zero and even, meaning every
        /// range is closed.
        /// </summary>
        private void UpdateControls()
        {
            if (GetMode() == CorrectSlope.Mode.RangeSelect)
            {
                form.Cursor1.Active = true;
                form.Cursor2.Active = true;
            }
            else
            {
                form.Cursor1.Active = false;
                form.Cursor2.Active = false;
            }

            if (GetMode() == CorrectSlope.Mode.Multi)
            {
                form.ClearRangesButton.Enabled = true;
            }
            else
            {
                form.ClearRangesButton.Enabled = false;
            }

            if (GetMode() == CorrectSlope.Mode.Multi)
            {
                if (pointIndices.Count == 0 || pointIndices.Count % 2 != 0)
                {
                    form.OKButton.Enabled = false;
                }
                else
                {
                    form.OKButton.Enabled = true;
                }
            }
            else
            {
                form.OKButton.Enabled = true;
            }
        }

        /// <summary>
        /// Pixel rectangle of the plot area, built from the axis limits; Min and Abs keep the
        /// rectangle valid even though pixel Y grows downward while axis values grow upward.
        /// </summary>
        private Rectangle GetDisplayChartBounds()
        {
            var c = form.ChartControl;
            var px1 = c.Axes.Bottom.CalcPosValue(c.Axes.Bottom.Minimum);
            var px2 = c.Axes.Bottom.CalcPosValue(c.Axes.Bottom.Maximum);
            var py1 = c.Axes.Left.CalcPosValue(c.Axes.Left.Minimum);
            var py2 = c.Axes.Left.CalcPosValue(c.Axes.Left.Maximum);
            return new Rectangle(
                Math.Min(px1, px2),
                Math.Min(py1, py2),
                Math.Abs(px1 - px2),
                Math.Abs(py1 - py2));
        }

        /// <summary>
        /// The line style comes from the application config; the width is rescaled only when
        /// display settings were given.
        /// </summary>
        private BaseLine CreateChartLine()
        {
            var line = M3DProperties.AppProperties.M3DConfig.ProfileConfig.ChartLineStyle.CreateLine();
            if (chartSetting != null)
            {
                line.LinePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(chartSetting.LineWidth);
            }
            return line;
        }
    }
}
