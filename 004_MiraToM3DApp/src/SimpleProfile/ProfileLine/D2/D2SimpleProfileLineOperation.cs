/*
 * Turns mouse input on a 2D image viewer into creating, selecting, reshaping and moving one
 * profile line, and passes input it does not use to a magnifier that pans and zooms the view. A
 * left click on empty image area (press and release without dragging past the drag threshold)
 * starts a zero-length line. One endpoint then follows the mouse until the next left press fixes
 * it. Pressing near an endpoint or the body of the current line starts an endpoint edit or a move,
 * which ends on release. mouseDownPos marks a press that is still a click, and operatingMode and
 * operatingPoint carry the gesture across the down, move and up handlers. Initialize must run
 * before use because it attaches the label operation to the renderer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D2
{
    sealed class D2SimpleProfileLineOperation : ID2ViewerControlOperation, IDisposable
    {
        /// <summary>
        /// Pick tolerance in screen pixels; MagnifiedNearSize converts it to image pixels.
        /// </summary>
        static readonly Size NearSize = new Size(5, 5);
        /// <summary>
        /// Current gesture: idle, a new line following the mouse, an endpoint drag, or a whole-line
        /// move.
        /// </summary>
        D2SimpleProfileLineOperation.OperationMode operatingMode;
        /// <summary>
        /// Which endpoint follows the mouse during New or Edit. It can switch when rebuilding the
        /// line swaps its endpoints.
        /// </summary>
        D2SimpleProfileLineOperation.OperationPoint operatingPoint;
        /// <summary>
        /// Horizontal and Vertical keep the dragged point's Y or X at its old value while dragging
        /// or moving.
        /// </summary>
        public SimpleProfileLineEditMode Mode { get; set; } = SimpleProfileLineEditMode.Free;
        D2ViewerCtrl control;
        /// <summary>
        /// Image-space mouse position at the last move step, used to get the per-move offset in
        /// Move mode.
        /// </summary>
        Point prevMousePoint;
        /// <summary>
        /// ProfileLineRoi.Empty means there is no current line. Pick then reports nothing and the
        /// right-click cancel paths skip it.
        /// </summary>
        ProfileLineRoi currentLine = ProfileLineRoi.Empty;
        D2MagnifyOperation magnifyOperation;
        MeasurementResultTextOperation labelOperation;
        IViewerControlRenderer renderer;

        /// <summary>
        /// Location of a press that may still become a click. MouseMoveOnModel clears it once the
        /// drag passes the threshold or the magnifier starts dragging, and MouseUpOnModel always
        /// clears it. A new line is created only while it still holds a value.
        /// </summary>
        Point? mouseDownPos;
        /// <summary>
        /// Supplies the document's already drawn lines, which a left press can select.
        /// </summary>
        D2DocumentSimpleProfileLineDrawer documentProfileLineDrawer;

        public D2SimpleProfileLineOperation(D2ViewerCtrl _control,
            MeasurementResultTextOperation _labelOperation,
            IViewerControlRenderer _renderer,
            D2DocumentSimpleProfileLineDrawer documentProfileLineDrawer)
        {
            this.control = _control;
            this.labelOperation = _labelOperation;
            this.renderer = _renderer;
            // This instance creates the magnifier itself and releases it in Dispose.
            this.magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_control);
            this.documentProfileLineDrawer = documentProfileLineDrawer;
        }

        public void Dispose()
        {
            // Setting the field to null after disposing makes a second Dispose call do nothing.
            this.magnifyOperation?.Dispose();
            this.magnifyOperation = null;
        }

        public event EventHandler<MiraTo.D2Model.MD3EventArgs<MiraTo.D3Measurement.Profile.ProfileLineRoi>> ProfileLineSelected;

        public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperationStarted;
        public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperating;
        public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperationFinished;
        public event EventHandler ProfileLineOperationCancelled;

        public ProfileLineRoi CurrentProfileLine
        {
            get { return currentLine; }
            set { currentLine = value; }
        }

        /// <summary>
        /// Area the line must stay inside, in image coordinates. With clipping on it is the
        /// viewer's view bounds; otherwise it is the whole image.
        /// </summary>
        Rectangle ImageViewBounds
        {
            get
            {
                D3ViewerData viewerData = control.InnerControl.D3ViewerData;
                if (control.Clipping == true)
                {
                    return viewerData.ApplicationData.ViewBounds;
                }
                else
                {
                    // Width and height are reduced by one so that Right and Bottom equal the last
                    // pixel index. A 640x480 image gives Right 639 and Bottom 479, which matches
                    // the inclusive checks in PointOnImage and GetProtruded.
                    return new Rectangle(0, 0, viewerData.ModelData.ImageWidth - 1, viewerData.ModelData.ImageHeight - 1);
                }
            }
        }

        Size MagnifiedNearSize
        {
            get
            {
                // Keeps the pick area a constant size on screen. At magnification 2, 5 / 2 = 2.5
                // rounds up to 3 image pixels. At 0.5 it becomes 10 image pixels.
                return new Size((int)Math.Ceiling(NearSize.Width / control.InnerControl.Magnification),
                                (int)Math.Ceiling(NearSize.Height / control.InnerControl.Magnification));
            }
        }

        public void Initialize()
        {
            // Resetting the mode drops any gesture left half done before a re-initialize.
            operatingMode = OperationMode.None;
            labelOperation.Initialize(renderer);
        }

        public void Uninitialize()
        {
            operatingMode = OperationMode.None;
            labelOperation.Uninitialize();
        }

        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // Cleared first so that, if the label operation takes the press, a later move or
            // release does not treat it as a click on the model.
            mouseDownPos = null;

            // Labels get the press only when no gesture is running, so a press that fixes or
            // cancels a line is never taken by a label.
            if (this.operatingMode == OperationMode.None)
            {
                if (labelOperation.MouseDown(sender, e))
                {
                    return;
                }
            }

            // The view-space location is kept for the drag-threshold test, while ptMouse in image
            // coordinates is used for picking and editing.
            mouseDownPos = e.Location;
            Point ptMouse = new Point(e.ImageX, e.ImageY);

            if (e.Button == MouseButtons.Left)
            {
                if (!this.CurrentProfileLine.IsEmpty)
                {
                    // A second left press while a new line is following the mouse fixes that line.
                    // Clearing the press keeps the following release from starting another line.
                    if (this.operatingMode == OperationMode.New)
                    {
                        mouseDownPos = null;
                        this.operatingMode = OperationMode.None;
                        this.ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, CurrentProfileLine));
                        return;
                    }

                    // Endpoints are tested before the body, so a press near an endpoint edits that
                    // endpoint instead of moving the line.
                    D2SimpleProfileLineOperation.PickedRoiLocation pic = this.Pick(ptMouse, CurrentProfileLine);

                    if (pic != PickedRoiLocation.None)
                    {
                        ProfileLineRoi pl;
                        // Before a hit can start an edit, the line is fitted into the current
                        // bounds, for example after clipping or the view changed. If fitting
                        // changed it, the adjusted line is reported as a completed New operation,
                        // and the hit is tested again against the new position. If the press no
                        // longer touches the line, it is dropped.
                        SimpleProfileLineUtility.PutLineInBounds(this.ImageViewBounds, Mode, CurrentProfileLine, out pl);

                        if (!pl.Equals(CurrentProfileLine))
                        {
                            CurrentProfileLine = pl;

                            // The mode is New only while the Started event runs, then goes back to
                            // None before Finished. Handlers therefore see the same states as for
                            // a normal creation.
                            this.operatingMode = OperationMode.New;
                            this.operatingPoint = OperationPoint.None;

                            this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, CurrentProfileLine));

                            this.operatingMode = OperationMode.None;
                            this.ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, CurrentProfileLine));
                            pic = this.Pick(ptMouse, CurrentProfileLine);

                            if (pic == PickedRoiLocation.None)
                            {
                                mouseDownPos = null;
                                return;
                            }
                        }
                    }

                    // When the pick is None, the switch does nothing and control goes on to the
                    // document-line test below.
                    switch (pic)
                    {
                        case PickedRoiLocation.Start:
                            this.prevMousePoint = ptMouse;
                            this.operatingMode = OperationMode.Edit;
                            this.operatingPoint = OperationPoint.Start;
                            this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, CurrentProfileLine));
                            // Cursor.Current only changes the cursor until the next cursor update,
                            // so MouseMoveOnModel sets it again on each move.
                            Cursor.Current = Cursors.Hand;
                            return;

                        case PickedRoiLocation.End:
                            this.prevMousePoint = ptMouse;
                            this.operatingMode = OperationMode.Edit;
                            this.operatingPoint = OperationPoint.End;
                            this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, CurrentProfileLine));
                            Cursor.Current = Cursors.Hand;
                            return;

                        case PickedRoiLocation.Roi:
                            this.prevMousePoint = ptMouse;
                            this.operatingMode = OperationMode.Move;
                            this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.Move, CurrentProfileLine));
                            Cursor.Current = Cursors.SizeAll;
                            return;
                    }
                }

                // The press hit no part of the current line, or there is none. The first document
                // line within pick range raises ProfileLineSelected. The press is cleared so its
                // release does not start a new line.
                if (this.operatingMode == OperationMode.None)
                {
                    foreach (ProfileLineRoi line in this.documentProfileLineDrawer.DrawingLines)
                    {
                        if (PickedRoiLocation.None != Pick(ptMouse, line))
                        {
                            this.ProfileLineSelected?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(line));
                            mouseDownPos = null;
                            return;
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right press during any gesture throws away the current line and reports a
                // cancel. When idle, it goes on to the magnifier and the release decides what
                // happens.
                if (this.operatingMode != OperationMode.None)
                {
                    if (!this.CurrentProfileLine.IsEmpty)
                    {
                        this.CurrentProfileLine = ProfileLineRoi.Empty;
                        this.operatingMode = OperationMode.None;
                        this.ProfileLineOperationCancelled?.Invoke(this, EventArgs.Empty);
                        return;
                    }
                }
            }

            // Presses not used above go to the magnifier, which may start panning or zooming from
            // them.
            magnifyOperation.MouseDownOnModel(sender, e);
        }

        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            try
            {
                // A label drag started by the press owns the release, ahead of the magnifier and
                // the line gestures.
                if (labelOperation.IsOperating)
                {
                    labelOperation.MouseUp(sender, e);
                    return;
                }

                // A release that ends a pan goes only to the magnifier, so it never finishes or
                // starts a line.
                if (magnifyOperation.IsDragging)
                {
                    magnifyOperation.MouseUpOnModel(sender, e);
                    return;
                }

                Point ptMouse = new Point(e.ImageX, e.ImageY);

                switch (operatingMode)
                {
                    case OperationMode.None:
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                if (this.mouseDownPos.HasValue)
                                {
                                    // With clipping on, a line can only start at a point inside
                                    // the clipping area. Clicks outside it do nothing.
                                    if (!this.control.Clipping || D3ViewerUtility.IsPointInClippingArea(this.control.InnerControl.D3ViewerData, ptMouse))
                                    {
                                        // Start and end are both at the click. Setting
                                        // operatingPoint to Start makes the start follow the mouse
                                        // in MouseMoveOnModel while the end stays at the click,
                                        // until the next left press fixes the line in
                                        // MouseDownOnModel.
                                        CurrentProfileLine = SimpleProfileLineUtility.CreateProfileLineRoi(ptMouse, ptMouse, false);
                                        prevMousePoint = ptMouse;
                                        operatingMode = OperationMode.New;
                                        operatingPoint = OperationPoint.Start;

                                        this.ProfileLineOperationStarted?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.New, CurrentProfileLine));
                                    }
                                }
                            }
                            else if (e.Button == MouseButtons.Right)
                            {
                                // 현재 선이 있으면, 없애버린다. 
                                if (this.mouseDownPos.HasValue)
                                {
                                    // Only an idle right click that did not turn into a drag
                                    // clears the line. Right-dragging to pan keeps it.
                                    if (!this.CurrentProfileLine.IsEmpty)
                                    {
                                        this.CurrentProfileLine = ProfileLineRoi.Empty;
                                        this.ProfileLineOperationCancelled?.Invoke(this, EventArgs.Empty);
                                    }
                                }
                            }

                            break;
                        }

                    case OperationMode.Edit:
                        {
                            // The mode is reset before Finished is raised, so handlers see the
                            // operation as idle.
                            operatingMode = OperationMode.None;

                            // operatingPoint may differ from the endpoint first grabbed if the
                            // line was rebuilt with swapped endpoints while dragging. The event
                            // names the endpoint that is being dragged at release.
                            switch (this.operatingPoint)
                            {
                                case OperationPoint.Start:
                                    this.ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, CurrentProfileLine));
                                    break;
                                case OperationPoint.End:
                                    this.ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, CurrentProfileLine));
                                    break;
                            }

                            break;
                        }

                    case OperationMode.Move:
                        {
                            operatingMode = OperationMode.None;
                            this.ProfileLineOperationFinished?.Invoke(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.Move, CurrentProfileLine));
                            break;
                        }
                }
            }
            finally
            {
                // Runs on every path, including the early returns, so no press is left over for
                // the next release.
                this.mouseDownPos = null;
            }
        }

        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            if (labelOperation.IsOperating)
            {
                labelOperation.MouseMove(sender, e);
                return;
            }

            // While an idle left press is held, moves go to the magnifier. The press stops
            // counting as a click once the magnifier drags or the mouse passes the drag threshold.
            // Returning here also skips the hover cursor updates below.
            if (this.operatingMode == OperationMode.None)
            {
                // 시작점/끝점을 위치시키기 위한 드래그 와는 상관없이, 뷰 이동은 자유롭게 하도록 한다.
                if (e.Button == MouseButtons.Left)
                {
                    if (this.mouseDownPos != null)
                    {
                        this.magnifyOperation.MouseMoveOnModel(sender, e);
                        if (this.magnifyOperation.IsDragging == true)
                        {
                            this.mouseDownPos = null;
                            return;
                        }

                        if (MouseOperationUtility.IsDragSizeMoved(this.mouseDownPos.Value, e.Location))
                        {
                            this.mouseDownPos = null;
                        }
                        return;
                    }
                }
            }

            // A right press held over an existing line is handled the same way. This lets the
            // right-click clear in MouseUpOnModel tell a click from a pan.
            if (this.operatingMode == OperationMode.None)
            {
                if (!this.CurrentProfileLine.IsEmpty)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        if (mouseDownPos != null)
                        {
                            this.magnifyOperation.MouseMoveOnModel(sender, e);
                            if (this.magnifyOperation.IsDragging == true)
                            {
                                this.mouseDownPos = null;
                                return;
                            }

                            if (MouseOperationUtility.IsDragSizeMoved(this.mouseDownPos.Value, e.Location))
                            {
                                this.mouseDownPos = null;
                            }
                            return;
                        }
                    }
                }
            }

            // A pan that is already running gets every move until it ends.
            if (this.magnifyOperation.IsDragging == true)
            {
                this.magnifyOperation.MouseMoveOnModel(sender, e);
                return;
            }

            Point ptMouse = new Point(e.ImageX, e.ImageY);

            if (this.operatingMode == OperationMode.None)
            {
                if (!this.CurrentProfileLine.IsEmpty)
                {
                    // Hover feedback only: the cursor shows whether a press here would edit an
                    // endpoint or move the line.
                    PickedRoiLocation pic = this.Pick(ptMouse, CurrentProfileLine);
                    switch (pic)
                    {
                        case PickedRoiLocation.Start:
                        case PickedRoiLocation.End:
                            Cursor.Current = Cursors.Hand;
                            return;

                        case PickedRoiLocation.Roi:
                            Cursor.Current = Cursors.SizeAll;
                            return;

                        default:
                            Cursor.Current = Cursors.Default;
                            break;
                    }
                }
            }
            else
            {
                ProfileLineRoi profileLine = this.CurrentProfileLine;

                switch (this.operatingMode)
                {
                    case OperationMode.New:
                    case OperationMode.Edit:
                        switch (this.operatingPoint)
                        {
                            case OperationPoint.Start:
                                {
                                    // GetProtruded gives the offset that brings the point back
                                    // inside the bounds. Adding it clamps the point to the edge.
                                    // With Right 99 and x 105, the offset is -6, giving x 99.
                                    Point ptProt = GetProtruded(ptMouse);
                                    Point moved = MiraTo.D2Model.PointUtility.Translate(ptMouse, ptProt.X, ptProt.Y);
                                    // In Horizontal mode the dragged start keeps its old Y. In
                                    // Vertical mode it keeps its old X.
                                    switch (this.Mode)
                                    {
                                        case SimpleProfileLineEditMode.Horizontal:
                                            moved.Y = profileLine.Start.Y;
                                            break;

                                        case SimpleProfileLineEditMode.Vertical:
                                            moved.X = profileLine.Start.X;
                                            break;
                                    }
                                    // Events are raised only when the clamped position really
                                    // changes, so small moves inside one pixel or along a locked
                                    // axis send nothing.
                                    if (profileLine.Start != moved)
                                    {
                                        bool invert;
                                        CurrentProfileLine = SimpleProfileLineUtility.CreateProfileLineRoi(moved, profileLine.End, profileLine.FixedDirection, out invert);
                                        // Rebuilding the line with a fixed direction can swap its
                                        // endpoints. The point under the mouse is then the end, so
                                        // operatingPoint switches to keep it following the same
                                        // point on later moves.
                                        if (invert)
                                        {
                                            ProfileLineOperating(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, CurrentProfileLine));
                                            operatingPoint = OperationPoint.End;
                                        }
                                        else
                                        {
                                            ProfileLineOperating(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, CurrentProfileLine));
                                        }
                                    }
                                    Cursor.Current = Cursors.Hand;
                                    return;
                                }

                            case OperationPoint.End:
                                {
                                    Point ptProt = GetProtruded(ptMouse);
                                    Point moved = MiraTo.D2Model.PointUtility.Translate(ptMouse, ptProt.X, ptProt.Y);
                                    switch (this.Mode)
                                    {
                                        case SimpleProfileLineEditMode.Horizontal:
                                            moved.Y = profileLine.End.Y;
                                            break;

                                        case SimpleProfileLineEditMode.Vertical:
                                            moved.X = profileLine.End.X;
                                            break;
                                    }
                                    if (profileLine.End != moved)
                                    {
                                        bool invert;
                                        CurrentProfileLine = SimpleProfileLineUtility.CreateProfileLineRoi(profileLine.Start, moved, profileLine.FixedDirection, out invert);
                                        // Same swap handling as for the start. After a swap the
                                        // dragged point has become the start.
                                        if (invert)
                                        {
                                            ProfileLineOperating(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.StartingPoint, CurrentProfileLine));
                                            operatingPoint = OperationPoint.Start;
                                        }
                                        else
                                        {
                                            ProfileLineOperating(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.EndPoint, CurrentProfileLine));
                                        }
                                    }
                                    Cursor.Current = Cursors.Hand;
                                    return;
                                }
                        }
                        break;

                    case OperationMode.Move:
                        {
                            // Moves outside the bounds are ignored. prevMousePoint is not updated,
                            // so the next move back inside takes up the full offset.
                            if (!this.PointOnImage(ptMouse))
                            {
                                return;
                            }

                            // Offset since the last move. Moving from (10,10) to (13,8) shifts
                            // both endpoints by (3,-2).
                            int dx = ptMouse.X - this.prevMousePoint.X;
                            int dy = ptMouse.Y - this.prevMousePoint.Y;
                            switch (this.Mode)
                            {
                                // Horizontal mode measures dy from the line's start instead of
                                // from the last mouse position. The line jumps to the cursor's
                                // row: a start at y 40 and a cursor at y 55 give dy 15. Vertical
                                // mode does the same with X.
                                case SimpleProfileLineEditMode.Horizontal:
                                    dy = ptMouse.Y - profileLine.Start.Y;
                                    break;

                                case SimpleProfileLineEditMode.Vertical:
                                    dx = ptMouse.X - profileLine.Start.X;
                                    break;
                            }

                            Point moved1 = MiraTo.D2Model.PointUtility.Translate(profileLine.Start, dx, dy);
                            Point moved2 = MiraTo.D2Model.PointUtility.Translate(profileLine.End, dx, dy);

                            // Both endpoints get the same correction, first the one that brings
                            // the start inside the bounds, then the one for the end. The line's
                            // length and direction stay the same while it is pushed off an edge.
                            Point ptProt1 = GetProtruded(moved1);
                            moved1 = MiraTo.D2Model.PointUtility.Translate(moved1, ptProt1.X, ptProt1.Y);
                            moved2 = MiraTo.D2Model.PointUtility.Translate(moved2, ptProt1.X, ptProt1.Y);

                            Point ptProt2 = GetProtruded(moved2);
                            moved1 = MiraTo.D2Model.PointUtility.Translate(moved1, ptProt2.X, ptProt2.Y);
                            moved2 = MiraTo.D2Model.PointUtility.Translate(moved2, ptProt2.X, ptProt2.Y);

                            // The line is rebuilt and Operating is raised only when an endpoint
                            // actually moved.
                            if (profileLine.Start != moved1 || profileLine.End != moved2)
                            {
                                CurrentProfileLine = SimpleProfileLineUtility.CreateProfileLineRoi(moved1, moved2, profileLine.FixedDirection);
                                ProfileLineOperating(this, new SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode.Move, CurrentProfileLine));
                            }

                            // Updated even when the line did not move, so the next offset is
                            // measured from this position.
                            prevMousePoint = ptMouse;
                            Cursor.Current = Cursors.SizeAll;
                            return;
                        }
                }
            }

            // Idle moves with the current line empty, or not over it, reach the magnifier.
            magnifyOperation.MouseMoveOnModel(sender, e);
        }

        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            magnifyOperation.MouseWheelOnModel(sender, e);
        }

        public void MouseEnterOnModel(object sender, EventArgs e)
        {
        }

        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
        }

        enum OperationMode { None, New, Edit, Move };
        enum OperationPoint { None, Start, End };
        enum PickedRoiLocation { None, Start, End, Roi };

        /// <summary>
        /// Returns which part of the line lies within the magnified tolerance of the point, in the
        /// order start, end, body. On a very short line where both endpoints are in range, the
        /// start wins. An empty line always gives None.
        /// </summary>
        PickedRoiLocation Pick(Point ptMouse, ProfileLineRoi line)
        {
            if (line.IsEmpty)
            {
                return PickedRoiLocation.None;
            }

            Size magSize = MagnifiedNearSize;

            if (line.IsNearStart(ptMouse, magSize))
            {
                return PickedRoiLocation.Start;
            }

            if (line.IsNearEnd(ptMouse, magSize))
            {
                return PickedRoiLocation.End;
            }

            if (line.IsNear(ptMouse, magSize))
            {
                return PickedRoiLocation.Roi;
            }

            return PickedRoiLocation.None;
        }

        /// <summary>
        /// Inclusive on all four sides, matching ImageViewBounds, whose Right and Bottom are the
        /// last valid pixel.
        /// </summary>
        bool PointOnImage(PointF pt)
        {
            Rectangle rcImage = this.ImageViewBounds;
            return (pt.X >= rcImage.Left && pt.X <= rcImage.Right && pt.Y >= rcImage.Top && pt.Y <= rcImage.Bottom);
        }

        /// <summary>
        /// Returns the offset that moves the point back inside ImageViewBounds, or (0,0) if it is
        /// already inside. X and Y are corrected on their own: with bounds 0..99 by 0..79, the
        /// point (-3, 90) gives (3, -11).
        /// </summary>
        Point GetProtruded(Point pt)
        {
            Rectangle rcImage = this.ImageViewBounds;
            int dx = 0, dy = 0;
            if (pt.X < rcImage.Left)
            {
                dx = rcImage.Left - pt.X;
            }
            if (pt.Y < rcImage.Top)
            {
                dy = rcImage.Top - pt.Y;
            }
            if (pt.X > rcImage.Right)
            {
                dx = rcImage.Right - pt.X;
            }
            if (pt.Y > rcImage.Bottom)
            {
                dy = rcImage.Bottom - pt.Y;
            }
            return new Point(dx, dy);
        }
    }
}
