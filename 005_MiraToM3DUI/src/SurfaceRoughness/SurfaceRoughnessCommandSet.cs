using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.SurfaceRoughness
{
    /// <summary>
    /// Holds the surface-roughness commands: ROI shape, S and L filter values and fixing the
    /// measurement.
    /// </summary>
    public class SurfaceRoughnessCommandSet
    {
        private SelectedCommandComponent<RoiIndex> roi;
        private SelectedCommandComponent<double> sFilter;
        private SelectedCommandComponent<double> lFilter;
        private CommandComponent fixMeasurement;
        private List<ICommandComponent> commands;

        public SurfaceRoughnessCommandSet()
        {
            roi = new SelectedCommandComponent<RoiIndex>();
            sFilter = new SelectedCommandComponent<double>();
            lFilter = new SelectedCommandComponent<double>();
            fixMeasurement = new CommandComponent();
            // The order of adding fixes the order All returns.
            commands = new List<ICommandComponent>();
            commands.Add(roi);
            commands.Add(sFilter);
            commands.Add(lFilter);
            commands.Add(fixMeasurement);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            get { return commands.ToArray(); }
        }

        public SelectedCommandComponent<RoiIndex> RoiCommand
        {
            get { return roi; }
        }
        public SelectedCommandComponent<double> SFilterCommand
        {
            get { return sFilter; }
        }
        public SelectedCommandComponent<double> LFilterCommand
        {
            get { return lFilter; }
        }
        public CommandComponent FixMeasurementCommand
        {
            get { return fixMeasurement; }
        }
    }
}
