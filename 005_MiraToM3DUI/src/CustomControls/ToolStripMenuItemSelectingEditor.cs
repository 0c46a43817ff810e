/*
 * Modal design-time editor for a ToolStripItem array: it lists every ToolStripMenuItem on the
 * design surface in ControlSelectingForm, pre-checks the current items and returns the checked
 * ones on OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// デザイン時に、区切り線が表示を連動させるメニュー項目を選ぶエディター
	/// </summary>
	internal class ToolStripMenuItemSelectingEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ToolStripItem[] current = (value as ToolStripItem[]) ?? new ToolStripItem[0];
			List<Component> list = new List<Component>();
			// Components of any other type are left out of the choice.
			foreach (IComponent c in context.Container.Components)
			{
				if (c is ToolStripMenuItem)
				{
					list.Add((Component)c);
				}
			}

			ControlSelectingForm form = new ControlSelectingForm();
			form.Initialize(list.ToArray());
			// Must follow Initialize, since only listed candidates can be checked; current items
			// not in the container drop out of an OK result.
			form.SelectedComponents = current;
			if (form.ShowDialog() == DialogResult.OK)
			{
				return form.SelectedComponents.Cast<ToolStripItem>().ToArray();
			}
			// Cancelling keeps the current items.
			return current;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
