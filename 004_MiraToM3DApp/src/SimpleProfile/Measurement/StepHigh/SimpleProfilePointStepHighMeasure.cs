/*
 * Drives an interactive step-height measurement on a profile chart as a chain of figure builders.
 * The chain is a first vertical base line, then a second one that closes a base section with its
 * average height, then a measurement point. Each Built handler disposes its builder, copies the
 * built figure into an editable figure or section in the shared drawing collection, and activates
 * the next builder on the shared figure builder. Figures and editors added here are tracked in
 * this class's own lists, so Uninitialize removes exactly those and the chain can restart at the
 * first base line. Once the point and the required number of base sections exist, Measure computes
 * the result, tears everything down, raises Measured and starts over.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.StepHigh
{
    internal class SimpleProfilePointStepHighMeasure : ISimpleProfileStepHighMeasure
    {
        #region Fields

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; the ProfileLine setter restarts the
        /// builder chain only while this is true.
        /// </summary>
        private bool initiailized;

        private SimpleProfileLine profileLine;

        /// <summary>
        /// Number of base sections required before Measure runs. With the default of 1 the order is
        /// base line, base line, measurement point.
        /// </summary>
        private int baseSectionCount = 1;

        private SimpleProfileSnappingVerticalLineBuilder baseBuilder1;

        private SimpleProfileSnappingVerticalLineBuilder baseBuilder2;

        private SimpleProfileSnappingPointBuilder measBuilder;

        /// <summary>
        /// Editors this class added to the shared Editors collection, in creation order.
        /// BaseSectionBuilder2_Built reads the last one to find the pending first base line, and
        /// Uninitialize removes only these editors and their figures.
        /// </summary>
        private List<ISimpleProfileFigureEditor> myEditors = new List<ISimpleProfileFigureEditor>();

        /// <summary>
        /// Completed base sections, each pairing two vertical lines with the average height between
        /// them; their count decides when Measure runs.
        /// </summary>
        private List<SimpleProfileSectionAverageHeight> baseSections = new List<SimpleProfileSectionAverageHeight>();

        /// <summary>
        /// Null until the point builder finishes. Whether it is null decides if a closed base
        /// section leads to the point builder or to another base section.
        /// </summary>
        private SimpleProfileStepHighMeasPoint measurementPoint;

        #endregion

        #region Constructors

        public SimpleProfilePointStepHighMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            this.Chart = chart;
            this.Builder = builder;
            this.DrawingFigures = drawingFigures;
            this.Editors = editors;
        }

        #endregion

        #region Events

        public event EventHandler Measuring;

        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        #endregion

        #region Properties

        // 프로파일 선
        public SimpleProfileLine ProfileLine
        {
            get
            {
                return this.profileLine;
            }

            set
            {
                this.profileLine = value;
                // Builders copy ProfileLine when they are created, so an active chain is torn down
                // and rebuilt to use the new line; before Initialize the value is only stored.
                if (this.initiailized)
                {
                    this.Uninitialize();
                    this.Initialize();
                }
            }
        }

        // 기둥 베이스 선 갯수
        private int BaseSectionCount
        {
            get
            {
                return this.baseSectionCount;
            }

            set
            {
                // Only one or two base sections are accepted; any other value throws before the
                // field changes.
                if (value < 1 || value > 2)
                {
                    throw new ArgumentOutOfRangeException();
                }

                // Assigning the current value does nothing; a real change discards all progress
                // through Reset.
                if (this.baseSectionCount != value)
                {
                    this.baseSectionCount = value;
                    this.Reset();
                }
            }
        }

        #endregion

        #region Services

        // 그리기 그림 컬렉션을 가져온다.
        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        // 그림 빌더를 가져온다.
        private SimpleProfileFigureBuilder Builder { get; }

        // 그림 편집기 컬렉션을 가져온다.
        private SimpleProfileFigureEditorCollection Editors { get; }

        // 프로파일 차트를 가져온다.
        private ChartControlSet Chart { get; }

        #endregion

        #region Methods

        // 초기화
        public void Initialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    // This first builder gets no Canceling handler, unlike the first-line builders
                    // created later in BaseSectionBuilder2_Built and
                    // MeasurementPointBuilder_Built.
                    this.baseBuilder1 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures) { ProfileLine = this.ProfileLine };
                    this.baseBuilder1.Building += this.Builder_Building;
                    this.baseBuilder1.Built += this.BaseSectionBuilder1_Built;
                    this.Builder.ActiveBuilder = this.baseBuilder1;

                    this.initiailized = true;
                }
            }
        }

        // 초기화를 해제한다.
        public void Uninitialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    // DisposeBuilder returns at once for null, so builders not created in the
                    // current step are simply skipped.
                    this.DisposeBuilder(this.baseBuilder1);
                    this.DisposeBuilder(this.baseBuilder2);
                    this.DisposeBuilder(this.measBuilder);

                    this.baseBuilder1 = null;
                    this.baseBuilder2 = null;
                    this.measBuilder = null;

                    // Each editor's figure is removed along with the editor. This covers the
                    // pending first base line, the second base lines and a point shown while more
                    // sections are built.
                    foreach (var editor in this.myEditors)
                    {
                        this.Editors.Remove(editor);
                        this.DrawingFigures.RemoveFigure(editor.Figure);
                    }
                    this.myEditors.Clear();

                    foreach (var baseSection in this.baseSections)
                    {
                        this.DrawingFigures.RemoveFigure(baseSection.Section.Line1);
                        this.DrawingFigures.RemoveFigure(baseSection.Section.Line2);
                        this.DrawingFigures.RemoveFigure(baseSection.AverageHeight);
                    }
                    this.baseSections.Clear();

                    if (this.measurementPoint != null)
                    {
                        this.DrawingFigures.RemoveFigure(this.measurementPoint);
                        this.measurementPoint = null;
                    }

                    this.initiailized = false;
                }
            }
        }

        // 초기화한다.
        public void Reset()
        {
            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    // Throws away every builder, editor and figure of the current attempt and
                    // restarts at the first base line.
                    this.Uninitialize();
                    this.Initialize();
                }
            }
        }

        // 빌더를 해제한다.
        private void DisposeBuilder(ISimpleProfileFigureBuilder builder)
        {
            if (builder == null)
            {
                return;
            }

            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    // The shared active-builder slot is cleared only if it still holds this
                    // builder.
                    if (this.Builder.ActiveBuilder == builder)
                    {
                        this.Builder.ActiveBuilder = null;
                    }

                    // All handlers this class ever attaches are removed, whatever role the builder
                    // had; in C# removing a handler that was never added has no effect.
                    builder.Building -= this.Builder_Building;
                    builder.Built -= this.BaseSectionBuilder1_Built;
                    builder.Built -= this.BaseSectionBuilder2_Built;
                    builder.Built -= this.MeasurementPointBuilder_Built;
                    builder.Canceling -= this.Builder_Canceling;
                    builder.Dispose();
                }
            }
        }

        // 구축중인 경우 차트를 준비한다.
        private void Builder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            this.Chart.Chart.BeginRedraw();
        }

        // 첫 번째 기둥 베이스 선 구축이 끝나면 빌더를 해제하고 그림 편집기를 추가한다.
        // 두 번째 기둥 베이스 선 구축을 시작한다.
        private void BaseSectionBuilder1_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    // Measuring is raised only for the first base line of a new measurement, not
                    // for base lines of later sections.
                    if (this.baseSections.Count <= 0)
                    {
                        this.Measuring?.Invoke(this, EventArgs.Empty);
                    }

                    this.DisposeBuilder(this.baseBuilder1);
                    this.baseBuilder1 = null;

                    // The built figure's values are copied into a new step-height base line, and
                    // that copy is the one shown and edited.
                    var baseLine = new SimpleProfileStepHighBaseVerticalLine();
                    baseLine.CopyValue(e.Figure);
                    baseLine.SetSectionData(e.Figure.SectionData);

                    var editor = new SimpleProfileVerticalLineEditor(this, this.DrawingFigures);
                    editor.Figure = baseLine;
                    this.Editors.Add(editor);
                    this.myEditors.Add(editor);

                    this.DrawingFigures.AddFigure(true, baseLine);

                    // From here on, builders also handle Canceling, which restarts the whole
                    // sequence.
                    this.baseBuilder2 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures) { ProfileLine = this.ProfileLine };
                    this.baseBuilder2.Building += this.Builder_Building;
                    this.baseBuilder2.Built += this.BaseSectionBuilder2_Built;
                    this.baseBuilder2.Canceling += this.Builder_Canceling;
                    this.Builder.ActiveBuilder = this.baseBuilder2;

                    this.Chart.Chart.BeginRedraw();
                }
            }
        }

        // 두 번째 기둥 베이스 선 및 기둥 베이스 구간 구축이 끝나면 빌더를 해제하고 기둥 베이스 구간을 추가한다.
        // 측정 포인트 또는 다음 기둥 베이스 구간 구축을 시작한다.
        private void BaseSectionBuilder2_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    // The first base line is the figure of the last added editor, the one
                    // BaseSectionBuilder1_Built has just created; that editor stays in myEditors.
                    var baseLine1 = (ISimpleProfileVerticalLine)this.myEditors.Last().Figure;

                    var baseLine2 = new SimpleProfileStepHighBaseVerticalLine();
                    baseLine2.CopyValue(e.Figure);

                    var baseSection = new SimpleProfileSectionAverageHeight(new SimpleProfileHorizontalSection(baseLine1, baseLine2), new SimpleProfileStepHighBaseHorizontalSegment());
                    this.baseSections.Add(baseSection);
                    // The average height uses the profile line's SectionDataNm, while the first
                    // base line took the built figure's own section data.
                    baseSection.SetSectionData(this.profileLine.SectionDataNm);

                    // The standalone first base line is removed; in the branches below, the
                    // section's Line1 and Line2 are added in its place.
                    this.DrawingFigures.RemoveFigure(baseLine1);

                    this.DisposeBuilder(this.baseBuilder2);
                    this.baseBuilder2 = null;

                    // No point yet, so after showing the section and an editor for the second
                    // line, the next step is the measurement point.
                    if (this.measurementPoint == null)
                    {
                        this.DrawingFigures.AddFigure(true, baseSection.Section.Line1);
                        this.DrawingFigures.AddFigure(true, baseSection.Section.Line2);
                        this.DrawingFigures.AddFigure(false, baseSection.AverageHeight);

                        var editor = new SimpleProfileVerticalLineEditor(this, this.DrawingFigures);
                        editor.Figure = baseLine2;
                        this.Editors.Add(editor);
                        this.myEditors.Add(editor);

                        this.measBuilder = new SimpleProfileSnappingPointBuilder(this.DrawingFigures) { ProfileLine = this.ProfileLine };
                        this.measBuilder.Building += this.Builder_Building;
                        this.measBuilder.Built += this.MeasurementPointBuilder_Built;
                        this.measBuilder.Canceling += this.Builder_Canceling;
                        this.Builder.ActiveBuilder = this.measBuilder;
                    }
                    else
                    {
                        // A point already exists, which only happens when more than one section is
                        // required. Another base section is started while fewer than
                        // BaseSectionCount are complete.
                        if (this.baseSections.Count < this.BaseSectionCount)
                        {
                            this.DrawingFigures.AddFigure(true, baseSection.Section.Line1);
                            this.DrawingFigures.AddFigure(true, baseSection.Section.Line2);
                            this.DrawingFigures.AddFigure(false, baseSection.AverageHeight);

                            var editor = new SimpleProfileVerticalLineEditor(this, this.DrawingFigures);
                            editor.Figure = baseLine2;
                            this.Editors.Add(editor);
                            this.myEditors.Add(editor);

                            this.baseBuilder1 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures) { ProfileLine = this.ProfileLine };
                            this.baseBuilder1.Building += this.Builder_Building;
                            this.baseBuilder1.Built += this.BaseSectionBuilder1_Built;
                            this.baseBuilder1.Canceling += this.Builder_Canceling;
                            this.Builder.ActiveBuilder = this.baseBuilder1;
                        }
                    }

                    this.Chart.Chart.BeginRedraw();
                }
            }
        }

        // 측정 포인트 구축이 끝난 경우 측정한다.
        private void MeasurementPointBuilder_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    this.measurementPoint = new SimpleProfileStepHighMeasPoint();
                    this.measurementPoint.CopyValue(e.Figure);
                    // Like the base section, the point takes its section data from the profile
                    // line's SectionDataNm.
                    this.measurementPoint.SetSectionData(this.profileLine.SectionDataNm);

                    this.DisposeBuilder(this.measBuilder);
                    this.measBuilder = null;

                    // With the default count of 1 this branch is taken right after the first
                    // section. Otherwise the point stays shown and editable while another base
                    // section is built.
                    if (this.baseSections.Count == this.BaseSectionCount)
                    {
                        this.Measure();
                    }
                    else
                    {
                        this.DrawingFigures.AddFigure(true, this.measurementPoint);

                        var editor = new SimpleProfileSnappingPointEditor(this, this.DrawingFigures);
                        editor.Figure = this.measurementPoint;
                        this.Editors.Add(editor);
                        this.myEditors.Add(editor);

                        this.baseBuilder1 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures) { ProfileLine = this.ProfileLine };
                        this.baseBuilder1.Building += this.Builder_Building;
                        this.baseBuilder1.Built += this.BaseSectionBuilder1_Built;
                        this.baseBuilder1.Canceling += this.Builder_Canceling;
                        this.Builder.ActiveBuilder = this.baseBuilder1;
                    }

                    this.Chart.Chart.BeginRedraw();
                }
            }
        }

        // 구축이 취소된 경우 추가했던 그림과 구축을 모두 취소하고 측정 종료
        private void Builder_Canceling(object sender, EventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            {
                using (this.DrawingFigures.BeginUpdate())
                {
                    // Cancelling discards every figure and editor of this attempt without raising
                    // Measured, and restarts at the first base line.
                    this.Uninitialize();
                    this.Initialize();

                    this.Chart.Chart.BeginRedraw();
                }
            }
        }

        // 측정한다.
        private void Measure()
        {
            // Collects the point's X and both line X values of each base section, so the result
            // segment's position depends on all of them.
            var xList = new List<double>();

            xList.Add(this.measurementPoint.X);
            this.baseSections.ForEach(s =>
            {
                xList.Add(s.Section.Line1.X);
                xList.Add(s.Section.Line2.X);
            });
            xList.Sort();

            var x1 = xList.Last();
            var x2 = xList.First();
            // x is the midpoint between the smallest and largest X. For example, base lines at 2
            // and 4 with a point at 10 sort to [2, 4, 10], giving (10 - 2) / 2 + 2 = 6.
            var x = ((x1 - x2) / 2) + x2;

            // ToArray snapshots the sections before Uninitialize clears the list; the result keeps
            // its own reference to the point even though the field is nulled.
            var result = new SimpleProfilePointStepHighResult(this.ProfileLine, this.baseSections.ToArray(), this.measurementPoint, new SimpleProfileVerticalSegment { X = x });
            // The label shows result.StepHigh with middle-right alignment.
            var tag = new SimpleProfileResultLabel(result, result.StepHigh, ContentAlignment.MiddleRight);

            // Teardown runs before Measured, so handlers get a result whose figures were already
            // removed from the drawing collection. Initialize afterwards starts the next
            // measurement.
            this.Uninitialize();

            this.Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(result, tag));

            this.Initialize();
        }

        #endregion
    }
}
