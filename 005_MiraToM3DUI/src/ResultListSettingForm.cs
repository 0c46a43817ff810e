/*
 * Lists one checkbox per column setting. The caller passes ColumnSetting objects to
 * SetColumnSettings, and the ItemCheck handler writes each change straight into that object's
 * Visible, so the caller reads its own array on Apply or OK. Message names which
 * ResultListViewMode the settings are for.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 結果一覧の列の表示設定ダイアログ：列ごとの表示チェック、適用・OK・キャンセル
    /// </summary>
    public class ResultListSettingForm : Form
    {
        /// <summary>列1つの設定：チェックを変えるとVisibleがすぐ変わるので、適用時に読める</summary>
        public class ColumnSetting
        {
            public string Name { get; set; }

            public bool Visible { get; set; }
        }

        private readonly Label lblMessage = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
        private readonly CheckedListBox lstColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly CommandComponent applyCommand = new CommandComponent();
        /// <summary>
        /// Empty until SetColumnSettings runs; list items and this array share indices.
        /// </summary>
        private ColumnSetting[] columnSettings = new ColumnSetting[0];

        public ResultListSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 360));
            // e.Index can index columnSettings because items are added in array order. ItemCheck
            // fires before the check changes, so NewValue is the state being set.
            this.lstColumns.ItemCheck += (s, e) => this.columnSettings[e.Index].Visible = e.NewValue == CheckState.Checked;

            Button btnApply = new Button { Text = "Apply", Width = 75 };
            this.applyCommand.Add(btnApply);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // RightToLeft flow puts Cancel at the right edge, so left to right the row reads
            // Apply, OK, Cancel.
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK, btnApply });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.Add(this.lstColumns);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(buttons);
        }

        public CommandComponent ApplyCommand
        {
            get { return this.applyCommand; }
        }

        /// <summary>設定の効く一覧の表示 (値の名前を語に分けて読む)</summary>
        public ResultListViewMode Message
        {
            // The regex adds a space wherever a lowercase letter is followed by an uppercase one,
            // e.g. LineIntersection gives "Columns: Line Intersection" and ProfileZAverage gives
            // "Columns: Profile ZAverage".
            set { this.lblMessage.Text = "Columns: " + Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " "); }
        }

        /// <summary>列の設定を一覧に並べる。チェックの変更は渡された設定のVisibleに書かれる</summary>
        public void SetColumnSettings(ColumnSetting[] settings)
        {
            // The new array must be in place before the loop: ItemCheck raised by Add indexes
            // columnSettings, and with the old array a shorter one would throw.
            this.lstColumns.Items.Clear();
            // Adding a checked item raises ItemCheck, which writes the same value back.
            this.columnSettings = settings;
            foreach (ColumnSetting setting in settings)
            {
                // The item shows Name; its index matches the setting's position in the array, even
                // when names repeat.
                this.lstColumns.Items.Add(setting.Name, setting.Visible);
            }
        }
    }
}
