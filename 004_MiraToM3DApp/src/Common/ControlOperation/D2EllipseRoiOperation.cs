/*
 * Lets the user draw, move and resize one elliptical ROI on a 2D viewer control with the mouse,
 * keeping the result in an owned D2Ellipse model whose outer rectangle is in image coordinates. A
 * new ellipse takes two presses: the first left press starts New mode and mouse moves stretch a
 * preview rectangle from it, and the second press fixes or cancels it. On an existing ellipse, a
 * press on one of four side-midpoint handles starts a resize and a press inside the ellipse starts
 * a move; moves apply the drag and the release finishes it. Hit-testing runs in screen coordinates
 * via ModelToScreen, while edits use the image coordinates carried by the mouse event and are kept
 * inside the bounds from GetValidBounds. Listeners hear of changes through RoiChanged, raised
 * explicitly at the end of handled presses and releases and otherwise forwarded from the ROI's own
 * Changed event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    using MiraTo.D2Model.Drawing;
    using MiraTo.D3Viewer.Core;
    using MiraTo.D3Viewer.Core.D3Model;
    using MiraTo.D2Model.Roi;



    /// <summary>
    /// 2次元楕円ROIの編集操作を定義するクラス
    /// </summary>
    public class D2EllipseRoiOperation : ID2RoiOperation<D2Ellipse>, IDisposable
    {
        /// <summary>
        /// マウスカーソルに対するROIのマージン
        /// </summary>
        private const int NearRoi = 5;

        /// <summary>
        /// 作業対象を示す列挙
        /// </summary>
        [Flags]
        private enum OperationTypes
        {
            /// <summary>
            /// Each value is a separate bit so ResizeRoi can test the sides with bitwise AND,
            /// though OperationOnMouse only ever returns one of them; New marks the click-to-click
            /// creation of an ellipse rather than an edit of an existing one.
            /// </summary>
            None = 0,
            New = 1,
            Move = 2,
            ResizeTop = 4,
            ResizeBottom = 8,
            ResizeLeft = 16,
            ResizeRight = 32,
        }

        /// <summary>
        /// 作業対象のコントロール
        /// </summary>
        private D2ViewerControl viewControl;

        /// <summary>
        /// 楕円ROIモデルの値
        /// </summary>
        private D2Ellipse model;

        /// <summary>
        /// 作業対象を表す値
        /// </summary>
        private OperationTypes oprating;

        /// <summary>
        /// 作業開始時のROI矩形
        /// </summary>
        private Rectangle orgBounds;

        /// <summary>
        /// マウスの現在位置
        /// </summary>
        private Point startPos;

        /// <summary>
        /// 作業の開始の有無
        /// </summary>
        private bool startEdit;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="viewControl">作業対象の2次元ビューコントロール</param>
        public D2EllipseRoiOperation(D2ViewerControl viewControl)
        {
            this.viewControl = viewControl;

            // The operation owns the ellipse model and its ROI; Dispose undoes the subscription
            // below and disposes the model.
            this.model = new D2Ellipse();
            this.model.Roi = new EllipseRoi();
            // Any Changed event the ROI raises is passed on as RoiChanged from this object; the
            // press and release handlers detach it while they run.
            this.model.Roi.Changed += this.Roi_Changed;
        }

        /// <summary>
        /// リソースの開放
        /// </summary>
        public void Dispose()
        {
            // Detaches before disposing so nothing is forwarded from a model being torn down; most
            // members dereference the model, so they must not be used after Dispose.
            this.model.Roi.Changed -= this.Roi_Changed;

            this.model.Dispose();
            this.model = null;
        }

        #region ID2RoiOperationの実装

        /// <summary>
        /// ROI値の変化発生デリゲート
        /// </summary>
        public event EventHandler RoiChanged;

        /// <summary>
        /// ROIモデル
        /// </summary>
        public D2Ellipse Drawer
        {
            get { return this.model; }
        }

        /// <summary>
        /// ROIモデル
        /// </summary>
        IRoiDrawing ID2RoiOperation.Drawer
        {
            // The explicit interface implementation hands out the same model as the typed Drawer
            // property.
            get { return this.model; }
        }

        /// <summary>
        /// モデルの編集作業の表示プロパティ
        /// </summary>
        public D2RoiOperationType Operating
        {
            get
            {
                // Collapses the internal flags into three public states, with every move or resize
                // flag reported as Edit.
                switch (this.oprating)
                {
                    case OperationTypes.None:
                        return D2RoiOperationType.None;
                    case OperationTypes.New:
                        return D2RoiOperationType.New;
                    default:
                        return D2RoiOperationType.Edit;
                }
            }
        }

        /// <summary>
        /// ROIをビューサイズ内に収める制限の有無プロパティ
        /// </summary>
        public bool RoiOnValidBounds { get; set; }

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public void Initialize()
        {
            // Clears the ROI and any operation in progress, so the next left press on the view
            // starts a new ellipse.
            this.oprating = OperationTypes.None;
            this.model.Roi.OuterRectangle = Rectangle.Empty;
            this.viewControl.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 初期化解除メソッド
        /// </summary>
        public void Uninitialize()
        {
            // Removes a context-menu cancel handler that CancelContextMenu may have attached and
            // that no menu opening has consumed yet.
            if (this.viewControl.ParentForm.ContextMenuStrip != null)
            {
                this.viewControl.ParentForm.ContextMenuStrip.Opening -= this.viewControlContextMenu_Opening;
            }
        }

        /// <summary>
        /// モデル値の設定メソッド
        /// </summary>
        /// <param name="roi">ROI値</param>
        public void SetRoiValue(IRoi roi)
        {
            // A null ROI clears the current ellipse instead of copying anything.
            if (roi == null)
            {
                this.Initialize();
                return;
            }
            try
            {
                // Copy runs while the Changed forwarding is attached, so a change it raises
                // reaches RoiChanged; if it throws, Initialize resets the model.
                this.model.Roi.Copy(roi);
            }
            catch
            {
                this.Initialize();
            }
        }

        /// <summary>
        /// 編集対象か否かを判定するメソッド
        /// </summary>
        /// <param name="mousePoint">マウスの現在位置</param>
        /// <param name="roi">判定対象のROI値</param>
        /// <returns>編集対象なら[TRUE]、編集対象外なら[FALSE]</returns>
        public bool IsOperationTarget(Point mousePoint, IRoi roi)
        {
            // Only an EllipseRoi can be a target; any other ROI, or null, gives false.
            EllipseRoi defined = roi as EllipseRoi;
            if (defined == null) { return false; }

            // True when the point, in screen coordinates, hits a resize handle or the inside of
            // the ellipse.
            return (this.OperationOnMouse(mousePoint, defined) != OperationTypes.None);
        }

        /// <summary>
        /// マウス位置に対するカーソル形状設定メソッド
        /// </summary>
        /// <param name="mousePoint">マウスの現在位置</param>
        /// <param name="roi">判定対象のROI値</param>
        /// <returns>編集対象か否か、編集対象なら[TRUE]、編集対象外なら[FALSE]</returns>
        public bool SetMouseCursor(Point mousePoint, IRoi roi)
        {
            // The cursor is changed only on a hit; on a miss, a non-ellipse or an empty ROI it is
            // left as it is and false is returned.
            EllipseRoi defined = roi as EllipseRoi;
            if (defined != null)
            {
                if (defined.OuterRectangle.IsEmpty == false)
                {
                    OperationTypes operation = this.OperationOnMouse(mousePoint, defined);
                    if (operation == OperationTypes.None) { return false; }

                    this.SetMouseCursor(operation);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// モデル上でのマウスDown時操作メソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">マウスデータの引数</param>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // Forwarding is detached for the whole press so the assignments below do not each
            // raise RoiChanged; one RoiChanged is raised explicitly at the end, and the finally
            // block reattaches the handler even on the early return.
            this.model.Roi.Changed -= this.Roi_Changed;
            try
            {
                switch (this.oprating)
                {
                    case OperationTypes.None:
                        // Only a left press starts creating or editing; other buttons just reset
                        // the cursor.
                        if (e.Button == MouseButtons.Left)
                        {
                            if (this.model.Roi.OuterRectangle.IsEmpty == true)
                            {
                                // When the view is clipped, a press outside ViewBounds starts
                                // nothing; the comparison is inclusive, so a press exactly on
                                // Right or Bottom is accepted. The return skips the startEdit
                                // reset and the RoiChanged call below.
                                if (this.viewControl.Clipping == true)
                                {
                                    Rectangle bounds = this.viewControl.D3ViewerData.ApplicationData.ViewBounds;
                                    if (e.ImageX < bounds.Left || e.ImageX > bounds.Right || e.ImageY < bounds.Top || e.ImageY > bounds.Bottom)
                                    {
                                        this.viewControl.Cursor = Cursors.Default;
                                        return;
                                    }
                                }
                                this.oprating = OperationTypes.New;
                                this.startPos = new Point(e.ImageX, e.ImageY);
                                this.orgBounds = this.model.Roi.OuterRectangle;

                                this.viewControl.Cursor = Cursors.Default;
                            }
                            else
                            {
                                // The screen location of the press is hit-tested against the
                                // current ellipse to choose move, one resize side or nothing.
                                this.oprating = this.OperationOnMouse(e.Location, this.model.Roi);
                                switch (this.oprating)
                                {
                                    case OperationTypes.None:
                                        // A press that misses the ellipse deletes it; oprating
                                        // stays None, so the next left press starts a new one.
                                        this.model.Roi.OuterRectangle = Rectangle.Empty;
                                        break;
                                    default:
                                        // Before the drag, an ellipse lying partly outside the
                                        // valid bounds is shifted, or cut to size, into them so
                                        // the orgBounds baseline lies inside; the rectangle is
                                        // written only when the adjustment changed it.
                                        if (this.RoiOnValidBounds == true)
                                        {
                                            Rectangle rect = this.AdjustRoiInViewBounds(this.model.Roi.OuterRectangle);
                                            if (rect.Equals(this.model.Roi.OuterRectangle) == false)
                                            {
                                                this.model.Roi.OuterRectangle = rect;
                                            }
                                        }
                                        // These form the drag baseline: MoveRoi works from
                                        // startPos, ResizeRoi from orgBounds.
                                        this.startPos = new Point(e.ImageX, e.ImageY);
                                        this.orgBounds = this.model.Roi.OuterRectangle;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            this.viewControl.Cursor = Cursors.Default;
                        }
                        break;
                    case OperationTypes.New:
                        // The second press ends New mode: a left press fixes the rectangle from
                        // the first press point to here, so creation is click, move, click rather
                        // than a drag.
                        if (e.Button == MouseButtons.Left)
                        {
                            this.model.Roi.OuterRectangle = this.GetRectangle(this.startPos.X, this.startPos.Y, e.ImageX, e.ImageY);
                        }
                        else
                        {
                            // Any other button cancels the creation and arranges for the next
                            // opening of the parent form's context menu to be cancelled.
                            this.model.Roi.OuterRectangle = Rectangle.Empty;
                            this.CancelContextMenu();
                        }
                        this.oprating = OperationTypes.None;
                        break;
                }

                // Every press leaves startEdit false, so MouseMoveOnModel ignores moves that stay
                // on the press point until the pointer really moves.
                this.startEdit = false;
                if (this.RoiChanged != null)
                {
                    this.RoiChanged(this, EventArgs.Empty);
                }
            }
            finally
            {
                this.model.Roi.Changed += this.Roi_Changed;
            }
        }

        /// <summary>
        /// モデル上でのマウスUp時操作メソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">マウスデータの引数</param>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            // As in MouseDownOnModel, forwarding is off during the release so only the explicit
            // RoiChanged below is raised.
            this.model.Roi.Changed -= this.Roi_Changed;
            try
            {
                switch (this.oprating)
                {
                    // A release does nothing in None or New, because creation is finished by a
                    // second press, not by releasing the button.
                    case OperationTypes.None:
                    case OperationTypes.New:
                        return;
                    case OperationTypes.Move:
                        // MoveRoi applies only the offset since the last handled move, because
                        // MouseMoveOnModel advances startPos after each step; a release with no
                        // move before it applies the whole offset from the press.
                        this.MoveRoi(e.ImageX, e.ImageY);
                        this.oprating = OperationTypes.None;
                        if (this.RoiChanged != null)
                        {
                            this.RoiChanged(this, EventArgs.Empty);
                        }
                        break;
                    default:
                        // Resizing is absolute from orgBounds, so the release recomputes the
                        // rectangle from the press baseline and the release point.
                        this.ResizeRoi(this.oprating, e.ImageX, e.ImageY);
                        this.oprating = OperationTypes.None;
                        if (this.RoiChanged != null)
                        {
                            this.RoiChanged(this, EventArgs.Empty);
                        }
                        break;
                }
            }
            finally
            {
                this.model.Roi.Changed += this.Roi_Changed;
            }
        }

        /// <summary>
        /// モデル上でのマウスMove時操作メソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">マウスデータの引数</param>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            switch (this.oprating)
            {
                case OperationTypes.None:
                    // While idle, hovering over an existing ellipse shows the cursor for the
                    // operation a press there would start.
                    if (this.model.Roi.OuterRectangle.IsEmpty == false)
                    {
                        this.SetMouseCursor(this.OperationOnMouse(e.Location, this.model.Roi));
                    }
                    break;
                case OperationTypes.New:
                    // In New mode the rectangle follows the pointer from the first press point as
                    // a live preview.
                    this.model.Roi.OuterRectangle = this.GetRectangle(this.startPos.X, this.startPos.Y, e.ImageX, e.ImageY);
                    break;
                case OperationTypes.Move:
                    // Moves reported exactly at the press point before any real motion are
                    // ignored; once motion has started, every move is applied.
                    if ((this.startEdit == false) && (e.ImageX == this.startPos.X) && (e.ImageY == this.startPos.Y)) { break; }
                    this.MoveRoi(e.ImageX, e.ImageY);
                    // Advancing startPos makes the next step relative to here; e.g. press at
                    // (10,10) then move to (15,12) offsets the ellipse by (5,2), and a next move
                    // to (16,12) by (1,0).
                    this.startPos = new Point(e.ImageX, e.ImageY);
                    this.startEdit = true;
                    break;
                default:
                    if ((this.startEdit == false) && (e.ImageX == this.startPos.X) && (e.ImageY == this.startPos.Y)) { break; }
                    // Resizes are recomputed from orgBounds each time, so startPos is not advanced
                    // here.
                    this.ResizeRoi(this.oprating, e.ImageX, e.ImageY);
                    this.startEdit = true;
                    break;
            }
        }

        /// <summary>
        /// モデル上でのマウスWheel時操作メソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">マウスデータの引数</param>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
        }

        /// <summary>
        /// モデル上でのマウスEnter時操作のメソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// モデル上でのマウスLeave時操作のメソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
        }

        #endregion ID2RoiOperationの実装

        /// <summary>
        /// ROI値の変化イベント時操作のメソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void Roi_Changed(object sender, EventArgs e)
        {
            // Re-raised with this operation, not the ROI, as the sender.
            if (this.RoiChanged != null)
            {
                this.RoiChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 指定した2点から矩形を求めるメソッド
        /// </summary>
        /// <param name="x0">矩形の開始X座標</param>
        /// <param name="y0">矩形の開始Y座標</param>
        /// <param name="x1">矩形の終了X座標</param>
        /// <param name="y1">矩形の終了Y座標</param>
        /// <returns>算出矩形</returns>
        private Rectangle GetRectangle(int x0, int y0, int x1, int y1)
        {
            // Normalises two corners given in any order; e.g. (30,40) and (10,20) give X 10, Y 20,
            // width 20, height 20.
            int left = Math.Min(x0, x1);
            int top = Math.Min(y0, y1);
            int width = Math.Abs(x0 - x1);
            int height = Math.Abs(y0 - y1);

            Rectangle rect;
            // When only one dimension is zero it is widened to 1, so a purely horizontal or
            // vertical drag still gives a one-pixel-thick rectangle; e.g. (10,20) to (10,30) gives
            // Rectangle(10,20,1,10). Two identical points keep width and height 0.
            if ((width > 0) || (height > 0))
            {
                rect = new Rectangle(left, top, Math.Max(width, 1), Math.Max(height, 1));
            }
            else
            {
                rect = new Rectangle(left, top, width, height);
            }
            // Intersects with the valid bounds; a rectangle wholly outside them comes out empty.
            if (this.RoiOnValidBounds == true)
            {
                Rectangle valid = this.GetValidBounds();

                // The intersection takes the larger left and top edges and the smaller right and
                // bottom edges; e.g. rect (-5,0,20,10) with valid (0,0,99,99) becomes (0,0,15,10).
                int right = Math.Max(rect.Left, valid.Left);
                int bottom = Math.Max(rect.Top, valid.Top);
                int top2 = Math.Min(rect.Right, valid.Right);
                int bottom2 = Math.Min(rect.Bottom, valid.Bottom);

                rect = new Rectangle(right, bottom, top2 - right, bottom2 - bottom);
                // A negative size means no overlap; a rectangle that only touches the bounds keeps
                // a zero width or height.
                if ((rect.Width < 0) || (rect.Height < 0))
                {
                    rect = Rectangle.Empty;
                }
            }

            return rect;
        }

        /// <summary>
        /// ROI編集時のビュー内の有効範囲を取得するメソッド
        /// </summary>
        /// <returns>ビュー内の有効矩形</returns>
        private Rectangle GetValidBounds()
        {
            // With clipping on, the view's ViewBounds limits editing; otherwise the whole image
            // does.
            if (this.viewControl.Clipping == true)
            {
                return this.viewControl.D3ViewerData.ApplicationData.ViewBounds;
            }

            D3ViewerModelData modelData = this.viewControl.D3ViewerData.ModelData;
            // Width and height are one less than the image size, so Right and Bottom equal the
            // last pixel index; e.g. a 640x480 image gives (0,0,639,479).
            return new Rectangle(0, 0, modelData.ImageWidth - 1, modelData.ImageHeight - 1);
        }

        /// <summary>
        /// 指定したROI矩形をビュー内に収める調整メソッド
        /// </summary>
        /// <param name="rect">対象ROI矩形</param>
        /// <returns>調整後のROI矩形</returns>
        private Rectangle AdjustRoiInViewBounds(Rectangle rect)
        {
            Rectangle valid = this.GetValidBounds();
            Rectangle moved = rect;

            // Each axis is handled alone: a rectangle larger than the valid area is aligned to its
            // left or top edge and cut to its size; otherwise it keeps its size and is only
            // shifted until it lies inside.
            if (moved.Width > valid.Width)
            {
                moved.X = valid.Left;
                moved.Width = valid.Width;
            }
            else
            {
                if (moved.Left < valid.Left)
                {
                    moved.X = valid.Left;
                }
                else if (moved.Right > valid.Right)
                {
                    // E.g. valid (0,0,99,99) and a rect with X 90 and width 20: Right 110 exceeds
                    // 99, so X becomes 99 - 20 = 79.
                    moved.X = valid.Right - moved.Width;
                }
            }

            if (moved.Height > valid.Height)
            {
                moved.Y = valid.Top;
                moved.Height = valid.Height;
            }
            else
            {
                if (moved.Top < valid.Top)
                {
                    moved.Y = valid.Top;
                }
                else if (moved.Bottom > valid.Bottom)
                {
                    moved.Y = valid.Bottom - moved.Height;
                }
            }

            return moved;
        }

        /// <summary>
        /// ROI矩形のサイズ変更メソッド
        /// </summary>
        /// <param name="operation">ROI操作</param>
        /// <param name="x">移動先X座標</param>
        /// <param name="y">移動先Y座標</param>
        private void ResizeRoi(OperationTypes operation, int x, int y)
        {
            // The pointer is clamped into the valid bounds first, so dragging beyond them stops
            // the edge at the boundary.
            Rectangle valid = this.GetValidBounds();
            y = Math.Min(Math.Max(y, valid.Top), valid.Bottom);
            x = Math.Min(Math.Max(x, valid.Left), valid.Right);

            // The baseline is the rectangle at the press; under clipping it is first brought
            // inside the view bounds.
            Rectangle org = this.orgBounds;
            if (this.viewControl.Clipping == true)
            {
                org = this.AdjustRoiInViewBounds(org);
            }

            int left = org.Left;
            int top = org.Top;
            int right = org.Right;
            int bottom = org.Bottom;
            // Only the grabbed edge moves; dragging it past the opposite edge swaps the two so the
            // rectangle flips over instead of getting a negative size. E.g. top 10, bottom 50 and
            // a top drag to y 70 give top 50, bottom 70.
            if ((operation & OperationTypes.ResizeTop) > 0)
            {
                if (y > bottom)
                {
                    top = bottom;
                    bottom = y;
                }
                else
                {
                    top = y;
                }
            }
            else if ((operation & OperationTypes.ResizeBottom) > 0)
            {
                if (y < top)
                {
                    bottom = top;
                    top = y;
                }
                else
                {
                    bottom = y;
                }
            }

            // The horizontal edges follow the same rule; because of the else branches, Top wins
            // over Bottom and Left over Right if both bits were set.
            if ((operation & OperationTypes.ResizeLeft) > 0)
            {
                if (x > right)
                {
                    left = right;
                    right = x;
                }
                else
                {
                    left = x;
                }
            }
            else if ((operation & OperationTypes.ResizeRight) > 0)
            {
                if (x < left)
                {
                    right = left;
                    left = x;
                }
                else
                {
                    right = x;
                }
            }
            // GetRectangle gives the result its minimum thickness of 1 and, when RoiOnValidBounds
            // is set, clips it to the valid bounds.
            this.model.Roi.OuterRectangle = this.GetRectangle(left, top, right, bottom);
        }

        /// <summary>
        /// ROI矩形の移動メソッド
        /// </summary>
        /// <param name="x">移動先X座標</param>
        /// <param name="y">移動先Y座標</param>
        private void MoveRoi(int x, int y)
        {
            // The offset is taken from startPos, which MouseMoveOnModel advances after each step,
            // so each call moves the ellipse only by the latest motion.
            int diffX = x - this.startPos.X;
            int diffY = y - this.startPos.Y;

            Rectangle roi = this.model.Roi.OuterRectangle;
            roi.Offset(diffX, diffY);

            // The moved ellipse is kept inside the valid bounds whether or not RoiOnValidBounds is
            // set; at an edge it stops and the rest of that motion is dropped.
            roi = this.AdjustRoiInViewBounds(roi);
            this.model.Roi.OuterRectangle = roi;
        }

        /// <summary>
        /// ROI編集操作に対するカーソル形状設定メソッド
        /// </summary>
        /// <param name="operation">操作対象</param>
        private void SetMouseCursor(OperationTypes operation)
        {
            // Top and bottom handles get the north-south cursor, left and right handles the
            // west-east cursor, a move the four-way cursor; None and New fall back to the default.
            switch (operation)
            {
                case OperationTypes.Move:
                    this.viewControl.Cursor = Cursors.SizeAll;
                    break;
                case OperationTypes.ResizeTop:
                    this.viewControl.Cursor = Cursors.SizeNS;
                    break;
                case OperationTypes.ResizeLeft:
                    this.viewControl.Cursor = Cursors.SizeWE;
                    break;
                case OperationTypes.ResizeBottom:
                    this.viewControl.Cursor = Cursors.SizeNS;
                    break;
                case OperationTypes.ResizeRight:
                    this.viewControl.Cursor = Cursors.SizeWE;
                    break;
                default:
                    this.viewControl.Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// マウスに対する楕円ROI操作を求めるメソッド
        /// </summary>
        /// <param name="pos">対象マウス位置</param>
        /// <param name="roi">対象ROI</param>
        /// <returns>ROI操作</returns>
        private OperationTypes OperationOnMouse(Point pos, EllipseRoi roi)
        {
            // An empty ROI offers nothing to grab.
            if (roi.OuterRectangle.IsEmpty == true)
            {
                return OperationTypes.None;
            }

            // The model-space corners are converted to screen coordinates because pos and the
            // handle size are in screen pixels.
            Point start = this.viewControl.ModelToScreen (roi.OuterRectangle.Location);
            Point end = this.viewControl.ModelToScreen (new Point(roi.OuterRectangle.Right, roi.OuterRectangle.Bottom));
            Rectangle rect = new Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y);

            // Handles are 11x11 squares centred on the four side midpoints, tested top, bottom,
            // left, right; where they overlap on a small ellipse the earlier one wins, and every
            // handle wins over a move.
            if (CreateRectangle(rect.Left + rect.Width / 2, rect.Top, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeTop;
            }
            if (CreateRectangle(rect.Left + rect.Width / 2, rect.Bottom, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeBottom;
            }
            if (CreateRectangle(rect.Left, rect.Top + rect.Height / 2, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeLeft;
            }
            if (CreateRectangle(rect.Right, rect.Top + rect.Height / 2, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeRight;
            }
            // Only a point inside the ellipse itself, not in the corners of its bounding
            // rectangle, starts a move; the path is disposed after the test.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(rect);
                if (path.IsVisible(pos)) { return OperationTypes.Move; }
            }

            return OperationTypes.None;
        }

        /// <summary>
        /// 中心点から矩形を求めるメソッド
        /// </summary>
        /// <param name="centerX">中心X座標</param>
        /// <param name="centerY">中心Y座標</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        /// <returns>算出矩形</returns>
        private static Rectangle CreateRectangle(int centerX, int centerY, int width, int height)
        {
            // Integer halving centres an odd-sized square exactly; e.g. centre 100 and size 11
            // give X 95, and Contains then covers 95 to 105.
            return new Rectangle(centerX - width / 2, centerY - height / 2, width, height);
        }

        /// <summary>
        /// 開始時のコンテキストメニュー表示の取消メソッド
        /// </summary>
        private void CancelContextMenu()
        {
            // Attaches a one-shot handler to the parent form's context menu; it stays until the
            // next opening or until Uninitialize removes it.
            if (this.viewControl.ParentForm.ContextMenuStrip != null)
            {
                this.viewControl.ParentForm.ContextMenuStrip.Opening += this.viewControlContextMenu_Opening;
            }
        }

        /// <summary>
        /// コンテキストメニュー開始時のイベント操作メソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベントクラスの引数</param>
        private void viewControlContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((ContextMenuStrip)sender).Opening -= this.viewControlContextMenu_Opening;
            // The handler has already detached itself, so only this one opening is cancelled.
            e.Cancel = true;
        }
    }
}
