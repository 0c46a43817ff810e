/*
 * Coordinates simple-profile measurement on a chart. It builds the drawer, selector, mouse
 * operation and editor collection, and runs one active measure chosen by MeasurementMode.
 * Initialize attaches the mouse operation, draws the current results, wires the command and
 * profile-line events and creates the measure; Uninitialize reverses this. The measure's Measuring
 * and Measured events are forwarded to listeners, and callers add the resulting results with
 * AddResult. A clicked figure is mapped to its owning result and reported through
 * MeasurementFigureSelected; the caller then sets SelectedResult, which rebuilds the editors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.SimpleProfile.Measurement.Angle;
using MiraTo.M3DApp.SimpleProfile.Measurement.Circle;
using MiraTo.M3DApp.SimpleProfile.Measurement.Comparison;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DApp.SimpleProfile.Measurement.Height;
using MiraTo.M3DApp.SimpleProfile.Measurement.Roughness;
using MiraTo.M3DApp.SimpleProfile.Measurement.StepHigh;
using MiraTo.M3DApp.SimpleProfile.Measurement.Width;
using MiraTo.M3DApp.SimpleProfile.ProfileChart;
using MiraTo.M3DApp.SimpleProfile.ProfileLine;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    internal class SimpleProfileMeasurementDirector
    {
        private static readonly Color RoughnessCurveColor = Color.Red;
        private static readonly Color WavinessCurveColor = Color.Green;
        /// <summary>
        /// Also handed to the comparison measure as BaseLineColor, so its base line matches the
        /// drawn comparison base curve.
        /// </summary>
        private static readonly Color ComparisonBaseCurveColor = Color.Gold;

        private SimpleProfileLineController profileLineController;
        private ChartControlSet chart;
        private SimpleProfileHeightCommandSet heightCommandSet;
        private SimpleProfileStepHighCommandSet stepHighCommandSet;
        private SimpleProfileAngleCommandSet angleCommandSet;
        private SimpleProfileRoughnessCommandSet roughnessCommandSet;
        private SimpleProfileComparisonCommandSet comparisonCommandSet;
        private SimpleProfileCircleCommandSet circleCommandSet;
        private SimpleProfileChartMouseOperation operation;
        /// <summary>
        /// Shared with every measure except roughness and with the mouse operation; Uninitialize
        /// clears its ActiveBuilder so no half-built figure survives.
        /// </summary>
        private SimpleProfileFigureBuilder bulder;
        private SimpleProfileDrawingFigureCollection drawingFigures;
        /// <summary>
        /// Rebuilt on each SelectedResult assignment and shared with the measures and the mouse
        /// operation; its Added and Removed events refresh the selectable figures.
        /// </summary>
        private SimpleProfileFigureEditorCollection editors;
        private SimpleProfileFigureSelectionDirector selector;
        private SimpleProfileSelectionCanceller selectionCanceller;
        private ISimpleProfileResultLabelFinder labels;
        private SimpleProfileState simpleProfileState;
        /// <summary>
        /// Guards the setters and AddResult/RemoveResult so they only redraw and only create a
        /// measure after Initialize; before that only state is stored.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Starts at the enum's default member; no measure exists until Initialize reads this
        /// value.
        /// </summary>
        private SimpleProfileMeasurementModeIndex mode;
        private M3DControlOperationManager operationManager;
        private SimpleProfileChartModelDrawer drawer;
        private SimpleProfileFigureEditorDispatcher editorDispatcher;
        private SimpleProfileChartDrawingData chartDrawingData;
        /// <summary>
        /// Holds results for all profile lines; GetDrawingResults picks which of them are drawn.
        /// </summary>
        private SimpleProfileResultCollection results;
        private ISimpleProfileResult selectedResult;
        /// <summary>
        /// When false, only the selected result is drawn, and only if it lies on the current
        /// profile line.
        /// </summary>
        private bool measurementFigureVisible = true;

        /// <summary>
        /// Builds parts in dependency order: the drawer needs the figure and label collections, the
        /// selector needs the drawer's Drawers, and the mouse operation needs the builder, editors,
        /// selector and canceller. No events are wired here; that waits for Initialize.
        /// </summary>
        public SimpleProfileMeasurementDirector(
            SimpleProfileHeightCommandSet heightCommandSet,
            SimpleProfileStepHighCommandSet stepHighCommandSet,
            SimpleProfileAngleCommandSet angleCommandSet,
            SimpleProfileRoughnessCommandSet roughnessCommandSet,
            SimpleProfileComparisonCommandSet comparisonCommandSet,
            SimpleProfileCircleCommandSet circleCommandSet,
            ChartControlSet chart,
            SimpleProfileChartSetting
            chartSetting,
            MeasurementResultString measurementResultString,
            MeasurementItemFilter measurementItemFilter,
            SimpleProfileChartDrawingData chartDrawingData,
            SimpleProfileLineController profileLineController,
            SimpleProfileState simpleProfileState,
            ISimpleProfileResultLabelFinder labels)
        {
            this.heightCommandSet = heightCommandSet;
            this.stepHighCommandSet = stepHighCommandSet;
            this.angleCommandSet = angleCommandSet;
            this.roughnessCommandSet = roughnessCommandSet;
            this.comparisonCommandSet = comparisonCommandSet;
            this.circleCommandSet = circleCommandSet;
            this.chart = chart;
            this.chartDrawingData = chartDrawingData;
            this.profileLineController = profileLineController;
            this.simpleProfileState = simpleProfileState;
            this.labels = labels;

            this.bulder = new SimpleProfileFigureBuilder();
            this.drawingFigures = new SimpleProfileDrawingFigureCollection();
            this.editors = new SimpleProfileFigureEditorCollection();

            this.selectionCanceller = new SimpleProfileSelectionCanceller();

            this.drawer = new SimpleProfileChartModelDrawer(this.chart, chartSetting, this.drawingFigures, this.labels, measurementResultString, measurementItemFilter, this.chartDrawingData);
            // Colors are keyed by figure type, so every curve of that type is drawn in the same
            // color.
            this.drawer.SetFigureColor<SimpleProfileRoughnessCurve>(RoughnessCurveColor);
            this.drawer.SetFigureColor<SimpleProfileWavinessCurve>(WavinessCurveColor);
            this.drawer.SetFigureColor<SimpleProfileComparisonBaseCurve>(ComparisonBaseCurveColor);

            this.selector = new SimpleProfileFigureSelectionDirector(this.chart, this.drawer.Drawers);

            this.operation = new SimpleProfileChartMouseOperation(this.chart, this.bulder, this.editors, this.selector, this.selectionCanceller);

            // Bound to the chart control, but the mouse operation is only attached in Initialize.
            this.operationManager = new M3DControlOperationManager(this.chart.Chart);

            this.editorDispatcher = new SimpleProfileFigureEditorDispatcher();

            this.results = new SimpleProfileResultCollection();
        }

        /// <summary>
        /// Re-raised from the current measure with EventArgs.Empty and this director as sender.
        /// </summary>
        public event EventHandler Measuring;

        public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        /// <summary>
        /// Carries the owning result of a clicked figure, or null when the selection canceller
        /// fires; the director does not change SelectedResult itself.
        /// </summary>
        public event EventHandler<MD3EventArgs<ISimpleProfileResult>> MeasurementFigureSelected;

        public SimpleProfileMeasurementModeIndex MeasurementMode
        {
            get { return this.mode; }
            // Assigning the current mode does nothing. Otherwise the old measure is torn down and
            // unhooked, and a new one is built at once only if initialized; if not, Initialize
            // builds it from the stored mode.
            set
            {
                if (this.mode != value)
                {
                    if (this.CurrentMeasure != null)
                    {
                        this.CurrentMeasure.Uninitialize();

                        this.CurrentMeasure.Measured -= this.CurrentMeasure_Measured;
                        this.CurrentMeasure.Measuring -= this.CurrentMeasure_Measuring;

                        this.CurrentMeasure = null;
                    }

                    this.mode = value;

                    if (this.initialized)
                    {
                        this.InitializeCurrentMeasure();

                        this.chart.Chart.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Write-only; the mouse operation and the drawer get the same unit so that mouse input and
        /// drawn values agree.
        /// </summary>
        public CalibrationUnit XUnit
        {
            set
            {
                this.operation.XUnit = value;
                this.drawer.XUnit = value;
            }
        }

        public CalibrationUnit YUnit
        {
            set
            {
                this.operation.YUnit = value;
                this.drawer.YUnit = value;
            }
        }

        /// <summary>
        /// The getter is private, so outside code can only set the selection.
        /// </summary>
        public ISimpleProfileResult SelectedResult
        {
            private get { return this.selectedResult; }
            set
            {
                this.selectedResult = value;

                this.drawer.SelectedResult = value;

                // With figures hidden, GetDrawingResults depends on the selection, so drawing and
                // selection figures must be rebuilt here.
                if (!this.MeasurementFigureVisible)
                {
                    this.UpdateDrawingFigures();
                    this.UpdateSelectionFigures();
                }

                // Before Initialize there is no measure to reset. Reset drops any in-progress
                // figure before editors for the new selection are built.
                this.CurrentMeasure?.Reset();

                this.editors.Clear();
                if (value != null)
                {
                    // Every tool figure of the result is offered to the dispatcher; a null editor
                    // means that figure type has no editor and it is skipped.
                    foreach (ISimpleProfileFigure figure in value.Tool)
                    {
                        ISimpleProfileFigureEditor editor = this.editorDispatcher.Dispatch(this, this.drawingFigures, figure);
                        if (editor != null)
                        {
                            editor.Figure = figure;

                            this.editors.Add(editor);
                        }
                    }

                    // The result's labels are dispatched the same way, so they get editors
                    // alongside the tool figures.
                    foreach (SimpleProfileResultLabel figure in this.labels.Find(value))
                    {
                        ISimpleProfileFigureEditor editor = this.editorDispatcher.Dispatch(this, this.drawingFigures, figure);
                        if (editor != null)
                        {
                            editor.Figure = figure;

                            this.editors.Add(editor);
                        }
                    }
                }

                // The roughness measure keeps its own selection; this keeps it in step when the
                // selection changes while that mode is active.
                if (this.CurrentMeasure is SimpleProfileRoughnessMeasure)
                {
                    ((SimpleProfileRoughnessMeasure)this.CurrentMeasure).SelectedResult = value;
                }
                
                // The canceller only acts while a result is selected.
                this.selectionCanceller.Enabled = this.selectedResult != null;

                this.chart.Chart.Invalidate();
            }
        }

        public bool MeasurementFigureVisible
        {
            get { return this.measurementFigureVisible; }
            // Before Initialize only the flag is stored; Initialize draws with whatever value it
            // holds then.
            set
            {
                if(value != this.measurementFigureVisible)
                {
                    this.measurementFigureVisible = value;

                    if (this.initialized)
                    {
                        this.UpdateDrawingFigures();
                        this.UpdateSelectionFigures(); 
                    }
                }
            }
        }

        public IReadOnlySimpleProfileDrawingFigureCollection DrawingFigures
        {
            get { return this.drawingFigures; }
        }

        /// <summary>
        /// Null before Initialize and after Uninitialize; one instance at a time, replaced on each
        /// mode change.
        /// </summary>
        private ISimpleProfileMeasure CurrentMeasure { get; set; }

        /// <summary>
        /// Must be paired with Uninitialize, because each call adds its handlers with += again. A
        /// SelectedResult set earlier is applied here to the drawer, the selection figures and the
        /// canceller.
        /// </summary>
        public void Initialize()
        {
            this.operationManager.SetOperation(this.operation);

            this.drawer.Initialize();
            this.UpdateDrawingFigures();

            // UpdateDrawingFigures sets this only when chart data is present, so it is applied
            // here for the empty case as well.
            this.drawer.SelectedResult = this.SelectedResult;
            this.UpdateSelectionFigures();

            this.selector.FigureSelected += this.Selector_FigureSelected;

            this.editors.Added += this.Editors_Added;
            this.editors.Removed += this.Editors_Removed;

            this.selectionCanceller.Enabled = this.SelectedResult != null;
            this.selectionCanceller.Execute += this.SelectionCanceller_Execute;

            // The curve drawers are synced to the toggle commands' current Checked state before
            // the toggle handlers are attached.
            this.drawer.SetFigureDrawerEnabled<SimpleProfileWavinessCurve>(this.roughnessCommandSet.ShowWavinessCurveCommand.Checked);
            this.drawer.SetFigureDrawerEnabled<SimpleProfileRoughnessCurve>(this.roughnessCommandSet.ShowRoughnessCurveCommand.Checked);
            this.roughnessCommandSet.ShowRoughnessCurveCommand.Execute += this.ShowRoughnessCurveCommand_Execute;
            this.roughnessCommandSet.ShowWavinessCurveCommand.Execute += this.ShowWavinessCurveCommand_Execute;

            this.heightCommandSet.WithoutSectionData.Execute += this.HeightWithoutSectionData_Execute;

            this.chartDrawingData.ProfileLineChanged += this.ChartDrawingData_ProfileLineChanged;

            // Created last, after the profile-line handler is attached, so the measure starts with
            // the current line.
            this.InitializeCurrentMeasure();

            this.initialized = true;
        }

        /// <summary>
        /// Results and the stored selection are kept, so a later Initialize draws them again.
        /// </summary>
        public void Uninitialize()
        {
            this.operationManager.SetOperation(null);

            this.drawer.Uninitialize();
            this.drawer.SetResults(null);

            this.editors.Clear();
            this.bulder.ActiveBuilder = null;

            this.chartDrawingData.ProfileLineChanged -= this.ChartDrawingData_ProfileLineChanged;

            this.selector.FigureSelected -= this.Selector_FigureSelected;

            this.editors.Added -= this.Editors_Added;
            this.editors.Removed -= this.Editors_Removed;

            this.selectionCanceller.Execute -= this.SelectionCanceller_Execute;

            this.roughnessCommandSet.ShowRoughnessCurveCommand.Execute -= this.ShowRoughnessCurveCommand_Execute;
            this.roughnessCommandSet.ShowWavinessCurveCommand.Execute -= this.ShowWavinessCurveCommand_Execute;

            this.heightCommandSet.WithoutSectionData.Execute -= this.HeightWithoutSectionData_Execute;

            if (this.CurrentMeasure != null)
            {
                this.CurrentMeasure.Uninitialize();

                this.CurrentMeasure.Measured -= this.CurrentMeasure_Measured;
                this.CurrentMeasure.Measuring -= this.CurrentMeasure_Measuring;

                this.CurrentMeasure = null;
            }

            this.initialized = false;
        }

        /// <summary>
        /// Results are kept even before Initialize; the redraw waits for Initialize.
        /// </summary>
        public void AddResult(ISimpleProfileResult result)
        {
            this.results.Add(result);
            if (this.initialized)
            {
                this.UpdateDrawingFigures();
                this.UpdateSelectionFigures();
            }
        }

        public void RemoveResult(ISimpleProfileResult result)
        {
            this.results.Remove(result);
            if (this.initialized)
            {
                this.UpdateDrawingFigures();
                this.UpdateSelectionFigures();
            }
        }

        private void CurrentMeasure_Measuring(object sender, EventArgs e)
        {
            this.Measuring?.Invoke(this, EventArgs.Empty);
        }

        private void CurrentMeasure_Measured(object sender, SimpleProfileMeasuredEventArgs e)
        {
            this.Measured?.Invoke(this, e);
        }

        /// <summary>
        /// A label carries its result directly. Any other figure is matched by searching every
        /// result's Figures and taking the first hit; a figure owned by no result yields null,
        /// which listeners receive as if the selection were cancelled.
        /// </summary>
        private void Selector_FigureSelected(object sender, MD3EventArgs<ISimpleProfileFigure> e)
        {
            ISimpleProfileFigure figure = e.Data;

            ISimpleProfileResult result = figure is SimpleProfileResultLabel ? ((SimpleProfileResultLabel)figure).Result :
                                          this.results.Where((r) => r.Figures.Contains(figure))
                                                      .FirstOrDefault();

            this.MeasurementFigureSelected?.Invoke(this, new MD3EventArgs<ISimpleProfileResult>(result));
        }

        private void Editors_Added(object sender, MD3EventArgs<ISimpleProfileFigureEditor> e)
        {
            this.UpdateSelectionFigures();

            // Only editors dispatched with this director as owner get the flag. WithinSectionData
            // is the inverse of the command's Checked state, so Checked true gives false.
            if (e.Data is SimpleProfileFreeHeightHorizontalLineEditor editor && editor.Owner == this)
            {
                editor.WithinSectionData = !this.heightCommandSet.WithoutSectionData.Checked;
            }
        }

        private void Editors_Removed(object sender, MD3EventArgs<ISimpleProfileFigureEditor> e)
        {
            this.UpdateSelectionFigures();
        }

        private void SelectionCanceller_Execute(object sender, EventArgs e)
        {
            this.MeasurementFigureSelected?.Invoke(this, new MD3EventArgs<ISimpleProfileResult>(null));
        }

        /// <summary>
        /// Applies the toggle to editors that already exist; editors added later take it in
        /// Editors_Added.
        /// </summary>
        private void HeightWithoutSectionData_Execute(object sender, EventArgs e)
        {
            foreach (ISimpleProfileFigureEditor editor in this.editors)
            {
                if (editor is SimpleProfileFreeHeightHorizontalLineEditor freeHeightEditor && freeHeightEditor.Owner == this)
                {
                    freeHeightEditor.WithinSectionData = !this.heightCommandSet.WithoutSectionData.Checked;
                }
            }
        }

        private void ShowWavinessCurveCommand_Execute(object sender, EventArgs e)
        {
            this.drawer.SetFigureDrawerEnabled<SimpleProfileWavinessCurve>(this.roughnessCommandSet.ShowWavinessCurveCommand.Checked);
            this.chart.Chart.Invalidate();
        }

        private void ShowRoughnessCurveCommand_Execute(object sender, EventArgs e)
        {
            this.drawer.SetFigureDrawerEnabled<SimpleProfileRoughnessCurve>(this.roughnessCommandSet.ShowRoughnessCurveCommand.Checked);
            this.chart.Chart.Invalidate();
        }

        /// <summary>
        /// With empty chart data both results and figures are cleared; otherwise only results are
        /// replaced and the selection is reapplied. Both paths repaint.
        /// </summary>
        private void UpdateDrawingFigures()
        {
            if (this.chartDrawingData.IsEmpty)
            {
                this.drawer.SetResults(null);
                this.drawer.SetFigures(null);
            }
            else
            {
                IEnumerable<ISimpleProfileResult> results = this.GetDrawingResults();

                this.drawer.SetResults(results.ToArray());
                this.drawer.SelectedResult = this.SelectedResult;
            }

            this.chart.Chart.Invalidate();
        }

        /// <summary>
        /// Selectable figures are the measurement figures and labels of every drawn result, minus
        /// the selected result's Figures. For example, if A has f1 and label LA and the selected B
        /// has f2 in its Figures, the selector gets f1 and LA plus B's labels, but not f2.
        /// </summary>
        private void UpdateSelectionFigures()
        {
            if (this.chartDrawingData.IsEmpty)
            {
                this.selector.Figures = null;
                return;
            }

            IEnumerable<ISimpleProfileResult> results = this.GetDrawingResults();

            List<ISimpleProfileFigure> figures = new List<ISimpleProfileFigure>();
            foreach (ISimpleProfileResult result in results)
            {
                figures.AddRange(result.MeasurementFigures);

                IEnumerable<SimpleProfileResultLabel> labels = this.labels.Find(result);
                figures.AddRange(labels);
            }

            if (this.SelectedResult != null)
            {
                foreach (ISimpleProfileFigure figure in this.SelectedResult.Figures)
                {
                    // List.Remove drops only the first occurrence and ignores figures not in the
                    // list.
                    figures.Remove(figure);
                }
            }

            this.selector.Figures = figures;
        }

        /// <summary>
        /// With figures hidden, this yields at most the selected result, and only when it lies on
        /// the current profile line; with no selection nothing is added.
        /// Otherwise results on other lines come first and results on the current line last, so the
        /// current line's figures are drawn on top.
        /// </summary>
        private IEnumerable<ISimpleProfileResult> GetDrawingResults()
        {
            List<ISimpleProfileResult> drawingResults = new List<ISimpleProfileResult>();

            SimpleProfileLine profileLine = this.chartDrawingData.CurrentProfileLine?.Line;

            if (this.MeasurementFigureVisible == false)
            {
                if (this.SelectedResult != null && this.SelectedResult.ProfileLine == profileLine)
                {
                    drawingResults.Add(this.SelectedResult);
                }
            }
            else
            {
                // Example: with lines P1 and P2 and P2 current, r1 on P1 and r2 on P2 give [r1,
                // r2], so r2 is drawn last.
                foreach (SimpleProfileChartDrawingLine l in this.chartDrawingData.ProfileLines.Where((l) => l != this.chartDrawingData.CurrentProfileLine))
                {
                    drawingResults.AddRange(this.results.GetByProfileLine(l.Line));
                }

                ISimpleProfileResult[] simpleProfileResults = this.results.GetByProfileLine(profileLine);
                drawingResults.AddRange(simpleProfileResults);
            }

            return drawingResults;
        }

        /// <summary>
        /// Each mode gets its own measure class; an unlisted mode throws NotSupportedException and
        /// leaves CurrentMeasure null.
        /// </summary>
        private void InitializeCurrentMeasure()
        {
            switch (this.mode)
            {
                case SimpleProfileMeasurementModeIndex.Height:
                case SimpleProfileMeasurementModeIndex.HeightMaxMin:
                    // Height and HeightMaxMin share one measure class and differ only in Method.
                    this.CurrentMeasure = new SimpleProfileHeightMeasure(this.heightCommandSet, this.chart, this.drawingFigures, this.bulder, this.editors)
                    {
                        Method = this.mode == SimpleProfileMeasurementModeIndex.HeightMaxMin ? SimpleProfileHeightMeasure.MeasurementMethod.MaxMin : SimpleProfileHeightMeasure.MeasurementMethod.Free
                    };
                    break;
                case SimpleProfileMeasurementModeIndex.StepHigh:
                    this.CurrentMeasure = new SimpleProfileStepHighMeasure(this.stepHighCommandSet, this.chart, this.drawingFigures, this.bulder, this.editors);
                    break;
                case SimpleProfileMeasurementModeIndex.Width:
                    this.CurrentMeasure = new SimpleProfileWidthMeasure(this.chart, this.drawingFigures, this.bulder, this.editors);
                    break;
                case SimpleProfileMeasurementModeIndex.Angle:
                    this.CurrentMeasure = new SimpleProfileAngleMeasure(this.angleCommandSet, this.chart, this.drawingFigures, this.bulder, this.editors);
                    break;
                case SimpleProfileMeasurementModeIndex.Roughness:
                    // Roughness works from the stored results and the profile line controller,
                    // without the figure builder or editors.
                    this.CurrentMeasure = new SimpleProfileRoughnessMeasure(this.roughnessCommandSet, this.chart, this.results, this.profileLineController);
                    break;
                case SimpleProfileMeasurementModeIndex.Comparison:
                    // Comparison also needs the chart data and the comparison state kept in
                    // simpleProfileState.
                    this.CurrentMeasure = new SimpleProfileComparisonMeasure(this.comparisonCommandSet, this.chart, this.drawingFigures, this.bulder, this.editors, this.results, this.profileLineController, this.chartDrawingData, this.simpleProfileState.Comparison)
                    {
                        BaseLineColor = ComparisonBaseCurveColor
                    };
                    break;
                case SimpleProfileMeasurementModeIndex.Circle:
                    this.CurrentMeasure = new SimpleProfileCircleMeasure(this.circleCommandSet, chart, this.drawingFigures, this.bulder, this.editors);
                    break;
                default:
                    throw new NotSupportedException();
            }

            this.CurrentMeasure.ProfileLine = this.chartDrawingData.CurrentProfileLine?.Line;

            // Handlers are attached before Initialize so that events raised during initialization
            // are forwarded.
            this.CurrentMeasure.Measured += this.CurrentMeasure_Measured;
            this.CurrentMeasure.Measuring += this.CurrentMeasure_Measuring;

            this.CurrentMeasure.Initialize();

            // Set after Initialize, so a selection made before the mode change carries over.
            if (this.CurrentMeasure is SimpleProfileRoughnessMeasure roughnessMeasure)
            {
                roughnessMeasure.SelectedResult = this.SelectedResult;
            }
        }

        /// <summary>
        /// Assumes a measure exists; Initialize creates one right after attaching this handler, and
        /// Uninitialize detaches the handler before releasing the measure.
        /// </summary>
        private void ChartDrawingData_ProfileLineChanged(object sender, EventArgs e)
        {
            this.CurrentMeasure.ProfileLine = this.chartDrawingData.CurrentProfileLine?.Line;

            this.UpdateDrawingFigures();
            this.UpdateSelectionFigures();
        }
    }
}
