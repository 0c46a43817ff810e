/*
 * Measures a circle through three points clicked on the profile chart, stored in order in the base
 * class's pointIndices. After two points, UpdateGuide previews the circle with the mouse as the
 * third. The third click measures either a plain circle or a circulality result, depending on
 * MeasureCirculality. A failed measurement drops the third point, so the first two stay and the
 * user can pick again.
 */
using System;
using System.Collections.Generic;
using Steema.TeeChart.Drawing;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    internal class ExtendCircle3PointTool : ExtendCircleToolBase
    {
        private readonly CommandComponent clearCommand;

        public ExtendCircle3PointTool(
                D3MeasurementDocument _document,
                CommandComponent _clearCommand,
                ProfileChartOperator _chartOperator,
                ExtendProfileMouseOperation _extendOperation,
                IProfileChartControl _profileChartControl,
                ExtendProfileSetting _setting )
            : base( _document, _chartOperator, _extendOperation, _profileChartControl, _setting )
        {
            this.clearCommand = _clearCommand;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Only the clear command is wired here, and Uninitialize removes the same handler.
            clearCommand.Execute += ClearCommand_Execute;
            this.UpdateMessage();
        }

        public override void Uninitialize()
        {
            clearCommand.Execute -= ClearCommand_Execute;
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
            this.DrawGuileEllipse( _g );
        }

        protected override void UpdateMessage()
        {
            // Prompts for the next point by count. Counts above two show no new prompt, because
            // the third click measures at once.
            switch ( pointIndices.Count )
            {
                case 0:
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(
                            ExtendProfileMessageResource.CircleFirstPoint );
                    break;

                case 1:
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(
                            ExtendProfileMessageResource.CircleSecondPoint );
                    break;

                case 2:
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(
                            ExtendProfileMessageResource.CircleThirdPoint );
                    break;

                default:
                    break;
            }
        }

        protected override void UpdateGuide( int mousePoint )
        {
            // The preview needs both fixed points; the mouse position stands in for the third.
            if ( pointIndices.Count < 2 )
            {
                return;
            }

            guideEllipse = ExtendCircleMeasurement.MeasureCircle3Points(
                    pointIndices[0], pointIndices[1], mousePoint,
                    currentProfileResult );
            // guideEllipse is replaced even when fitting fails, but the chart is redrawn only for
            // a fitted circle.
            if ( guideEllipse != null )
            {
                chartOperator.Invalidate();
            }
        }

        protected override void PointIndicesAdded( int point )
        {
            // Until three points exist, a click only redraws the markers and advances the prompt.
            if ( pointIndices.Count < 3 )
            {
                chartOperator.Invalidate();
                UpdateMessage();
                return;
            }

            ExtendCircle result;
            if ( !( this.MeasureCirculality ) )
            {
                result = ExtendCircleMeasurement.MeasureCircle3Points( pointIndices[0], pointIndices[1], pointIndices[2],
                                                                      currentProfileResult );
            }
            else
            {
                result = ExtendCircleMeasurement.MeasureCirculality3Points( pointIndices[0], pointIndices[1], pointIndices[2],
                                                                      currentProfileResult );
            }
            // On failure the error box is shown and the third point removed. pointIndices returns
            // to two entries, so the preview resumes.
            if ( result == null )
            {
                M3DMessageBox.Show( ExtendProfileMessageResource.CircleMeasureError );
                pointIndices.Remove( point );
                chartOperator.Invalidate();
                UpdateMessage();
                return;
            }

            // On success, default labels are placed using the scaled label font, the result is
            // added to the document and selected, and the points are cleared for the next circle.
            ExtendCircleUtility.SetDefaultLabelPosition( this.profileChartControl.ChartControls,
                                                         M3DApplicationScale.ScaleFont( this.Setting.LabelFont ),
                                                         result );
            document.Results.Add( result );
            document.Results.SelectedResult = result;

            ClearPoints();
        }

        private void ClearCommand_Execute( object sender, EventArgs e )
        {
            ClearPoints();
        }
    }
}
