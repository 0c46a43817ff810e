/*
 * A tool window with OK, Cancel and Reset buttons and a label, all laid out from resources. Each
 * button is bound to its own command component, and callers reach these through read-only
 * properties. This lets callers attach behaviour to the commands rather than to the buttons
 * directly.
 */
using System.Drawing;
using System.Windows.Forms;

using MiraTo;
using MiraTo.M3DUI;


namespace MiraTo.M3DUI.Profile
{
    public class ProfileComparisonAdjustmentForm : ToolWindow
    {
        public ProfileComparisonAdjustmentForm()
        {
            InitializeComponent();

            // set application specific font.
            M3DUIControlFont.SetApplicationFont(this);

            // Runs after InitializeComponent and the font change, so scaling works on the finished
            // controls; the designer sets AutoScaleMode to None, which leaves this call as the
            // form's scaling step.
            M3DUIScale.AutoFormScale(this);
        }

        public ProfileComparisonAdjustmentForm(Form owner, Rectangle displayBounds, AnchorStyles anchor)
            : this()
        {
            // Chains to the parameterless constructor first, so controls, font and scaling are in
            // place before Initialize receives the owner, bounds and anchor.
            this.Initialize(owner, displayBounds, anchor);
        }

        public MiraTo.M3DUI.CommandComponents.CommandComponent OKCommand
        {
            get
            {
                // Wraps btnOK, which, unlike btnCancel, sets no DialogResult, so clicking it does
                // not close a modal dialog by itself.
                return this.cmdOK;
            }
        }

        public MiraTo.M3DUI.CommandComponents.CommandComponent CancelCommand
        {
            get
            {
                return this.cmdCancel;
            }
        }

        public MiraTo.M3DUI.CommandComponents.CommandComponent ResetCommand
        {
            get
            {
                return this.cmdReset;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container was passed to cmdReset, cmdOK and cmdCancel when they were
                // created, so disposing it here releases them too.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileComparisonAdjustmentForm));
            btnOK = new Button();
            btnCancel = new Button();
            btnReset = new Button();
            label1 = new Label();
            cmdReset = new MiraTo.M3DUI.CommandComponents.CommandComponent(components);
            cmdOK = new MiraTo.M3DUI.CommandComponents.CommandComponent(components);
            cmdCancel = new MiraTo.M3DUI.CommandComponents.CommandComponent(components);
            SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnReset
            // 
            resources.ApplyResources(btnReset, "btnReset");
            btnReset.Name = "btnReset";
            btnReset.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // cmdReset
            // 
            this.cmdReset.Components = new System.ComponentModel.Component[] { btnReset };
            this.cmdReset.Enabled = true;
            this.cmdReset.Visible = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Components = new System.ComponentModel.Component[] { btnOK };
            this.cmdOK.Enabled = true;
            this.cmdOK.Visible = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Components = new System.ComponentModel.Component[] { btnCancel };
            this.cmdCancel.Enabled = true;
            this.cmdCancel.Visible = true;
            // 
            // ProfileComparisonAdjustmentForm
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            Controls.Add(label1);
            Controls.Add(btnReset);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            LocationOnDisplayBounds = new Point(15, 15);
            Name = "ProfileComparisonAdjustmentForm";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion


        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private Button btnReset;
        private Label label1;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdReset;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdOK;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdCancel;
    }
}
