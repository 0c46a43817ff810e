/*
 * Implements a two-line parallel profile tool on a 2D image view, driven by the mouse through the
 * states held in enmDrawMode. Clicks draw a base line, then a click beside it fixes a
 * perpendicular measure line: the base line is extended across the image and a parallel line is
 * made through the click. After that, further clicks slide a measure segment between the two
 * parallel lines, and that segment is reported as the current result. MouseMoveOnModel previews
 * each step, MouseUpOnModel commits the state change, and MouseDownOnModel only starts drags. The
 * nested MeasuringProfileLine holds references to the same line objects and is handed to the model
 * drawer by Initialize and taken back by Uninitialize. Added results collect in currentResults, at
 * most ten per group.
 */
namespace MiraTo.M3DApp.Profile.D2
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Common.Forms;
    using Common.MeasurementResult;
    using D3Measurement;
    using D3Measurement.Profile;
    using D2Model;
    using D2Model.Drawing;
    using D2Model.Roi;
    using ProfileLineCursors;
    using M3DUI.Resources;
    using M3DUI.D2View;
    using MiraTo.D3Viewer.Core;

    /// <summary>2D平行プロファイル操作用クラスを表すクラスです。</summary>
    internal class D2ProfileParallelOperation : AbstractProfileOperation
    {
        /// <summary>
        /// Drawer that receives measuringProfile in Initialize and releases it in Uninitialize.
        /// </summary>
        private D2ProfileModelDrawer modelDrawer;
        /// <summary>
        /// Wraps the same line objects held in the fields below, so any ROI or Enabled change made
        /// here shows on the next Draw.
        /// </summary>
        private MeasuringProfileLine measuringProfile;
        /// <summary>
        /// The line the user draws; FixBaseLine replaces it with the same line extended from image
        /// edge to image edge.
        /// </summary>
        private D2Line drawingBaseLine;
        /// <summary>
        /// Second line, parallel to drawingBaseLine: it mirrors drawingBaseLine while the base line
        /// is being drawn and passes through the fixing click once FixBaseLine runs.
        /// </summary>
        private D2Line baseLine;
        private D2ProfileParallelCursorLine cursorLines;
        /// <summary>
        /// Results added to the current group; capped at MAX_GROUP_COUNT and cleared only by
        /// SetNewBaseLine.
        /// </summary>
        private List<ProfileResult> currentResults = new List<ProfileResult>();

        /// <summary>
        /// Current interaction state; MouseUpOnModel stores its new value last, so an early return
        /// there leaves the state unchanged.
        /// </summary>
        private DrawMode enmDrawMode;
        /// <summary>
        /// Last pointer position while the whole base line is dragged, so MoveBaseLine can apply
        /// step-by-step deltas.
        /// </summary>
        private Point ptPrev;

        /// <summary>
        /// int.MinValue sentinel makes sure the first move event is never treated as a repeat of
        /// the previous one.
        /// </summary>
        private Point oldMousePoint = new Point(int.MinValue, int.MinValue);
        private DrawMode oldDrawMode;
        private MeasurementResultTextOperation labelOperation;

        /// <summary>
        /// Upper bound on results per group, checked by AddResult and CanAddResult; the 11th add is
        /// rejected.
        /// </summary>
        const int MAX_GROUP_COUNT = 10;

        /// <summary>新規インスタンスを初期化します。</summary>
        public D2ProfileParallelOperation(D3MeasurementDocument _document, D2ViewerCtrl _control, MeasurementResultTextOperation _labelOperation, IProfileLineCursorCollection _profileLineCursors, D2ProfileModelDrawer _d2ProfileModelDrawer)
            : base(_document, _control, true, _profileLineCursors)
        {
            // Both base lines are dashed, which sets them apart from the solid cursor lines.
            this.modelDrawer = _d2ProfileModelDrawer;
            this.drawingBaseLine = new D2Line();
            this.drawingBaseLine.DashStyle = DashStyle.Dash;

            // Selecting or deselecting the measure line triggers a render and may hide the cursor
            // lines.
            this.drawingMeasureLine.SelectChanged += new EventHandler(this.drawingMeasureLine_SelectChanged);

            this.baseLine = new D2Line();
            this.baseLine.DashStyle = DashStyle.Dash;

            // カーソル線を初期化
            this.cursorLines = new D2ProfileParallelCursorLine(_profileLineCursors);
            // Cursor lines are solid but get the profile line's cursor dash pattern.
            this.SetPropertiesCursorLine(DashStyle.Solid, D2ProfileLine.CursorDashPattern);
            // Must run after cursorLines and both base lines exist, since the wrapper stores these
            // references as they are now.
            this.measuringProfile = new MeasuringProfileLine(this.drawingMeasureLine, this.drawingBaseLine, this.baseLine, this.cursorLines);
            this.labelOperation = _labelOperation;
        }

        /// <summary>
        /// Disposing the wrapper detaches its handler from the static scale event; the null check
        /// lets Dispose run more than once.
        /// </summary>
        public override void Dispose()
        {
            this.measuringProfile?.Dispose();
            this.measuringProfile = null;
            base.Dispose();
            this.labelOperation = null;
        }

        /// <summary>操作モードを取得します。</summary>
        public ParallelOperationMode OperationMode
        {
            // Folds the detailed states into the four modes callers see; the base-line drag states
            // all count as BaseLine, and only DrawMode.None gives None.
            get
            {
                switch (this.enmDrawMode)
                {
                    case DrawMode.DrawBaseLine:
                    case DrawMode.MoveBaseLineStart:
                    case DrawMode.MoveBaseLineEnd:
                    case DrawMode.MoveBaseLine:
                        return ParallelOperationMode.BaseLine;

                    case DrawMode.DrawMeasureLine:
                        return ParallelOperationMode.MeasureLine;

                    case DrawMode.ReserveMeasureLine:
                    case DrawMode.MoveReserveMeasureLine:
                        return ParallelOperationMode.ReserveLine;
                }
                return ParallelOperationMode.None;
            }
        }
        /// <summary>現在の結果を設定/取得します。</summary>
        public override ProfileResult CurrentResult
        {
            // Points the cursor lines at the new result and both current line ROIs, but shows them
            // only while the measure line is selected and the user is not in the middle of drawing
            // a line.
            set
            {
                base.CurrentResult = value;
                this.SetCursorLine(this.CurrentResult, this.drawingBaseLine.Roi, this.baseLine.Roi);

                if (this.drawingMeasureLine.Select)
                {
                    switch (this.enmDrawMode)
                    {
                        case DrawMode.DrawBaseLine:
                        case DrawMode.DrawMeasureLine:
                            break;

                        default:
                            this.EnabledCursorLine = true;
                            break;
                    }
                }
            }
        }

        /// <summary>測定結果を取得します</summary>
        public override ProfileResult[] MeasuringResults
        {
            // Gives null rather than an empty array when no result has been added.
            get
            {
                ProfileResult[] r = null;
                if (this.currentResults.Count > 0)
                {
                    r = this.currentResults.ToArray();
                }

                return r;
            }
        }

        /// <summary>
        /// True after the base line is finished and before the measure line is fixed.
        /// </summary>
        public bool FirstLineDrawing
        {
            get
            {
                return this.enmDrawMode == DrawMode.DrawMeasureLine;
            }
        }

        private bool EnabledCursorLine
        {
            set
            {
                this.cursorLines.Enabled = value;
            }
        }

        /// <summary>
        /// Shows or hides the base line and its parallel line together.
        /// </summary>
        private bool EnabledBaseLine
        {
            set
            {
                this.drawingBaseLine.Enabled = value;
                this.baseLine.Enabled = value;
            }
        }

        /// <summary>初期化処理。</summary>
        public override void Initialize()
        {
            // Resets the repeat-move filter so the first move after initialization is handled.
            this.oldDrawMode = DrawMode.None;
            this.oldMousePoint = new Point(int.MinValue, int.MinValue);

            // Also clears currentResults and sets the state to None; the state is set again below
            // for clarity of the final state.
            this.SetNewBaseLine();
            this.modelDrawer.SetMeasuringProfileLine(this.measuringProfile);
            this.measuringProfile.Enabled = true;

            this.enmDrawMode = DrawMode.None;
            this.EnabledCursorLine = false;
        }

        /// <summary>後作業。</summary>
        public override void Uninitialize()
        {
            // Detaches the wrapper from the drawer first, then hides every line and clears the
            // measure line's selection.
            this.modelDrawer.ResetMeasuringProfileLine(this.measuringProfile);

            this.drawingBaseLine.Enabled = false;
            this.baseLine.Enabled = false;
            this.drawingMeasureLine.Enabled = false;
            this.drawingMeasureLine.Select = false;
            this.EnabledCursorLine = false;
        }

        /// <summary>操作をキャンセルします。</summary>
        public override void CancelRoi()
        {
            // Hides all lines but keeps currentResults, then notifies listeners and goes back to
            // None.
            this.drawingBaseLine.Enabled = false;
            this.baseLine.Enabled = false;
            this.drawingMeasureLine.Enabled = false;
            this.EnabledCursorLine = false;

            this.FireCancelDrawingRoi();

            this.enmDrawMode = DrawMode.None;
        }

        /// <summary>モデルイメージ上でマウスボタンが押されたときの処理。</summary>
        public override void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // Only begins drags here; what the drag did is committed later in MouseUpOnModel.
            Size magnifiedNearSize = this.MagnifiedNearSize;
            bool bAction = false;
            Point ptMouse = new Point(e.ImageX, e.ImageY);

            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        DrawMode enmDrawModeTemp = this.enmDrawMode;
                        switch (enmDrawModeTemp)
                        {
                            // While waiting for the measure line, a press on the base line grabs
                            // it; start is tested before end and end before the body, so a press
                            // near an endpoint moves that endpoint rather than the whole line.
                            case DrawMode.DrawMeasureLine:
                                {
                                    if (!this.drawingBaseLine.Enabled)
                                    {
                                        // No visible base line means nothing to grab, so the press
                                        // falls through to the label or magnify handling below.
                                        break;
                                    }
                                    LineRoi roi = this.drawingBaseLine.Roi;
                                    if (roi.IsNearStart(ptMouse, magnifiedNearSize))
                                    {
                                        this.enmDrawMode = DrawMode.MoveBaseLineStart;
                                        this.ptPrev = ptMouse;
                                        bAction = true;
                                        break;
                                    }
                                    else if (roi.IsNearEnd(ptMouse, magnifiedNearSize))
                                    {
                                        this.enmDrawMode = DrawMode.MoveBaseLineEnd;
                                        this.ptPrev = ptMouse;
                                        bAction = true;
                                        break;
                                    }
                                    else if (roi.IsNear(ptMouse, magnifiedNearSize))
                                    {
                                        this.enmDrawMode = DrawMode.MoveBaseLine;
                                        this.ptPrev = ptMouse;
                                        bAction = true;
                                        break;
                                    }
                                }
                                break;

                            // Pressing on the reserved measure segment starts dragging it between
                            // the parallel lines.
                            case DrawMode.ReserveMeasureLine:
                                if (this.drawingMeasureLine.Enabled)
                                {
                                    if (this.drawingMeasureLine.Roi.IsNear(ptMouse, magnifiedNearSize))
                                    {
                                        this.enmDrawMode = DrawMode.MoveReserveMeasureLine;
                                        this.FireRedrawingRoi();
                                        bAction = true;
                                    }
                                }
                                break;
                        }
                        break;
                    }

                case MouseButtons.Right:
                    break;
            }

            // When no line was grabbed, the label operation gets the press first, and only in None
            // or ReserveMeasureLine; otherwise, or if it declines, the press goes to the magnify
            // operation.
            if (!bAction)
            {
                bool enableLabelDraw = false;
                if (this.enmDrawMode == DrawMode.ReserveMeasureLine || this.enmDrawMode == DrawMode.None)
                {
                    enableLabelDraw = this.labelOperation.MouseDown(sender, e);
                }
                if (!enableLabelDraw)
                {
                    this.magnifyOperation.MouseDownOnModel(sender, e);
                }
            }
        }
        /// <summary>モデルイメージ上でマウスボタンが離されたときの処理。</summary>
        public override void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            // A label drag or magnify drag in progress takes the release, and no line state
            // changes.
            if (this.labelOperation.IsOperating)
            {
                this.labelOperation.MouseUp(sender, e);
                return;
            }
            else if (this.magnifyOperation.IsDragging)
            {
                this.magnifyOperation.MouseUpOnModel(sender, e);
                return;
            }
            Point ptMouse = new Point(e.ImageX, e.ImageY);
            bool bBaseLineRedraw = false;
            bool bMeasureLineRedraw = false;
            bool bResultMove = false;
            bool bAutoAdding = false;
            // The new state is collected here and stored at the end, after the result-fix
            // callbacks succeed.
            DrawMode enmDrawModeNew = this.enmDrawMode;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    switch (this.enmDrawMode)
                    {
                        // With nothing drawn, a click near an existing result selects it;
                        // otherwise it starts a zero-length base line at the click, with the
                        // parallel line given the same ROI.
                        case DrawMode.None:
                            {
                                ProfileResult nearResult = this.CheckNearResults(ptMouse);
                                if (nearResult != null)
                                {
                                    //結果を選択した
                                    this.FireSelectedResult(nearResult);
                                }
                                else
                                {
                                    // Clicks outside the image start nothing.
                                    if (!this.IsInImage(ptMouse))
                                    {
                                        return;
                                    }
                                    this.drawingBaseLine.Roi = new LineRoi(ptMouse, ptMouse);
                                    this.baseLine.Roi = this.drawingBaseLine.Roi;
                                    this.drawingBaseLine.Enabled = true;
                                    enmDrawModeNew = DrawMode.DrawBaseLine;
                                    bBaseLineRedraw = true;
                                }
                                break;
                            }

                        // Second click fixes the base line's end and moves on to placing the
                        // measure line; setting Select raises SelectChanged, which renders.
                        case DrawMode.DrawBaseLine:
                            this.MoveBaseLineEnd(ptMouse);
                            this.baseLine.Roi = this.drawingBaseLine.Roi;
                            enmDrawModeNew = DrawMode.DrawMeasureLine;
                            this.drawingMeasureLine.Select = true;
                            bBaseLineRedraw = true;
                            this.FireRedrawingRoi();
                            break;

                        // The endpoint and body drags all end back in DrawMeasureLine with the
                        // final pointer position applied.
                        case DrawMode.MoveBaseLineStart:
                            this.MoveBaseLineStart(ptMouse);
                            enmDrawModeNew = DrawMode.DrawMeasureLine;
                            bBaseLineRedraw = true;
                            break;

                        case DrawMode.MoveBaseLineEnd:
                            this.MoveBaseLineEnd(ptMouse);
                            enmDrawModeNew = DrawMode.DrawMeasureLine;
                            bBaseLineRedraw = true;
                            break;

                        case DrawMode.MoveBaseLine:
                            this.MoveBaseLine(ptMouse);
                            enmDrawModeNew = DrawMode.DrawMeasureLine;
                            bBaseLineRedraw = true;
                            break;

                        // Fixing click: FixBaseLine extends the base line and makes the parallel
                        // line through the click, then the measure line is taken from the click to
                        // its foot on the extended line.
                        case DrawMode.DrawMeasureLine:
                            if (!this.IsInImage(ptMouse))
                            {
                                return;
                            }
                            {
                                LineRoi oldBaseLine = this.drawingBaseLine.Roi;
                                this.FixBaseLine(ptMouse);
                                this.SetMeasureLineRoi(ptMouse);
                                // An empty measure line means the click lay on the base line or
                                // its foot left the image; the base line ROI is then restored, the
                                // parallel line is hidden and the state stays DrawMeasureLine.
                                if (!this.drawingMeasureLine.Roi.IsEmpty)
                                {
                                    enmDrawModeNew = DrawMode.ReserveMeasureLine;
                                    this.EnabledCursorLine = true;
                                    bResultMove = true;
                                }
                                else
                                {
                                    this.drawingBaseLine.Roi = oldBaseLine;
                                    this.baseLine.Enabled = false;
                                }
                            }
                            break;

                        // In the reserve state a click near a result selects it; otherwise the
                        // measure segment jumps to the click and, when bAutoAdd is set, the result
                        // is added once it has been fixed below.
                        case DrawMode.ReserveMeasureLine:
                            {
                                ProfileResult nearResult = this.CheckNearResults(ptMouse);
                                if (nearResult != null)
                                {
                                    //結果を選択した
                                    this.FireSelectedResult(nearResult);
                                }
                                else
                                {
                                    this.MoveReservationLine(ptMouse);
                                    this.drawingMeasureLine.Enabled = true;
                                    this.drawingMeasureLine.Select = true;
                                    bMeasureLineRedraw = true;
                                    this.FireDrawingRoi();
                                    if (this.bAutoAdd)
                                    {
                                        bAutoAdding = true;
                                    }
                                }
                                break;
                            }
                        // Ends a segment drag with the final position and returns to the reserve
                        // state.
                        case DrawMode.MoveReserveMeasureLine:
                            this.MoveReservationLine(ptMouse);
                            bResultMove = true;
                            enmDrawModeNew = DrawMode.ReserveMeasureLine;
                            break;
                    }
                    break;

                // Right click cancels only while a line is being drawn or dragged; in the reserve
                // states it does nothing here.
                case MouseButtons.Right:
                    switch (this.enmDrawMode)
                    {
                        case DrawMode.None:
                            break;

                        case DrawMode.DrawBaseLine:
                        case DrawMode.MoveBaseLineStart:
                        case DrawMode.MoveBaseLineEnd:
                        case DrawMode.MoveBaseLine:
                        case DrawMode.DrawMeasureLine:
                            {
                                this.KillContextMenu();
                                this.CancelRoi();
                                // CancelRoi has already set None, so this copy keeps the final
                                // assignment from restoring the earlier state.
                                enmDrawModeNew = this.enmDrawMode;
                                break;
                            }
                    }
                    break;
            }
            // If the listener rejects a moved or newly fixed segment, the whole drawing is
            // cancelled; the return skips the state update and auto-add.
            if (bResultMove)
            {
                if (!this.FireCurrentResultFixed(this.drawingMeasureLine.Roi))
                {
                    this.CancelRoi();
                    return;
                }
            }
            else if (bMeasureLineRedraw)
            {
                // A rejected reserve click hides only the measure line and keeps the base lines
                // and the state.
                if (!this.FireCurrentResultFixed(this.drawingMeasureLine.Roi))
                {
                    this.drawingMeasureLine.Enabled = false;
                    this.drawingMeasureLine.Select = false;
                    this.FireCancelDrawingRoi();
                    return;
                }
            }
            else
            {
                if (bBaseLineRedraw)
                {
                    this.control.Render();
                }
            }
            // Auto-add runs only after the segment was accepted above.
            if (bAutoAdding)
            {
                this.FireAddResultAuto();
            }

            this.enmDrawMode = enmDrawModeNew;
        }

        /// <summary>モデルイメージ上でマウスが移動したときの処理。</summary>
        public override void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            // Repeated events with the same image point and state are dropped, so the label
            // operation does not see them either.
            Point ptMouse = new Point(e.ImageX, e.ImageY);

            if ((this.oldDrawMode == this.enmDrawMode) && (this.oldMousePoint == ptMouse))
            {
                return;
            }
            if (this.labelOperation.IsOperating)
            {
                this.labelOperation.MouseMove(sender, e);
                return;
            }
            this.oldDrawMode = this.enmDrawMode;
            this.oldMousePoint = ptMouse;

            bool bMeasureLineRedraw = false;
            bool bBaseLineRedraw = false;
            bool bResultMove = false;

            DrawMode enmDrawModeTemp = this.enmDrawMode;
            switch (enmDrawModeTemp)
            {
                // Called for its hover side effects; the returned result is not used here.
                case DrawMode.None:
                    this.CheckNearResults(ptMouse);
                    break;

                // Near the base line the measure preview is hidden so the line can be grabbed;
                // elsewhere the measure line follows the pointer and, while the parallel line is
                // disabled, its ROI is updated to pass through the pointer.
                case DrawMode.DrawMeasureLine:
                    {
                        bool isNearBase = false;
                        if (this.drawingBaseLine.Enabled)
                        {
                            isNearBase = this.CheckNearby(ptMouse, this.drawingBaseLine.Roi);
                        }

                        if (!isNearBase)
                        {
                            this.SetMeasureLineRoi(ptMouse);
                            if (!this.baseLine.Enabled && this.IsInImage(ptMouse))
                            {
                                // Only the parallel line through the pointer is needed for the
                                // preview, so the extended base line is discarded.
                                this.CreateFixedBaseLine(ptMouse, out var _, out var baseLineRoi2);
                                this.baseLine.Roi = baseLineRoi2;
                            }
                        }
                        this.drawingMeasureLine.Enabled = !isNearBase;
                        bMeasureLineRedraw = true;
                        break;
                    }
                // Hovering near the measure segment takes priority over hovering near results.
                case DrawMode.ReserveMeasureLine:
                    if (!this.CheckNearbyDrawingRoi(ptMouse))
                    {
                        this.CheckNearResults(ptMouse);
                    }
                    break;

                case DrawMode.DrawBaseLine:
                    this.MoveBaseLineEnd(ptMouse);
                    this.baseLine.Roi = this.drawingBaseLine.Roi;
                    bBaseLineRedraw = true;
                    break;

                case DrawMode.MoveBaseLineStart:
                    this.MoveBaseLineStart(ptMouse);
                    bBaseLineRedraw = true;
                    break;

                case DrawMode.MoveBaseLineEnd:
                    this.MoveBaseLineEnd(ptMouse);
                    bBaseLineRedraw = true;
                    break;

                case DrawMode.MoveBaseLine:
                    this.MoveBaseLine(ptMouse);
                    bBaseLineRedraw = true;
                    break;

                case DrawMode.MoveReserveMeasureLine:
                    this.MoveReservationLine(ptMouse);
                    bResultMove = true;
                    break;
            }

            // Only one follow-up runs, in this order; the magnify operation gets the move only
            // when no line changed.
            if (bMeasureLineRedraw)
            {
                this.FireCurrentResultChanged(this.drawingMeasureLine.Roi);
            }
            else if (bResultMove)
            {
                this.FireCurrentResultMoved(this.drawingMeasureLine.Roi);
            }
            else if (bBaseLineRedraw)
            {
                this.control.Render();
            }
            else
            {
                this.magnifyOperation.MouseMoveOnModel(sender, e);
            }
        }

        /// <summary>測定結果を追加します。</summary>
        /// <param name="result">測定結果。</param>
        /// <returns>追加成否。</returns>
        public override bool AddResult(ProfileResult result)
        {
            // Adds only while a measure segment is shown and in a reserve state; rejects a full
            // group and a result already listed, found by IndexOf.
            if (!this.drawingMeasureLine.Enabled)
            {
                return false;
            }
            if (this.currentResults.Count >= MAX_GROUP_COUNT)
            {
                return false;
            }
            switch (this.enmDrawMode)
            {
                case DrawMode.ReserveMeasureLine:
                case DrawMode.MoveReserveMeasureLine:
                    {
                        // The first result opens a new group in the document and snaps the cursor
                        // lines to it; later ones join that group.
                        bool bFirst = (this.currentResults.Count == 0);
                        if (this.currentResults.IndexOf(result) >= 0)
                        {
                            return false;
                        }
                        this.currentResults.Add(result);
                        if (!bFirst)
                        {
                            this.document.Results.AddByGroup(result);
                        }
                        else
                        {
                            this.document.Results.AddByNewGroup(result);
                            this.SetCursorLine(result, this.drawingBaseLine.Roi, this.baseLine.Roi);
                        }
                        // Once any result is added, cursor lines and both base lines are hidden
                        // until RemoveResult empties the list.
                        this.EnabledCursorLine = false;
                        this.EnabledBaseLine = false;
                        return true;
                    }
            }
            return false;
        }

        /// <summary>測定結果を削除します。</summary>
        /// <param name="result">測定結果。</param>
        public override void RemoveResult(ProfileResult result)
        {
            // Removing the last result while a drawing state is still active shows the base lines
            // and cursor lines again.
            this.currentResults.Remove(result);
            if (this.currentResults.Count == 0 && this.enmDrawMode != DrawMode.None)
            {
                this.EnabledCursorLine = true;
                this.EnabledBaseLine = true;
            }
        }

        /// <summary>新規基準／サンプルの作成。</summary>
        public override void NewBaseLine()
        {
            // Starts over: clears the group and hides the base lines and cursor lines.
            this.SetNewBaseLine();
        }

        /// <summary>カーソルラインを消去する。</summary>
        public override void EraseCursorLine()
        {
            this.cursorLines.Enabled = false;
        }

        /// <summary>結果追加の可能性。</summary>
        /// <returns>可能ならばtrue。</returns>
        public override bool CanAddResult()
        {
            // Same checks as AddResult except duplicates, but a full group shows a message; that
            // message only appears when the first two checks pass.
            if (!this.drawingMeasureLine.Enabled)
            {
                return false;
            }

            if (
                this.enmDrawMode != DrawMode.ReserveMeasureLine
                && this.enmDrawMode != DrawMode.MoveReserveMeasureLine
                )
            {
                return false;
            }

            if (this.currentResults.Count >= MAX_GROUP_COUNT)
            {
                M3DMessageBox.Show(string.Format(MessageResource.ParallelMaxAdded, MAX_GROUP_COUNT));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Constrains a dragged endpoint: in Horizontal mode it takes the other end's X, so the
        /// base line is vertical and its perpendicular measure lines are horizontal; Vertical mode
        /// is the reverse. Example: other end (10,20), pointer (50,80) in Horizontal gives (10,80).
        /// </summary>
        private Point GetBaseLineEndLocation(Point point, Point otherPoint)
        {
            switch (this.Mode)
            {
                case ProfileEditMode.Horizontal:
                    point.X = otherPoint.X;
                    break;

                case ProfileEditMode.Vertical:
                    point.Y = otherPoint.Y;
                    break;
            }

            return point;
        }

        /// <summary>
        /// The fixed end is the reference for the constraint, so the start is moved relative to the
        /// end.
        /// </summary>
        private void MoveBaseLineStart(Point ptMouse)
        {
            var pt = this.GetBaseLineEndLocation(ptMouse, this.drawingBaseLine.Roi.End);
            this.drawingBaseLine.Roi = base.MoveStart(this.drawingBaseLine.Roi, pt);
        }

        private void MoveBaseLineEnd(Point ptMouse)
        {
            var pt = this.GetBaseLineEndLocation(ptMouse, this.drawingBaseLine.Roi.Start);
            this.drawingBaseLine.Roi = base.MoveEnd(this.drawingBaseLine.Roi, pt);
        }

        /// <summary>
        /// Shifts the line by the change since the last event; prev (100,100) and pointer (105,98)
        /// move it by (5,-2).
        /// </summary>
        private void MoveBaseLine(Point ptMouse)
        {
            int subX = ptMouse.X - this.ptPrev.X;
            int subY = ptMouse.Y - this.ptPrev.Y;

            this.drawingBaseLine.Roi = base.Move(this.drawingBaseLine.Roi, subX, subY);
            this.ptPrev = ptMouse;
        }

        /// <summary>
        /// Finds the foot of the perpendicular from the pointer to the base line: direct for
        /// vertical or horizontal lines, otherwise by intersecting the perpendicular with it and
        /// rounding up. Example: base (0,0)-(10,10), pointer (10,0) gives foot (5,5).
        /// </summary>
        private void SetMeasureLineRoi(Point ptMouse)
        {
            LineRoi roiBase = this.drawingBaseLine.Roi;
            Point ptIntersection;

            if (roiBase.Start.X == roiBase.End.X)
            {
                ptIntersection = new Point(roiBase.Start.X, ptMouse.Y);
            }
            else if (roiBase.Start.Y == roiBase.End.Y)
            {
                ptIntersection = new Point(ptMouse.X, roiBase.Start.Y);
            }
            else
            {
                LinearFunction funcBase = new LinearFunction(roiBase.Start, roiBase.End);
                LinearFunction funcVertical = funcBase.GetVerticalLine(ptMouse);
                ptIntersection = Point.Ceiling(funcVertical.GetIntersection(funcBase));
            }

            // No segment when the pointer is on the line (foot equals pointer) or the foot lies
            // outside the image.
            var create = true;
            if (ptIntersection == ptMouse)
            {
                create = false;
            }
            else if (!this.IsInImage(ptIntersection))
            {
                create = false;
            }

            if (create)
            {
                this.drawingMeasureLine.Roi = new ProfileLineRoi(ptMouse, ptIntersection, false);
            }
            else
            {
                this.drawingMeasureLine.Roi = ProfileLineRoi.Empty;
            }
        }

        /// <summary>
        /// Outputs two lines: the base line extended across the whole image, and a parallel line of
        /// the same slope through the pointer, also spanning the image.
        /// </summary>
        private void CreateFixedBaseLine(Point ptMouse, out LineRoi fixedBaseLineRoi1, out LineRoi fixedBaseLineRoi2)
        {
            Size sizeImage = this.document.Data.ModelData.ImageSize;
            var baseLineRoi = this.drawingBaseLine.Roi;

            if (baseLineRoi.Start.X == baseLineRoi.End.X)
            {
                // 垂直線に対して、延長線と指定位置を通る垂線を作成する。
                fixedBaseLineRoi1 = new LineRoi(baseLineRoi.Start.X, 0, baseLineRoi.End.X, sizeImage.Height);
                fixedBaseLineRoi2 = new LineRoi(ptMouse.X, 0, ptMouse.X, sizeImage.Height);
            }
            else if (baseLineRoi.Start.Y == baseLineRoi.End.Y)
            {
                // 水平線に対して、延長線と指定位置を通る水平線を作成する。
                fixedBaseLineRoi1 = new LineRoi(0, baseLineRoi.Start.Y, sizeImage.Width, baseLineRoi.End.Y);
                fixedBaseLineRoi2 = new LineRoi(0, ptMouse.Y, sizeImage.Width, ptMouse.Y);
            }
            else
            {
                // その他の斜線に対して、延長線で補正した線を作成する。
                LinearFunction baseLine = new LinearFunction(baseLineRoi.Start, baseLineRoi.End);
                // The slanted case clips both lines to the image rectangle and uses its first two
                // intersection points as the ends.
                Rectangle rectImage = new Rectangle(new Point(0, 0), sizeImage);
                PointF[] points = baseLine.GetIntersection(rectImage);
                fixedBaseLineRoi1 = new LineRoi(Point.Ceiling(points[0]), Point.Ceiling(points[1]));

                // 指定位置を通る新規傾き
                var createdLine = new LinearFunction(baseLine.Slope, ptMouse);
                points = createdLine.GetIntersection(rectImage);
                fixedBaseLineRoi2 = new LineRoi(Point.Ceiling(points[0]), Point.Ceiling(points[1]));
            }
        }

        /// <summary>
        /// Extended base line replaces the drawn one, and the parallel line becomes visible.
        /// </summary>
        private void FixBaseLine(Point ptMouse)
        {
            LineRoi fixedRoi1, fixedRoi2;
            this.CreateFixedBaseLine(ptMouse, out fixedRoi1, out fixedRoi2);

            this.drawingBaseLine.Roi = fixedRoi1;
            this.baseLine.Roi = fixedRoi2;
            this.baseLine.Enabled = true;
        }

        /// <summary>
        /// Cursor lines need the result, both parallel lines and the image size to place
        /// themselves.
        /// </summary>
        private void SetCursorLine(ProfileResult profileResult, LineRoi baseLineRoi1, LineRoi baseLineRoi2)
        {
            this.cursorLines.ProfileResult = profileResult;
            this.cursorLines.BaseLineRoi1 = baseLineRoi1;
            this.cursorLines.BaseLineRoi2 = baseLineRoi2;
            this.cursorLines.ImageSize = this.document.Data.ModelData.ImageSize;
        }

        /// <summary>
        /// Places the measure segment across the two parallel lines through the pointer; a pointer
        /// or foot outside the image leaves the segment unchanged. Example: base at x=20, parallel
        /// at x=60, pointer (40,75) gives (20,75)-(60,75).
        /// </summary>
        private void MoveReservationLine(Point pt)
        {
            LineRoi roiBase = this.drawingBaseLine.Roi;
            LineRoi roiBase2 = this.baseLine.Roi;

            if (roiBase.Start.X == roiBase.End.X)
            {
                if (this.IsInImage(pt))
                {
                    this.drawingMeasureLine.Roi = new ProfileLineRoi(new Point(roiBase.Start.X, pt.Y), new Point(roiBase2.Start.X, pt.Y), false);
                }
            }
            else if (roiBase.Start.Y == roiBase.End.Y)
            {
                if (this.IsInImage(pt))
                {
                    this.drawingMeasureLine.Roi = new ProfileLineRoi(new Point(pt.X, roiBase.Start.Y), new Point(pt.X, roiBase2.Start.Y), false);
                }
            }
            else
            {
                // The perpendicular to the base line is also perpendicular to the parallel line,
                // so both feet lie on one straight segment.
                LinearFunction funcBase = new LinearFunction(roiBase.Start, roiBase.End);
                LinearFunction funcBase2 = new LinearFunction(roiBase2.Start, roiBase2.End);
                LinearFunction funcVertical = funcBase.GetVerticalLine(pt);
                PointF ptIntersection1 = funcVertical.GetIntersection(funcBase);
                PointF ptIntersection2 = funcVertical.GetIntersection(funcBase2);

                if (this.IsInImage(ptIntersection1) && this.IsInImage(ptIntersection2))
                {
                    this.drawingMeasureLine.Roi = new ProfileLineRoi(Point.Ceiling(ptIntersection1), Point.Ceiling(ptIntersection2), false);
                }
            }
        }

        /// <summary>
        /// Leaves the drawing ROIs as they are but hides them, so the next click in None starts a
        /// fresh base line.
        /// </summary>
        private void SetNewBaseLine()
        {
            this.enmDrawMode = DrawMode.None;
            this.currentResults.Clear();

            this.drawingBaseLine.Enabled = false;
            this.baseLine.Enabled = false;
            this.EnabledCursorLine = false;
        }

        private void SetPropertiesCursorLine(DashStyle ds, float[] dp)
        {
            this.cursorLines.DashStyle = ds;
            this.cursorLines.DashPattern = dp;
        }

        #region イベントハンドラ

        /// <summary>測定ラインの有効状態が変更したとき。</summary>
        private void drawingMeasureLine_SelectChanged(object sender, EventArgs e)
        {
            // Deselecting hides the cursor lines; every selection change renders.
            if (!this.drawingMeasureLine.Select)
            {
                this.EnabledCursorLine = false;
            }
            this.control.Render();
        }

        #endregion

        /// <summary>
        /// States in workflow order: draw base line, adjust it, fix the measure line, then place or
        /// drag the segment.
        /// </summary>
        private enum DrawMode
        {
            None,
            DrawBaseLine,
            MoveBaseLineStart,
            MoveBaseLineEnd,
            MoveBaseLine,
            DrawMeasureLine,
            ReserveMeasureLine,
            MoveReserveMeasureLine,
        }

        /// <summary>モデルドローワー</summary>
        private class MeasuringProfileLine : ID2MeasuringProfileLine
        {
            /// <summary>
            /// References to the outer operation's objects, not copies, so edits there appear here.
            /// </summary>
            private D2ProfileLine drawingMeasureLine;
            private D2Line drawingBaseLine;
            private D2Line baseLine;
            private D2ProfileParallelCursorLine cursorLines;

            /// <summary>
            /// When false, Draw shows nothing at all.
            /// </summary>
            public bool Enabled { get; set; } = true;

            /// <summary>
            /// Subscribes to a static event, so Dispose must run to detach this instance.
            /// </summary>
            public MeasuringProfileLine(D2ProfileLine _drawingMeasureLine, D2Line _drawingBaseLine, D2Line _baseLine, D2ProfileParallelCursorLine _cursorLines)
            {
                this.drawingMeasureLine = _drawingMeasureLine;
                this.drawingBaseLine = _drawingBaseLine;
                this.baseLine = _baseLine;
                this.cursorLines = _cursorLines;
                this.SetLineWidth();
                M3DApplicationScale.Changed += this.AutoFontSize_Changed;
            }

            public void Dispose()
            {
                M3DApplicationScale.Changed -= this.AutoFontSize_Changed;
            }

            /// <summary>
            /// One color for the measure line and both base lines; cursor lines are not changed
            /// here.
            /// </summary>
            public Color Color
            {
                set
                {
                    this.drawingMeasureLine.Color = value;
                    drawingBaseLine.Color = value;
                    baseLine.Color = value;
                }
            }
            public Color SelectedColor
            {
                set
                {
                    this.drawingMeasureLine.SelectedColor = value;
                }
            }
            public Color DirectProfileColor
            {
                set
                {
                    this.drawingMeasureLine.DirectProfileColor = value;
                }
            }
            /// <summary>
            /// Affects only the measure line; base and cursor line widths come from SetLineWidth.
            /// </summary>
            public int LineWidth
            {
                set
                {
                    this.drawingMeasureLine.LineWidth = value;
                }
            }
            public bool VisibleProfile
            {
                set
                {
                    this.drawingMeasureLine.VisibleProfile = value;
                }
            }

            /// <summary>
            /// Draw order puts the base lines underneath, then the measure line, then the cursor
            /// lines on top.
            /// </summary>
            public void Draw(Graphics g, Rectangle clipRect)
            {
                if (!this.Enabled)
                {
                    return;
                }

                if (this.drawingBaseLine.Enabled)
                {
                    this.drawingBaseLine.Draw(g, clipRect);
                }
                if (this.baseLine.Enabled)
                {
                    this.baseLine.Draw(g, clipRect);
                }
                this.drawingMeasureLine.Draw(g, clipRect);
                if (this.cursorLines.Enabled)
                {
                    this.cursorLines.Draw(g, clipRect);
                }
            }
            private void AutoFontSize_Changed(object sender, EventArgs e)
            {
                this.SetLineWidth();
            }
            /// <summary>
            /// Recomputes widths from the application scale whenever it changes.
            /// </summary>
            private void SetLineWidth()
            {
                drawingBaseLine.Width = M3DApplicationScale.GetLineDrawingWidthF(1);
                baseLine.Width = M3DApplicationScale.GetLineDrawingWidthF(1);
                cursorLines.Width = M3DApplicationScale.GetLineDrawingWidthF(1);
            }
        }

        /// <summary>
        /// Hides the control's context menu if it has one, otherwise the parent form's, before a
        /// right-click cancel.
        /// </summary>
        private void KillContextMenu()
        {
            if (this.control.ContextMenuStrip != null)
            {
                this.control.ContextMenuStrip.Visible = false;
            }
            else
            {
                if (control.ParentForm.ContextMenuStrip != null)
                {
                    control.ParentForm.ContextMenuStrip.Visible = false;
                }
            }
        }

    }
}
