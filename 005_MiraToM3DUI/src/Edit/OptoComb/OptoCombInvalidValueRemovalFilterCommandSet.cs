/*
 * Bundles the invalid value removal filter's execute command with its settings: a filter type
 * selection, a filter size selection and a remove-all check component. Callers reach all four only
 * through the read-only properties.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit.OptoComb
{
    public class OptoCombInvalidValueRemovalFilterCommandSet
    {
        private CommandComponent executeCommand;

        /// <summary>
        /// Selection component whose choices are OptoCombInvalidValueRemovalFilterType values.
        /// </summary>
        private SelectedCommandComponent<OptoCombInvalidValueRemovalFilterType> filterTypeCommand;

        /// <summary>
        /// Uses the same OptoCombFilterSize selection type as the partial deviation filter set.
        /// </summary>
        private SelectedCommandComponent<OptoCombFilterSize> filterSizeCommand;

        private CheckedCommandComponent removeAllCommand;

        /// <summary>
        /// Keeps each argument as given, without null checks; the four properties return the same
        /// components and have no setters, so the grouping is fixed once built.
        /// </summary>
        public OptoCombInvalidValueRemovalFilterCommandSet(CommandComponent executeCommand,SelectedCommandComponent<OptoCombInvalidValueRemovalFilterType> filterTypeCommand, SelectedCommandComponent<OptoCombFilterSize> filterSizeCommand, CheckedCommandComponent removeAllCommand)
        {
            this.executeCommand = executeCommand;
            this.filterTypeCommand = filterTypeCommand;
            this.filterSizeCommand = filterSizeCommand;
            this.removeAllCommand = removeAllCommand;
        }
        public CommandComponent ExecuteCommand
        {
            get
            {
                return executeCommand;
            }
        }
        public SelectedCommandComponent<OptoCombInvalidValueRemovalFilterType> FilterTypeCommand
        {
            get
            {
                return filterTypeCommand;
            }
        }
        public SelectedCommandComponent<OptoCombFilterSize> FilterSizeCommand
        {
            get
            {
                return filterSizeCommand;
            }
        }
        public CheckedCommandComponent RemoveAllCommand
        {
            get
            {
                return removeAllCommand;
            }
        }

    }
}
