/*
 * Wraps a step-height result as one chart figure. The constructor derives the section set from the
 * result and builds a measurement shape from both; Label and IsPointed pass straight through to
 * that shape. Draw paints the shape first and then the sections, and only when Visible is true.
 */
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.D3Measurement.StepHigh;

namespace MiraTo.M3DApp.Profile.StepHigh
{
	internal class ProfileStepHighFigure : IMeasurementValueFigure, IChartFigure
	{
		public bool Visible { get; set; } = true;

		public StepHighResult Result { get; }

		public ChartLabel Label => MeasShape.Label;

		public bool IsPointed
		{
			get
			{
				return MeasShape.IsPointed;
			}
			set
			{
				MeasShape.IsPointed = value;
			}
		}

		public ProfileStepHighSectionFigureSet Sections { get; }

		public ProfileStepHighMeasurementShape MeasShape { get; }

		public ProfileStepHighFigure(StepHighResult _result)
		{
			Result = _result;
			Sections = new ProfileStepHighSectionFigureSet(_result);
			MeasShape = new ProfileStepHighMeasurementShape(_result, Sections);
		}

		public void Draw(ProfileChartGraphics g)
		{
			if (Visible)
			{
				MeasShape.Draw(g);
				Sections.Draw(g);
			}
		}
	}
}
