/*
 * Drives a two-click width measurement on the current profile line. Initialize makes builder1 the
 * active builder. When builder1 builds the first vertical line, that line is wrapped in an editor
 * and kept on the chart, and builder2 takes over for the second line. When builder2 finishes, a
 * SimpleProfileWidthResult is built from both lines plus a horizontal segment at the mouse height,
 * and Measured is raised. The state is then torn down and rebuilt so the next measurement starts
 * over; cancelling builder2 rebuilds the same way. Nearly every change runs inside update scopes
 * on the chart and the drawing-figure collection.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Width;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Width
{
    internal class SimpleProfileWidthMeasure : ISimpleProfileMeasure
    {
        #region Fields

        /// <summary>
        /// True between Initialize and Uninitialize; the ProfileLine setter uses it to rebuild only
        /// while builders are live.
        /// </summary>
        private bool initiailized;

        /// <summary>
        /// Builds the start line; it is non-null only until the first line is built or Uninitialize
        /// runs.
        /// </summary>
        private SimpleProfileSnappingVerticalLineBuilder builder1;

        /// <summary>
        /// Builds the end line; it exists only after builder1 has built, and it is the only builder
        /// with a Canceling handler.
        /// </summary>
        private SimpleProfileSnappingVerticalLineBuilder builder2;

        /// <summary>
        /// Editor for the placed start line; it stays registered in Editors and shown in
        /// DrawingFigures until Uninitialize removes it.
        /// </summary>
        private SimpleProfileVerticalLineEditor editor1;

        private SimpleProfileLine profileLine;

        #endregion Fields

        #region Constructors

        public SimpleProfileWidthMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            this.Chart = chart;
            this.Builder = builder;
            this.DrawingFigures = drawingFigures;
            this.Editors = editors;
        }

        #endregion Constructors

        #region Events

        public event EventHandler Measuring;

        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        #endregion Events

        #region Properties

        public SimpleProfileLine ProfileLine
        {
            get
            {
                return this.profileLine;
            }

            // Reinitializing hands the new line to a fresh builder1, since each builder receives
            // ProfileLine only when it is created; a start line already placed is discarded.
            set
            {
                this.profileLine = value;

                if (this.initiailized)
                {
                    this.Uninitialize();
                    this.Initialize();
                }
            }
        }

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }
        private SimpleProfileFigureBuilder Builder { get; }
        private SimpleProfileFigureEditorCollection Editors { get; }
        private ChartControlSet Chart { get; }

        #endregion Properties

        #region Methods

        public void Initialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Only builder1 is created here; builder2 appears once the first line has been
                // built.
                this.builder1 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures)
                {
                    ProfileLine = this.ProfileLine
                };

                this.builder1.Building += this.Builder_Building;
                this.builder1.Built += this.Builder1_Built;
                this.Builder.ActiveBuilder = this.builder1;
                this.initiailized = true;
            }
        }

        public void Uninitialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Works in any state, because each dispose helper and the editor branch check for
                // null first.
                this.DisposeBuilder1();
                this.DisposeBuilder2();

                if (this.editor1 != null)
                {
                    this.Editors.Remove(this.editor1);
                    this.DrawingFigures.RemoveFigure(this.editor1.Figure);
                    this.editor1 = null;
                }

                this.initiailized = false;
            }
        }

        public void Reset()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Both calls share one outer update scope on the chart and the figure collection.
                this.Uninitialize();
                this.Initialize();
            }
        }

        private void DisposeBuilder1()
        {
            if (this.builder1 == null)
            {
                return;
            }

            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Clears ActiveBuilder only if this builder still holds it, so a different builder
                // set in the meantime stays in place.
                if (this.Builder.ActiveBuilder == this.builder1)
                {
                    this.Builder.ActiveBuilder = null;
                }

                // Handlers are detached before Dispose so no handler stays attached to the
                // disposed builder.
                this.builder1.Building -= this.Builder_Building;
                this.builder1.Built -= this.Builder1_Built;
                this.builder1.Dispose();
                this.builder1 = null;
            }
        }

        private void DisposeBuilder2()
        {
            if (this.builder2 == null)
            {
                return;
            }

            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                if (this.Builder.ActiveBuilder == this.builder2)
                {
                    this.Builder.ActiveBuilder = null;
                }

                this.builder2.Building -= this.Builder_Building;
                this.builder2.Built -= this.Builder2_Built;
                this.builder2.Canceling -= this.Builder_Canceling;
                this.builder2.Dispose();
                this.builder2 = null;
            }
        }

        /// <summary>
        /// Both builders share this handler to request a chart redraw while a line is being placed.
        /// </summary>
        private void Builder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            this.Chart.Chart.BeginRedraw();
        }

        private void Builder1_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Measuring is raised at the first click, before the second line exists.
                this.Measuring?.Invoke(this, EventArgs.Empty);
                this.DisposeBuilder1();

                ISimpleProfileVerticalLine startSymbol = (ISimpleProfileVerticalLine)e.Figure;
                this.editor1 = new SimpleProfileVerticalLineEditor(this, this.DrawingFigures);
                this.editor1.Figure = startSymbol;

                this.Editors.Add(this.editor1);
                // The start line is added to the drawing figures so it stays visible, through
                // editor1, while the end line is placed.
                this.DrawingFigures.AddFigure(true, this.editor1.Figure);

                this.builder2 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures)
                {
                    ProfileLine = this.ProfileLine
                };
                this.builder2.Building += this.Builder_Building;
                this.builder2.Built += this.Builder2_Built;
                this.builder2.Canceling += this.Builder_Canceling;
                this.Builder.ActiveBuilder = this.builder2;
                this.Chart.Chart.BeginRedraw();
            }
        }

        private void Builder2_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                ISimpleProfileVerticalLine endSymbol = (ISimpleProfileVerticalLine)e.Figure;
                SimpleProfileHorizontalSegment middleSymbol = new SimpleProfileHorizontalSegment();
                // The segment's Y is the mouse height at the second click, converted to
                // micrometres; for example, a mouse value of 0.05 in millimetres becomes 50.
                middleSymbol.Y = Calibration.Convert(e.Mouse.YValue, e.Mouse.YUnit, CalibrationUnit.Micrometer);

                // The result takes editor1.Figure at this point because Uninitialize below sets
                // editor1 to null.
                SimpleProfileWidthResult result = new SimpleProfileWidthResult(this.ProfileLine,
                    this.editor1.Figure,
                    endSymbol,
                    middleSymbol);

                SimpleProfileResultLabel label = new SimpleProfileResultLabel(result, result.Width, ContentAlignment.TopCenter);

                // Teardown runs before Measured so listeners see no leftover editor or builder,
                // and Initialize runs after it so a new builder1 is ready for the next
                // measurement.
                this.Uninitialize();

                this.Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(result, label));

                this.Initialize();

                this.Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// Cancelling the second line also discards the placed start line and starts again with
        /// builder1.
        /// </summary>
        private void Builder_Canceling(object sender, EventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                this.Uninitialize();
                this.Initialize();
                this.Chart.Chart.BeginRedraw();
            }
        }

        #endregion Methods
    }
}
