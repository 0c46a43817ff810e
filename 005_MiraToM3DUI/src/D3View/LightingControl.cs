/*
 * Builds a one-row palette with a single lighting check box. BindCommands attaches that check box
 * to the EnabledCommand of a LightingCommandSet.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示の照明のパレット：照明の有効／無効
    /// </summary>
    public class LightingControl : UserControl, ILightingControl, IControlPalette
    {
        private readonly CheckBox chkEnabled;

        public LightingControl()
        {
            FlowLayoutPanel column = PaletteLayout.Column(this);
            this.chkEnabled = PaletteLayout.CheckBox("Lighting");
            PaletteLayout.Row(column, null, this.chkEnabled);
        }

        internal void BindCommands(LightingCommandSet _commands)
        {
            _commands.EnabledCommand.Add(this.chkEnabled);
        }
    }
}
