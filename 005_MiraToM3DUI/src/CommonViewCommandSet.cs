using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Holds the view commands shared by the 3D and 2D viewers: the profile line and the document form mode.
    /// </summary>
    public class CommonViewCommandSet
    {
        private CheckedCommandComponent showProfileLine;
        private SelectedCommandComponent<D3DocumentFormMode> documentFormMode;
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored as given; the order of adding fixes the order All returns.
        /// </summary>
        public CommonViewCommandSet()
        {
            showProfileLine = new CheckedCommandComponent();
            documentFormMode = new SelectedCommandComponent<D3DocumentFormMode>();
            commands = new List<ICommandComponent>();
            commands.Add(showProfileLine);
            commands.Add(documentFormMode);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            get { return commands.ToArray(); }
        }

        public CheckedCommandComponent ShowProfileLineCommand
        {
            get { return showProfileLine; }
        }
        public SelectedCommandComponent<D3DocumentFormMode> DocumentFormModeCommand
        {
            get { return documentFormMode; }
        }
    }
}
