/*
 * Builds the angle palette as one column of rows and ties its inputs to an AngleCommandSet. The
 * constructor only creates and lays out the controls. They are attached to commands only when
 * BindCommands hands each one to its matching component. The three angle inputs are built with the
 * same arguments, and zoom with its own. The preset list is a DropDownList, so the user can pick
 * an existing entry but cannot type a new one.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示の角度のパレット：X/Y/Z軸回りの角度とズーム、登録した角度/ズームの選択、
    /// 角度固定、回転軸固定、角度の登録
    /// </summary>
    public class AngleControl : UserControl, IAngleControl, IControlPalette
    {
        private readonly CustomControls.CustomNumericUpDown nudAngleX;
        private readonly CustomControls.CustomNumericUpDown nudAngleY;
        private readonly CustomControls.CustomNumericUpDown nudAngleZ;
        private readonly CustomControls.CustomNumericUpDown nudZoom;
        private readonly CustomControls.CustomComboBox cmbAngleZoom;
        private readonly CheckBox chkFixed;
        private readonly CheckBox chkRotationAxisFixed;
        private readonly Button btnRegistration;

        public AngleControl()
        {
            FlowLayoutPanel column = PaletteLayout.Column(this);
            // All three angle inputs take identical construction arguments, so a change to one
            // range should be made to all three.
            this.nudAngleX = PaletteLayout.Number(-360, 360, 1);
            this.nudAngleY = PaletteLayout.Number(-360, 360, 1);
            this.nudAngleZ = PaletteLayout.Number(-360, 360, 1);
            this.nudZoom = PaletteLayout.Number(0, 100000, 2);
            this.cmbAngleZoom = new CustomControls.CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            this.chkFixed = PaletteLayout.CheckBox("Fix angle");
            this.chkRotationAxisFixed = PaletteLayout.CheckBox("Fix rotation axis");
            this.btnRegistration = PaletteLayout.Button("Register");
            // Rows are added top to bottom in the order shown: the three axes, zoom, the preset
            // drop-down, the two check boxes side by side, then the register button.
            PaletteLayout.Row(column, "X", this.nudAngleX);
            PaletteLayout.Row(column, "Y", this.nudAngleY);
            PaletteLayout.Row(column, "Z", this.nudAngleZ);
            PaletteLayout.Row(column, "Zoom", this.nudZoom);
            PaletteLayout.Row(column, null, this.cmbAngleZoom);
            PaletteLayout.Row(column, null, this.chkFixed, this.chkRotationAxisFixed);
            PaletteLayout.Row(column, null, this.btnRegistration);
        }

        /// <summary>
        /// Internal, so only this assembly binds the palette; D3ViewControl.BindCommands calls it
        /// with the set's AngleCommands. The fixed-angle check box goes to FixedCommand, which the
        /// set received from its caller. That check box therefore shares state with everything else
        /// bound to that component.
        /// </summary>
        internal void BindCommands(AngleCommandSet _commands)
        {
            _commands.AngleXCommand.Add(this.nudAngleX);
            _commands.AngleYCommand.Add(this.nudAngleY);
            _commands.AngleZCommand.Add(this.nudAngleZ);
            _commands.ZoomCommand.Add(this.nudZoom);
            // The drop-down lists the registered angle/zoom presets.
            _commands.AngleZoomSelectCommand.AddControl(this.cmbAngleZoom);
            _commands.FixedCommand.Add(this.chkFixed);
            _commands.RotationAxisFixedCommand.Add(this.chkRotationAxisFixed);
            _commands.RegistrationCommand.Add(this.btnRegistration);
        }
    }
}
