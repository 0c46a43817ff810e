/*
 * Groups five command objects for a profile comparison basis: register, lock, adjust position,
 * reset position and set position. The constructor creates each one, so none is null right after
 * construction. Lock and adjust are checked commands that carry an on/off state. Only the reset
 * and set commands can be replaced by callers through setters.
 */
using MiraTo;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile
{
    public class ProfileComparisonCommandSet
    {
        #region Constructors
        public ProfileComparisonCommandSet()
        {
            // Each field gets its own new instance here; the three getter-only commands are
            // assigned nowhere else, so they keep this instance for the object's whole lifetime.
            this.registerBasisCommand = new CommandComponent();
            this.lockBasisCommand = new CheckedCommandComponent();
            this.adjustBasisPosition = new CheckedCommandComponent();
            this.resetBasisPositionCommand = new CommandComponent();
            this.setBasisPositionCommand = new CommandComponent();
        }
        #endregion Constructors

        #region Properties

        public CommandComponent RegisterBasisCommand
        {
            get
            {
                return this.registerBasisCommand;
            }
        }

        public CheckedCommandComponent LockBasisCommand
        {
            get
            {
                return this.lockBasisCommand;
            }
        }

        public CheckedCommandComponent AdjustBasisPosition
        {
            get
            {
                return this.adjustBasisPosition;
            }
        }

        public CommandComponent ResetBasisPositionCommand
        {
            get
            {
                return this.resetBasisPositionCommand;
            }
            // Assigning swaps the stored instance without a null check, and code that already read
            // the old command keeps holding that old one.
            set
            {
                this.resetBasisPositionCommand = value;
            }
        }

        public CommandComponent SetBasisPositionCommand
        {
            get
            {
                return this.setBasisPositionCommand;
            }
            // Follows the same replacement rule as ResetBasisPositionCommand: there is no null
            // check, and earlier readers keep the prior instance.
            set
            {
                this.setBasisPositionCommand = value;
            }
        }


        #endregion Properties

        #region Field Definitions
        // Command used to set data from the profile comparison bounds.
        private CommandComponent registerBasisCommand;

        // a command used to lock the profile comparison.
        private CheckedCommandComponent lockBasisCommand;

        // the command for adjust position of adjustment form
        private CheckedCommandComponent adjustBasisPosition;

        // a command used to reset the basis adjustment.
        private CommandComponent resetBasisPositionCommand;

        // a command used to set up the basis adjustment.
        private CommandComponent setBasisPositionCommand;
        #endregion Field Definitions

    }
}
