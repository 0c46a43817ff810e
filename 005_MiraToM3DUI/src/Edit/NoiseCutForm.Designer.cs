using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Edit
{
    partial class NoiseCutForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlD3;
        private TwinSlideControl twinSlideControl1;
        private CustomNumericUpDown nudUpper;
        private System.Windows.Forms.Label lblUnitUpper;
        private CustomNumericUpDown nudLower;
        private System.Windows.Forms.Label lblUnitLower;
        private System.Windows.Forms.Label lblMinimum;
        private System.Windows.Forms.Label lblMaximum;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpUpper;
        private CustomCheckBox chkUpperEnabled;
        private CustomRadioButton radUpperFill;
        private CustomRadioButton radUpperInterpolation;
        private System.Windows.Forms.GroupBox grpLower;
        private CustomCheckBox chkLowerEnabled;
        private CustomRadioButton radLowerFill;
        private CustomRadioButton radLowerInterpolation;
        private System.Windows.Forms.Button btnPreview;
        private CommandComponent cmdPreview;
        private CustomRadioButton radOuter;
        private CustomRadioButton radInner;
        private CheckedCommandComponent cmdUpperApply;
        private CheckedCommandComponent cmdLowerApply;
        private FunctionalValuedCommandComponent cmdUpperValue;
        private FunctionalValuedCommandComponent cmdLowerValue;
        private CommandComponent cmdCancel;
        private CommandComponent cmdOK;
        private Panel pnlControl;
        private Panel pnlLower;
        private Panel panel2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoiseCutForm));
            this.pnlD3 = new System.Windows.Forms.Panel();
            this.nudUpper = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.lblUnitUpper = new System.Windows.Forms.Label();
            this.nudLower = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.lblUnitLower = new System.Windows.Forms.Label();
            this.lblMinimum = new System.Windows.Forms.Label();
            this.lblMaximum = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpUpper = new System.Windows.Forms.GroupBox();
            this.radUpperFill = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radUpperInterpolation = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.chkUpperEnabled = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.grpLower = new System.Windows.Forms.GroupBox();
            this.radLowerFill = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radLowerInterpolation = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.chkLowerEnabled = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.btnPreview = new System.Windows.Forms.Button();
            this.radOuter = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radInner = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.twinSlideControl1 = new MiraTo.M3DUI.Edit.TwinSlideControl();
            this.cmdPreview = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdUpperApply = new MiraTo.M3DUI.CommandComponents.CheckedCommandComponent(this.components);
            this.cmdLowerApply = new MiraTo.M3DUI.CommandComponents.CheckedCommandComponent(this.components);
            this.cmdUpperValue = new MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent(this.components);
            this.cmdLowerValue = new MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent(this.components);
            this.cmdCancel = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdOK = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.pnlControl = new System.Windows.Forms.Panel();
            this.pnlLower = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.nudUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLower)).BeginInit();
            this.grpUpper.SuspendLayout();
            this.grpLower.SuspendLayout();
            this.pnlControl.SuspendLayout();
            this.pnlLower.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlD3
            //
            resources.ApplyResources(this.pnlD3, "pnlD3");
            this.pnlD3.Name = "pnlD3";
            //
            // nudUpper
            //
            this.nudUpper.DecimalPlaces = 3;
            this.nudUpper.Increment = new decimal(new int[] {10,0,0,0});
            resources.ApplyResources(this.nudUpper, "nudUpper");
            this.nudUpper.Maximum = new decimal(new int[] {1000,0, 0, 0});
            this.nudUpper.Name = "nudUpper";
            //
            // lblUnitUpper
            //
            resources.ApplyResources(this.lblUnitUpper, "lblUnitUpper");
            this.lblUnitUpper.Name = "lblUnitUpper";
            //
            // nudLower
            //
            this.nudLower.DecimalPlaces = 3;
            this.nudLower.Increment = new decimal(new int[] {10,0,0,0});
            resources.ApplyResources(this.nudLower, "nudLower");
            this.nudLower.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudLower.Name = "nudLower";
            //
            // lblUnitLower
            //
            resources.ApplyResources(this.lblUnitLower, "lblUnitLower");
            this.lblUnitLower.Name = "lblUnitLower";
            //
            // lblMinimum
            //
            resources.ApplyResources(this.lblMinimum, "lblMinimum");
            this.lblMinimum.Name = "lblMinimum";
            //
            // lblMaximum
            //
            resources.ApplyResources(this.lblMaximum, "lblMaximum");
            this.lblMaximum.Name = "lblMaximum";
            //
            // btnCancel
            //
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            //
            // grpUpper
            //
            this.grpUpper.Controls.Add(this.radUpperFill);
            this.grpUpper.Controls.Add(this.radUpperInterpolation);
            this.grpUpper.Controls.Add(this.chkUpperEnabled);
            resources.ApplyResources(this.grpUpper, "grpUpper");
            this.grpUpper.Name = "grpUpper";
            this.grpUpper.TabStop = false;
            //
            // radUpperFill
            //
            resources.ApplyResources(this.radUpperFill, "radUpperFill");
            this.radUpperFill.Name = "radUpperFill";
            this.radUpperFill.UseVisualStyleBackColor = true;
            //
            // radUpperInterpolation
            //
            this.radUpperInterpolation.Checked = true;
            resources.ApplyResources(this.radUpperInterpolation, "radUpperInterpolation");
            this.radUpperInterpolation.Name = "radUpperInterpolation";
            this.radUpperInterpolation.TabStop = true;
            this.radUpperInterpolation.UseVisualStyleBackColor = true;
            //
            // chkUpperEnabled
            //
            this.chkUpperEnabled.Checked = true;
            this.chkUpperEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkUpperEnabled, "chkUpperEnabled");
            this.chkUpperEnabled.Name = "chkUpperEnabled";
            this.chkUpperEnabled.UseVisualStyleBackColor = true;
            //
            // grpLower
            //
            this.grpLower.Controls.Add(this.radLowerFill);
            this.grpLower.Controls.Add(this.radLowerInterpolation);
            this.grpLower.Controls.Add(this.chkLowerEnabled);
            resources.ApplyResources(this.grpLower, "grpLower");
            this.grpLower.Name = "grpLower";
            this.grpLower.TabStop = false;
            //
            // radLowerFill
            //
            resources.ApplyResources(this.radLowerFill, "radLowerFill");
            this.radLowerFill.Name = "radLowerFill";
            this.radLowerFill.UseVisualStyleBackColor = true;
            //
            // radLowerInterpolation
            //
            this.radLowerInterpolation.Checked = true;
            resources.ApplyResources(this.radLowerInterpolation, "radLowerInterpolation");
            this.radLowerInterpolation.Name = "radLowerInterpolation";
            this.radLowerInterpolation.TabStop = true;
            this.radLowerInterpolation.UseVisualStyleBackColor = true;
            //
            // chkLowerEnabled
            //
            this.chkLowerEnabled.Checked = true;
            this.chkLowerEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkLowerEnabled, "chkLowerEnabled");
            this.chkLowerEnabled.Name = "chkLowerEnabled";
            this.chkLowerEnabled.UseVisualStyleBackColor = true;
            //
            // btnPreview
            //
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.UseVisualStyleBackColor = true;
            //
            // radOuter
            //
            this.radOuter.Checked = true;
            resources.ApplyResources(this.radOuter, "radOuter");
            this.radOuter.Name = "radOuter";
            this.radOuter.TabStop = true;
            this.radOuter.UseVisualStyleBackColor = true;
            //
            // radInner
            //
            resources.ApplyResources(this.radInner, "radInner");
            this.radInner.Name = "radInner";
            this.radInner.UseVisualStyleBackColor = true;
            //
            // twinSlideControl1
            //
            resources.ApplyResources(this.twinSlideControl1, "twinSlideControl1");
            this.twinSlideControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.twinSlideControl1.Direction = MiraTo.M3DUI.Edit.TwinSlideControl.ArrowDirection.Right;
            this.twinSlideControl1.Lower = 0;
            this.twinSlideControl1.LowerColor = System.Drawing.Color.Blue;
            this.twinSlideControl1.Maximum = 65535;
            this.twinSlideControl1.Minimum = 0;
            this.twinSlideControl1.Name = "twinSlideControl1";
            this.twinSlideControl1.Upper = 65535;
            this.twinSlideControl1.UpperColor = System.Drawing.Color.Red;
            this.twinSlideControl1.Resize += new System.EventHandler(this.twinSlideControl1_Resize);
            //
            // cmdPreview
            //
            this.cmdPreview.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.btnPreview}));
            this.cmdPreview.Enabled = true;
            this.cmdPreview.Visible = true;
            //
            // cmdUpperApply
            //
            this.cmdUpperApply.Checked = true;
            this.cmdUpperApply.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.chkUpperEnabled}));
            this.cmdUpperApply.Enabled = true;
            this.cmdUpperApply.Visible = true;
            //
            // cmdLowerApply
            //
            this.cmdLowerApply.Checked = true;
            this.cmdLowerApply.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.chkLowerEnabled}));
            this.cmdLowerApply.Enabled = true;
            this.cmdLowerApply.Visible = true;
            //
            // cmdUpperValue
            //
            this.cmdUpperValue.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.nudUpper}));
            this.cmdUpperValue.DecimalPlaces = 3;
            this.cmdUpperValue.Enabled = true;
            this.cmdUpperValue.Increment = 10;
            this.cmdUpperValue.Maximum = 1000;
            this.cmdUpperValue.Minimum = 0;
            this.cmdUpperValue.Value = 0;
            this.cmdUpperValue.Visible = true;
            //
            // cmdLowerValue
            //
            this.cmdLowerValue.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.nudLower}));
            this.cmdLowerValue.DecimalPlaces = 3;
            this.cmdLowerValue.Enabled = true;
            this.cmdLowerValue.Increment = 10;
            this.cmdLowerValue.Maximum = 1000;
            this.cmdLowerValue.Minimum = 0;
            this.cmdLowerValue.Value = 0;
            this.cmdLowerValue.Visible = true;
            //
            // cmdCancel
            //
            this.cmdCancel.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.btnCancel}));
            this.cmdCancel.Enabled = true;
            this.cmdCancel.Visible = true;
            //
            // cmdOK
            //
            this.cmdOK.Components = ((System.ComponentModel.Component[])(new System.ComponentModel.Component[] {
            this.btnOK}));
            this.cmdOK.Enabled = true;
            this.cmdOK.Visible = true;
            //
            // pnlControl
            //
            resources.ApplyResources(this.pnlControl, "pnlControl");
            this.pnlControl.Controls.Add(this.pnlLower);
            this.pnlControl.Controls.Add(this.panel2);
            this.pnlControl.Controls.Add(this.radOuter);
            this.pnlControl.Controls.Add(this.lblMinimum);
            this.pnlControl.Controls.Add(this.radInner);
            this.pnlControl.Controls.Add(this.twinSlideControl1);
            this.pnlControl.Controls.Add(this.btnPreview);
            this.pnlControl.Controls.Add(this.lblMaximum);
            this.pnlControl.Controls.Add(this.btnCancel);
            this.pnlControl.Controls.Add(this.btnOK);
            this.pnlControl.Name = "pnlControl";
            //
            // pnlLower
            //
            this.pnlLower.Controls.Add(this.grpLower);
            this.pnlLower.Controls.Add(this.lblUnitLower);
            this.pnlLower.Controls.Add(this.nudLower);
            resources.ApplyResources(this.pnlLower, "pnlLower");
            this.pnlLower.Name = "pnlLower";
            //
            // panel2
            //
            this.panel2.Controls.Add(this.nudUpper);
            this.panel2.Controls.Add(this.grpUpper);
            this.panel2.Controls.Add(this.lblUnitUpper);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            //
            // NoiseCutForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlControl);
            this.Controls.Add(this.pnlD3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NoiseCutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.nudUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLower)).EndInit();
            this.grpUpper.ResumeLayout(false);
            this.grpLower.ResumeLayout(false);
            this.pnlControl.ResumeLayout(false);
            this.pnlLower.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
