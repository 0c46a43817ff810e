using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Radio buttons of the menu palette that select the document window mode: 3D and 2D
    /// together, 3D only or 2D only. Command carries the selection.
    /// </summary>
    public class D3DocumentFormModeSelectControl : UserControl
    {
        private readonly SelectedCommandComponent<D3DocumentFormMode> command = new SelectedCommandComponent<D3DocumentFormMode>();

        public D3DocumentFormModeSelectControl()
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            RadioButton radD3D2 = new CustomRadioButton { Text = "3D+2D", AutoSize = true };
            RadioButton radD3 = new CustomRadioButton { Text = "3D", AutoSize = true };
            RadioButton radD2 = new CustomRadioButton { Text = "2D", AutoSize = true };
            flow.Controls.AddRange(new Control[] { radD3D2, radD3, radD2 });
            this.Controls.Add(flow);
            // Paired by position, in the order of the menu items: combined, 3D only, 2D only.
            this.command.AddControl(new RadioButton[] { radD3D2, radD3, radD2 },
                D3DocumentFormMode.ShowD3D2, D3DocumentFormMode.ShowD3, D3DocumentFormMode.ShowD2);
        }

        /// <summary>
        /// The mode selection of the radio buttons.
        /// </summary>
        public SelectedCommandComponent<D3DocumentFormMode> Command
        {
            get { return this.command; }
        }
    }
}
