/*
 * Holds the command components for a level correction edit: peek size, reset, the base-height and
 * XYZ toggles, base-area and display-method selections, and preview, cancel and OK. The
 * constructor fills seven of them. The base-area and display-method selections are not constructor
 * parameters; they are attached afterwards through their settable properties. Every property
 * returns the stored component unchanged, and nothing is validated or wired up.
 */
using System.Linq.Expressions;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit
{
    public class LevelCorrectionCommandSet
    {
        private ValuedCommandComponent cmdPeekSize;
        private CommandComponent cmdReset;
        private CheckedCommandComponent cmdSetBaseHeight;
        private CheckedCommandComponent cmdLevelCorrectionXyz;
        /// <summary>
        /// Stays null until BaseAreaCommand is set; cmdDisplayMethod behaves the same way through
        /// DisplayMethodCommand.
        /// </summary>
        private SelectedCommandComponent<LevelCorrectionBaseAreaMethod> cmdBaseArea;
        private SelectedCommandComponent<DisplayMethods> cmdDisplayMethod;
        private CommandComponent cmdPreview;
        private CommandComponent cmdCancel;
        private CommandComponent cmdOK;

       
        /// <summary>
        /// Leaves cmdBaseArea and cmdDisplayMethod unassigned, so anything that reads
        /// BaseAreaCommand or DisplayMethodCommand before their setters run gets null.
        /// </summary>
        public LevelCorrectionCommandSet(ValuedCommandComponent cmdPeekSize, CommandComponent cmdReset, CheckedCommandComponent cmdSetBaseHeight, CheckedCommandComponent cmdLevelCorrectionXyz, CommandComponent cmdPreview, CommandComponent cmdCancel, CommandComponent cmdOK)
        {
            this.cmdPeekSize = cmdPeekSize;
            this.cmdReset = cmdReset;
            this.cmdSetBaseHeight = cmdSetBaseHeight;
            this.cmdLevelCorrectionXyz = cmdLevelCorrectionXyz;
            this.cmdPreview = cmdPreview;
            this.cmdCancel = cmdCancel;
            this.cmdOK = cmdOK;
        }

        public ValuedCommandComponent PeekSizeCommand
        {
            get { return cmdPeekSize; }
        }
        public CommandComponent ResetCommand
        {
            get { return cmdReset; }
        }
        public CheckedCommandComponent SetBaseHeightCommand
        {
            get { return cmdSetBaseHeight; }
        }
        public CheckedCommandComponent LevelCorrectionXyz
        {
            get { return cmdLevelCorrectionXyz; }
        }
        public CommandComponent PreviewCommand
        {
            get { return cmdPreview; }
        }
        public CommandComponent CancelCommand
        {
            get { return cmdCancel; }
        }
        public CommandComponent OKCommand
        {
            get { return cmdOK; }
        }

        /// <summary>
        /// Setter replaces the component outright; no event is raised and the old value is not
        /// kept.
        /// </summary>
        public SelectedCommandComponent<LevelCorrectionBaseAreaMethod> BaseAreaCommand
        {
            get { return cmdBaseArea; }
            set { cmdBaseArea = value; }
        }

        public SelectedCommandComponent<DisplayMethods> DisplayMethodCommand
        {
            get { return cmdDisplayMethod; }
            set { cmdDisplayMethod = value; }
        }
    }
}
