/*
 * Groups three command components for the profile line location, horizontal and vertical commands
 * so they can be shown or hidden together, each exposed through a read-only property.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile
{
	public class ProfileCommandSet
    {
        private CommandComponent profileLineLocationCommand;
        private CommandComponent profileLineHorizontalCommand;
        private CommandComponent profileLineVerticalCommand;

        public ProfileCommandSet()
        {
            this.profileLineLocationCommand = new CommandComponent();
            this.profileLineHorizontalCommand = new CommandComponent();
            this.profileLineVerticalCommand = new CommandComponent();
            // Starts every component hidden, so callers must set Visible to true before any of the
            // three commands appears.
            this.Visible = false;
        }
        /// <summary>
        /// Write-only with no getter: setting it pushes the same value to all three components, so
        /// their current visibility can only be read from each component's own Visible.
        /// </summary>
        public bool Visible
        {
            set
            {
                this.profileLineLocationCommand.Visible = value;
                this.profileLineHorizontalCommand.Visible = value;
                this.profileLineVerticalCommand.Visible = value;
            }
        }
        public CommandComponent ProfileLineLocationCommand => this.profileLineLocationCommand;
        public CommandComponent ProfileLineHorizontalCommand => this.profileLineHorizontalCommand;
        public CommandComponent ProfileLineVerticalCommand => this.profileLineVerticalCommand;
        
    }
}
