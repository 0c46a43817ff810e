using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Edit
{
    partial class SmoothingForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPreview;
        private CustomRadioButton radWeightedMovin;
        private CustomRadioButton radExponentialMoving;
        private System.Windows.Forms.Label label1;
        private CustomComboBox cmbExponentialPoints;
        private CommandComponent cmdOK;
        private CommandComponent cmdPreview;
        private CustomComboBox cmbWeightPoints;
        private CustomRadioButton radOneDimensional;
        private CustomRadioButton radTwoDimensional;
        private Panel panel1;
        private Panel panel2;
        private Label label2;
        private Label label3;
        private CommandComponent cmdCancel;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmoothingForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.radExponentialMoving = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radWeightedMovin = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radOneDimensional = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radTwoDimensional = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbExponentialPoints = new MiraTo.M3DUI.CustomControls.CustomComboBox();
            this.cmbWeightPoints = new MiraTo.M3DUI.CustomControls.CustomComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdOK = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdPreview = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdCancel = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            //
            // btnOK
            //
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnPreview
            //
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.UseVisualStyleBackColor = true;
            //
            // radExponentialMoving
            //
            resources.ApplyResources(this.radExponentialMoving, "radExponentialMoving");
            this.radExponentialMoving.Name = "radExponentialMoving";
            this.radExponentialMoving.TabStop = true;
            this.radExponentialMoving.UseVisualStyleBackColor = true;
            //
            // radWeightedMovin
            //
            resources.ApplyResources(this.radWeightedMovin, "radWeightedMovin");
            this.radWeightedMovin.Name = "radWeightedMovin";
            this.radWeightedMovin.TabStop = true;
            this.radWeightedMovin.UseVisualStyleBackColor = true;
            //
            // radOneDimensional
            //
            resources.ApplyResources(this.radOneDimensional, "radOneDimensional");
            this.radOneDimensional.Name = "radOneDimensional";
            this.radOneDimensional.TabStop = true;
            this.radOneDimensional.UseVisualStyleBackColor = true;
            //
            // radTwoDimensional
            //
            resources.ApplyResources(this.radTwoDimensional, "radTwoDimensional");
            this.radTwoDimensional.Name = "radTwoDimensional";
            this.radTwoDimensional.TabStop = true;
            this.radTwoDimensional.UseVisualStyleBackColor = true;
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // cmbExponentialPoints
            //
            this.cmbExponentialPoints.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbExponentialPoints.FormattingEnabled = true;
            this.cmbExponentialPoints.Items.AddRange(new object[] {
            resources.GetString("cmbExponentialPoints.Items"),
            resources.GetString("cmbExponentialPoints.Items1"),
            resources.GetString("cmbExponentialPoints.Items2"),
            resources.GetString("cmbExponentialPoints.Items3"),
            resources.GetString("cmbExponentialPoints.Items4"),
            resources.GetString("cmbExponentialPoints.Items5"),
            resources.GetString("cmbExponentialPoints.Items6"),
            resources.GetString("cmbExponentialPoints.Items7"),
            resources.GetString("cmbExponentialPoints.Items8"),
            resources.GetString("cmbExponentialPoints.Items9"),
            resources.GetString("cmbExponentialPoints.Items10"),
            resources.GetString("cmbExponentialPoints.Items11")});
            resources.ApplyResources(this.cmbExponentialPoints, "cmbExponentialPoints");
            this.cmbExponentialPoints.Name = "cmbExponentialPoints";
            //
            // cmbWeightPoints
            //
            this.cmbWeightPoints.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeightPoints.FormattingEnabled = true;
            this.cmbWeightPoints.Items.AddRange(new object[] {
            resources.GetString("cmbWeightPoints.Items"),
            resources.GetString("cmbWeightPoints.Items1"),
            resources.GetString("cmbWeightPoints.Items2"),
            resources.GetString("cmbWeightPoints.Items3")});
            resources.ApplyResources(this.cmbWeightPoints, "cmbWeightPoints");
            this.cmbWeightPoints.Name = "cmbWeightPoints";
            //
            // panel1
            //
            this.panel1.Controls.Add(this.radExponentialMoving);
            this.panel1.Controls.Add(this.radWeightedMovin);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // panel2
            //
            this.panel2.Controls.Add(this.radOneDimensional);
            this.panel2.Controls.Add(this.radTwoDimensional);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // label3
            //
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // cmdOK
            //
            this.cmdOK.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.btnOK}));
            this.cmdOK.Enabled = true;
            this.cmdOK.Visible = true;
            //
            // cmdPreview
            //
            this.cmdPreview.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.btnPreview}));
            this.cmdPreview.Enabled = true;
            this.cmdPreview.Visible = true;
            //
            // cmdCancel
            //
            this.cmdCancel.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.btnCancel}));
            this.cmdCancel.Enabled = true;
            this.cmdCancel.Visible = true;
            //
            // SmoothingForm
            //
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.cmbExponentialPoints);
            this.Controls.Add(this.cmbWeightPoints);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmoothingForm";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
