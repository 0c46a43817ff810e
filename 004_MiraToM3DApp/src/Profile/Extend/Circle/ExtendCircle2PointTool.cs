/*
 * Measures a circle from one or more X ranges picked on the profile chart. Clicks come in
 * start/end pairs stored in the base class's pointIndices, and the pairs are passed to
 * ExtendCircleMeasurement. With the multi-range command unchecked, the second click measures at
 * once; with it checked, the user adds any number of pairs and then runs the measure command.
 * While an end point is pending, UpdateGuide fits a preview circle that uses the mouse as that
 * end. Initialize subscribes the three commands, and Uninitialize unsubscribes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    public class ExtendCircle2PointTool : ExtendCircleToolBase
    {
        private readonly CheckedCommandComponent multiRangesCommand;
        private readonly CommandComponent measureCommand;
        private readonly CommandComponent clearCommand;

        public ExtendCircle2PointTool(
                D3MeasurementDocument _document,
                CheckedCommandComponent _multiRangesCommand,
                CommandComponent _measureCommand,
                CommandComponent _clearCommand,
                ProfileChartOperator _chartOperator,
                ExtendProfileMouseOperation _extendOperation,
                IProfileChartControl _profileChartControl,
                ExtendProfileSetting _setting )
            : base( _document, _chartOperator, _extendOperation, _profileChartControl, _setting )
        {
            this.multiRangesCommand = _multiRangesCommand;
            this.measureCommand = _measureCommand;
            this.clearCommand = _clearCommand;
        }

        public override void Initialize()
        {
            base.Initialize();
            multiRangesCommand.Execute += MultiRangesCommand_Execute;
            measureCommand.Execute += MeasureCommand_Execute;
            clearCommand.Execute += ClearCommand_Execute;
            this.UpdateControlEnabled();
            this.UpdateMessage();
        }

        public override void Uninitialize()
        {
            multiRangesCommand.Execute -= MultiRangesCommand_Execute;
            measureCommand.Execute -= MeasureCommand_Execute;
            clearCommand.Execute -= ClearCommand_Execute;
            // Only the multi-range and measure commands are disabled here; the clear command keeps
            // its state.
            multiRangesCommand.Enabled = false;
            measureCommand.Enabled = false;
            base.Uninitialize();
        }

        public override void DrawChart( Graphics3D _g )
        {
            if ( !( this.Active ) )
            {
                return;
            }

            if ( this.CurrentProfileResult == null )
            {
                return;
            }
            this.DrawMeasurePoint( _g );

            // Alpha 128 makes the range bands semi-transparent, so the profile stays visible under
            // them.
            using ( Brush brush = new SolidBrush( Color.FromArgb( 128, Color.Red ) ) )
            {
                // Bands span the whole vertical axis; Min and Abs allow the axis start to lie
                // either below or above its end.
                int areaY1 = this.profileChartControl.ChartControls.VerticalAxis.IStartPos;
                int areaY2 = this.profileChartControl.ChartControls.VerticalAxis.IEndPos;
                int ay = Math.Min( areaY1, areaY2 );
                int ah = Math.Abs( areaY1 - areaY2 );
                // Steps over complete pairs only. With five points the loop fills pairs (0,1) and
                // (2,3), and the unpaired fifth point gets no band.
                for ( int loop = 1; loop < pointIndices.Count; loop += 2 )
                {
                    PointF rp0 = GetMeasurePoint( pointIndices[loop - 1] );
                    PointF rp1 = GetMeasurePoint( pointIndices[loop] );
                    Point p0 = profileChartControl.ChartControls.ValueToPosition( rp0 );
                    Point p1 = profileChartControl.ChartControls.ValueToPosition( rp1 );
                    int ax = Math.Min( p0.X, p1.X );
                    int aw = Math.Abs( p0.X - p1.X );
                    _g.FillRectangle( brush, ax, ay, aw, ah );
                }
            }
            this.DrawGuileEllipse( _g );
        }

        protected override void UpdateMessage()
        {
            // The prompt follows the parity of the count: no points placed, a start waiting for
            // its end, or complete pairs ready for another start or for measuring.
            if ( pointIndices.Count == 0 )
            {
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(
                        ExtendProfileMessageResource.CircleStartPoint );
            }
            else if ( pointIndices.Count % 2 == 1 )
            {
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(
                        ExtendProfileMessageResource.CircleEndPoint );
            }
            else
            {
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(
                        ExtendProfileMessageResource.CircleStartPointOrMeasure );
            }
        }

        protected override void UpdateGuide( int mousePoint )
        {
            // A preview exists only while a start point waits for its end.
            if ( pointIndices.Count % 2 != 1 )
            {
                return;
            }
            // Works on a copy, so adding the mouse position does not touch the stored points. For
            // example, stored 10, 40, 70 and mouse 95 make the ranges 10–40 and 70–95.
            List<int> pointList = new List<int>();
            pointList.AddRange( pointIndices );
            pointList.Add( mousePoint );
            guideEllipse = ExtendCircleMeasurement.MeasureCircle2Points(
                    pointList.ToArray(), currentProfileResult );
            // guideEllipse is overwritten even with null, but the chart is redrawn only when a
            // circle was fitted.
            if ( guideEllipse != null )
            {
                chartOperator.Invalidate();
            }
        }

        protected override void PointIndicesAdded( int point )
        {
            // Single-range mode measures as soon as the pair is complete, and on success Measure
            // has already cleared the points. On failure the new end point is dropped, so the user
            // can choose another end.
            if ( !( multiRangesCommand.Checked ) && pointIndices.Count == 2 )
            {
                if ( Measure() )
                {
                    return;
                }
                pointIndices.Remove( point );
            }
            chartOperator.Invalidate();
            UpdateMessage();
        }

        private void ClearCommand_Execute( object sender, EventArgs e )
        {
            ClearPoints();
        }

        private void MultiRangesCommand_Execute( object _sender, EventArgs _e )
        {
            ClearPoints();
            this.UpdateControlEnabled();
        }

        private void MeasureCommand_Execute( object _sender, EventArgs _e )
        {
            // Measuring needs at least one complete pair and no start point still waiting for its
            // end.
            if ( pointIndices.Count == 0 )
            {
                return;
            }
            if ( pointIndices.Count % 2 != 0 )
            {
                return;
            }

            if ( !( Measure() ) )
            {
                // On failure the last end point is removed, leaving a start waiting, so only the
                // last range has to be redone.
                pointIndices.RemoveAt( pointIndices.Count - 1 );
                chartOperator.Invalidate();
                UpdateMessage();
            }
        }

        private void UpdateControlEnabled()
        {
            multiRangesCommand.Enabled = true;
            // The measure command is usable only in multi-range mode; otherwise the second click
            // measures.
            measureCommand.Enabled = multiRangesCommand.Checked;
        }

        private bool Measure()
        {
            // MeasureCirculality from the base class chooses between a plain circle and one with
            // inside and outside radii; both take all point indices in pair order. A null result
            // shows the error box and returns false without touching the points, leaving the undo
            // to the caller. On success the result gets default label positions from the scaled
            // label font, is added to the document and selected, and the points are cleared.
            ExtendCircle result;
            if ( !( this.MeasureCirculality ) )
            {
                result = ExtendCircleMeasurement.MeasureCircle2Points( pointIndices.ToArray(),
                                                                  currentProfileResult );
            }
            else
            {
                result = ExtendCircleMeasurement.MeasureCirculality2Points( pointIndices.ToArray(),
                                                                  currentProfileResult );
            }
            if ( result == null )
            {
                M3DMessageBox.Show( ExtendProfileMessageResource.CircleMeasureError );
                return false;
            }

            ExtendCircleUtility.SetDefaultLabelPosition( this.profileChartControl.ChartControls,
                                                         M3DApplicationScale.ScaleFont( this.Setting.LabelFont ),
                                                         result );
            document.Results.Add( result );
            document.Results.SelectedResult = result;

            ClearPoints();
            return true;
        }
    }
}
