/*
 * Groups the execute command with two decimal-valued components for the Gaussian filter size in X
 * and Y, so callers receive the filter's controls as one object.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit.OptoComb
{
    public class OptoCombGaussianFilterCommandSet
    {
        private CommandComponent executeCommand;

        private DecimalValuedCommandComponent filterSizeXValueCommand;

        private DecimalValuedCommandComponent filterSizeYValueCommand;

        /// <summary>
        /// Stores the three components as passed, with no null check; the getters return them
        /// unchanged, and nothing in the class reassigns them.
        /// </summary>
        public OptoCombGaussianFilterCommandSet(CommandComponent executeCommand, DecimalValuedCommandComponent filterSizeXValueCommand, DecimalValuedCommandComponent filterSizeYValueCommand)
        {
            this.executeCommand = executeCommand;
            this.filterSizeXValueCommand = filterSizeXValueCommand;
            this.filterSizeYValueCommand = filterSizeYValueCommand;
        }
        public CommandComponent ExecuteCommand
        {
            get
            {
                return executeCommand;
            }
        }
        public DecimalValuedCommandComponent FilterSizeXValueCommand
        {
            get
            {
                return filterSizeXValueCommand;
            }
        }

        public DecimalValuedCommandComponent FilterSizeYValueCommand
        {
            get
            {
                return filterSizeYValueCommand;
            }
        }
    }
}
