/*
 * Groups four filter command sets with undo, OK and cancel command components so they can be
 * passed around as one object. The constructor stores each argument once, and the properties only
 * read them back. There are no setters, so the grouping stays fixed for the object's lifetime.
 * Nothing here runs or links the commands.
 */
using MiraTo.M3DUI.CommandComponents;
namespace MiraTo.M3DUI.Edit.OptoComb
{
    public class OptoCombFilterCommandSet
    {
        private OptoCombGaussianFilterCommandSet gausianCommand;
        private OptoCombReflectionIntensityRangeFilterCommandSet reflectionIntensityRangeCommand;
        private OptoCombPartialDeviationFilterCommandSet partialDeviationCommand;
        private OptoCombInvalidValueRemovalFilterCommandSet invalidValueRemovelCommand;
        private CommandComponent undoCommand;
        private CommandComponent cancelCommand;
        private CommandComponent okCommand;
        /// <summary>
        /// Parameters come in the order undo, OK, cancel, unlike the field order above, so callers
        /// must pass the OK component before the cancel one. No argument is checked, so a null
        /// stays null and the matching property returns null.
        /// </summary>
        public OptoCombFilterCommandSet(OptoCombGaussianFilterCommandSet gaussian
        , OptoCombReflectionIntensityRangeFilterCommandSet reflectionIntensityRange
        , OptoCombPartialDeviationFilterCommandSet partialDeviation
        , OptoCombInvalidValueRemovalFilterCommandSet invalidValueRemovelCommand
        , CommandComponent undoCommand
        , CommandComponent okCommand
        , CommandComponent cancelCommand)
        {
            gausianCommand = gaussian;
            reflectionIntensityRangeCommand = reflectionIntensityRange;
            partialDeviationCommand = partialDeviation;
            this.invalidValueRemovelCommand = invalidValueRemovelCommand;
            this.undoCommand = undoCommand;
            this.okCommand = okCommand;
            this.cancelCommand = cancelCommand;
        }

        public OptoCombGaussianFilterCommandSet GausianCommand
        {
            get { return gausianCommand; }
        }

        public OptoCombReflectionIntensityRangeFilterCommandSet ReflectionIntensityRangeCommand
        {
            get { return reflectionIntensityRangeCommand; }
        }

        public OptoCombPartialDeviationFilterCommandSet PartialDeviationCommand
        {
            get { return partialDeviationCommand; }
        }

        public OptoCombInvalidValueRemovalFilterCommandSet InvalidValueRemovalCommand
        {
            get { return invalidValueRemovelCommand; }
        }

        public CommandComponent UndoCommand
        {
            get { return undoCommand; }
        }

        /// <summary>
        /// Returns the constructor's okCommand argument, the sixth parameter, not the field
        /// declared sixth.
        /// </summary>
        public CommandComponent OKCommand
        {
            get { return okCommand; }
        }

        public CommandComponent CancelCommand
        {
            get { return cancelCommand; }
        }
    }
}
