/*
 * Drives a freehand polygon ROI on a 2D viewer from mouse events. A left press on empty space
 * starts an open polygon, each move to a new image pixel appends a vertex, and the left release
 * closes it, or discards it when its bounding box has no width or height. A left press inside an
 * existing polygon starts a drag that MouseMoveOnModel and MouseUpOnModel apply through MoveRoi; a
 * left press outside it clears the ROI. The oprating field carries the state from press through
 * moves to release, and a right press during creation cancels the polygon and suppresses the next
 * context menu. While a mouse operation edits vertices, the ROI's own Changed handler is detached
 * and RoiChanged is raised by the mouse handler instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    /// <summary>
    /// フリーROI操作クラス
    /// </summary>
    public class D2FreeRoiOperation : ID2RoiOperation<D2FreeRoi>
    {
        private const int NearRoi = 5;

        /// <summary>
        /// Viewer that supplies coordinate conversion, clipping state, image size and the parent
        /// form's context menu, and whose cursor this operation sets.
        /// </summary>
        private D2ViewerControl viewControl;
        /// <summary>
        /// Drawable wrapper created in the constructor; its FreeRoi holds the vertices that every
        /// method here edits, and Drawer exposes it for painting.
        /// </summary>
        private D2FreeRoi model;

        /// <summary>
        /// Last image point handled: the most recent vertex while creating, or the anchor from
        /// which MoveRoi measures the drag delta while moving.
        /// </summary>
        private Point lastPos;

        /// <summary>
        /// Current mouse operation: set on a left press, read by moves and the release, and reset
        /// to None at the end of every left release that had an operation.
        /// </summary>
        private OperationTypes oprating;

        /// <summary>
        /// Cleared on each press and set by the first real step of a drag; once set, later move
        /// events call MoveRoi even when the pointer has not changed pixel.
        /// </summary>
        private bool startEdit;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="viewControl">イベント登録先のコントロール</param>
        public D2FreeRoiOperation(D2ViewerControl viewControl)
        {
            this.viewControl = viewControl;
            this.model = new D2FreeRoi();
            this.model.Roi = new FreeRoi();
            // Forwards ROI changes made outside mouse operations as RoiChanged; the mouse handlers
            // detach it while they edit, and Dispose removes it.
            this.model.Roi.Changed += new EventHandler(Roi_Changed);
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // A new delegate for the same method and instance compares equal, so this removes the
            // handler attached in the constructor.
            this.model.Roi.Changed -= new EventHandler(Roi_Changed);
            this.model.Dispose();
            this.model = null;
        }

        /// <summary>
        /// 値が変更された場合に発生するイベント
        /// </summary>
        public event EventHandler RoiChanged;

        /// <summary>
        /// 描画する情報
        /// </summary>
        public D2FreeRoi Drawer
        {
            get { return this.model; }
        }

        /// <summary>
        /// 描画する情報
        /// </summary>
        IRoiDrawing ID2RoiOperation.Drawer
        {
            get { return Drawer; }
        }

        /// <summary>
        /// 操作中か？
        /// </summary>
        public D2RoiOperationType Operating
        {
            get
            {
                // None and New map directly; Move, the only remaining state, is reported as Edit.
                switch (this.oprating)
                {
                    case OperationTypes.None: return D2RoiOperationType.None;
                    case OperationTypes.New: return D2RoiOperationType.New;
                    default: return D2RoiOperationType.Edit;
                }
            }
        }

        /// <summary>
        /// ROIを有効範囲内に制限するか？
        /// </summary>
        public Boolean RoiOnValidBounds
        {
            // When true, new vertices outside GetValidBounds are skipped and a dragged ROI is kept
            // within that area.
            get;
            set;
        }

        #region ID2RoiOperation メンバ

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // 操作なしに
            this.oprating = OperationTypes.None;

            // ROIのクリア
            this.model.Roi.ClearVertexes();

            // Resets the cursor in case the move cursor was showing over the old polygon.
            this.viewControl.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void Uninitialize()
        {
            // Removes the one-shot context menu canceller in case a right-click cancel armed it
            // and no menu has opened since.
            if (this.viewControl.ParentForm.ContextMenuStrip != null)
            {
                this.viewControl.ParentForm.ContextMenuStrip.Opening -= viewControlContextMenu_Opening;
            }
        }

        /// <summary>
        /// ROIを設定
        /// </summary>
        /// <param name="roi"></param>
        public void SetRoiValue(IRoi roi)
        {
            // A null ROI resets to an empty polygon; otherwise the given ROI's data is copied into
            // the existing model, and a failed copy also falls back to an empty polygon.
            if (roi  == null)
            {
                //ノーマルな方法で作成
                this.Initialize();
            }
            else
            {
                //指定ROIをコピー
                try
                {
                    // Copying into the existing FreeRoi keeps the same object, so the Changed
                    // subscription made in the constructor stays attached.
                    this.model.Roi.Copy(roi);
                }
                catch
                {
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// マウスの位置で操作対象か？
        /// </summary>
        /// <param name="roi"></param>
        /// <returns></returns>
        public Boolean IsOperationTarget(Point mousePoint, IRoi roi)
        {
            // Only FreeRoi instances can be hit-tested here; any other ROI kind is never a target.
            FreeRoi freeRoi = roi as FreeRoi;
            if (freeRoi  == null)
                return false;

            // Hit-testing works in image coordinates, so the screen point is converted first.
            Point p = this.viewControl.ScreenToModel(mousePoint);
            OperationTypes operation = this.OperationOnMouse(p.X, p.Y, freeRoi);
            return operation != OperationTypes.None;
        }

        /// <summary>
        /// マウスの位置で操作対象か？
        /// </summary>
        /// <param name="roi"></param>
        /// <returns></returns>
        public Boolean SetMouseCursor(Point mousePoint, IRoi roi)
        {
            FreeRoi freeRoi = roi as FreeRoi;
            // With no vertices there is nothing to hit, so the cursor is left untouched and false
            // tells the caller to handle it.
            if (freeRoi != null && freeRoi.VertexCount > 0)
            {
                //対象
                Point p = this.viewControl.ScreenToModel(mousePoint);
                OperationTypes operation = this.OperationOnMouse(p.X, p.Y, freeRoi);
                if (operation != OperationTypes.None)
                {
                    // Only a hit changes the cursor; on a miss the current cursor is kept.
                    this.SetMouseCursor(operation);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region ID2ViewerControlOperation メンバ

        /// <summary>
        /// イメージ上でマウスボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // マウスの左が押された場合
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // 操作中はROI情報変化を送らない
                this.model.Roi.Changed -= new EventHandler(Roi_Changed);

                // The finally block reattaches the Changed handler even when a step throws or
                // returns early, so later non-mouse changes are still forwarded.
                try
                {
                    // ROIが存在するか？
                    if (this.model.Roi.VertexCount > 0)
                    {
                        // A press inside the polygon gives Move; anywhere else gives None and the
                        // ROI is cleared below, so clicking outside discards the old polygon and a
                        // new one needs another press.
                        this.oprating = this.OperationOnMouse(e.ImageX, e.ImageY, this.model.Roi);
                        if (this.oprating == OperationTypes.Move)
                        {
                            //移動開始

                            if (this.RoiOnValidBounds)
                            {
                                // With bounds enforced, an ROI whose outer rectangle is wider or
                                // taller than the valid area can never fit, so it is dropped
                                // instead of being dragged.
                                Rectangle validBounds = this.GetValidBounds();
                                Rectangle rectangle = this.model.Roi.OuterRectangle;
                                if (rectangle.Width > validBounds.Width
                                    || rectangle.Height > validBounds.Height)
                                {
                                    this.oprating = OperationTypes.None;
                                    this.Initialize();
                                }
                                else
                                {
                                    // An ROI lying partly outside the valid area is first shifted
                                    // back inside so the drag starts from a position MoveRoi
                                    // accepts; for example valid Left 0 and ROI Left -5 give x =
                                    // 5, moving the ROI 5 pixels right.
                                    if (!validBounds.Contains(rectangle))
                                    {
                                        Int32 x = 0;
                                        if (rectangle.Left < validBounds.Left)
                                        {
                                            x = validBounds.Left - rectangle.Left;
                                        }
                                        else if (rectangle.Right > validBounds.Right)
                                        {
                                            x = validBounds.Right - rectangle.Right;
                                        }
                                        Int32 y = 0;
                                        if (rectangle.Top < validBounds.Top)
                                        {
                                            y = validBounds.Top - rectangle.Top;
                                        }
                                        else if (rectangle.Bottom > validBounds.Bottom)
                                        {
                                            y = validBounds.Bottom - rectangle.Bottom;
                                        }
                                        this.model.Roi.Offset(x, y);
                                    }
                                    // Anchor for the drag delta that MoveRoi computes on the next
                                    // move.
                                    this.lastPos = new Point(e.ImageX, e.ImageY);
                                }
                            }
                            else
                            {
                                this.lastPos = new Point(e.ImageX, e.ImageY);
                            }
                        }
                        else
                        {
                            this.Initialize();
                        }
                    }
                    else
                    {
                        // A starting point outside the valid area begins nothing; the return skips
                        // RoiChanged, while finally still reattaches the handler.
                        if (this.RoiOnValidBounds)
                        {
                            Rectangle validBounds = GetValidBounds();
                            if (e.ImageX < validBounds.Left || e.ImageX > validBounds.Right ||
                                e.ImageY < validBounds.Top || e.ImageY > validBounds.Bottom)
                            {
                                this.viewControl.Cursor = Cursors.Default;
                                return;
                            }
                        }

                        // 新規ROI作成開始
                        this.oprating = OperationTypes.New;
                        this.lastPos = new Point(e.ImageX, e.ImageY);
                        // The polygon stays open while vertices are added during moves and is
                        // closed on the left release.
                        this.model.Roi.Closed = false;
                        this.model.Roi.AddVertex(this.lastPos);

                        this.viewControl.Cursor = Cursors.Default;
                    }

                    // Reset on every press so the first move of a new drag only acts once the
                    // pointer actually leaves the press pixel.
                    this.startEdit = false;

                    // 何か操作した場合は発行
                    if (this.RoiChanged != null)
                    {
                        // Raised once for the whole press, because the Changed handler is detached
                        // during these edits.
                        this.RoiChanged(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    this.model.Roi.Changed += new EventHandler(Roi_Changed);
                }
            }
            // マウスの右が押された場合，新規作成終了
            else if (this.oprating == OperationTypes.New)
            {
                // 操作中はROI情報変化を送らない
                this.model.Roi.Changed -= new EventHandler(Roi_Changed);

                try
                {
                    // ROIの削除
                    this.Initialize();

                    //コンテキストメニューのキャンセルを指定
                    this.startEdit = false;
                    // A right press while creating throws the polygon away; the context menu that
                    // the same right click would open is suppressed by a one-shot handler.
                    this.CancelContextMenu();

                    // ROI更新通知
                    if (this.RoiChanged != null)
                    {
                        this.RoiChanged(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    this.model.Roi.Changed += new EventHandler(Roi_Changed);
                }
            }
            else
            {
                // Other buttons when not creating only restore the default cursor.
                this.viewControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// イメージ上でマウスボタンが離された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            // A release with no operation in progress, or of any button but left, does nothing and
            // raises no event.
            if (this.oprating == OperationTypes.None || e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            this.model.Roi.Changed -= new EventHandler(Roi_Changed);
            // The finally below ends the operation and reattaches the handler even if a step
            // throws, so the next move event goes back to cursor tracking.
            try
            {
                switch (this.oprating)
                {
                    case OperationTypes.New:
                        // マウスが大きく移動している場合は新規で頂点を追加
                        if (this.lastPos.X != e.ImageX || this.lastPos.Y != e.ImageY)
                        {
                            // The release point becomes the last vertex only if it differs from
                            // the previous vertex and, with bounds enforced, lies inside the valid
                            // area.
                            Boolean isValid = true;
                            if (this.RoiOnValidBounds)
                            {
                                Rectangle validBounds = GetValidBounds();
                                if (e.ImageX < validBounds.Left || e.ImageX > validBounds.Right ||
                                    e.ImageY < validBounds.Top || e.ImageY > validBounds.Bottom)
                                {
                                    isValid = false;
                                }
                            }

                            if (isValid)
                            {
                                this.lastPos.X = e.ImageX;
                                this.lastPos.Y = e.ImageY;
                                this.model.Roi.AddVertex(this.lastPos);
                            }
                        }

                        // ROIが有効な値か、UPの位置により判断
                        Rectangle rectangle = this.model.Roi.OuterRectangle;
                        // A polygon whose bounding box has no area, such as a single click without
                        // movement or points all on one row or column, is discarded rather than
                        // closed.
                        if (rectangle.Width <= 0 || rectangle.Height <= 0)
                        {
                            // 無効な場合はキャンセル
                            this.model.Roi.ClearVertexes();
                        }
                        else
                        {
                            // ROIを閉じる
                            this.model.Roi.Closed = true;
                        }
                        break;
                    // The release point applies the final step of the drag from lastPos.
                    case OperationTypes.Move:
                        // ROIを移動
                        this.MoveRoi(e.ImageX, e.ImageY);
                        break;
                }
            }
            finally
            {
                // 操作終了
                this.oprating = OperationTypes.None;

                this.model.Roi.Changed += new EventHandler(Roi_Changed);
            }

            // ROI更新通知
            if (this.RoiChanged != null)
            {
                // One notification covers the whole release, whether the polygon was closed,
                // discarded or moved.
                this.RoiChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// イメージ上でマウスが動いた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            // Idle moves only update the cursor, creation moves append vertices, and drag moves
            // shift the ROI.
            switch (oprating)
            {
                case OperationTypes.None:
                    // ROI有無以外、いつでもマウスカーソルを対象にあわせて変更
                    if (this.model.Roi.VertexCount >= 0)
                    {
                        // マウスの操作
                        this.SetMouseCursor(OperationOnMouse(e.ImageX, e.ImageY, this.model.Roi));
                    }
                    break;
                case OperationTypes.New:
                    // Points outside the valid area are skipped, not clamped, so the next inside
                    // point is joined directly to the last vertex that was added.
                    if (this.RoiOnValidBounds)
                    {
                        Rectangle validBounds = GetValidBounds();
                        if (e.ImageX < validBounds.Left || e.ImageX > validBounds.Right ||
                            e.ImageY < validBounds.Top || e.ImageY > validBounds.Bottom)
                        {
                            this.viewControl.Cursor = Cursors.Default;
                            return;
                        }
                    }

                    // 作成しているポリゴンを移動した距離だけ拡張
                    if (this.lastPos.X != e.ImageX || this.lastPos.Y != e.ImageY)
                    {
                        // Every distinct pixel reported by a move event becomes a vertex, so the
                        // vertex count grows with the number of move events along the path.
                        this.lastPos.X = e.ImageX;
                        this.lastPos.Y = e.ImageY;
                        this.model.Roi.AddVertex(this.lastPos);
                    }
                    break;
                case OperationTypes.Move:
                    // 移動した場合
                    if (this.startEdit || e.ImageX != this.lastPos.X || e.ImageY != this.lastPos.Y)
                    {
                        // MoveRoi measures from lastPos, so lastPos is updated only after the move
                        // has been applied.
                        this.MoveRoi(e.ImageX, e.ImageY);
                        this.lastPos.X = e.ImageX;
                        this.lastPos.Y = e.ImageY;
                        this.startEdit = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// イメージ上でマウスホイールを動かした
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            //何もしない
        }

        /// <summary>
        /// マウスがイメージに入った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            //何もしない
        }

        /// <summary>
        /// マウスがイメージから出た
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            //何もしない
        }
        #endregion

        private Rectangle GetValidBounds()
        {
            // With clipping on, the valid area is the view bounds; otherwise it is the image with
            // width and height one less than its size, e.g. 640x480 gives Rectangle(0, 0, 639,
            // 479), whose Right 639 and Bottom 479 are the last pixel indices.
            if (this.viewControl.Clipping)
            {
                //クリップ有りの場合はクリップ範囲内のみ
                return this.viewControl.D3ViewerData.ApplicationData.ViewBounds;
            }
            else
            {
                //クリップ無しの場合はビットマップ範囲内のみ
                D3ViewerModelData modelData = this.viewControl.D3ViewerData.ModelData;
                return new Rectangle(0, 0, modelData.ImageWidth - 1, modelData.ImageHeight - 1);
            }
        }

        /// <summary>
        /// ROIを移動
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void MoveRoi(Int32 x, Int32 y)
        {
            // Shifts the ROI by the pointer delta from lastPos, clamping the moved outer rectangle
            // per axis: one that fits is pushed back inside the valid area, while one that is
            // wider or taller is centred on it and then kept within the image.
            D3ViewerModelData modelData = this.viewControl.D3ViewerData.ModelData;
            Rectangle validBounds = this.GetValidBounds();
            Rectangle rectangle = this.model.Roi.OuterRectangle;
            Int32 moveX = x - lastPos.X;
            Int32 moveY = y - lastPos.Y;
            Rectangle moveRect = rectangle;
            moveRect.Offset(moveX, moveY);
            if (moveRect.Width > validBounds.Width)
            {
                //幅を合わせる
                Int32 center = validBounds.Left + (validBounds.Width / 2);
                // Example: valid Left 100 and Width 200 give centre 200, so an ROI 300 wide gets X
                // = 200 - 150 = 50.
                moveRect.X = center - (moveRect.Width / 2);
                // Centring can push the rectangle past the image edge, so it is snapped to 0 or to
                // the last position that ends before ImageWidth.
                if (moveRect.Left < 0)
                    moveRect.X = 0;
                else if (moveRect.Right >= modelData.ImageWidth)
                    moveRect.X = modelData.ImageWidth - moveRect.Width - 1;
            }
            else if (moveRect.Left < validBounds.Left)
            {
                moveRect.X = validBounds.Left;
            }
            else if (moveRect.Right > validBounds.Right)
            {
                // Example: valid Right 639 and an ROI width of 100 give X = 539, so the ROI ends
                // on the right edge.
                moveRect.X = validBounds.Right - moveRect.Width;
            }
            if (moveRect.Height > validBounds.Height)
            {
                //高さを合わせる
                Int32 center = validBounds.Top + (validBounds.Height / 2);
                moveRect.Y = center - (moveRect.Height / 2);
                if (moveRect.Top < 0)
                    moveRect.Y = 0;
                else if (moveRect.Bottom >= modelData.ImageHeight)
                    moveRect.Y = modelData.ImageHeight - moveRect.Height - 1;
            }
            else if (moveRect.Top < validBounds.Top)
            {
                moveRect.Y = validBounds.Top;
            }
            else if (moveRect.Bottom > validBounds.Bottom)
            {
                moveRect.Y = validBounds.Bottom - moveRect.Height;
            }
            // The offset actually applied is the clamped position minus the original one, so a
            // drag past the edge moves the ROI only as far as it fits.
            moveX = moveRect.Left - rectangle.Left;
            moveY = moveRect.Top - rectangle.Top;

            this.model.Roi.Offset(moveX, moveY);
        }

        /// <summary>
        /// マウスカーソルを変更
        /// </summary>
        /// <param name="operation"></param>
        private void SetMouseCursor(OperationTypes operation)
        {
            if (operation == OperationTypes.Move)
            {
                // SizeAll marks a position where a left press would start a drag.
                this.viewControl.Cursor = Cursors.SizeAll;
            }
            else
            {
                this.viewControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// マウスの操作を取得
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="roi"></param>
        /// <returns></returns>
        private OperationTypes OperationOnMouse(Int32 x, Int32 y, FreeRoi roi)
        {
            if (roi.VertexCount > 0)
            {
                using (GraphicsPath gp = new GraphicsPath())
                {
                    // The filled polygon is hit-tested, so any interior point selects Move; with
                    // GraphicsPath's default alternate fill mode, areas a self-crossing outline
                    // encloses twice test as outside.
                    gp.AddPolygon(roi.Vertexes);
                    if (gp.IsVisible(x, y))
                    {
                        return OperationTypes.Move;
                    }
                }
            }
            return OperationTypes.None;
        }

        /// <summary>
        /// ROIが変化した
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Roi_Changed(object sender, EventArgs e)
        {
            // ROIが変化したらイベント拡張
            if (this.RoiChanged != null)
                this.RoiChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// コンテキストメニューをキャンセルするようにします
        /// </summary>
        private void CancelContextMenu()
        {
            if (this.viewControl.ParentForm.ContextMenuStrip != null)
            {
                // The handler removes itself on the next Opening, so it cancels exactly one
                // context menu.
                this.viewControl.ParentForm.ContextMenuStrip.Opening += viewControlContextMenu_Opening;
            }
        }

        /// <summary>
        /// 画面のコンテキストメニューが表示される時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void viewControlContextMenu_Opening(object sender, CancelEventArgs e)
        {
            ((ContextMenuStrip)sender).Opening -= viewControlContextMenu_Opening;
            // The handler has already removed itself, so only this opening is cancelled and later
            // menus open normally.
            e.Cancel = true;
        }

        /// <summary>
        /// 動作状態
        /// </summary>
        [Flags]
        private enum OperationTypes
        {
            None = 0,
            New = 1,
            Move = 2,
        }
    }
}
