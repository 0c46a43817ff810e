/*
 * Groups eight command objects for a profile view: the constructor creates each one once, and
 * read-only properties hand out those same instances. Three are plain CommandComponent objects
 * (memory, restore, setting) and five are CheckedCommandComponent objects. Every caller reading a
 * property gets the shared object, so any state held on a command is seen by all code that uses
 * this set.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile.D3
{
    public class D3ProfileCommandSet
    {
        /// <summary>
        /// These fields are assigned only in the constructor and no setter exists, so each keeps
        /// one instance for the life of the set.
        /// </summary>
        private CommandComponent memoryCommand;
        private CommandComponent restoreCommand;
        private CheckedCommandComponent showProfileMarkCommand;
        private CheckedCommandComponent labelVisibleCommand;
        private CommandComponent settingCommand;
        private CheckedCommandComponent pointHeightLabelVisibleCommand;
        private CheckedCommandComponent horizontalCursorVisibleCommand;
        private CheckedCommandComponent verticalCursorVisibleCommand;

        /// <summary>
        /// Creates all eight commands up front, so no property ever returns null, even before
        /// anything is wired to them.
        /// </summary>
        public D3ProfileCommandSet()
        {
            memoryCommand = new CommandComponent();
            restoreCommand = new CommandComponent();
            showProfileMarkCommand = new CheckedCommandComponent();
            labelVisibleCommand = new CheckedCommandComponent();
            settingCommand = new CommandComponent();
            pointHeightLabelVisibleCommand = new CheckedCommandComponent();
            horizontalCursorVisibleCommand = new CheckedCommandComponent();
            verticalCursorVisibleCommand = new CheckedCommandComponent();
        }

        /// <summary>
        /// Returns the stored instance rather than a new one, so two reads give the same object.
        /// </summary>
        public CommandComponent MemoryCommand
        {
            get
            {
                return memoryCommand;
            }
        }

        public CommandComponent RestoreCommand
        {
            get
            {
                return restoreCommand;
            }
        }

        /// <summary>
        /// The five checked commands are exposed as CheckedCommandComponent rather than the base
        /// type, keeping their specific members reachable without a cast.
        /// </summary>
        public CheckedCommandComponent ShowProfileMarkCommand
        {
            get
            {
                return showProfileMarkCommand;
            }
        }

        public CheckedCommandComponent LabelVisibleCommand
        {
            get
            {
                return labelVisibleCommand;
            }
        }

        public CommandComponent SettingCommand
        {
            get
            {
                return settingCommand;
            }
        }

        public CheckedCommandComponent PointHeightLabelVisibleCommand
        {
            get
            {
                return pointHeightLabelVisibleCommand;
            }
        }

        public CheckedCommandComponent HorizontalCursorVisibleCommand
        {
            get
            {
                return horizontalCursorVisibleCommand;
            }
        }

        /// <summary>
        /// Like every other property here, this has no setter, so callers cannot swap in a
        /// different command object.
        /// </summary>
        public CheckedCommandComponent VerticalCursorVisibleCommand
        {
            get
            {
                return verticalCursorVisibleCommand;
            }
        }
    }
}
