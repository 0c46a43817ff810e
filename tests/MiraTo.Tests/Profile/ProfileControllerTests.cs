using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.PointHeight;
using MiraTo.M3DApp.PointHeightEx.CircleMeasurement;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class ProfileControllerTests
	{
		/// <summary>
		/// Runs the profile mode of one document as the program joins it (window, label sets,
		/// result list, ProfileController) on a 6 x 3 grid: 2 μm per pixel, 1 nm per height step,
		/// height 100·x + 10·y.
		/// </summary>
		private static void InProfileMode(D3DocumentFormMode mode, System.Action<ProfileController, D3MeasurementDocument, ICommandSet, WindowController, ProfileState> test)
		{
			WindowControllerTests.WithMainForm(() =>
			{
				var factory = M3DFactory.Instance;
				var data = ProfileExtractionTests.Grid();

				var appSetting = factory.CreateApplicationSetting();
				appSetting.Reload();
				var appState = factory.CreateApplicationState();
				var documentManager = new DocumentManager();
				var window = new WindowController(documentManager);
				using (var main = (Form)window.MainForm)
				using (var document = D3MeasurementDocument.FromData(data, appSetting, null))
				{
					var form = ShowDocumentForm(main, document, mode);
					var commands = window.MainForm.CommandSet;
					// The label sets and the list as ControllerSet joins them for every mode.
					var drawing = new MeasurementResultDrawingData();
					MeasurementResultTextSet d3TextSet, d2TextSet;
					TextSets(form, document, appSetting, drawing, out d3TextSet, out d2TextSet);
					var resultList = factory.CreateResultListController(document, commands, documentManager, window, appSetting);
					var profile = new ProfileController(document, commands, form, window, resultList, documentManager.ResultCountManager,
						new MeasurementController(documentManager), window.Palettes.D3ProfileControl, window.Palettes.D2ProfileControl,
						appState.Profile, appSetting, drawing, d3TextSet, d2TextSet);
					profile.Initialize(null);
					test(profile, document, commands, window, appState.Profile);
					profile.Uninitialize();
					profile.Dispose();
				}
			});
		}

		/// <summary>The factory's document form of the document, in the main form, both shown.</summary>
		internal static IDocumentForm ShowDocumentForm(Form main, D3MeasurementDocument document, D3DocumentFormMode mode)
		{
			var form = M3DFactory.Instance.CreateDocumentForm();
			form.Mode = mode;
			form.AsForm.MdiParent = main;
			form.SetData(document.Data);
			// The views take their windows first: the 3D slicer asks its view to redraw.
			main.Show();
			form.AsForm.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>The 3D flags and 2D labels of the document's results as ControllerSet joins them.</summary>
		internal static void TextSets(IDocumentForm form, D3MeasurementDocument document, ApplicationSetting appSetting, MeasurementResultDrawingData drawing,
			out MeasurementResultTextSet d3TextSet, out MeasurementResultTextSet d2TextSet)
		{
			MeasurementResultTextCollection d3Texts = new MeasurementResultD3FlagCollection(form.D3ViewerControl, document.Results);
			d3TextSet = new MeasurementResultTextSet(d3Texts, new MeasurementResultD3FlagOperation(d3Texts),
				new MeasurementResultD3FlagRenderer(form.D3ViewerControl, d3Texts, drawing, appSetting.MeasurementResultLabel, document.Results));
			MeasurementResultTextCollection d2Texts = new MeasurementResultD2LabelCollection(document.Results);
			d2TextSet = new MeasurementResultTextSet(d2Texts, new MeasurementResultD2LabelOperation(d2Texts),
				new MeasurementResultD2LabelRenderer(form.D2ViewerControl, d2Texts, drawing, appSetting.MeasurementResultLabel, document.Results));
		}

		[Theory]
		[InlineData(D3DocumentFormMode.ShowD2)]
		[InlineData(D3DocumentFormMode.ShowD3)]
		[InlineData(D3DocumentFormMode.ShowD3D2)]
		public void ProfileLineSetInTheViewIsMeasuredAndAddedToTheResults(D3DocumentFormMode mode)
		{
			InProfileMode(mode, (profile, document, commands, window, state) =>
			{
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);
				Assert.Equal(new Point(5, 1), document.LastProfileLine.Location.End);

				commands.ResultListCommands.AddCommand.PerformClick();
				var added = Assert.Single(document.Results.OfType<ProfileResult>());
				Assert.Equal(new double[] { 10, 110, 210, 310, 410, 510 }, added.AveHeightList);
				Assert.Same(added, document.Results.SelectedResult);
			});
		}

		[Theory]
		[InlineData(ProfileChartModeIndex.Angle)]
		[InlineData(ProfileChartModeIndex.Radius)]
		[InlineData(ProfileChartModeIndex.StepHigh)]
		[InlineData(ProfileChartModeIndex.Width)]
		public void ChartModeShowsItsValuesAndGivesTheProfileBack(ProfileChartModeIndex chartMode)
		{
			InProfileMode(D3DocumentFormMode.ShowD3D2, (profile, document, commands, window, state) =>
			{
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);
				commands.ProfileChartCommands.ModeCommand.PerformChangeSelectedValue(chartMode);
				// In a measuring mode the list's add command belongs to that mode.
				commands.ResultListCommands.AddCommand.PerformClick();
				Assert.Empty(document.Results.OfType<ProfileResult>());

				commands.ProfileChartCommands.ModeCommand.PerformChangeSelectedValue(ProfileChartModeIndex.Basic);
				commands.ResultListCommands.AddCommand.PerformClick();
				Assert.Single(document.Results.OfType<ProfileResult>());
			});
		}

		// A chart mode turns the new-base-line command off while it runs; leaving it gives the
		// command back as the parallel-lines toggle has it.
		[Theory]
		[InlineData(ProfileChartModeIndex.Angle)]
		[InlineData(ProfileChartModeIndex.Radius)]
		[InlineData(ProfileChartModeIndex.StepHigh)]
		[InlineData(ProfileChartModeIndex.Width)]
		[InlineData(ProfileChartModeIndex.Extend)]
		[InlineData(ProfileChartModeIndex.Comparison)]
		public void LeavingAChartModeGivesTheNewBaseLineCommandBack(ProfileChartModeIndex chartMode)
		{
			InProfileMode(D3DocumentFormMode.ShowD3D2, (profile, document, commands, window, state) =>
			{
				var d2 = commands.D2ProfileCommands;
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);
				foreach (var parallel in new[] { true, false })
				{
					d2.ParallelLinesCommand.Checked = parallel;
					commands.ProfileChartCommands.ModeCommand.PerformChangeSelectedValue(chartMode);
					Assert.False(d2.SetNewBaseLineCommand.Enabled);

					commands.ProfileChartCommands.ModeCommand.PerformChangeSelectedValue(ProfileChartModeIndex.Basic);
					Assert.True(d2.ParallelLinesCommand.Enabled);
					Assert.Equal(parallel, d2.SetNewBaseLineCommand.Enabled);
				}
			});
		}

		// A held radius condition with a point left of the profile is refused like one right of
		// it, and no point is picked.
		[Fact]
		public void RadiusConditionWithAPointBeforeTheProfileIsNotRestored()
		{
			InProfileMode(D3DocumentFormMode.ShowD3D2, (profile, document, commands, window, state) =>
			{
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);
				commands.ProfileChartCommands.ModeCommand.PerformChangeSelectedValue(ProfileChartModeIndex.Radius);
				var radius = profile.ChartController.RadiusController;
				var result = profile.MeasureProfile(new Point(0, 1), new Point(5, 1), false);

				var condition = radius.GetMeasurementCondition();
				var points = (System.Collections.Generic.List<double>)condition.GetType().GetProperty("Points").GetValue(condition);
				points.Add(-result.IndexToX(2));
				points.Add(result.IndexToX(2));
				var args = new MeasurementConditionRestoreArgs();
				radius.RestoreMeasurementCondition(condition, args);

				Assert.Equal(MeasurementConditionRestoreArgs.Statuses.Failed, args.Status);
				Assert.Equal(0, radius.PointedCount);
			});
		}

		[Theory]
		[InlineData(D3DocumentFormMode.ShowD3)]
		[InlineData(D3DocumentFormMode.ShowD3D2)]
		public void SlicerPositionIsRememberedAndPutBack(D3DocumentFormMode mode)
		{
			InProfileMode(mode, (profile, document, commands, window, state) =>
			{
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);
				commands.D3ProfileCommands.MemoryCommand.PerformClick();
				profile.SetProfileLinePosition(new Point(2, 0), new Point(2, 2), false);
				Assert.Equal(new Point(2, 0), document.LastProfileLine.Location.Start);

				commands.D3ProfileCommands.RestoreCommand.PerformClick();
				Assert.Equal(new Point(0, 1), document.LastProfileLine.Location.Start);
				Assert.Equal(new Point(5, 1), document.LastProfileLine.Location.End);
			});
		}

		[Fact]
		public void TwoDimensionalCommandsSpreadTheLineTurnItAndShowTheHistory()
		{
			InProfileMode(D3DocumentFormMode.ShowD2, (profile, document, commands, window, state) =>
			{
				var chart = window.ProfileChartControl.ChartControls.Chart;
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);

				// Three lines around the drawn one: rows 0, 1 and 2 are averaged.
				commands.D2ProfileCommands.LineCountCommand.Value = 3;
				commands.ResultListCommands.AddCommand.PerformClick();
				var first = Assert.Single(document.Results.OfType<ProfileResult>());
				Assert.Equal(3, first.ProfileLine.LineWidth);
				commands.D2ProfileCommands.LineCountCommand.Value = 1;

				// The two-point line setting is kept in the profile state.
				commands.D2ProfileCommands.LineThroughTwoPointsCommand.Checked = true;
				Assert.True(state.LineThroughTwoPoints);

				// A slanted line turned horizontal inside the image.
				profile.SetProfileLinePosition(new Point(0, 0), new Point(5, 2), false);
				commands.ProfileCommands.ProfileLineHorizontalCommand.PerformClick();
				Assert.True(document.LastProfileLine.Location.IsHorizontal);

				// With the history the chart shows the added profile beside the current one.
				int series = chart.Series.Count;
				commands.ProfileChartCommands.ShowHistoryCommand.Checked = true;
				Assert.Equal(series + 1, chart.Series.Count);

				// Parallel lines: measure lines at right angles to a base line, which can be drawn anew.
				commands.D2ProfileCommands.ParallelLinesCommand.Checked = true;
				Assert.True(commands.D2ProfileCommands.SetNewBaseLineCommand.Enabled);
				profile.SetProfileLinePosition(new Point(2, 0), new Point(2, 2), false);
				Assert.Equal(new[] { 200.0, 210, 220 }, profile.MeasureProfile(new Point(2, 0), new Point(2, 2), false).AveHeightList);
			});
		}

		// The 2D palette's height-measurement toggles show the point-height points and the
		// extended results' points and figures as the point-height modes draw them.
		[Fact]
		public void HeightMeasuredPointAndFigureTogglesShowThePointHeightDrawings()
		{
			InProfileMode(D3DocumentFormMode.ShowD2, (profile, document, commands, window, state) =>
			{
				var point = new D2PointHeightResultDrawer(document.Results);
				var circle = new D2CircleResultDrawer(document.Results);
				document.MeasurementResultFigureDrawers.Add(point);
				document.MeasurementResultFigureDrawers.Add(circle);
				var pointCommand = commands.D2ProfileCommands.HeightMeasuredPointVisibleCommand;
				var figureCommand = commands.D2ProfileCommands.HeightMeasuredFigureVisibleCommand;

				pointCommand.Checked = true;
				figureCommand.Checked = true;
				figureCommand.Checked = false;
				Assert.True(point.Enabled);
				Assert.True(circle.Enabled && circle.HeightMeasurementPosVisible && !circle.FigureVisible);

				pointCommand.Checked = false;
				figureCommand.Checked = true;
				Assert.False(point.Enabled);
				Assert.True(circle.Enabled && !circle.HeightMeasurementPosVisible && circle.FigureVisible);

				figureCommand.Checked = false;
				Assert.False(circle.Enabled);
			});
		}

		// The direct profile (the height curve drawn along the measuring line) follows its toggle.
		[Fact]
		public void DirectProfileToggleDrawsTheProfileAlongTheLine()
		{
			InProfileMode(D3DocumentFormMode.ShowD2, (profile, document, commands, window, state) =>
			{
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);
				var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
				var models = (ProfileResultModelController)typeof(ProfileController).GetField("profileResultModelController", flags).GetValue(profile);
				var measuring = models.D2ModelDrawer.MeasuringProfileLine;
				object line = measuring.GetType().GetProperty("Line").GetValue(measuring);
				var drawn = (MiraTo.M3DApp.Profile.D2.D2ProfileLine)line.GetType().GetField("drawingMeasureLine", flags).GetValue(line);
				System.Func<bool, bool> drawWith = visible =>
				{
					commands.D2ProfileCommands.VisibleDirectProfileCommand.Checked = visible;
					using (var bitmap = new Bitmap(40, 40))
					using (var g = Graphics.FromImage(bitmap))
					{
						measuring.Draw(g, new Rectangle(0, 0, 40, 40));
					}
					return drawn.VisibleProfile;
				};
				Assert.True(drawWith(true));
				Assert.False(drawWith(false));
			});
		}

		// A chart restore that changes the view waits for the queued chart updates; when no
		// sub-controller reports, the chart controller finishes it once. One that changes
		// nothing is left open for the document manager to finish.
		[Fact]
		public void ChartRestoreFinishesOnceWithoutASubControllerReport()
		{
			InProfileMode(D3DocumentFormMode.ShowD2, (profile, document, commands, window, state) =>
			{
				var magnification = commands.ProfileChartCommands.HorizontalMagnificationCommand;
				magnification.Value = 2;
				var condition = profile.ChartController.GetMeasurementCondition();

				var unchanged = new MeasurementConditionRestoreArgs();
				profile.ChartController.RestoreMeasurementCondition(condition, unchanged);
				Assert.Equal(MeasurementConditionRestoreArgs.Statuses.None, unchanged.Status);

				magnification.Value = 3;
				var args = new MeasurementConditionRestoreArgs();
				int finished = 0;
				args.Finished += (sender, e) => finished++;
				profile.ChartController.RestoreMeasurementCondition(condition, args);
				Assert.Equal(MeasurementConditionRestoreArgs.Statuses.Waiting, args.Status);
				Application.DoEvents();
				Assert.Equal(MeasurementConditionRestoreArgs.Statuses.Successed, args.Status);
				Assert.Equal(1, finished);
				Assert.Equal(2, magnification.Value);
			});
		}

		// The location command asks for the line's ends (starting from the current line) and
		// measures the line drawn there.
		[Fact]
		public void LocationDialogMovesTheLineToTheEndsEntered()
		{
			InProfileMode(D3DocumentFormMode.ShowD2, (profile, document, commands, window, state) =>
			{
				profile.SetProfileLinePosition(new Point(0, 1), new Point(5, 1), false);
				Point shownStart = Point.Empty;
				var timer = new Timer { Interval = 50 };
				timer.Tick += (sender, e) =>
				{
					var dialog = Application.OpenForms.OfType<ProfileLineLocationSettingForm>().FirstOrDefault();
					if (dialog != null && dialog.Visible)
					{
						timer.Dispose();
						shownStart = dialog.Start;
						dialog.Start = new Point(2, 0);
						dialog.End = new Point(2, 2);
						dialog.AcceptButton.PerformClick();
					}
				};
				timer.Start();

				commands.ProfileCommands.ProfileLineLocationCommand.PerformClick();

				Assert.Equal(new Point(0, 1), shownStart);
				Assert.Equal(new Point(2, 0), document.LastProfileLine.Location.Start);
				Assert.Equal(new Point(2, 2), document.LastProfileLine.Location.End);
			});
		}
	}
}
