/*
 * Runs a two-step free height measurement with horizontal lines on the profile chart. Initialize
 * arms a first line builder. When that line is built, an editor keeps it on the chart and a second
 * builder is armed. Building the second line produces a SimpleProfileFreeHeightResult, raises
 * Measured and starts a new round, while cancelling the second line just restarts. The
 * section-data checkbox is mirrored into every live builder and the editor, and Initialize and
 * Uninitialize are expected to alternate.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Height;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Height
{
    internal class SimpleProfileFreeHeightMeasure : ISimpleProfileHeightMeasure
    {
        /// <summary>
        /// True between Initialize and Uninitialize; the ProfileLine setter rebuilds only while
        /// this is set.
        /// </summary>
        private bool initiailized = false;
        /// <summary>
        /// Builds the first line; non-null from Initialize until that line is built or Uninitialize
        /// runs.
        /// </summary>
        private SimpleProfileFreeHeightHorizontalLineBuilder builder1 = null;
        /// <summary>
        /// Builds the second line; exists only after the first line is built, until a result, a
        /// cancel or Uninitialize.
        /// </summary>
        private SimpleProfileFreeHeightHorizontalLineBuilder builder2 = null;
        /// <summary>
        /// Holds the first line on the chart while the second is placed; cleared by Uninitialize.
        /// </summary>
        private SimpleProfileFreeHeightHorizontalLineEditor editor1 = null;
        private SimpleProfileLine profileLine = null;



        /// <summary>
        /// Raised once the first line is built, before the second step starts.
        /// </summary>
        public event EventHandler Measuring;

        /// <summary>
        /// Raised with the finished result after this round's figures have been removed from the
        /// chart.
        /// </summary>
        public event EventHandler<MD3EventArgs<ISimpleProfileResult>> Measured;

        /// <summary>
        /// Only stores the shared chart, figure collection, active-builder holder and editor list;
        /// nothing is armed until Initialize.
        /// </summary>
        public SimpleProfileFreeHeightMeasure(CheckedCommandComponent withoutSectionDataCommand,
                                              ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder,
                                              SimpleProfileFigureEditorCollection editors)
        {
            WithoutSectionDataCommand = withoutSectionDataCommand;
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
            // While live, a new line causes Uninitialize then Initialize so fresh builders use it;
            // a first line already placed is discarded.
            set
            {
                profileLine = value;
                if(initiailized)
                {
                    Uninitialize();
                    Initialize();
                }
            }
        }

        /// <summary>
        /// データ部分を含まない計測モード時のチェックボックス
        /// </summary>
        private CheckedCommandComponent WithoutSectionDataCommand { get; }
        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }
        private SimpleProfileFigureBuilder Builder { get; }
        private SimpleProfileFigureEditorCollection Editors { get; }
        private ChartControlSet Chart { get; }



        /// <summary>
        /// 水平線を使用した任意高さ計測機能の初期化
        /// </summary>
        public void Initialize()
        {
            // Creates builder1 for the current ProfileLine with WithinSectionData set to the
            // inverse of the checkbox and makes it the active builder. The checkbox handler is
            // added on every call and removed once per Uninitialize, so calls must not repeat
            // without Uninitialize in between.
            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                builder1 = new SimpleProfileFreeHeightHorizontalLineBuilder(DrawingFigures) { ProfileLine = ProfileLine, WithinSectionData = !WithoutSectionDataCommand.Checked };
                builder1.Building += Builder_Building;
                builder1.Built += Builder1_Built;
                Builder.ActiveBuilder = builder1;
                WithoutSectionDataCommand.Execute += WithoutSectionData_Execute;
                initiailized = true;
            }
        }

        /// <summary>
        /// 水平線を使用した任意高さ計測機能の終了処理
        /// </summary>
        public void Uninitialize()
        {
            using(Chart.Chart.BeginUpdate())
            using(DrawingFigures.BeginUpdate())
            {
                // Tears down in reverse order: stop following the checkbox, drop both builders,
                // then remove the editor and its figure. It works when nothing was created, since
                // each step checks for null.
                WithoutSectionDataCommand.Execute -= WithoutSectionData_Execute;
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



        /// <summary>
        /// Pushes the new checkbox state into whichever builders and editor exist; Checked true
        /// means WithinSectionData false.
        /// </summary>
        private void WithoutSectionData_Execute(object sender, EventArgs e)
        {
            if(builder1 != null) builder1.WithinSectionData = !WithoutSectionDataCommand.Checked;
            if(builder2 != null) builder2.WithinSectionData = !WithoutSectionDataCommand.Checked;
            if(editor1 != null) editor1.WithinSectionData = !WithoutSectionDataCommand.Checked;
        }



        private void DisposeBuilder1()
        {
            // The active builder is cleared only if it is still builder1, so a builder that took
            // over stays active; handlers are removed before Dispose so this object stops
            // receiving its events.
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
                // Measuring goes out first; builder1 is then disposed before builder2 replaces it
                // as the active builder.
                Measuring?.Invoke(this, EventArgs.Empty);

                DisposeBuilder1();

                // The cast requires builder1 to produce a SimpleProfileFreeHeightHorizontalLine.
                // The figure's own WithinSectionData is set false while the editor follows the
                // checkbox.
                var figure = (SimpleProfileFreeHeightHorizontalLine)e.Figure;
                figure.WithinSectionData = false;
                editor1 = new SimpleProfileFreeHeightHorizontalLineEditor(this, DrawingFigures);
                editor1.WithinSectionData = !WithoutSectionDataCommand.Checked;
                editor1.Figure = figure;
                Editors.Add(editor1);
                DrawingFigures.AddFigure(true, editor1.Figure);

                // Only the second builder listens for Canceling, so a cancel during the second
                // step returns to the first step.
                builder2 = new SimpleProfileFreeHeightHorizontalLineBuilder(DrawingFigures) { ProfileLine = ProfileLine, WithinSectionData = !WithoutSectionDataCommand.Checked };
                builder2.Building += Builder_Building;
                builder2.Built += Builder2_Built;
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
                // The mouse X is converted to millimetres and becomes the X of the vertical
                // segment passed to the result along with both lines.
                var figure2 = (SimpleProfileHorizontalLine)e.Figure;
                figure2.WithinSectionData = false;
                var x = Calibration.Convert(e.Mouse.XValue, e.Mouse.XUnit, CalibrationUnit.Millimeter);
                var line = new SimpleProfileVerticalSegment { X = x };

                // The result must be built before Uninitialize, which removes editor1 and sets it
                // to null.
                var result = new SimpleProfileFreeHeightResult(ProfileLine, (ISimpleProfileHorizontalLine)editor1.Figure, figure2, line);

                // Measured is raised between Uninitialize and Initialize, so listeners run while
                // this round's builders and editor are gone, and a new round is armed afterwards.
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
