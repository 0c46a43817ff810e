/*
 * Builds a group box whose title is a check box: the check box sits at the top-left over a
 * GroupBox with empty text that fills the control. The check state enables or disables that group
 * box and everything moved into it. At run time, controls added to this control are moved into the
 * inner group box; when the process is named DEVENV they are left in place and the two built-in
 * parts are sent behind them. Check box clicks and check changes are raised again with this
 * control as sender.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MiraTo.M3DUI.CustomControls
{
    [Designer("System.Windows.Forms.Design.ParentControlDesigner")]
    public class CheckGroupBox : Control, ICommandCheckBox
	{
        private CustomCheckBox checkBox;
		private GroupBox groupBox;

		public event EventHandler CheckBoxClick;
		public event EventHandler CheckedChanged;

		public CheckGroupBox()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			Size = new Size(200, 100);

			// CheckBoxを生成
			checkBox = new CustomCheckBox();
			checkBox.Text = Text;
			checkBox.AutoSize = true;
			// Sits on the top border of the group box, which has no text of its own, so the check
			// box acts as its caption.
			checkBox.Location = new Point(6, 0);

			// With visual styles the check box takes the themed group box caption colour, so it
			// looks like a normal group box title.
			if (Application.RenderWithVisualStyles)
			{
				var graphics = new VisualStyleRenderer(VisualStyleElement.Button.GroupBox.Normal);
				checkBox.ForeColor = graphics.GetColor(ColorProperty.TextColor);
			}
			else
			{
				checkBox.ForeColor = this.ForeColor;
			}
			checkBox.CheckedChanged += checkBox_CheckedChanged;
            checkBox.Click += checkBox_Click;
			// Adding checkBox before groupBox puts it in front in the z-order, so the docked group
			// box does not cover it; this Add also raises OnControlAdded while groupBox is still
			// null.
			Controls.Add(checkBox);

			// GroupBoxを生成
			groupBox = new GroupBox();
			groupBox.Dock = DockStyle.Fill;
			groupBox.Text = "";
			groupBox.Enabled = checkBox.Checked;
			Controls.Add(groupBox);
		}

		public bool Checked
		{
			get
			{
				return checkBox.Checked;
			}

			set
			{
				checkBox.Checked = value;
			}
		}


        public bool CheckBoxAutoSize
        {
            get
            {
                return checkBox.AutoSize;
            }

            set
            {
                checkBox.AutoSize = value;
            }
        }

        [Localizable(true)]
        public Size CheckBoxSize
        {
            get
            {
                return checkBox.Size;
            }

            set
            {
                checkBox.Size = value;
            }
        }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}

			set
			{
				base.AllowDrop = value;
			}
		}

		static private bool IsDesignMode
		{
			get
			{
                // True only when the current process name, upper-cased, is DEVENV; the name is
                // looked up again on every call.
                return Process.GetCurrentProcess().ProcessName.ToUpper().Equals("DEVENV");
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			// checkBox is null until the constructor body creates it, so text changes before that
			// are not copied.
			if (checkBox != null)
				checkBox.Text = Text;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			if (IsDesignMode)
			{
				// デザインモード時には必ず下に配置されるよう修正する
				if (checkBox != null)
				{
					checkBox.SendToBack();
				}

				if (groupBox != null)
				{
					groupBox.SendToBack();
				}
			}
			else
			{
				// デザインモード以外の場合にはGroupBox自身を親コントロールに設定
				if ( e.Control == checkBox || e.Control == groupBox )
				{
					return;
				}

				groupBox.Controls.Add(e.Control);
            }
        }
        //CheckBoxのBackColor変更可のため
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Copies the back colour so the check box area over the group box border matches this
            // control.
            checkBox.BackColor = this.BackColor;
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
		{
            if (groupBox != null)
            {
                // Disabling the group box also disables every child that was moved into it.
                groupBox.Enabled = checkBox.Checked;
            }
            if (CheckedChanged != null)
            {
                CheckedChanged(this, EventArgs.Empty);
            }
		}

		private void checkBox_Click(object sender, EventArgs e)
		{
			if ( CheckBoxClick != null )
			{
				CheckBoxClick(this, EventArgs.Empty);
			}
		}
	}
}
