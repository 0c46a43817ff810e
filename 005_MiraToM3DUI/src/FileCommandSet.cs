/*
 * Holds nine file-related command components and exposes each one through its own read-only
 * property, plus an All array that lists them in one fixed order. The internal constructor stores
 * the nine components it is given. It then appends them to a list in the order open, save, save
 * as, close, save image, export, information, recent files, exit. The public parameterless
 * constructor chains to it with a new CommandComponent for every slot. Nothing in the class
 * reassigns the fields or the list after construction, so the properties and All keep returning
 * the same instances.
 */
using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    public class FileCommandSet
    {
        private CommandComponent openCommand;
        private CommandComponent saveCommand;
        private CommandComponent saveAsCommand;
        private CommandComponent closeCommand;
        private CommandComponent saveImageCommand;
        private CommandComponent exportToExcelCommand;
        private CommandComponent informationCommand;
        private CommandComponent recentFilesCommand;
        private CommandComponent exitCommand;
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored without any null check, so a null passed here becomes a null
        /// property value and a null entry in All at that command's position.
        /// </summary>
        internal FileCommandSet(CommandComponent _openCommand,
                                CommandComponent _saveCommand,
                                CommandComponent _saveAsCommand,
                                CommandComponent _closeCommand,
                                CommandComponent _saveImageCommand,
                                CommandComponent _exportToExcelCommand,
                                CommandComponent _informationCommand,
                                CommandComponent _recentFilesCommand,
                                CommandComponent _exitCommand)
        {
            openCommand = _openCommand;
            saveCommand = _saveCommand;
            saveAsCommand = _saveAsCommand;
            closeCommand = _closeCommand;
            saveImageCommand = _saveImageCommand;
            exportToExcelCommand = _exportToExcelCommand;
            informationCommand = _informationCommand;
            recentFilesCommand = _recentFilesCommand;
            exitCommand = _exitCommand;
            // The order of these Add calls sets the order of All. A new command needs its own
            // field, parameter, Add call and property, or All and the properties fall out of step.
            commands = new List<ICommandComponent>();
            commands.Add(openCommand);
            commands.Add(saveCommand);
            commands.Add(saveAsCommand);
            commands.Add(closeCommand);
            commands.Add(saveImageCommand);
            commands.Add(exportToExcelCommand);
            commands.Add(informationCommand);
            commands.Add(recentFilesCommand);
            commands.Add(exitCommand);
        }

        /// <summary>
        /// Every slot gets its own new default CommandComponent, so a set built this way has no
        /// null commands.
        /// </summary>
        public FileCommandSet() : this(new CommandComponent(),
                                       new CommandComponent(),
                                       new CommandComponent(),
                                       new CommandComponent(),
                                       new CommandComponent(),
                                       new CommandComponent(),
                                       new CommandComponent(),
                                       new CommandComponent(),
                                       new CommandComponent())
        {
        }

        public ICommandComponent[] All
        {
            // ToArray builds a new array on each call, so a caller that changes the returned array
            // leaves the set untouched; the elements are the same objects the properties return.
            get { return commands.ToArray(); }
        }

        public CommandComponent OpenCommand
        {
            get { return openCommand; }
        }
        public CommandComponent SaveCommand
        {
            get { return saveCommand; }
        }
        public CommandComponent SaveAsCommand
        {
            get { return saveAsCommand; }
        }
        public CommandComponent CloseCommand
        {
            get { return closeCommand; }
        }
        public CommandComponent SaveImageCommand
        {
            get { return saveImageCommand; }
        }
        public CommandComponent ExportToExcelCommand
        {
            get { return exportToExcelCommand; }
        }
        public CommandComponent InformationCommand
        {
            get { return informationCommand; }
        }
        public CommandComponent RecentFilesCommand
        {
            get { return recentFilesCommand; }
        }
        public CommandComponent ExitCommand
        {
            get { return exitCommand; }
        }
    }
}
