using System;
using System.Windows.Forms;
using System.Drawing;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Comparison;
using MiraTo.M3DUI.SimpleProfile;
using MiraTo.M3DApp.SimpleProfile.ProfileLine;
using MiraTo.M3DApp.SimpleProfile.ProfileChart;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Comparison {
    // Comparison with base curve handler class
    internal class SimpleProfileComparisonMeasure : ISimpleProfileMeasure {
        // Base color of base curve
        public System.Drawing.Color BaseLineColor { get; set; } = Color.Red;

        public event System.EventHandler Measuring;

        public event System.EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        public SimpleProfileComparisonMeasure(SimpleProfileComparisonCommandSet commands, ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures,
                                              SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors, SimpleProfileResultCollection results,
                                              SimpleProfileLineController profileLineController, SimpleProfileChartDrawingData chartDrawingData, SimpleProfileComparisonState measurementState) {
            // Every collaborator is injected and kept for the whole lifetime of the measure; none
            // of them is created here.
            Commands = commands;
            Chart = chart;
            Builder = builder;
            DrawingFigures = drawingFigures;
            Editors = editors;
            Results = results;
            ProfileLineController = profileLineController;
            this.chartDrawingData = chartDrawingData;
            MeasurmentState = measurementState;
        }

        private SimpleProfileLine profileLine;
        public SimpleProfileLine ProfileLine {
            get {
                return this.profileLine;
            }

            set {
                // The register command needs a profile line to copy, so its enabled state follows
                // this setter.
                this.profileLine = value;
                // State control of base curve registration command
                this.Commands.RegisterBaseCurve.Enabled = this.ProfileLine != null;
            }
        }

        private SimpleProfileChartDrawingData chartDrawingData;

        // Current measurement status
        public SimpleProfileComparisonState MeasurmentState { get; }

        private SimpleProfileComparisonCommandSet Commands { get; }

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        private SimpleProfileFigureBuilder Builder { get; }

        private SimpleProfileFigureEditorCollection Editors { get; }

        private SimpleProfileResultCollection Results { get; }

        private ChartControlSet Chart { get; }

        private SimpleProfileLineController ProfileLineController { get; }
       
        public void Initialize() {
            // Perform measurement processing if a profile line is set and no measurement result has been output for it yet
            // (If necessary tobe updated by something, update processing is called with ProfileLine_Updating event)
            if(this.ProfileLine != null && !HasMeasurementResult(this.ProfileLine)) {
                this.Measure();
            }

            // State control of base curve registration command
            this.Commands.RegisterBaseCurve.Enabled = this.ProfileLine != null;
            // Every subscription made here is removed in Uninitialize, so the two methods must be
            // called as a pair.
            this.Commands.RegisterBaseCurve.Execute += this.RegisterBaseCurve_Execute;

            ProfileLineController.AfterLineCreatingStart += this.ProfileLineController_AfterLineCreatingStart;
            ProfileLineController.AfterLineCreatingEnd += this.ProfileLineController_AfterLineCreatingEnd;
            ProfileLineController.AfterLineSelecting += this.ProfileLineController_AfterLineSelecting;
            ProfileLineController.AfterLineEditingEnd += this.ProfileLineController_AfterLineEditingEnd;
            ProfileLineController.AfterLineOperatingCancel += this.ProfileLineController_AfterLineOperatingCancel;
        }

        public void Uninitialize() {
            this.Commands.RegisterBaseCurve.Execute -= this.RegisterBaseCurve_Execute;

            ProfileLineController.AfterLineCreatingStart -= this.ProfileLineController_AfterLineCreatingStart;
            ProfileLineController.AfterLineCreatingEnd -= this.ProfileLineController_AfterLineCreatingEnd;
            ProfileLineController.AfterLineSelecting -= this.ProfileLineController_AfterLineSelecting;
            ProfileLineController.AfterLineEditingEnd -= this.ProfileLineController_AfterLineEditingEnd;
            ProfileLineController.AfterLineOperatingCancel -= this.ProfileLineController_AfterLineOperatingCancel;

            // The base curve is dropped from the drawing on uninitialize, but it stays in the
            // state object and can still be used after re-initializing.
            this.Reset();
        }

        public void Reset() {
            // If the base curve has already been registered, the base curve is deleted
            if(this.MeasurmentState.BaseCurve != null) {
                // Only the drawn figure is removed; BaseCurve stays set, so later measurements
                // keep comparing against it.
                this.DrawingFigures.RemoveFigure(this.MeasurmentState.BaseCurve);
            }
        }

        // Determine if a measurement result exists from the specified profile line
        private bool HasMeasurementResult(SimpleProfileLine line) {
            var measurements = this.Results.GetByProfileLine<SimpleProfileComparisonResult>(line);
            return measurements.Length > 0;
        }

        // Handler of profile line that is starting to be drawn
        private void ProfileLineController_AfterLineCreatingStart(object sender, System.EventArgs e) {
            // Creating a line with no current profile line leaves nothing to compare, so the
            // handler does nothing.
            if(this.ProfileLine == null) {
                return;
            }

            // If the base curve has already been registered, temporarily draw to prevent it from disappearing when redrawing is done while profile line is drawing
            if(this.MeasurmentState.BaseCurve != null) {
                // Added as a figure that is not kept (false), so the Reset that follows measuring
                // removes it again.
                this.DrawingFigures.AddFigure(false, this.MeasurmentState.BaseCurve);
            }
        }

        // Handler of profile line that is completed to draw 
        private void ProfileLineController_AfterLineCreatingEnd(object sender, System.EventArgs e) {
            if(this.ProfileLine == null) {
                return;
            }

            // If the base curve has already been registered, execute measurement processing
            if(this.MeasurmentState.BaseCurve != null) {
                // Measure runs before Reset so the base curve can be cloned into the result before
                // its temporary drawing is removed.
                this.Measure();
                this.Reset();
            }
            else {
                // With no base curve, Measure first registers the new profile line itself as the
                // base curve.
                this.Measure();
            }
        }

        // Handler when profile line navigates (when ProfileLine_Updating event is completed)
        private void ProfileLineController_AfterLineEditingEnd(object sender, System.EventArgs e) {
            // The case of updating processing due to navigation
            if(this.ProfileLine != null && !HasMeasurementResult(this.ProfileLine)) {
                this.Measure();
            }
        }

        // Handler when profile line is selected (when SelectedProfileLine_Changed event is completed)
        private void ProfileLineController_AfterLineSelecting(object sender, System.EventArgs e) {
            // The case of updating processing due to profile line selection change
            if(this.ProfileLine != null && !HasMeasurementResult(this.ProfileLine)) {
                this.Measure();
            }
        }

        // Handler for interruption of measurement processing (when ProfileLine_Updating or SelectedProfileLine_Changed events are canceled)
        // (Do not perform the measurement processing that the interrupted event is trying to perform)
        private void ProfileLineController_AfterLineOperatingCancel(object sender, System.EventArgs e) {
            // Removes the base curve drawing added at line-creation start, because the cancelled
            // operation will not reach its own Reset.
            this.Reset();
        }

        // Execute measure processing
        private void Measure() {
            // If the base curve has not been registered, regist it.
            if(this.MeasurmentState.BaseCurve == null) {
                // The first measurement registers the current profile; that profile is then
                // compared against itself until another base curve is registered.
                this.RegisterBaseCurve();
            }

            this.Measuring?.Invoke(this, System.EventArgs.Empty);

            // Create a measurement result class
            var baseCurve = (SimpleProfileComparisonBaseCurve)this.MeasurmentState.BaseCurve.Clone();
            var measure = new SimpleProfileComparisonResult(this.ProfileLine, baseCurve);

            // Update measurement auxiliary line coordinates
            var widthSegment = measure.MeasurementWidthSegment;
            var heightSegment = measure.MeasurementHeightSegment;

            var measurementVerticalLine1 = measure.VerticalLine1;
            var measurementVerticalLine2 = measure.VerticalLine2;
            var measurementHorizontalLine1 = measure.HorizontalLine1;
            var measurementHorizontalLine2 = measure.HorizontalLine2;

            // Places the width dimension line two thirds of the way from HorizontalLine2 to
            // HorizontalLine1; for example, Y values 9 and 3 give 3 + 6*2/3 = 7.
            widthSegment.Y = (measurementHorizontalLine1.Y - measurementHorizontalLine2.Y) * 2 / 3 + measurementHorizontalLine2.Y;
            widthSegment.X1 = measurementVerticalLine1.X;
            widthSegment.X2 = measurementVerticalLine2.X;

            // Places the height dimension line two thirds of the way from VerticalLine1 to
            // VerticalLine2; for example, X values 0 and 6 give 4.
            heightSegment.X = (measurementVerticalLine2.X - measurementVerticalLine1.X) * 2 / 3 + measurementVerticalLine1.X;
            heightSegment.Y1 = measurementHorizontalLine1.Y;
            heightSegment.Y2 = measurementHorizontalLine2.Y;

            var displayChartBounds = Chart.DisplayChartBounds;

            // Create a balloon to display measurement results
            var widthBalloon = new SimpleProfileResultLabel(measure, measure.Width, ContentAlignment.TopCenter);
            var heightBalloon = new SimpleProfileResultLabel(measure, measure.Height, ContentAlignment.MiddleRight);
            // The area balloon is fixed at the bottom-right corner of the visible chart instead of
            // following a figure.
            var areaBalloon = new SimpleProfileResultLabel(measure, new MeasurementItem[] { measure.LowerArea, measure.UpperArea }, ContentAlignment.TopLeft, new Point(displayChartBounds.Right, displayChartBounds.Bottom));

            // Notify that measurement is complete
            this.Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(measure, new SimpleProfileResultLabel[] { widthBalloon, heightBalloon, areaBalloon }));
        }

        // Event handler when the base curve registration button is pressed
        private void RegisterBaseCurve_Execute(object sender, EventArgs e) {
            this.RegisterBaseCurve();
        }

        // Register the current profile line as the base curve
        private void RegisterBaseCurve() {
            // Copies the X and Y arrays, so later edits to the profile line do not move the base
            // curve.
            var curve = new SimpleProfileComparisonBaseCurve();
            curve.SetSectionData(ProfileLine.SectionDataNm);
            curve.SetValues(ProfileLine.SectionDataNm.XArray, ProfileLine.SectionDataNm.YArray);
            this.MeasurmentState.BaseCurve = curve;

            // Keep a copy of the profile line on which the base curve was registered
            ProfileLineController.CreateCopyProfileLine();
        }
    }
}
