/*
 * Groups nine measurement command components, four required and five optional, and exposes each
 * through a property and all of them through one ordered array. The constructor stores the first
 * four arguments as given. For each of the last five it uses the argument, or a new
 * CommandComponent if that argument is null or omitted. It then adds all nine to a list in
 * parameter order, which All copies into a new array on each call.
 */
using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    public class MeasureCommandSet
    {
        private CommandComponent browseCommand;
        private CommandComponent profileCommand;
        private CommandComponent pointHeightCommand;
        private CommandComponent geometryCommand;
        private CommandComponent areaHeightCommand;
        private CommandComponent circleCommand;
        private CommandComponent lineIntersectionCommand;
        private CommandComponent relativePointCommand;
        private CommandComponent surfaceRoughnessCommand;
        private List<ICommandComponent> commands;

        /// <summary>
        /// Only the last five parameters have defaults and null substitutes. For example, new
        /// MeasureCommandSet(b, p, h, g) gives five fresh default components for area height
        /// through surface roughness. A null among the first four stays null in its property and in
        /// All.
        /// </summary>
        public MeasureCommandSet(
            CommandComponent _browseCommand,
            CommandComponent _profileCommand,
            CommandComponent _pointHeightCommand,
            CommandComponent _geometryCommand,
            CommandComponent _areaHeightCommand = null,
            CommandComponent _circleCommand = null,
            CommandComponent _lineIntersectionCommand = null,
            CommandComponent _relativePointCommand = null,
            CommandComponent _surfaceRoughnessCommand = null)
        {
            browseCommand = _browseCommand;
            profileCommand = _profileCommand;
            pointHeightCommand = _pointHeightCommand;
            geometryCommand = _geometryCommand;
            // The null-coalescing operator covers both an omitted argument, whose default is null,
            // and an explicit null.
            areaHeightCommand = _areaHeightCommand ?? new CommandComponent();
            circleCommand = _circleCommand ?? new CommandComponent();
            lineIntersectionCommand = _lineIntersectionCommand ?? new CommandComponent();
            relativePointCommand = _relativePointCommand ?? new CommandComponent();
            surfaceRoughnessCommand = _surfaceRoughnessCommand ?? new CommandComponent();

            // The list follows the parameter order, so All[4] is always the area-height command
            // and All[8] the surface-roughness command.
            commands = new List<ICommandComponent>();
            commands.Add(browseCommand);
            commands.Add(profileCommand);
            commands.Add(pointHeightCommand);
            commands.Add(geometryCommand);
            commands.Add(areaHeightCommand);
            commands.Add(circleCommand);
            commands.Add(lineIntersectionCommand);
            commands.Add(relativePointCommand);
            commands.Add(surfaceRoughnessCommand);
        }

        public ICommandComponent[] All
        {
            // Returns a copy, so changing the array does not change the set.
            get { return commands.ToArray(); }
        }
        public CommandComponent BrowseCommand
        {
            get { return browseCommand; }
        }
        public CommandComponent ProfileCommand
        {
            get { return profileCommand; }
        }
        public CommandComponent PointHeightCommand
        {
            get { return pointHeightCommand; }
        }
        public CommandComponent GeometryCommand
        {
            get { return geometryCommand; }
        }
        public CommandComponent AreaHeightCommand
        {
            get { return areaHeightCommand; }
        }
        public CommandComponent CircleCommand
        {
            get { return circleCommand; }
        }
        public CommandComponent LineIntersectionCommand
        {
            get { return lineIntersectionCommand; }
        }
        public CommandComponent RelativePointCommand
        {
            get { return relativePointCommand; }
        }
        public CommandComponent SurfaceRoughnessCommand
        {
            get { return surfaceRoughnessCommand; }
        }
    }
}
