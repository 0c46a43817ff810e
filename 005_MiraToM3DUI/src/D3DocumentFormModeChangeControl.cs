using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Two buttons of the menu palette that switch the document window to the 3D or to the 2D
    /// viewer.
    /// </summary>
    public class D3DocumentFormModeChangeControl : UserControl
    {
        private readonly Button btnD3;
        private readonly Button btnD2;

        public D3DocumentFormModeChangeControl()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.btnD3 = new Button { Text = "3D", Dock = DockStyle.Fill, UseVisualStyleBackColor = true };
            this.btnD2 = new Button { Text = "2D", Dock = DockStyle.Fill, UseVisualStyleBackColor = true };
            table.Controls.Add(this.btnD3, 0, 0);
            table.Controls.Add(this.btnD2, 1, 0);
            this.Controls.Add(table);
        }

        /// <summary>
        /// Binds the buttons to the commands that show the 3D and the 2D viewer.
        /// </summary>
        public void BindCommands(CommandComponent _d3ViewCommand, CommandComponent _d2ViewCommand)
        {
            _d3ViewCommand.Add(this.btnD3);
            _d2ViewCommand.Add(this.btnD2);
        }
    }
}
