/*
 * Lets the user create peak results by clicking on the current profile. In one-point mode a single
 * click adds a peak at the clicked profile index. Otherwise two clicks mark a range, and
 * MakeMeasureResult scans the averaged heights between them for the highest point (Top) or the
 * lowest point (any other type). Pending clicks live in pointIndices, a list shared with the
 * plotting operation and drawn as filled squares; it is cleared after a pair, on the clear and
 * type commands, and on a profile change while the tool is active. If a peak already exists at the
 * same position it is reused instead of being duplicated. Initialize attaches the plotting
 * operation and the command handlers, and Uninitialize detaches them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Resources;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.Peak
{
    /// <summary>
    /// オリジナルの計測結果Peakを計測するツールクラス
    /// </summary>
    public class ExtendPeakTool : ExtendProfileToolBase
    {
        /// <summary>
        /// Base size of the pending-point markers before application scaling.
        /// </summary>
        private static readonly Size PointSize = new Size(5, 5);

        private readonly D3MeasurementDocument document;

        private readonly ProfileChartOperator chartOperator;
        private readonly IProfileChartControl profileChartControl;
        private readonly ExtendProfileCommandSet extendCommands;
        private readonly ExtendProfileMouseOperation extendOperation;
        /// <summary>
        /// Receives the same pointIndices instance in the constructor, so it sees every click the
        /// tool has collected.
        /// </summary>
        private readonly ChartPlottingOperation operation;

        private ProfileResult currentProfileResult;

        // 選択したすべての点のインデックスのリスト
        private readonly List<int> pointIndices = new List<int>();

        /// <summary>
        /// コンストラクタ「ExtendPeakTool」
        /// </summary>
        public ExtendPeakTool(D3MeasurementDocument _document, ExtendProfileCommandSet _extendCommands,
                                ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation,
                                IProfileChartControl _profileChartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            document = _document;
            extendOperation = _extendOperation;
            chartOperator = _chartOperator;
            extendCommands = _extendCommands;
            profileChartControl = _profileChartControl;
            operation = new ChartPlottingOperation(this.profileChartControl.ChartControls.Chart, profileChartControl.ChartControls.FollowLine, pointIndices);

            // The editing operation for existing peaks is registered once here and is not removed
            // in Uninitialize.
            ExtendPeakEdittingOperation edittingOperation = new ExtendPeakEdittingOperation(
                _document, _chartOperator, _profileChartControl.ChartControls, _selectResultOperation);
            _extendOperation.AddEdittingOperation(edittingOperation);
        }

        /// <summary>
        /// The plotting operation always gets the new profile, but pending points are cleared only
        /// while the tool is active, because their indices refer to the old profile.
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get { return currentProfileResult; }
            set
            {
                currentProfileResult = value;
                operation.CurrentProfileResult = value;
                if (Active)
                {
                    ClearPoints();
                }
            }
        }

        /// <summary>
        /// Subscriptions made here must be mirrored in Uninitialize, or a reactivated tool would
        /// handle each click and command twice.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            extendOperation.SetToolOperation(operation);
            extendCommands.PeakClearCommand.Execute += PeakClearCommand_Execute;
            operation.Plot += operation_Plot;
            extendCommands.PeakTypeCommand.Execute += PeakTypeCommand_Execute;

            // Leaves a selected ProfileResult in place but clears any other selection.
            if (document.Results.SelectedResult != null && !(document.Results.SelectedResult is ProfileResult))
            {
                document.Results.SelectedResult = null;    // 現在のプロファイル波形以外のResultが選択されていたら解除しておく
            }

            // The prompt depends on the mode: a single point in one-point mode, otherwise the
            // start of a range.
            if (extendCommands.PeakTypeCommand.SelectedValue == ExtendProfilePeakTypeIndex.OnePoint)
            {
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.PeakOnePoint);
            }
            else
            {
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.PeakStartPoint);
            }
        }

        /// <summary>
        /// Pending points are cleared and the chart is repainted before the handlers are detached,
        /// so no markers are left behind.
        /// </summary>
        public override void Uninitialize()
        {
            pointIndices.Clear();
            chartOperator.Invalidate();

            extendCommands.PeakClearCommand.Execute -= PeakClearCommand_Execute;
            operation.Plot -= operation_Plot;
            extendCommands.PeakTypeCommand.Execute -= PeakTypeCommand_Execute;
            extendOperation.SetToolOperation(null);

            base.Uninitialize();
        }

        /// <summary>
        /// Draws a marker for each pending click, using the color of the first horizontal cursor.
        /// </summary>
        public override void DrawChart(Graphics3D _g)
        {
            if (currentProfileResult == null)
            {
                return;
            }

            // 指定された点にマークをつける
            Size p = M3DApplicationScale.GetProfileChartFigureDrawingSize(PointSize);

            int width = p.Width;
            int height = p.Height;
            // Centering offsets; for example, a scaled 5x5 size gives dx = dy = 2, so the square
            // spans X-2 to X+2.
            int dx = width / 2;
            int dy = height / 2;
            using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(profileChartControl.ChartControls.HCursor1.Color))
            {
                foreach (int i in pointIndices)
                {
                    PointF position = GetMeasurePoint(i);
                    Point drawingValue = profileChartControl.ChartControls.ValueToPosition(position);
                    _g.FillRectangle(brush, drawingValue.X - dx, drawingValue.Y - dy, width, height);
                }
            }
        }

        /// <summary>
        /// _startIndexから_endIndex間のピークを取得しResultを作成する
        /// </summary>
        public static ExtendPeak MakeMeasureResult(int _startIndex, int _endIndex, ExtendProfilePeakTypeIndex _type,
            ProfileResult _currentProfileResult, D3MeasurementDocument _document)
        {
            // Starts from _startIndex and keeps the index of a strictly higher (Top) or lower
            // value; with heights [1,4,3,5,2], start 1, end 3 and Top, the result is index 3 with
            // value 5. Ties keep the earliest index. _endIndex is inclusive and must be a valid
            // index.
            double value = _currentProfileResult.AveHeightList[_startIndex];
            int index = _startIndex;
            if (_type == ExtendProfilePeakTypeIndex.Top)
            {
                for (int i = _startIndex + 1; i <= _endIndex; i++)
                {
                    double d = _currentProfileResult.AveHeightList[i];
                    if (d > value)
                    {
                        value = d;
                        index = i;
                    }
                }
            }
            else
            {
                for (int i = _startIndex + 1; i <= _endIndex; i++)
                {
                    double d = _currentProfileResult.AveHeightList[i];
                    if (d < value)
                    {
                        value = d;
                        index = i;
                    }
                }
            }

            // The peak's X is the profile coordinate of the found index and its Y is the averaged
            // height there.
            PointF position = new PointF((float)_currentProfileResult.IndexToX(index), (float)value);
            // Reuses an existing peak at exactly this position, so the caller may receive an
            // object that is already in the results.
            ExtendPeak result = IsRepeated(position, _document);
            if (result == null)
            {
                result = new ExtendPeak(position, _currentProfileResult, index, _document.XYCoordinate);
            }
            return result;
        }

        /// <summary>
        /// One-point variant: takes the height at the clicked index without any search.
        /// </summary>
        private static ExtendPeak MakeMeasureResult(int _index, ProfileResult _currentProfileResult, D3MeasurementDocument _document)
        {
            double value = _currentProfileResult.AveHeightList[_index];
            int index = _index;

            PointF position = new PointF((float)_currentProfileResult.IndexToX(index), (float)value);
            ExtendPeak result = IsRepeated(position, _document);
            if (result == null)
            {
                result = new ExtendPeak(position, _currentProfileResult, index, _document.XYCoordinate);
            }
            return result;
        }

        // 選択されている点を消す
        private void ClearPoints()
        {
            pointIndices.Clear();
            chartOperator.Invalidate();

            if (extendCommands.PeakTypeCommand.SelectedValue == ExtendProfilePeakTypeIndex.OnePoint)
            {
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.PeakOnePoint);
            }
            else
            {
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.PeakStartPoint);
            }
        }

        /// <summary>
        /// Runs for each plotted click; indices outside the profile are ignored silently.
        /// </summary>
        private void operation_Plot(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            if (CurrentProfileResult == null)
            {
                return;
            }

            Point ptMouse = new Point(_e.X, _e.Y);
            int index = GetProfileIndex(ptMouse);

            if (currentProfileResult.IsValidIndex(index))
            {
                // 名称 "One-Point Peak"のとき はタイプをピークで1点のみ選択させる
                // Peak, Valleyの時は堪タイプでかつ指定された位置からの最大値、最小値を求める
                if (extendCommands.PeakTypeCommand.SelectedValue == ExtendProfilePeakTypeIndex.OnePoint)
                {
                    // Handled fully in this branch; pointIndices is left untouched in one-point
                    // mode.
                    ExtendPeak result = MakeMeasureResult(index, currentProfileResult, document);

                    // IsRepeated may have returned a peak that is already in the collection, so
                    // the result of Add decides whether the selection moves.
                    if (document.Results.Add(result))
                    {
                        document.Results.SelectedResult = result;
                    }

                    chartOperator.Invalidate();
                    return;
                }

                // Clicking the same index twice shows an error and keeps the first point pending.
                if (!pointIndices.Contains(index))
                {
                    pointIndices.Add(index);

                    // 2点選択されたら
                    if (pointIndices.Count == 2)
                    {
                        // Min and Max make the range independent of the order of the two clicks.
                        ExtendPeak result = MakeMeasureResult(
                            Math.Min(pointIndices[0], pointIndices[1]), Math.Max(pointIndices[0], pointIndices[1]),
                            extendCommands.PeakTypeCommand.SelectedValue,
                            currentProfileResult, document);

                        if (document.Results.Add(result))
                        {
                            document.Results.SelectedResult = result;
                        }

                        // Also resets the prompt to the start-point message, ready for the next
                        // pair.
                        ClearPoints();
                    }
                    else
                    {
                        // After the first click, the prompt asks for the end point.
                        profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.PeakEndPoint);
                    }

                    chartOperator.Invalidate();
                }
                else
                {
                    M3DMessageBox.Show(MessageResource.SamePlotPoint, MessageResource.Error);
                }
            }
        }

        private List<int> MakeNewIndices(int _profileIndex)
        {
            List<int> newIndices = new List<int>();
            newIndices.AddRange(pointIndices);
            newIndices.Add(_profileIndex);
            return newIndices;
        }

        /// <summary>
        /// マウスの位置から参照するプロファイルのインデックスを返す
        /// </summary>
        /// <param name="_ptMouse">マウス位置</param>
        /// <returns>プロファイルのインデックス</returns>
        private int GetProfileIndex(Point _ptMouse)
        {
            // Only the X of the mouse matters: it is converted to chart units and then to the
            // nearest profile index according to XToIndex.
            PointF anyPoint = profileChartControl.ChartControls.PositionToValue(_ptMouse);
            return CurrentProfileResult.XToIndex(anyPoint.X);
        }

        /// <summary>
        /// 指定したインデックス位置のプロファイルの座標座標を返す
        /// </summary>
        /// <param name="_index">プロファイルのインデックス</param>
        /// <returns>計測座標</returns>
        private PointF GetMeasurePoint(int _index)
        {
            // Matches the coordinates that MakeMeasureResult uses, so each marker sits exactly on
            // the profile curve.
            return new PointF((float)CurrentProfileResult.IndexToX(_index), (float)CurrentProfileResult.AveHeightList[_index]);
        }

        /// <summary>
        /// Compares with exact float equality of Position against every ExtendPeak, in any profile,
        /// and returns the first match or null.
        /// </summary>
        private static ExtendPeak IsRepeated(PointF _position, D3MeasurementDocument _document)
        {
            foreach (IMeasurementResult result in _document.Results)
            {
                if (result is ExtendPeak)
                {
                    ExtendPeak peak = (ExtendPeak)result;
                    if (peak.Position == _position)
                    {
                        return peak;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Both commands discard the pending points, since a half-made range would no longer match
        /// the new intent.
        /// </summary>
        private void PeakClearCommand_Execute(object sender, EventArgs e)
        {
            ClearPoints();
        }

        private void PeakTypeCommand_Execute(object sender, EventArgs e)
        {
            ClearPoints();
        }
    }
}
