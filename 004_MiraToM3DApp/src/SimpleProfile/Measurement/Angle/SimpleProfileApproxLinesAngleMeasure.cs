using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Angle
{
    /// <summary>
    /// Initialize must be called to start the sequence; Uninitialize removes every figure, builder,
    /// editor and pending result it created.
    /// </summary>
    internal class SimpleProfileApproxLinesAngleMeasure : ISimpleProfileAngleMeasure
    {
        #region 変数

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize, so the ProfileLine setter knows whether a
        /// running sequence has to be rebuilt.
        /// </summary>
        private bool initiailized;
        /// <summary>
        /// Slots 0 to 3 hold the vertical-line builders and slot Points (4) holds the arc builder.
        /// The step handlers dispose the current builder before storing the next, so the filled
        /// slot's index is the current step.
        /// </summary>
        private readonly ISimpleProfileFigureBuilder[] builders;
        /// <summary>
        /// Editors of placed lines, indexed by step: editors 0 and 1 bound the first section,
        /// editors 2 and 3 the second.
        /// </summary>
        private readonly SimpleProfileVerticalLineEditor[] editors;

        /// <summary>
        /// Handed to every builder, and its SectionDataNm is applied to the guide figures.
        /// </summary>
        private SimpleProfileLine profileLine;

        private ISimpleProfileFigure[] guideFigures;
        /// <summary>
        /// Preview section and approximated line shown while the second line of a pair is being
        /// dragged.
        /// </summary>
        private ISimpleProfileFigure[] buildingGuideFigures;

        /// <summary>
        /// Result held between placing the fourth line and placing the arc. Uninitialize disposes
        /// it unless ArcBuilder_Built has already taken it.
        /// </summary>
        private SimpleProfileAngleResult workResult;

        #endregion

        #region コンストラクタ

        public SimpleProfileApproxLinesAngleMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors)
        {
            Chart = chart;
            Builder = builder;
            DrawingFigures = drawingFigures;
            Editors = editors;
            // One builder slot per line plus one for the arc, so 5 slots for 4 lines.
            builders = new ISimpleProfileFigureBuilder[Points + 1];
            this.editors = new SimpleProfileVerticalLineEditor[Points];
        }

        #endregion

        #region プロパティ

        public SimpleProfileLine ProfileLine
        {
            get => profileLine;
            set
            {
                profileLine = value;
                // A running sequence is torn down and restarted so new builders get the new line;
                // before Initialize the value is only stored.
                if (initiailized)
                {
                    Uninitialize();
                    Initialize();
                }
            }
        }

        /// <summary>
        /// Number of vertical lines; index Points - 1 (3) is the last line and index Points the
        /// arc.
        /// </summary>
        private int Points => 4;

        private int CurrentStep
        {
            get
            {
                var value = 0;

                for (var i = 0; i < builders.Length; i++)
                {
                    if (builders[i] != null)
                    {
                        value = i;
                        break;
                    }
                }

                return value;
            }
        }

        #region 共通プロパティ

        /// <summary>
        /// 描画図形コレクションを取得または設定します。
        /// </summary>
        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        /// <summary>
        /// 図形追加要求を行うオブジェクトを取得または設定します。
        /// </summary>
        private SimpleProfileFigureBuilder Builder { get; }

        /// <summary>
        /// 図形編集オブジェクトコレクションを取得または設定します。
        /// </summary>
        private SimpleProfileFigureEditorCollection Editors { get; }

        /// <summary>
        /// チャートを設定します。
        /// </summary>
        private ChartControlSet Chart { get; }

        #endregion

        #endregion

        #region イベント

        public event EventHandler Measuring;

        public event EventHandler<MD3EventArgs<SimpleProfileAngleResult>> Measured;

        #endregion

        #region メソッド

        #region 初期化

        public void Initialize()
        {
            // Changes are grouped in chart and drawing update scopes; other handlers also call
            // this method inside their own scopes.
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                var builder = new SimpleProfileSnappingVerticalLineBuilder(DrawingFigures)
                {
                    ProfileLine = ProfileLine
                };
                builder.Building += VerticalLineBuilder_Building;
                builder.Built += VerticalLineBuilder_Built;
                // The active builder is the one that receives chart input; the first line starts
                // at slot 0.
                Builder.ActiveBuilder = builder;

                builders[0] = builder;

                initiailized = true;
            }
        }

        public void Uninitialize()
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // Guides are removed from the drawing collection before builders and editors are
                // released.
                if (guideFigures != null)
                {
                    DrawingFigures.RemoveFigure(guideFigures);
                    guideFigures = null;
                }

                if (buildingGuideFigures != null)
                {
                    DrawingFigures.RemoveFigure(buildingGuideFigures);
                    buildingGuideFigures = null;
                }

                // Builderの破棄
                for (var i = 0; i < builders.Length; i++)
                {
                    // Covers slot Points as well, so an arc builder is released too.
                    DisposeBuilder(i);
                }

                // 図形編集オブジェクトの破棄
                for (var i = 0; i < editors.Length; i++)
                {
                    var editor = editors[i];
                    if (editor != null)
                    {
                        Editors.Remove(editor);
                        // Removing the editor does not remove its line from the drawing, so the
                        // figure is removed separately.
                        DrawingFigures.RemoveFigure(new ISimpleProfileFigure[] { editor.Figure });

                        editors[i] = null;
                    }
                }

                // Disposing here covers a sequence abandoned after the fourth line but before the
                // arc.
                workResult?.Dispose();
                workResult = null;

                initiailized = false;
            }
        }

        /// <summary>
        /// Does nothing for an empty slot. ActiveBuilder is cleared only when it still refers to
        /// this builder. Both the vertical-line and arc handler sets are detached because the slot
        /// may hold either kind.
        /// </summary>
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
                if (ReferenceEquals(Builder.ActiveBuilder, builder))
                {
                    Builder.ActiveBuilder = null;
                }

                builder.Building -= VerticalLineBuilder_Building;
                builder.Built -= VerticalLineBuilder_Built;
                builder.Building -= ArcBuilder_Building;
                builder.Built -= ArcBuilder_Built;
                builder.Dispose();
                builders[index] = null;
            }
        }

        #endregion

        #region 図形追加処理イベントハンドラ

        /// <summary>
        /// Raised while a vertical line is being dragged. A null BuildingFigure means nothing is in
        /// progress, so the preview is removed.
        /// </summary>
        private void VerticalLineBuilder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                var builder = (ISimpleProfileVerticalLine)e.BuildingFigure;
                // Steps 1 and 3 are the second line of each pair, so only they get a preview;
                // their partners are editors 0 and 2.
                var step = CurrentStep;

                if (builder == null)
                {
                    if (buildingGuideFigures != null)
                    {
                        DrawingFigures.RemoveFigure(buildingGuideFigures);
                        buildingGuideFigures = null;
                    }
                }
                else
                {
                    ISimpleProfileVerticalLine axis = null;

                    // The preview is created once per drag. Later events reuse it, and it refers
                    // to the line being built.
                    if (buildingGuideFigures == null)
                    {
                        if (step == 1)
                        {
                            axis = editors[0].Figure;
                        }
                        else if (step == 3)
                        {
                            axis = editors[2].Figure;
                        }

                        if (axis != null)
                        {
                            var guideSection = new SimpleProfileHorizontalSection(axis, builder);
                            guideSection.SetSectionData(profileLine.SectionDataNm);

                            var guideLine = new SimpleProfileLineApprox(guideSection);
                            guideLine.SetSectionData(profileLine.SectionDataNm);

                            buildingGuideFigures = new ISimpleProfileFigure[] { guideSection, guideLine };
                            DrawingFigures.AddGuideFigure(buildingGuideFigures);
                        }
                    }
                }

                // A redraw is requested for every building event, whether or not a preview exists.
                Chart.Chart.BeginRedraw();
            }

        }

        private void VerticalLineBuilder_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // Raised for every placed line, not only the one that completes the measurement.
                Measuring?.Invoke(this, EventArgs.Empty);

                int step = 0;
                // Same search as CurrentStep: the index of the builder that fired.
                for (var i = 0; i < builders.Length; i++)
                {
                    if (builders[i] != null)
                    {
                        step = i;
                        break;
                    }
                }

                var figure = (ISimpleProfileVerticalLine)e.Figure;
                SimpleProfileAngleResult tempResult = null;
                try
                {
                    // For the fourth line the result is computed before anything is committed, so
                    // a failed angle leaves the steps unchanged.
                    if (step == Points - 1)
                    {
                        // The mouse position is converted to microns to give the point passed to
                        // the result.
                        var workX = Calibration.Convert(e.Mouse.XValue, e.Mouse.XUnit, CalibrationUnit.Microns);
                        var workY = Calibration.Convert(e.Mouse.YValue, e.Mouse.YUnit, CalibrationUnit.Microns);

                        var line1Section = new SimpleProfileHorizontalSection(editors[0].Figure, editors[1].Figure);
                        // The just-built figure is used directly because it has no editor yet.
                        var line2Section = new SimpleProfileHorizontalSection(editors[2].Figure, figure);

                        tempResult = new SimpleProfileApproxLineAngleResult
                        (
                            ProfileLine,
                            new SimpleProfileLineApprox(line1Section),
                            new SimpleProfileLineApprox(line2Section),
                            new PointD(workX, workY)
                        );

                        if (double.IsNaN(tempResult.Angle.Value))
                        {
                            // On a NaN angle the step-3 builder is neither disposed nor replaced,
                            // the figure gets no editor, and the finally block disposes the
                            // partial result.
                            M3DMessageBox.Show(MessageResource.CannotMeasureAngle, MessageResource.Error);

                            return;
                        }
                    }

                    // 前Builderの破棄
                    DisposeBuilder(step);

                    // 図形編集オブジェクトの生成
                    var editor = new SimpleProfileVerticalLineEditor(this, DrawingFigures)
                    {
                        Figure = figure
                    };

                    // 図形編集オブジェクトの追加
                    Editors.Add(editor);
                    DrawingFigures.AddFigure(true, new ISimpleProfileFigure[] { editor.Figure });

                    // Stored by step so later steps can use this line as a section boundary, e.g.
                    // editors[0] with editors[1].
                    editors[step] = editor;

                    if (step == Points - 1)
                    {
                        // Ownership passes to workResult; nulling tempResult stops the finally
                        // block from disposing it.
                        workResult = tempResult;
                        tempResult = null;

                        // 残されているガイド形状を削除
                        if (buildingGuideFigures != null)
                        {
                            DrawingFigures.RemoveFigure(buildingGuideFigures);
                            buildingGuideFigures = null;
                        }

                        if (guideFigures != null)
                        {
                            DrawingFigures.RemoveFigure(guideFigures);
                            guideFigures = null;
                        }

                        // ガイド形状の作成
                        var line1 = (SimpleProfileLineApprox)workResult.Line1;
                        var line2 = (SimpleProfileLineApprox)workResult.Line2;
                        // The guides show both sections and both approximated lines taken from the
                        // result.
                        guideFigures = new ISimpleProfileFigure[] { line1.HorizontalSection, line2.HorizontalSection, line1, line2 };
                        DrawingFigures.AddGuideFigure(guideFigures);

                        // 作図高速化のためにガイド図形は外部で作成したものを渡す
                        var builder = new SimpleProfileAngleArcBuilder(DrawingFigures, workResult.MeasurementArc)
                        {
                            ProfileLine = ProfileLine
                        };

                        builder.Building += ArcBuilder_Building;
                        builder.Built += ArcBuilder_Built;
                        builder.Canceling += Builder_Canceling;

                        Builder.ActiveBuilder = builder;

                        // Fills slot Points (4), so CurrentStep now reports the arc step.
                        builders[Points] = builder;
                    }
                    else
                    {
                        // After the second line, a fixed guide for the first pair replaces any
                        // leftover preview.
                        if (step == 1)
                        {
                            // 残されているガイド形状を削除
                            if (buildingGuideFigures != null)
                            {
                                DrawingFigures.RemoveFigure(buildingGuideFigures);
                                buildingGuideFigures = null;
                            }

                            if (guideFigures != null)
                            {
                                DrawingFigures.RemoveFigure(guideFigures);
                                guideFigures = null;
                            }

                            // ガイド形状の作成
                            var guideSection = new SimpleProfileHorizontalSection(editors[0].Figure, editors[1].Figure);
                            guideSection.SetSectionData(profileLine.SectionDataNm);

                            ISimpleProfileFigure guideLine = new SimpleProfileLineApprox(guideSection);
                            guideLine.SetSectionData(profileLine.SectionDataNm);

                            guideFigures = new ISimpleProfileFigure[] { guideSection, guideLine };
                            DrawingFigures.AddGuideFigure(guideFigures);
                        }

                        var newBuilder = new SimpleProfileSnappingVerticalLineBuilder(DrawingFigures)
                        {
                            ProfileLine = ProfileLine
                        };

                        newBuilder.Building += VerticalLineBuilder_Building;
                        newBuilder.Built += VerticalLineBuilder_Built;
                        newBuilder.Canceling += Builder_Canceling;

                        Builder.ActiveBuilder = newBuilder;

                        // Fills the next slot, e.g. step 2 stores its successor in builders[3],
                        // which CurrentStep then reports.
                        builders[step + 1] = newBuilder;
                    }
                }
                finally
                {
                    // Disposes a result that was not handed to workResult: the NaN return or an
                    // exception after it was created.
                    tempResult?.Dispose();
                }

                Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// Arc dragging needs only a redraw; the arc itself belongs to workResult.
        /// </summary>
        private void ArcBuilder_Building(object sender, SimpleProfileFigureBuildingEventArgs e)
        {
            Chart.Chart.BeginRedraw();
        }

        private void ArcBuilder_Built(object sender, SimpleProfileFigureBuiltEventArgs e)
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                // The result is taken out first so Uninitialize does not dispose it, and Measured
                // subscribers receive the live object.
                var result = workResult;
                workResult = null;

                // 測定項目を再生成
                Uninitialize();

                // 計測結果を返却
                Measured?.Invoke(this, new MD3EventArgs<SimpleProfileAngleResult>(result));

                // 新たな測定項目を生成
                Initialize();

                Chart.Chart.BeginRedraw();
            }
        }

        /// <summary>
        /// Raised by a later line builder or the arc builder; all placed lines are discarded and
        /// the sequence restarts at step 0.
        /// </summary>
        private void Builder_Canceling(object sender, EventArgs e)
        {
            using (Chart.Chart.BeginUpdate())
            using (DrawingFigures.BeginUpdate())
            {
                Uninitialize();
                Initialize();

                Chart.Chart.BeginRedraw();
            }
        }

        #endregion

        #endregion
    }
}
