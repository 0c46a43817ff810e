/*
 * Collects seven top-level menu command components given at construction and exposes them both one
 * by one and as a single ordered collection. The constructor stores each argument in its own field
 * and appends it to a list in a fixed order: file, edit, data process, measure, view, window,
 * help. None of the fields or the list is reassigned after construction, so each property and the
 * collection keep referring to the same objects.
 */
using System.Collections.Generic;
using System.Linq;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    public class MenuCommandSet
    {
        #region Command Members

        private CommandComponent fileCommand;
        private CommandComponent editCommand;
        private CommandComponent dataProcessCommand;
        private CommandComponent measureCommand;
        private CommandComponent viewCommand;
        private CommandComponent windowCommand;
        private CommandComponent helpCommand;
        /// <summary>
        /// Holds the same seven references as the fields above, in menu order, so All can return
        /// them without naming each field.
        /// </summary>
        private List<ICommandComponent> commands;

        #endregion

        #region Constructor

        public MenuCommandSet(
            CommandComponent fileCommand, 
            CommandComponent editCommand,
            CommandComponent dataProcessCommand,
            CommandComponent measureCommand,
            CommandComponent viewCommand,
            CommandComponent windowCommand,
            CommandComponent helpCommand)
        {
            this.fileCommand = fileCommand;
            this.editCommand = editCommand;
            this.dataProcessCommand = dataProcessCommand;
            this.measureCommand = measureCommand;
            this.viewCommand = viewCommand;
            this.windowCommand = windowCommand;
            this.helpCommand = helpCommand;
            // Arguments are not null-checked, so a null parameter becomes a null entry here and in
            // All.
            commands = new List<ICommandComponent>();
            commands.Add(this.fileCommand);
            commands.Add(this.editCommand);
            commands.Add(this.dataProcessCommand);
            commands.Add(this.measureCommand);
            commands.Add(this.viewCommand);
            commands.Add(this.windowCommand);
            commands.Add(this.helpCommand);
        }

        #endregion

        #region Properties

        public ICommandComponent[] All
        {
            // ToArray builds a new array on each call, so a caller can reorder it without
            // affecting this set, though the command objects themselves are shared.
            get { return commands.ToArray(); }
        }

        /// <summary>
        /// Each getter returns the object at the matching position of All, for example FileCommand
        /// is All[0] and HelpCommand is All[6].
        /// </summary>
        public CommandComponent FileCommand
        {
            get { return this.fileCommand; }
        }
        public CommandComponent EditCommand
        {
            get { return this.editCommand; }
        }

        public CommandComponent DataProcessCommand
        {
            get { return this.dataProcessCommand; }
        }
        public CommandComponent MeasureCommand
        {
            get { return this.measureCommand; }
        }

        public CommandComponent ViewCommand
        {
            get { return this.viewCommand; }
        }

        public CommandComponent WindowCommand
        {
            get { return this.windowCommand; }
        }
        public CommandComponent HelpCommand
        {
            get { return this.helpCommand; }
        }


        #endregion
    }
}
