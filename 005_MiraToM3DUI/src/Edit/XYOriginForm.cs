/*
 * A fixed-layout dialog for setting the XY origin. It puts a 3D viewer supplied by the caller
 * beside a 2D viewer created here. Below them are X and Y inputs, unit and pixel-position labels,
 * and Reset, OK and Cancel buttons. The inputs and Reset are added to command components that
 * outside code reads and handles. The labels can only be written, through Unit, XOrigin and
 * YOrigin. The form computes no values itself.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI.Edit
{
    /// <summary>
    /// XY原点を設定するフォーム：3D・2Dビューアと原点のX・Y (表示は校正単位、括弧内は画素位置)
    /// </summary>
    public class XYOriginForm : Form
    {
        private readonly FunctionalValuedCommandComponent xCommand = new FunctionalValuedCommandComponent();
        private readonly FunctionalValuedCommandComponent yCommand = new FunctionalValuedCommandComponent();
        private readonly CommandComponent resetCommand = new CommandComponent();
        private readonly Label lblXOrigin = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblYOrigin = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly Label lblUnit = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        private readonly D2ViewerCtrl d2Control;
        private readonly D3ViewerControl d3Control;

        /// <summary>
        /// The given 3D viewer is moved into the left panel and docked to fill it. A WinForms
        /// control has one parent, so the viewer leaves any container that held it before.
        /// </summary>
        public XYOriginForm(D3ViewerControl d3ViewerControl)
        {
            PaletteLayout.Dialog(this, new Size(800, 460));

            // The 3D viewer on the left and the 2D viewer on the right, as in the base height form.
            Panel pnlD3 = new Panel { Bounds = new Rectangle(8, 8, 388, 360) };
            Panel pnlD2 = new Panel { Bounds = new Rectangle(404, 8, 388, 360) };
            this.d3Control = d3ViewerControl;
            this.d3Control.Dock = DockStyle.Fill;
            pnlD3.Controls.Add(this.d3Control);
            this.d2Control = new D2ViewerCtrl { Dock = DockStyle.Fill };
            pnlD2.Controls.Add(this.d2Control);

            FlowLayoutPanel column = new FlowLayoutPanel { Bounds = new Rectangle(8, 372, 500, 84), FlowDirection = FlowDirection.TopDown, WrapContents = false };
            // Both inputs are local and built with the same arguments. After construction the form
            // reaches them only through the X and Y commands they are added to.
            NumericUpDown nudX = PaletteLayout.Number(0, 100000, 0);
            NumericUpDown nudY = PaletteLayout.Number(0, 100000, 0);
            this.xCommand.Add(nudX);
            this.yCommand.Add(nudY);
            PaletteLayout.Row(column, "X", nudX, this.lblXOrigin);
            PaletteLayout.Row(column, "Y", nudY, this.lblYOrigin);
            PaletteLayout.Row(column, "Unit", this.lblUnit);

            Button btnReset = new Button { Text = "Reset", Bounds = new Rectangle(556, 424, 75, 26) };
            this.resetCommand.Add(btnReset);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(636, 424, 75, 26) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(716, 424, 75, 26) };
            // Enter triggers OK through AcceptButton, and Escape triggers Cancel. Reset has no
            // DialogResult, so clicking it leaves the dialog open.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { pnlD3, pnlD2, column, btnReset, btnOK, btnCancel });
        }

        public FunctionalValuedCommandComponent XCommand
        {
            get { return this.xCommand; }
        }

        public FunctionalValuedCommandComponent YCommand
        {
            get { return this.yCommand; }
        }

        public CommandComponent ResetCommand
        {
            get { return this.resetCommand; }
        }

        public D2ViewerCtrl D2Control
        {
            get { return this.d2Control; }
        }

        /// <summary>コンストラクタに渡された3Dビューア</summary>
        public D3ViewerControl D3Control
        {
            get { return this.d3Control; }
        }

        /// <summary>校正単位の表示</summary>
        public string Unit
        {
            set { this.lblUnit.Text = value; }
        }

        /// <summary>原点Xの画素位置の表示</summary>
        public string XOrigin
        {
            set { this.lblXOrigin.Text = value; }
        }

        /// <summary>原点Yの画素位置の表示</summary>
        public string YOrigin
        {
            set { this.lblYOrigin.Text = value; }
        }
    }
}
