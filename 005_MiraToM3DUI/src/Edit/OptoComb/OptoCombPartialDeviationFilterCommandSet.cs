/*
 * Bundles the partial deviation filter's execute command with a filter size selection and two
 * decimal-valued components, one for the deviation value and one exposed as RepetationCommand. All
 * four are read through properties only.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit.OptoComb
{
    public class OptoCombPartialDeviationFilterCommandSet
    {
        private CommandComponent executeCommand;

        /// <summary>
        /// Shares the OptoCombFilterSize selection type with the invalid value removal filter set.
        /// </summary>
        private SelectedCommandComponent<OptoCombFilterSize> filterSizeCommand;

        private DecimalValuedCommandComponent deviationValueCommand;

        private DecimalValuedCommandComponent repetationCommand;

        /// <summary>
        /// Arguments are stored in the order given, with no validation; the properties return them
        /// unchanged and no setter exists, so the grouping is fixed after construction.
        /// </summary>
        public OptoCombPartialDeviationFilterCommandSet(
            CommandComponent executeCommand,
            SelectedCommandComponent<OptoCombFilterSize> filterSizeCommand,
            DecimalValuedCommandComponent deviationValueCommand,
            DecimalValuedCommandComponent repetationCommand)
        {
            this.executeCommand = executeCommand;
            this.filterSizeCommand = filterSizeCommand;
            this.deviationValueCommand = deviationValueCommand;
            this.repetationCommand = repetationCommand;
        }
        public CommandComponent ExecuteCommand
        {
            get
            {
                return executeCommand;
            }
        }
        public SelectedCommandComponent<OptoCombFilterSize> FilterSizeCommand
        {
            get
            {
                return filterSizeCommand;
            }
        }
        public DecimalValuedCommandComponent DeviationValueCommand
        {
            get
            {
                return deviationValueCommand;
            }
        }
        public DecimalValuedCommandComponent RepetationCommand
        {
            get
            {
                return repetationCommand;
            }
        }
    }
}
