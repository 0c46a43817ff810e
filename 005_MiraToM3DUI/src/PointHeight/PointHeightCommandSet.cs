/*
 * Holds the three command components for the point-height controls: a checked one for setting the
 * base height, and plain ones for resetting it and for settings. Callers bind controls to them
 * through the read-only properties.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.PointHeight
{
    public class PointHeightCommandSet
    {
        /// <summary>
        /// The fields are assigned only here, so each property returns the same instance for the
        /// object's lifetime.
        /// </summary>
        public PointHeightCommandSet()
        {
            setBaseHeightCommand = new CheckedCommandComponent();
            resetBaseHeightCommand = new CommandComponent();
            settingCommand = new CommandComponent();
        }

        public CheckedCommandComponent SetBaseHeightCommand
        {
            get { return setBaseHeightCommand; }
        }
        private CheckedCommandComponent setBaseHeightCommand;

        public CommandComponent ResetBaseHeightCommand
        {
            get { return resetBaseHeightCommand; }
        }
        private CommandComponent resetBaseHeightCommand;

        public CommandComponent SettingCommand
        {
            get { return settingCommand; }
        }
        private CommandComponent settingCommand;
    }
}
