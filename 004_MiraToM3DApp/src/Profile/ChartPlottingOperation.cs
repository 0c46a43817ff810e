/*
 * Mouse handling for a profile chart: it moves a follow-line cursor, lets the user grab reference
 * points near the mouse and drag them, and raises Plot on a left click that did not move.
 * Plotting, dragging and cursor updates are left to the subscribers of Plot, Drag, CursorMove and
 * CursorLeave. MouseDown records the press position and, on a left press near a point, stores that
 * point's list position in draggingIndex. MouseMove then raises Drag instead of CursorMove until
 * MouseUp clears the drag. SuspendOperation hides the follow line and makes the mouse handlers
 * return early, and ResumeOperation shows it again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile {
    class ChartPlottingOperation : IChartMouseOperation {
        /// <summary>
        /// Pixel radius within which the mouse counts as near a reference point; it is passed to
        /// MathUtility.IsNear.
        /// </summary>
        const int PointDragDistance = 10;

        readonly M3DProfileChartControl chartControl;
        readonly M3DChartCursor followLine;
        /// <summary>
        /// Profile sample indexes of the reference points. The list passed to the constructor is
        /// stored as is, so changes the caller makes to it are seen by FindNearPoint and
        /// PointCount.
        /// </summary>
        readonly List<int> pointIndexes;

        /// <summary>
        /// Position of the last press inside the chart bounds; MouseUp compares the release against
        /// it to tell a click from a drag.
        /// </summary>
        Point ptStart;
        ProfileResult currentProfileResult;
        bool isSuspending;
        /// <summary>
        /// -1 means no drag; otherwise this is a position in pointIndexes, not a profile index.
        /// </summary>
        int draggingIndex = -1;

        public event System.EventHandler<MouseEventArgs> Plot;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_chartControl"></param>
        /// <param name="_followLine"></param>
        /// <param name="_pointIndexes"></param>
        public ChartPlottingOperation (M3DChartControl _chartControl, M3DChartCursor _followLine, List<int> _pointIndexes) {
            // DisplayChartBounds and ValueToPosition are read through this wrapper around the
            // given chart control.
            chartControl = new M3DProfileChartControl(_chartControl);
            followLine = _followLine;
            pointIndexes = _pointIndexes;
        }

        /// <summary>
        /// With an empty point list, FindNearPoint always returns -1, so no point can be grabbed.
        /// </summary>
        public ChartPlottingOperation (M3DChartControl _chartControl, M3DChartCursor _followLine)
            : this(_chartControl, _followLine, new List<int>()) {
        }


        /// <summary>
        /// カーソル位置変更イベント
        /// </summary>
        public event System.EventHandler<MouseEventArgs> CursorMove;

        /// <summary>
        /// カーソル解除イベント
        /// </summary>
        public event System.EventHandler CursorLeave;

        /// <summary>
        /// ドラッグイベント
        /// </summary>
        public event System.EventHandler<MouseEventArgs> Drag;

        /// <summary>
        /// プロファイル計測結果
        /// </summary>
        public ProfileResult CurrentProfileResult {
            get { return currentProfileResult; }
            set { currentProfileResult = value; }
        }

        /// <summary>
        /// ドラッグ中基準点のインデックスを取得
        /// </summary>
        public int DraggingIndex {
            get { return draggingIndex; }
        }

        /// <summary>
        /// 基準点数を取得
        /// </summary>
        public int PointCount {
            get { return pointIndexes.Count; }
        }

        /// <summary>
        /// ドラッグ中フラグ取得
        /// </summary>
        bool IsDragging {
            get { return draggingIndex != -1; }
        }

        /// <summary>
        /// 一時停止フラグ取得
        /// </summary>
        public bool IsSuspending {
            get { return isSuspending; }
        }


        #region IChartMouseOperation メンバー

        public void Initialize () {
        }

        public void Uninitialize () {
            // Stops the follow line from tracking the mouse and hides it when the operation is
            // detached.
            followLine.FollowMouse = false;
            followLine.Active = false;
        }

        public void MouseDown (object _sender, MouseEventArgs _e) {
            if (isSuspending) {
                return;
            }

            // Presses outside the plotted area are ignored entirely, so neither ptStart nor
            // draggingIndex changes.
            Rectangle rect = chartControl.DisplayChartBounds;
            if (!rect.Contains(_e.Location)) {
                return;
            }

            Point ptMouse = new Point(_e.X, _e.Y);
            ptStart = ptMouse;

            if (_e.Button == MouseButtons.Left) {
                // A left press near a point starts a drag; a press elsewhere leaves draggingIndex
                // at -1, so the release can still become a plot.
                int index = FindNearPoint(ptMouse);
                if (index != -1) {
                    draggingIndex = index;
                }
            }
        }

        public void MouseUp (object _sender, MouseEventArgs _e) {
            if (isSuspending) {
                return;
            }

            // The release of any button ends a drag, and a release that ends a drag never plots.
            if (IsDragging) {
                draggingIndex = -1;
                return;
            }

            if (_e.Button == MouseButtons.Left) {
                if (!chartControl.DisplayChartBounds.Contains(_e.Location)) {
                    return;
                }

                Point ptMouse = new Point(_e.X, _e.Y);
                // A release within the drag threshold of ptStart counts as a click, and Plot
                // receives the release arguments.
                if (!MouseOperationUtility.IsDragSizeMoved(ptStart, ptMouse)) {
                    if (Plot != null) {
                        Plot(this, _e);
                    }
                }
            }
        }

        public void MouseMove (object _sender, MouseEventArgs _e) {
            if (isSuspending) {
                return;
            }

            Cursor cursor = Cursors.Default;
            // The ref overload picks the cursor shape (Hand near a point) and raises the events;
            // the chart's own cursor is left alone while the chart reports IsDrag.
            MouseMove(_sender, _e, ref cursor);
            if (chartControl.Chart.IsDrag == true) {
                return;
            }
            if (Cursor.Current != cursor) {
                Cursor.Current = cursor;
            }
            if (chartControl.Chart.Cursor != cursor) {
                chartControl.Chart.Cursor = cursor;
            }
        }

        /// <summary>
        /// マウスカーソル設定
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_e"></param>
        /// <param name="_cursor"></param>
        public void MouseMove (object _sender, MouseEventArgs _e, ref Cursor _cursor) {
            // This overload is only reached here when it is called directly, because the other
            // MouseMove returns first while suspended; the owner still gets CursorMove.
            if (isSuspending) {
                // 親側で処理するためのイベント発報
                if (CursorMove != null) {
                    CursorMove(this, _e);
                }
                return;
            }

            Point ptMouse = new Point(_e.X, _e.Y);
            if (!chartControl.DisplayChartBounds.Contains(ptMouse)) {
                // Outside the bounds during a drag, the line stays visible but stops following the
                // mouse; otherwise it is hidden.
                if (IsDragging) {
                    followLine.FollowMouse = false;
                }
                else {
                    followLine.Active = false;
                }
                return;
            }

            // The hand cursor appears only when no button is held, marking a point that can be
            // grabbed.
            if ((_e.Button == MouseButtons.None) &&
                FindNearPoint(ptMouse) != -1) {
                Cursor.Current = Cursors.Hand;
                _cursor = Cursors.Hand;
            }

            followLine.Active = true;
            followLine.FollowMouse = true;

            if (IsDragging) {
                if (Drag != null) {
                    Drag(this, _e);
                }
            }
            else {
                if (CursorMove != null) {
                    CursorMove(this, _e);
                }
            }
        }

        /// <summary>
        /// 基準点検索。
        /// 最もドラッグしやすい基準点を返す。
        /// 該当する点が存在しない場合、-1 を返却する。
        /// </summary>
        /// <param name="_ptMouse"></param>
        int FindNearPoint (Point _ptMouse) {
            // Returns the first point within PointDragDistance in list order, which is not
            // necessarily the nearest one, and gives its list position. Without a profile result
            // it returns -1.
            if (CurrentProfileResult != null) {
                for (int i = 0; i < pointIndexes.Count; i++) {
                    int index = pointIndexes[i];
                    if (MathUtility.IsNear(_ptMouse, GetPointLocation(index), PointDragDistance)) {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 基準点の位置取得
        /// </summary>
        /// <param name="_profileIndex"></param>
        /// <returns></returns>
        Point GetPointLocation (int _profileIndex) {
            // Turns a profile index into data coordinates: x from IndexToX and y from
            // AveHeightList at the same index. These are then converted to pixels.
            PointF valuePoint = new PointF(
                (float)CurrentProfileResult.IndexToX(_profileIndex),
                (float)CurrentProfileResult.AveHeightList[_profileIndex]);

            return chartControl.ValueToPosition(valuePoint);
        }

        public void MouseWheel (object _sender, MouseEventArgs _e) {
        }

        public void MouseEnter (object _sender, System.EventArgs _e) {
            if (isSuspending) {
                return;
            }

            followLine.Active = true;
            followLine.FollowMouse = true;
        }

        public void MouseLeave (object _sender, System.EventArgs _e) {
            // The finally block raises CursorLeave even while suspended, because the return inside
            // try still runs it.
            try {
                if (isSuspending) {
                    return;
                }

                // The cursor reset is skipped while the chart is dragging, so the drag cursor
                // stays.
                if (!chartControl.Chart.IsDrag && chartControl.Chart.Cursor != Cursors.Default) {
                    chartControl.Chart.Cursor = Cursors.Default;
                }
                followLine.Active = false;
            } finally {
                if (CursorLeave != null) {
                    CursorLeave(this, System.EventArgs.Empty);
                }
            }
        }

        public void SuspendOperation () {
            followLine.FollowMouse = false;
            followLine.Active = false;
            isSuspending = true;
        }

        public void ResumeOperation () {
            followLine.FollowMouse = true;
            followLine.Active = true;
            isSuspending = false;
        }

        #endregion  IChartMouseOperation メンバー
    }
}
