/*
 * Drives a two-click circle measurement on a profile chart. The user places two vertical lines,
 * and the profile between them is fitted with an approximate circle. Initialize makes a first
 * snapping-line builder the active builder. When that builder finishes, its line moves into an
 * editor and a second builder takes over; while the second line is hovered, a section and circle
 * are drawn as guides. When the second line is built, the circle is computed, everything is torn
 * down, Measured is raised and the handler reinitializes for the next measurement. A cancel during
 * the second step resets to the first.
 */
using System;
using System.Collections.Generic;
using MiraTo.D2Model;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Circle {
    // 2 point circle measurement handler class
    internal class SimpleProfile2PointsCircleMeasure : ISimpleProfileCircleMeasure {
        /// <summary>
        /// Raised when the first line has been built, before the second builder is created.
        /// </summary>
        public event System.EventHandler Measuring;

        /// <summary>
        /// Raised after Uninitialize and before Initialize, so subscribers receive the result while
        /// no builders, editor or guide figures of this measurement remain.
        /// </summary>
        public event System.EventHandler<MD3EventArgs<SimpleProfileCircleResult>> Measured;

        // Initialized or not?
        private bool initiailized;

        // Builder that creates edit line 1
        private SimpleProfileSnappingVerticalLineBuilder builder1;

        // Builder that creates edit line 2
        private SimpleProfileSnappingVerticalLineBuilder builder2;

        // Edit line 1 editor
        private SimpleProfileVerticalLineEditor editor1;

        /// <summary>
        /// Each builder copies this value when it is created, so a changed line only reaches new
        /// builders.
        /// </summary>
        private SimpleProfileLine profileLine;
        public SimpleProfileLine ProfileLine {
            get {
                return this.profileLine;
            }

            // While initialized, assigning a line restarts the measurement: any first line already
            // placed is discarded and a fresh first builder is created with the new line.
            set {
                this.profileLine = value;
                if(this.initiailized) {
                    this.Uninitialize();
                    this.Initialize();
                }
            }
        }

        // Figure to be drawn as an auxiliary line when creating a measurement line
        private MiraTo.D3Measurement.SimpleProfile.Figure.ISimpleProfileFigure[] guideFigures;

        /// <summary>
        /// Only stores the shared collaborators; nothing is active until Initialize is called.
        /// </summary>
        public SimpleProfile2PointsCircleMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures, SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors) {
            Chart = chart;
            Builder = builder;
            DrawingFigures = drawingFigures;
            Editors = editors;
        }

        private SimpleProfileDrawingFigureCollection DrawingFigures { get; }

        private SimpleProfileFigureBuilder Builder { get; }

        private SimpleProfileFigureEditorCollection Editors { get; }

        private ChartControlSet Chart { get; }

        /// <summary>
        /// Sets up only the first step; ProfileLine should already be set because the new builder
        /// copies it.
        /// </summary>
        public void Initialize() {
            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    // Create a builder to use when creating edit line 1
                    this.builder1 = new SimpleProfileSnappingVerticalLineBuilder(
                                     this.DrawingFigures) {
                            ProfileLine = this.ProfileLine
                    };
                    this.builder1.Building += this.PointBuilder1_Building;
                    this.builder1.Built += this.PointBuilder1_Built;
                    // Routing input to builder1 through the shared builder is what lets the first
                    // click be captured.
                    this.Builder.ActiveBuilder = this.builder1;

                    this.initiailized = true;
                }
            }
        }

        /// <summary>
        /// Every part is null-checked, so this tears down whichever step is in progress, including
        /// before any line is placed.
        /// </summary>
        public void Uninitialize() {
            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    // During the creation of the measurement line, delete the guide drawing and finish the editor
                    if (this.guideFigures != null) {
                        this.DrawingFigures.RemoveFigure(this.guideFigures);
                        this.guideFigures = null;
                    }
                    // Disposing both builders covers both steps; whichever one is missing is
                    // skipped inside its dispose method.
                    this.DisposeBuilder1();
                    this.DisposeBuilder2();
                    if (this.editor1 != null) {
                        this.Editors.Remove(this.editor1);
                        // The editor's figure was added to DrawingFigures separately, so it has to
                        // be removed separately as well.
                        this.DrawingFigures.RemoveFigure(this.editor1.Figure);
                        this.editor1 = null;
                    }

                    this.initiailized = false;
                }
            }
        }

        /// <summary>
        /// Does nothing if the builder is already gone. ActiveBuilder is cleared only while it
        /// still points at builder1, so a builder installed by someone else is left alone; handlers
        /// are detached before Dispose.
        /// </summary>
        private void DisposeBuilder1() {
            if (this.builder1 == null) {
                return;
            }

            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    if (this.Builder.ActiveBuilder == this.builder1) {
                        this.Builder.ActiveBuilder = null;
                    }

                    this.builder1.Building -= this.PointBuilder1_Building;
                    this.builder1.Built -= this.PointBuilder1_Built;

                    this.builder1.Dispose();
                    this.builder1 = null;
                }
            }
        }

        /// <summary>
        /// Same teardown as builder1, plus detaching the Canceling handler that only builder2 has.
        /// </summary>
        private void DisposeBuilder2() {
            if (this.builder2 == null) {
                return;
            }

            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    if(this.Builder.ActiveBuilder == this.builder2) {
                        this.Builder.ActiveBuilder = null;
                    }

                    this.builder2.Building -= this.PointBuilder2_Building;
                    this.builder2.Built -= this.PointBuilder2_Built;
                    this.builder2.Canceling -= Builder_Canceling;

                    this.builder2.Dispose();
                    this.builder2 = null;
                }
            }
        }

        // Event handler at the time of building of edit line generation builder 1
        private void PointBuilder1_Building(object sender, SimpleProfileFigureBuildingEventArgs e) {
            // The first builder needs no guide figures here, only a redraw to show its hover line.
            this.Chart.Chart.BeginRedraw();
        }

        // Event handler when building of edit line generation builder 1 is completed
        private void PointBuilder1_Built(object sender, SimpleProfileFigureBuiltEventArgs e) {

            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    // Since the figure was acquired when building was completed, the builder 1 for acquiring the figure is unnecessary, delete it in advance
                    this.Measuring?.Invoke(this, System.EventArgs.Empty);
                    // builder1 completes with a SimpleProfileSnappingVerticalLine, so this cast
                    // matches what it produces.
                    var line = (SimpleProfileSnappingVerticalLine)e.Figure;
                    // Dispose builder 1 here to make builder 2 easier
                    this.DisposeBuilder1();

                    // Create an editor for edit line 1
                    var editor = new SimpleProfileVerticalLineEditor(this, this.DrawingFigures);
                    // The editor owns the first line from now on; editor1 keeps it so the second
                    // step can read its X.
                    editor.Figure = line;
                    this.Editors.Add(editor);
                    this.DrawingFigures.AddFigure(true, editor.Figure);
                    this.editor1 = editor;

                    // Create builder to use when creating edit line 2
                    this.builder2 = new SimpleProfileSnappingVerticalLineBuilder(this.DrawingFigures){
                        ProfileLine = this.ProfileLine
                    };
                    // Only builder2 listens for Canceling, so a right-click cancel takes effect
                    // only in the second step and returns to the first.
                    this.builder2.Building += this.PointBuilder2_Building;
                    this.builder2.Built += this.PointBuilder2_Built;
                    this.builder2.Canceling += Builder_Canceling;

                    // Input now goes to builder2; builder1 was already disposed above.
                    this.Builder.ActiveBuilder = this.builder2;
                    // Draw graphic of edit line 1 creation confirmation 
                    this.Chart.Chart.BeginRedraw();
                }
            }
        }

        // Event handler at the time of building of edit line generation builder 2
        private void PointBuilder2_Building(object sender, SimpleProfileFigureBuildingEventArgs e) {
            // A null BuildingFigure means the builder reported no progress (pointer left, dragged
            // or a button held), so the guides are removed. Otherwise the guides are created once
            // and then kept; later moves report the same guide line object with an updated X.
            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    var figure = (ISimpleProfileVerticalLine)e.BuildingFigure;
                    if (figure == null) {
                        if (this.guideFigures != null) {
                            this.DrawingFigures.RemoveFigure(this.guideFigures);
                            this.guideFigures = null;
                        }
                    }
                    else {
                        if (this.guideFigures == null) {
                            // The guide section spans from the first line to the hovered line, and
                            // the guide circle is approximated from that section using the
                            // profile's section data.
                            var section = new SimpleProfileHorizontalSection(this.editor1.Figure, figure);
                            section.SetSectionData(this.profileLine.SectionDataNm);
                            var circle = new SimpleProfileCircleApprox(section);
                            circle.SetSectionData(this.profileLine.SectionDataNm);

                            // Stored as one array so the section and circle are always added and
                            // removed together.
                            this.guideFigures = new ISimpleProfileFigure[] { section, circle };
                            this.DrawingFigures.AddGuideFigure(this.guideFigures);
                        }
                    }

                    this.Chart.Chart.BeginRedraw();
                }
            }
        }

        // Event handler when building of edit line generation builder 2 is completed
        private void PointBuilder2_Built(object sender, SimpleProfileFigureBuiltEventArgs e) {
            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    var line2 = (SimpleProfileSnappingVerticalLine)e.Figure;

                    // If the positions of the edit lines 1 and 2 are the same, it indicates that measurement is impossible (processing is interrupted by a null reference error in radius measurement point determination logic)
                    if(line2.X == this.editor1.Figure.X) {
                        return;
                    }

                    // Calculate approximate circular region
                    var circle = new SimpleProfileCircleApprox(new SimpleProfileHorizontalSection(this.editor1.Figure, line2));
                    circle.SetSectionData(this.ProfileLine.SectionDataNm);
                    // An empty circle means no fit was possible; after the message, builder2
                    // remains active for another try.
                    if (circle.Circle.IsEmpty) {
                        M3DMessageBox.Show(MessageResource.CannotMeasureRadius, MessageResource.Error);
                        return;
                    }

                    // Disposed before Uninitialize, so the DisposeBuilder2 call inside
                    // Uninitialize has nothing left to do.
                    this.DisposeBuilder2();

                    // The mouse data from the completing click decides where the radius balloon is
                    // placed on the circle.
                    var balloonSegment = SimpleProfileRadiusMeasurementPointDecider.DecideRadiusMeasurementPoint(circle, e.Mouse);

                    // The result is built before Uninitialize clears editor1, because the circle
                    // was made from editor1's line.
                    var result = new SimpleProfileApproxCircleResult(this.profileLine, circle, balloonSegment);
                    this.Uninitialize();
                    this.Measured?.Invoke(this, new MD3EventArgs<SimpleProfileCircleResult>(result));
                    this.Initialize();

                    this.Chart.Chart.BeginRedraw();
                }
            }
        }

        // Builder's cancel event handler
        private void Builder_Canceling(object sender, System.EventArgs e) {
            // Raised by builder2's right-click cancel; restarting drops the first line and returns
            // to the first step.
            using (this.Chart.Chart.BeginUpdate()) {
                using (this.DrawingFigures.BeginUpdate()) {
                    this.Uninitialize();
                    this.Initialize();
                    // Draw to delete the graphics of edit line 1
                    this.Chart.Chart.BeginRedraw();
                }
            }
        }
    }
}
