using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// バージョン情報のダイアログ：製品名、バージョン、著作権表示（実行中のアプリケーションの属性から）
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            AssemblyCopyrightAttribute copyright = entry.GetCustomAttribute<AssemblyCopyrightAttribute>();
            this.Text = Application.ProductName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 120);
            Label lblProduct = new Label { Text = Application.ProductName, AutoSize = true, Location = new Point(12, 12) };
            Label lblVersion = new Label { Text = "Version " + Application.ProductVersion, AutoSize = true, Location = new Point(12, 36) };
            Label lblCopyright = new Label { Text = copyright != null ? copyright.Copyright : string.Empty, AutoSize = true, Location = new Point(12, 60) };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(233, 85, 75, 25) };
            this.Controls.AddRange(new Control[] { lblProduct, lblVersion, lblCopyright, btnOK });
            this.AcceptButton = btnOK;
            this.CancelButton = btnOK;
        }
    }
}
