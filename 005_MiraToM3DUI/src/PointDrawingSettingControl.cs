/*
 * Bundles the point-drawing settings into one user control: a standard color picker, a selected
 * color picker, and size and line width spinners, each spinner tied to a command component. The
 * designer wires both pickers' ValueChanged and both commands' Execute to value_Changed, so any of
 * these four changes raises this control's own ValueChanged. SelectedColorVisible switches between
 * a single color label and the standard/selected label pair with the selected picker.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    public partial class PointDrawingSettingControl : UserControl
    {
        /// <summary>
        /// Starts true to match the DefaultValue attribute on SelectedColorVisible.
        /// </summary>
        private bool selectedColorVisible = true;
        #region PublicStructure
        /// <summary>
        /// Value
        /// </summary>
        public event EventHandler ValueChanged;
        #endregion
        #region public properties
        /// <summary>
        /// Selected color visible
        /// </summary>
        [DefaultValue(true)]
        public bool SelectedColorVisible
        {
            get { return selectedColorVisible; }
            set
            {
                // Assigning the current value does nothing, so the visibility of the labels and
                // picker is only changed on an actual flip.
                if (selectedColorVisible != value)
                {
                    selectedColorVisible = value;
                    // The standard color picker stays visible in both modes. Only its label
                    // changes, from lblColor when hidden to lblStandardColor when shown.
                    lblColor.Visible = !selectedColorVisible;
                    lblStandardColor.Visible = selectedColorVisible;
                    lblSelectedColor.Visible = selectedColorVisible;
                    cmbSelectedColor.Visible = selectedColorVisible;
                }
            }
        }
        /// <summary>
        /// Size command
        /// </summary>
        public ValuedCommandComponent SizeCommand
        {
            // The designer gives this command a range of 1 to 100 and a starting value of 1.
            get { return this.cmdSize; }
        }
        /// <summary>
        /// Line width command
        /// </summary>
        public ValuedCommandComponent LineWidthCommand
        {
            get { return this.cmdLineWidth; }
        }
        /// <summary>
        /// Standard color control
        /// </summary>
        public ColorComboBoxCtrl StandardColorControl
        {
            get { return cmbStandardColor; }
        }
        /// <summary>
        /// Selecetd color control
        /// </summary>
        public ColorComboBoxCtrl SelectecColorControl
        {
            get { return cmbSelectedColor; }
        }
        #endregion
        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public PointDrawingSettingControl()
        {
            InitializeComponent();
        }
        #endregion
        #region public methods
        #region private methods
        private void value_Changed(object sender, EventArgs e)
        {
            // Listeners always receive this control as sender and empty args, never the inner
            // picker or command that changed.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        #endregion
    }
}
