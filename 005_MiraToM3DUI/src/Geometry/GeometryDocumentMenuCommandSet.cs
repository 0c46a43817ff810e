using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Geometry
{
    /// <summary>
    /// Holds the geometry commands of the document context menu: profiles and XY origin on the centre, centre of gravity and axes of the measured shape.
    /// </summary>
    public class GeometryDocumentMenuCommandSet
    {
        private CommandComponent hProfileOnCenter;
        private CommandComponent vProfileOnCenter;
        private CommandComponent xYOriginOnCenter;
        private CommandComponent hProfileOnCenterOfGravity;
        private CommandComponent vProfileOnCenterOfGravity;
        private CommandComponent profileOnMinorAxis;
        private CommandComponent profileOnMajorAxis;
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored as given; the order of adding fixes the order All returns.
        /// </summary>
        public GeometryDocumentMenuCommandSet()
        {
            hProfileOnCenter = new CommandComponent();
            vProfileOnCenter = new CommandComponent();
            xYOriginOnCenter = new CommandComponent();
            hProfileOnCenterOfGravity = new CommandComponent();
            vProfileOnCenterOfGravity = new CommandComponent();
            profileOnMinorAxis = new CommandComponent();
            profileOnMajorAxis = new CommandComponent();
            commands = new List<ICommandComponent>();
            commands.Add(hProfileOnCenter);
            commands.Add(vProfileOnCenter);
            commands.Add(xYOriginOnCenter);
            commands.Add(hProfileOnCenterOfGravity);
            commands.Add(vProfileOnCenterOfGravity);
            commands.Add(profileOnMinorAxis);
            commands.Add(profileOnMajorAxis);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            get { return commands.ToArray(); }
        }

        public CommandComponent HProfileOnCenterCommand
        {
            get { return hProfileOnCenter; }
        }
        public CommandComponent VProfileOnCenterCommand
        {
            get { return vProfileOnCenter; }
        }
        public CommandComponent XYOriginOnCenterCommand
        {
            get { return xYOriginOnCenter; }
        }
        public CommandComponent HProfileOnCenterOfGravityCommand
        {
            get { return hProfileOnCenterOfGravity; }
        }
        public CommandComponent VProfileOnCenterOfGravityCommand
        {
            get { return vProfileOnCenterOfGravity; }
        }
        public CommandComponent ProfileOnMinorAxisCommand
        {
            get { return profileOnMinorAxis; }
        }
        public CommandComponent ProfileOnMajorAxisCommand
        {
            get { return profileOnMajorAxis; }
        }
    }
}
