/*
 * Groups the reflection intensity range filter's execute command with decimal-valued components
 * for its lower and upper limits, exposed through read-only properties.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit.OptoComb
{
    public class OptoCombReflectionIntensityRangeFilterCommandSet
    {
        private CommandComponent executeCommand;

        private DecimalValuedCommandComponent lowerLimitValueCommand;

        private DecimalValuedCommandComponent upperLimitValueCommand;

        /// <summary>
        /// Stores both limit components as given; nothing here compares the two limits or checks
        /// for null, and the getters return exactly what was passed in.
        /// </summary>
        public OptoCombReflectionIntensityRangeFilterCommandSet(CommandComponent executeCommand, DecimalValuedCommandComponent lowerLimitValueCommand, DecimalValuedCommandComponent upperLimitValueCommand)
        {
            this.executeCommand = executeCommand;
            this.lowerLimitValueCommand = lowerLimitValueCommand;
            this.upperLimitValueCommand = upperLimitValueCommand;
        }
        public CommandComponent ExecuteCommand
        {
            get
            {
                return executeCommand;
            }
        }
        public DecimalValuedCommandComponent LowerLimitValueCommand
        {
            get
            {
                return lowerLimitValueCommand;
            }
        }

        public DecimalValuedCommandComponent UpperLimitValueCommand
        {
            get
            {
                return upperLimitValueCommand;
            }
        }
    }
}
