/*
 * Builds the command set for the simple profile view on top of ProfileCommandSet. Each toggle,
 * selection, valued, plain and nested command set is created once and exposed as a get-only
 * property. The parameterless constructor sets the line-count bounds, selects the Free line-edit
 * mode and disables most commands. The other constructor runs that setup first and then swaps in
 * an export command supplied by the caller.
 */
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DUI.SimpleProfile
{
	public class SimpleProfileCommandSet : ProfileCommandSet
	{
		/// <summary>
		/// The constructor copies these bounds into LineCountCommand, so the line count ranges from
		/// 1 to 100.
		/// </summary>
		private const int LineCountMin = 1;
		private const int LineCountMax = 100;
		public CheckedCommandComponent ApplyCorrectCommand { get; } = new CheckedCommandComponent();
		public CommandComponent CorrectSlopeCommand { get; } = new CommandComponent();
		public ChartMagnificationCommandSet ChartMagnificationCommands { get; } = new ChartMagnificationCommandSet();
		public CheckedCommandComponent ShowMeasureFigureCommand { get; } = new CheckedCommandComponent();
		public CheckedCommandComponent ShowHistoryCommand { get; } = new CheckedCommandComponent();
		public SelectedCommandComponent<SimpleProfileLineEditModeIndex> LineEditModeCommand { get; } = new SelectedCommandComponent<SimpleProfileLineEditModeIndex>();
		public ValuedCommandComponent LineCountCommand { get; } = new ValuedCommandComponent();
		public CheckedCommandComponent ShowHorizontalCursorCommand { get; } = new CheckedCommandComponent();
		public CheckedCommandComponent ShowVerticalCursorCommand { get; } = new CheckedCommandComponent();
		public SelectedCommandComponent<SimpleProfileMeasurementModeIndex> MeasurementModeCommand { get; } = new SelectedCommandComponent<SimpleProfileMeasurementModeIndex>();

		public CommandComponent ExportToExcelCommand { get; } = new CommandComponent();
		public CommandComponent GraphSettingCommand { get; } = new CommandComponent();
		public CommandComponent ApplyGraphRangeCommand { get; } = new CommandComponent();
		public SimpleProfileHeightCommandSet HeightCommands { get; } = new SimpleProfileHeightCommandSet();
		public SimpleProfileStepHighCommandSet StepHighCommands { get; } = new SimpleProfileStepHighCommandSet();
		public SimpleProfileAngleCommandSet AngleCommands { get; } = new SimpleProfileAngleCommandSet();
		public SimpleProfileRoughnessCommandSet RoughnessCommands { get; } = new SimpleProfileRoughnessCommandSet();
		public SimpleProfileComparisonCommandSet ComparisonCommands { get; } = new SimpleProfileComparisonCommandSet();
		public SimpleProfileCircleCommandSet CircleCommands { get; } = new SimpleProfileCircleCommandSet();
		public CommandComponent FixProfileLineCommand { get; } = new CommandComponent();

		public SimpleProfileCommandSet()
		{
			LineCountCommand.Minimum = LineCountMin;
			LineCountCommand.Maximum = LineCountMax;
			// Line editing starts in Free mode. ExportToExcel, ApplyGraphRange, MeasurementMode
			// and the nested height, step, angle, roughness, comparison and circle sets are not
			// disabled here and keep their component defaults.
			LineEditModeCommand.SelectedValue = SimpleProfileLineEditModeIndex.Free;
			LineEditModeCommand.Enabled = false;
			LineCountCommand.Enabled = false;
			ShowVerticalCursorCommand.Enabled = false;
			ShowHorizontalCursorCommand.Enabled = false;
			ApplyCorrectCommand.Enabled = false;
			CorrectSlopeCommand.Enabled = false;
			ChartMagnificationCommands.SetEnabled(false);
			ShowHistoryCommand.Enabled = false;
			ShowMeasureFigureCommand.Enabled = false;
			GraphSettingCommand.Enabled = false;
			FixProfileLineCommand.Enabled = false;
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so every default above applies. The
		/// supplied command then replaces the one created by the initializer and keeps whatever
		/// Enabled state it already has.
		/// </summary>
		public SimpleProfileCommandSet(CommandComponent exportToExcelCommand) : this()
		{
			ExportToExcelCommand = exportToExcelCommand;
		}
	}
}
