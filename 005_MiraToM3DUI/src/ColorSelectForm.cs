using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 色選択のダイアログ。004 のファクトリが作るだけで、呼び出し側が使うメンバーはない (OK・キャンセルのみ)
    /// </summary>
    public class ColorSelectForm : Form
    {
        public ColorSelectForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 120));
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.Add(buttons);
        }
    }
}
