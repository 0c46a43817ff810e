/*
 * Builds the 3D color palette: a background color picker with four colors, a pseudo-color
 * drop-down and a mix-ratio track bar running from 0 to 100. BindCommands attaches all three
 * controls to a D3ColorCommandSet. The drop-down entries are built from the PseudoColorIndex enum,
 * and the same array is kept, so the command can pair each list position with an enum value.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示の色のパレット：背景色、擬似カラー、テクスチャとの混合比
    /// </summary>
    public class D3ColorControl : UserControl, ID3ColorControl, IControlPalette
    {
        private readonly ColorComboBoxCtrl cmbBackColor;
        private readonly CustomControls.CustomComboBox cmbPseudoColor;
        private readonly TrackBar trkMixRatio;
        private readonly PseudoColorIndex[] pseudoColors;

        public D3ColorControl()
        {
            FlowLayoutPanel column = PaletteLayout.Column(this);
            this.cmbBackColor = new ColorComboBoxCtrl
            {
                ColorArray = new[] { System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Color.Gray, System.Drawing.Color.Navy },
                ColorColumn = 4,
            };
            // Enum.GetValues returns the members ordered by their underlying value. List position
            // i therefore shows the name of pseudoColors[i], and a new enum member appears in the
            // list with no change here.
            this.pseudoColors = Enum.GetValues(typeof(PseudoColorIndex)).Cast<PseudoColorIndex>().ToArray();
            this.cmbPseudoColor = new CustomControls.CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            this.cmbPseudoColor.Items.AddRange(this.pseudoColors.Select(p => (object)p.ToString()).ToArray());
            // Ticks every 10 across 0 to 100 give eleven marks.
            this.trkMixRatio = new TrackBar { Minimum = 0, Maximum = 100, TickFrequency = 10, Width = 160 };
            PaletteLayout.Row(column, "Back color", this.cmbBackColor);
            PaletteLayout.Row(column, "Pseudo color", this.cmbPseudoColor);
            PaletteLayout.Row(column, "Mix ratio", this.trkMixRatio);
        }

        internal void BindCommands(D3ColorCommandSet _commands)
        {
            _commands.BackColorCommand.Add(this.cmbBackColor);
            // The list items follow the enum order, so they pair with the values by position.
            _commands.PseudoColorCommand.AddControl(this.cmbPseudoColor, this.pseudoColors);
            _commands.MixRatioCommand.Add(this.trkMixRatio);
        }
    }
}
