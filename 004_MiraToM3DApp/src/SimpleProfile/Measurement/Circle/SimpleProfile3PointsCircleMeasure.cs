/*
 * Drives a three-click workflow that measures a circle through three profile points picked on a
 * chart. Initialize activates a snapping-point builder for the first point. Each builder's Built
 * handler disposes that builder, keeps the picked point on the chart as an editor and activates
 * the next builder, so one builder at a time is active while editor1 and editor2 hold the earlier
 * picks. While the third point is being placed a guide circle is previewed. Once it is placed, the
 * circle, a radius segment and a result are built, all state is torn down, Measured is raised and
 * the workflow starts again from the first point.
 */
using System;
using System.Drawing;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;
using MiraTo.D2Model;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureEditor;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Circle {
	internal class SimpleProfile3PointsCircleMeasure : ISimpleProfileCircleMeasure {
		#region Variables

		/// <summary>
		/// True between Initialize and Uninitialize; the ProfileLine setter reads it to decide
		/// whether the builders must be rebuilt.
		/// </summary>
		private bool initiailized;

		/// <summary>
		/// One builder per point to pick. Each is created by the previous step's Built handler and
		/// cleared by its own DisposeBuilder method, so at most one of the three is non-null.
		/// </summary>
		private SimpleProfileSnappingPointBuilder builder1;
		private SimpleProfileSnappingPointBuilder builder2;
		private SimpleProfileSnappingPointBuilder builder3;

		/// <summary>
		/// Keep the first and second picks visible and editable; their Figure points are what later
		/// picks are compared with and what the circle is built from.
		/// </summary>
		private SimpleProfileSnappingPointEditor editor1;
		private SimpleProfileSnappingPointEditor editor2;

		private SimpleProfileLine profileLine;
		/// <summary>
		/// Preview circle shown while the third point is being placed; it is removed by
		/// Uninitialize or when the building point becomes null.
		/// </summary>
		private SimpleProfileCircle3Points guideFigure;

		#endregion

		public SimpleProfile3PointsCircleMeasure(ChartControlSet chart, SimpleProfileDrawingFigureCollection drawingFigures,
			SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors) {
			Chart = chart;
			Builder = builder;
			DrawingFigures = drawingFigures;
			Editors = editors;
		}

		public event EventHandler Measuring;
		public event EventHandler<MD3EventArgs<SimpleProfileCircleResult>> Measured;

		public SimpleProfileLine ProfileLine {
			get => profileLine;
			// While active, a new line restarts the workflow and discards the points picked so
			// far, so that new builders are created with the new line.
			set {
				profileLine = value;
				if (initiailized) {
					Uninitialize();
					Initialize();
				}
			}
		}

		private SimpleProfileDrawingFigureCollection DrawingFigures { get; }
		private SimpleProfileFigureBuilder Builder { get; }
		private SimpleProfileFigureEditorCollection Editors { get; }
		private ChartControlSet Chart { get; }

		/// <summary>
		/// Only the first builder is created here; the later ones are chained from the Built
		/// handlers. The two update scopes batch the chart and figure changes.
		/// </summary>
		public void Initialize() {
			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {
					builder1 = new SimpleProfileSnappingPointBuilder(DrawingFigures) {
						ProfileLine = ProfileLine
					};
					builder1.Building += PointBuilder1_2_Building;
					builder1.Built += PointBuilder1_Built;
					Builder.ActiveBuilder = builder1;
					initiailized = true;
				}
			}
		}

		/// <summary>
		/// Tears down in this order: guide figure, builders, then editors with their figures. Every
		/// step skips null members, so this works at whatever step the workflow has reached.
		/// </summary>
		public void Uninitialize() {
			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {
					if (guideFigure != null) {
						DrawingFigures.RemoveFigure(guideFigure);
						guideFigure = null;
					}

					DisposeBuilder1();
					DisposeBuilder2();
					DisposeBuilder3();

					foreach (var editor in new[] { editor1, editor2 }) {
						if (editor == null) continue;
						Editors.Remove(editor);
						DrawingFigures.RemoveFigure(editor.Figure);
					}
					editor1 = null;
					editor2 = null;

					initiailized = false;
				}
			}
		}

		/// <summary>
		/// ActiveBuilder is cleared only if it still refers to this builder, so a builder that has
		/// already replaced it stays active. Handlers are unhooked before Dispose.
		/// </summary>
		private void DisposeBuilder1() {
			if (builder1 == null) return;
			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {
					if (Builder.ActiveBuilder == builder1) {
						Builder.ActiveBuilder = null;
					}
					builder1.Building -= PointBuilder1_2_Building;
					builder1.Built -= PointBuilder1_Built;
					builder1.Dispose();
					builder1 = null;
				}
			}
		}

		private void DisposeBuilder2() {
			if (builder2 == null) return;
			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {
					if (Builder.ActiveBuilder == builder2) {
						Builder.ActiveBuilder = null;
					}
					builder2.Building -= PointBuilder1_2_Building;
					builder2.Built -= PointBuilder2_Built;
					builder2.Canceling -= Builder_Canceling;
					builder2.Dispose();
					builder2 = null;
				}
			}
		}

		private void DisposeBuilder3() {
			if (builder3 == null) return;
			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {
					if (Builder.ActiveBuilder == builder3) {
						Builder.ActiveBuilder = null;
					}
					builder3.Building -= PointBuilder3_Building;
					builder3.Built -= PointBuilder3_Built;
					builder3.Canceling -= Builder_Canceling;
					builder3.Dispose();
					builder3 = null;
				}
			}
		}

		private void PointBuilder1_2_Building(object sender, SimpleProfileFigureBuildingEventArgs e) {
			Chart.Chart.BeginRedraw();
		}

		/// <summary>
		/// Measuring is raised at the first pick. The figure is cast to SimpleProfileSnappingPoint,
		/// so the builder must produce that type.
		/// </summary>
		private void PointBuilder1_Built(object sender, SimpleProfileFigureBuiltEventArgs e) {
			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {
					Measuring?.Invoke(this, EventArgs.Empty);

					var point = (SimpleProfileSnappingPoint)e.Figure;
					DisposeBuilder1();

					var editor = new SimpleProfileSnappingPointEditor(this, DrawingFigures) {
						Figure = point
					};
					Editors.Add(editor);
					DrawingFigures.AddFigure(true, editor.Figure);

					editor1 = editor;

					builder2 = new SimpleProfileSnappingPointBuilder(DrawingFigures) {
						ProfileLine = ProfileLine
					};
					builder2.Building += PointBuilder1_2_Building;
					builder2.Built += PointBuilder2_Built;
					builder2.Canceling += Builder_Canceling;
					Builder.ActiveBuilder = builder2;

					Chart.Chart.BeginRedraw();
				}
			}
		}

		private void PointBuilder2_Built(object sender, SimpleProfileFigureBuiltEventArgs e) {
			var point = (SimpleProfileSnappingPoint)e.Figure;
			// A second pick equal to the first is ignored and builder2 stays active, because two
			// coincident points cannot fix a circle with the third.
			if (PointD.Equals(point.Point, editor1.Figure.Point)) return;

			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {

					DisposeBuilder2();

					var editor = new SimpleProfileSnappingPointEditor(this, DrawingFigures) {
						Figure = point
					};
					Editors.Add(editor);
					DrawingFigures.AddFigure(true, editor.Figure);

					editor2 = editor;


					builder3 = new SimpleProfileSnappingPointBuilder(DrawingFigures) {
						ProfileLine = ProfileLine
					};
					builder3.Building += PointBuilder3_Building;
					builder3.Built += PointBuilder3_Built;
					builder3.Canceling += Builder_Canceling;
					Builder.ActiveBuilder = builder3;

					Chart.Chart.BeginRedraw();
				}
			}
		}

		/// <summary>
		/// The guide circle is created only once, on the first non-null building point, and later
		/// moves do not recreate it. A null building point removes it, so the next non-null one
		/// creates it again.
		/// </summary>
		private void PointBuilder3_Building(object sender, SimpleProfileFigureBuildingEventArgs e) {
			var point = (ISimpleProfilePoint)e.BuildingFigure;

			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {

					if (point == null) {
						if (guideFigure != null) {
							DrawingFigures.RemoveFigure(guideFigure);
							guideFigure = null;
						}
					}
					else if (guideFigure == null) {
						guideFigure = new SimpleProfileCircle3Points(editor1.Figure, editor2.Figure, point);
						guideFigure.SetSectionData(profileLine.SectionDataNm);

						DrawingFigures.AddGuideFigure(guideFigure);
					}

					Chart.Chart.BeginRedraw();
				}
			}
		}

		private void PointBuilder3_Built(object sender, SimpleProfileFigureBuiltEventArgs e) {
			var point = (SimpleProfileSnappingPoint)e.Figure;

			// A third pick equal to either earlier point is ignored and builder3 stays active.
			if (PointD.Equals(point.Point, editor1.Figure.Point)) return;
			if (PointD.Equals(point.Point, editor2.Figure.Point)) return;

			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {

					var circle = new SimpleProfileCircle3Points(editor1.Figure, editor2.Figure, point);
					circle.SetSectionData(ProfileLine.SectionDataNm);

					// An empty circle shows an error and returns without disposing builder3, so
					// another third point can be picked.
					if (circle.Circle.IsEmpty) {
						M3DMessageBox.Show(MessageResource.CannotMeasureRadius, MessageResource.Error);
						return;
					}

					DisposeBuilder3();

					// e.Mouse carries the display and chart bounds that the decider uses to keep
					// the radius segment in view.
					var radiusSegment = SimpleProfileRadiusMeasurementPointDecider.DecideRadiusMeasurementPoint(circle, e.Mouse);

					var result = new SimpleProfile3PointCircleResult(profileLine, circle, radiusSegment);

					// Teardown runs before Measured is raised, so handlers see no leftover
					// builders or editors. Initialize afterwards readies the first point of the
					// next measurement.
					Uninitialize();
					Measured?.Invoke(this, new MD3EventArgs<SimpleProfileCircleResult>(result));
					Initialize();

					Chart.Chart.BeginRedraw();
				}
			}
		}

		/// <summary>
		/// Hooked only on builder2 and builder3; restarting discards every point picked so far.
		/// </summary>
		private void Builder_Canceling(object sender, EventArgs e) {
			using (Chart.Chart.BeginUpdate()) {
				using (DrawingFigures.BeginUpdate()) {

					Uninitialize();
					Initialize();
					Chart.Chart.BeginRedraw();
				}
			}
		}
	}
}
