/*
 * Builds the XY clipping palette: a 2D viewer for choosing the area, a position label, and Set and
 * Reset buttons. Only the two buttons are bound to commands. The viewer is exposed through
 * D2ViewerControl, so outside code handles its input and writes the cursor position back through
 * SetPositionValue.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示のXYクリップのパレット：範囲を選ぶ2Dビューア、カーソル位置、設定とリセット
    /// </summary>
    public class XYClippingControl : UserControl, IXYClippingControl, IControlPalette
    {
        private readonly D2ViewerCtrl d2Viewer;
        private readonly Label lblPosition;
        private readonly Button btnSet;
        private readonly Button btnReset;

        public XYClippingControl()
        {
            FlowLayoutPanel column = PaletteLayout.Column(this);
            this.d2Viewer = new D2ViewerCtrl { Size = new Size(200, 150) };
            this.lblPosition = new Label { AutoSize = true };
            this.btnSet = PaletteLayout.Button("Set");
            this.btnReset = PaletteLayout.Button("Reset");
            column.Controls.Add(this.d2Viewer);
            PaletteLayout.Row(column, null, this.lblPosition);
            PaletteLayout.Row(column, null, this.btnSet, this.btnReset);
        }

        /// <summary>
        /// 範囲を選ぶ2Dビューア
        /// </summary>
        public D2ViewerCtrl D2ViewerControl
        {
            get { return this.d2Viewer; }
        }

        /// <summary>
        /// カーソル位置を表示します（nullなら表示を消します）。
        /// </summary>
        public void SetPositionValue(Point? position)
        {
            // For the point (12, 34) the label reads "X: 12  Y: 34". For null the text becomes an
            // empty string, and the auto-sized label shrinks with it.
            this.lblPosition.Text = position.HasValue
                ? string.Format("X: {0}  Y: {1}", position.Value.X, position.Value.Y)
                : string.Empty;
        }

        internal void BindCommands(XYClippingCommandSet _commands)
        {
            _commands.SetCommand.Add(this.btnSet);
            _commands.ResetCommand.Add(this.btnReset);
        }
    }
}
