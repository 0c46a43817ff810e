/*
 * Builds the smoothing dialog. The constructor binds the method and dimension radio buttons, and
 * the two point-count combo boxes, to typed selection components. These go, with the preview,
 * cancel and OK commands, into a SmoothingCommandSet that is exposed as CommandSet.
 */
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Edit
{
    public partial class SmoothingForm : Form, ISmoothingForm
    {
        private SelectedCommandComponent<SmoothingMethods> cmdSmoothingMethod;
        private SelectedCommandComponent<SmoothingDimensional> cmdDimensionals;
        private SelectedCommandComponent<int> cmdExponentialPoint;
        private SelectedCommandComponent<int> cmdWeightPoint;

        public SmoothingForm()
        {
            this.InitializeComponent();
            if (this.components == null)
                this.components = new System.ComponentModel.Container();

            // Both point combo boxes are placed at the same location, so they share one spot on
            // the form.
            this.cmbWeightPoints.Location = this.cmbExponentialPoints.Location;

            this.cmdSmoothingMethod = new SelectedCommandComponent<SmoothingMethods>(components);
            // Buttons and values pair by index: radExponentialMoving selects
            // ExponentialMovingAverage and radWeightedMovin selects WeightedMovingAverage.
            this.cmdSmoothingMethod.AddControl(new RadioButton[] { radExponentialMoving, radWeightedMovin },
                new SmoothingMethods[] { SmoothingMethods.ExponentialMovingAverage, SmoothingMethods.WeightedMovingAverage });

            this.cmdDimensionals = new SelectedCommandComponent<SmoothingDimensional>(components);
            this.cmdDimensionals.AddControl(new RadioButton[] { radOneDimensional, radTwoDimensional },
                new SmoothingDimensional[] { SmoothingDimensional.One, SmoothingDimensional.Two });

            this.cmdExponentialPoint = new SelectedCommandComponent<int>(components);
            // The exponential combo's selection maps to integers from
            // SmoothingPoints.ExponentialPointList, and the weight combo below uses
            // WeightPointList.
            this.cmdExponentialPoint.AddControl(this.cmbExponentialPoints, SmoothingPoints.ExponentialPointList);

            this.cmdWeightPoint = new SelectedCommandComponent<int>(components);
            this.cmdWeightPoint.AddControl(this.cmbWeightPoints, SmoothingPoints.WeightPointList);

            // The set is built before font and scaling are applied, but only after all four
            // selection components are bound.
            CommandSet = new SmoothingCommandSet(cmdSmoothingMethod, cmdDimensionals, cmdExponentialPoint, cmdWeightPoint,
                cmdPreview, cmdCancel, cmdOK);

            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);
        }

        public SmoothingCommandSet CommandSet { get; }
    }
}
