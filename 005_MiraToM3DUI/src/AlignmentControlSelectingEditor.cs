/*
 * A modal design-time editor for a ControlAlignment property. It gathers every Control among the
 * designer container's components and shows them in a ControlSelectingForm, with the current
 * selection already checked. It returns the dialog's selection on OK, and the existing
 * ControlAlignment.Components in any other case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
	/// <summary>
	/// 配置を制御するデザインルールに含むエディター
	/// </summary>
	class AlignmentControlSelectingEditor : UITypeEditor
	{
		public AlignmentControlSelectingEditor()
		{
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var alignment = (ControlAlignment)context.Instance;
			var comps = new List<System.ComponentModel.Component>();
			foreach (var c in context.Container.Components)
			{
				// Only components that are Controls can be chosen; other designer components, such
				// as timers, are left out of the dialog.
				if (c is Control)
					comps.Add((Control)c);
			}

			var form = new ControlSelectingForm();

			form.Initialize(comps.ToArray());
			form.SelectedComponents = alignment.Components;
			if (form.ShowDialog() == DialogResult.OK)
			{
				return form.SelectedComponents;
			}
			else
			{
				return alignment.Components;
			}

		}

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
