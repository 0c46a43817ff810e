/*
 * Adds a Shift-held editing mode to the profile chart for a comparison section. While the mode is
 * on, mouse events go to an inner ExtendSectionDataOperation, which works on the current section
 * data and the current profile result. The mode starts from a Shift key-down while the pointer is
 * inside the chart, or from any mouse event seen with Shift as the sole modifier, and only when
 * both values are set. It ends when Shift is released, when either value is null during a mouse
 * event, or on Uninitialize. Initialize must run first so the key handlers are attached.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DApp.Profile.Extend.Depth;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Comparison
{
    /// <summary>
    /// 比較対照の測定を行う処理を隠蔽するクラス。
    /// </summary>
    class ExtendSyteVexComparisonOperation : IExtendProfileEdittingOperation
    {
        /// <summary>
        /// 測定に関する操作を行うクラス。
        /// </summary>
        private readonly ExtendSectionDataOperation operation;

        /// <summary>
        /// プロパティCurrentProfileResultの値です。
        /// </summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// プロパティCurrentDataの値です。
        /// </summary>
        private ExtendDepthSectionData currentData;

        /// <summary>
        /// プロパティChartの値。
        /// </summary>
        private M3DChartControl chart;

        /// <summary>
        /// プロパティIsOperatingの値です。
        /// </summary>
        private bool operating;

        /// <summary>
        /// プロパティMouseEnterの値です。
        /// </summary>
        private bool mouseEnter;

        /// <summary>
        /// クラスExtendSyteVexComparisonOperationの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="chartControl">プロファイルチャートの操作を行うクラス。</param>
        public ExtendSyteVexComparisonOperation(ChartControlSet chartControl)
        {
            // The inner operation does the section editing; this class only decides when it is
            // initialized and which data it sees.
            this.operation = new ExtendSectionDataOperation(chartControl);
            // Move-dragging in the inner operation is bound to the left button only.
            this.operation.MoveDragMouseButtons = MouseButtons.Left;
            this.chart = chartControl.Chart;
        }

        /// <summary>
        /// チャートで処理する領域。
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            // Reports Undefined, so no specific chart area is associated with this operation.
            get { return ExtendProfileFigureType.Undefined; }
        }

        /// <summary>
        /// プロパティCurrentDataの値を取得または設定します。
        /// </summary>
        public ExtendDepthSectionData CurrentSectionData
        {
            get
            {
                return this.currentData;
            }

            set
            {
                this.currentData = value;
                // The new section reaches the inner operation only while the mode is on; otherwise
                // it is kept here and handed over by BeginOperation. The inner operation receives
                // the wrapped SectionData, not this wrapper.
                if (this.operating)
                {
                    if (this.currentData != null)
                    {
                        this.operation.CurrentSectionData = this.currentData.SectionData;
                    }
                    else
                    {
                        this.operation.CurrentSectionData = null;
                    }
                }
                // The chart is redrawn on every assignment, whether or not the mode is on.
                this.chart.Invalidate();
            }
        }

        /// <summary>
        /// プロパティCurrentProfileResultの値を取得または設定します。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }

            set
            {
                this.currentProfileResult = value;
                // As with the section data, the result is forwarded only while the mode is on and
                // is otherwise pushed in by BeginOperation.
                if (this.operating)
                {
                    this.operation.CurrentProfileResult = value;
                }
            }
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        public void Initialize()
        {
            // Key events are the only subscriptions made here; mouse events arrive through the
            // public Mouse methods called by the owner.
            this.chart.KeyDown += chart_KeyDown;
            this.chart.KeyUp += chart_KeyUp;
        }

        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            // The mode is ended before the handlers are removed, so the inner operation is
            // uninitialized even if Shift is still down.
            if (this.operating)
            {
                EndOperation();
            }
            this.chart.KeyDown -= chart_KeyDown;
            this.chart.KeyUp -= chart_KeyUp;
        }

        /// <summary>
        /// 指定したイベントを自身の処理に移譲します。
        /// </summary>
        /// <param name="_sender">イベントの発生源。</param>
        /// <param name="_e">イベント引数。</param>
        /// <returns>イベントを使用した場合はtrue。</returns>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // If either value is null while the mode is on, the mode ends and the event is left
            // unconsumed, so the inner operation never receives a missing section or result.
            if (this.operating)
            {
                if (this.currentData == null || this.currentProfileResult == null)
                {
                    EndOperation();
                    return false;
                }
            }
            // Keys.Shift must be the only modifier, so Shift with Ctrl or Alt does not start the
            // mode. This also starts the mode when Shift was pressed before the pointer entered
            // the chart, a case chart_KeyDown ignores.
            if (!this.operating && (Control.ModifierKeys == Keys.Shift))
            {
                BeginOperation();
            }

            // BeginOperation leaves the mode off when data is missing, so the flag is tested
            // again; true tells the caller the event was used.
            if (this.operating)
            {
                this.operation.MouseDown(_sender, _e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したイベントを自身の処理に移譲します。
        /// </summary>
        /// <param name="_sender">イベントの発生源。</param>
        /// <param name="_e">イベント引数。</param>
        /// <returns>移譲した場合はtrue。</returns>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            // Same gate as MouseDown: a missing section or result ends the mode, Shift alone
            // starts it, and the release is forwarded only while the mode is on.
            if (this.operating)
            {
                if (this.currentData == null || this.currentProfileResult == null)
                {
                    EndOperation();
                    return false;
                }
            }
            if (!this.operating && (Control.ModifierKeys == Keys.Shift))
            {
                BeginOperation();
            }

            if (this.operating)
            {
                this.operation.MouseUp(_sender, _e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したイベントを自身の処理に移譲します。
        /// </summary>
        /// <param name="_sender">イベントの発生源。</param>
        /// <param name="_e">イベント引数。</param>
        /// <param name="_cursor">カーソル</param>
        /// <returns>移譲した場合はtrue。</returns>
        public bool MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            // This overload passes the cursor by reference so the inner operation can set it; the
            // gate matches MouseDown.
            if (this.operating)
            {
                if (this.currentData == null || this.currentProfileResult == null)
                {
                    EndOperation();
                    return false;
                }
            }
            if (!this.operating && (Control.ModifierKeys == Keys.Shift))
            {
                BeginOperation();
            }

            if (this.operating)
            {
                this.operation.MouseMove(_sender, _e, ref _cursor);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したイベントを自身の処理に移譲します。
        /// </summary>
        /// <param name="_sender">イベントの発生源。</param>
        /// <param name="_e">イベント引数。</param>
        /// <returns>移譲した場合はtrue。</returns>
        public bool MouseMove(object _sender, MouseEventArgs _e)
        {
            // Same gate as the cursor overload, forwarding without a cursor.
            if (this.operating)
            {
                if (this.currentData == null || this.currentProfileResult == null)
                {
                    EndOperation();
                    return false;
                }
            }
            if (!this.operating && (Control.ModifierKeys == Keys.Shift))
            {
                BeginOperation();
            }

            if (this.operating)
            {
                this.operation.MouseMove(_sender, _e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したイベントを自身の処理に移譲します。
        /// </summary>
        /// <param name="_sender">イベントの発生源。</param>
        /// <param name="_e">イベント引数。</param>
        /// <returns>移譲した場合はtrue。</returns>
        public bool MouseWheel(object _sender, MouseEventArgs _e)
        {
            // Wheel events follow the same gate and are consumed only while the mode is on.
            if (this.operating)
            {
                if (this.currentData == null || this.currentProfileResult == null)
                {
                    EndOperation();
                    return false;
                }
            }
            if (!this.operating && (Control.ModifierKeys == Keys.Shift))
            {
                BeginOperation();
            }

            if (this.operating)
            {
                this.operation.MouseWheel(_sender, _e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したイベントを自身の処理に移譲します。
        /// </summary>
        /// <param name="_sender">イベントの発生源。</param>
        /// <param name="_e">イベント引数。</param>
        /// <returns>移譲した場合はtrue。</returns>
        public bool MouseEnter(object _sender, EventArgs _e)
        {
            // The flag is set before any check, so chart_KeyDown knows the pointer is inside even
            // when the mode does not start here.
            this.mouseEnter = true;
            if (this.operating)
            {
                if (this.currentData == null || this.currentProfileResult == null)
                {
                    EndOperation();
                    return false;
                }
            }
            if (!this.operating && (Control.ModifierKeys == Keys.Shift))
            {
                BeginOperation();
            }

            if (this.operating)
            {
                this.operation.MouseEnter(_sender, _e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したイベントを自身の処理に移譲します。
        /// </summary>
        /// <param name="_sender">イベントの発生源。</param>
        /// <param name="_e">イベント引数。</param>
        /// <returns>移譲した場合はtrue。</returns>
        public bool MouseLeave(object _sender, EventArgs _e)
        {
            // Cleared first so a later Shift key-down does not start the mode. Leaving the chart
            // does not end a mode that is already on; the event is still forwarded.
            this.mouseEnter = false;
            if (this.operating)
            {
                if (this.currentData == null || this.currentProfileResult == null)
                {
                    EndOperation();
                    return false;
                }
            }
            if (!this.operating && (Control.ModifierKeys == Keys.Shift))
            {
                BeginOperation();
            }

            if (this.operating)
            {
                this.operation.MouseLeave(_sender, _e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// プロファイルチャート操作を開始します。
        /// </summary>
        private void BeginOperation()
        {
            // Nothing happens unless both values are present, so callers must recheck the flag
            // afterwards. The flag is set and the inner operation initialized before the data is
            // pushed into it.
            if (this.currentData != null && this.currentProfileResult != null)
            {
                this.operating = true;
                this.operation.Initialize();
                this.operation.CurrentSectionData = this.currentData.SectionData;
                this.operation.CurrentProfileResult = this.currentProfileResult;
            }
        }

        /// <summary>
        /// プロファイルチャート操作を終了します。
        /// </summary>
        private void EndOperation()
        {
            // The flag drops first, so the property setters stop forwarding to the inner operation
            // once it is uninitialized.
            this.operating = false;
            this.operation.Uninitialize();
        }

        /// <summary>
        /// イベント。キーが放された時に行われる処理。
        /// </summary>
        /// <param name="sender">イベントの発生源。</param>
        /// <param name="e">イベント引数。</param>
        private void chart_KeyUp(object sender, KeyEventArgs e)
        {
            if (operating)
            {
                // Tests the Shift bit rather than equality, so releasing another key while Shift
                // is still held keeps the mode on.
                if ((e.Modifiers & Keys.Shift) == 0)
                {
                    // 修飾子キーがシフトでなくなっている場合は終了する。
                    // e.KeyCodeでキーの情報が取れてしまう場合があるので
                    // 修飾子キーが外れた事を検知し終了する
                    EndOperation();
                }
            }
        }

        /// <summary>
        /// イベント。キーが押された時に行われる処理。
        /// </summary>
        /// <param name="sender">イベントの発生源。</param>
        /// <param name="e">イベント引数。</param>
        private void chart_KeyDown(object sender, KeyEventArgs e)
        {
            if (!operating)
            {
                // Starts only while the pointer is inside the chart and Shift is the sole
                // modifier; BeginOperation still requires both the section and the result.
                if (this.mouseEnter)
                {
                    if (e.Modifiers == Keys.Shift)
                    {
                        // 同時に修飾子キーが押されていれば開始する。
                        BeginOperation();
                    }
                }
            }
        }
    }
}
