using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.PointHeightEx.Circle
{
    /// <summary>
    /// Commands of the circle measurement palette: display of the measured figures, points and labels, settings and clearing the picked points.
    /// </summary>
    public class CircleCommandSet
    {
        public CircleCommandSet()
        {
            // Each command is created per set, so the palette and the controller share exactly these instances.
            this.allMeasurementFigureVisibleCommand = new CheckedCommandComponent();
            this.allMeasurementPointVisibleCommand = new CheckedCommandComponent();
            this.labelVisibleCommand = new CheckedCommandComponent();
            this.settingCommand = new CommandComponent();
            this.clearPointsCommand = new CommandComponent();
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

        private CheckedCommandComponent labelVisibleCommand;
        public CheckedCommandComponent LabelVisibleCommand
        {
            get { return this.labelVisibleCommand; }
        }

        private CommandComponent settingCommand;
        public CommandComponent SettingCommand
        {
            get { return this.settingCommand; }
        }

        private CommandComponent clearPointsCommand;
        public CommandComponent ClearPointsCommand
        {
            get { return this.clearPointsCommand; }
        }
    }
}
