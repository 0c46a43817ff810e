using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Csv;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The Measure menu's jobs on the started program (demo start) with a 16 x 8 step:
	/// 0 µm left of x = 8, 2 µm from there on.
	/// </summary>
	public sealed class MeasureMenuTests : IClassFixture<ProgramFixture>
	{
		private ProgramFixture program;
		private D3MeasurementDocument document;

		/// <summary>Each test opens its own document in the one started program.</summary>
		public MeasureMenuTests(ProgramFixture program)
		{
			this.program = program;
			this.document = program.Open("step", 16, 8, (x, y) => x < 8 ? 0f : 2f);
		}

		/// <summary>Clicks the menu item the command is bound to (Measure menu).</summary>
		private static void Click(CommandComponent command)
		{
			var item = command.Components.OfType<ToolStripMenuItem>().First();
			Assert.True(item.Enabled, item.Text);
			item.PerformClick();
		}

		private MeasurementResultListController ResultList
		{
			get { return (MeasurementResultListController)this.program.Documents.CurrentControllers.MeasurementResultListController; }
		}

		[Fact]
		public void ProfileLineOverTheStepIsAddedToTheResults()
		{
			Click(this.program.Commands.MeasureCommands.ProfileCommand);
			Assert.Equal(D3MeasurementMode.Profile, this.program.Documents.CurrentMode);
			var profile = (ProfileController)this.program.Documents.CurrentControllers.ProfileController;
			profile.SetProfileLinePosition(new Point(0, 4), new Point(15, 4), false);
			this.program.Commands.ResultListCommands.AddCommand.PerformClick();

			var added = Assert.Single(this.document.Results.OfType<ProfileResult>());
			Assert.Equal(0, added.AveHeightList.First(), 3);
			Assert.Equal(2, added.AveHeightList.Last(), 3);

			// Another mode takes the list's add command and gives it back.
			Click(this.program.Commands.MeasureCommands.PointHeightCommand);
			Click(this.program.Commands.MeasureCommands.ProfileCommand);
			Assert.True(this.program.Commands.ResultListCommands.AddCommand.Enabled);
			profile.SetProfileLinePosition(new Point(0, 2), new Point(15, 2), false);
			this.program.Commands.ResultListCommands.AddCommand.PerformClick();
			Assert.Equal(2, this.document.Results.OfType<ProfileResult>().Count());
			Assert.Empty(this.program.Messages);
		}

		// The 3D view draws the end marks of a profile line that ends on the image's edge (they
		// reach past it, as when the mouse takes the line there).
		[Fact]
		public void ProfileLineMarksAtTheImageEdgeAreDrawnOnThe3DView()
		{
			Click(this.program.Commands.MeasureCommands.ProfileCommand);
			var profile = (ProfileController)this.program.Documents.CurrentControllers.ProfileController;
			profile.SetProfileLinePosition(new Point(0, 4), new Point(15, 4), false);
			var mark = this.program.Commands.D3ProfileCommands.ShowProfileMarkCommand;
			mark.Checked = true;
			var view = this.program.Documents.CurrentForm.D3ViewerControl;
			try
			{
				view.Renderer.Render(view.ModelView);
			}
			finally
			{
				mark.Checked = false;
			}
			Assert.Empty(this.program.Messages);
		}

		// Each chart tool of the profile palette takes the chart over and gives it back.
		[Theory]
		[InlineData(ProfileChartModeIndex.Angle)]
		[InlineData(ProfileChartModeIndex.Radius)]
		[InlineData(ProfileChartModeIndex.StepHigh)]
		[InlineData(ProfileChartModeIndex.Width)]
		[InlineData(ProfileChartModeIndex.Comparison)]
		public void ProfileChartToolsRunOnTheLine(ProfileChartModeIndex mode)
		{
			Click(this.program.Commands.MeasureCommands.ProfileCommand);
			var profile = (ProfileController)this.program.Documents.CurrentControllers.ProfileController;
			profile.SetProfileLinePosition(new Point(0, 4), new Point(15, 4), false);
			var chart = this.program.Commands.ProfileChartCommands;
			chart.ModeCommand.PerformChangeSelectedValue(mode);
			Assert.Equal(mode, chart.ModeCommand.SelectedValue);
			chart.ModeCommand.PerformChangeSelectedValue(ProfileChartModeIndex.Basic);
			this.program.Commands.ResultListCommands.AddCommand.PerformClick();
			Assert.Single(this.document.Results.OfType<ProfileResult>());
			Assert.Empty(this.program.Messages);
		}

		// The line drawn by the mouse is painted on the 2D view as it is drawn.
		[Fact]
		public void ProfileLineDrawnOnThe2DViewIsPainted()
		{
			Click(this.program.Commands.MeasureCommands.ProfileCommand);
			var picture = (Control)ProgramFixture.Get(this.program.Documents.CurrentForm.D2ViewerControl.InnerControl, "m_pPictureBox");
			Application.DoEvents();
			int paints = 0;
			picture.Paint += (sender, e) => paints++;
			this.program.ClickOn2D(1, 4);
			this.program.ClickOn2D(14, 4);
			Application.DoEvents();
			Assert.NotEqual(0, paints);
			Assert.Empty(this.program.Messages);
		}

		/// <summary>The job draws something on the 2D view (its image with the figures).</summary>
		private void AssertDrawnOn2D(System.Action job)
		{
			var viewer = this.program.Documents.CurrentForm.D2ViewerControl;
			using (var before = (Bitmap)viewer.GetImage())
			{
				job();
				using (var after = (Bitmap)viewer.GetImage())
				{
					Assert.Contains(true, Enumerable.Range(0, after.Width * after.Height).Select(i => before.GetPixel(i % after.Width, i / after.Width) != after.GetPixel(i % after.Width, i / after.Width)));
				}
			}
		}

		// A point height shows its label on the 2D view in the label colours of the settings.
		[Fact]
		public void PointHeightLabelIsDrawnOnThe2DView()
		{
			Click(this.program.Commands.MeasureCommands.PointHeightCommand);
			this.AssertDrawnOn2D(() => this.program.ClickOn2D(12, 4));
		}

		// The rectangle put down on the 2D view is drawn there in the line width of the settings
		// (over the whole step: the program keeps it for the next documents).
		[Fact]
		public void AreaHeightRectangleIsDrawnOnThe2DView()
		{
			Click(this.program.Commands.MeasureCommands.AreaHeightCommand);
			this.AssertDrawnOn2D(() =>
			{
				this.program.ClickOn2D(0, 0);
				this.program.ClickOn2D(15, 7);
			});
		}

		// The region clicked in Geometry (the upper step, x 8 to 15) is drawn on the 2D view, each
		// of its rows in the selected area's colour.
		[Fact]
		public void GeometryRegionIsDrawnOnThe2DView()
		{
			Click(this.program.Commands.MeasureCommands.GeometryCommand);
			var geometry = this.program.Documents.CurrentControllers.GeometryController;
			geometry.SetCuttingHeight(this.document.Data.ModelData.HeightData.GetHeight(12, 4) / 2);
			this.program.ClickOn2D(12, 4);
			Color selected = ((D2PointsRegion)ProgramFixture.Get(geometry, "selectedRegion")).Color;
			using (var image = (Bitmap)this.program.Documents.CurrentForm.D2ViewerControl.InnerControl.GetImage())
			{
				Assert.All(Enumerable.Range(0, 8), y => Assert.Equal(selected.ToArgb(), image.GetPixel(12, y).ToArgb()));
			}
		}

		[Fact]
		public void PointHeightClickedOnTheStepIsListedSelectedAndDeleted()
		{
			Click(this.program.Commands.MeasureCommands.PointHeightCommand);
			Assert.Equal(D3MeasurementMode.PointHeight, this.program.Documents.CurrentMode);
			this.program.ClickOn2D(3, 4);
			this.program.ClickOn2D(12, 4);

			var points = this.document.Results.OfType<PointHeightResult>().ToArray();
			Assert.Equal(new[] { 0.0, 2.0 }, points.Select(p => System.Math.Round(p.Value.Value, 3)));
			int rows = this.ResultList.Cells.Length;

			this.document.Results.SelectedResult = points[0];
			this.program.Commands.ResultListCommands.RemoveCommand.PerformClick();
			Assert.Equal(new[] { points[1] }, this.document.Results.OfType<PointHeightResult>());
			Assert.Equal(rows - 1, this.ResultList.Cells.Length);

			// A base height picked on the upper step (the mean of the box about the click) is the
			// new zero: the lower step is at -2; reset gives the heights back.
			var pointHeight = this.program.Commands.PointHeightCommands;
			pointHeight.SetBaseHeightCommand.Checked = true;
			this.program.ClickOn2D(13, 4);
			// The pick ends through the window's message queue.
			Application.DoEvents();
			Assert.False(pointHeight.SetBaseHeightCommand.Checked);
			this.program.ClickOn2D(4, 4);
			Assert.Equal(-2, this.document.Results.OfType<PointHeightResult>().Last().Value.Value, 3);
			pointHeight.ResetBaseHeightCommand.PerformClick();
			Assert.Equal(0, this.document.Results.OfType<PointHeightResult>().Last().Value.Value, 3);

			// The demo start gives no data output: the list's CSV command is off.
			Assert.False(this.program.Commands.ResultListCommands.SaveCsvCommand.Enabled);
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void CircleLineIntersectionAndRelativePointRunFromTheMenu()
		{
			var measure = this.program.Commands.MeasureCommands;
			Click(measure.CircleCommand);
			Assert.Equal(D3MeasurementMode.Circle, this.program.Documents.CurrentMode);
			// Three points on the circle of radius 2 about (12, 4), on the upper step.
			this.program.ClickOn2D(10, 4);
			this.program.ClickOn2D(14, 4);
			this.program.ClickOn2D(12, 2);
			this.program.Commands.ResultListCommands.AddCommand.PerformClick();
			var circle = Assert.Single(this.document.Results.OfType<CircleResult>());
			Assert.Equal(2, circle.PointHeight.Value.Value, 3);

			Click(measure.LineIntersectionCommand);
			Assert.Equal(D3MeasurementMode.LineIntersection, this.program.Documents.CurrentMode);
			this.program.ClickOn2D(2, 1);
			this.program.ClickOn2D(12, 1);
			this.program.ClickOn2D(4, 0);
			this.program.ClickOn2D(4, 6);
			this.program.Commands.ResultListCommands.AddCommand.PerformClick();
			var crossing = Assert.Single(this.document.Results.OfType<LineIntersectionResult>());
			Assert.Equal(0, crossing.Intersection.Value.Value, 3);

			Click(measure.RelativePointCommand);
			Assert.Equal(D3MeasurementMode.RelativePoint, this.program.Documents.CurrentMode);
			this.document.Results.SelectedResult = crossing;
			this.program.Commands.PointHeightExCommands.RelativePointCommands.RelativePositionXCommand.Value = 6m;
			this.program.Commands.ResultListCommands.AddCommand.PerformClick();
			var relative = Assert.Single(this.document.Results.OfType<RelativePointResult>());
			Assert.Equal(2, relative.Point.Value.Value, 3);
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void AreaHeightAndGeometryRunFromTheMenu()
		{
			var measure = this.program.Commands.MeasureCommands;
			Click(measure.AreaHeightCommand);
			Assert.Equal(D3MeasurementMode.AreaHeight, this.program.Documents.CurrentMode);
			this.program.Commands.ResultListCommands.AddCommand.PerformClick();
			var area = Assert.Single(this.document.Results.OfType<AreaHeightResult>());
			Assert.Equal(0, area.Min.Value, 3);
			Assert.Equal(2, area.Max.Value, 3);

			Click(measure.GeometryCommand);
			Assert.Equal(D3MeasurementMode.Geometry, this.program.Documents.CurrentMode);
			this.program.Documents.CurrentControllers.GeometryController.SetCuttingHeight(this.document.Data.ModelData.HeightData.GetHeight(12, 4) / 2);
			this.program.Commands.GeometryCommands.MeasureAllCommand.PerformClick();
			Assert.Single(this.document.Results.OfType<GeometryResult>());
			Assert.Empty(this.program.Messages);
		}

		[Fact]
		public void ResultListWritesItsNumberedRowsBesideTheData()
		{
			using (var output = new ProgramFixture(true))
			{
				this.program = output;
				this.document = output.Open("step", 16, 8, (x, y) => x < 8 ? 0f : 2f);
				this.WriteResultList();
			}
		}

		private void WriteResultList()
		{
			Click(this.program.Commands.MeasureCommands.PointHeightCommand);
			this.program.ClickOn2D(3, 4);
			this.program.ClickOn2D(12, 4);

			this.program.Commands.ResultListCommands.SaveCsvCommand.PerformClick();
			string csv = Path.ChangeExtension(this.document.Data.FileName, ".csv");
			Assert.True(File.Exists(csv), string.Join("|", this.program.Messages));
			string[] lines = File.ReadAllLines(csv, new CsvHelper().GetEncoding());
			Assert.Equal("3D Measuring Data,step.bin", lines[0]);
			// The header's column names keep their units' characters.
			Assert.Contains(" [μm²],", lines[1]);
			Assert.Contains(" [°],", lines[1]);
			// Number, kind, ..., height, X, Y (the pixels clicked).
			Assert.StartsWith("1,", lines[2]);
			Assert.Contains(",0,3,4,", lines[2]);
			Assert.StartsWith("2,", lines[3]);
			Assert.Contains(",2,12,4,", lines[3]);

			// Without the first result; the file is there, so the program asks to overwrite it.
			this.document.Results.SelectedResult = this.document.Results.OfType<PointHeightResult>().First();
			this.program.Commands.ResultListCommands.RemoveCommand.PerformClick();
			this.program.Answer = System.Windows.Forms.DialogResult.Yes;
			this.program.Commands.ResultListCommands.SaveCsvCommand.PerformClick();
			lines = File.ReadAllLines(csv, new CsvHelper().GetEncoding());
			Assert.Single(this.program.Messages);
			Assert.Equal(3, lines.Length);
			// The list numbers its rows afresh.
			Assert.StartsWith("1,", lines[2]);
			Assert.Contains(",2,12,4,", lines[2]);
		}

		[Fact]
		public void ExtendedProfileOffersTheStandardToolsOnly()
		{
			Assert.Equal(ExtendProfileStandardType.All, AppProperties.M3DConfig.ProfileConfig.ExtendProfileMode);
			Click(this.program.Commands.MeasureCommands.ProfileCommand);
			var chart = this.program.Commands.ProfileChartCommands;
			chart.ModeCommand.PerformChangeSelectedValue(ProfileChartModeIndex.Extend);
			Assert.Equal(ProfileChartModeIndex.Extend, chart.ModeCommand.SelectedValue);
			chart.ExtendCommands.ProfileToolCommand.PerformChangeSelectedType(ExtendProfileStandardType.Line);
			Assert.Same(ExtendProfileStandardType.Line, chart.ExtendCommands.ProfileToolCommand.SelectedExtendProfileType);
			Assert.Empty(this.program.Messages);
		}

		// Surface roughness is a licence option: the standard main form has no commands for it,
		// so opening a document makes no controller for it.
		[Fact]
		public void LicenceOptionToolsStayOff()
		{
			Assert.Null(this.program.Commands.SurfaceRoughnessCommands);
		}
	}
}
