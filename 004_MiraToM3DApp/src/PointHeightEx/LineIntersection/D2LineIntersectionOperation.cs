/*
 * Lets the user place two line segments on a 2D image view, edit and drag them, and tracks the
 * point where their lines cross, using mouse events passed on from the view. A left click either
 * grabs an existing segment's end or body, or starts a new one. A new segment is set by two
 * clicks: the first fixes both ends, mouse moves drag Point2, and the second click commits it. A
 * click can instead copy a line from an existing line-intersection result. Every change ends in
 * UpdateIntersection, which clears both segments if one leaves the valid area, places the crossing
 * marker, sets the dashed auxiliary segments and raises IntersectionChanged. Initialize must run
 * before the mouse handlers, because it registers all figures with the model manager, and
 * Uninitialize undoes that.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;

    internal class D2LineIntersectionOperation : ID2PointHeightExOperation
    {
        /// <summary>
        /// Hit-test radius in screen pixels. IsNear(Point, Point) compares the squared distance
        /// with Near * Near = 25, and the segment hit test uses a Near by Near tolerance.
        /// </summary>
        private const int Near = 5;

        private D2ViewerCtrl d2Control;
        private ID2ViewerControlRenderer renderer;
        private D2MagnifyOperation magnifyOperation;
        private MeasurementResultTextOperation resultTextOperation;
        private HeightMeasurementPointSnapping operationSnapping;

        /// <summary>
        /// The two user segments. A segment whose Enabled flag is false is a free slot; MouseDown
        /// fills segment0 first, then segment1.
        /// </summary>
        private MiraTo.D2Model.Drawing.D2SegmentD segment0;
        private MiraTo.D2Model.Drawing.D2SegmentD segment1;
        /// <summary>
        /// Holds the same two objects as segment0 and segment1, so index i here pairs with
        /// auxiliarySegments[i] in every loop.
        /// </summary>
        private MiraTo.D2Model.Drawing.D2SegmentD[] segments;

        /// <summary>
        /// Dashed companions of the user segments. When the crossing point lies beyond a segment,
        /// the companion at the same index holds that segment stretched toward it, and Segments
        /// reports the companion instead.
        /// </summary>
        private MiraTo.D2Model.Drawing.D2SegmentD auxiliarySegment0;
        private MiraTo.D2Model.Drawing.D2SegmentD auxiliarySegment1;
        /// <summary>
        /// Indexed in step with segments; UpdateIntersection relies on both arrays having the same
        /// length.
        /// </summary>
        private MiraTo.D2Model.Drawing.D2SegmentD[] auxiliarySegments;

        /// <summary>
        /// Preview of a line from an existing result that a click would copy. MouseMove shows it
        /// only while a slot is free.
        /// </summary>
        private MiraTo.D2Model.Drawing.D2SegmentD hoveringSegment;
        /// <summary>
        /// Marker at the computed crossing point; its Enabled flag decides whether Intersection
        /// returns a value.
        /// </summary>
        private D2HeightMeasurementPosDrawer intersection;

        /// <summary>
        /// Segment under edit, or null when editMode is None.
        /// </summary>
        private MiraTo.D2Model.Drawing.D2SegmentD currentSegment;
        private EditMode editMode;
        /// <summary>
        /// Mouse position and segment captured when a body drag starts, so MoveSegment always
        /// offsets from the original segment instead of adding up offsets on each move.
        /// </summary>
        private PointD editStartingPos;
        private SegmentD editStartingSegment;

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; Dispose reads it to decide whether the
        /// figures must still be unregistered.
        /// </summary>
        private bool initaialized;
        /// <summary>
        /// Shared with the snapping helper and scanned by GetNearSegment for lines that can be
        /// copied.
        /// </summary>
        private ResultCollection results;
        private bool resultFigureVisible;

        /// <summary>
        /// Unscaled width from the drawing settings; SetFigureLineWidth converts it through the
        /// application scale.
        /// </summary>
        private int lineWidth;

        public D2LineIntersectionOperation(D2ViewerCtrl _d2Control, ID2ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation, ResultCollection _results)
        {
            d2Control = _d2Control;
            renderer = _renderer;
            resultTextOperation = _resultTextOperation;
            results = _results;

            // The magnifier belongs to this operation and is disposed in Dispose.
            magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_d2Control);

            segment0 = new MiraTo.D2Model.Drawing.D2SegmentD();
            segment1 = new MiraTo.D2Model.Drawing.D2SegmentD();
            segments = new MiraTo.D2Model.Drawing.D2SegmentD[] { segment0, segment1 };

            intersection = new D2HeightMeasurementPosDrawer();

            // Both user segments start hidden and empty, so both slots are free until the first
            // click.
            foreach (var seg in segments)
            {
                seg.Enabled = false;
                seg.Segment = SegmentD.Empty;
            }

            auxiliarySegment0 = new MiraTo.D2Model.Drawing.D2SegmentD();
            auxiliarySegment1 = new MiraTo.D2Model.Drawing.D2SegmentD();
            auxiliarySegments = new MiraTo.D2Model.Drawing.D2SegmentD[] { auxiliarySegment0, auxiliarySegment1 };
            foreach (var seg in auxiliarySegments)
            {
                seg.Enabled = false;
                seg.Segment = SegmentD.Empty;
                // Dash style marks the auxiliary segments apart from the solid user segments.
                seg.DashStyle = DashStyle.Dash;
            }

            hoveringSegment = new MiraTo.D2Model.Drawing.D2SegmentD();
            hoveringSegment.Enabled = false;
            hoveringSegment.Segment = SegmentD.Empty;

            // Snapping starts enabled; the Snapping property toggles it later.
            operationSnapping = new HeightMeasurementPointSnapping(d2Control, renderer, results);
            operationSnapping.Enabled = true;
        }

        /// <summary>
        /// Uninitialize runs only when Initialize ran before it, so figures that were never added
        /// are not removed. The magnifier is disposed and the field set to null afterward.
        /// </summary>
        public void Dispose()
        {
            if (initaialized)
            {
                Uninitialize();
            }

            magnifyOperation.Dispose();
            magnifyOperation = null;
        }

        public event EventHandler IntersectionChanged;
        /// <summary>
        /// Builds the list of enabled segments in index order, taking the auxiliary segment at the
        /// same index when it is enabled. For example, with only segment1 enabled and no crossing,
        /// the result has one element: segment1's own segment.
        /// </summary>
        public SegmentD[] Segments
        {
            get
            {
                List<SegmentD> retValue = new List<SegmentD>();
                for (int i = 0; i < this.segments.Length; i++)
                {
                    MiraTo.D2Model.Drawing.D2SegmentD seg = this.segments[i];
                    if (seg.Enabled)
                    {
                        MiraTo.D2Model.Drawing.D2SegmentD segAux = this.auxiliarySegments[i];
                        if (segAux.Enabled)
                        {
                            retValue.Add(segAux.Segment);
                        }
                        else
                        {
                            retValue.Add(seg.Segment);
                        }
                    }
                }
                return retValue.ToArray();
            }
        }
        /// <summary>
        /// Null whenever the marker is hidden, which covers no second segment, no crossing, or a
        /// hidden marker set through IntersectionVisible.
        /// </summary>
        public PointD? Intersection
        {
            get
            {
                if (this.intersection.Enabled)
                {
                    return this.intersection.Point;
                }
                return null;
            }
        }
        /// <summary>
        /// Write-only; GetNearSegment offers copying of result lines only while this is true.
        /// </summary>
        public bool ResultFigureVisible
        {
            set { this.resultFigureVisible = value; }
        }
        public bool Snapping
        {
            get { return operationSnapping.Enabled; }
            set { this.operationSnapping.Enabled = value; }
        }
        /// <summary>
        /// Sets the marker's flag directly; the next UpdateIntersection may overwrite it.
        /// </summary>
        public bool IntersectionVisible { set { this.intersection.Enabled = value; } }

        /// <summary>
        /// Area in image coordinates where points may be placed. With clipping on it is the view
        /// bounds from the application data; otherwise it spans the image, with Width and Height
        /// one less than the image size, so a 640x480 image gives Rectangle(0, 0, 639, 479).
        /// </summary>
        private Rectangle ValidBounds
        {
            get
            {
                MiraTo.D3Viewer.Core.D3ViewerData d3Data = d2Control.InnerControl.D3ViewerData;
                if (d2Control.Clipping)
                {
                    return d3Data.ApplicationData.ViewBounds;
                }
                else
                {
                    return new Rectangle(0, 0, d3Data.ModelData.ImageWidth - 1, d3Data.ModelData.ImageHeight - 1);
                }
            }
        }

        /// <summary>
        /// Widths are set before the figures are added to the model manager. The edit state is
        /// reset, so no edit from an earlier session carries over.
        /// </summary>
        public void Initialize()
        {
            SetFigureLineWidth();
            foreach (D2SegmentD seg in segments)
            {
                d2Control.InnerControl.D2ModelManager.Add(seg);
            }

            foreach (D2SegmentD seg in auxiliarySegments)
            {
                d2Control.InnerControl.D2ModelManager.Add(seg);
            }

            d2Control.InnerControl.D2ModelManager.Add(this.intersection);
            d2Control.InnerControl.D2ModelManager.Add(this.hoveringSegment);

            currentSegment = null;
            editMode = EditMode.None;

            resultTextOperation.Initialize(renderer);
            operationSnapping.Initialize();

            // Keeps line widths in step with the application scale. Uninitialize removes the
            // handler with a new delegate instance, which works because delegate equality compares
            // target and method.
            M3DApplicationScale.Changed += new EventHandler(AutoFontSize_Changed);

            initaialized = true;
        }
        /// <summary>
        /// Reverses Initialize: unsubscribes, unregisters every figure and releases the result text
        /// and snapping helpers.
        /// </summary>
        public void Uninitialize()
        {
            M3DApplicationScale.Changed -= new EventHandler(AutoFontSize_Changed);

            operationSnapping.Uninitialize();
            foreach (D2SegmentD seg in segments)
            {
                d2Control.InnerControl.D2ModelManager.Remove(seg);
            }

            foreach (D2SegmentD seg in auxiliarySegments)
            {
                d2Control.InnerControl.D2ModelManager.Remove(seg);
            }

            d2Control.InnerControl.D2ModelManager.Remove(this.intersection);
            d2Control.InnerControl.D2ModelManager.Remove(this.hoveringSegment);

            resultTextOperation.Uninitialize();

            // Removes the cancel handler if CancelContextMenu attached one that has not fired yet.
            if (d2Control.ParentForm.ContextMenuStrip != null)
            {
                d2Control.ParentForm.ContextMenuStrip.Opening -= new System.ComponentModel.CancelEventHandler(d2ControlContextMenu_Opening);
            }
            initaialized = false;
        }

        /// <summary>
        /// Left button: finishes a new segment, grabs an end or body of an existing one, or starts
        /// or copies a segment into a free slot. Right button: prepares to clear the segments.
        /// </summary>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            object lockObj = SuspendRender();
            try
            {
                this.hoveringSegment.Enabled = false;

                // The result text operation has priority; if it consumes the click, nothing else
                // reacts. The magnifier then sees every other mouse-down.
                if (resultTextOperation.MouseDown(sender, e)) return;
                magnifyOperation.MouseDownOnModel(sender, e);

                if ((e.Button & MouseButtons.Left) != 0)
                {
                    // Second click of a new segment: the target is the snap point if one was
                    // found, otherwise the raw image position.
                    if (this.editMode == EditMode.New)
                    {
                        operationSnapping.Snap(e.Location);
                        PointD targetPointD;
                        if (operationSnapping.IsSnapping)
                        {
                            targetPointD = operationSnapping.SnappingPointD;
                        }
                        else
                        {
                            targetPointD = new PointD(e.ImageX, e.ImageY);
                        }
                        SegmentD segment = this.currentSegment.Segment;
                        // Shift constrains the segment to horizontal or vertical relative to
                        // Point1. For example, with Point1 (10,10) and target (50,18), |dx| = 40
                        // is at least |dy| = 8, so Y becomes 10 and the segment is horizontal.
                        if (Control.ModifierKeys == Keys.Shift)
                        {
                            if (Math.Abs(segment.Point1.X - targetPointD.X) >= Math.Abs(segment.Point1.Y - targetPointD.Y))
                            {
                                targetPointD.Y = segment.Point1.Y;
                            }
                            else
                            {
                                targetPointD.X = segment.Point1.X;
                            }
                        }

                        // If the target is invalid or the segment comes out empty, the mode stays
                        // New and the next click tries again; the cursor is reset either way.
                        if (IsValidPoint(targetPointD))
                        {
                            segment.Point2 = targetPointD;
                            if (!segment.IsEmpty)
                            {
                                this.currentSegment.Segment = segment;
                                this.currentSegment = null;
                                this.editMode = EditMode.None;
                            }
                        }
                        d2Control.InnerControl.Cursor = Cursors.Default;
                        return;
                    }

                    // Hit test in screen coordinates against each enabled segment in turn: Point1
                    // first, then Point2, then the body. The first segment hit wins because of the
                    // break, and if both ends lie within Near, Point1 is grabbed.
                    foreach (D2SegmentD seg in this.segments)
                    {
                        if (seg.Enabled)
                        {
                            Point p0 = d2Control.InnerControl.ModelToScreen(seg.Segment.Point1.Round());
                            Point p1 = d2Control.InnerControl.ModelToScreen(seg.Segment.Point2.Round());
                            if (IsNear(p0, e.Location))
                            {
                                this.editMode = EditMode.MovePoint1;
                                d2Control.InnerControl.Cursor = Cursors.Cross;
                            }
                            else if (IsNear(p1, e.Location))
                            {
                                this.editMode = EditMode.MovePoint2;
                                d2Control.InnerControl.Cursor = Cursors.Cross;
                            }
                            else if (IsNear(new Segment(p0, p1), e.Location))
                            {
                                this.editMode = EditMode.MoveSegment;
                                d2Control.InnerControl.Cursor = Cursors.SizeAll;
                            }
                            if (this.editMode != EditMode.None)
                            {
                                this.currentSegment = seg;
                                // The grab position and segment are stored for MoveSegment, which
                                // works from these originals.
                                this.editStartingPos = new PointD(e.ImageX, e.ImageY);
                                this.editStartingSegment = this.currentSegment.Segment;
                                break;
                            }
                        }
                    }

                    // Nothing was grabbed and a slot is free: the click either copies a result
                    // line or begins a new segment. With both slots full, a miss changes nothing.
                    if (this.editMode == EditMode.None && (!this.segment0.Enabled || !this.segment1.Enabled))
                    {
                        D2SegmentD segment = null;
                        if (!this.segment0.Enabled)
                        {
                            segment = this.segment0;
                        }
                        else if (!this.segment1.Enabled)
                        {
                            segment = this.segment1;
                        }
                        operationSnapping.Snap(e.Location);
                        PointD targetPointD;
                        if (operationSnapping.IsSnapping)
                        {
                            targetPointD = operationSnapping.SnappingPointD;
                        }
                        else
                        {
                            targetPointD = new PointD(e.ImageX, e.ImageY);
                        }

                        if (IsValidPoint(targetPointD))
                        {
                            SegmentD? nearSegment;
                            // A result line is copied only when no snap point was found, so
                            // snapping takes priority over nearby result lines.
                            if (!operationSnapping.IsSnapping)
                            {
                                nearSegment = GetNearSegment(e.Location);
                            }
                            else
                            {
                                nearSegment = null;
                            }

                            if (nearSegment.HasValue)
                            {
                                // A copied line is complete at once, so no edit mode is entered
                                // and the crossing is recomputed immediately.
                                segment.Segment = nearSegment.Value;
                                segment.Enabled = true;
                                this.currentSegment = null;
                                this.editMode = EditMode.None;
                                UpdateIntersection();
                            }
                            else
                            {
                                // Begins a zero-length segment at the target. MouseMove then drags
                                // Point2, and the second click commits it.
                                SegmentD newSeg = segment.Segment;
                                newSeg.Point1 = targetPointD;
                                newSeg.Point2 = targetPointD;
                                segment.Segment = newSeg;
                                segment.Enabled = true;
                                this.currentSegment = segment;
                                this.editMode = EditMode.New;
                                this.editStartingPos = targetPointD;
                            }
                        }

                        d2Control.InnerControl.Cursor = Cursors.Default;
                        return;
                    }
                }
                else if ((e.Button & MouseButtons.Right) != 0)
                {
                    // Right-click while any segment exists: the next context-menu opening is
                    // cancelled, because the matching mouse-up clears the segments instead.
                    d2Control.InnerControl.Cursor = Cursors.Default;
                    foreach (D2SegmentD seg in this.segments)
                    {
                        if (seg.Enabled)
                        {
                            this.CancelContextMenu();
                            break;
                        }
                    }
                }
            }
            finally
            {
                ResumRender(lockObj);
            }
        }
        /// <summary>
        /// Commits a drag started in MouseDown, or clears the segments on a right-button release.
        /// </summary>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            object lockObj = SuspendRender();
            try
            {
                // The release that follows the first click of a new segment is ignored; only the
                // second click in MouseDown ends it.
                if (this.editMode == EditMode.New)
                {
                    return;
                }

                if (magnifyOperation.IsDragging)
                {
                    magnifyOperation.MouseUpOnModel(sender, e);
                    return;
                }

                if (resultTextOperation.MouseUp(sender, e)) return;

                // With no edit in progress, a right-button release clears both segments when any
                // exists; the context menu that would open was cancelled in MouseDown.
                if (this.editMode == EditMode.None)
                {
                    if ((e.Button & MouseButtons.Right) != 0)
                    {
                        foreach (D2SegmentD seg in this.segments)
                        {
                            if (seg.Enabled)
                            {
                                ClearSegments();
                                break;
                            }
                        }
                    }
                    return;
                }

                PointD targetPointD;
                if (operationSnapping.Snap(e.Location))
                {
                    targetPointD = operationSnapping.SnappingPointD;
                }
                else
                {
                    targetPointD = new PointD(e.ImageX, e.ImageY);
                }

                switch (this.editMode)
                {
                    // An invalid target leaves the end where MouseMove last put it. If the segment
                    // comes out empty, the method returns with the edit still active.
                    case EditMode.MovePoint1:
                        {
                            SegmentD seg = this.currentSegment.Segment;
                            MoveSegmentEdge1(ref seg, targetPointD);
                            this.currentSegment.Segment = seg;
                            if (this.currentSegment.Segment.IsEmpty)
                            {
                                return;
                            }
                        }
                        break;
                    case EditMode.MovePoint2:
                        {
                            SegmentD seg = this.currentSegment.Segment;
                            MoveSegmentEdge2(ref seg, targetPointD);
                            this.currentSegment.Segment = seg;
                            if (this.currentSegment.Segment.IsEmpty)
                            {
                                return;
                            }
                        }
                        break;
                    // Offsets the segment captured at grab time by the total mouse movement. If
                    // either moved end would be invalid, the position last set by MouseMove stays.
                    case EditMode.MoveSegment:
                        {
                            SegmentD segment = this.editStartingSegment;
                            if (MoveSegment(ref segment, this.editStartingPos, targetPointD))
                            {
                                this.currentSegment.Segment = segment;
                            }
                        }
                        break;
                }
                // Ends the edit and recomputes the crossing with the final segment.
                this.currentSegment = null;
                this.editMode = EditMode.None;
                UpdateIntersection();
            }
            finally
            {
                ResumRender(lockObj);
            }
        }
        /// <summary>
        /// The hover preview is hidden before the try block, so it stays visible only if the hover
        /// logic below turns it on again.
        /// </summary>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            object lockObj = SuspendRender();
            this.hoveringSegment.Enabled = false;
            try
            {
                // During an edit each move updates the segment live. The segment and crossing
                // change only when the helper accepts the target.
                if (this.editMode != EditMode.None)
                {
                    PointD targetPointD = new PointD(e.ImageX, e.ImageY);
                    if (operationSnapping.Snap(e.Location))
                    {
                        targetPointD = operationSnapping.SnappingPointD;
                    }
                    SegmentD seg = this.currentSegment.Segment;
                    bool changed = false;
                    switch (this.editMode)
                    {
                        case EditMode.New:
                            // Same Shift constraint as in MouseDown, so the preview matches what
                            // the second click will commit.
                            if (Control.ModifierKeys == Keys.Shift)
                            {
                                if (Math.Abs(seg.Point1.X - targetPointD.X) >= Math.Abs(seg.Point1.Y - targetPointD.Y))
                                {
                                    targetPointD.Y = seg.Point1.Y;
                                }
                                else
                                {
                                    targetPointD.X = seg.Point1.X;
                                }
                            }
                            changed = MoveSegmentEdge2(ref seg, targetPointD);
                            d2Control.InnerControl.Cursor = Cursors.Cross;
                            break;
                        case EditMode.MovePoint1:
                            changed = MoveSegmentEdge1(ref seg, targetPointD);
                            d2Control.InnerControl.Cursor = Cursors.Cross;
                            break;
                        case EditMode.MovePoint2:
                            changed = MoveSegmentEdge2(ref seg, targetPointD);
                            d2Control.InnerControl.Cursor = Cursors.Cross;
                            break;
                        case EditMode.MoveSegment:
                            // Restarts from editStartingSegment on every move. For example, a grab
                            // at (100,100) on (90,100)-(110,100) with the mouse now at (105,98)
                            // gives offset (5,-2) and the segment (95,98)-(115,98).
                            seg = this.editStartingSegment;
                            changed = MoveSegment(ref seg, this.editStartingPos, targetPointD);
                            d2Control.InnerControl.Cursor = Cursors.SizeAll;
                            break;
                    }

                    if (changed)
                    {
                        this.currentSegment.Segment = seg;
                        UpdateIntersection();
                    }
                    return;
                }

                if (resultTextOperation.MouseMove(sender, e)) return;

                magnifyOperation.MouseMoveOnModel(sender, e);
                // While the magnifier drags, the render suspension is cancelled and the hover
                // logic is skipped.
                if (magnifyOperation.IsDragging)
                {
                    CancelSuspendRender(lockObj);
                    return;
                }

                // Hover feedback only when no button is pressed: resize cursors over ends, move
                // cursor over a body.
                if (e.Button == MouseButtons.None)
                {
                    foreach (D2SegmentD seg in this.segments)
                    {
                        if (seg.Enabled)
                        {
                            Point p0 = d2Control.InnerControl.ModelToScreen(seg.Segment.Point1.Round());
                            Point p1 = d2Control.InnerControl.ModelToScreen(seg.Segment.Point2.Round());
                            if (IsNear(p0, e.Location) || IsNear(p1, e.Location))
                            {
                                // A vertical segment gets the NWSE cursor. Otherwise the sign of
                                // Slope for the line through the screen-space ends chooses between
                                // the two diagonal cursors.
                                if (seg.Segment.IsVertical)
                                {
                                    d2Control.InnerControl.Cursor = Cursors.SizeNWSE;
                                }
                                else
                                {
                                    LinearFunction linear = new LinearFunction(p0, p1);
                                    d2Control.InnerControl.Cursor = linear.Slope <= 0 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                                }
                                return;
                            }

                            if (IsNear(new Segment(p0, p1), e.Location))
                            {
                                d2Control.InnerControl.Cursor = Cursors.SizeAll;
                                return;
                            }
                        }
                    }

                    // With a free slot, previews the result line a click would copy. No preview
                    // appears when a snap point is found or the position is invalid, which matches
                    // MouseDown.
                    if (!this.segment0.Enabled || !this.segment1.Enabled)
                    {
                        if (operationSnapping.Snap(e.Location))
                        {
                            return;
                        }

                        if (!IsValidPoint(new PointD(e.ImageX, e.ImageY)))
                        {
                            return;
                        }

                        SegmentD? nearSegment = GetNearSegment(e.Location);
                        if (nearSegment.HasValue)
                        {
                            hoveringSegment.Segment = nearSegment.Value;
                            hoveringSegment.Enabled = true;
                            // Brought to the front so the preview draws over the other figures.
                            d2Control.InnerControl.D2ModelManager.BringToFront(hoveringSegment);
                        }
                    }
                }

                // Reached when nothing is hovered, so the cursor falls back to the default.
                d2Control.InnerControl.Cursor = Cursors.Default;
            }
            finally
            {
                ResumRender(lockObj);
            }
        }
        /// <summary>
        /// The wheel is handled only by the magnifier.
        /// </summary>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            magnifyOperation.MouseWheelOnModel(sender, e);
        }
        public void MouseEnterOnModel(object sender, EventArgs e)
        { }
        public void MouseLeaveOnModel(object sender, EventArgs e) { }

        /// <summary>
        /// Hides all four segment figures and stops any edit; their segment values stay but are
        /// overwritten when a slot is reused. The closing UpdateIntersection hides the marker and
        /// raises IntersectionChanged.
        /// </summary>
        public void ClearSegments()
        {
            foreach (D2SegmentD seg in this.segments)
            {
                seg.Enabled = false;
            }
            foreach (D2SegmentD seg in this.auxiliarySegments)
            {
                seg.Enabled = false;
            }
            this.editMode = EditMode.None;
            this.currentSegment = null;
            UpdateIntersection();
        }
        /// <summary>
        /// User and auxiliary segments and the hover preview share one colour and width source.
        /// </summary>
        public void SetDrawingSetting(LineDrawingSetting lineDrawing, PointDrawingSetting intersectionDrawing)
        {
            this.lineWidth = lineDrawing.Width;
            foreach (D2SegmentD seg in this.segments)
            {
                seg.Color = lineDrawing.Color;
            }
            foreach (D2SegmentD seg in this.auxiliarySegments)
            {
                seg.Color = lineDrawing.Color;
            }
            this.intersection.SetDrawing(intersectionDrawing);
            this.hoveringSegment.Color = lineDrawing.Color;

            SetFigureLineWidth();

            // A clone is used so the caller's setting object is not changed. The snapping target
            // is drawn two units larger than the intersection marker, for example 6 becomes 8.
            PointDrawingSetting clone = intersectionDrawing.Clone();
            clone.Size = clone.Size + 2;
            operationSnapping.TargetPointDrawingSetting = clone;
        }
        /// <summary>
        /// First checks that every enabled segment still touches the valid area, then computes the
        /// crossing of the two lines and sets the marker and auxiliary segments. The finally block
        /// raises IntersectionChanged on every path.
        /// </summary>
        public void UpdateIntersection()
        {
            try
            {
                Rectangle validBounds = this.ValidBounds;
                RectangleD viewBounds = new RectangleD(
                    validBounds.Left, validBounds.Top,
                    validBounds.Width, validBounds.Height);
                foreach (D2SegmentD seg in this.segments)
                {
                    if (seg.Enabled)
                    {
                        SegmentD segment = seg.Segment;
                        // A zero-length segment has no extent for IntersectsWith, so its single
                        // point is tested against the integer bounds instead.
                        if (PointD.Equals(segment.Point1, segment.Point2))
                        {
                            if (!segment.Point1.Contained(validBounds))
                            {
                                // One segment outside the area clears both. ClearSegments calls
                                // UpdateIntersection again, so listeners get IntersectionChanged
                                // from both the nested call and this one.
                                ClearSegments();
                                return;
                            }
                        }
                        else if (!seg.Segment.IntersectsWith(viewBounds))
                        {
                            ClearSegments();
                            return;
                        }
                    }
                }

                if (this.segment0.Enabled && this.segment1.Enabled)
                {
                    bool isParallel;
                    PointD? intersection = IntersectionCalculator.GetIntersection(this.segment0.Segment, this.segment1.Segment, out isParallel);
                    if (intersection.HasValue)
                    {
                        this.intersection.Point = intersection.Value;
                        this.intersection.Enabled = true;

                        // When the calculator reports parallel segments but still returns a point,
                        // the marker is shown without extensions, and the auxiliary segments are
                        // hidden and synced to the segments.
                        if (isParallel)
                        {
                            for (int i = 0; i < this.segments.Length; i++)
                            {
                                this.auxiliarySegments[i].Enabled = false;
                                this.auxiliarySegments[i].Segment = this.segments[i].Segment;
                            }
                            this.intersection.Enabled = true;
                        }
                        else
                        {
                            // Otherwise each auxiliary segment is its segment stretched toward the
                            // crossing point, clipped to the full image, not to ValidBounds.
                            for (int i = 0; i < this.segments.Length; i++)
                            {
                                this.auxiliarySegments[i].Enabled = true;
                                this.auxiliarySegments[i].Segment = ExtendSegment(
                                    this.segments[i].Segment,
                                    this.intersection.Point,
                                    new Rectangle(0, 0, d2Control.InnerControl.D3ViewerData.ModelData.ImageWidth, d2Control.InnerControl.D3ViewerData.ModelData.ImageHeight));
                            }
                        }

                        return;
                    }
                }

                // No second segment or no crossing: the marker is hidden and the auxiliary
                // segments are hidden and synced, so Segments falls back to the plain segments.
                this.intersection.Enabled = false;
                for (int i = 0; i < this.segments.Length; i++)
                {
                    this.auxiliarySegments[i].Enabled = false;
                    this.auxiliarySegments[i].Segment = this.segments[i].Segment;
                }
            }
            finally
            {
                if (IntersectionChanged != null)
                {
                    IntersectionChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A fresh token for each call pairs every suspend with its own resume.
        /// </summary>
        private object SuspendRender()
        {
            object lockObj = new object();
            if (renderer != null)
            {
                renderer.SuspendRender(lockObj);
            }
            return lockObj;
        }
        /// <summary>
        /// Without a renderer nothing was suspended, so the control is rendered directly instead.
        /// </summary>
        private void ResumRender(object lockObj)
        {
            if (renderer != null)
                renderer.ResumeRender(lockObj);
            else
                d2Control.Render();
        }
        private void CancelSuspendRender(object lockObj)
        {
            if (renderer != null)
                renderer.CancelSuspend(lockObj);
        }

        /// <summary>
        /// Attaches a one-shot handler that cancels the next opening of the parent form's context
        /// menu.
        /// </summary>
        private void CancelContextMenu()
        {
            if (d2Control.ParentForm.ContextMenuStrip != null)
            {
                d2Control.ParentForm.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(d2ControlContextMenu_Opening);
            }
        }
        /// <summary>
        /// Detaches itself before cancelling, so only that one opening is suppressed.
        /// </summary>
        private void d2ControlContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((ContextMenuStrip)sender).Opening -= new System.ComponentModel.CancelEventHandler(d2ControlContextMenu_Opening);
            e.Cancel = true;
        }

        /// <summary>
        /// Returns false and leaves the segment unchanged when the target fails IsValidPoint;
        /// callers use the result to decide whether to redraw.
        /// </summary>
        private bool MoveSegmentEdge1(ref SegmentD segment, PointD moveToPos)
        {
            if (!IsValidPoint(moveToPos))
            {
                return false;
            }

            segment.Point1 = moveToPos;
            return true;
        }
        private bool MoveSegmentEdge2(ref SegmentD segment, PointD moveToPos)
        {
            if (!IsValidPoint(moveToPos))
            {
                return false;
            }

            segment.Point2 = moveToPos;
            return true;
        }
        /// <summary>
        /// Both moved ends must be valid, or the segment is left unchanged, so a segment cannot be
        /// dragged partly outside the area or onto masked pixels. For example, moving from (10,10)
        /// to (13,7) shifts each end by (3,-3).
        /// </summary>
        private bool MoveSegment(ref SegmentD segment, PointD moveFromPos, PointD moveToPos)
        {
            PointD offset = new PointD(moveToPos.X - moveFromPos.X, moveToPos.Y - moveFromPos.Y);
            PointD point1 = segment.Point1;
            point1.Offset(offset);

            if (!IsValidPoint(point1))
            {
                return false;
            }

            PointD point2 = segment.Point2;
            point2.Offset(offset);

            if (!IsValidPoint(point2))
            {
                return false;
            }

            segment.Point1 = point1;
            segment.Point2 = point2;
            return true;
        }

        /// <summary>
        /// Only while result figures are visible: scans the LineIntersectionResult entries in
        /// collection order and returns the first of Element1 or Element2 whose screen-space line
        /// lies within Near of the point. Model coordinates are rounded before ModelToScreen.
        /// </summary>
        private SegmentD? GetNearSegment(Point point)
        {
            if (!this.resultFigureVisible)
            {
                return null;
            }

            foreach (MiraTo.D3Measurement.IMeasurementResult result in results)
            {
                if (result is MiraTo.D3Measurement.PointHeightEx.LineIntersectionResult)
                {
                    MiraTo.D3Measurement.PointHeightEx.LineIntersectionResult lineEx = (MiraTo.D3Measurement.PointHeightEx.LineIntersectionResult)result;
                    Point p0 = lineEx.Element1.Point1.Round();
                    Point p1 = lineEx.Element1.Point2.Round();
                    p0 = d2Control.InnerControl.ModelToScreen(p0);
                    p1 = d2Control.InnerControl.ModelToScreen(p1);
                    if (IsNear(new Segment(p0, p1), point))
                    {
                        return lineEx.Element1;
                    }

                    p0 = lineEx.Element2.Point1.Round();
                    p1 = lineEx.Element2.Point2.Round();
                    p0 = d2Control.InnerControl.ModelToScreen(p0);
                    p1 = d2Control.InnerControl.ModelToScreen(p1);
                    if (IsNear(new Segment(p0, p1), point))
                    {
                        return lineEx.Element2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the squared distance, so no square root is needed. For example, an offset of (3,4)
        /// gives 25 &lt;= 25 and is near, while (4,4) gives 32 and is not.
        /// </summary>
        private static bool IsNear(Point a, Point b)
        {
            return ((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y)) <= (D2LineIntersectionOperation.Near * D2LineIntersectionOperation.Near);
        }
        /// <summary>
        /// Delegates the distance-to-line test to ProfileLineRoi with a Near by Near tolerance.
        /// </summary>
        private static bool IsNear(Segment segment, Point point)
        {
            ProfileLineRoi roi = new ProfileLineRoi(segment.Point1, segment.Point2, false);
            return roi.IsNear(point, new Size(D2LineIntersectionOperation.Near, D2LineIntersectionOperation.Near));
        }

        /// <summary>
        /// Orders the ends left to right, or top to bottom for a vertical segment. Only the end on
        /// the side where pos lies beyond the segment is moved out to the bound, not to pos itself.
        /// If pos lies within the span, the ordered segment comes back unchanged.
        /// </summary>
        private SegmentD ExtendSegment(SegmentD src, PointD pos, Rectangle bounds)
        {
            if (src.IsHorizontal)
            {
                PointD point0 = src.Point1;
                PointD point1 = src.Point2;
                if (point0.X > point1.X)
                {
                    PointD point = point1;
                    point1 = point0;
                    point0 = point;
                }
                // For example, (50,20)-(10,20) with pos.X = 5 is ordered to (10,20)-(50,20), and
                // point0.X becomes bounds.Left, giving (0,20)-(50,20). The right side uses
                // bounds.Right - 1, the last pixel column.
                if (pos.X < point0.X)
                {
                    point0.X = bounds.Left;
                }
                else if (pos.X > point1.X)
                {
                    point1.X = bounds.Right - 1;
                }
                return new SegmentD(point0, point1);
            }
            else if (src.IsVertical)
            {
                PointD point0 = src.Point1;
                PointD point1 = src.Point2;
                if (point0.Y > point1.Y)
                {
                    PointD point = point1;
                    point1 = point0;
                    point0 = point;
                }
                if (pos.Y < point0.Y)
                {
                    point0.Y = bounds.Top;
                }
                else if (pos.Y > point1.Y)
                {
                    point1.Y = bounds.Bottom - 1;
                }
                return new SegmentD(point0, point1);
            }
            else
            {
                PointD point0 = src.Point1;
                PointD point1 = src.Point2;
                if (point0.X > point1.X)
                {
                    PointD point = point1;
                    point1 = point0;
                    point0 = point;
                }
                // For a sloped segment the moved end keeps to the line by taking its Y from the
                // line function at the new X.
                LinearFunctionD function = new LinearFunctionD(point0, point1);
                if (pos.X < point0.X)
                {
                    point0.X = bounds.Left;
                    point0.Y = function.Calc(point0.X);
                }
                else if (pos.X > point1.X)
                {
                    point1.X = bounds.Right - 1;
                    point1.Y = function.Calc(point1.X);
                }
                SegmentD extendedSegment = new SegmentD(point0, point1);
                // The stretched segment is then passed to Extend with a rectangle one unit
                // narrower and shorter than bounds, matching the Right - 1 limit above.
                extendedSegment.Extend(new Rectangle(
                    bounds.X,
                    bounds.Y,
                    bounds.Width - 1,
                    bounds.Height - 1));
                return extendedSegment;
            }
        }

        /// <summary>
        /// Converts the stored width through the application scale; the hover preview is drawn one
        /// unit wider than the segments.
        /// </summary>
        private void SetFigureLineWidth()
        {
            float width = M3DApplicationScale.GetLineDrawingWidthF(this.lineWidth);
            foreach (D2SegmentD seg in this.segments)
            {
                seg.Width = width;
            }
            foreach (D2SegmentD seg in this.auxiliarySegments)
            {
                seg.Width = width;
            }

            this.hoveringSegment.Width = width + 1;
        }

        /// <summary>
        /// The point must lie inside ValidBounds and, when a mask exists, on a pixel where the mask
        /// is set. Coordinates are cast to int for the lookup, so (12.7, 3.2) reads mask pixel
        /// (12,3). With no mask, any in-bounds point passes.
        /// </summary>
        private bool IsValidPoint(PointD pos)
        {
            Rectangle viewBounds = this.ValidBounds;

            if (!pos.Contained(viewBounds))
            {
                return false;
            }

            MiraTo.D3Viewer.Core.D3ViewerData d3Data = d2Control.InnerControl.D3ViewerData;
            if (d3Data.ModelData.MaskData == null)
            {
                return true;
            }

            return d3Data.ModelData.MaskData.GetValue((int)pos.X, (int)pos.Y);
        }

        /// <summary>
        /// Reapplies the scaled widths when the application scale changes.
        /// </summary>
        private void AutoFontSize_Changed(object sender, EventArgs e)
        {
            this.SetFigureLineWidth();
        }

        /// <summary>
        /// None means idle. New covers the time between the first and second click of a new
        /// segment. MovePoint1 and MovePoint2 drag one end, and MoveSegment drags the whole
        /// segment.
        /// </summary>
        private enum EditMode
        {
            None,
            New,
            MovePoint1,
            MovePoint2,
            MoveSegment
        }
    }
}
