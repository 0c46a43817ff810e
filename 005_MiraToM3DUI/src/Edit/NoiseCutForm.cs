/*
 * Builds a noise-cut dialog that puts the given 3D viewer control beside a panel of threshold
 * controls. The constructor binds the target and algorithm radio buttons, along with the upper and
 * lower value and apply controls, to typed command components. It bundles these, with the preview,
 * cancel and OK commands, into a NoiseCutCommandSet that outside code reaches through CommandSet.
 * It also fixes a minimum window size from the control panel. On load it stacks the minimum label
 * and the lower-parameter panel against the slider's bottom edge.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Edit
{
    public partial class NoiseCutForm : Form, INoiseCutForm
    {
        private readonly D3ViewerControl d3Control;
        private readonly SelectedCommandComponent<NoiseCutTarget> cmdTarget;
        private readonly NoiseCutParameterControlSet upperParamControl;
        private readonly NoiseCutParameterControlSet lowerParamContarol;

        public NoiseCutForm(D3ViewerControl d3ViewerControl)
        {
            this.InitializeComponent();
            // The command components created below register with this container, so it must exist
            // before they are built.
            if (this.components == null)
                this.components = new System.ComponentModel.Container();

            this.d3Control = d3ViewerControl;
            // The viewer fills pnlD3, so it resizes with that panel.
            this.d3Control.Dock = DockStyle.Fill;
            this.pnlD3.Controls.Add(d3Control);

            this.cmdTarget = new SelectedCommandComponent<NoiseCutTarget>(components);
            // Buttons and values pair by index: radOuter selects Outer and radInner selects Inner.
            this.cmdTarget.AddControl(new RadioButton[] { radOuter, radInner },
                new NoiseCutTarget[] { NoiseCutTarget.Outer, NoiseCutTarget.Inner });

            this.upperParamControl = new NoiseCutParameterControlSet(cmdUpperValue, cmdUpperApply, grpUpper, lblUnitUpper);
            // This sets the algorithm choice for the upper threshold; the lower set below is wired
            // the same way.
            this.upperParamControl.AlgorithmCommand.AddControl(new RadioButton[] { radUpperInterpolation, radUpperFill },
                new[] { NoiseCutAlgorithm.Interpolation, NoiseCutAlgorithm.Fill });

            this.lowerParamContarol = new NoiseCutParameterControlSet(cmdLowerValue, cmdLowerApply, grpLower, lblUnitLower);
            this.lowerParamContarol.AlgorithmCommand.AddControl(new RadioButton[] { radLowerInterpolation, radLowerFill },
                new[] { NoiseCutAlgorithm.Interpolation, NoiseCutAlgorithm.Fill });

            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);

            // The form is briefly sized to fit pnlControl to find a minimum size, and then the
            // previous size is restored. For example, a 300×500 panel gives a 308×508 client area
            // before the non-client frame is added.
            var oldSize = this.Size;
            var clientSize = this.pnlControl.Size;
            clientSize.Width += 8;
            clientSize.Height += 8;
            this.ClientSize = clientSize;
            M3DUIScale.AdjustNonClientSize(this);
            this.MinimumSize = this.Size;
            this.Size = oldSize;

            // This is built last, after every command component has its controls bound.
            CommandSet = new NoiseCutCommandSet(cmdTarget, upperParamControl, lowerParamContarol, cmdPreview, cmdCancel, cmdOK);
        }

        public NoiseCutCommandSet CommandSet { get; }
        public D3ViewerControl D3Control => this.d3Control;
        public TwinSlideControl ThresholdSlider => this.twinSlideControl1;
        public Label MinimumText => lblMinimum;
        public Label MaxmumText => lblMaximum;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // This runs on load, after font and scale changes, so the label's bottom lines up with
            // the slider's final bottom. The bottom-left anchor keeps it there when the form
            // resizes.
            this.lblMinimum.Top = this.twinSlideControl1.Bottom - this.lblMinimum.Height;
            this.lblMinimum.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            // pnlLower sits directly above lblMinimum and is anchored the same way, so both follow
            // the slider.
            this.pnlLower.Top = this.lblMinimum.Top - this.pnlLower.Height;
            this.pnlLower.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        }

        private void twinSlideControl1_Resize(object sender, EventArgs e)
        {
            // Refresh forces an immediate repaint so the slider is drawn at its new size.
            this.twinSlideControl1.Refresh();
        }
    }
}
