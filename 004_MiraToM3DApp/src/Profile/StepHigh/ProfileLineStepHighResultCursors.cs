/*
 * Builds a fixed set of profile-line cursors that show a finished step-height result. For each
 * base and measurement section of the result's figure, it adds two vertical cursors at the section
 * edges and one horizontal cursor at the section height, colored by section kind. In three-area
 * mode it adds one more horizontal cursor at the base height. All cursors are added inside one
 * BeginUpdate block and kept in colorLines, so Dispose must be given the same collection to remove
 * and dispose them together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.StepHigh
{
	internal class ProfileLineStepHighResultCursors
	{
		/// <summary>
		/// Minimal IChartCursor that only stores a value and a color, so the profile cursors get a
		/// position and color without a chart control behind them.
		/// </summary>
		private class ChartCursor : IChartCursor, IDisposable
		{
			public object Control => new object();

			public bool Visible => true;

			public double Value { get; set; }

			public Color Color { get; set; }

			public event EventHandler Changed;

			public void Dispose()
			{
			}
		}

		public StepHighResult Result { get; }

		/// <summary>
		/// Every cursor this object added, in the order added; Dispose walks this list to remove
		/// them.
		/// </summary>
		private List<IProfileLineCursor> colorLines = new List<IProfileLineCursor>();

		public ProfileLineStepHighResultCursors(IProfileLineCursorCollection cursors, StepHighResult result, Color measuringLineColor, Color baseColor, Color measureColor)
		{
			Result = result;
			using (cursors.BeginUpdate())
			{
				// Handles one section: vertical cursors at X1 and then X2, then one horizontal
				// cursor at Y. All three use the section color and are bound to the result's
				// source profile, so each section adds three cursors.
				Action<ProfileStepHighSectionFigure> action = delegate(ProfileStepHighSectionFigure section)
				{
					double[] array = new double[2] { section.X1, section.X2 };
					foreach (double value in array)
					{
						ProfileLineVerticalCursor profileLineVerticalCursor = new ProfileLineVerticalCursor(new ChartCursor
						{
							Color = section.Color,
							Value = value
						});
						profileLineVerticalCursor.CurrentProfileResult = Result.SourceProfile;
						colorLines.Add(profileLineVerticalCursor);
						cursors.AddCursor(profileLineVerticalCursor);
					}
					ProfileLineHorizontalCursor profileLineHorizontalCursor = new ProfileLineHorizontalCursor(new ChartCursor
					{
						Color = section.Color,
						Value = section.Y
					});
					profileLineHorizontalCursor.CurrentProfileResult = Result.SourceProfile;
					colorLines.Add(profileLineHorizontalCursor);
					cursors.AddCursor(profileLineHorizontalCursor);
				};
				// The figure is built from the result only to read section geometry; section
				// colors are set on it before the action copies them into cursors.
				ProfileStepHighFigure profileStepHighFigure = new ProfileStepHighFigure(Result);
				foreach (ProfileStepHighSectionFigure baseSection in profileStepHighFigure.Sections.BaseSections)
				{
					baseSection.Color = baseColor;
					action(baseSection);
				}
				foreach (ProfileStepHighSectionFigure measSection in profileStepHighFigure.Sections.MeasSections)
				{
					measSection.Color = measureColor;
					action(measSection);
				}
				// Only three-area results get the extra base-height line, drawn in the
				// measuring-line color.
				if (result.Mode == StepHighAreasMode.Areas3)
				{
					ProfileLineHorizontalCursor profileLineHorizontalCursor2 = new ProfileLineHorizontalCursor(new ChartCursor
					{
						Value = result.BaseHeight,
						Color = measuringLineColor
					});
					profileLineHorizontalCursor2.CurrentProfileResult = Result.SourceProfile;
					colorLines.Add(profileLineHorizontalCursor2);
					cursors.AddCursor(profileLineHorizontalCursor2);
				}
			}
		}

		/// <summary>
		/// Expects the collection given to the constructor. Clearing the list afterwards makes a
		/// second call do nothing.
		/// </summary>
		public void Dispose(IProfileLineCursorCollection cursors)
		{
			using (cursors.BeginUpdate())
			{
				colorLines.ForEach(delegate(IProfileLineCursor c)
				{
					cursors.RemoveCursor(c);
					c.Dispose();
				});
				colorLines.Clear();
			}
		}
	}
}
