/*
 * Automatically measures a die-shaped profile between two pairs of range cursors. Within the span
 * of the vertical cursors, it finds a first top peak, a bottom peak and a second top peak where
 * the averaged heights cross the two horizontal cursor heights. It then fits four lines around
 * those peaks, intersects each adjacent pair of lines, and derives four distances and one angle.
 * Every result is added both to the document's result collection and to a private list, so
 * removals made in the document can be matched back to this tool. A canMeasure flag blocks
 * repeated measurement until a cursor drag, a change of profile line or the removal of one of
 * these results re-enables it. Initialize must run before the tool is used, and Uninitialize
 * undoes its subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Profile.Extend.Angle;
using MiraTo.M3DApp.Profile.Extend.Distance;
using MiraTo.M3DApp.Profile.Extend.Intersection;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DApp.Profile.Extend.Peak;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.AutoDies;
using MiraTo.M3DUI.Resources;
using Logging;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.AutoDies
{
    /// <summary>
    /// ダイス測定ツールクラス.
    /// </summary>
    internal class ExtendAutoDiesTool : ExtendProfileToolBase
    {
        /// <summary>
        /// 垂直カーソルの色.
        /// </summary>
        private static readonly Color VerticalCursorColor = Color.Lime;

        /// <summary>
        /// 水平カーソルの色.
        /// </summary>
        private static readonly Color HorizontalCursorColor = Color.Blue;

        /// <summary>
        /// Receives every result through AddResult; its Removed event is watched to keep
        /// this.results in step.
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// Supplies the show-range-cursors toggle and the measure command that drive this tool.
        /// </summary>
        private readonly ExtendAutoDiesCommandSet commands;

        private readonly ProfileChartOperator chartOperator;

        private readonly IProfileChartControl profileChartControl;

        /// <summary>
        /// The two X positions, sorted, bound the search range; the left one is also the start of
        /// the first line's search.
        /// </summary>
        private ExtendVerticalCursorPair verticalCursors;

        /// <summary>
        /// The higher of the two heights acts as the top threshold and the lower one as the bottom
        /// threshold in CalcPeak.
        /// </summary>
        private ExtendHorizontalCursorPair horizontalCursors;

        /// <summary>
        /// Profile whose AveHeightList is scanned and whose XToIndex maps positions to sample
        /// indices.
        /// </summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// Set by CalcPeak; CalcLine converts its Position.X back to an index, and CalcDies
        /// measures from it.
        /// </summary>
        private ExtendPeak peakTop1;

        private ExtendPeak peakBottom;

        private ExtendPeak peakTop2;

        /// <summary>
        /// The four lines are set in order by CalcLine; CalcIntersection pairs each line with its
        /// neighbour.
        /// </summary>
        private ExtendLine lineFromLeftVToPeakTop1;

        private ExtendLine lineFromPeakTop1ToPeakBottom;

        private ExtendLine lineFromPeakBottomToPeakTop2;

        private ExtendLine lineFromPeakTop2ToRightV;

        /// <summary>
        /// Set by CalcIntersection from adjacent lines; they are the anchor points for the
        /// distances and the angle in CalcDies.
        /// </summary>
        private ExtendIntersection intersectionTop1;

        private ExtendIntersection intersectionBottom;

        private ExtendIntersection intersectionTop2;

        /// <summary>
        /// The distances and the angle are the final outputs, built by CalcDies from the peaks,
        /// intersections and lines.
        /// </summary>
        private ExtendDistance distanceFromIntersectionTop1ToIntersectionTop2;

        private ExtendAngle angleTop2;

        private ExtendDistance distanceFromIntersectionTop2ToPeakTop2;

        private ExtendDistance distanceFromPeakTop2ToPeakBottom;

        private ExtendDistance distanceFromPeakBottomToIntersectionTop2;

        /// <summary>
        /// Starts true; it is cleared only after a fully successful measurement, so a failed
        /// attempt can be retried at once.
        /// </summary>
        private bool canMeasure = true;

        /// <summary>
        /// Holds only the results this tool added, so Results_Removed can tell whether a removed
        /// result belongs to it.
        /// </summary>
        private ResultCollection results = new ResultCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendAutoDiesTool"/> class.
        /// </summary>
        /// <param name="_document"><see cref="D3MeasurementDocument"/>.</param>
        /// <param name="_commands"><see cref="ExtendAutoDiesCommandSet"/>.</param>
        /// <param name="_chartOperator"><see cref="ProfileChartOperator"/>.</param>
        /// <param name="_profileChartControl"><see cref="IProfileChartControl"/>.</param>
        public ExtendAutoDiesTool(D3MeasurementDocument _document, ExtendAutoDiesCommandSet _commands, ProfileChartOperator _chartOperator, IProfileChartControl _profileChartControl)
        {
            // The cursor pairs are only created here; they are not attached to a chart until
            // Initialize runs.
            this.document = _document;
            this.commands = _commands;
            this.chartOperator = _chartOperator;
            this.verticalCursors = new ExtendVerticalCursorPair(VerticalCursorColor);
            this.horizontalCursors = new ExtendHorizontalCursorPair(HorizontalCursorColor);
            this.profileChartControl = _profileChartControl;
        }

        /// <summary>
        /// プロファイル結果.
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }

            set
            {
                // Only a switch to a different profile line re-enables measuring; the first
                // assignment (while the field is null) or re-setting the same line leaves the flag
                // unchanged.
                if (this.currentProfileResult != null && !this.currentProfileResult.IsSameProfileLine(value))
                {
                    this.canMeasure = true;
                }

                this.currentProfileResult = value;
                // Passes the profile on to both cursor pairs so their positions refer to the same
                // data.
                this.verticalCursors.CurrentProfileResult = value;
                this.horizontalCursors.CurrentProfileResult = value;
            }
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Both cursor pairs start with the visibility given by the toggle's current checked
            // state.
            bool visible = this.commands.ShowRangeCursorsCommand.Checked;
            this.verticalCursors.Initialize(this.profileChartControl.ChartControls.Chart, visible);
            // Any drag of either cursor pair invalidates the last measurement, so measuring is
            // allowed again.
            this.verticalCursors.DragCursor += new EventHandler(this.cursors_DragCursor);
            this.horizontalCursors.Initialize(this.profileChartControl.ChartControls.Chart, visible);
            this.horizontalCursors.DragCursor += new EventHandler(this.cursors_DragCursor);
            this.commands.ShowRangeCursorsCommand.Execute += new EventHandler(this.ShowRangeCursorsCommand_Execute);
            this.commands.MeasureCommand.Execute += new EventHandler(this.MeasureCommand_Execute);
            // Subscribed so that deleting one of this tool's results from the document re-enables
            // measuring.
            this.document.Results.Removed += new ResultCollectionEventHandler(this.Results_Removed);

            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(AutoDiesResource.MessageAutoDiesMeasure);
        }

        /// <summary>
        /// 解放.
        /// </summary>
        public override void Uninitialize()
        {
            // Each handler is removed with a new delegate instance; this works because delegate
            // equality compares the target and the method.
            this.verticalCursors.Uninitialize();
            this.verticalCursors.DragCursor -= new EventHandler(this.cursors_DragCursor);
            this.horizontalCursors.Uninitialize();
            this.horizontalCursors.DragCursor -= new EventHandler(this.cursors_DragCursor);
            this.commands.ShowRangeCursorsCommand.Execute -= new EventHandler(this.ShowRangeCursorsCommand_Execute);
            this.commands.MeasureCommand.Execute -= new EventHandler(this.MeasureCommand_Execute);
            this.document.Results.Removed -= new ResultCollectionEventHandler(this.Results_Removed);

            // The base class is uninitialized last, mirroring Initialize, where it runs first.
            base.Uninitialize();
        }

        /// <summary>
        /// 描画.
        /// </summary>
        /// <param name="_g">描画先 <see cref="Graphics3D"/>.</param>
        public override void DrawChart(Graphics3D _g)
        {
            //// 処理なし.
        }

        /// <summary>
        /// 垂直カーソルまたは水平カーソルドラッグイベントハンドラ.
        /// </summary>
        /// <param name="sender">イベント送信元.</param>
        /// <param name="e"><see cref="EventArgs"/> の値.</param>
        private void cursors_DragCursor(object sender, EventArgs e)
        {
            // A moved cursor means the previous results no longer match the cursor range.
            this.canMeasure = true;
        }

        /// <summary>
        /// 測定結果削除イベントハンドラ.
        /// </summary>
        /// <param name="sender">イベント送信元.</param>
        /// <param name="args"><see cref="ResultCollectionEventArgs"/> の値.</param>
        private void Results_Removed(object sender, ResultCollectionEventArgs args)
        {
            // Matches are gathered first and removed after the loops, so this.results is not
            // altered while it is being enumerated.
            List<IMeasurementResult> removeResults = new List<IMeasurementResult>();

            foreach (IMeasurementResult result in args.Results)
            {
                foreach (IMeasurementResult resultWindow in this.results)
                {
                    // Compared with == on the interface type, which is reference equality, so only
                    // the same result objects match.
                    if (result == resultWindow)
                    {
                        removeResults.Add(resultWindow);
                        this.canMeasure = true;
                    }
                }
            }

            foreach (IMeasurementResult removeResult in removeResults)
            {
                this.results.Remove(removeResult);
            }

            // The list is local, so clearing it only empties it before it goes out of scope.
            removeResults.Clear();
        }

        /// <summary>
        /// 範囲指示カーソル表示コマンド実行イベントハンドラ.
        /// </summary>
        /// <param name="sender">イベント送信元.</param>
        /// <param name="e"><see cref="EventArgs"/> の値.</param>
        private void ShowRangeCursorsCommand_Execute(object sender, EventArgs e)
        {
            // One toggle controls both cursor pairs together.
            bool visible = this.commands.ShowRangeCursorsCommand.Checked;
            this.verticalCursors.Visible = visible;
            this.horizontalCursors.Visible = visible;
        }

        /// <summary>
        /// 測定コマンド実行イベントハンドラ.
        /// </summary>
        /// <param name="sender">イベント送信元.</param>
        /// <param name="e"><see cref="EventArgs"/> の値.</param>
        private void MeasureCommand_Execute(object sender, EventArgs e)
        {
            // Prevents a second identical measurement, which would add a duplicate set of results
            // to the document.
            if (!this.canMeasure)
            {
                return;
            }

            if (this.currentProfileResult == null)
            {
                return;
            }

            // 垂直カーソル位置.
            double leftPositionX = 0;
            double rightPositionX = 0;

            // Sorts the two cursors so the left position is never greater than the right one,
            // whichever cursor the user placed first; e.g. Cursor1 12.5 and Cursor2 3.0 give left
            // 3.0 and right 12.5.
            if (this.verticalCursors.Cursor1Pos <= this.verticalCursors.Cursor2Pos)
            {
                leftPositionX = this.verticalCursors.Cursor1Pos;
                rightPositionX = this.verticalCursors.Cursor2Pos;
            }
            else
            {
                leftPositionX = this.verticalCursors.Cursor2Pos;
                rightPositionX = this.verticalCursors.Cursor1Pos;
            }

            // 垂直カーソル位置のデータインデックス.
            int leftIndex = this.currentProfileResult.XToIndex(leftPositionX);
            // Both X positions become indices into AveHeightList. The right index is an exclusive
            // bound for the peak scans, but CalcLine reads the sample at it directly.
            int rightIndex = this.currentProfileResult.XToIndex(rightPositionX);

            // 水平カーソル位置.
            double topHeight = 0;
            double bottomHeight = 0;

            // The greater cursor value becomes the top threshold; e.g. 0.8 and 2.4 give top 2.4
            // and bottom 0.8.
            if (this.horizontalCursors.Cursor1Pos <= this.horizontalCursors.Cursor2Pos)
            {
                topHeight = this.horizontalCursors.Cursor2Pos;
                bottomHeight = this.horizontalCursors.Cursor1Pos;
            }
            else
            {
                topHeight = this.horizontalCursors.Cursor1Pos;
                bottomHeight = this.horizontalCursors.Cursor2Pos;
            }

            // Each stage runs only if the one before it succeeded, because it reads fields set by
            // that stage. Results added by earlier stages stay in the document and in this.results
            // when a later stage fails.
            bool success = false;
            {
                // 頂点を求める.
                success = this.CalcPeak(leftIndex, rightIndex, topHeight, bottomHeight);
                if (success)
                {
                    // 線を求める.
                    success = this.CalcLine(leftIndex, rightIndex);
                    if (success)
                    {
                        // 交点を求める.
                        success = this.CalcIntersection();
                        if (success)
                        {
                            // ダイスを求める.
                            success = this.CalcDies();
                        }
                    }
                }
            }

            if (!success)
            {
                // Every failure, including a caught exception, ends in the same generic error
                // message.
                M3DMessageBox.Show(AutoDiesResource.MessageAutoDiesMeasureError, MessageResource.Error);
                return;
            }

            // Set only after every stage has succeeded, so repeated measure commands are ignored
            // until something changes.
            this.canMeasure = false;
        }

        /// <summary>
        /// 頂点を求める.
        /// </summary>
        /// <param name="_leftIndex">左データインデックス.</param>
        /// <param name="_rightIndex">右データインデックス.</param>
        /// <param name="_topHeight">上方高さ.</param>
        /// <param name="_bottomHeight">下方高さ.</param>
        /// <returns>成否.</returns>
        private bool CalcPeak(int _leftIndex, int _rightIndex, double _topHeight, double _bottomHeight)
        {
            // Walks the averaged heights left to right in four successive scans, each stopping
            // before _rightIndex. The first sample at or above the top starts top1; the next
            // sample at or below the bottom ends top1 and starts the bottom peak; the next sample
            // at or above the top ends it and starts top2; the next sample at or below the bottom
            // ends top2. With heights 0,5,10,4,0,3,11,2,0, top 9, bottom 1 and range 0..9, this
            // gives top1 2..4, bottom 4..6 and top2 6..8.
            int startIndex = -1;
            int endIndex = -1;
            try
            {
                // 山上1 --------

                {
                    // 山上1開始データインデックス検索.

                    endIndex = -1;
                    // Finds the first sample that reaches the top threshold; samples before it are
                    // ignored.
                    for (int i = _leftIndex; i < _rightIndex; i++)
                    {
                        double height = this.currentProfileResult.AveHeightList[i];
                        if (_topHeight <= height)
                        {
                            endIndex = i;
                            break;
                        }
                    }

                    // No sample reaches the top inside the range, so nothing has been added yet
                    // and the method fails.
                    if (endIndex == -1)
                    {
                        return false;
                    }

                    startIndex = endIndex;
                }

                {
                    // 山上1終了データインデックス検索.

                    endIndex = -1;
                    // Continues from top1's start and looks for the first drop to or below the
                    // bottom threshold.
                    for (int i = startIndex; i < _rightIndex; i++)
                    {
                        if (this.currentProfileResult.AveHeightList[i] <= _bottomHeight)
                        {
                            endIndex = i;
                            break;
                        }
                    }

                    if (endIndex == -1)
                    {
                        return false;
                    }
                }

                {
                    // 山上1測定結果を作成.

                    this.peakTop1 = ExtendPeakTool.MakeMeasureResult(startIndex, endIndex, ExtendProfilePeakTypeIndex.Top, this.currentProfileResult, this.document);
                    // Added to the document right away; if a later scan fails, this result
                    // remains.
                    this.AddResult(this.peakTop1);

                    // The end of one segment is the start of the next, so adjacent peaks share a
                    // boundary index.
                    startIndex = endIndex;
                }

                // 山下 --------

                {
                    // 山下終了データインデックス検索.

                    endIndex = -1;
                    // Looks for the profile rising again to the top threshold, which ends the
                    // bottom segment.
                    for (int i = startIndex; i < _rightIndex; i++)
                    {
                        double height = this.currentProfileResult.AveHeightList[i];
                        if (_topHeight <= height)
                        {
                            endIndex = i;
                            break;
                        }
                    }

                    // The profile never rises back to the top threshold, so top1 stays added but
                    // the method fails.
                    if (endIndex == -1)
                    {
                        return false;
                    }
                }

                {
                    // 山下測定結果を作成.

                    this.peakBottom = ExtendPeakTool.MakeMeasureResult(startIndex, endIndex, ExtendProfilePeakTypeIndex.Bottom, this.currentProfileResult, this.document);
                    this.AddResult(this.peakBottom);

                    startIndex = endIndex;
                }

                // 山上2 --------

                {
                    // 山上2終了データインデックス検索.

                    endIndex = -1;
                    // Looks for the next drop to or below the bottom threshold, which ends top2;
                    // it must fall before _rightIndex.
                    for (int i = startIndex; i < _rightIndex; i++)
                    {
                        if (this.currentProfileResult.AveHeightList[i] <= _bottomHeight)
                        {
                            endIndex = i;
                            break;
                        }
                    }

                    if (endIndex == -1)
                    {
                        return false;
                    }
                }

                {
                    // 山上2測定結果を作成.

                    this.peakTop2 = ExtendPeakTool.MakeMeasureResult(startIndex, endIndex, ExtendProfilePeakTypeIndex.Top, this.currentProfileResult, this.document);
                    this.AddResult(this.peakTop2);

                    startIndex = endIndex;
                }
            }
            catch (Exception e)
            {
                // Exceptions, such as an index outside AveHeightList, are logged and turned into a
                // failure result.
                TraceLog.WriteExceptionInfo(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 線を求める.
        /// </summary>
        /// <param name="_leftIndex">左データインデックス.</param>
        /// <param name="_rightIndex">右データインデックス.</param>
        /// <returns>成否.</returns>
        private bool CalcLine(int _leftIndex, int _rightIndex)
        {
            // 山上1のデータインデックス.
            int peakTop1Index = this.currentProfileResult.XToIndex(this.peakTop1.Position.X);

            // 山下のデータインデックス.
            int peakBottomIndex = this.currentProfileResult.XToIndex(this.peakBottom.Position.X);

            // 山上2のデータインデックス.
            int peakTop2Index = this.currentProfileResult.XToIndex(this.peakTop2.Position.X);

            // The three peak indices come from the positions chosen by the peak results, not from
            // the scan boundaries. They define the four line ranges in order.
            try
            {
                // 1. 左V - 山上1.

                {
                    int startIndex = _leftIndex;
                    int endIndex = peakTop1Index;
                    double smallHeight = this.currentProfileResult.AveHeightList[startIndex];

                    // The sample at top1's own index is excluded from the minimum search.
                    for (int i = startIndex + 1; i < endIndex; i++)
                    {
                        double height = this.currentProfileResult.AveHeightList[i];
                        if (height < smallHeight)
                        {
                            startIndex = i;
                            smallHeight = height;
                        }
                    }

                    // true marks the line as expected to rise toward top1;
                    // MakeExtendLineMeasureResult returns null when no rising fit is found.
                    this.lineFromLeftVToPeakTop1 = this.MakeExtendLineMeasureResult(startIndex, endIndex, true);
                    if (this.lineFromLeftVToPeakTop1 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.lineFromLeftVToPeakTop1);
                }

                // 2. 山上1 - 山下.

                {
                    // The flank from top1 down to the bottom is expected to fall.
                    this.lineFromPeakTop1ToPeakBottom = this.MakeExtendLineMeasureResult(peakTop1Index, peakBottomIndex, false);
                    if (this.lineFromPeakTop1ToPeakBottom == null)
                    {
                        return false;
                    }

                    this.AddResult(this.lineFromPeakTop1ToPeakBottom);
                }

                // 3. 山下 - 山上2.

                {
                    // The flank from the bottom up to top2 is expected to rise.
                    this.lineFromPeakBottomToPeakTop2 = this.MakeExtendLineMeasureResult(peakBottomIndex, peakTop2Index, true);
                    if (this.lineFromPeakBottomToPeakTop2 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.lineFromPeakBottomToPeakTop2);
                }

                // 4. 山上2 - 右V.

                {
                    int startIndex = peakTop2Index;
                    int endIndex = _rightIndex;
                    double smallHeight = this.currentProfileResult.AveHeightList[endIndex];

                    // Stops before reaching top2's index, so top2 is never chosen as the end.
                    for (int i = endIndex - 1; startIndex < i; i--)
                    {
                        double height = this.currentProfileResult.AveHeightList[i];
                        if (height < smallHeight)
                        {
                            endIndex = i;
                            smallHeight = height;
                        }
                    }

                    // The flank from top2 down to the right valley is expected to fall.
                    this.lineFromPeakTop2ToRightV = this.MakeExtendLineMeasureResult(startIndex, endIndex, false);
                    if (this.lineFromPeakTop2ToRightV == null)
                    {
                        return false;
                    }

                    this.AddResult(this.lineFromPeakTop2ToRightV);
                }

                return true;
            }
            catch (Exception e)
            {
                // Logged as in CalcPeak. Lines added before the exception stay in the document.
                TraceLog.WriteExceptionInfo(e);
                return false;
            }
        }

        /// <summary>
        /// ラインインデックス調整.
        /// </summary>
        /// <param name="_startIndex">開始インデックス.</param>
        /// <param name="_endIndex">終了インデックス.</param>
        /// <param name="_centerIndex">中間インデックス.</param>
        /// <param name="_slopePlus">傾きプラスの場合は true .</param>
        private void AdjustLineIndex(ref int _startIndex, ref int _endIndex, ref int _centerIndex, bool _slopePlus)
        {
            // Narrows a range to its middle third around the centre. For example, start 100 and
            // end 160 give diff 61, centre 130, offset 10, so the range becomes 120..140. Start 10
            // and end 13 give diff 4, centre 12, offset 0, so both ends become 12.
            int diffIndex = Math.Abs(_endIndex - _startIndex) + 1;

            // Integer division truncates, so the centre is at or just after the true midpoint.
            _centerIndex = _startIndex + (diffIndex / 2);

            int offsetIndex = diffIndex / 6;

            _startIndex = _centerIndex - offsetIndex;
            _endIndex = _centerIndex + offsetIndex;
        }

        /// <summary>
        /// <see cref="ExtendLine"/> を作成する.
        /// </summary>
        /// <param name="_startIndex">開始インデックス.</param>
        /// <param name="_endIndex">終了インデックス.</param>
        /// <param name="_slopePlus">傾きプラスの場合は true .</param>
        /// <returns><see cref="ExtendLine"/>.</returns>
        private ExtendLine MakeExtendLineMeasureResult(int _startIndex, int _endIndex, bool _slopePlus)
        {
            // First builds a line from the two ends of the narrowed middle range. If its slope has
            // the wrong sign for the expected direction, it searches for 10-sample index pairs
            // around the centre whose slope has the right sign.
            int startIndex = _startIndex;
            int endIndex = _endIndex;
            int extremaIndex = -1;

            // extremaIndex receives the centre of the range, which is the starting point for any
            // slope search.
            AdjustLineIndex(ref startIndex, ref endIndex, ref extremaIndex, _slopePlus);

            List<int> indexList = new List<int>();
            indexList.Clear();
            indexList.Add(startIndex);
            indexList.Add(endIndex);

            // The first result is returned unchanged when its slope sign already matches the
            // expected direction.
            var ret = ExtendLineTool.MakeMeasureResult(indexList, this.currentProfileResult);
            indexList.Clear();

            bool isReCalc = false;
            List<int> recalcList = new List<int>();
            // Expected to rise but found falling. The first loop steps left from the centre and
            // the second loop steps right, and each takes the first 10-index pair with a positive
            // slope. With centre 130 and narrowed start 120, each side tries only the pair 130/120
            // or 130/140.
            if (_slopePlus && ret.Func.Slope < 0)
            {
                isReCalc = true;
                for (int i = extremaIndex; startIndex < i; i -= 10)
                {
                    recalcList.Clear();
                    recalcList.Add(i);
                    recalcList.Add(i - 10);
                    ret = ExtendLineTool.MakeMeasureResult(recalcList, this.currentProfileResult);

                    double slope = ret.Func.Slope;

                    if (0 < slope)
                    {
                        foreach (var index in recalcList)
                        {
                            indexList.Add(index);
                        }

                        break;
                    }
                }

                // Searches rightward independently of the left search, so up to two pairs, or four
                // indices, can be collected.
                for (int i = extremaIndex; i < endIndex; i += 10)
                {
                    recalcList.Clear();
                    recalcList.Add(i);
                    recalcList.Add(i + 10);
                    ret = ExtendLineTool.MakeMeasureResult(recalcList, this.currentProfileResult);

                    double slope = ret.Func.Slope;

                    if (0 < slope)
                    {
                        foreach (var index in recalcList)
                        {
                            indexList.Add(index);
                        }

                        break;
                    }
                }
            }

            // Mirror case: a falling line is expected but the slope is positive, so the search
            // looks for negative slopes instead. This block is never entered when _slopePlus is
            // true.
            if (!_slopePlus && 0 < ret.Func.Slope)
            {
                isReCalc = true;
                for (int i = extremaIndex; startIndex < i; i -= 10)
                {
                    recalcList.Clear();
                    recalcList.Add(i);
                    recalcList.Add(i - 10);
                    ret = ExtendLineTool.MakeMeasureResult(recalcList, this.currentProfileResult);

                    if (ret.Func.Slope < 0)
                    {
                        foreach (var index in recalcList)
                        {
                            indexList.Add(index);
                        }

                        break;
                    }
                }

                for (int i = extremaIndex; i < endIndex; i += 10)
                {
                    recalcList.Clear();
                    recalcList.Add(i);
                    recalcList.Add(i + 10);
                    ret = ExtendLineTool.MakeMeasureResult(recalcList, this.currentProfileResult);

                    if (ret.Func.Slope < 0)
                    {
                        foreach (var index in recalcList)
                        {
                            indexList.Add(index);
                        }

                        break;
                    }
                }
            }

            // ret was overwritten during the search, so it is rebuilt from the collected pairs;
            // four indices give a line over both pairs.
            if (isReCalc)
            {
                // Neither side found a pair with the right sign, so the caller fails.
                if (indexList.Count < 2)
                {
                    return null;
                }

                ret = ExtendLineTool.MakeMeasureResult(indexList, this.currentProfileResult);
            }

            return ret;
        }

        /// <summary>
        /// 交点を求める.
        /// </summary>
        /// <returns>成否.</returns>
        private bool CalcIntersection()
        {
            // Intersects each adjacent pair of lines in order; a null array or a null first
            // element makes the method fail. Only the first returned intersection is used.
            try
            {
                {
                    var intersections = ExtendIntersection.Create(this.lineFromLeftVToPeakTop1, this.lineFromPeakTop1ToPeakBottom, this.currentProfileResult);
                    this.intersectionTop1 = intersections == null ? null : intersections[0];
                    if (this.intersectionTop1 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.intersectionTop1);
                }

                {
                    var intersections = ExtendIntersection.Create(this.lineFromPeakTop1ToPeakBottom, this.lineFromPeakBottomToPeakTop2, this.currentProfileResult);
                    this.intersectionBottom = intersections == null ? null : intersections[0];
                    if (this.intersectionBottom == null)
                    {
                        return false;
                    }

                    this.AddResult(this.intersectionBottom);
                }

                {
                    var intersections = ExtendIntersection.Create(this.lineFromPeakBottomToPeakTop2, this.lineFromPeakTop2ToRightV, this.currentProfileResult);
                    this.intersectionTop2 = intersections == null ? null : intersections[0];
                    if (this.intersectionTop2 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.intersectionTop2);
                }

                return true;
            }
            catch (Exception e)
            {
                // Intersections added before the exception remain in the document.
                TraceLog.WriteExceptionInfo(e);
                return false;
            }
        }

        /// <summary>
        /// ダイスを求める.
        /// </summary>
        /// <returns>成否.</returns>
        private bool CalcDies()
        {
            // Builds four distances and one angle from the intersections, peaks and lines. Any
            // null result or exception makes the whole measurement fail, and the results created
            // before it stay in the document.
            try
            {
                {
                    // 交点1-2間距離.

                    this.distanceFromIntersectionTop1ToIntersectionTop2 = ExtendDistanceTool.MakeMeasureResult(this.intersectionTop1, this.intersectionTop2, false, true, false, this.profileChartControl.ChartControls, this.currentProfileResult, false);
                    // Distance between the two top intersections. This call passes the flag
                    // pattern false,true,false, while the next three calls pass false,false,true.
                    if (this.distanceFromIntersectionTop1ToIntersectionTop2 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.distanceFromIntersectionTop1ToIntersectionTop2);
                }

                {
                    // 交点2-2ピーク間距離.

                    this.distanceFromIntersectionTop2ToPeakTop2 = ExtendDistanceTool.MakeMeasureResult(this.intersectionTop2, this.peakTop2, false, false, true, this.profileChartControl.ChartControls, this.currentProfileResult, false);
                    // Distance from the top2 intersection to the top2 peak.
                    if (this.distanceFromIntersectionTop2ToPeakTop2 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.distanceFromIntersectionTop2ToPeakTop2);
                }

                {
                    // ピーク2-ピーク下間距離.

                    this.distanceFromPeakTop2ToPeakBottom = ExtendDistanceTool.MakeMeasureResult(this.peakTop2, this.peakBottom, false, false, true, this.profileChartControl.ChartControls, this.currentProfileResult, false);
                    // Distance from the top2 peak to the bottom peak.
                    if (this.distanceFromPeakTop2ToPeakBottom == null)
                    {
                        return false;
                    }

                    this.AddResult(this.distanceFromPeakTop2ToPeakBottom);
                }

                {
                    // ピーク下-ピーク下間2交点間距離.

                    this.distanceFromPeakBottomToIntersectionTop2 = ExtendDistanceTool.MakeMeasureResult(this.peakBottom, this.intersectionBottom, false, false, true, this.profileChartControl.ChartControls, this.currentProfileResult, false);
                    // Despite its field name, this measures from the bottom peak to the bottom
                    // intersection.
                    if (this.distanceFromPeakBottomToIntersectionTop2 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.distanceFromPeakBottomToIntersectionTop2);
                }

                {
                    // 交角２を求める.

                    PointF position1 = this.intersectionTop2.Position;
                    // Two points are placed one unit left and right of the top2 intersection
                    // before normalization; e.g. a position of (50, 2) gives (49, 2) and (51, 2).
                    PointF position2 = this.intersectionTop2.Position;
                    position1.X -= 1.0f;
                    position2.X += 1.0f;

                    // Both the XY and Z calibrations are needed to normalize the two points into
                    // the same space as the lines.
                    Calibration xyCalibration = this.currentProfileResult.XYCalibration;
                    Calibration zCalibration = this.currentProfileResult.ZCalibration;
                    position1 = ExtendProfileUtility.MakeNormalizedPoint(position1, xyCalibration, zCalibration);
                    position2 = ExtendProfileUtility.MakeNormalizedPoint(position2, xyCalibration, zCalibration);

                    this.angleTop2 = ExtendAngleTool.MakeMeasureResult(this.lineFromPeakBottomToPeakTop2, this.lineFromPeakTop2ToRightV, position1, position2, this.currentProfileResult);
                    if (this.angleTop2 == null)
                    {
                        return false;
                    }

                    this.AddResult(this.angleTop2);
                }

                // Reached only after all five results have been added.
                return true;
            }
            catch (Exception e)
            {
                TraceLog.WriteExceptionInfo(e);
                return false;
            }
        }

        /// <summary>
        /// 測定結果を追加.
        /// </summary>
        /// <param name="result"><see cref="IMeasurementResult"/>.</param>
        private void AddResult(IMeasurementResult result)
        {
            // Added to the document first and then to the local list, which Results_Removed uses
            // for its matching.
            this.document.Results.Add(result);
            this.results.Add(result);
        }
    }
}
