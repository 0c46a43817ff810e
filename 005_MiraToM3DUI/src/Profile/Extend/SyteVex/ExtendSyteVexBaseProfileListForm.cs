/*
 * Shows registered basis names for the user to pick one, lets them delete entries, and closes with
 * OK or Cancel as the dialog result. The caller fills the list with SetDatas, subscribes to Delete
 * so it can remove the stored basis, shows the form, and reads Selected afterwards. OK and Delete
 * are enabled only while an entry is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.Extend.SyteVex
{
    /// <summary>
    /// 登録済みの基準プロファイルの一覧ダイアログ：読み込む基準の選択、選んだ基準の削除、
    /// OK／キャンセル
    /// </summary>
    public class ExtendSyteVexBaseProfileListForm : Form
    {
        private readonly ListBox lstNames;

        /// <summary>
        /// 削除ボタンで選ばれている基準を消すときに発生する（Selected はまだその名前）。
        /// その後、一覧から外す。
        /// </summary>
        public event EventHandler Delete;

        public ExtendSyteVexBaseProfileListForm()
        {
            PaletteLayout.Dialog(this, new Size(320, 260));
            this.lstNames = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            Button btnDelete = new Button { Text = "Delete", Width = 75 };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK, btnDelete });

            // OK and Delete need a selected entry.
            EventHandler update = (sender, e) => btnOK.Enabled = btnDelete.Enabled = this.lstNames.SelectedIndex >= 0;
            this.lstNames.SelectedIndexChanged += update;
            // Called once by hand so both buttons start disabled, because no selection change
            // fires while the list is still empty.
            update(null, EventArgs.Empty);
            btnDelete.Click += (sender, e) =>
            {
                // A click with nothing selected does nothing: no event is raised and nothing is
                // removed.
                if (this.lstNames.SelectedIndex < 0) return;
                // The event is raised before RemoveAt, so handlers can still read Selected. If a
                // handler throws, RemoveAt is not reached and the entry stays in the list.
                if (Delete != null) Delete(this, EventArgs.Empty);
                this.lstNames.Items.RemoveAt(this.lstNames.SelectedIndex);
            };

            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.Add(this.lstNames);
            this.Controls.Add(buttons);
        }

        /// <summary>一覧に並べる基準の名前を設定する。</summary>
        public void SetDatas(string[] names)
        {
            this.lstNames.Items.Clear();
            this.lstNames.Items.AddRange(names);
        }

        /// <summary>選ばれている基準の名前（無ければ null）</summary>
        public string Selected
        {
            get { return (string)this.lstNames.SelectedItem; }
            set { this.lstNames.SelectedItem = value; }
        }
    }
}
