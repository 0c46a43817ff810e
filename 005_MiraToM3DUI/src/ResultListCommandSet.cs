/*
 * Groups seven result-list command components in one object: two come from the caller and five are
 * created here. Each one can be reached through its own property and through All. Every getter
 * returns the same instance, so a change made to a component through a property also shows through
 * All.
 */
using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Holds the result-list commands: adding, automatic adding, removing, filtering, CSV output and settings.
    /// </summary>
    public class ResultListCommandSet
    {
        /// <summary>
        /// Stored exactly as passed, so the caller may share it with other code. Null is not
        /// checked: it would be stored and also listed in All.
        /// </summary>
        private CommandComponent add;
        private CommandComponent saveCsv;
        private CheckedCommandComponent autoAdd;
        private CommandComponent remove;
        private CommandComponent removeAll;
        private SelectedCommandComponent<ResultListFilterIndex> filter;
        private CommandComponent settings;
        /// <summary>
        /// Holds the same references as the fields, in this order: add, saveCsv, autoAdd, remove,
        /// removeAll, filter, settings. It is filled only in the constructor, so All never grows or
        /// changes order.
        /// </summary>
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored as given; the order of adding fixes the order All returns.
        /// </summary>
        public ResultListCommandSet(CommandComponent _add,
                                CommandComponent _saveCsv)
        {
            add = _add;
            saveCsv = _saveCsv;
            // These five components are created for each instance, so two sets never share them.
            autoAdd = new CheckedCommandComponent();
            remove = new CommandComponent();
            removeAll = new CommandComponent();
            filter = new SelectedCommandComponent<ResultListFilterIndex>();
            settings = new CommandComponent();
            commands = new List<ICommandComponent>();
            commands.Add(add);
            commands.Add(saveCsv);
            commands.Add(autoAdd);
            commands.Add(remove);
            commands.Add(removeAll);
            commands.Add(filter);
            commands.Add(settings);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            get { return commands.ToArray(); }
        }

        /// <summary>
        /// Each property returns the instance stored in the constructor, which is the same object
        /// listed in All. No field is reassigned after construction.
        /// </summary>
        public CommandComponent AddCommand
        {
            get { return add; }
        }
        public CommandComponent SaveCsvCommand
        {
            get { return saveCsv; }
        }
        public CheckedCommandComponent AutoAddCommand
        {
            get { return autoAdd; }
        }
        public CommandComponent RemoveCommand
        {
            get { return remove; }
        }
        public CommandComponent RemoveAllCommand
        {
            get { return removeAll; }
        }
        public SelectedCommandComponent<ResultListFilterIndex> FilterCommand
        {
            get { return filter; }
        }
        public CommandComponent Settings
        {
            get { return settings; }
        }
    }
}
