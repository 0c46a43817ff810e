/*
 * Gives the Components property a modal picker at design time. It lists every NumericUpDown and
 * NumericTextBox in the designer's container, preselects the current list, and returns the new
 * choice on OK or the current list otherwise. Any error is shown in a message box and then
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace MiraTo.M3DUI.CommandComponents
{
	class DecimalValuedControlSelectingEditor : UITypeEditor
	{
		public DecimalValuedControlSelectingEditor() { }

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			try {
				IDecimalValuedCommandComponent cc = (IDecimalValuedCommandComponent)context.Instance;

				List<Component> cmts = new List<Component>();
				foreach(IComponent c in context.Container.Components) {
					if (c is NumericUpDown) {
						cmts.Add((Component)c);
					} else if (c is CustomControls.NumericTextBox) {
						cmts.Add((Component)c);
					}
				}

				var form = new ControlSelectingForm();
				form.Initialize(cmts.ToArray());
				form.SelectedComponents = cc.Components;
				if (form.ShowDialog() == DialogResult.OK) {
					return form.SelectedComponents;
				} else {
					return cc.Components;
				}
			} catch (Exception e) {
				MessageBox.Show(e.ToString());
				throw;
			}

		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
