/*
 * Holds the commands for the relative point measurement: two plain commands, two decimal-valued
 * commands for the X and Y position, and three checked commands for label, all-figure and
 * all-point visibility. The constructor creates each component, and every caller that reads a
 * property gets the same instance.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.PointHeightEx.RelativePoint
{
    public class RelativePointCommandSet
    {
        public RelativePointCommandSet()
        {
            this.addResultCommand = new CommandComponent();
            // X and Y are separate decimal-valued components, so each axis keeps its own value
            // apart from the other.
            this.relativePositionXCommand = new DecimalValuedCommandComponent();
            this.relativePositionYCommand = new DecimalValuedCommandComponent();
            this.settingCommand = new CommandComponent();
            this.labelVisibleCommand = new CheckedCommandComponent();
            this.allMeasurementFigureVisibleCommand = new CheckedCommandComponent();
            this.allMeasurementPointVisibleCommand = new CheckedCommandComponent();
        }

        private CommandComponent addResultCommand;
        public CommandComponent AddResultCommand
        {
            get { return this.addResultCommand; }
        }

        private DecimalValuedCommandComponent relativePositionXCommand;
        public DecimalValuedCommandComponent RelativePositionXCommand
        {
            get { return this.relativePositionXCommand; }
        }

        private DecimalValuedCommandComponent relativePositionYCommand;
        public DecimalValuedCommandComponent RelativePositionYCommand
        {
            get { return this.relativePositionYCommand; }
            // This is the only property here with a setter. After an assignment, later reads
            // return the new component, while code that read the earlier one still holds that
            // earlier instance.
            set { this.relativePositionYCommand = value; }
        }

        private CommandComponent settingCommand;
        public CommandComponent SettingCommand
        {
            get { return this.settingCommand; }
        }

        private CheckedCommandComponent labelVisibleCommand;
        public CheckedCommandComponent LabelVisibleCommand
        {
            get { return this.labelVisibleCommand; }
        }

        private CheckedCommandComponent allMeasurementFigureVisibleCommand;
        public CheckedCommandComponent AllMeasurementFigureVisibleCommand
        {
            get { return this.allMeasurementFigureVisibleCommand; }
        }

        private CheckedCommandComponent allMeasurementPointVisibleCommand;
        public CheckedCommandComponent AllMeasurementPointVisibleCommand
        {
            get { return this.allMeasurementPointVisibleCommand; }
        }
    }
}
