/*
 * Sets up the max/min height measurement by having the user place two snapping vertical lines on
 * the profile chart. Initialize arms a first line builder; once that line is built an editor keeps
 * it on the chart and a second builder is armed. Building the second line yields a
 * SimpleProfileMaxMinHeightResult over the section between both lines with a centre marker, raises
 * Measured and starts a new round, while cancelling the second line only restarts.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Height;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Height
{
    internal class SimpleProfileMaxMinHeightMeasure : ISimpleProfileHeightMeasure
    {
        /// <summary>
        /// True while live; the ProfileLine setter rebuilds only then.
        /// </summary>
        private bool initiailized = false;
        /// <summary>
        /// Builds the first vertical line; non-null from Initialize until that line is built or
        /// Uninitialize runs.
        /// </summary>
        private SimpleProfileSnappingVerticalLineBuilder builder1 = null;
        /// <summary>
        /// Builds the second vertical line; exists only after the first is built.
        /// </summary>
        private SimpleProfileSnappingVerticalLineBuilder builder2 = null;
        /// <summary>
        /// Holds the first vertical line on the chart while the second is placed; cleared by
        /// Uninitialize.
        /// </summary>
        private SimpleProfileVerticalLineEditor editor1 = null;
        private SimpleProfileLine profileLine = null;
      


        public event EventHandler Measuring;

        public event EventHandler<MD3EventArgs<ISimpleProfileResult>> Measured;

        /// <summary>
        /// Only stores collaborators; unlike the free measure this one takes no section-data
        /// checkbox.
        /// </summary>
        public SimpleProfileMaxMinHeightMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder,
                                                SimpleProfileFigureEditorCollection editors)
        {
            Chart = chart;
            Builder = builder;
            DrawingFigures = drawingFigures;
            Editors = editors;
        }

        /// <summary>
        /// 基準折れ線を取得または設定する
        /// </summary>
        public SimpleProfileLine ProfileLine
        {
            get { return profileLine; }
            set
            {
                // While live, rebuilds so new builders snap to the new line; a first line already
                // placed is discarded.
                profileLine = value;
                if(initiailized)
                {
                    Uninitialize();
                    Initialize();
                }
            }
        }

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }
        private SimpleProfileFigureBuilder Builder { get; }
        private SimpleProfileFigureEditorCollection Editors { get; }
        private ChartControlSet Chart { get; }



        public void Initialize()
        {
            // Only ProfileLine configures the builder here; this pairs with Uninitialize, which
            // removes what it creates.
            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                builder1 = new SimpleProfileSnappingVerticalLineBuilder(DrawingFigures) { ProfileLine = ProfileLine };
                builder1.Building += Builder_Building;
                builder1.Built += Builder1_Built;
                Builder.ActiveBuilder = builder1;
                initiailized = true;
            }
        }

        public void Uninitialize()
        {
            // Drops both builders, then removes the editor and its figure; each step checks for
            // null, so it also works before anything was built.
            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                DisposeBuilder1();
                DisposeBuilder2();
                if(editor1 != null)
                {
                    Editors.Remove(editor1);
                    DrawingFigures.RemoveFigure(editor1.Figure);
                    editor1 = null;
                }

                initiailized = false;
            }
        }



        private void DisposeBuilder1()
        {
            // Clears the active builder only if it is still builder1, and removes handlers before
            // Dispose so this object stops receiving its events.
            if(builder1 == null) return;

            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                if(Builder.ActiveBuilder == builder1)
                {
                    Builder.ActiveBuilder = null;
                }
                builder1.Building -= Builder_Building;
                builder1.Built -= Builder1_Built;
                builder1.Dispose();
                builder1 = null;
            }
        }

        private void DisposeBuilder2()
        {
            // Same as DisposeBuilder1, plus the Canceling handler that only builder2 has.
            if(builder2 == null) return;

            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                if(Builder.ActiveBuilder == builder2)
                {
                    Builder.ActiveBuilder = null;
                }
                builder2.Building -= Builder_Building;
                builder2.Built -= Builder2_Built;
                builder2.Canceling -= Builder_Canceling;
                builder2.Dispose();
                builder2 = null;
            }
        }



        private void Builder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            // Requests a chart redraw whenever a builder raises Building.
            Chart.Chart.BeginRedraw();
        }

        private void Builder1_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                // Measuring goes out first; builder1 is disposed before builder2 becomes the
                // active builder.
                Measuring?.Invoke(this, EventArgs.Empty);

                DisposeBuilder1();

                // Any ISimpleProfileVerticalLine from the builder is accepted and handed to the
                // editor, which keeps it on the chart.
                var figure = (ISimpleProfileVerticalLine)e.Figure;
                editor1 = new SimpleProfileVerticalLineEditor(this, DrawingFigures);
                editor1.Figure = figure;
                Editors.Add(editor1);
                DrawingFigures.AddFigure(true, editor1.Figure);

                builder2 = new SimpleProfileSnappingVerticalLineBuilder(DrawingFigures) { ProfileLine = ProfileLine };
                builder2.Building += Builder_Building;
                builder2.Built += Builder2_Built;
                // Only the second builder listens for Canceling, so a cancel during the second
                // step returns to the first step.
                builder2.Canceling += Builder_Canceling;
                Builder.ActiveBuilder = builder2;

                Chart.Chart.BeginRedraw();
            }
        }

        private void Builder2_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                var figure2 = (ISimpleProfileVerticalLine)e.Figure;
                // The section keeps the lines in the order they were placed; only the centre
                // calculation below sorts them.
                var section = new SimpleProfileHorizontalSection(editor1.Figure, figure2);

                var x1 = editor1.Figure.NearPoint.X;
                var x2 = figure2.NearPoint.X;
                // Sorting makes x1 the smaller X: lines placed at 5 then 2 swap to x1=2, x2=5.
                if(x2 < x1)
                {
                    var temp = x1;
                    x1 = x2;
                    x2 = temp;
                }
                // Midpoint of the two lines: (5-2)/2.0 + 2 = 3.5 for the example above.
                var x_center = (x2-x1) / 2.0 + x1;
                var line_center = new SimpleProfileVerticalSegment { X = x_center };

                // Built before Uninitialize, which removes editor1 and sets it to null.
                var result = new SimpleProfileMaxMinHeightResult(ProfileLine, section, line_center);

                // Measured is raised after this round's figures are removed and before a new round
                // is armed.
                Uninitialize();

                Measured?.Invoke(this, new MD3EventArgs<ISimpleProfileResult>(result));

                Initialize();

                Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// Restarts from the first step, discarding the first line and its editor.
        /// </summary>
        private void Builder_Canceling(object sender, EventArgs e)
        {
            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                Uninitialize();
                Initialize();

                Chart.Chart.BeginRedraw();
            }
        }
    }
}
