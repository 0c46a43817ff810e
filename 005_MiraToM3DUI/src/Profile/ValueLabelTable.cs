using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// Caption and value labels in rows, docked into a result palette; each row can be hidden.
    /// </summary>
    internal class ValueLabelTable : TableLayoutPanel
    {
        public ValueLabelTable()
        {
            this.Dock = DockStyle.Fill;
            this.ColumnCount = 2;
            this.AutoSize = true;
            this.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        }

        /// <summary>
        /// Adds a row and returns its value label (empty until a result is shown).
        /// </summary>
        public Label AddRow(string caption)
        {
            int row = this.RowCount++;
            this.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            Label value = new Label { AutoSize = true, Anchor = AnchorStyles.Right };
            this.Controls.Add(value, 1, row);
            return value;
        }

        /// <summary>
        /// Shows or hides the row of the given value label together with its caption.
        /// </summary>
        public void SetRowVisible(Label value, bool visible)
        {
            int row = this.GetRow(value);
            value.Visible = visible;
            this.GetControlFromPosition(0, row).Visible = visible;
        }
    }
}
