using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Lays out the parts of a palette built in code: rows from top to bottom, each row a caption
    /// followed by its controls.
    /// </summary>
    internal static class PaletteLayout
    {
        /// <summary>
        /// A panel that stacks its rows top-down, docked into the palette.
        /// </summary>
        public static FlowLayoutPanel Column(Control palette)
        {
            FlowLayoutPanel column = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
            };
            palette.Controls.Add(column);
            return column;
        }

        /// <summary>
        /// Adds a row: the caption (when not null) and the controls from left to right.
        /// </summary>
        public static void Row(FlowLayoutPanel column, string caption, params Control[] controls)
        {
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            if (caption != null)
            {
                row.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 0) });
            }
            row.Controls.AddRange(controls);
            column.Controls.Add(row);
        }

        /// <summary>
        /// Makes the form a fixed dialog with the program's name as its title, centred on its owner.
        /// </summary>
        public static void Dialog(Form form, Size clientSize)
        {
            form.Text = Application.ProductName;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ClientSize = clientSize;
        }

        /// <summary>
        /// Adds OK and Cancel at the bottom right; they close the dialog with their result.
        /// </summary>
        public static void OkCancelButtons(Form form)
        {
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            form.AcceptButton = btnOK;
            form.CancelButton = btnCancel;
            form.Controls.Add(buttons);
        }

        public static Button Button(string text)
        {
            return new Button { Text = text, AutoSize = true, UseVisualStyleBackColor = true };
        }

        public static CustomControls.CustomCheckBox CheckBox(string text)
        {
            return new CustomControls.CustomCheckBox { Text = text, AutoSize = true, UseVisualStyleBackColor = true };
        }

        public static CustomControls.CustomRadioButton RadioButton(string text)
        {
            return new CustomControls.CustomRadioButton { Text = text, AutoSize = true, UseVisualStyleBackColor = true };
        }

        public static CustomControls.CustomNumericUpDown Number(decimal minimum, decimal maximum, int decimalPlaces)
        {
            return new CustomControls.CustomNumericUpDown { Minimum = minimum, Maximum = maximum, DecimalPlaces = decimalPlaces, Width = 80 };
        }
    }
}
