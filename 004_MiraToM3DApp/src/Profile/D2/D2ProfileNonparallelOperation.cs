/*
 * Handles the mouse for drawing and editing one profile measurement line in a 2D view, where the
 * line can be free, horizontal or vertical. A state machine kept in operationMode drives the work.
 * Mouse-down picks the start, the end or the body of the current line and enters a move mode.
 * Mouse-move drags or previews the line, and mouse-up starts a new line, finishes it, or commits a
 * move. Each edit writes drawingMeasureLine.Roi and reports it through the FireCurrentResult
 * events, and a rejected commit restores the saved ROI. Presses that do not edit the line go to
 * the label and magnify operations.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DApp.Profile.Extensions;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Profile.D2 {
    using LinearFunction = MiraTo.D2Model.LinearFunction;

    internal class D2ProfileNonparallelOperation : AbstractProfileOperation {
        /// <summary>
        /// Last point handled by MouseMoveOnModel; the int.MinValue sentinel keeps the first move
        /// after Initialize from being skipped as a repeat.
        /// </summary>
        private Point oldMousePoint = new Point( int.MinValue, int.MinValue );
        private D2ProfileModelDrawer modelDrawer;
        private MeasuringProfileLine measuringProfile;
        private NonParallelOperationMode operationMode;
        /// <summary>
        /// Mouse point at the previous drag step; MoveLineRoi measures its offsets from it.
        /// </summary>
        private Point ptPrev;
        /// <summary>
        /// ROI when a move began, with FixedDirection cleared; mouse-up compares the final ROI to
        /// it to choose between a change and a plain move.
        /// </summary>
        private ProfileLineRoi roiPrev;
        /// <summary>
        /// Together with oldMousePoint, lets MouseMoveOnModel drop events where neither the mode
        /// nor the point changed.
        /// </summary>
        private NonParallelOperationMode oldOperationMode;
        private MeasurementResultTextOperation labelOperation;
        /// <summary>
        /// CurrentRoi saved before an edit; MouseUpOnModel restores it when FireCurrentResultFixed
        /// returns false.
        /// </summary>
        private ProfileLineRoi backupRoi;
        private ID2OperationSnapping snapping;
        /// <summary>
        /// When set, a new line is stretched across D2ValidBounds through its defining points
        /// instead of ending at them.
        /// </summary>
        private bool lineThroughTwoPoints;
        /// <summary>
        /// Point of the first click of a new line; the through-two-points preview and finish anchor
        /// on it.
        /// </summary>
        private Point startPos;
        /// <summary>
        /// Set when mouse-down pulled the line back into ViewBounds; the next mouse-up only clears
        /// it and returns, so that click does nothing more.
        /// </summary>
        private bool isPutLineInBounds = false;

        #region Constructor & Finalizer

        /// <summary>
        /// Wraps the base class's drawingMeasureLine in a MeasuringProfileLine, so the drawer, once
        /// given it in Initialize, paints this same line.
        /// </summary>
        public D2ProfileNonparallelOperation( D3MeasurementDocument _document, D2ViewerCtrl _control, MeasurementResultTextOperation _labelOperation, ID2OperationSnapping _snapping, IProfileLineCursorCollection _profileLineCursors, D2ProfileModelDrawer _d2ProfileModelDrawer )
                : base( _document, _control, false, _profileLineCursors ) {
            modelDrawer = _d2ProfileModelDrawer;
            labelOperation = _labelOperation;
            snapping = _snapping;
            measuringProfile = new MeasuringProfileLine( drawingMeasureLine );
        }

        public override void Dispose() {
            base.Dispose();
            labelOperation = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// After the base stores the result, the line is enabled with its cursor shown, so a result
        /// chosen elsewhere can be edited here.
        /// </summary>
        public override ProfileResult CurrentResult {
            set {
                base.CurrentResult = value;
                drawingMeasureLine.VisibleCursor = true;
                drawingMeasureLine.Enabled = true;
            }
        }

        public NonParallelOperationMode OperationMode {
            get {
                return operationMode;
            }
        }

        /// <summary>
        /// True only between the first and second click of a free-drawn new line.
        /// </summary>
        public bool NewLineDrawing {
            get {
                return operationMode == NonParallelOperationMode.NewLine;
            }
        }

        public bool LineThroughTwoPoints {
            get {
                return lineThroughTwoPoints;
            }
            set {
                lineThroughTwoPoints = value;
            }
        }

        #endregion

        #region Public Operation Method

        /// <summary>
        /// Returns the state machine to idle and resets the move filter, then registers the
        /// measuring line with the drawer; Uninitialize removes it again.
        /// </summary>
        public override void Initialize() {
            oldOperationMode = NonParallelOperationMode.None;

            oldMousePoint = new Point( int.MinValue, int.MinValue );
            operationMode = NonParallelOperationMode.None;
            modelDrawer.SetMeasuringProfileLine( measuringProfile );
        }

        public override void Uninitialize() {
            modelDrawer.ResetMeasuringProfileLine( measuringProfile );
            drawingMeasureLine.Enabled = false;
            drawingMeasureLine.Select = false;
        }

        /// <summary>
        /// Empties the line and drops any edit in progress before listeners hear of the cancel.
        /// </summary>
        public override void CancelRoi() {
            drawingMeasureLine.Enabled = false;
            drawingMeasureLine.Select = false;
            drawingMeasureLine.Roi = ProfileLineRoi.Empty;
            operationMode = NonParallelOperationMode.None;
            FireCancelDrawingRoi();
        }

        public override void MouseDownOnModel( object sender, MiraTo.D3Viewer.Core.D2MouseEventArgs e ) {
            // A new line is finished on mouse-up, so presses while one is being drawn are ignored.
            if( operationMode == NonParallelOperationMode.NewLine ) {
                return;
            }

            // Stays false when the press starts no edit; the press then goes to the label or
            // magnify operation.
            bool needsCommonProcess = false;
            Point ptMouse;
            //----------------------- Draw Starting Point ----------------------//
            if( operationMode == NonParallelOperationMode.None &&
                e.Button == System.Windows.Forms.MouseButtons.Left ) {
                // A nearby snap target's point replaces the raw image coordinates.
                if( snapping.Snap( e.Location ) ) {
                    ptMouse = snapping.SnappingPoint;
                } else {
                    ptMouse = new Point( e.ImageX, e.ImageY );
                }

                // Only an enabled line can be picked, and a snapped press never starts a move.
                if( drawingMeasureLine.Enabled &&
                    !snapping.IsSnapping ) {

                    PickedRoiLocation? pickd = null;
                    // In clip mode, a press on the line first moves a line that sticks out of
                    // ViewBounds back inside, reports the change, and clears pickd so the moved
                    // ROI is picked again.
                    if (IsD2Clip) {
                        pickd = PickMeasureLine(ptMouse);
                        var pl = pickd.Value;
                        ProfileLineRoi movedRoi;
                        if ((pl == PickedRoiLocation.Start || pl == PickedRoiLocation.End || pl == PickedRoiLocation.Roi) && drawingMeasureLine.Roi.PutLineInBounds(document.Data.ApplicationData.ViewBounds, out movedRoi)) {
                            drawingMeasureLine.Roi = movedRoi;
                            FireCurrentResultChanged(drawingMeasureLine.Roi);
                            isPutLineInBounds = true;
                            pickd = null;
                        }
                    }

                    // Picks against the moved ROI, or for the first time when clip mode is off.
                    if (pickd == null) {
                        pickd = PickMeasureLine(ptMouse);
                    }

                    // Start, End and Roi each map to a move mode and record the press point; any
                    // other location leaves the mode at None.
                    if( pickd != null ) {
                        var rtn = pickd.GetValueOrDefault();
                        switch( rtn ) {
                            case PickedRoiLocation.Start: {
                                    operationMode = NonParallelOperationMode.MoveStartPoint;
                                    ptPrev = ptMouse;
                                }
                                break;
                            case PickedRoiLocation.End: {
                                    operationMode = NonParallelOperationMode.MoveEndPoint;
                                    ptPrev = ptMouse;
                                }
                                break;
                            case PickedRoiLocation.Roi: {
                                    operationMode = NonParallelOperationMode.MoveLine;
                                    ptPrev = ptMouse;
                                }
                                break;
                        }
                    }

                    // For any move, the ROI is saved for rollback and the line is redrawn with its
                    // cursor hidden, then shown again.
                    switch( operationMode ) {
                        case NonParallelOperationMode.MoveStartPoint:
                        case NonParallelOperationMode.MoveEndPoint:
                        case NonParallelOperationMode.MoveLine: {
                                backupRoi = CurrentRoi;

                                drawingMeasureLine.VisibleCursor = false;
                                drawingMeasureLine.Enabled = true;
                                roiPrev = drawingMeasureLine.Roi;
                                // FixedDirection is cleared so the drag can turn the line, and
                                // roiPrev keeps that cleared copy for the mouse-up comparison.
                                if( roiPrev.FixedDirection ) {
                                    roiPrev.FixedDirection = false;
                                    drawingMeasureLine.Roi = roiPrev;
                                }
                                FireRedrawingRoi();

                                drawingMeasureLine.VisibleCursor = true;

                                needsCommonProcess = true;
                                isPutLineInBounds = false;
                            }
                            break;
                        // No move started; if the line was just pulled into bounds, the press
                        // still counts as handled and is not passed on.
                        default:
                            needsCommonProcess = isPutLineInBounds;
                            break;
                    }
                }
            }
            //----------------------- End of Draw Starting Point ----------------------//
            if( !needsCommonProcess && !snapping.IsSnapping ) {

                // The label operation gets the press first, magnify only if the label does not
                // take it.
                if( !labelOperation.MouseDown( sender, e ) ) {
                    magnifyOperation.MouseDownOnModel( sender, e );
                }
            }
        }

        public override void MouseUpOnModel( object sender, MiraTo.D3Viewer.Core.D2MouseEventArgs e ) {
            // The release of a press that moved the line into bounds ends here.
            if( isPutLineInBounds ) {
                isPutLineInBounds = false;
                return;
            }
            // Order of priority: active label edit, then magnify drag, then line editing with the
            // left button.
            if( labelOperation.IsOperating ) {
                labelOperation.MouseUp( sender, e );
            } else if( magnifyOperation.IsDragging ) {
                magnifyOperation.MouseUpOnModel( sender, e );
            } else {
                if( e.Button != System.Windows.Forms.MouseButtons.Left ) {
                    return;
                }

                Point ptMouse;
                if( snapping.Snap( e.Location ) ) {
                    ptMouse = snapping.SnappingPoint;
                } else {
                    ptMouse = new Point( e.ImageX, e.ImageY );
                }

                bool updatedCursor = false;
                bool returnCurrentResult = false;
                bool returnMoveResult = false;
                // Mode to enter after this release; the current mode carries on unless a case
                // changes it.
                NonParallelOperationMode resultOp = operationMode;
                switch( operationMode ) {
                    // A release while idle either selects an existing result near the point or
                    // starts a new line.
                    case NonParallelOperationMode.None: {
                            if( !IsInImage( ptMouse ) ) {
                                return;
                            }
                            ProfileResult checkedPR;
                            // While snapping, nearby results are not checked, so the click always
                            // draws.
                            checkedPR = snapping.IsSnapping ? null : CheckNearResults( ptMouse );
                            if( checkedPR != null ) {
                                FireSelectedResult( checkedPR );
                            } else {
                                backupRoi = CurrentRoi;

                                // With a fixed direction one click is enough: the click and a
                                // point one pixel along the axis define the line. For example,
                                // Horizontal at (40,25) gives (0,25) and (1,25), which becomes a
                                // line across the bounds at Y=25. Setting NewLine with resultOp
                                // None makes the edit end at once and fire EditFinished.
                                if( lineThroughTwoPoints && Mode != ProfileEditMode.Free ) {
                                    ProfileLineRoi newRoi = ProfileLineRoi.Empty;
                                    Point p1 = ptMouse, p2 = ptMouse;
                                    if( Mode == ProfileEditMode.Horizontal ) {
                                        p1.X = 0;
                                        p2.X = 1;
                                    } else {
                                        p1.Y = 0;
                                        p2.Y = 1;
                                    }
                                    Segment s = GetLineThroughTwoPoints( p1, p2 );
                                    newRoi = new ProfileLineRoi( s.Point1, s.Point2, this.drawingMeasureLine.Roi.FixedDirection );
                                    this.drawingMeasureLine.Roi = newRoi;
                                    this.drawingMeasureLine.Enabled = true;
                                    this.drawingMeasureLine.VisibleCursor = false;
                                    this.drawingMeasureLine.Select = true;
                                    operationMode = NonParallelOperationMode.NewLine;
                                    resultOp = NonParallelOperationMode.None;
                                    updatedCursor = true;

                                } else {
                                    // Otherwise a zero-length line is placed at the click, and the
                                    // next release sets its end.
                                    drawingMeasureLine.Roi = new ProfileLineRoi( ptMouse, ptMouse, false );
                                    drawingMeasureLine.Enabled = true;
                                    drawingMeasureLine.VisibleCursor = false;
                                    startPos = ptMouse;
                                    resultOp = NonParallelOperationMode.NewLine;
                                    drawingMeasureLine.Select = true;

                                    FireDrawingRoi();
                                }
                            }
                        }
                        break;
                    // Second release: the end is fixed, held to the axis by GetEndLocation, and
                    // either extended through the bounds or used as the end point.
                    case NonParallelOperationMode.NewLine: {
                            ProfileLineRoi newRoi = ProfileLineRoi.Empty;
                            if( lineThroughTwoPoints ) {
                                Point s = startPos;
                                Point p0 = GetEndLocation( ptMouse, s );
                                var segment = GetLineThroughTwoPoints( s, p0 );
                                newRoi = new ProfileLineRoi( segment.Point1, segment.Point2, this.drawingMeasureLine.Roi.FixedDirection );
                            } else {
                                Point p1 = drawingMeasureLine.Roi.Start;
                                Point p = GetEndLocation( ptMouse, p1 );
                                var r = new ProfileLineRoi( p1, p, this.drawingMeasureLine.Roi.FixedDirection );
                                newRoi = MoveEnd( r, p );
                            }
                            // A non-positive length, such as a release on the start point, keeps
                            // NewLine active and fires nothing, so the user can click again.
                            if( newRoi.Length <= 0 ) {
                                return;
                            }

                            this.drawingMeasureLine.Roi = newRoi;
                            this.drawingMeasureLine.Select = true;

                            resultOp = NonParallelOperationMode.None;
                            updatedCursor = true;
                        }
                        break;
                    // Endpoint moves stay active if the line would collapse to zero length.
                    case NonParallelOperationMode.MoveStartPoint: {
                            MoveStart( ptMouse );
                            var roi = drawingMeasureLine.Roi;
                            if( roi.Length <= 0 ) {
                                return;
                            }

                            resultOp = NonParallelOperationMode.None;

                            // Changed geometry is reported as a change before the commit; an
                            // unchanged ROI is only committed.
                            if( !roi.Equals( roiPrev ) ) {
                                returnCurrentResult = true;
                            } else {
                                returnMoveResult = true;
                            }
                        }
                        break;
                    case NonParallelOperationMode.MoveEndPoint: {
                            MoveEnd( ptMouse );
                            var roi = drawingMeasureLine.Roi;
                            if( roi.Length <= 0 ) {
                                return;
                            }

                            resultOp = NonParallelOperationMode.None;

                            if( !roi.Equals( roiPrev ) ) {
                                returnCurrentResult = true;
                            } else {
                                returnMoveResult = true;
                            }
                        }
                        break;
                    // A translation keeps the shape, so it is committed as a move without a change
                    // event.
                    case NonParallelOperationMode.MoveLine: {
                            MoveLineRoi( ptMouse );
                            returnMoveResult = true;

                            resultOp = NonParallelOperationMode.None;
                        }
                        break;
                }

                if ( returnCurrentResult ) {
                    FireCurrentResultChanged( drawingMeasureLine.Roi );
                }

                // Each finished edit is committed. If a listener refuses it, backupRoi is put back
                // and committed instead.
                if ( updatedCursor || returnMoveResult || returnCurrentResult ) {
                    drawingMeasureLine.VisibleCursor = true;

                    if ( !FireCurrentResultFixed( drawingMeasureLine.Roi ) ) {
                        drawingMeasureLine.Roi = backupRoi;
                        drawingMeasureLine.VisibleCursor = true;

                        FireCurrentResultFixed( drawingMeasureLine.Roi );
                    }
                }

                // EditFinished fires only when leaving an edit mode, not for idle selections or
                // the first click of a new line.
                if( ( resultOp == NonParallelOperationMode.None ) && ( operationMode != NonParallelOperationMode.None ) ) {
                    FireEditFinished();
                }

                operationMode = resultOp;
            }
        }

        public override void MouseMoveOnModel( object sender, MiraTo.D3Viewer.Core.D2MouseEventArgs e ) {

            Point ptMouse = Point.Empty;
            // The label operation works on raw coordinates, without snapping.
            if( !labelOperation.IsOperating ) {
                if( snapping.Snap( e.Location ) ) {
                    ptMouse = snapping.SnappingPoint;
                } else {
                    ptMouse = new Point( e.ImageX, e.ImageY );
                }
            } else {
                ptMouse = new Point( e.ImageX, e.ImageY );
            }

            // The same mode at the same point adds nothing to draw.
            if( oldOperationMode == operationMode && oldMousePoint == ptMouse ) {
                return;
            }
            if( labelOperation.IsOperating ) {
                this.labelOperation.MouseMove( sender, e );
            } else {

                // The repeat filter is updated only when the line, not the label, handles the
                // move.
                this.oldOperationMode = operationMode;
                this.oldMousePoint = ptMouse;

                bool returnCurrentResult = false;
                bool returnMoveResult = false;
                if( operationMode == NonParallelOperationMode.None ) {
                    // Idle hover check, skipped while snapping or with the right button held.
                    if( !snapping.IsSnapping &&
                        ( e.Button & System.Windows.Forms.MouseButtons.Right ) == 0 ) {
                        CheckNearbyDrawingRoi( ptMouse );
                    }
                } else if( operationMode == NonParallelOperationMode.NewLine ) {

                    // Live preview, computed the same way as the finishing release in
                    // MouseUpOnModel.
                    if( lineThroughTwoPoints ) {
                        Point s = startPos;
                        Point p = GetEndLocation( ptMouse, s );
                        var segment = GetLineThroughTwoPoints( s, p );
                        this.drawingMeasureLine.Roi = new ProfileLineRoi( segment.Point1, segment.Point2, this.drawingMeasureLine.Roi.FixedDirection );
                    } else {
                        Point p1 = drawingMeasureLine.Roi.Start;
                        Point p = GetEndLocation( ptMouse, p1 );
                        var r = new ProfileLineRoi( p1, p, this.drawingMeasureLine.Roi.FixedDirection );
                        this.drawingMeasureLine.Roi = MoveEnd( r, p );
                    }
                    returnCurrentResult = true;
                } else if( !snapping.IsSnapping ) {
                    if( operationMode == NonParallelOperationMode.MoveStartPoint ) {
                        MoveStart( ptMouse );
                        returnCurrentResult = true;
                    } else if( operationMode == NonParallelOperationMode.MoveEndPoint ) {
                        MoveEnd( ptMouse );
                        returnCurrentResult = true;
                    } else if( operationMode == NonParallelOperationMode.MoveLine ) {
                        MoveLineRoi( ptMouse );
                        returnMoveResult = true;
                    }
                }

                // Reshaping reports a change, translation a move, and a move that touched no line
                // goes to magnify.
                if( returnCurrentResult ) {
                    FireCurrentResultChanged( drawingMeasureLine.Roi );
                } else if( returnMoveResult ) {
                    FireCurrentResultMoved( drawingMeasureLine.Roi );
                } else {
                    this.magnifyOperation.MouseMoveOnModel( sender, e );
                }
            }
        }

        public override bool AddResult( ProfileResult result ) {
            // The && short-circuits, so nothing reaches document.Results while the line is
            // disabled.
            return ( drawingMeasureLine.Enabled &&
                     document.Results.Add( result ) );
        }

        public override void RemoveResult( ProfileResult result ) {
        }

        /// <summary>
        /// Restores the given ROI and moves ptPrev to the endpoint being dragged, so the next drag
        /// step starts from it.
        /// </summary>
        public void CancelRoiMove( ProfileLineRoi _roi ) {
            drawingMeasureLine.Roi = _roi;

            if( operationMode == NonParallelOperationMode.MoveStartPoint ) {
                ptPrev = _roi.Start;
            } else if( operationMode == NonParallelOperationMode.MoveEndPoint ) {
                ptPrev = _roi.End;
            }
        }

        public override bool CanAddResult() {
            return drawingMeasureLine.Enabled;
        }
        #endregion

        #region Private Function
        /// <summary>
        /// Holds point on otherPoint's row in Horizontal mode or column in Vertical mode. For
        /// example, Horizontal with point (50,12) and otherPoint (10,30) gives (50,30); other modes
        /// return point unchanged.
        /// </summary>
        private Point GetEndLocation( Point point, Point otherPoint ) {
            switch( Mode ) {
                case MiraTo.M3DApp.Profile.ProfileEditMode.Horizontal:
                    point.Y = otherPoint.Y;
                    break;
                case MiraTo.M3DApp.Profile.ProfileEditMode.Vertical:
                    point.X = otherPoint.X;
                    break;
            }
            return point;
        }

        /// <summary>
        /// Translating Start by the offset to the mouse lands on the mouse point. That point is
        /// then held to the axis against End before the base class's MoveStart applies it.
        /// </summary>
        private void MoveStart( Point ptMouse ) {
            int dx = ptMouse.X - drawingMeasureLine.Roi.Start.X;
            int dy = ptMouse.Y - drawingMeasureLine.Roi.Start.Y;
            var p2 = PointUtility.Translate( drawingMeasureLine.Roi.Start, dx, dy );
            var p1 = GetEndLocation( p2, drawingMeasureLine.Roi.End );

            drawingMeasureLine.Roi = MoveStart( drawingMeasureLine.Roi, p1 );
            ptPrev = ptMouse;
        }

        /// <summary>
        /// Mirrors MoveStart for the end point, held to the axis against Start.
        /// </summary>
        private void MoveEnd( Point ptMouse ) {
            var dx = ptMouse.X - drawingMeasureLine.Roi.End.X;
            var dy = ptMouse.Y - drawingMeasureLine.Roi.End.Y;
            var p2 = PointUtility.Translate( drawingMeasureLine.Roi.End, dx, dy );
            var p1 = GetEndLocation( p2, drawingMeasureLine.Roi.Start );
            drawingMeasureLine.Roi = MoveEnd( drawingMeasureLine.Roi, p1 );
            ptPrev = ptMouse;
        }

        /// <summary>
        /// For a horizontal line, X moves by the step from ptPrev while Y jumps to the mouse row.
        /// For example, a line at Y=20 with ptPrev (30,22) and mouse (35,25) moves by (5,5) to
        /// Y=25. Vertical lines swap the axes, and sloped lines move by both steps.
        /// </summary>
        private void MoveLineRoi( Point ptMouse ) {
            if( drawingMeasureLine.Roi.IsHorizontal ) {
                int dx = ptMouse.X - ptPrev.X;
                var dy = ptMouse.Y - drawingMeasureLine.Roi.Start.Y;
                drawingMeasureLine.Roi = Move( drawingMeasureLine.Roi, dx, dy );
            } else if( drawingMeasureLine.Roi.IsVertical ) {
                var dx = ptMouse.X - drawingMeasureLine.Roi.Start.X;
                int dy = ptMouse.Y - ptPrev.Y;
                drawingMeasureLine.Roi = Move( drawingMeasureLine.Roi, dx, dy );
            } else {
                int dx = ptMouse.X - ptPrev.X;
                int dy = ptMouse.Y - ptPrev.Y;
                drawingMeasureLine.Roi = Move( drawingMeasureLine.Roi, dx, dy );
            }

            // Keeps each drag step relative to the last one.
            ptPrev = ptMouse;
        }

        /// <summary>
        /// Stretches the line through two points to D2ValidBounds. Equal points give Segment.Empty,
        /// and vertical or horizontal pairs span the bounds directly.
        /// </summary>
        private Segment GetLineThroughTwoPoints( Point p1, Point p2 ) {
            if( p1.Equals( p2 ) ) {
                return Segment.Empty;
            } else {
                var bounds = D2ValidBounds;
                if( p1.X == p2.X ) {
                    return new Segment( p1.X, bounds.Top, p1.X, bounds.Bottom );
                } else if( p1.Y == p2.Y ) {
                    return new Segment( bounds.Left, p1.Y, bounds.Right, p1.Y );
                } else {
                    // A sloped line is cut against the bounds. Each crossing is rounded away from
                    // zero at midpoints (2.5 gives 3), and any count other than two crossings
                    // gives Segment.Empty.
                    var f = new LinearFunction( p1, p2 );
                    var rps = f.GetIntersection( bounds );
                    if( rps.Length == 2 ) {
                        int len = rps.Length;
                        var p = new Point[len];
                        for( int i = 0; i < len; i++ ) {
                            p[i] = new Point( (int)System.Math.Round( (double)rps[i].X, System.MidpointRounding.AwayFromZero ), (int)System.Math.Round( (double)rps[i].Y, System.MidpointRounding.AwayFromZero ) );
                        }
                        return new Segment( p[0].X, p[0].Y, p[1].X, p[1].Y );
                    }
                    return Segment.Empty;
                }
            }
        }


        #endregion

        #region Measurement Line Class
        /// <summary>
        /// Adapter handed to the drawer: its write-only style setters pass through to the shared
        /// line. Its own Enabled flag, true by default, gates only Draw and is separate from
        /// drawingMeasureLine.Enabled.
        /// </summary>
        private class MeasuringProfileLine : ID2MeasuringProfileLine, ID2Model {
            private D2ProfileLine drawingMeasureLine;

            public bool Enabled {
                get;
                set;
            } = true;

            public MeasuringProfileLine( D2ProfileLine _drawingMeasureLine ) {
                this.drawingMeasureLine = _drawingMeasureLine;
            }

            #region ID2MeasuringProfileLine Members

            public System.Drawing.Color Color {
                set {
                    this.drawingMeasureLine.Color = value;
                }
            }

            public System.Drawing.Color SelectedColor {
                set {
                    this.drawingMeasureLine.SelectedColor = value;
                }
            }

            public System.Drawing.Color DirectProfileColor {
                set {
                    this.drawingMeasureLine.DirectProfileColor = value;
                }
            }

            public int LineWidth {
                set {
                    this.drawingMeasureLine.LineWidth = value;
                }
            }

            public bool VisibleProfile {
                set {
                    this.drawingMeasureLine.VisibleProfile = value;
                }
            }

            #endregion

            #region ID2Model Members

            public void Draw( System.Drawing.Graphics g, System.Drawing.Rectangle clipRect ) {
                if( !Enabled ) {
                    return;
                }
                this.drawingMeasureLine.Draw( g, clipRect );
            }
            #endregion
        }
        #endregion
    }
}
