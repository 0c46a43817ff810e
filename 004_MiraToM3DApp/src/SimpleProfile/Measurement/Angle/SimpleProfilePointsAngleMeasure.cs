/*
 * Guides the user through placing two, three or four snapping points on a profile chart and then
 * an angle arc, producing a SimpleProfileAngleResult. Each step owns one builder: slots 0 to
 * Points-1 of builders hold point builders, slot Points holds the arc builder, and CurrentStep is
 * the first non-null slot. PointBuilder_Built turns each placed point into an editor, updates the
 * guide lines and starts the next builder, computing the result on the last point. When the arc is
 * built, the figures are cleared, Measured carries the result out and a new cycle starts.
 * Cancelling, or changing ProfileLine while initialized, also restarts from step 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Angle
{
    /// <summary>
    /// Implements measure angle by points processing.
    /// </summary>
    internal class SimpleProfilePointsAngleMeasure : ISimpleProfileAngleMeasure
    {

        #region "Fields"

        /// <summary>
        /// Current initialized state.
        /// </summary>
        private bool initiailized;

        /// <summary>
        /// Figure builders reference.
        /// </summary>
        private ISimpleProfileFigureBuilder[] builders;

        /// <summary>
        /// Figure editors reference.
        /// </summary>
        private SimpleProfileSnappingPointEditor[] editors;

        /// <summary>
        /// Work profile line internal value.
        /// </summary>
        private SimpleProfileLine profileLine;

        /// <summary>
        /// Figures set for guide.
        /// </summary>
        private ISimpleProfileFigure[] guideFigures;

        /// <summary>
        /// Building guide figure instance.
        /// </summary>
        private ISimpleProfileFigure buildingGuideFigure;

        /// <summary>
        /// Measured result.
        /// </summary>
        private SimpleProfileAngleResult workResult;

        #endregion

        #region "Constructors"


        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="points">Measure points.</param>
        /// <param name="chart">Chart control set.</param>
        /// <param name="drawingFigures">Drawing figure collection.</param>
        /// <param name="editors">Figure editor collection.</param>
        /// <param name="builder">Figure builder collection.</param>
        public SimpleProfilePointsAngleMeasure(int points, ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            Points = points;
            Chart = chart;
            Builder = builder;
            DrawingFigures = drawingFigures;
            Editors = editors;

            // There is one slot per point plus a final slot for the arc builder. For Points = 3,
            // slots 0 to 2 hold point builders and slot 3 the arc builder. editors has only Points
            // slots because the arc gets no editor.
            builders = new ISimpleProfileFigureBuilder[Points + 1];
            this.editors = new SimpleProfileSnappingPointEditor[Points];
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
        public event EventHandler<MD3EventArgs<SimpleProfileAngleResult>> Measured;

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
                // Changing the line while a measurement is live restarts it. Any placed points are
                // discarded, so later figures take their section data from the new line.
                if (initiailized)
                {
                    Uninitialize();
                    Initialize();
                }
            }
        }

        /// <summary>
        /// Gets measure points.
        /// </summary>
        private int Points { get; }

        /// <summary>
        /// Gets current enable step.
        /// </summary>
        private int CurrentStep
        {
            get
            {
                // Relies on at most one slot being filled at a time, which PointBuilder_Built
                // keeps by clearing the current slot before filling the next. Returns 0 when every
                // slot is empty, as after Uninitialize.
                int ret = 0;
                for (int i = 0; i < builders.Length; i++)
                {
                    if (builders[i] != null)
                    {
                        ret = i;
                        break;
                    }
                }
                return ret;
            }
        }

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

        #endregion


        #region "Functions"

        /// <summary>
        /// Initializes current state.
        /// </summary>
        public void Initialize()
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // Every cycle starts with a point builder at step 0. It is made the shared active
                // builder and stored in slot 0, which sets CurrentStep to 0.
                var builder = new SimpleProfileSnappingPointBuilder(DrawingFigures)
                {
                    ProfileLine = ProfileLine
                };
                builder.Building += PointBuilder_Building;
                builder.Built += PointBuilder_Built;

                Builder.ActiveBuilder = builder;

                builders[0] = builder;
                // Marks the measurement live, so a later ProfileLine assignment restarts it.
                initiailized = true;
            }
        }

        /// <summary>
        /// Uninitializes current state.
        /// </summary>
        public void Uninitialize()
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // Removes, in order, the line guides, the rubber-band guide, every builder, every
                // editor with its figure, and then the unfinished result. Each part is checked for
                // null first, so with nothing started this only clears the flag.
                if (guideFigures != null)
                {
                    DrawingFigures.RemoveFigure(guideFigures);
                    guideFigures = null;
                }
                if (buildingGuideFigure != null)
                {
                    DrawingFigures.RemoveFigure(new[] { buildingGuideFigure });
                    buildingGuideFigure = null;
                }

                for (int i = 0; i < builders.Length; i++)
                {
                    DisposeBuilder(i);
                }

                for (int i = 0; i < editors.Length; i++)
                {
                    var editor = editors[i];
                    if (editor != null)
                    {
                        Editors.Remove(editor);
                        DrawingFigures.RemoveFigure(new[] { editor.Figure });
                        editors[i] = null;
                    }
                }

                // A result exists only between the last point and the arc being built.
                // ArcBuilder_Built takes it out first, so a delivered result is not disposed here.
                workResult?.Dispose();
                workResult = null;

                initiailized = false;
            }
        }

        /// <summary>
        /// Disposes builder.
        /// </summary>
        /// <param name="index">Disposing index.</param>
        private void DisposeBuilder(int index)
        {
            var builder = builders[index];
            if (builder == null)
            {
                return;
            }

            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // The shared active builder is cleared only when it is this builder, so a
                // different active builder is left in place.
                if (Builder.ActiveBuilder == builder)
                {
                    Builder.ActiveBuilder = null;
                }

                // A slot can hold either a point builder or the arc builder, so both handler pairs
                // are removed. Removing a handler that was never added has no effect.
                builder.Building -= PointBuilder_Building;
                builder.Built -= PointBuilder_Built;

                builder.Building -= ArcBuilder_Building;
                builder.Built -= ArcBuilder_Built;

                builder.Dispose();
                builders[index] = null;
            }
        }

        /// <summary>
        /// Handles Building event of building.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void PointBuilder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            using (DrawingFigures.BeginUpdate())
            using (Chart.Chart.BeginUpdate())
            {
                // A null figure means no point is currently being built, and the rubber-band guide
                // is removed.
                var point = (ISimpleProfilePoint)e.BuildingFigure;
                var currentStep = CurrentStep;

                if (point == null)
                {
                    if (buildingGuideFigure != null)
                    {
                        DrawingFigures.RemoveFigure(new[] { buildingGuideFigure });
                        buildingGuideFigure = null;
                    }
                }
                else
                {
                    // The guide is created once per step and then kept until a step change removes
                    // it. It is anchored at step 1 on the first point, for three points at step 2
                    // on the second, and for four points at step 3 on the third. Placing the third
                    // of four points therefore shows no guide.
                    if (buildingGuideFigure == null)
                    {
                        ISimpleProfilePoint core = null;

                        if (currentStep == 1)
                        {
                            core = editors[0].Figure;
                        }
                        else if (Points == 3 && currentStep == 2)
                        {
                            core = editors[1].Figure;
                        }
                        else if (Points == 4 && currentStep == 3)
                        {
                            core = editors[2].Figure;
                        }

                        if (core != null)
                        {
                            buildingGuideFigure = new SimpleProfileLine2Points(core, point);
                            // Uses the current profile line's nanometre section data, so
                            // ProfileLine must be set before points are built.
                            buildingGuideFigure.SetSectionData(profileLine.SectionDataNm);
                            DrawingFigures.AddGuideFigure(new[] { buildingGuideFigure });
                        }
                    }
                }

                Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// Handles Built event of building.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void PointBuilder_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                var step = CurrentStep;

                // Placing the first point marks the start of a measurement and raises Measuring.
                if (step == 0)
                {
                    Measuring?.Invoke(this, EventArgs.Empty);
                }

                var snapping = (SimpleProfileSnappingPoint)e.Figure;
                SimpleProfileAngleResult result = null;

                try
                {

                    // On the last point, the angle is computed before anything is committed. Its
                    // inputs are the earlier points' editor figures, the new snapping point and
                    // the mouse position converted to nanometres. Only Points of 2, 3 and 4 are
                    // handled.
                    if (step == Points - 1)
                    {
                        var x = Calibration.Convert(e.Mouse.XValue, e.Mouse.XUnit, CalibrationUnit.Nanometer);
                        // The Y value is converted using the Y unit.
                        var y = Calibration.Convert(e.Mouse.YValue, e.Mouse.YUnit, CalibrationUnit.Nanometer);

                        switch (Points)
                        {
                            case 2:
                                result = new SimpleProfile2PointAngleResult(ProfileLine,
                                    (ISimpleProfilePoint)editors[0].Figure,
                                    snapping,
                                    new PointD(x, y));
                                break;
                            case 3:
                                result = new SimpleProfile3PointAngleResult(ProfileLine,
                                    (ISimpleProfilePoint)editors[0].Figure,
                                    (ISimpleProfilePoint)editors[1].Figure,
                                    snapping,
                                    new PointD(x, y));
                                break;
                            case 4:
                                result = new SimpleProfile4PointAngleResult(ProfileLine,
                                    (ISimpleProfilePoint)editors[0].Figure,
                                    (ISimpleProfilePoint)editors[1].Figure,
                                    (ISimpleProfilePoint)editors[2].Figure,
                                    snapping,
                                    new PointD(x, y));
                                break;
                        }

                        // A NaN angle shows an error and returns before DisposeBuilder. The
                        // current point builder therefore stays active and the last point can be
                        // placed again, while finally disposes the rejected result.
                        if (double.IsNaN(result.Angle.Value))
                        {
                            Common.Forms.M3DMessageBox.Show(M3DUI.Resources.MessageResource.CannotMeasureAngle, M3DUI.Resources.MessageResource.Error);
                            return;
                        }
                    }

                    // The finished step's builder is removed before the next one is stored,
                    // keeping a single filled slot so CurrentStep advances. Example with Points =
                    // 3: after the second point, slot 1 is cleared and slot 2 filled, so
                    // CurrentStep becomes 2.
                    DisposeBuilder(step);

                    // The placed point becomes an editable figure. Its editor is kept in
                    // editors[step] so that later guides and the result can read its figure.
                    var editor = new SimpleProfileSnappingPointEditor(this, DrawingFigures);
                    editor.Figure = snapping;

                    Editors.Add(editor);
                    DrawingFigures.AddFigure(true, new[] { editor.Figure });
                    editors[step] = editor;

                    if (step == Points - 1)
                    {
                        // Ownership moves to workResult. Nulling result stops the finally block
                        // from disposing it.
                        workResult = result;
                        result = null;

                        if (buildingGuideFigure != null)
                        {
                            DrawingFigures.RemoveFigure(new[] { buildingGuideFigure });
                            buildingGuideFigure = null;
                        }

                        if (guideFigures != null)
                        {
                            DrawingFigures.RemoveFigure(guideFigures);
                            guideFigures = null;
                        }

                        // The result's two lines replace the guides drawn while the points were
                        // being placed.
                        guideFigures = new ISimpleProfileFigure[] { workResult.Line1, workResult.Line2 };
                        DrawingFigures.AddGuideFigure(guideFigures);

                        var builder = new SimpleProfileAngleArcBuilder(DrawingFigures, workResult.MeasurementArc)
                        {
                            ProfileLine = ProfileLine
                        };

                        builder.Building += ArcBuilder_Building;
                        builder.Built += ArcBuilder_Built;
                        builder.Canceling += Builder_Canceling;

                        Builder.ActiveBuilder = builder;

                        // Storing the arc builder in slot Points makes CurrentStep equal Points,
                        // past every point step.
                        builders[Points] = builder;
                    }
                    else
                    {
                        // After the second point, a guide line joins the first two points. With
                        // three or four points it stays until the last point replaces it.
                        if (step == 1)
                        {
                            if (buildingGuideFigure != null)
                            {
                                DrawingFigures.RemoveFigure(new[] { buildingGuideFigure });
                                buildingGuideFigure = null;
                            }

                            if (guideFigures != null)
                            {
                                DrawingFigures.RemoveFigure(guideFigures);
                                guideFigures = null;
                            }

                            ISimpleProfileFigure fig = new SimpleProfileLine2Points((ISimpleProfilePoint)editors[0].Figure, (ISimpleProfilePoint)editors[1].Figure);
                            fig.SetSectionData(profileLine.SectionDataNm);
                            guideFigures = new ISimpleProfileFigure[] { fig };
                            DrawingFigures.AddGuideFigure(guideFigures);
                        }

                        var nextBuilder = new SimpleProfileSnappingPointBuilder(DrawingFigures)
                        {
                            ProfileLine = ProfileLine
                        };
                        nextBuilder.Building += PointBuilder_Building;
                        nextBuilder.Built += PointBuilder_Built;
                        nextBuilder.Canceling += Builder_Canceling;

                        Builder.ActiveBuilder = nextBuilder;

                        builders[step + 1] = nextBuilder;
                    }
                }
                finally
                {
                    // Disposes a result that was not handed over, as on a NaN angle or when an
                    // exception is thrown.
                    if (result != null)
                    {
                        result.Dispose();
                        result = null;
                    }
                }

                Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// Handles Building event of building.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void ArcBuilder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            Chart.Chart.BeginRedraw();
        }

        /// <summary>
        /// Handles Built event of building.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void ArcBuilder_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // The result is taken out before Uninitialize, which would otherwise dispose it.
                // Once passed through Measured, it is no longer held here.
                var result = workResult;
                workResult = null;

                // Figures and editors are cleared before Measured is raised. Initialize runs right
                // afterwards, so the next measurement begins at step 0.
                Uninitialize();

                Measured?.Invoke(this, new MD3EventArgs<SimpleProfileAngleResult>(result));

                Initialize();

                Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// Handles Canceling event of builder.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void Builder_Canceling(object sender, EventArgs e)
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // Cancelling at any later step discards all placed points and any computed result,
                // and restarts at the first point.
                Uninitialize();
                Initialize();

                Chart.Chart.BeginRedraw();
            }
        }

        #endregion

    }
}
