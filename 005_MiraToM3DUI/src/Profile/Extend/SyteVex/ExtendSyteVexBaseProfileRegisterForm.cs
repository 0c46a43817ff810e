/*
 * Asks for the name under which a basis is registered. The caller sets or reads DataText around
 * showing the dialog, and PaletteLayout.OkCancelButtons adds the closing buttons.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.Extend.SyteVex
{
    /// <summary>
    /// 比較プロファイルの基準登録ダイアログ：登録名の入力、OK／キャンセル
    /// </summary>
    public class ExtendSyteVexBaseProfileRegisterForm : Form
    {
        private readonly TextBox txtName;

        public ExtendSyteVexBaseProfileRegisterForm()
        {
            PaletteLayout.Dialog(this, new Size(320, 90));
            Panel content = new Panel { Dock = DockStyle.Fill };
            FlowLayoutPanel column = PaletteLayout.Column(content);
            this.txtName = new TextBox { Width = 220 };
            PaletteLayout.Row(column, "Name", this.txtName);

            this.Controls.Add(content);
            PaletteLayout.OkCancelButtons(this);
        }

        /// <summary>登録名</summary>
        public string DataText
        {
            // Returns the text exactly as typed, with no trimming or check, so empty or duplicate
            // names reach the caller unchanged.
            get { return this.txtName.Text; }
            set { this.txtName.Text = value; }
        }
    }
}
