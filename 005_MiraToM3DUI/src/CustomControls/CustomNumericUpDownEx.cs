using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// 上下ボタンの押下・解放を通知するCustomNumericUpDown
	/// </summary>
	public class CustomNumericUpDownEx : CustomNumericUpDown
	{
		/// <summary>
		/// 上下ボタンが押された
		/// </summary>
		public event EventHandler<UpDownButtonEventArgs> UpDownButtonDown;

		/// <summary>
		/// 上下ボタンが離された
		/// </summary>
		public event EventHandler<UpDownButtonEventArgs> UpDownButtonUp;

		/// <summary>
		/// 押下中のボタン（押されていなければnull）
		/// </summary>
		private UpDownButtons? pressed;

		public CustomNumericUpDownEx() : base()
		{
			// The spin buttons are the child control that is not the edit box.
			foreach (Control c in this.Controls)
			{
				if (!(c is TextBox))
				{
					c.MouseDown += upDownButtons_MouseDown;
					c.MouseUp += upDownButtons_MouseUp;
				}
			}
		}

		private void upDownButtons_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			Control buttons = (Control)sender;
			// The lower half of the spin area is the down button.
			pressed = e.Y >= buttons.ClientSize.Height / 2 ? UpDownButtons.DownButton : UpDownButtons.UpButton;
			UpDownButtonDown?.Invoke(this, new UpDownButtonEventArgs(pressed.Value));
		}

		private void upDownButtons_MouseUp(object sender, MouseEventArgs e)
		{
			if (pressed == null)
				return;
			UpDownButtons button = pressed.Value;
			pressed = null;
			UpDownButtonUp?.Invoke(this, new UpDownButtonEventArgs(button));
		}
	}
}
