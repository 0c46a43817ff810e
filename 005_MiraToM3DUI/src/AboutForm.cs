using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// バージョン情報のダイアログ：製品名、バージョン、著作権表示（実行中のアプリケーションの属性から。ApplicationName・Copyright で置き換えられる）
    /// </summary>
    public class AboutForm : Form
    {
        private readonly Label lblProduct;
        private readonly Label lblCopyright;
        private string copyright;

        public AboutForm()
        {
            // GetEntryAssembly can be null, for example when the code is hosted by unmanaged code,
            // so this assembly is used instead.
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            AssemblyCopyrightAttribute copyrightAttribute = entry.GetCustomAttribute<AssemblyCopyrightAttribute>();
            PaletteLayout.Dialog(this, new Size(320, 120));
            this.lblProduct = new Label { Text = Application.ProductName, AutoSize = true, Location = new Point(12, 12) };
            Label lblVersion = new Label { Text = "Version " + Application.ProductVersion, AutoSize = true, Location = new Point(12, 36) };
            this.copyright = copyrightAttribute != null ? copyrightAttribute.Copyright : null;
            this.lblCopyright = new Label { Text = this.copyright ?? string.Empty, AutoSize = true, Location = new Point(12, 60) };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(233, 85, 75, 25) };
            this.Controls.AddRange(new Control[] { lblProduct, lblVersion, lblCopyright, btnOK });
            // OK serves as both accept and cancel, so Enter and Esc both close the dialog with
            // DialogResult.OK.
            this.AcceptButton = btnOK;
            this.CancelButton = btnOK;
        }

        /// <summary>
        /// 表示するアプリケーション名
        /// </summary>
        public string ApplicationName
        {
            // Reads the label itself, so before any set it returns Application.ProductName.
            get { return this.lblProduct.Text; }
            set { this.lblProduct.Text = value; }
        }

        /// <summary>
        /// 表示する著作権表示 (null のとき表示しない)
        /// </summary>
        public string Copyright
        {
            get { return this.copyright; }
            set
            {
                this.copyright = value;
                this.lblCopyright.Text = value ?? string.Empty;
                this.lblCopyright.Visible = value != null;
            }
        }
    }
}
