/*
 * Draws a profile line (slicer) on a 3D viewer, with start and end markers and a guide line, and
 * lets the user drag the whole line or either end with the mouse. MouseDown hit-tests the pointer
 * against the screen projections of the slicer's top end points and records which part is grabbed
 * in movingTarget. MouseMove then either updates the cursor and hover guide, or maps the pointer
 * to model coordinates and moves the slicer, through SetProfilePosition for a line drag or
 * ShowGuide for an end drag. MouseUp clears the drag and raises DroppedSlicer. roiCurrent, the
 * guide models and lineGuidePrev are shared by all of these and rebuilt mainly by UpdateGuide.
 * Visual changes are batched between SuspendRender and ResumeRender; the constructor adds five
 * models to the renderer and subscribes to scale changes, and Dispose undoes both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model.Roi;
using MiraTo.D2Model;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extensions;
using MiraTo.M3DApp.Profile.ProfileLineCursors;

namespace MiraTo.M3DApp.Profile.D3
{
    /// <summary>
    /// Line profile generic class
    /// </summary>
    internal class D3ProfileLine : IDisposable
    {
        #region Constants
        /// <summary>
        /// near distance
        /// </summary>
        private const int NearDistance = 7;
        /// <summary>
        /// near size
        /// </summary>
        private static readonly Size NearSize = new Size(7, 7);
        /// <summary>
        /// default edge size
        /// </summary>
        private static readonly Size EdgeDefaultSize = new Size(11, 11);

        #endregion

        #region Fields

        /// <summary>
        /// ProfileEditMode
        /// </summary>
        public ProfileEditMode Mode { get; set; } = ProfileEditMode.Free;

        /// <summary>
        /// ID3ViewerControl
        /// </summary>
        private ID3ViewerControl control;

        /// <summary>
        /// D3ViewerControlRenderer
        /// </summary>
        private D3ViewerControlRenderer renderer;

        /// <summary>
        /// D3ProfileLineSlicerSet
        /// </summary>
        private D3ProfileLineSlicerSet slicerSet;

        /// <summary>
        /// profile cursor line
        /// </summary>
        private SlicerXY slicer;

        /// <summary>
        /// ProfileSlicerCover
        /// </summary>
        private SlicerCover slicerCover = null;

        // line profile guide
        /// <summary>
        /// guide start point
        /// </summary>
        private D3FlatEllipse startGuide = null;
        /// <summary>
        /// guide end point
        /// </summary>
        private D3FlatRectangle endGuide = null;
        /// <summary>
        /// guide edge size
        /// </summary>
        private Size guideEdgeSize;
        /// <summary>
        /// guide line
        /// </summary>
        private SlicerGuide lineGuide = null;
        /// <summary>
        /// previous time guide line
        /// </summary>
        private SlicerGuide lineGuidePrev = null;

        /// <summary>
        /// moving target
        /// </summary>
        private MovingTarget movingTarget;
        /// <summary>
        /// is active
        /// </summary>
        private bool active;
        /// <summary>
        /// show profile mark flag
        /// </summary>
        private bool profileMark;
        /// <summary>
        /// slicer located drag point
        /// </summary>
        private Point ptDrag;
        /// <summary>
        /// location of slicer placed last drag time
        /// </summary>
        private ProfileLineRoi roiPrevDrag;
        /// <summary>
        /// slicer location
        /// </summary>
        private ProfileLineRoi roiCurrent;
        /// <summary>
        /// previous mouse position.
        /// when mouse position changed, mount point change.
        /// </summary>
        private Point oldPoint;
        /// <summary>
        /// slicer location: fixed
        /// </summary>
        private ProfileLineRoi fixedLocation;
        /// <summary>
        /// start&end position of guide line: fixed
        /// </summary>
        private Point fixedLineGuidePos1 = Point.Empty;
        /// <summary>
        /// start&end position of guide line: fixed
        /// </summary>
        private Point fixedLineGuidePos2 = Point.Empty;
        /// <summary>
        /// moving point: fixed
        /// </summary>
        private MovingTarget fixedTarget;
        /// <summary>
        /// is mouse enabled
        /// </summary>
        private bool mouseEnable = true;

        #endregion

        #region Events

        /// <summary>
        /// when the guide line moved, occurs.
        /// </summary>
        public event EventHandler MovedSlicer;
        /// <summary>
        /// when the guide line dropped, occurs.
        /// </summary>
        public event EventHandler DroppedSlicer;

        #endregion

        #region Property
        /// <summary>
        /// Which part of the line a left-button drag is moving; None while no drag is in progress.
        /// MouseDown sets it, and MouseUp or a right click clears it.
        /// </summary>
        public MovingTarget MovingTarget
        {
            get { return movingTarget; }
        }
        /// <summary>
        /// When false, MouseDown, MouseUp and MouseMove all return at once, so no hit test, cursor
        /// change or drag happens.
        /// </summary>
        public bool EnabledMouseMove
        {
            get
            {
                return mouseEnable;
            }
            set
            {
                mouseEnable = value;
            }
        }
        /// <summary>
        /// Turning on enables the slicer set and cover and refreshes the guide with the guide line
        /// hidden. Turning off disables them and either re-places the markers when ProfileMark is
        /// set or hides the guide. All of this runs under one suspended render.
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
                // A fresh object is the token that pairs this suspend with the resume in finally,
                // so the changes draw together.
                object refreshId = new object();
                renderer.SuspendRender(refreshId);
                try
                {
                    if (active)
                    {
                        slicerSet.Enabled = true;
                        slicerCover.Enabled = true;
                        UpdateGuide(false);
                    }
                    else
                    {
                        slicerSet.Enabled = false;
                        slicerCover.Enabled = false;
                        if (profileMark)
                        {
                            UpdateGuide(false);
                        }
                        else
                        {
                            HideGuide();
                        }
                    }
                }
                finally
                {
                    renderer.ResumeRender(refreshId);
                }
            }
        }
        /// <summary>
        /// Shows or hides the start and end markers persistently. The guide line is always turned
        /// off here, and DrawProfileMark then re-places the markers and renders, deferring the work
        /// if rendering is suspended.
        /// </summary>
        public bool ProfileMark
        {
            get
            {
                return profileMark;
            }
            set
            {
                profileMark = value;
                if (profileMark)
                {
                    startGuide.Enabled = true;
                    endGuide.Enabled = true;
                }
                else
                {
                    startGuide.Enabled = false;
                    endGuide.Enabled = false;
                }
                lineGuide.Enabled = false;
                DrawProfileMark();
            }
        }
        /// <summary>
        /// Setting goes through SetProfilePosition without showing the guide; its UpdateGuide call
        /// rebuilds roiCurrent from the slicer, clamped to the view bounds, so the value read back
        /// can differ from the value set.
        /// </summary>
        public ProfileLineRoi Location
        {
            get
            {
                return roiCurrent;
            }
            set
            {
                roiCurrent = value;
                SetProfilePosition(roiCurrent.Start, roiCurrent.End, false, roiCurrent.FixedDirection);
            }
        }
        /// <summary>
        /// Takes a percentage; for example 40 becomes 0.4 opacity. Only the base slicer changes.
        /// </summary>
        public int Alpha
        {
            set
            {
                object refreshId = new object();
                renderer.SuspendRender(refreshId);
                try
                {
                    double alpha = value / 100.0;
                    slicer.Alpha = alpha;
                }
                finally
                {
                    renderer.ResumeRender(refreshId);
                }
            }
        }

        /// <summary>
        /// Sets only the base slicer colour; the separate marker and guide-line models keep the
        /// white set in the constructor.
        /// </summary>
        public Color Color
        {
            set
            {
                object refreshId = new object();
                renderer.SuspendRender(refreshId);
                try
                {
                    slicer.Color = value;
                }
                finally
                {
                    renderer.ResumeRender(refreshId);
                }
            }
        }
        /// <summary>
        /// guide edge size
        /// </summary>
        public Size EdgeSize
        {
            get
            {
                return guideEdgeSize;
            }
            set
            {
                // Only a real change rebuilds the guide, whose markers span plus or minus this
                // size around each end.
                if (guideEdgeSize != value)
                {
                    guideEdgeSize = value;
                    UpdateGuide(false);
                }
            }
        }
        /// <summary>
        /// Hit radius for grabbing an end, taken from the marker width so that it matches the drawn
        /// marker; an edge size of 11 by 11 gives 11 pixels.
        /// </summary>
        private int EdgeNearDistance
        {
            get
            {
                return guideEdgeSize.Width;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="D3ProfileLine"/> class.
        /// </summary>
        /// <param name="_line">ProfileLine</param>
        /// <param name="_control">ID3ViewerControl</param>
        /// <param name="_renderer">D3ViewerControlRenderer</param>
        /// <param name="_profileLineCursors"></param>
        public D3ProfileLine(ProfileLine _line, ID3ViewerControl _control, D3ViewerControlRenderer _renderer, IProfileLineCursorCollection _profileLineCursors)
        {
            control = _control;
            renderer = _renderer;
            // The slicer set starts disabled and becomes visible only once Active is set; its base
            // slicer starts at the given line's ends.
            slicerSet = new D3ProfileLineSlicerSet(control.Renderer, control.D3ViewerData, _profileLineCursors);
            slicer = slicerSet.BaseSlicer;
            slicerSet.Enabled = false;
            slicer.Color = control.D3ViewerData.ApplicationData.InvertedBackgroundColor;
            slicer.Start = _line.Location.Start;
            slicer.End = _line.Location.End;
            // roiCurrent keeps the line's FixedDirection, which the Location setter and
            // RestoreSlicerLocation pass on to SetProfilePosition.
            roiCurrent = new ProfileLineRoi(_line.Location.Start, _line.Location.End, _line.Location.FixedDirection);
            // Each model added to FrontModels here is removed again in Dispose.
            control.Renderer.FrontModels.Add(slicerSet);
            slicer.DrawGuide = true;
            slicer.UseSameColorForGuide = true;
            lineGuide = new SlicerGuide(control.Renderer, control.D3ViewerData);
            lineGuide.Enabled = false;
            lineGuide.Color = Color.White;
            control.Renderer.FrontModels.Add(lineGuide);
            startGuide = new D3FlatEllipse(control.Renderer);
            startGuide.Enabled = false;
            startGuide.Color = Color.White;
            startGuide.BackColor = startGuide.Color;
            control.Renderer.FrontModels.Add(startGuide);
            endGuide = new D3FlatRectangle(control.Renderer);
            endGuide.Enabled = false;
            endGuide.Color = Color.White;
            endGuide.BackColor = endGuide.Color;
            control.Renderer.FrontModels.Add(endGuide);
            slicerCover = new SlicerCover(control.Renderer, control.D3ViewerData);
            slicerCover.Enabled = false;
            control.Renderer.FrontModels.Add(slicerCover);
            // SetFigureSize needs the slicer and all the guides, so it runs after they are
            // created. The subscription below keeps their sizes in step with later scale changes.
            SetFigureSize();
            M3DApplicationScale.Changed += AutoFontSize_Changed;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing first stops a scale change from calling UpdateGuide on the fields that
            // are nulled below.
            M3DApplicationScale.Changed -= AutoFontSize_Changed;
            // Models are removed from the renderer only while it still exists; they are disposed
            // either way.
            if (control.Renderer != null)
            {
                control.Renderer.FrontModels.Remove(slicerSet);
                control.Renderer.FrontModels.Remove(lineGuide);
                control.Renderer.FrontModels.Remove(startGuide);
                control.Renderer.FrontModels.Remove(endGuide);
                control.Renderer.FrontModels.Remove(slicerCover);
            }
            this.control = null;
            this.slicer = null;
            this.slicerSet.Dispose();
            this.slicerSet = null;
            this.lineGuide.Dispose();
            this.lineGuide = null;
            this.startGuide.Dispose();
            this.startGuide = null;
            this.endGuide.Dispose();
            this.endGuide = null;
            this.slicerCover.Dispose();
            this.slicerCover = null;
            if (lineGuidePrev != null)
            {
                lineGuidePrev.Dispose();
                lineGuidePrev = null;
            }
            // Clearing both events drops the subscriber references this instance holds.
            MovedSlicer = null;
            DroppedSlicer = null;
        }

        /// <summary>
        /// put slicer in screen bounds
        /// </summary>
        /// <param name="_bounds"></param>
        /// <param name="_srcline">source line</param>
        /// <param name="_destLine">destination line</param>
        public static void PutLineInBounds(Rectangle _bounds, ProfileLineRoi _srcline, out ProfileLineRoi _destLine)
        {
            // Static wrapper over the ROI extension; MouseDown uses it to pull a clipped line back
            // into the view bounds.
            _srcline.PutLineInBounds(_bounds, out _destLine);
        }
        #endregion

        #region Mouse Event Handler
        /// <summary>
        /// mouse down
        /// </summary>
        /// <param name="_sender">InteractiveD3ProfileView</param>
        /// <param name="_e">MouseEventArgs</param>
        public void MouseDown(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            if (!mouseEnable)
            {
                return;
            }
            Point ptNow = new Point(_e.X, _e.Y);
            if (_e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A new drag can start only when none is in progress.
                if (movingTarget == MovingTarget.None)
                {
                    // Hit testing is done in screen pixels. Ends are tested before the line and
                    // the start before the end, so a press near both ends grabs the start, and a
                    // press near an end never becomes a line drag.
                    Point spt2 = control.Renderer.GetD2Position(slicer.StartTop3D);
                    Point ept2 = control.Renderer.GetD2Position(slicer.EndTop3D);
                    bool isNearSP = false;
                    bool isNearEP = false;
                    bool isNearLine = false;
                    if (MathUtility.IsNear(ptNow, spt2, EdgeNearDistance))
                    {
                        isNearSP = true;
                    }
                    else if (MathUtility.IsNear(ptNow, ept2, EdgeNearDistance))
                    {
                        isNearEP = true;
                    }
                    else
                    {
                        if (MathUtility.IsNearLine(ptNow, spt2, ept2, NearDistance))
                        {
                            isNearLine = true;
                        }
                    }
                    // A miss starts no drag but still sets lineGuidePrev to the current guide.
                    if (!isNearSP && !isNearEP && !isNearLine)
                    {
                        lineGuidePrev = lineGuide;
                        return;
                    }
                    D3ViewerClippingData clipData = control.D3ViewerData.ApplicationData.ClippingData;
                    // With clipping on, the stored line may lie outside the visible bounds. It is
                    // first moved into them, and the earlier hit is re-tested against the new
                    // projected ends, so a press that no longer lands on the moved line starts no
                    // drag.
                    if (clipData.ClipX || clipData.ClipY)
                    {
                        Rectangle viewBounds = control.D3ViewerData.ApplicationData.ViewBounds;
                        ProfileLineRoi roiLocation = Location;
                        ProfileLineRoi roiPutInBounds = ProfileLineRoi.Empty;
                        PutLineInBounds(viewBounds, roiLocation, out roiPutInBounds);
                        if (roiLocation.Start != roiPutInBounds.Start || roiLocation.End != roiPutInBounds.End)
                        {
                            Location = roiPutInBounds;
                            spt2 = control.Renderer.GetD2Position(slicer.StartTop3D);
                            ept2 = control.Renderer.GetD2Position(slicer.EndTop3D);
                            if (isNearSP)
                            {
                                isNearSP = MathUtility.IsNear(ptNow, spt2, EdgeNearDistance);
                            }
                            else if (isNearEP)
                            {
                                isNearEP = MathUtility.IsNear(ptNow, ept2, EdgeNearDistance);
                            }
                            else
                            {
                                if (isNearLine)
                                {
                                    isNearLine = MathUtility.IsNearLine(ptNow, spt2, ept2, NearDistance);
                                }
                            }
                        }
                    }
                    // Start and End drags in MouseMove read the opposite end from lineGuidePrev.
                    lineGuidePrev = lineGuide;
                    if (isNearSP)
                    {
                        movingTarget = MovingTarget.Start;
                    }
                    else if (isNearEP)
                    {
                        movingTarget = MovingTarget.End;
                    }
                    else if (isNearLine)
                    {
                        movingTarget = MovingTarget.Line;
                        // For a line drag, the press point in model coordinates and the slicer's
                        // ends at that moment are the base for the first offset in
                        // GetNextGuideLinePos.
                        Point ptModel = ScreenToModel(ptNow);
                        ptDrag = ptModel;
                        roiPrevDrag = new ProfileLineRoi(slicer.Start, slicer.End, false);
                    }
                }
            }
            else if (_e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right click cancels any drag without raising DroppedSlicer and without
                // restoring the position, then hides the guide line.
                movingTarget = MovingTarget.None;
                HideGuide();
            }
        }

        /// <summary>
        /// mouse up
        /// </summary>
        /// <param name="_sender">InteractiveD3ProfileView</param>
        /// <param name="_e">MouseEventArgs</param>
        public void MouseUp(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            if (!mouseEnable)
            {
                return;
            }
            Point ptNow = new Point(_e.X, _e.Y);
            if (_e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The guide is refreshed on every left release, whether or not a drag happened. It
                // stays visible when the pointer is near the line and is hidden otherwise, and a
                // render is forced only when a visibility flag changed.
                Point spt2 = control.Renderer.GetD2Position(slicer.StartTop3D);
                Point ept2 = control.Renderer.GetD2Position(slicer.EndTop3D);
                bool isNearLine = MathUtility.IsNearLine(ptNow, spt2, ept2, NearDistance);
                if (UpdateGuide(isNearLine))
                {
                    renderer.Render();
                }
                // DroppedSlicer fires only after a drag, and after movingTarget is cleared, so
                // handlers see no active drag.
                if (movingTarget != MovingTarget.None)
                {
                    movingTarget = MovingTarget.None;
                    if (DroppedSlicer != null)
                    {
                        DroppedSlicer(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// mouse move
        /// </summary>
        /// <param name="_sender">InteractiveD3ProfileView</param>
        /// <param name="_e">MouseEventArgs</param>
        public void MouseMove(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            if (!mouseEnable)
            {
                return;
            }
            Point ptNow = new Point(_e.X, _e.Y);
            Point spt2 = control.Renderer.GetD2Position(slicer.StartTop3D);
            Point ept2 = control.Renderer.GetD2Position(slicer.EndTop3D);
            // The cursor hint uses the same tests as MouseDown: a hand over either end and a move
            // cursor over the line. Elsewhere the cursor is left unchanged.
            if (MathUtility.IsNear(ptNow, spt2, EdgeNearDistance) ||
                MathUtility.IsNear(ptNow, ept2, EdgeNearDistance))
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;
            }
            else
            {
                if (MathUtility.IsNearLine(ptNow, spt2, ept2, NearDistance))
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeAll;
                }
            }
            // After the cursor update, a repeat event at the same pixel is ignored, so the guide
            // is recomputed only on real motion.
            if (ptNow == oldPoint) return;
            oldPoint = ptNow;
            if (movingTarget == MovingTarget.None)
            {
                // While idle, the outer test uses the wider edge distance and the inner one the
                // line distance. For example, with an edge size of 11 and a pointer 9 pixels off
                // the line, the outer test passes but isNearLine is false, so the markers are
                // refreshed with the guide line hidden. The guide reacts only when Active is set.
                if (MathUtility.IsNearLine(ptNow, spt2, ept2, EdgeNearDistance) || profileMark)
                {
                    if (active)
                    {
                        bool isNearLine = MathUtility.IsNearLine(ptNow, spt2, ept2, NearDistance);
                        isNearLine |= MathUtility.IsNear(ptNow, spt2, EdgeNearDistance);
                        isNearLine |= MathUtility.IsNear(ptNow, ept2, EdgeNearDistance);
                        if (UpdateGuide(isNearLine))
                        {
                            renderer.Render();
                        }
                    }
                }
                else
                {
                    // Leaving the line hides the guide line; the markers stay only under
                    // ProfileMark.
                    HideGuide();
                }
            }
            else
            {
                // During a drag the pointer must map onto the model, otherwise the event is
                // dropped and the slicer stays put. The client rectangle is empty when the control
                // is not a WinForms control.
                if (!D3ProfilePointConverter.ConvertMousePointToModel(
                    ptNow,
                    control.D3ViewerData.ApplicationData.ViewBounds,
                    (control as System.Windows.Forms.Control)?.ClientRectangle ?? Rectangle.Empty,
                    ScreenToModelS,
                    SlicerModelToScreen,
                    out Point ptModel))
                {
                    return;
                }
                switch (movingTarget)
                {
                    // A line drag moves the slicer at once with the guide shown. ptDrag and
                    // roiPrevDrag are rebased on every step, so each offset counts from the
                    // previous event.
                    case MovingTarget.Line:
                        roiPrevDrag = GetNextGuideLinePos(ptModel);
                        ptDrag = ptModel;
                        SetProfilePosition(roiPrevDrag.Start, roiPrevDrag.End, true, false);
                        break;
                    // An end drag moves the slicer through ShowGuide, with the opposite end taken
                    // from lineGuidePrev. In Horizontal mode that end takes the pointer's Y, and
                    // in Vertical mode its X. For example, moving the start to (50,80) with the
                    // end at (200,30) in Horizontal mode gives an end of (200,80).
                    case MovingTarget.Start:
                        {
                            Point etemp = new Point(lineGuidePrev.X2, lineGuidePrev.Y2);
                            switch (Mode)
                            {
                                case ProfileEditMode.Horizontal:
                                    etemp.Y = ptModel.Y;
                                    break;
                                case ProfileEditMode.Vertical:
                                    etemp.X = ptModel.X;
                                    break;
                            }
                            ShowGuide(ptModel, etemp, false);
                        }
                        break;
                    case MovingTarget.End:
                        {
                            Point stemp = new Point(lineGuidePrev.X1, lineGuidePrev.Y1);
                            switch (Mode)
                            {
                                case ProfileEditMode.Horizontal:
                                    stemp.Y = ptModel.Y;
                                    break;
                                case ProfileEditMode.Vertical:
                                    stemp.X = ptModel.X;
                                    break;
                            }
                            ShowGuide(stemp, ptModel, false);
                        }
                        break;
                }
            }
        }
        #endregion

        #region public method
        /// <summary>
        /// draw profile mark
        /// </summary>
        public void DrawProfileMark()
        {
            // While rendering is suspended, the update is queued with the renderer through
            // WaintRender; otherwise the guide is updated and rendered at once.
            if (renderer.IsRenderSuspending)
            {
                Action<object> action = InvokeDrawProfileMark;
                renderer.WaintRender(action, null);
            }
            else
            {
                InvokeDrawProfileMark(null);
            }
        }
        /// <summary>
        /// store slicer position
        /// </summary>
        public void FixSlicerLocation()
        {
            // Snapshots the location, the guide line ends and the drag target for
            // RestoreSlicerLocation; marker visibility is not saved.
            fixedLocation = roiCurrent;
            fixedLineGuidePos1.X = lineGuide.X1;
            fixedLineGuidePos1.Y = lineGuide.Y1;
            fixedLineGuidePos2.X = lineGuide.X2;
            fixedLineGuidePos2.Y = lineGuide.Y2;
            fixedTarget = movingTarget;
        }
        /// <summary>
        /// restore slicer posistion
        /// </summary>
        public void RestoreSlicerLocation()
        {
            // After the snapshot is copied back, SetProfilePosition re-applies the location to the
            // slicer and refreshes the guide with the guide line hidden.
            roiCurrent = fixedLocation;
            lineGuide.X1 = fixedLineGuidePos1.X;
            lineGuide.Y1 = fixedLineGuidePos1.Y;
            lineGuide.X2 = fixedLineGuidePos2.X;
            lineGuide.Y2 = fixedLineGuidePos2.Y;
            movingTarget = fixedTarget;
            SetProfilePosition(roiCurrent.Start, roiCurrent.End, false, roiCurrent.FixedDirection);
        }

        #endregion

        #region private method

        /// <summary>
        /// draw profile mark invoker
        /// </summary>
        /// <param name="args"></param>
        private void InvokeDrawProfileMark(object args)
        {
            // The signature matches Action<object> so that DrawProfileMark can queue it; args is
            // ignored.
            UpdateGuide(false);
            renderer.Render();
        }

        /// <summary>
        /// show guide point
        /// </summary>
        /// <param name="start">start point</param>
        /// <param name="end">end point</param>
        /// <param name="fixedDirection">direction is fixed</param>
        private void ShowGuide(Point start, Point end, bool fixedDirection)
        {
            object refreshId = new object();
            renderer.SuspendRender(refreshId);
            try
            {
                if (movingTarget == MovingTarget.None)
                {
                    RectangleRoi rec1, rec2;
                    if (fixedDirection || !ProfileUtility.IsReverse(start, end))
                    {
                        rec1 = new RectangleRoi(start - EdgeSize, start + EdgeSize);
                        rec2 = new RectangleRoi(end - EdgeSize, end + EdgeSize);
                        roiCurrent = new ProfileLineRoi(start, end, fixedDirection);
                    }
                    else
                    {
                        rec1 = new RectangleRoi(end - EdgeSize, end + EdgeSize);
                        rec2 = new RectangleRoi(start - EdgeSize, start + EdgeSize);
                        roiCurrent = new ProfileLineRoi(end, start, fixedDirection);
                    }
                    startGuide.Rectangle = rec1;
                    endGuide.Rectangle = rec2;
                    lineGuide.X1 = start.X;
                    lineGuide.Y1 = start.Y;
                    lineGuide.X2 = end.X;
                    lineGuide.Y2 = end.Y;
                }
                else
                {
                    // Unless the direction is fixed, the ends are put in the order
                    // ProfileUtility.IsReverse treats as forward. When they are swapped,
                    // movingTarget flips too, so the pointer keeps dragging the same physical end:
                    // dragging Start past End turns the drag into an End drag.
                    bool isReverse = false;
                    if (!fixedDirection && ProfileUtility.IsReverse(start, end))
                    {
                        Point pTemp = start;
                        start = end;
                        end = pTemp;
                        isReverse = true;
                    }
                    // Each end is assigned only when it differs from the slicer's current value.
                    if (slicer.Start != start)
                    {
                        slicer.Start = start;
                    }
                    if (slicer.End != end)
                    {
                        slicer.End = end;
                    }
                    if (isReverse)
                    {
                        if (movingTarget == MovingTarget.Start)
                        {
                            movingTarget = MovingTarget.End;
                        }
                        else if (movingTarget == MovingTarget.End)
                        {
                            movingTarget = MovingTarget.Start;
                        }
                    }
                    // Markers are placed in screen pixels around the projected top points, while
                    // roiCurrent and the guide line take model coordinates from the same points.
                    // Unlike UpdateGuide, these are not clamped to the view bounds.
                    Point3D pt1 = slicer.StartTop3D;
                    Point3D pt2 = slicer.EndTop3D;
                    Point3 ptm1 = control.Renderer.D3ToModel(pt1);
                    Point3 ptm2 = control.Renderer.D3ToModel(pt2);
                    Point pt2d1 = control.Renderer.GetD2Position(pt1);
                    Point pt2d2 = control.Renderer.GetD2Position(pt2);
                    Point ptRoi1 = new Point(ptm1.X, ptm1.Y);
                    Point ptRoi2 = new Point(ptm2.X, ptm2.Y);
                    RectangleRoi rec1 = new RectangleRoi(pt2d1 - EdgeSize, pt2d1 + EdgeSize);
                    RectangleRoi rec2 = new RectangleRoi(pt2d2 - EdgeSize, pt2d2 + EdgeSize);
                    roiCurrent = new ProfileLineRoi(ptRoi1, ptRoi2, fixedDirection);
                    startGuide.Rectangle = rec1;
                    endGuide.Rectangle = rec2;
                    lineGuide.X1 = ptm1.X;
                    lineGuide.Y1 = ptm1.Y;
                    lineGuide.X2 = ptm2.X;
                    lineGuide.Y2 = ptm2.Y;
                    if (!fixedDirection && ProfileUtility.IsReverse(start, end))
                    {
                        lineGuidePrev = lineGuide;
                    }
                }
                startGuide.Enabled = true;
                endGuide.Enabled = true;
                lineGuide.Enabled = true;
                // MovedSlicer fires on every drag step inside the suspended render, so anything
                // subscribers change draws together with the guide.
                if (MovedSlicer != null)
                {
                    MovedSlicer(this, EventArgs.Empty);
                }
            }
            finally
            {
                renderer.ResumeRender(refreshId);
            }
        }

        /// <summary>
        /// hide guide point
        /// </summary>
        private void HideGuide()
        {
            // Does nothing when the guide line is already off, so idle mouse moves away from the
            // line skip the suspend and resume.
            if (lineGuide.Enabled)
            {
                object refreshId = new object();
                renderer.SuspendRender(refreshId);
                try
                {
                    if (profileMark)
                    {
                        startGuide.Enabled = true;
                        endGuide.Enabled = true;
                    }
                    else
                    {
                        startGuide.Enabled = false;
                        endGuide.Enabled = false;
                    }
                    lineGuide.Enabled = false;
                }
                finally
                {
                    renderer.ResumeRender(refreshId);
                }
            }
        }

        /// <summary>
        /// update slicer guide
        /// </summary>
        /// <param name="showGuid">show guide point</param>
        /// <returns>true:changed guide point false:unchanged</returns>
        private bool UpdateGuide(bool showGuid)
        {
            // Rebuilds all guide geometry from the slicer's projected top points and reports
            // whether any of the three visibility flags changed; callers use the result to decide
            // whether to render.
            Point3D pt1 = slicer.StartTop3D;
            Point3D pt2 = slicer.EndTop3D;
            Point pt2d1 = control.Renderer.GetD2Position(pt1);
            Point pt2d2 = control.Renderer.GetD2Position(pt2);
            Point3 pt3_1 = control.Renderer.D3ToModel(pt1);
            Point3 pt3_2 = control.Renderer.D3ToModel(pt2);
            Rectangle bounds = control.D3ViewerData.ApplicationData.ViewBounds;
            // Only roiCurrent is clamped, and each coordinate separately; the guide line keeps the
            // raw model values. For example, with bounds at X 0 and width 100, Right is 100, so a
            // model X of 120 becomes 100 and -5 becomes 0.
            int x1 = Math.Max(Math.Min(pt3_1.X, bounds.Right), bounds.Left);
            int y1 = Math.Max(Math.Min(pt3_1.Y, bounds.Bottom), bounds.Top);
            int x2 = Math.Max(Math.Min(pt3_2.X, bounds.Right), bounds.Left);
            int y2 = Math.Max(Math.Min(pt3_2.Y, bounds.Bottom), bounds.Top);
            Point ptItemP1 = new Point(x1, y1);
            Point ptItemP2 = new Point(x2, y2);
            RectangleRoi rec1 = new RectangleRoi(pt2d1 - EdgeSize, pt2d1 + EdgeSize);
            RectangleRoi rec2 = new RectangleRoi(pt2d2 - EdgeSize, pt2d2 + EdgeSize);
            roiCurrent = new ProfileLineRoi(ptItemP1, ptItemP2, roiCurrent.FixedDirection);
            startGuide.Rectangle = rec1;
            endGuide.Rectangle = rec2;
            lineGuide.X1 = pt3_1.X;
            lineGuide.Y1 = pt3_1.Y;
            lineGuide.X2 = pt3_2.X;
            lineGuide.Y2 = pt3_2.Y;
            bool isEnableStart = startGuide.Enabled;
            bool isEnableEnd = endGuide.Enabled;
            bool isEnableLineGuide = lineGuide.Enabled;
            // showGuid turns on all three guides. Otherwise the guide line is turned off and the
            // markers follow ProfileMark.
            if (showGuid)
            {
                startGuide.Enabled = true;
                endGuide.Enabled = true;
                lineGuide.Enabled = true;
            }
            else
            {
                if (profileMark)
                {
                    startGuide.Enabled = true;
                    endGuide.Enabled = true;
                }
                else
                {
                    startGuide.Enabled = false;
                    endGuide.Enabled = false;
                }
                lineGuide.Enabled = false;
            }
            if (isEnableStart != startGuide.Enabled ||
                isEnableEnd != endGuide.Enabled ||
                isEnableLineGuide != lineGuide.Enabled)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// set profile position
        /// </summary>
        /// <param name="start">start point</param>
        /// <param name="end">end point</param>
        /// <param name="showGuid">show guide point</param>
        /// <param name="fixedDirection">direction is fixed</param>
        private void SetProfilePosition(Point start, Point end, bool showGuid, bool fixedDirection)
        {
            // The comparison is made before the reorder below, so passing the current ends in
            // swapped order counts as a change.
            bool isPosChanged = false;
            if (start != slicer.Start || end != slicer.End)
            {
                isPosChanged = true;
            }
            // Unless the direction is fixed, the ends are stored in the order
            // ProfileUtility.IsReverse treats as forward.
            if (fixedDirection || !ProfileUtility.IsReverse(start, end))
            {
                slicer.Start = start;
                slicer.End = end;
            }
            else
            {
                slicer.Start = end;
                slicer.End = start;
            }
            bool isChangedGuide = UpdateGuide(showGuid);
            // MovedSlicer fires only on a real position change; the suspend and resume batch
            // anything subscribers draw in response.
            if (showGuid || isChangedGuide || isPosChanged)
            {
                object refreshId = new object();
                renderer.SuspendRender(refreshId);
                try
                {
                    if (isPosChanged && MovedSlicer != null)
                    {
                        MovedSlicer(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    renderer.ResumeRender(refreshId);
                }
            }
        }

        /// <summary>
        /// convert screen coordinates to model coordinates
        /// </summary>
        /// <param name="point">screen coordinate</param>
        /// <returns>model coordinates</returns>
        Point ScreenToModel(Point point)
        {
            // Unprojects the screen point into the 3D scene, converts it to the model and drops Z.
            Point3D ptD3 = control.Renderer.GetD3Position(point);
            Point3 pmodel = control.Renderer.D3ToModel(ptD3);

            return new Point(pmodel.X, pmodel.Y);
        }
        /// <summary>
        /// convert screen coordinates to model coordinates for slicer positioning
        /// </summary>
        /// <param name="point">screen coordinate</param>
        /// <returns>model coordinates</returns>
        private Point? ScreenToModelS(Point point)
        {
            // Drag variant that returns null when GetD3PositionS yields an empty point, so the
            // caller can tell a miss from a hit.
            Point3D ptD3 = control.Renderer.GetD3PositionS(point);
            if (ptD3.IsEmpty)
                return null;
            Point3 pmodel = control.Renderer.D3ToModel(ptD3);

            return new Point(pmodel.X, pmodel.Y);
        }
        /// <summary>
        /// convert model coordinates to screen coordinates
        /// </summary>
        /// <param name="point">model coordinates</param>
        /// <returns>screen coordinates</returns>
        PointD SlicerModelToScreen(Point point)
        {
            // Projects a model XY placed at Z 65535, dividing the 3D Z by 1.1 before the screen
            // projection.
            Point3D pt3d = control.Renderer.ModelToD3(new Point3(point.X, point.Y, 65535));
            pt3d.Z /= 1.1;
            return control.Renderer.GetD2PositionD(pt3d);
        }
        /// <summary>
        /// get next slicer position
        /// </summary>
        /// <param name="ptModel">drag point</param>
        /// <returns>next slicer position</returns>
        ProfileLineRoi GetNextGuideLinePos(Point ptModel)
        {
            // Shifts the press-time line by the pointer's model movement since ptDrag, keeping its
            // length and direction while fitting both ends inside the view bounds.
            Rectangle bounds = control.D3ViewerData.ApplicationData.ViewBounds;
            // move amount
            int x = ptModel.X - ptDrag.X;
            int y = ptModel.Y - ptDrag.Y;
            // new location of start end
            Point startNext = new Point(roiPrevDrag.Start.X, roiPrevDrag.Start.Y);
            startNext.X += x;
            startNext.Y += y;
            if (startNext.X < bounds.Left) startNext.X = bounds.Left;
            if (startNext.X > bounds.Right) startNext.X = bounds.Right;
            if (startNext.Y < bounds.Top) startNext.Y = bounds.Top;
            if (startNext.Y > bounds.Bottom) startNext.Y = bounds.Bottom;
            // amount of Start and End
            x = startNext.X - roiPrevDrag.Start.X;
            y = startNext.Y - roiPrevDrag.Start.Y;
            // new location of start end
            Point endNext = new Point(roiPrevDrag.End.X, roiPrevDrag.End.Y);
            endNext.X += x;
            endNext.Y += y;
            // adjust position difference between st and ed
            if (endNext.X < bounds.Left)
            {
                startNext.X -= endNext.X - bounds.Left;
                endNext.X = bounds.Left;
            }
            if (endNext.X > bounds.Right)
            {
                startNext.X -= endNext.X - bounds.Right;
                endNext.X = bounds.Right;
            }
            if (endNext.Y < bounds.Top)
            {
                startNext.Y -= endNext.Y - bounds.Top;
                endNext.Y = bounds.Top;
            }
            if (endNext.Y > bounds.Bottom)
            {
                startNext.Y -= endNext.Y - bounds.Bottom;
                endNext.Y = bounds.Bottom;
            }
            // The direction flag is carried over from the press-time ROI.
            ProfileLineRoi roiNext = new ProfileLineRoi(startNext, endNext, roiPrevDrag.FixedDirection);
            return roiNext;
        }
        /// <summary>
        /// Size of edges
        /// </summary>
        private void SetFigureSize()
        {
            // The marker size derives from the 11 by 11 default. The slicer guide width derives
            // from 1, and the guide line and marker widths from 2, each passed through the
            // application scale helpers.
            guideEdgeSize = M3DApplicationScale.GetFigureDrawingSize(EdgeDefaultSize);
            slicer.GuideWidth = M3DApplicationScale.GetLineDrawingWidthF(1f);
            lineGuide.Width = M3DApplicationScale.GetLineDrawingWidthF(2f);
            startGuide.Width = M3DApplicationScale.GetLineDrawingWidthF(2f);
            endGuide.Width = M3DApplicationScale.GetLineDrawingWidthF(2f);
        }
        /// <summary>
        /// On a scale change, the sizes are recomputed and the guide is rebuilt with the new edge
        /// size; no render is requested here.
        /// </summary>
        private void AutoFontSize_Changed(object sender, EventArgs e)
        {
            SetFigureSize();
            UpdateGuide(false);
        }
        #endregion
    }
}
