/*
 * Lists FontAlias entries by display name and converts the selection to and from a FontFamily by
 * matching family names case-insensitively. DropDownList keeps the user from typing a name that is
 * not in the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
	/// <summary>
	/// フォントの別名を一覧し、選択されたフォントファミリーを返すコンボボックス
	/// </summary>
	public class FontComboBox : ComboBox
	{
		private FontAlias[] alias = new FontAlias[0];

		public FontComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// 一覧に出すフォントの別名。設定すると一覧を作り直します。
		/// </summary>
		public FontAlias[] Alias
		{
			get { return alias; }
			set
			{
				// Null becomes an empty array, so the getter never returns null; clearing Items
				// first also drops the old selection.
				alias = value ?? new FontAlias[0];
				this.Items.Clear();
				this.Items.AddRange(alias);
			}
		}

		/// <summary>
		/// 選択中の別名のフォントファミリー（未選択ならnull）。
		/// 設定するとファミリー名の一致する別名を選択します。
		/// </summary>
		public FontFamily SelectedFontFamily
		{
			get
			{
				FontAlias a = this.SelectedItem as FontAlias;
				// Each get builds a new FontFamily, and the FontFamily constructor throws
				// ArgumentException for a family that is not installed.
				return a == null ? null : new FontFamily(a.FamilyName);
			}
			set
			{
				// Clearing first leaves nothing selected for null or an unmatched family; with
				// duplicate family names, the first one wins.
				this.SelectedIndex = -1;
				if (value == null)
					return;
				for (int i = 0; i < this.Items.Count; i++)
				{
					if (string.Equals(((FontAlias)this.Items[i]).FamilyName, value.Name, StringComparison.OrdinalIgnoreCase))
					{
						this.SelectedIndex = i;
						break;
					}
				}
			}
		}
	}
}
