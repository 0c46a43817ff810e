/*
 * Runs an interactive step-height measurement on a profile chart from sections the user marks with
 * pairs of vertical lines. Each section is built in two steps: builder1 places a start line, whose
 * Built handler keeps it under an editor and installs builder2; builder2 places the end line,
 * whose Built handler turns the pair into a section with an average height. Whether a line and
 * section count as base or measurement depends on how many base sections exist at that moment.
 * Once a measurement section exists and the base count reaches SectionCount minus one, a
 * SimpleProfileAreaStepHighResult and its label are raised through Measured. Uninitialize removes
 * every builder, editor and section figure, and completion or cancel runs Uninitialize then
 * Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.StepHigh
{
    /// <summary>
    /// 断面の面積を基準にした段差測定サービスです。
    /// </summary>
    internal class SimpleProfileAreaStepHighMeasure : ISimpleProfileStepHighMeasure
    {
        /// <summary>
        /// 指定したチャートと図形コレクションを使用して、新しいインスタンスを作成します。
        /// </summary>
        /// <param name="chart">使用するチャートコントロール。</param>
        /// <param name="drawingFigures">使用する図形コレクション。</param>
        /// <param name="builder">使用する図形ビルダーコレクション。</param>
        /// <param name="editors">使用する図形エディタコレクション。</param>
        public SimpleProfileAreaStepHighMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            this.Chart = chart;
            this.Builder = builder;
            this.DrawingFigures = drawingFigures;
            this.Editors = editors;
        }

        /// <summary>
        /// 測定図形作成開始後に発生するイベント。
        /// </summary>
        public event EventHandler Measuring;
        /// <summary>
        /// 測定完了後に発生するイベント。
        /// </summary>
        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        /// <summary>
        /// Number of sections in one measurement, counting the measurement section; the default of
        /// 2 means one base section and one measurement section.
        /// </summary>
        private int sectionCount = 2;
        /// <summary>
        /// 段差測定区間数（データ数）を取得または設定します。
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">2～3 以外の値。</exception>
        private int SectionCount
        {
            get { return this.sectionCount; }
            set
            {
                // Only 2 or 3 is accepted; any other value throws before the stored count changes.
                if (value < 2 || value > 3)
                    throw new ArgumentOutOfRangeException();

                // Setting the same value again does nothing, so work in progress is kept; a new
                // value restarts the measurement through Reset.
                if (this.sectionCount != value)
                {
                    this.sectionCount = value;

                    this.Reset();
                }    
            }
        }

        /// <summary>
        /// Backing field for ProfileLine; it is copied into each vertical line builder at creation,
        /// and its SectionDataNm feeds the average height of each finished section.
        /// </summary>
        private SimpleProfileLine profileLine;
        /// <summary>
        /// 測定の基準となるラインを取得または設定します。
        /// </summary>
        public SimpleProfileLine ProfileLine
        {
            get { return this.profileLine; }
            set 
            {
                this.profileLine = value;
                // Only rebuild after Initialize has run, so builders and sections made with the
                // old line are discarded.
                if (this.initiailized)
                {
                    this.Uninitialize();
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// builder1 places the start line of a section and builder2 its end line; they are created
        /// and disposed in turn, and the one in use is set as Builder.ActiveBuilder.
        /// </summary>
        private SimpleProfileSnappingVerticalLineBuilder builder1;
        private SimpleProfileSnappingVerticalLineBuilder builder2;

        //測定対象区間
        private SimpleProfileSectionAverageHeight measurementSection;

        //測定用エディタ
        private List<SimpleProfileVerticalLineEditor> myEditors = new List<SimpleProfileVerticalLineEditor>();

        //基準対象区間
        private List<SimpleProfileSectionAverageHeight> baseSections = new List<SimpleProfileSectionAverageHeight>();

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        private SimpleProfileFigureBuilder Builder { get; }

        private SimpleProfileFigureEditorCollection Editors { get; }

        private ChartControlSet Chart { get; }

        /// <summary>
        /// True between Initialize and Uninitialize; ProfileLine checks it to decide whether to
        /// rebuild.
        /// </summary>
        private bool initiailized;

        /// <summary>
        /// サービスのリソース初期化処理を実行します。
        /// </summary>
        public void Initialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Every measurement starts with builder1, the start line of the first section.
                this.builder1 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures)
                {
                    ProfileLine = this.ProfileLine
                };

                this.builder1.Building += this.Builder_Building;
                this.builder1.Built += this.Builder1_Built;

                // Making it the active builder routes the user's chart input to it.
                this.Builder.ActiveBuilder = this.builder1;

                this.initiailized = true;
            }
        }

        /// <summary>
        /// サービスのリソース終了化処理を実行します。
        /// </summary>
        public void Uninitialize()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Both builders are disposed because Uninitialize can run during either step of a
                // section.
                this.DisposeBuilder1();
                this.DisposeBuilder2();

                //測定用エディタ・ライン・点を削除します。
                foreach (SimpleProfileVerticalLineEditor measurementEditor in this.myEditors)
                {
                    this.Editors.Remove(measurementEditor);
                    this.DrawingFigures.RemoveFigure(measurementEditor.Figure);
                }
                this.myEditors.Clear();

                // Each finished section put its two lines and its average-height figure into the
                // drawing figures, so all three are removed.
                foreach (SimpleProfileSectionAverageHeight baseSection in this.baseSections)
                {
                    this.DrawingFigures.RemoveFigure(baseSection.Section.Line1);
                    this.DrawingFigures.RemoveFigure(baseSection.Section.Line2);
                    this.DrawingFigures.RemoveFigure(baseSection.AverageHeight);
                }
                this.baseSections.Clear();

                // measurementSection is set only once a measurement section has been finished, so
                // it may be null here.
                if (this.measurementSection != null)
                {
                    this.DrawingFigures.RemoveFigure(this.measurementSection.Section.Line1);
                    this.DrawingFigures.RemoveFigure(this.measurementSection.Section.Line2);
                    this.DrawingFigures.RemoveFigure(this.measurementSection.AverageHeight);
                    this.measurementSection = null;
                }

                // After this, Builder has no active builder from this service until Initialize
                // runs again.
                this.initiailized = false;
            }
        }

        /// <summary>
        /// サービスのリソースを削除し、再初期化します。
        /// </summary>
        public void Reset()
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Uninitialize then Initialize discards all sections and starts again at the first
                // start line.
                this.Uninitialize();
                this.Initialize();
            }
        }

        //次の測定区間ビルダーを破棄します。
        private void DisposeBuilder1()
        {
            // Safe to call repeatedly: after the first call the field is null and this returns.
            if (this.builder1 == null)
                return;

            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // Clears the active builder only when it is still this builder.
                if (this.Builder.ActiveBuilder == this.builder1)
                    this.Builder.ActiveBuilder = null;

                this.builder1.Building -= this.Builder_Building;
                this.builder1.Built -= this.Builder1_Built;
                this.builder1.Canceling -= this.Builder_Canceling;

                // Handlers are detached before Dispose so the disposed builder cannot call back
                // into this service.
                this.builder1.Dispose();
                this.builder1 = null;
            }
        }

        //次の測定区間ビルダーを破棄します。
        private void DisposeBuilder2()
        {
            if (this.builder2 == null)
                return;

            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                if (this.Builder.ActiveBuilder == this.builder2)
                    this.Builder.ActiveBuilder = null;

                this.builder2.Building -= this.Builder_Building;
                this.builder2.Built -= this.Builder2_Built;
                this.builder2.Canceling -= this.Builder_Canceling;

                this.builder2.Dispose();
                this.builder2 = null;
            }
        }

        //図形作成中
        private void Builder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            // Redraw on each building step so the line being drawn follows the pointer.
            this.Chart.Chart.BeginRedraw();
        }

        //測定区間第一線完了
        private void Builder1_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // With no base section yet, this start line begins a new measurement, so Measuring
                // is raised.
                if (this.baseSections.Count <= 0)
                    //最初の区間を作成したときに発生
                    this.Measuring?.Invoke(this, EventArgs.Empty);

                this.DisposeBuilder1();

                ISimpleProfileVerticalLine line;
                // The line type follows the base-section count: with exactly one base section the
                // line belongs to the measurement section, otherwise to a base section; with
                // SectionCount 2 the first section is a base and the second the measurement.
                if (this.baseSections.Count != 1)
                {
                    //基準対象区間
                    line = new SimpleProfileStepHighBaseVerticalLine();
                    line.CopyValue(e.Figure);
                    line.SetSectionData(e.Figure.SectionData);
                }
                else
                {
                    //測定対象区間
                    line = new SimpleProfileStepHighMeasVerticalLine();
                    line.CopyValue(e.Figure);
                    line.SetSectionData(e.Figure.SectionData);
                }

                // The start line stays editable under its own editor; myEditors keeps the editor
                // so Builder2_Built can read the last one and Uninitialize can remove it.
                var editor = new SimpleProfileVerticalLineEditor(this, this.DrawingFigures)
                {
                    Figure = line,
                };
                this.Editors.Add(editor);
                this.myEditors.Add(editor);

                // Added because builder1, which drew the line, has been disposed.
                this.DrawingFigures.AddFigure(true, line);

                // builder2 will place the end line; it is the only builder active until that line
                // is finished or cancelled.
                this.builder2 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures)
                {
                    ProfileLine = this.ProfileLine
                };

                this.builder2.Building += this.Builder_Building;
                this.builder2.Built += this.Builder2_Built;
                this.builder2.Canceling += this.Builder_Canceling;

                // builder2 is installed after builder1 was disposed, so only one builder is active
                // at a time.
                this.Builder.ActiveBuilder = this.builder2;

                this.Chart.Chart.BeginRedraw();
            }
        }

        //測定区間第二線完了
        private void Builder2_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                //基準区間が1つのとき、測定対象区間を作成したことになる
                var measmentFigure = this.baseSections.Count == 1;

                //断面編集開始線
                var startLine = this.myEditors.Last().Figure;
                //断面編集終了線
                ISimpleProfileVerticalLine endLine;
                //区間（生成前）
                SimpleProfileSectionAverageHeight section;

                // Uses the same count test as Builder1_Built, so the end line gets the same base
                // or measurement type as its start line.
                if (measmentFigure)
                {
                    //メジャー測定対象区間
                    endLine = new SimpleProfileStepHighMeasVerticalLine();
                    endLine.CopyValue(e.Figure);
                    section = new SimpleProfileSectionAverageHeight(new SimpleProfileHorizontalSection(startLine, endLine), new SimpleProfileStepHighMeasHorizontalSegment());
                    //メジャーラインの区間を保持
                    this.measurementSection = section;
                }
                else
                {
                    //ベース測定対象区間
                    endLine = new SimpleProfileStepHighBaseVerticalLine();
                    endLine.CopyValue(e.Figure);
                    section = new SimpleProfileSectionAverageHeight(new SimpleProfileHorizontalSection(startLine, endLine), new SimpleProfileStepHighBaseHorizontalSegment());
                    //ベースラインの区間を保持
                    this.baseSections.Add(section);
                }
                // The average height is derived from the profile line's SectionDataNm over the
                // span of the section's two lines.
                section.SetSectionData(this.ProfileLine.SectionDataNm);

                //開始線は区間に含まれているので削除
                this.DrawingFigures.RemoveFigure(startLine);

                // builder2 is disposed whether or not the measurement ends here; the else branch
                // installs a new builder1 if it continues.
                this.DisposeBuilder2();

                // With SectionCount 2 this holds once the measurement section is finished after
                // one base section (1 == 2 - 1); otherwise the user goes on to the next section.
                if (this.measurementSection != null && this.baseSections.Count == this.SectionCount -1)
                {
                    //結果算出
                    var xList = new List<double>();
                    // Collects the X of both lines of every section so the result marker can be
                    // placed midway across all of them.
                    xList.Add(this.measurementSection.Section.Line1.X);
                    xList.Add(this.measurementSection.Section.Line2.X);

                    // Base section lines are added after the measurement lines; the order does not
                    // matter because the list is sorted next.
                    this.baseSections.ForEach((s) =>
                    {
                        xList.Add(s.Section.Line1.X);
                        xList.Add(s.Section.Line2.X);
                    });

                    // After sorting, Last is the largest X and First the smallest.
                    xList.Sort();
                    var x1 = xList.Last();
                    var x2 = xList.First();

                    // Midpoint of the outermost lines: for Xs 10, 20, 40 and 60, x = (60 - 10) / 2
                    // + 10 = 35.
                    var x = (x1 - x2) / 2 + x2;

                    // The base sections are passed as an array, a copy of the list, because
                    // Uninitialize clears the list right after.
                    var result = new SimpleProfileAreaStepHighResult(this.ProfileLine, this.baseSections.ToArray(), this.measurementSection, new SimpleProfileVerticalSegment { X = x });

                    // The label shows result.StepHigh, aligned middle-right.
                    var label = new SimpleProfileResultLabel(result, result.StepHigh, System.Drawing.ContentAlignment.MiddleRight, null);

                    // The sections are torn down before Measured is raised; the result holds the
                    // section objects, and Initialize then starts a new measurement.
                    this.Uninitialize();
                    this.Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(result, label));
                    this.Initialize();
                }
                else
                {
                    //区間を保持
                    this.DrawingFigures.AddFigure(true, section.Section.Line1);
                    // The section's two lines are made part of the measured figures, while its
                    // average height is added with false, unlike the lines.
                    this.DrawingFigures.AddFigure(true, section.Section.Line2);
                    this.DrawingFigures.AddFigure(false, section.AverageHeight);

                    // The end line gets an editor, kept in myEditors, so the last editor's figure
                    // is the start line for the next section's bookkeeping.
                    var editor = new SimpleProfileVerticalLineEditor(this, this.DrawingFigures)
                    {
                        Figure = endLine,
                    };
                    this.Editors.Add(editor);
                    this.myEditors.Add(editor);

                    // The next section starts at builder1 again, which now also handles Canceling.
                    this.builder1 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures)
                    {
                        ProfileLine = this.ProfileLine
                    };

                    this.builder1.Building += this.Builder_Building;
                    this.builder1.Built += this.Builder1_Built;
                    this.builder1.Canceling += this.Builder_Canceling;

                    this.Builder.ActiveBuilder = this.builder1;
                }
                // One redraw after either branch shows the finished section or the cleared chart.
                this.Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// 図形作成の中断
        /// </summary>
        private void Builder_Canceling(object sender, System.EventArgs e)
        {
            using (this.Chart.Chart.BeginUpdate())
            using (this.DrawingFigures.BeginUpdate())
            {
                // A cancel during any section discards every section built so far and starts from
                // the first start line.
                this.Uninitialize();
                this.Initialize();

                this.Chart.Chart.BeginRedraw();
            }
        }
    }
}
