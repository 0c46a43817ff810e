/*
 * Declares command sets for the SyteVex tool. An averaging set has a measure command and two
 * bounded numeric values, a circle set has a clear command and a method choice, and a
 * comparison-profile set has register-basis, measure and load commands. A top-level set
 * implementing IExtendProfileCommandSet adds its own method choice and config command and bundles
 * the other three, which the caller must build first and pass in; after construction everything is
 * reached through plain getters.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Profile.Extend.SyteVex
{
    /// <summary>
    /// テーパーゲージ平均算出
    /// </summary>
    public class ExtendSyteVexAverageCommandSet
    {
        /// <summary>
        /// Each component is created here, so MeasureCommand, PitchValueCommand and
        /// LineValueCommand are non-null from construction on.
        /// </summary>
        public ExtendSyteVexAverageCommandSet()
        {
            measureCommand = new CommandComponent();

            pitchValueCommand = new FunctionalValuedCommandComponent();
            // Only the step, lower bound and starting value are set for the pitch value; its
            // maximum and decimal places keep whatever defaults FunctionalValuedCommandComponent
            // has.
            pitchValueCommand.Increment = 1;
            pitchValueCommand.Minimum = 1;
            pitchValueCommand.Value = 1;

            // The line value allows whole numbers only (DecimalPlaces 0) between 1 and 50 with a
            // step of 2; Value is assigned last, after the bounds and SetCoefficient(2, 1), so it
            // is set against the finished configuration.
            lineValueCommand = new FunctionalValuedCommandComponent();
            lineValueCommand.DecimalPlaces = 0;
            lineValueCommand.Maximum = 50;
            lineValueCommand.Minimum = 1;
            lineValueCommand.Increment = 2;
            lineValueCommand.SetCoefficient(2, 1);
            lineValueCommand.Value = 1;

        }

        private CommandComponent measureCommand;
        public CommandComponent MeasureCommand
        {
            get { return measureCommand; }
        }

        private FunctionalValuedCommandComponent pitchValueCommand;
        public FunctionalValuedCommandComponent PitchValueCommand
        {
            get { return pitchValueCommand; }
        }

        private FunctionalValuedCommandComponent lineValueCommand;
        public FunctionalValuedCommandComponent LineValueCommand
        {
            get { return lineValueCommand; }
        }
        /// <summary>
        /// Not created here: it stays null until a caller assigns a control through the setter, so
        /// readers must allow for null.
        /// </summary>
        private Control pitchUnitDisplayControl;
        public Control PitchUnitDisplayControl
        {
            get { return pitchUnitDisplayControl; }
            set { this.pitchUnitDisplayControl = value; }
        }
    }

    public class ExtendSyteVexCircleCommandSet
    {
        public ExtendSyteVexCircleCommandSet()
        {
            clearCommand = new CommandComponent();
            // No initial selection is set, unlike the VelteTro method choice, so the selected
            // value starts at whatever SelectedCommandComponent gives by default.
            methodsCommand = new SelectedCommandComponent<ExtendSyteVexCircleMethods>();
        }
        private CommandComponent clearCommand;
        public CommandComponent ClearCommand
        {
            get { return clearCommand; }
        }
        private SelectedCommandComponent<ExtendSyteVexCircleMethods> methodsCommand;
        public SelectedCommandComponent<ExtendSyteVexCircleMethods> MethodCommand
        {
            get { return methodsCommand; }
        }


    }


    public class ExtendSyteVexCommandSet : IExtendProfileCommandSet
    {
        /// <summary>
        /// Only the method choice and config command are created here; the three sub-sets are
        /// stored as given, with no null checks, so each getter returns exactly the instance the
        /// caller passed in.
        /// </summary>
        public ExtendSyteVexCommandSet(ExtendSyteVexComparisonCommandSet comparisonProfileCommands,
                                    ExtendSyteVexCircleCommandSet circleCommands,
                                    ExtendSyteVexAverageCommandSet averageCommands)
        {
            methodCommand = new SelectedCommandComponent<ExtendSyteVexMethods>();
            configCommand = new CommandComponent();

            this.comparisonProfileCommands = comparisonProfileCommands;
            this.circleCommands = circleCommands;
            this.averageCommands = averageCommands;
        }

        private SelectedCommandComponent<ExtendSyteVexMethods> methodCommand;
        public SelectedCommandComponent<ExtendSyteVexMethods> MethodCommand
        {
            get { return methodCommand; }
        }
        private CommandComponent configCommand;
        public CommandComponent ConfigCommand
        {
            get { return configCommand; }
        }

        private ExtendSyteVexComparisonCommandSet comparisonProfileCommands;
        public ExtendSyteVexComparisonCommandSet ComparisonProfileCommands
        {
            get { return comparisonProfileCommands; }

        }

        private ExtendSyteVexCircleCommandSet circleCommands;
        public ExtendSyteVexCircleCommandSet CircleCommands
        {
            get { return circleCommands; }
        }
        private ExtendSyteVexAverageCommandSet averageCommands;
        public ExtendSyteVexAverageCommandSet AverageCommands
        {
            get { return averageCommands; }
        }

    }

    /// <summary>
    /// テーパーゲージ比較プロファイルコマンドセット
    /// </summary>
    public class ExtendSyteVexComparisonCommandSet
    {
        /// <summary>
        /// All three commands are created up front; this set does not implement
        /// IExtendProfileCommandSet itself and can be reached through
        /// ExtendSyteVexCommandSet.ComparisonProfileCommands.
        /// </summary>
        public ExtendSyteVexComparisonCommandSet()
        {
            registerBasisCommand = new CommandComponent();
            measureCommand = new CommandComponent();
            loadCommand = new CommandComponent();
        }

        CommandComponent registerBasisCommand;
        public CommandComponent RegisterBasisCommand
        {
            get { return registerBasisCommand; }
        }

        CommandComponent measureCommand;
        public CommandComponent MeasureCommand
        {
            get { return measureCommand; }
        }

        CommandComponent loadCommand;
        public CommandComponent LoadCommand
        {
            get { return loadCommand; }
        }
    }
}
