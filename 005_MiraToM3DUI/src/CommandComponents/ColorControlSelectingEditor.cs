/*
 * Lets a designer pick which ColorComboBoxCtrl components a SelectedColorCommandComponent refers
 * to. Editing collects every ColorComboBoxCtrl in the designer container and opens a
 * ControlSelectingForm with the current list preselected. It returns the form's selection on OK,
 * or the unchanged list otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CommandComponents
{
    internal class ColorControlSelectingEditor : UITypeEditor
    {
        public ColorControlSelectingEditor()
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // The direct cast means this editor only works on a SelectedColorCommandComponent
                // property; any other instance throws and ends up in the catch below.
                SelectedColorCommandComponent edittingControl = (SelectedColorCommandComponent)context.Instance;
                List<Component> components = new List<Component>();
                foreach (Component component in context.Container.Components)
                {
                    if (component is ColorComboBoxCtrl)
                    {
                        components.Add(component);
                    }
                }

                ControlSelectingForm selectingForm = new ControlSelectingForm();
                selectingForm.Initialize(components.ToArray());
                selectingForm.SelectedComponents = edittingControl.Components;
                if(selectingForm.ShowDialog() == DialogResult.OK)
                {
                    return selectingForm.SelectedComponents;
                }

                // Cancelling returns the existing list, so the property keeps its value.
                return edittingControl.Components;
            }
            catch (Exception e)
            {
                // Shows the full exception text to the designer user, then rethrows so the host
                // still sees the failure.
                MessageBox.Show(e.ToString());
                throw;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style gives the property grid an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
