/*
 * Lets the user place step-height areas by adding vertical lines on a profile chart. Every two
 * lines form a Section, which has a horizontal line at the mean profile height between them and a
 * section figure; the first line of an open pair waits in fixedLine. Section count and Mode
 * determine the Scene. Once enough sections exist, UpdateStepHighResult builds a StepHighResult
 * and a measurement shape, and in three-area mode it also shows a base-height line. Dragging a
 * line snaps it to a sample x, recomputes its section height and the result, and raises
 * PositionChanged. Colors follow section index: base, measure, base.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Steema.TeeChart.Styles;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.StepHigh
{
	internal class StepHighAreas : IDisposable
	{
		/// <summary>
		/// One placed area: two vertical lines on the bottom axis, a horizontal cursor at their
		/// mean height, and the figure drawn between them.
		/// </summary>
		private class Section
		{
			public M3DChartColorLine VertLine1 { get; set; }

			public M3DChartColorLine VertLine2 { get; set; }

			public IProfileLineCursor HorzLine { get; set; }

			public ProfileStepHighSectionFigure Figure { get; set; }

			public void SetColor(Color color)
			{
				if (VertLine1 != null)
				{
					VertLine1.Color = color;
				}
				_ = VertLine2.Color;
				VertLine2.Color = color;
				if (HorzLine != null)
				{
					HorzLine.Color = color;
				}
				if (Figure != null)
				{
					Figure.Color = color;
				}
			}

			/// <summary>
			/// Removes each line from the chart or the cursor collection and disposes it; Figure is
			/// left as it is.
			/// </summary>
			public void Dispose(M3DChartControl chart, IProfileLineCursorCollection cursors)
			{
				if (VertLine1 != null)
				{
					chart.ColorLines.Remove(VertLine1);
					VertLine1.Dispose();
					VertLine1 = null;
				}
				if (VertLine2 != null)
				{
					chart.ColorLines.Remove(VertLine2);
					VertLine2.Dispose();
					VertLine2 = null;
				}
				if (HorzLine != null)
				{
					cursors.RemoveCursor(HorzLine);
					((M3DChartColorLine)HorzLine.Control).Dispose();
					HorzLine.Dispose();
					HorzLine = null;
				}
			}
		}

		private M3DChartControl chart;

		private IProfileLineCursorCollection profileLineCursors;

		private StepHighAreasMode mode;

		public float LineThickness { get; set; } = 1f;

		/// <summary>
		/// Completed areas in placement order; the index selects both the color and the role in
		/// UpdateStepHighResult.
		/// </summary>
		private List<Section> sections = new List<Section>();

		/// <summary>
		/// First line of a pair that is not yet closed; null between pairs.
		/// </summary>
		private M3DChartColorLine fixedLine;

		/// <summary>
		/// Created only for three-area results; when the result becomes invalid it is hidden rather
		/// than removed.
		/// </summary>
		private ProfileLineHorizontalCursor baseHighLine;

		private ProfileResult currentProfileResult;

		private ProfileStepHighMeasurementShape measurementShape;

		/// <summary>
		/// The setter rebinds every section's horizontal cursor and the base-height line to the new
		/// profile.
		/// </summary>
		public ProfileResult CurrentProfileResult
		{
			get
			{
				return currentProfileResult;
			}
			set
			{
				currentProfileResult = value;
				sections.ForEach(delegate(Section s)
				{
					s.HorzLine.CurrentProfileResult = value;
				});
				if (baseHighLine != null)
				{
					baseHighLine.CurrentProfileResult = value;
				}
			}
		}

		/// <summary>
		/// Setting the mode always clears placed lines, because Scene reads section counts
		/// differently in each mode.
		/// </summary>
		public StepHighAreasMode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
				Clear();
			}
		}

		/// <summary>
		/// Depends only on the section count. In Areas2, 0 gives Areas2Base, 1 gives Areas2Measure,
		/// and 2 or more give Measured. Any other mode steps through Base1, Measure and Base2, then
		/// reaches Measured at 3.
		/// </summary>
		public StepHighMeasurementScene Scene
		{
			get
			{
				if (mode == StepHighAreasMode.Areas2)
				{
					switch (sections.Count)
					{
					case 0:
						return StepHighMeasurementScene.Areas2Base;
					case 1:
						return StepHighMeasurementScene.Areas2Measure;
					default:
						return StepHighMeasurementScene.Measured;
					}
				}
				switch (sections.Count)
				{
				case 0:
					return StepHighMeasurementScene.Areas3Base1;
				case 1:
					return StepHighMeasurementScene.Areas3Measure;
				case 2:
					return StepHighMeasurementScene.Areas3Base2;
				default:
					return StepHighMeasurementScene.Measured;
				}
			}
		}

		/// <summary>
		/// True as soon as one line is placed, including an unpaired fixedLine.
		/// </summary>
		public bool IsMeasuring
		{
			get
			{
				if (fixedLine == null)
				{
					return sections.Count > 0;
				}
				return true;
			}
		}

		/// <summary>
		/// Yields the pending line first, then each section's left and right lines in placement
		/// order.
		/// </summary>
		public IEnumerable<double> LineValues
		{
			get
			{
				if (fixedLine != null)
				{
					yield return fixedLine.Value;
				}
				foreach (Section section in sections)
				{
					yield return section.VertLine1.Value;
					yield return section.VertLine2.Value;
				}
			}
		}

		public Color BaseColor { get; private set; }

		public Color MeasureColor { get; private set; }

		public Color MeasuringLineColor { get; set; }

		public Font LabelFont { get; set; }

		public StepHighResult StepHighResult { get; private set; }

		public event EventHandler ConfigChanged;

		public event EventHandler PositionChanged;

		public event EventHandler BeginDragLine;

		public event EventHandler EndDragLine;

		public event EventHandler ColorChanged;

		public StepHighAreas(M3DChartControl _chart, IProfileLineCursorCollection _cursors)
		{
			chart = _chart;
			profileLineCursors = _cursors;
		}

		public void Dispose()
		{
			sections.ForEach(delegate(Section s)
			{
				s.Dispose(chart, profileLineCursors);
			});
			sections.Clear();
			if (baseHighLine != null)
			{
				profileLineCursors.RemoveCursor(baseHighLine);
				((M3DChartColorLine)baseHighLine.Control).Dispose();
				baseHighLine.Dispose();
				baseHighLine = null;
			}
			sections.Clear();
		}

		/// <summary>
		/// Each section figure's index range is refreshed from its vertical lines before drawing,
		/// so dragged lines show at once; currentProfileResult must be set whenever sections exist.
		/// </summary>
		public void DrawChart(ProfileChartGraphics g)
		{
			sections.ForEach(delegate(Section s)
			{
				s.Figure.SetX(currentProfileResult.XToIndex(s.VertLine1.Value), currentProfileResult.XToIndex(s.VertLine2.Value));
				s.Figure.Draw(g);
			});
			if (measurementShape != null)
			{
				measurementShape.Label.Font = LabelFont;
				measurementShape.Draw(g);
			}
		}

		/// <summary>
		/// x is snapped to a sample x. The first call of a pair makes fixedLine, colored with the
		/// next section color. The second call closes the pair into a Section using fixedLine's
		/// color, with its horizontal line at the mean height between the two lines.
		/// </summary>
		public void AddLine(double x)
		{
			using (chart.BeginUpdate())
			{
				M3DChartColorLine m3DChartColorLine = new M3DChartColorLine();
				m3DChartColorLine.Width = LineThickness;
				m3DChartColorLine.Axis = chart.Axes.Bottom;
				m3DChartColorLine.Value = x;
				// NaN bounds skip both range checks, so only the index clamp applies.
				RoundLineValue(m3DChartColorLine, double.NaN, double.NaN);
				if (fixedLine == null)
				{
					m3DChartColorLine.Color = GetNextColor();
					fixedLine = m3DChartColorLine;
				}
				else
				{
					m3DChartColorLine.Color = fixedLine.Color;
					M3DChartColorLine m3DChartColorLine2 = new M3DChartColorLine();
					m3DChartColorLine2.Color = m3DChartColorLine.Color;
					m3DChartColorLine2.Width = m3DChartColorLine.Width;
					m3DChartColorLine2.Axis = chart.Axes.Left;
					// The height is computed before the cursor wraps the line, so the cursor
					// starts at the area mean.
					CalculateAreaHeightAverage(fixedLine, m3DChartColorLine, m3DChartColorLine2);
					IProfileLineCursor profileLineCursor = new ProfileLineHorizontalCursor(m3DChartColorLine2);
					profileLineCursor.CurrentProfileResult = currentProfileResult;
					sections.Add(new Section
					{
						VertLine1 = fixedLine,
						VertLine2 = m3DChartColorLine,
						HorzLine = profileLineCursor,
						Figure = new ProfileStepHighSectionFigure(currentProfileResult, currentProfileResult.XToIndex(fixedLine.Value), currentProfileResult.XToIndex(m3DChartColorLine.Value))
						{
							Color = m3DChartColorLine.Color,
							Thickness = m3DChartColorLine.Width
						}
					});
					// Reset so the next AddLine starts a new pair.
					fixedLine = null;
					profileLineCursors.AddCursor(profileLineCursor);
				}
				// Only the new vertical line is added here; fixedLine was added to the chart by
				// the earlier call.
				chart.ColorLines.Add(m3DChartColorLine);
				m3DChartColorLine.DragLine += line_DragLine;
				m3DChartColorLine.BeginDragLine += Line_BeginDragLine;
				m3DChartColorLine.EndDragLine += Line_EndDragLine;
				// Runs after every line, so the result appears as soon as the last pair closes.
				UpdateStepHighResult();
				this.ConfigChanged?.Invoke(this, EventArgs.Empty);
				chart.BeginRedraw();
			}
		}

		/// <summary>
		/// Returns early when no line is placed, so no ConfigChanged is raised for an empty set.
		/// </summary>
		public void Clear()
		{
			if (!IsMeasuring)
			{
				return;
			}
			using (chart.BeginUpdate())
			{
				using (profileLineCursors.BeginUpdate())
				{
					// Drag handlers are detached before the lines are removed and disposed.
					Action<M3DChartColorLine> action = delegate(M3DChartColorLine line)
					{
						line.DragLine -= line_DragLine;
						line.BeginDragLine -= Line_BeginDragLine;
						line.EndDragLine -= Line_EndDragLine;
					};
					if (fixedLine != null)
					{
						action(fixedLine);
						chart.ColorLines.Remove(fixedLine);
						fixedLine.Dispose();
						fixedLine = null;
					}
					foreach (Section section in sections)
					{
						action(section.VertLine1);
						action(section.VertLine2);
						section.Dispose(chart, profileLineCursors);
					}
					sections.Clear();
					if (baseHighLine != null)
					{
						profileLineCursors.RemoveCursor(baseHighLine);
						((M3DChartColorLine)baseHighLine.Control).Dispose();
						baseHighLine.Dispose();
						baseHighLine = null;
					}
					StepHighResult = null;
					measurementShape = null;
					this.ConfigChanged?.Invoke(this, EventArgs.Empty);
					chart.BeginRedraw();
				}
			}
		}

		/// <summary>
		/// Does nothing when both colors are unchanged. Otherwise the pending line and each section
		/// are recolored by index, and ColorChanged fires.
		/// </summary>
		public void SetColor(Color baseColor, Color measureColor)
		{
			if (!(BaseColor != baseColor) && !(MeasureColor != measureColor))
			{
				return;
			}
			BaseColor = baseColor;
			MeasureColor = measureColor;
			if (fixedLine != null)
			{
				fixedLine.Color = GetNextColor();
			}
			for (int i = 0; i < sections.Count; i++)
			{
				Color sectionColor = GetSectionColor(i);
				sections[i].SetColor(sectionColor);
			}
			this.ColorChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Color for the section the next pair will create. With three sections this throws
		/// InvalidOperationException; with two it returns BaseColor.
		/// </summary>
		public Color GetNextColor()
		{
			return GetSectionColor(sections.Count);
		}

		/// <summary>
		/// Indices 0 and 2 are base colors and 1 is the measure color; 3 or more throws.
		/// </summary>
		private Color GetSectionColor(int sectionIndex)
		{
			switch (sectionIndex)
			{
			case 0:
				return BaseColor;
			case 1:
				return MeasureColor;
			case 2:
				return BaseColor;
			default:
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Snaps the dragged line within the axis range and refreshes the height of the section
		/// that owns it; the pending line has no section. It then rebuilds the result.
		/// </summary>
		private void line_DragLine(object sender, EventArgs e)
		{
			using (chart.BeginUpdate())
			{
				M3DChartColorLine line = (M3DChartColorLine)sender;
				RoundLineValue(line, line.Axis.Minimum, line.Axis.Maximum);
				Section section = sections.Where((Section s) => s.VertLine1 == line || s.VertLine2 == line).FirstOrDefault();
				if (section != null)
				{
					CalculateAreaHeightAverage(section.VertLine1, section.VertLine2, (M3DChartColorLine)section.HorzLine.Control);
				}
				UpdateStepHighResult();
				this.PositionChanged?.Invoke(this, EventArgs.Empty);
				chart.BeginRedraw();
			}
		}

		private void Line_EndDragLine(object sender, EventArgs e)
		{
			this.EndDragLine?.Invoke(this, e);
		}

		private void Line_BeginDragLine(object sender, EventArgs e)
		{
			this.BeginDragLine?.Invoke(this, e);
		}

		/// <summary>
		/// Sets _line to the mean height returned by StepHighResult.GetAverageHeight for the two
		/// lines' sample indices.
		/// </summary>
		private void CalculateAreaHeightAverage(M3DChartColorLine _line1, M3DChartColorLine _line2, M3DChartColorLine _line)
		{
			double averageHeight = StepHighResult.GetAverageHeight(currentProfileResult.XToIndex(_line1.Value), currentProfileResult.XToIndex(_line2.Value), currentProfileResult);
			_line.Value = averageHeight;
		}

		/// <summary>
		/// Converts x to an index, clamps it to 0..Length-1 and converts back to x. If that x is
		/// below minValue, it starts at minValue's index and steps up until an x is at least
		/// minValue. Above maxValue, it steps down in the same way. If no sample qualifies, the
		/// last x tried is used.
		/// </summary>
		private void RoundLineValue(M3DChartColorLine _line, double minValue, double maxValue)
		{
			int index = CurrentProfileResult.XToIndex(_line.Value);
			index = Math.Max(index, 0);
			index = Math.Min(index, CurrentProfileResult.AveHeightList.Length - 1);
			double num = CurrentProfileResult.IndexToX(index);
			if (!double.IsNaN(minValue) && num < minValue)
			{
				int minIndex = CurrentProfileResult.XToIndex(minValue);
				num = CurrentProfileResult.IndexToX(minIndex);
				if (num < minValue)
				{
					for (int i = minIndex + 1; i < CurrentProfileResult.AveHeightList.Length; i++)
					{
						num = CurrentProfileResult.IndexToX(i);
						if (num >= minValue)
						{
							break;
						}
					}
				}
			}
			if (!double.IsNaN(maxValue) && num > maxValue)
			{
				int maxIndex = CurrentProfileResult.XToIndex(maxValue);
				num = CurrentProfileResult.IndexToX(maxIndex);
				if (num > maxValue)
				{
					for (int i = maxIndex - 1; i >= 0; i--)
					{
						num = CurrentProfileResult.IndexToX(i);
						if (num <= maxValue)
						{
							break;
						}
					}
				}
			}
			_line.Value = num;
		}

		private int GetLineMax()
		{
			if (mode == StepHighAreasMode.Areas2)
			{
				return 4;
			}
			return 6;
		}

		/// <summary>
		/// Areas2 passes section 0 and then section 1. The other mode passes section 0, then
		/// section 2, then section 1 indices, in that order.
		/// </summary>
		private void UpdateStepHighResult()
		{
			if (Scene == StepHighMeasurementScene.Measured)
			{
				if (mode == StepHighAreasMode.Areas2)
				{
					int baseLeft = currentProfileResult.XToIndex(sections[0].VertLine1.Value);
					int baseRight = currentProfileResult.XToIndex(sections[0].VertLine2.Value);
					int measLeft = currentProfileResult.XToIndex(sections[1].VertLine1.Value);
					int measRight = currentProfileResult.XToIndex(sections[1].VertLine2.Value);
					StepHighResult = new StepHighResult(baseLeft, baseRight, measLeft, measRight, currentProfileResult);
				}
				else
				{
					int baseLeft2 = currentProfileResult.XToIndex(sections[0].VertLine1.Value);
					int baseRight2 = currentProfileResult.XToIndex(sections[0].VertLine2.Value);
					int measLeft = currentProfileResult.XToIndex(sections[2].VertLine1.Value);
					int measRight = currentProfileResult.XToIndex(sections[2].VertLine2.Value);
					int measLeft2 = currentProfileResult.XToIndex(sections[1].VertLine1.Value);
					int measRight2 = currentProfileResult.XToIndex(sections[1].VertLine2.Value);
					StepHighResult = new StepHighResult(baseLeft2, baseRight2, measLeft, measRight, measLeft2, measRight2, currentProfileResult);
					M3DChartColorLine m3DChartColorLine;
					// The base-height line is created once and reused; it stays inactive until its
					// value is set.
					if (baseHighLine == null)
					{
						m3DChartColorLine = new M3DChartColorLine();
						m3DChartColorLine.Color = MeasuringLineColor;
						m3DChartColorLine.Width = LineThickness;
						m3DChartColorLine.Axis = chart.Axes.Left;
						m3DChartColorLine.Active = false;
						baseHighLine = new ProfileLineHorizontalCursor(m3DChartColorLine);
						baseHighLine.CurrentProfileResult = currentProfileResult;
						profileLineCursors.AddCursor(baseHighLine);
					}
					else
					{
						m3DChartColorLine = (M3DChartColorLine)baseHighLine.Control;
					}
					m3DChartColorLine.Value = StepHighResult.BaseHeight;
					m3DChartColorLine.Active = true;
				}
				// The shape gets its own section set built from the result, separate from the
				// figures in sections.
				measurementShape = new ProfileStepHighMeasurementShape(StepHighResult, new ProfileStepHighSectionFigureSet(StepHighResult));
				measurementShape.Thickness = LineThickness;
				measurementShape.Color = MeasuringLineColor;
			}
			else
			{
				// Outside Measured, the result and shape are dropped, and the base-height line is
				// only hidden so it can be reused.
				StepHighResult = null;
				measurementShape = null;
				if (baseHighLine != null)
				{
					((M3DChartColorLine)baseHighLine.Control).Active = false;
				}
			}
		}
	}
}
