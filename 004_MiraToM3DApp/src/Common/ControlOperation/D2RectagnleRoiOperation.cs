/*
 * Lets the user draw, move and resize a rectangular region of interest on a 2D viewer control with
 * the mouse, and reports each change through the RoiChanged event. A small state machine in
 * oprating drives the mouse handlers. A left click on an empty ROI starts drawing, mouse moves
 * stretch it, and a second click finishes it. A click on a corner, edge or the inside of an
 * existing ROI starts a resize or move, which mouse moves apply and mouse up finishes. Hit testing
 * is done in screen coordinates, while geometry is computed in image coordinates. Results are kept
 * inside either the clipping view bounds or the image area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    /// <summary>
    /// Owns one D2Rectangle drawing and its RectangleRoi for its whole life. The viewer control
    /// passed in is used for cursors, coordinate conversion, clipping bounds and image size.
    /// </summary>
    public class D2RectagnleRoiOperation :
        ID2RoiOperation<D2Rectangle>
    {
        /// <summary>
        /// Set mouse cursor types for ROI operation.
        /// </summary>
        [FlagsAttribute]
        private enum OperationTypes
        {
            None = 0,
            /// <summary>
            /// The corner values combine the edge bits, so ResizeRoi can test each bit on its own
            /// to move one or two edges.
            /// </summary>
            New = 1,

            //! move operation.
            Move = 2,
            
            //! operation types for resize ROI.
            ResizeTop = 4,
            ResizeBottom = 8,
            ResizeLeft = 16,
            ResizeRight = 32,

            //! operation types for resize ROI.
            ResizeTopLeft = ResizeTop | ResizeLeft,
            ResizeTopRight = ResizeTop | ResizeRight,
            ResizeBottomLeft = ResizeBottom | ResizeLeft,
            ResizeBottomRight = ResizeBottom | ResizeRight,
        }

        #region Declare private members

        /// <summary>
        /// Half-size in screen pixels of every hit zone, so each corner square and edge band is
        /// 2*5+1 = 11 pixels thick.
        /// </summary>
        private const int NearRoi = 5;

        private D2ViewerControl viewControl = null;

        private D2Rectangle model = null;

        /// <summary>
        /// Current state: None when idle, New between the two clicks that draw a rectangle, and
        /// Move or a Resize value between mouse down and mouse up.
        /// </summary>
        private OperationTypes oprating = OperationTypes.None;

        /// <summary>
        /// Bounds at the mouse down that started a resize; ResizeRoi recomputes from it on every
        /// move.
        /// </summary>
        private Rectangle orgBounds;

        /// <summary>
        /// Image-coordinate anchor: the first corner while drawing, and the last applied mouse
        /// position while moving.
        /// </summary>
        private Point startPos;

        /// <summary>
        /// Becomes true once a drag has actually left its start position, so later moves apply even
        /// if the mouse comes back; reset by every mouse down.
        /// </summary>
        private bool startEdit;
        #endregion

        /// <summary>
        /// Create instance.
        /// </summary>
        /// <param name="viewControl">Target ViewControl for UI operate.</param>
        public D2RectagnleRoiOperation(D2ViewerControl viewControl)
        {
            // Roi_Changed stays subscribed except inside the mouse down and mouse up handlers, so
            // Changed events raised by the ROI at other times reach RoiChanged listeners.
            this.viewControl = viewControl;

            //! Create rectagnle drawing.
            model = new D2Rectangle();

            //! Create rectangle ROI.
            model.Roi = new RectangleRoi();
            model.Roi.Changed += new EventHandler(Roi_Changed);
        }

        /// <summary>
        /// Dispose private insatnce.
        /// </summary>
        public void Dispose()
        {
            // No other member may be called after this, since they dereference model.
            model.Roi.Changed -= new EventHandler(Roi_Changed);
            model.Dispose();
            model = null;
        }

        #region Declare public members

        /// <summary>
        /// Occurs rectangle ROI changed.
        /// </summary>
        public event EventHandler RoiChanged;

        /// <summary>
        /// Gets drawing for rectangle ROI.
        /// </summary>
        public D2Rectangle Drawer
        {
            get { return model; }
        }

        /// <summary>
        /// The non-generic interface sees the same drawing instance as Drawer.
        /// </summary>
        IRoiDrawing ID2RoiOperation.Drawer
        {
            get { return model; }
        }

        /// <summary>
        /// Gets current rectangle ROI operation.
        /// </summary>
        public D2RoiOperationType Operating
        {
            get
            {
                // Move and every resize value are reported to callers as Edit.
                switch (oprating)
                {
                    case OperationTypes.None: return D2RoiOperationType.None;
                    case OperationTypes.New: return D2RoiOperationType.New;
                    default: return D2RoiOperationType.Edit;
                }
            }
        }

        /// <summary>
        /// Gets or sets ROI adjusting in image bounds.
        /// </summary>
        public bool RoiOnValidBounds { get; set; }

        /// <summary>
        /// Initialize the operation instance.
        /// </summary>
        public void Initialize()
        {
            oprating = OperationTypes.None;
            // Setting Rectangle.Empty makes the next left click start a new drawing in
            // MouseDownOnModel.
            model.Roi.Bounds = Rectangle.Empty;
            viewControl.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Uninitialize the operation instance.
        /// </summary>
        public void Uninitialize()
        {
            // Removes the one-shot Opening handler that a right-click cancel may have added if the
            // menu never opened afterwards.
            if (viewControl.ParentForm.ContextMenuStrip != null)
            {
                viewControl.ParentForm.ContextMenuStrip.Opening -= viewControlContextMenu_Opening;
            }
        }

        /// <summary>
        /// Set rectangle ROI from parameter.
        /// </summary>
        /// <param name="roi">Target ROI instance.</param>
        public void SetRoiValue(IRoi roi)
        {
            // A null ROI resets the operation to idle with an empty rectangle.
            if (roi == null)
            {
                Initialize();
                return;
            }

            try
            {
                // If copying throws for any reason, the exception is swallowed and the operation
                // resets to an empty ROI.
                model.Roi.Copy(roi);
            }
            catch
            {
                Initialize();
            }
        }

        /// <summary>
        /// Test for mouse operatable.
        /// </summary>
        /// <param name="mousePoint">Mouse point.</param>
        /// <param name="roi">Target ROI instance.</param>
        /// <returns>True is rectangle ROI can operate, otherwise false.</returns>
        public bool IsOperationTarget(Point mousePoint, IRoi roi)
        {
            // Only RectangleRoi instances take part; any other ROI type is never a target.
            var rect = roi as RectangleRoi;
            if (rect == null) return false;

            return OperationOnMouse(mousePoint, rect) != OperationTypes.None;
        }
        
        /// <summary>
        /// Set mouse pointer shape for current operation by managed mouse position. if invoke when ROI is null or empty, return as false.
        /// </summary>
        /// <param name="mousePoint">Position of mouse pointer.</param>
        /// <param name="roi">Target ROI instance.</param>
        /// <returns>True if mouse cursor changed by position, otherwise return false.</returns>
        public bool SetMouseCursor(Point mousePoint, IRoi roi)
        {
            var rect = roi as RectangleRoi;
            // When false is returned, the cursor is left as it was for the caller to handle.
            if (rect != null && !rect.Bounds.IsEmpty)
            {
                var operation = OperationOnMouse(mousePoint, rect);
                if (operation == OperationTypes.None) return false;

                SetMouseCursor(operation);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mouse down event for view control.
        /// </summary>
        /// <param name="sender">Source object that invoke event.</param>
        /// <param name="e">Detail event parameter.</param>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // The ROI's Changed event is detached so that bounds changes here do not reach
            // listeners through Roi_Changed. RoiChanged is raised once explicitly near the end
            // instead. The finally block reattaches it even on the early return or an exception.
            model.Roi.Changed -= new EventHandler(Roi_Changed);
            try
            {
                switch (oprating)
                {
                    case OperationTypes.None:
                        // Drawing uses two left clicks: this click enters New, MouseMoveOnModel
                        // stretches the rectangle, and the next mouse down finishes it.
                        if (e.Button == MouseButtons.Left)
                        {
                            //! Not defined ROI for operating.
                            if (model.Roi.Bounds.IsEmpty)
                            {
                                //! If clipping mode on, capture position.
                                if (viewControl.Clipping)
                                {
                                    // With clipping on, a click outside ViewBounds is ignored, and
                                    // the early return skips the RoiChanged raise. For example,
                                    // with bounds X=100 and Width=200, ImageX 50 is rejected while
                                    // 300 (equal to Right) is accepted.
                                    var clipRange = viewControl.D3ViewerData.ApplicationData.ViewBounds;
                                    if ((e.ImageX < clipRange.Left) ||
                                        (e.ImageX > clipRange.Right) ||
                                        (e.ImageY < clipRange.Top) ||
                                        (e.ImageY > clipRange.Bottom))
                                    {
                                        viewControl.Cursor = Cursors.Default;
                                        return;
                                    }
                                }

                                //! Create new ROI.
                                oprating = OperationTypes.New;
                                // Anchor corner in image coordinates; every later move and the
                                // finishing click build the rectangle from it through
                                // GetRectangle.
                                startPos = new Point(e.ImageX, e.ImageY);
                                orgBounds = model.Roi.Bounds;
                                viewControl.Cursor = Cursors.Default;
                                break;
                            }

                            //! Already defined ROI, define operation.
                            oprating = OperationOnMouse(e.Location, model.Roi);
                            // Hit testing uses the screen location e.Location. A click outside
                            // every zone clears the ROI, so the next left click starts a new
                            // drawing.
                            if (oprating == OperationTypes.None)
                            {
                                //! Clear ROI.
                                model.Roi.Bounds = Rectangle.Empty;
                            }
                            else
                            {
                                //! Adjusting clip range.
                                if (RoiOnValidBounds)
                                {
                                    // An ROI lying partly outside the valid area is shifted inside
                                    // before the edit starts, so orgBounds is captured from the
                                    // shifted rectangle.
                                    var valid = AdjustRoiInViewBounds(model.Roi.Bounds);
                                    if (!valid.Equals(model.Roi.Bounds))
                                    {
                                        model.Roi.Bounds = valid;
                                    }
                                }

                                // The anchor is stored in image coordinates, unlike the screen
                                // point used for the hit test above.
                                startPos = new Point(e.ImageX, e.ImageY);
                                orgBounds = model.Roi.Bounds;
                            }
                        }
                        else
                        {
                            // Other buttons with no active operation only reset the cursor.
                            viewControl.Cursor = Cursors.Default;
                        }
                        break;
                    // Second click while drawing: a left click fixes the rectangle at the current
                    // position.
                    case OperationTypes.New:
                        if (e.Button == MouseButtons.Left)
                        {
                            //! Update ROI rectangle.
                            model.Roi.Bounds = GetRectangle(startPos.X, startPos.Y, e.ImageX, e.ImageY);
                        }
                        else
                        {
                            //! Cancel ROI.
                            model.Roi.Bounds = Rectangle.Empty;
                            // Any other button discards the new rectangle and suppresses the
                            // context menu that the same right click would open.
                            CancelContextMenu();
                        }
                        oprating = OperationTypes.None;
                        break;
                }

                //! Fire Changed event.
                if (RoiChanged != null) RoiChanged(this, EventArgs.Empty);
            }
            finally
            {
                //! Edit end.
                startEdit = false;

                model.Roi.Changed += new EventHandler(Roi_Changed);
            }
        }

        /// <summary>
        /// Mouse up event for view control.
        /// </summary>
        /// <param name="sender">Source object that invoke event.</param>
        /// <param name="e">Detail event parameter.</param>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            // Same detach and reattach pattern as MouseDownOnModel, so the move or resize result
            // raises RoiChanged exactly once.
            model.Roi.Changed -= new EventHandler(Roi_Changed);
            try
            {
                switch (oprating)
                {
                    // Drawing is not finished by releasing the button, only by the next mouse
                    // down, so these states return without raising RoiChanged.
                    case OperationTypes.None:
                    case OperationTypes.New:
                        return;
                    case OperationTypes.Move:
                        // Applies only the distance since the last applied move position.
                        MoveRoi(e.ImageX, e.ImageY);
                        oprating = OperationTypes.None;
                        //! Fire Changed event.
                        if (RoiChanged != null) RoiChanged(this, EventArgs.Empty);
                        break;
                    default:
                        // Final resize computed from orgBounds at the release position.
                        ResizeRoi(oprating, e.ImageX, e.ImageY);
                        oprating = OperationTypes.None;
                        //! Fire Changed event.
                        if (RoiChanged != null) RoiChanged(this, EventArgs.Empty);
                        break;
                }
            }
            finally
            {
                model.Roi.Changed += new EventHandler(Roi_Changed);
            }
        }

        /// <summary>
        /// Mouse move event for view control.
        /// </summary>
        /// <param name="sender">Source object that invoke event.</param>
        /// <param name="e">Detail event parameter.</param>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            // The Changed handler stays attached here, so any Changed event the ROI raises for
            // these bounds changes is forwarded as RoiChanged.
            switch (oprating)
            {
                case OperationTypes.None:
                    //! Change mouse cursor for ROI operation.
                    if (!model.Roi.Bounds.IsEmpty)
                    {
                        // Hovering outside every zone gets the Default cursor from SetMouseCursor.
                        SetMouseCursor(OperationOnMouse(e.Location, model.Roi));
                    }
                    break;
                case OperationTypes.New:
                    //! Update ROI rectangle.
                    model.Roi.Bounds = GetRectangle(startPos.X, startPos.Y, e.ImageX, e.ImageY);
                    break;
                case OperationTypes.Move:
                    // Moves that still sit on the mouse-down position are ignored until the drag
                    // starts. The move is incremental: from startPos (50,50) to (53,48), the ROI
                    // is offset by (3,-2) and startPos becomes (53,48).
                    if (startEdit || (e.ImageX != startPos.X) || (e.ImageY != startPos.Y))
                    {
                        MoveRoi(e.ImageX, e.ImageY);
                        startPos = new Point(e.ImageX, e.ImageY);
                        startEdit = true;
                    }
                    break;
                default:
                    // Resize uses the absolute mouse position against orgBounds, so startPos is
                    // not advanced here.
                    if (startEdit || (e.ImageX != startPos.X) || (e.ImageY != startPos.Y))
                    {
                        ResizeRoi(oprating, e.ImageX, e.ImageY);
                        startEdit = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Mouse wheel event for view control.
        /// </summary>
        /// <param name="sender">Source object that invoke event.</param>
        /// <param name="e">Detail event parameter.</param>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
        }

        /// <summary>
        /// Mouse cursor entered model.
        /// </summary>
        /// <param name="sender">Source object that invoke event.</param>
        /// <param name="e">Event arguments.</param>
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Mouse cursor leaved model.
        /// </summary>
        /// <param name="sender">Source object that invoke event.</param>
        /// <param name="e">Event arguments.</param>
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
        }
        #endregion

        #region Declare private methods

        /// <summary>
        /// Forwards the ROI's change with this operation as the sender.
        /// </summary>
        private void Roi_Changed(object sender, EventArgs e)
        {
            if (RoiChanged != null)
            {
                RoiChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Normalises two corner points into a rectangle in either drag direction, for example
        /// (10,20) and (4,25) give X=4, Y=20, W=6, H=5. If only one side is zero it is raised to 1,
        /// so a drag along a single axis is not empty. If both are zero the rectangle stays empty.
        /// With RoiOnValidBounds set, the result is intersected with the valid bounds. A rectangle
        /// that lies fully outside comes out empty.
        /// </summary>
        private Rectangle GetRectangle(int x0, int y0, int x1, int y1)
        {
            //! Create rectangle from 2 position.
            var left = Math.Min(x0, x1);
            var top = Math.Min(y0, y1);
            var width = Math.Abs(x0 - x1);
            var height = Math.Abs(y0 - y1);
            Rectangle rect;
            if ((width <= 0) && (height <= 0))
            {
                rect = new Rectangle(left, top, width, height);
            }
            else
            {
                rect = new Rectangle(left, top, Math.Max(width, 1), Math.Max(height, 1));
            }

            //! Adjusting rect bounds.
            if (RoiOnValidBounds)
            {
                var bounds = GetValidBounds();
                var x = Math.Max(rect.Left, bounds.Left);
                var y = Math.Max(rect.Top, bounds.Top);
                var right = Math.Min(rect.Right, bounds.Right);
                var bottom = Math.Min(rect.Bottom, bounds.Bottom);
                // A side of 0 means the rectangle touches the bound edge, and only a negative side
                // means no overlap. For example, bounds (0,0,639,479) and rect (600,10,100,20)
                // give right = 639 and width 39.
                rect = new Rectangle(x, y, right - x, bottom - y);
                if ((rect.Width < 0) || (rect.Height < 0))
                {
                    rect = Rectangle.Empty;
                }
            }

            return rect;
        }

        /// <summary>
        /// The valid area is the view bounds when clipping is on, otherwise the image area.
        /// </summary>
        private Rectangle GetValidBounds()
        {
            return viewControl.Clipping ?
                viewControl.D3ViewerData.ApplicationData.ViewBounds :
                getImageRange();

            Rectangle getImageRange()
            {
                var imageInfo = viewControl.D3ViewerData.ModelData;
                // Width and height are one less than the image size: a 640x480 image gives
                // (0,0,639,479), so Right and Bottom equal the last pixel index.
                return new Rectangle(0, 0, imageInfo.ImageWidth - 1, imageInfo.ImageHeight - 1);
            }
        }

        /// <summary>
        /// Shifts the rectangle inside the valid area without changing its size, unless it is
        /// larger than the area on that axis. For example, clip (0,0,100,100) and roi (90,10,20,20)
        /// give X=80.
        /// </summary>
        private Rectangle AdjustRoiInViewBounds(Rectangle rect)
        {
            var clipRange = GetValidBounds();

            //! Adjusting loaction.
            var roi = rect;
            // A rectangle wider than the area is snapped to its left edge and shrunk to its width;
            // heights are handled the same way below.
            if (roi.Width > clipRange.Width)
            {
                roi.X = clipRange.Left;
                roi.Width = clipRange.Width;
            }
            else
            {
                if (roi.Left < clipRange.Left)
                {
                    roi.X = clipRange.Left;
                }
                else if (roi.Right > clipRange.Right)
                {
                    roi.X = clipRange.Right - roi.Width;
                }
            }
            if (roi.Height > clipRange.Height)
            {
                roi.Y = clipRange.Top;
                roi.Height = clipRange.Height;
            }
            else
            {
                if (roi.Top < clipRange.Top)
                {
                    roi.Y = clipRange.Top;
                }
                else if (roi.Bottom > clipRange.Bottom)
                {
                    roi.Y = clipRange.Bottom - roi.Height;
                }
            }

            return roi;
        }

        private void ResizeRoi(OperationTypes operation, int x, int y)
        {
            var clipRange = GetValidBounds();

            // The pointer is clamped into the valid area first. For example, with bounds
            // (0,0,639,479), y=-20 becomes 0 and x=700 becomes 639.
            y = Math.Min(Math.Max(y, clipRange.Top), clipRange.Bottom);
            x = Math.Min(Math.Max(x, clipRange.Left), clipRange.Right);
            
            // Starting from orgBounds on every call keeps successive mouse moves from compounding.
            var valid = orgBounds;
            if (viewControl.Clipping)
            {
                valid = AdjustRoiInViewBounds(valid);
            }

            var left = valid.Left;
            var top = valid.Top;
            var right = valid.Right;
            var bottom = valid.Bottom;
            // Dragging an edge past the opposite edge flips the rectangle. From (10,10)-(30,30),
            // ResizeTop with y=40 gives top 30 and bottom 40. Top is checked before Bottom, and
            // Left before Right.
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
            // GetRectangle puts the edges back into position and size form and applies the
            // RoiOnValidBounds intersection.
            model.Roi.Bounds = GetRectangle(left, top, right, bottom);
        }
        
        private void MoveRoi(int x, int y)
        {
            // The delta is measured from startPos, which the caller advances after each move.
            var deltaX = x - startPos.X;
            var deltaY = y - startPos.Y;

            //! Moving.
            Rectangle rect = model.Roi.Bounds;
            rect.Offset(deltaX, deltaY);

            // Moves are always kept inside the valid area, whether or not RoiOnValidBounds is set;
            // only a rectangle larger than the area is resized.
            rect = AdjustRoiInViewBounds(rect);

            model.Roi.Bounds = rect;
        }

        private void SetMouseCursor(OperationTypes operation)
        {
            switch (operation)
            {
                case OperationTypes.Move:
                    viewControl.Cursor = Cursors.SizeAll;
                    break;
                //! vertical
                case OperationTypes.ResizeTop:
                    viewControl.Cursor = Cursors.SizeNS;
                    break;
                //! horizon
                case OperationTypes.ResizeLeft:
                    viewControl.Cursor = Cursors.SizeWE;
                    break;
                //! vertical
                case OperationTypes.ResizeBottom:
                    viewControl.Cursor = Cursors.SizeNS;
                    break;
                //! horizon
                case OperationTypes.ResizeRight:
                    viewControl.Cursor = Cursors.SizeWE;
                    break;
                // Diagonal corners share a cursor: top-left and bottom-right use SizeNWSE, while
                // top-right and bottom-left use SizeNESW.
                case OperationTypes.ResizeTopLeft:
                    viewControl.Cursor = Cursors.SizeNWSE;
                    break;
                case OperationTypes.ResizeTopRight:
                    viewControl.Cursor = Cursors.SizeNESW;
                    break;
                case OperationTypes.ResizeBottomLeft:
                    viewControl.Cursor = Cursors.SizeNESW;
                    break;
                case OperationTypes.ResizeBottomRight:
                    viewControl.Cursor = Cursors.SizeNWSE;
                    break;
                default:
                    viewControl.Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// The ROI corners are converted to screen points and tested in a fixed order: corner
        /// squares, then edge bands, then the inside for Move. Where a corner and an edge zone
        /// overlap, the corner wins.
        /// </summary>
        private OperationTypes OperationOnMouse(Point pos, RectangleRoi roi)
        {
            // Rectangle.IsEmpty is true only when all four fields are zero, as for
            // Rectangle.Empty.
            if (roi.Bounds.IsEmpty) return OperationTypes.None;

            //! Rect on view.
            var left = viewControl.ModelToScreen(roi.Bounds.Location);
            // Despite its name, right holds the bottom-right corner in screen coordinates.
            var right = viewControl.ModelToScreen(new Point(roi.Bounds.Right, roi.Bounds.Bottom));

            //! Get operation type.
            if (CreateRectangle(left.X, left.Y, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeTopLeft;
            }
            if (CreateRectangle(left.X, right.Y, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeBottomLeft;
            }
            if (CreateRectangle(right.X, left.Y, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeTopRight;
            }
            if (CreateRectangle(right.X, right.Y, NearRoi * 2 + 1, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeBottomRight;
            }
            // The edge bands run between the corner x or y values and are 11 pixels thick, for
            // example from top-5 to top+5.
            if (new Rectangle(left.X, left.Y - NearRoi, right.X - left.X, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeTop;
            }
            if (new Rectangle(left.X, right.Y - NearRoi, right.X - left.X, NearRoi * 2 + 1).Contains(pos))
            {
                return OperationTypes.ResizeBottom;
            }
            if (new Rectangle(left.X - NearRoi, left.Y, NearRoi * 2 + 1, right.Y - left.Y).Contains(pos))
            {
                return OperationTypes.ResizeLeft;
            }
            if (new Rectangle(right.X - NearRoi, left.Y, NearRoi * 2 + 1, right.Y - left.Y).Contains(pos))
            {
                return OperationTypes.ResizeRight;
            }
            if (new Rectangle(left.X, left.Y, right.X - left.X, right.Y - left.Y).Contains(pos))
            {
                return OperationTypes.Move;
            }

            return OperationTypes.None;
        }

        private static Rectangle CreateRectangle(int centerX, int centerY, int width, int height)
        {
            // Integer division puts the zone around the point: a width of 11 gives an offset of 5,
            // so it covers center-5 through center+5.
            return new Rectangle(centerX - width / 2, centerY - height / 2, width, height);
        }

        //! For control context menu opening.
        //! When mouse right click for ROI context are editing.
        private void CancelContextMenu()
        {
            // Adds a handler that cancels the next opening of the parent form's context menu.
            if (viewControl.ParentForm.ContextMenuStrip != null)
            {
                viewControl.ParentForm.ContextMenuStrip.Opening += new CancelEventHandler(viewControlContextMenu_Opening);
            }
        }

        //! For control context menu opening.
        //! Cancel for context menu appear when mouse right click in ROI context are editing.
        private void viewControlContextMenu_Opening(object sender, CancelEventArgs e)
        {
            (sender as ContextMenuStrip).Opening -= new CancelEventHandler(viewControlContextMenu_Opening);
            // The handler has already removed itself at this point, so only one opening is
            // cancelled.
            e.Cancel = true;
        }
        #endregion
    }
}
