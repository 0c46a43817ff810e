/*
 * Lays out the 2D-view palette as PaletteLayout rows of buttons, radio buttons and a check box.
 * The constructor only builds the controls; BindCommands then attaches each one to its matching
 * command in a D2ViewCommandSet, and until it runs no control is attached to any command.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.D2View
{
    /// <summary>
    /// 2D表示のパレット：3D表示への切り替え、表示モード、全体表示、縮小、拡大、等倍
    /// </summary>
    public class D2ViewControl : UserControl, ID2ViewControl, IControlPalette
    {
        private readonly Button btnD3View;
        private readonly RadioButton radTexture;
        private readonly RadioButton radSurface;
        private readonly CheckBox chkFit;
        private readonly Button btnReduce;
        private readonly Button btnMagnify;
        private readonly Button btnX1;

        public D2ViewControl()
        {
            FlowLayoutPanel column = PaletteLayout.Column(this);
            this.btnD3View = PaletteLayout.Button("3D");
            this.radTexture = PaletteLayout.RadioButton("Texture");
            this.radSurface = PaletteLayout.RadioButton("Pseudo color");
            this.chkFit = PaletteLayout.CheckBox("Fit");
            this.btnReduce = PaletteLayout.Button("Reduce");
            this.btnMagnify = PaletteLayout.Button("Magnify");
            this.btnX1 = PaletteLayout.Button("x1");
            PaletteLayout.Row(column, null, this.btnD3View);
            PaletteLayout.Row(column, null, this.radTexture, this.radSurface);
            PaletteLayout.Row(column, null, this.chkFit, this.btnReduce, this.btnMagnify, this.btnX1);
        }

        /// <summary>
        /// 2D表示のコマンドを部品に結び付けます。
        /// </summary>
        public void BindCommands(D2ViewCommandSet _commands)
        {
            // A null command set throws here, before any control is attached.
            _commands.D3ViewCommand.Add(this.btnD3View);
            // The radio buttons are listed in the same order as the mode values: Texture with
            // D2DispModeIndex.Texture, pseudo color with Surface.
            _commands.ModeCommand.AddControl(new RadioButton[] { this.radTexture, this.radSurface },
                D2DispModeIndex.Texture, D2DispModeIndex.Surface);
            _commands.FitCommand.Add(this.chkFit);
            _commands.ReduceCommand.Add(this.btnReduce);
            _commands.MagnifyCommand.Add(this.btnMagnify);
            _commands.X1command.Add(this.btnX1);
        }
    }
}
