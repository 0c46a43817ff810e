/*
 * Bundles the window-menu command objects so they can be handed around as one unit: the caller
 * supplies seven and two are created here. The constructor stores each one in its own field and
 * also appends all nine to one list, which All copies out in a fixed order. Each typed getter
 * returns the same shared instance that the list holds, so state changed through a getter is also
 * seen through All.
 */
using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Holds the window-menu commands: arranging the document windows, showing the chart and result list windows and the selection frame of the active viewer.
    /// </summary>
    public class WindowCommandSet
    {
        private CommandComponent cascade;
        private CommandComponent tile;
        private CommandComponent lineUpAll;
        private CommandComponent lineUpSub;
        private CheckedCommandComponent autoLineUp;
        private CheckedCommandComponent profileChart;
        private CheckedCommandComponent resultList;
        private CheckedCommandComponent displaySelectionViewerFrame;
        private CommandComponent setSelectionViewerFrameColor;
        /// <summary>
        /// Holds the same objects as the fields above, kept in menu order for All.
        /// </summary>
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored as given; the order of adding fixes the order All returns.
        /// </summary>
        public WindowCommandSet(CommandComponent _cascade,
                            CommandComponent _tile,
                            CommandComponent _lineUpAll,
                            CommandComponent _lineUpSub,
                            CheckedCommandComponent _autoLineUp,
                            CheckedCommandComponent _profileChart,
                            CheckedCommandComponent _resultList)
        {
            cascade = _cascade;
            tile = _tile;
            lineUpAll = _lineUpAll;
            lineUpSub = _lineUpSub;
            autoLineUp = _autoLineUp;
            profileChart = _profileChart;
            resultList = _resultList;
            // These two are not constructor arguments. The set creates them, so callers reach them
            // only through their getters or All.
            displaySelectionViewerFrame = new CheckedCommandComponent();
            setSelectionViewerFrameColor = new CommandComponent();
            commands = new List<ICommandComponent>();
            // There is no null check, so a null argument becomes a null entry in All at the same
            // position. The order is the seven arguments in parameter order, then the frame
            // toggle, then the frame color command, which gives nine entries.
            commands.Add(cascade);
            commands.Add(tile);
            commands.Add(lineUpAll);
            commands.Add(lineUpSub);
            commands.Add(autoLineUp);
            commands.Add(profileChart);
            commands.Add(resultList);
            commands.Add(displaySelectionViewerFrame);
            commands.Add(setSelectionViewerFrameColor);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            get { return commands.ToArray(); }
        }

        public CommandComponent CascadeCommand
        {
            get { return cascade; }
        }
        public CommandComponent TileCommand
        {
            get { return tile; }
        }
        public CommandComponent LineUpAllCommand
        {
            get { return lineUpAll; }
        }
        public CommandComponent LineUpSubCommand
        {
            get { return lineUpSub; }
        }
        public CheckedCommandComponent AutoLineUpCommand
        {
            get { return autoLineUp; }
        }
        public CheckedCommandComponent ProfileChartCommand
        {
            get { return profileChart; }
        }
        public CheckedCommandComponent ResultListCommand
        {
            get { return resultList; }
        }
        /// <summary>
        /// Returns the instance built in the constructor; it is also the eighth entry of All.
        /// </summary>
        public CheckedCommandComponent DisplaySelectionViewerFrameCommand
        {
            get { return displaySelectionViewerFrame; }
        }
        /// <summary>
        /// This is the ninth and last entry of All.
        /// </summary>
        public CommandComponent SetSelectionViewerFrameColorCommand
        {
            get { return setSelectionViewerFrameColor; }
        }
    }
}
