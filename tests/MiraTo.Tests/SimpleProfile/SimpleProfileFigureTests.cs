using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;
using Xunit;

namespace MiraTo.Tests
{
	public class SimpleProfileFigureTests
	{
		[Fact]
		public void NestedUpdatesOfTheDrawingFiguresEndInOneChangedNotice()
		{
			var figures = new SimpleProfileDrawingFigureCollection();
			int changed = 0, figuresChanged = 0;
			figures.Changed += (s, e) => changed++;
			figures.FiguresChanged += (s, e) => figuresChanged++;
			var a = new SimpleProfileHorizontalSegment();
			var b = new SimpleProfileHorizontalSegment();

			using (figures.BeginUpdate())
			{
				using (figures.BeginUpdate())
				{
					figures.AddFigure(true, a, b);
				}
				// Closing the nested lock does not end the batch.
				figures.RemoveFigure(a);
				Assert.Equal(0, changed);
			}
			Assert.Equal(1, changed);
			Assert.Equal(1, figuresChanged);
			Assert.Equal(new ISimpleProfileFigure[] { b }, figures.Figures);
			Assert.True(figures.IsEditing(b));

			// Outside a batch every change is told at once; clearing an empty list tells nothing.
			figures.Clear();
			figures.Clear();
			Assert.Equal(2, changed);
		}

		[Fact]
		public void StartAndEndCursorsStayWhiteWhileOthersTakeTheirColour()
		{
			var start = new SimpleProfileLineHorizontalCursor();
			start.Initialize(new SimpleProfileHeightHorizontalSegment(), SimpleProfileLineCursorType.Start);
			var fixedCursor = new SimpleProfileLineHorizontalCursor();
			fixedCursor.Initialize(new SimpleProfileHeightHorizontalSegment(), SimpleProfileLineCursorType.Fixed);
			int colorChanged = 0;
			start.ColorChanged += (s, e) => colorChanged++;
			fixedCursor.ColorChanged += (s, e) => colorChanged++;

			start.Color = Color.Red;
			fixedCursor.Color = Color.Red;
			fixedCursor.Color = Color.Red;

			Assert.Equal(Color.White, start.Color);
			Assert.Equal(Color.Red, fixedCursor.Color);
			Assert.Equal(1, colorChanged);
			// A cursor is bound to its figure once only.
			Assert.Throws<System.InvalidOperationException>(() => fixedCursor.Initialize(new SimpleProfileHeightHorizontalSegment(), SimpleProfileLineCursorType.Fixed));
		}
	}
}
