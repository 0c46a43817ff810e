/*
 * Routes chart mouse events to a measurement-value figure operation and keeps the chart's own
 * interactions out of the way while it works. Whenever a figure is being operated or is under the
 * pointer, zooming and dragging of the four chart cursors are disabled; they are re-enabled when
 * neither holds. Initialize must run before the first unfreeze, because it records the zoom button
 * that unfreezing puts back. Uninitialize ends the inner operation and re-enables everything.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// 計測結果描画の操作を表す。
    /// </summary>
    class ProfileResultFigureOperation : IChartMouseOperation
    {
        ChartFigureManager figures;
        MeasurementValueFigureOperation figureOperation;

        readonly ChartControlSet chartControl;
        ProfileResult currentProfileResult;

        /// <summary>
        /// Zoom button captured by Initialize and restored by DefreezeChartOperation. Before
        /// Initialize it holds the default value None, so unfreezing would turn zooming off.
        /// </summary>
        MouseButtons originalZoomButton;

        /// <summary>
        /// ProfileResultFigureOperationの新しいインスタンスを初期化します。
        /// </summary>
        public ProfileResultFigureOperation(ChartControlSet _chartControl, ChartFigureManager _fugures)
        {
            this.figures = _fugures;
            // The inner operation shares the chart control and figure manager, and IsOperating is
            // read from it.
            this.figureOperation = new MeasurementValueFigureOperation(_chartControl, _fugures);
            this.chartControl = _chartControl;
        }

        /// <summary>
        /// 現在のプロファイル測定結果を取得または設定します。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get { return this.currentProfileResult; }
            set { this.currentProfileResult = value; }
        }
        /// <summary>
        /// 高さ計測線の操作中であるかどうかを示す値を取得します。
        /// </summary>
        public bool IsOperating
        {
            get { return this.figureOperation.IsOperating; }
        }

        /// <summary>
        /// 処理を実行する前の初期化処理を行います
        /// </summary>
        public void Initialize()
        {
            this.figureOperation.Initialize();
            this.originalZoomButton = this.chartControl.Chart.Zoom.MouseButton;
        }
        /// <summary>
        /// 処理を実行した後の終了処理を行います
        /// </summary>
        public void Uninitialize()
        {
            this.figureOperation.Uninitialize();
            this.DefreezeChartOperation();
        }

        /// <summary>
        /// マウスボタンが押された時の処理を行います
        /// </summary>
        public void MouseDown(object _sender, MouseEventArgs _e)
        {
            //領域外は何もしない
            if (!this.chartControl.DisplayChartBounds.Contains(_e.Location))
            {
                return;
            }

            // Only left clicks inside the plot area reach the figures. After forwarding, the chart
            // stays frozen only if the inner operation reports that it is operating.
            if (_e.Button == MouseButtons.Left)    //Mouse is Left Click.
            {
                this.figureOperation.MouseDown(_sender, _e);

                if (this.figureOperation.IsOperating)
                {
                    this.FreezeChartOperation();
                }
                else
                {
                    this.DefreezeChartOperation();
                }
            }

        }
        /// <summary>
        /// マウスボタンが離された時の処理を行います
        /// </summary>
        public void MouseUp(object _sender, MouseEventArgs _e)
        {
            // The inner operation sees the release only while it is operating, but the chart is
            // re-enabled on every release.
            if (this.figureOperation.IsOperating)
            {
                this.figureOperation.MouseUp(_sender, _e);
            }

            this.DefreezeChartOperation();
        }
        /// <summary>
        /// マウス位置が変わった時の処理を行います
        /// </summary>
        public void MouseMove(object _sender, MouseEventArgs _e)
        {
            System.Windows.Forms.Cursor cursor = Cursors.Default;

            // The ref overload decides both the cursor and the freeze state, starting from the
            // default cursor.
            this.MouseMove(_sender, _e, ref cursor);

            // While the chart itself is dragging, the cursor is left unchanged.
            if (this.chartControl.Chart.IsDrag)
            {
                return;
            }

            //指定したカーソルを設定する。
            if (Cursor.Current != cursor)
            {
                // Both the current cursor and the chart's cursor are set, each only when it
                // differs.
                Cursor.Current = cursor;
            }

            if (chartControl.Chart.Cursor != cursor)
            {
                chartControl.Chart.Cursor = cursor;
            }
        }

        /// <summary>
        /// マウス位置が変わった時の処理を行います
        /// </summary>
        public void MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            this.figureOperation.MouseMove(_sender, _e, ref _cursor);

            // An operation in progress keeps the chart frozen. Otherwise any pointed figure
            // freezes it, and only when no figure is pointed is the chart released.
            if (this.figureOperation.IsOperating)
            {
                this.FreezeChartOperation();
                return;
            }

            //マウスがポイントしているものがあったらチャートの操作を停止する
            foreach (IMeasurementValueFigure figure in this.figures.MeasurementValueFigures)
            {
                if (figure.IsPointed)
                {
                    this.FreezeChartOperation();
                    return;
                }
            }

            this.DefreezeChartOperation();
        }

        /// <summary>
        /// マウスホイールが操作された時の処理を行います
        /// </summary>
        public void MouseWheel(object _sender, MouseEventArgs _e)
        {
        }

        /// <summary>
        /// マウスポインターがコントロールの境界内に入ったときの処理を行います
        /// </summary>
        public void MouseEnter(object _sender, EventArgs _e)
        {
        }

        /// <summary>
        /// マウスポインターがコントロールの境界線外に出たときの処理を行います
        /// </summary>
        public void MouseLeave(object _sender, EventArgs _e)
        {
            // Leaving the control is forwarded to the inner operation only; the freeze state is
            // not changed here.
            this.figureOperation.MouseLeave(_sender, _e);
        }

        /// <summary>
        /// この描画Figureの操作中にチャートの操作ができないようにします。
        /// </summary>
        private void FreezeChartOperation()
        {
            // Disables zooming and dragging of all four chart cursors.
            this.chartControl.Chart.Zoom.MouseButton = MouseButtons.None;
            this.chartControl.HCursor1.AllowDrag = false;
            this.chartControl.HCursor2.AllowDrag = false;
            this.chartControl.VCursor1.AllowDrag = false;
            this.chartControl.VCursor2.AllowDrag = false;
        }
        /// <summary>
        /// チャートの操作の停止を無効化します。
        /// </summary>
        private void DefreezeChartOperation()
        {
            // Restores the recorded zoom button and makes all four cursors draggable, whatever
            // their earlier state.
            this.chartControl.Chart.Zoom.MouseButton = this.originalZoomButton;
            this.chartControl.HCursor1.AllowDrag = true;
            this.chartControl.HCursor2.AllowDrag = true;
            this.chartControl.VCursor1.AllowDrag = true;
            this.chartControl.VCursor2.AllowDrag = true;
        }
    }
}
