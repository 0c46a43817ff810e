using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Holds the help-menu commands: help and version information.
    /// </summary>
    public class HelpCommandSet
    {
        private CommandComponent help;
        private CommandComponent about;
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored as given; the order of adding fixes the order All returns.
        /// </summary>
        public HelpCommandSet(CommandComponent _help,
                          CommandComponent _about)
        {
            help = _help;
            about = _about;
            commands = new List<ICommandComponent>();
            commands.Add(help);
            commands.Add(about);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            get { return commands.ToArray(); }
        }

        public CommandComponent HelpCommand
        {
            get { return help; }
        }
        public CommandComponent AboutCommand
        {
            get { return about; }
        }
    }
}
