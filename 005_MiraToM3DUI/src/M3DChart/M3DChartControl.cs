/*
 * A TeeChart TChart subclass that overlays movable colored lines and cursors, tracks zoom and
 * right-button scroll drags, draws a focus frame, and batches repaints. Lines and cursors added to
 * ColorLines and ChartCursors are bound to this chart by the collection handlers set up in the
 * constructor, and their change events invalidate only the old and new regions. Mouse input
 * reaches the cursors and lines before the base chart's zoom and scroll. After each chart paint,
 * DrawColorLine and the frame are drawn on top. BeginUpdate, EndUpdate, RedrawLock and BeginRedraw
 * share Updating and beginRedraw, so that a repaint requested during an update is deferred and
 * posted once the update ends.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MiraTo.M3DUI.M3DChart
{
    /// <summary>
    /// M3D用Chartコントロールクラス
    /// </summary>
    public class M3DChartControl : Steema.TeeChart.TChart
    {
        # region 変数郡
        /// <summary>
        /// コントロールのフォーカスを表す線の太さ
        /// </summary>
        private const int HighlightLineWidth = 2;

        /// <summary>
        /// キー押下
        /// </summary>
        private const uint WM_KEYDOWN = 0x0100;

        /// <summary>
        /// コントロールが管理する線情報
        /// </summary>
        private readonly M3DChartColorLineCollection lines;

        /// <summary>
        /// コントロールが管理するカーソル情報
        /// </summary>
        private readonly M3DChartCursorCollection cursors;

        /// <summary>
        /// ズーム中かを示す値
        /// </summary>
        private bool zoom;

        /// <summary>
        /// スクロール中かを示す値
        /// </summary>
        private bool scroll;

        /// <summary>
        /// コントロールのフォーカスを示す枠を描くかを示す値
        /// </summary>
        private bool drawFocusFrame;

        /// <summary>
        /// マウスがコントロール上に存在するかを示す値
        /// </summary>
        private bool mouseOn;

        /// <summary>
        /// 描画を開始しているかを示す値
        /// </summary>
        private bool beginRedraw;

        /// <summary>
        /// 再描画禁止操作管理クラス
        /// </summary>
        private RedrawLock redrawLock;

        /// <summary>
        ///  通常時のカーソルオブジェクト
        /// </summary>
        private System.Windows.Forms.Cursor mouseCursor = Cursors.Default;
        #endregion

        /// <summary>
        /// クラスを初期化する
        /// </summary>
        public M3DChartControl()
        {
            this.lines = new M3DChartColorLineCollection();
            // The collection raises ItemAdded with the item itself as sender. Binding it here
            // gives the item this chart and routes its value and drag events to the handlers
            // below; ItemRemoved undoes both.
            this.lines.ItemAdded += (sender, e) =>
            {
                var item = (M3DChartColorLine)sender;
                item.SetChart(this);
                item.LineValueChanged += this.line_ValueChanged;
                item.BeginDragLine += this.line_BeginDragLine;
            };
            this.lines.ItemRemoved += (sender, e) =>
            {
                var item = (M3DChartColorLine)sender;
                item.SetChart(null);
                item.LineValueChanged -= this.line_ValueChanged;
                item.BeginDragLine -= this.line_BeginDragLine;
            };
            this.cursors = new M3DChartCursorCollection();
            this.cursors.ItemAdded += (sender, e) =>
            {
                var cursor = (M3DChartCursor)sender;
                cursor.SetChart(this);
                cursor.PositionChanged += this.cursor_PositionChanged;
            };
            this.cursors.ItemRemoved += (sender, e) =>
            {
                var item = (M3DChartCursor)sender;
                item.SetChart(null);
                item.PositionChanged -= this.cursor_PositionChanged;
            };
            // The overlay, the focus frame and M3DChartAfterDraw are all driven from the chart's
            // AfterDraw event.
            this.AfterDraw += this.M3DChartControl_AfterDraw;

            // グリッドはデフォルトの表示にします。
            // 座標軸に対して一つのデータしかないと、おしりにグリッドが表示されるの回避
            this.Axes.Bottom.Grid.DrawEvery = 1;
            this.Axes.Left.Grid.DrawEvery = 1;
        }

        /// <summary>
        /// もろもろ描画させる
        /// </summary>
        public event Steema.TeeChart.PaintChartEventHandler M3DChartAfterDraw;

        #region 独自拡張機能郡

        /// <summary>
        /// コントロールのフォーカスを示す枠を描くかを示す値を取得、または設定する取得、または設定する
        /// </summary>
        public bool DrawFocusFrame
        {
            get
            {
                return this.drawFocusFrame;
            }

            set
            {
                this.drawFocusFrame = value;
            }
        }

        /// <summary>
        /// ドラッグ中かを示す値を取得する
        /// </summary>
        public bool IsDrag
        {
            get
            {
                // While this is true, OnMouseMove does not pass moves to the lines, so a zoom or
                // scroll drag cannot start dragging a line.
                return this.zoom || this.scroll;
            }
        }

        /// <summary>
        /// コントロールが管理する線情報を取得する
        /// </summary>
        public M3DChartColorLineCollection ColorLines
        {
            get
            {
                return this.lines;
            }
        }

        /// <summary>
        /// カーソル情報を取得する
        /// </summary>
        public M3DChartCursorCollection ChartCursors
        {
            get
            {
                return this.cursors;
            }
        }
        #endregion


        /// <summary>
        /// チャートのカーソルオブジェクト
        /// グローブ形のカーソルオブジェクトは、スクロール中に有効にするため
        /// </summary>
        public override System.Windows.Forms.Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
                // The value is recorded so that it can be restored after a scroll. Scrolling sets
                // the grip cursor through base.Cursor directly, which leaves mouseCursor
                // untouched.
                this.mouseCursor = value;
            }
        }

        /// <summary>
        /// 更新中か否かを示す値を取得する
        /// </summary>
        public bool Updating { get; private set; }

        #region 描画関係処理
        /// <summary>
        /// チャートの描画
        /// </summary>
        public void DrawChartImage(Graphics g)
        {
            // Renders the chart into the supplied Graphics and then paints the line and cursor
            // overlay on it.
            this.Draw(g);

            this.DrawColorLine(g);
        }
        #endregion

        #region 停止 & 復帰処理
        /// <summary>
        /// 再描画を止める
        /// </summary>
        /// <returns>再描画禁止操作管理クラスのインスタンス</returns>
        public IDisposable BeginUpdate()
        {
            // A nested call returns a lock with no control, and disposing that lock does nothing.
            // Only the outermost lock ends the update: in using(a = BeginUpdate()) { using(b =
            // BeginUpdate()) {} }, only disposing a calls EndUpdate.
            if (this.Updating)
            {
                return new RedrawLock();
            }

            this.Updating = true;
            this.redrawLock = new RedrawLock(this);
            return this.redrawLock;
        }

        /// <summary>
        /// 再描画を再開する
        /// </summary>
        public void EndUpdate()
        {
            // This overload ends the update whatever lock is outstanding; disposing that lock
            // later finds redrawLock null and returns without effect.
            this.redrawLock = null;
            Updating = false;
            // A repaint is posted only if BeginRedraw was called while the update was in progress.
            if (this.beginRedraw)
            {
                // BeginInvoke queues the invalidate and update on the control's UI thread after
                // the current message, and it needs the window handle to exist. beginRedraw is
                // cleared only after the paint.
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    this.Invalidate();
                    this.Update();
                    this.beginRedraw = false;
                });
            }
        }

        /// <summary>
        /// 再描画を再開する
        /// </summary>
        /// <param name="_redrawLock">再描画禁止操作管理クラスのインスタンス</param>
        public void EndUpdate(IDisposable _redrawLock)
        {
            // Stale locks and locks that have already been released are ignored here, so disposing
            // a lock twice is harmless.
            if (!object.ReferenceEquals(this.redrawLock, _redrawLock))
            {
                return;
            }
            this.redrawLock = null;
            Updating = false;
            if (this.beginRedraw)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    this.Invalidate();
                    this.Update();
                    this.beginRedraw = false;
                });
            }
        }

        /// <summary>
        /// 再描画を要求する
        /// </summary>
        public void BeginRedraw()
        {
            // Requests are merged: while a repaint is pending, further calls return at once.
            // During an update only the flag is set, and EndUpdate posts the paint later.
            if (this.beginRedraw)
            {
                return;
            }

            this.beginRedraw = true;

            if (this.Updating)
            {
                return;
            }

            this.BeginInvoke((MethodInvoker)delegate ()
            {
                this.Invalidate();
                this.Update();
                this.beginRedraw = false;
            });
        }
        #endregion

        #region 状態変化
        /// <summary>
        /// 状態がフォーカス時の処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Entering or leaving focus repaints only the border strips, where the focus frame is
            // drawn.
            this.InvalidateHightlightLine();
        }

        /// <summary>
        /// 状態がフォーカス除外時の処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            this.InvalidateHightlightLine();
        }

        /// <summary>
        /// マウスがチャート上に移動したとき
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            foreach (var cursor in this.cursors)
            {
                // Every cursor receives every move, together with the plot rectangle, before any
                // other handling.
                cursor.MouseMove(e, this.GetChartBounds());
            }

            if (!this.IsDrag)
            {
                foreach (var line in this.lines)
                {
                    // The first line that reports handling the move ends processing, so neither
                    // the scroll check nor TeeChart's own OnMouseMove sees the event.
                    if (line.MouseMove(e))
                    {
                        return;
                    }
                }
            }

            if (this.scroll)
            {
                // A scroll drag ends as soon as the pointer leaves the plot rectangle, and the
                // normal cursor is restored.
                if (!this.GetChartBounds().Contains(e.Location))
                {
                    this.scroll = false;
                    this.Cursor = this.mouseCursor;
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// マウス押下時の処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // マウスでクリックしてフォーカスを当てる
            if (!this.Focused)
            {
                // Clicking gives the chart focus, so that arrow keys reach it and the focus frame
                // appears.
                this.Focus();
            }

            // カラー線、カーソルファーストの処理
            foreach (var line in this.lines)
            {
                // When a line handles the press, base.OnMouseDown is skipped, so TeeChart starts
                // no zoom or scroll.
                if (line.MouseDown(e))
                {
                    return;
                }
            }

            // ズームの開始
            if (this.Zoom.MouseButton == e.Button)
            {
                this.zoom = true;
                this.scroll = false;
            }
            // スクロールの開始
            else if (e.Button == MouseButtons.Right)
            {
                // The right button starts a scroll only when it is not the zoom button; if the
                // zoom button is the right button, zoom wins. base.Cursor is set directly so that
                // mouseCursor keeps the normal cursor.
                base.Cursor = CustomCursors.M3DCursors.GloveGrip;
                this.scroll = true;
                this.zoom = false;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// マウス押し続け終了時の処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The base handler runs first. The release then ends a scroll or a zoom; only a
            // release that ends neither is offered to the lines, stopping at the first line that
            // handles it.
            base.OnMouseUp(e);

            // スクロールの場合
            if (this.scroll && e.Button == MouseButtons.Right)
            {
                this.Cursor = this.mouseCursor;
                this.scroll = false;
            }
            // ズームの終了
            else if (this.zoom && this.Zoom.MouseButton == e.Button)
            {
                this.zoom = false;
            }
            else
            {
                // カラー線、カーソルファーストの処理
                foreach (var line in this.lines)
                {
                    if (line.MouseUp(e))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// マウスがチャート外に出たときの処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // mouseOn decides whether the frame is drawn and in which color, so it must be cleared
            // before the border is invalidated below.
            this.mouseOn = false;

            // canvasの表示が元に戻す。
            foreach (var cursor in this.cursors)
            {
                // Each cursor is told the pointer has left, so that it can drop its hover display.
                cursor.MouseLeave();
            }

            if (this.scroll)
            {
                this.scroll = false;
                this.Cursor = this.mouseCursor;
            }

            base.OnMouseLeave(e);

            this.InvalidateHightlightLine();
        }

        /// <summary>
        /// マウスが範囲内に入ったときの処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(EventArgs e)
        {
            this.mouseOn = true;

            base.OnMouseEnter(e);

            this.InvalidateHightlightLine();
        }

        /// <summary>
        /// キー情報取得時の先行処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    // Marking the arrow keys as input keys keeps WinForms from using them to move
                    // focus, so they reach the chart's key events; base.OnPreviewKeyDown is
                    // skipped for them.
                    e.IsInputKey = true;
                    return;
            }

            base.OnPreviewKeyDown(e);
        }
        #endregion

        /// <summary>
        /// チャートのフォーカスを表す線を無効にする
        /// </summary>
        private void InvalidateHightlightLine()
        {
            // Only four edge strips, each HighlightLineWidth wide, are invalidated instead of the
            // whole chart. For a 300x200 control they are (0,0,300,2), (0,0,2,200), (298,0,2,200)
            // and (0,198,300,2).
            this.Invalidate(new Rectangle(0, 0, this.Width, HighlightLineWidth));
            this.Invalidate(new Rectangle(0, 0, HighlightLineWidth, this.Height));
            this.Invalidate(new Rectangle(this.Width - HighlightLineWidth, 0, HighlightLineWidth, this.Height));
            this.Invalidate(new Rectangle(0, this.Height - HighlightLineWidth, this.Width, HighlightLineWidth));
        }

        /// <summary>
        /// チャートの描画オブジェクトの取得
        /// </summary>
        /// <param name="g">チャートの描画に必要なグラフィックス</param>
        private void DrawColorLine(Graphics g)
        {
            var bounds = this.GetChartBounds();

            // The line being dragged, if any, is painted last so that it lies above everything
            // else. While a line is dragged, the cursors are not drawn at all.
            M3DChartColorLine dragLine = null;

            // ドラッグ中の色線を探します。
            foreach (var line in this.lines)
            {
                if (line.IsDrag)
                {
                    dragLine = line;
                    break;
                }
            }

            if (dragLine == null)
            {
                // 手前のカーソルから全カーソルを照合し、
                // draw処理を行うかを判別しながら、Draw処理を行います。
                for (int i = this.cursors.Count - 1; i >= 0; --i)
                {
                    // Going from the last index to the first paints index 0 last, so that the
                    // front of each collection ends up topmost.
                    this.cursors[i].Draw(g, bounds);
                }
            }

            // 後方から、カーソルに隠れなかった色線を描く
            // check処理を行う。二回描くのではなく、上手く判別した結果で、一回だけ描く
            for (int i = this.lines.Count - 1; i >= 0; --i)
            {
                // line_BeginDragLine moves a dragged line to index 0, so after a drag ends that
                // line stays on top.
                var line = this.lines[i];
                if (line != dragLine)
                {
                    // 二回描きにならないように。
                    line.Draw(g, bounds);
                }
            }

            // 最後に、ドラック処理の色線を描く
            if (dragLine != null)
            {
                dragLine.Draw(g, bounds);
            }
        }

        /// <summary>
        /// 全部描画した後の描画処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="g"></param>
        private void M3DChartControl_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            // Subscribers draw first, so the colored lines, the cursors and the focus frame are
            // painted over whatever they draw.
            if (this.M3DChartAfterDraw != null)
            {
                this.M3DChartAfterDraw(this, g);
            }

            this.DrawColorLine(g.GDIplusCanvas);

            if (this.drawFocusFrame)
            {
                // The frame needs DrawFocusFrame plus focus or hover. While hovering, the HotTrack
                // color is used even when the chart also has focus.
                if (this.Focused || this.mouseOn)
                {
                    // 枠線描画
                    var borderWidth = HighlightLineWidth;
                    var clip = new Rectangle(0, 0, this.Width, this.Height);
                    // SetClip replaces any earlier clip with the whole control rectangle, so the
                    // border can reach the outer edges.
                    g.GDIplusCanvas.SetClip(clip);
                    using (var pen = new Pen(this.mouseOn ? SystemColors.HotTrack : SystemColors.Highlight, borderWidth))
                    {
                        // A pen is centered on the path, so the rectangle is inset by half the pen
                        // width. For a 300x200 control and width 2 it is (1,1,298,198), whose
                        // stroke covers pixels 0 through 299 across.
                        var rect = new Rectangle(borderWidth / 2, borderWidth / 2, this.Width - borderWidth, this.Height - borderWidth);
                        g.GDIplusCanvas.DrawRectangle(pen, rect);
                    }
                }
            }
        }

        /// <summary>
        /// 線の値変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="beforeValue"></param>
        /// <param name="afterValue"></param>
        private void line_ValueChanged(object sender, double beforeValue, double afterValue)
        {
            // Both the old and the new strip must be repainted: the old one erases the line, the
            // new one draws it. When the value did not change, only one is invalidated.
            var line = (M3DChartColorLine)sender;
            var bounds = this.GetChartBounds();
            this.Invalidate(line.GetBounds(bounds, beforeValue));
            if (beforeValue != afterValue)
            {
                this.Invalidate(line.GetBounds(bounds, afterValue));
            }
        }

        /// <summary>
        /// 線情報のドラッグを開始した時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void line_BeginDragLine(object sender, EventArgs e)
        {
            // ドラッグを開始した色線を前面に持ってくる。
            this.lines.Move((M3DChartColorLine)sender, 0);
        }

        /// <summary>
        /// カーソルの位置変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="beforePosition"></param>
        /// <param name="afterPosition"></param>
        private void cursor_PositionChanged(object sender, int beforePosition, int afterPosition)
        {
            var cursor = (M3DChartCursor)sender;
            var bounds = this.GetChartBounds();
            // This follows the same old-and-new invalidation as line_ValueChanged, using cursor
            // positions.
            this.Invalidate(cursor.GetBounds(bounds, beforePosition));
            if (beforePosition != afterPosition)
            {
                this.Invalidate(cursor.GetBounds(bounds, afterPosition));
            }
        }

        /// <summary>
        /// チャートの描画領域のサイズを取得する
        /// </summary>
        /// <returns>チャートの描画領域のサイズ</returns>
        private Rectangle GetChartBounds()
        {
            // Converts the axis minimum and maximum to pixels. Min and Abs keep the rectangle
            // positive when an axis runs backwards: with x1=50, x2=450, y1=300 and y2=20 the
            // result is (50,20,400,280).
            var x1 = this.Axes.Bottom.CalcXPosValue(this.Axes.Bottom.Minimum);
            var x2 = this.Axes.Bottom.CalcXPosValue(this.Axes.Bottom.Maximum);
            var y1 = this.Axes.Left.CalcYPosValue(this.Axes.Left.Minimum);
            var y2 = this.Axes.Left.CalcYPosValue(this.Axes.Left.Maximum);

            return new Rectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x1 - x2), Math.Abs(y1 - y2));
        }

        /// <summary>
        /// 再描画禁止操作管理クラス
        /// </summary>
        private class RedrawLock : IDisposable
        {
            /// <summary>
            /// Null for the lock returned by a nested BeginUpdate, which makes its Dispose do
            /// nothing.
            /// </summary>
            private M3DChartControl control;

            /// <summary>
            /// クラスを初期化する
            /// </summary>
            public RedrawLock()
            {
            }

            /// <summary>
            /// クラスを初期化する
            /// </summary>
            /// <param name="control">M3DChartControl</param>
            public RedrawLock(M3DChartControl control)
            {
                this.control = control;
            }

            /// <summary>
            /// 再描画を再開する
            /// </summary>
            public void Dispose()
            {
                // Disposing calls EndUpdate(this), which acts only if this is still the chart's
                // current lock.
                this.control?.EndUpdate(this);
            }
        }
    }
}
