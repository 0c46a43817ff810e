/*
 * Holds a fixed set of four command components: one that selects among RoiIndex values, one plain,
 * and two checked. All four are created together in the constructor and have no setters, so every
 * caller sharing this object gets the same instances to wire handlers to.
 */
namespace MiraTo.M3DUI.AreaHeight
{
	using MiraTo.M3DUI.CommandComponents;

  public class AreaHeightCommandSet
	{
    private SelectedCommandComponent<RoiIndex> roiCommand;
    private CommandComponent settingCommand;
    private CheckedCommandComponent labelVisibleCommand;
    private CheckedCommandComponent allMeasurementAreaVisibleCommand;

    public AreaHeightCommandSet()
    {
      roiCommand = new SelectedCommandComponent<RoiIndex>();
      settingCommand = new CommandComponent();
      labelVisibleCommand = new CheckedCommandComponent();
      allMeasurementAreaVisibleCommand = new CheckedCommandComponent();
    }

    public SelectedCommandComponent<RoiIndex> RoiCommand { get { return roiCommand; } }

    public CommandComponent SettingCommand { get { return settingCommand; } }

    public CheckedCommandComponent LabelVisibleCommand { get { return labelVisibleCommand; } }

    public CheckedCommandComponent AllMeasurementAreaVisibleCommand { get { return allMeasurementAreaVisibleCommand; } }
	}
}
