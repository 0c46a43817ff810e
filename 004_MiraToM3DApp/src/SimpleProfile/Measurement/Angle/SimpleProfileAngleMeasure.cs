using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Angle
{
    /// <summary>
    /// Implements measure angle process.
    /// </summary>
    internal class SimpleProfileAngleMeasure :ISimpleProfileMeasure
    {

        #region "Fields"

        /// <summary>
        /// Work profile line internal value.
        /// </summary>
        private SimpleProfileLine profileLine;

        #endregion


        #region "Constructors"


        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="commands">Command set.</param>
        /// <param name="chart">Chart control set.</param>
        /// <param name="drawingFigures">Drawing figure collection.</param>
        /// <param name="builder">Figure builder collection.</param>
        /// <param name="editors">Figure editor collection.</param>
        public SimpleProfileAngleMeasure(SimpleProfileAngleCommandSet commands, ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            Commands = commands;
            Chart = chart;
            Builder = builder;
            DrawingFigures = drawingFigures;
            Editors = editors;
        }

        #endregion

        #region "Events"

        /// <summary>
        /// Raised on measuring.
        /// </summary>
        public event EventHandler Measuring;

        /// <summary>
        /// Raised on measured.
        /// </summary>
        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        #endregion

        #region "Properties"

        /// <summary>
        /// Gets and sets work profile line.
        /// </summary>
        public SimpleProfileLine ProfileLine
        {
            get { return profileLine; }
            set
            {
                profileLine = value;
                if (CurrentMeasure != null)
                {
                    CurrentMeasure.ProfileLine = profileLine;
                }
            }
        }

        /// <summary>
        /// Gets command set.
        /// </summary>
        private SimpleProfileAngleCommandSet Commands { get; }

        /// <summary>
        /// Gets drawing figure collection.
        /// </summary>
        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        /// <summary>
        /// Gets figure builder collection.
        /// </summary>
        private SimpleProfileFigureBuilder Builder { get; }

        /// <summary>
        /// Gets figure editor collection.
        /// </summary>
        private SimpleProfileFigureEditorCollection Editors { get; }

        /// <summary>
        /// Gets chart control.
        /// </summary>
        private ChartControlSet Chart { get; }

        /// <summary>
        /// Gets and sets current measure.
        /// </summary>
        private ISimpleProfileAngleMeasure CurrentMeasure { get; set; }

        #endregion


        #region "Functions"

        /// <summary>
        /// Initializes current state.
        /// </summary>
        public void Initialize()
        {
            // Any unrecognised method falls back to approximated lines.
            switch(Commands.MethodCommand.SelectedValue)
            {
                case SimpleProfileAngleMethodIndex.Point2:
                    CurrentMeasure = new SimpleProfilePointsAngleMeasure(2, Chart, DrawingFigures, Builder, Editors);
                    break;
                case SimpleProfileAngleMethodIndex.Point3:
                    CurrentMeasure = new SimpleProfilePointsAngleMeasure(3, Chart, DrawingFigures, Builder, Editors);
                    break;
                case SimpleProfileAngleMethodIndex.Point4:
                    CurrentMeasure = new SimpleProfilePointsAngleMeasure(4, Chart, DrawingFigures, Builder, Editors);
                    break;
                case SimpleProfileAngleMethodIndex.Lines2:
                default:
                    CurrentMeasure = new SimpleProfileApproxLinesAngleMeasure(Chart, DrawingFigures, Builder, Editors);
                    break;
            }

            CurrentMeasure.Measuring += CurrentMeasure_Measuring;
            CurrentMeasure.Measured += CurrentMeasure_Measured;
            // The line is assigned before Initialize so that the first builder snaps to it without
            // triggering a restart.
            CurrentMeasure.ProfileLine = ProfileLine;

            CurrentMeasure.Initialize();

            // This subscription is balanced in Uninitialize. MethodCommand_Execute calls both, so
            // the handler stays attached exactly once.
            Commands.MethodCommand.Execute += MethodCommand_Execute;
        }

        /// <summary>
        /// Uninitializes current state.
        /// </summary>
        public void Uninitialize()
        {

            if (CurrentMeasure != null)
            {
                CurrentMeasure.Measuring -= CurrentMeasure_Measuring;
                CurrentMeasure.Measured -= CurrentMeasure_Measured;

                CurrentMeasure.Uninitialize();

                CurrentMeasure = null;

            }

            // The chart is invalidated so that removed figures vanish even when no measure was
            // active.
            Chart.Chart.Invalidate();

            Commands.MethodCommand.Execute -= MethodCommand_Execute;
        }

        /// <summary>
        /// Handles Measuring event of current measure.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void CurrentMeasure_Measuring(object sender, EventArgs e)
        {
            Measuring?.Invoke(this, e);
        }

        /// <summary>
        /// Handles Measured event of current measure.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void CurrentMeasure_Measured(object sender, MD3EventArgs<SimpleProfileAngleResult> e)
        {
            var data = e.Data;

            // label alignment
            var orign = data.GetOrigin(data.Angle);
            var centerPos = data.MeasurementArc.CenterPoint.Point;
            var pivotAngle = Geometrical.CalculateAngle(orign, centerPos, new PointD(1, 0));

            if (pivotAngle < 0)
            {
                pivotAngle += Math.PI * 2;
            }
            else if (pivotAngle >= Math.PI * 2)
            {
                pivotAngle -= Math.PI * 2;
            }

            ContentAlignment alignment;

            // Quadrant-to-alignment example: at π/4 the label sits up and to the right of its
            // anchor, so TopRight is used. At exactly π/2 or 3π/2 the label is centred. The exact
            // equality tests only match when the computed angle equals these values bit for bit.
            if (pivotAngle >= 0 && pivotAngle < Math.PI / 2)
            {
                // first quadrant
                alignment = ContentAlignment.TopRight;
            }
            else if (pivotAngle == Math.PI / 2)
            {
                alignment = ContentAlignment.TopCenter;
            }
            else if (pivotAngle <= Math.PI)
            {
                // second quadrant
                alignment = ContentAlignment.TopLeft;
            }
            else if (pivotAngle < Math.PI * 3 / 2)
            {
                // third quadrant
                alignment = ContentAlignment.BottomLeft;
            }
            else if (pivotAngle == Math.PI * 3 / 2)
            {
                alignment = ContentAlignment.BottomCenter;
            }
            else
            {
                // fourth quadrant
                alignment = ContentAlignment.BottomRight;
            }

            var label = new SimpleProfileResultLabel(data, data.Angle, alignment);

            Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(data, label));
        }



        /// <summary>
        /// Resets measures.
        /// </summary>
        public void Reset()
        {
            // This restarts the same method. A null CurrentMeasure (not initialised) makes Reset
            // do nothing.
            CurrentMeasure?.Uninitialize();
            CurrentMeasure?.Initialize();

        }

        /// <summary>
        /// Handles Execute event of method command.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void MethodCommand_Execute(object sender, EventArgs e)
        {
            // The method's measure is rebuilt from the newly selected method, dropping any points
            // in progress.
            Uninitialize();
            Initialize();
        }

        #endregion

    }
}
