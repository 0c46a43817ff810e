/*
 * Groups the command components for a smoothing edit: the selection of method and of
 * dimensionality, two integer point-count selections, and the preview, cancel and OK commands. All
 * of them are set in the constructor and exposed through read-only properties. SmoothingPoints
 * holds two fixed integer lists whose names pair them with the exponential-point and weight-point
 * selections, although nothing in this class links them.
 */
using System;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit
{
    public class SmoothingCommandSet
    {
        private SelectedCommandComponent<SmoothingMethods> cmdSmoothingMethod;
        private SelectedCommandComponent<SmoothingDimensional> cmdDimensionals;
        private SelectedCommandComponent<Int32> cmdExponentialPoint;
        private SelectedCommandComponent<Int32> cmdWeightPoint;
        private CommandComponent cmdPreview;
        private CommandComponent cmdCancel;
        private CommandComponent cmdOK;

        /// <summary>
        /// Parameter order is method, dimensionality, exponential point, weight point, then
        /// preview, cancel and OK. The two int selections share a type, so swapping them still
        /// compiles.
        /// </summary>
        public SmoothingCommandSet(SelectedCommandComponent<SmoothingMethods> cmdSmoothingMethod,     SelectedCommandComponent<SmoothingDimensional> cmdDimensionals, SelectedCommandComponent<int> cmdExponentialPoint, SelectedCommandComponent<int> cmdWeightPoint, CommandComponent cmdPreview, CommandComponent cmdCancel, CommandComponent cmdOK)
        {
            this.cmdSmoothingMethod = cmdSmoothingMethod;
            this.cmdDimensionals = cmdDimensionals;
            this.cmdExponentialPoint = cmdExponentialPoint;
            this.cmdWeightPoint = cmdWeightPoint;
            this.cmdPreview = cmdPreview;
            this.cmdCancel = cmdCancel;
            this.cmdOK = cmdOK;
        }

        public SelectedCommandComponent<Int32> ExponentialPointCommand
        {
            get { return cmdExponentialPoint; }
        }
        public SelectedCommandComponent<Int32> WeightPointCommand
        {
            get { return cmdWeightPoint; }
        }
        public SelectedCommandComponent<SmoothingMethods> SmoothingMethodCommand
        {
            get { return cmdSmoothingMethod; }
        }
        public SelectedCommandComponent<SmoothingDimensional> DimensionalCommand
        {
            get { return cmdDimensionals; }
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

    }

    public static class SmoothingPoints
    {
        /// <summary>
        /// Twelve ascending values from 2 to 128. readonly fixes only the array reference, so a
        /// write to an element changes the list for every reader.
        /// </summary>
        public static readonly int[] ExponentialPointList = new int[] { 2, 4, 8, 12, 16, 32, 48, 64, 80, 96, 112, 128 };
        /// <summary>
        /// Four ascending values from 2 to 12; like the list above, its elements can still be
        /// written.
        /// </summary>
        public static readonly int[] WeightPointList = new int[] { 2, 4, 8, 12 };
    }
}
