/*
 * Builds the level-correction dialog. After the designer layout, it docks a 2D viewer into the
 * viewer panel, applies the application font and scaling, and fixes a minimum window size around
 * the control panel. It then groups the designer's command components into a
 * LevelCorrectionCommandSet, and binds the base-area radio buttons to enum values on that set.
 * Callers reach the viewer and the commands through the two form interfaces.
 */
using System.Drawing;
using System.Windows.Forms;

using MiraTo.M3DUI.CommandComponents;       // for *CommandComponent
using MiraTo.M3DUI.CustomControls;          // for Custom*
using UIControlGen = MiraTo.M3DUI.CommandComponents.SelectedCommandComponent<
                 MiraTo.M3DUI.Edit.LevelCorrectionBaseAreaMethod>;

namespace MiraTo.M3DUI.Edit
{
    public partial class LevelCorrectionForm : Form, ILevelCorrectionFormWithBaseArea, ILevelCorrectionForm
    {
        #region Consruction/Initialization
        public LevelCorrectionForm()
        {
            InitializeComponent();

            // Created after InitializeComponent and docked to fill pnlD2, so the viewer takes the
            // space the control panel leaves.
            ucD2Control = new MiraTo.M3DUI.D2View.D2ViewerCtrl();
            ucD2Control.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlD2.Controls.Add(ucD2Control);

            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);

            // Saves the designed size, sets the client area to the control panel plus an 8-pixel
            // margin, and takes the window size after AdjustNonClientSize as MinimumSize. It then
            // restores the saved size.
            Size size = this.Size;
            Size controlSize = this.pnlControl.Size;
            controlSize.Width += 8;
            controlSize.Height = this.pnlControlTop.Height + this.pnlControlBottom.Height + 8;
            ClientSize = controlSize;
            M3DUIScale.AdjustNonClientSize(this);
            MinimumSize = Size;
            Size = size;

            this.CommandSet = new LevelCorrectionCommandSet(
                                    this.cmdPeekSize,
                                    this.cmdReset, 
                                    this.cmdSetBaseHeight,
                                    this.cmdLevelCorrectionXyz,
                                    this.cmdPreview,
                                    this.cmdCancel,
                                    this.cmdOK);

            // The radio buttons pair by index with the values: radBaseArea3Point maps to Points3,
            // radBaseAreaWhole to WholeArea.
            this.CommandSet.BaseAreaCommand = new UIControlGen();
            this.CommandSet.BaseAreaCommand.AddControl(
                new RadioButton[] { this.radBaseArea3Point, this.radBaseAreaWhole },
                new LevelCorrectionBaseAreaMethod[] { LevelCorrectionBaseAreaMethod.Points3, LevelCorrectionBaseAreaMethod.WholeArea });
        }
        #endregion


        #region Properitis
        public MiraTo.M3DUI.D2View.D2ViewerCtrl D2ViewerControl
        { get { return this.ucD2Control; } }

        public LevelCorrectionCommandSet CommandSet { get; private set; }

        /// <summary>
        /// Enables or disables the whole panel holding numericUpDown1 and its label.
        /// </summary>
        public bool BaseArea3DPointOptionEnable
        { set { this.pnlBaseArea3Points.Enabled = value; } }
        #endregion
    }
}
