/*
 * Modal checklist for choosing components at design time: Initialize fills the list from a
 * candidate array, SelectedComponents pre-checks and later reads back the choice, and the OK and
 * Cancel buttons close the form through their DialogResult. List rows and candidates share
 * indices, which is what ties the displayed names back to the components.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CommandComponents
{
	/// <summary>
	/// デザイン時に、コマンドへ結び付けるコンポーネントを一覧から選ぶダイアログ
	/// </summary>
	internal class ControlSelectingForm : Form
	{
		private readonly CheckedListBox lstComponents = new CheckedListBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();
		private Component[] candidates = new Component[0];

		public ControlSelectingForm()
		{
			this.Text = "Select components";
			this.ClientSize = new System.Drawing.Size(300, 320);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			lstComponents.CheckOnClick = true;
			lstComponents.SetBounds(8, 8, 284, 270);
			lstComponents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(136, 286, 75, 24);
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(217, 286, 75, 24);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.AddRange(new Control[] { lstComponents, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}

		/// <summary>
		/// 選択候補を設定します（すべて未選択になります）。
		/// </summary>
		public void Initialize(Component[] components)
		{
			candidates = components ?? new Component[0];
			lstComponents.Items.Clear();
			foreach (Component c in candidates)
			{
				// Sited components show their designer name, others their ToString; row i always
				// matches candidates[i].
				lstComponents.Items.Add(c.Site != null ? c.Site.Name : c.ToString());
			}
		}

		/// <summary>
		/// 選択されたコンポーネント。候補にないものを設定しても無視されます。
		/// </summary>
		public Component[] SelectedComponents
		{
			get
			{
				// Checked rows come back in list order, not in the order they were set.
				return lstComponents.CheckedIndices.Cast<int>().Select(i => candidates[i]).ToArray();
			}
			set
			{
				// Only current candidates can be checked, so set this after Initialize; a null
				// value clears every check, and matching uses Array.IndexOf equality.
				for (int i = 0; i < candidates.Length; i++)
				{
					lstComponents.SetItemChecked(i, value != null && Array.IndexOf(value, candidates[i]) >= 0);
				}
			}
		}
	}
}
