namespace MiraTo.M3DUI.FileIO {
    partial class CsvFileConditionSettingsForm {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private MiraTo.M3DUI.CustomControls.CustomRadioButton rdbPitchAuto;
        private MiraTo.M3DUI.CustomControls.CustomRadioButton rdbPitchManual;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblPitchAutoImageSize;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblPitchManualImageSize;
        private MiraTo.M3DUI.CustomControls.NumericTextBox txtPitchManual;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent pitchManualValueCommand;
        private MiraTo.M3DUI.CommandComponents.CommandComponent okCommand;
        private System.Windows.Forms.GroupBox grpPitchAuto;
        private System.Windows.Forms.GroupBox grpPitchManual;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPitchAuto;
        private System.Windows.Forms.GroupBox grpPitchCondition;
        private System.Windows.Forms.GroupBox grpEmptyValueCondition;
        private MiraTo.M3DUI.CustomControls.NumericTextBox txtEmptyValueManual;
        private MiraTo.M3DUI.CustomControls.CustomRadioButton rdbEmptyValueManual;
        private MiraTo.M3DUI.CustomControls.CustomRadioButton rdbEmptyValueLowest;
        private MiraTo.M3DUI.CustomControls.CustomRadioButton rdbEmptyValueInterpolated;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent emptyManualValueCommand;
        private System.Windows.Forms.Label lblEmptyLowestValue;
        private System.Windows.Forms.Panel pnlEmptyValueCondition;
        private MiraTo.M3DUI.CustomControls.CustomComboBox cmbXYUnitAuto;
        private MiraTo.M3DUI.CustomControls.CustomComboBox cmbXYUnitManual;
        private System.Windows.Forms.GroupBox grpZ;
        private MiraTo.M3DUI.CustomControls.CustomComboBox cmbZUnit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblZCalibration;

        /// <summary>
        /// 使用中のすべてのリソースを解放します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true。それ以外の場合は false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiraTo.M3DUI.FileIO.CsvFileConditionSettingsForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblPitchAutoImageSize = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblPitchManualImageSize = new System.Windows.Forms.Label();
            this.grpPitchAuto = new System.Windows.Forms.GroupBox();
            this.cmbXYUnitAuto = new MiraTo.M3DUI.CustomControls.CustomComboBox();
            this.lblPitchAuto = new System.Windows.Forms.Label();
            this.grpPitchManual = new System.Windows.Forms.GroupBox();
            this.cmbXYUnitManual = new MiraTo.M3DUI.CustomControls.CustomComboBox();
            this.txtPitchManual = new MiraTo.M3DUI.CustomControls.NumericTextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpPitchCondition = new System.Windows.Forms.GroupBox();
            this.rdbPitchAuto = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.rdbPitchManual = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.grpEmptyValueCondition = new System.Windows.Forms.GroupBox();
            this.pnlEmptyValueCondition = new System.Windows.Forms.Panel();
            this.txtEmptyValueManual = new MiraTo.M3DUI.CustomControls.NumericTextBox();
            this.rdbEmptyValueInterpolated = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.rdbEmptyValueManual = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.rdbEmptyValueLowest = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.lblEmptyLowestValue = new System.Windows.Forms.Label();
            this.grpZ = new System.Windows.Forms.GroupBox();
            this.cmbZUnit = new MiraTo.M3DUI.CustomControls.CustomComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblZCalibration = new System.Windows.Forms.Label();
            this.pitchManualValueCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.okCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.emptyManualValueCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.grpPitchAuto.SuspendLayout();
            this.grpPitchManual.SuspendLayout();
            this.grpPitchCondition.SuspendLayout();
            this.grpEmptyValueCondition.SuspendLayout();
            this.pnlEmptyValueCondition.SuspendLayout();
            this.grpZ.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblPitchAutoImageSize
            // 
            resources.ApplyResources(this.lblPitchAutoImageSize, "lblPitchAutoImageSize");
            this.lblPitchAutoImageSize.Name = "lblPitchAutoImageSize";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblPitchManualImageSize
            // 
            resources.ApplyResources(this.lblPitchManualImageSize, "lblPitchManualImageSize");
            this.lblPitchManualImageSize.Name = "lblPitchManualImageSize";
            // 
            // grpPitchAuto
            // 
            resources.ApplyResources(this.grpPitchAuto, "grpPitchAuto");
            this.grpPitchAuto.Controls.Add(this.cmbXYUnitAuto);
            this.grpPitchAuto.Controls.Add(this.label1);
            this.grpPitchAuto.Controls.Add(this.lblPitchAuto);
            this.grpPitchAuto.Controls.Add(this.lblPitchAutoImageSize);
            this.grpPitchAuto.Controls.Add(this.label2);
            this.grpPitchAuto.Name = "grpPitchAuto";
            this.grpPitchAuto.TabStop = false;
            // 
            // cmbXYUnitAuto
            // 
            resources.ApplyResources(this.cmbXYUnitAuto, "cmbXYUnitAuto");
            this.cmbXYUnitAuto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbXYUnitAuto.FormattingEnabled = true;
            this.cmbXYUnitAuto.Name = "cmbXYUnitAuto";
            // 
            // lblPitchAuto
            // 
            resources.ApplyResources(this.lblPitchAuto, "lblPitchAuto");
            this.lblPitchAuto.Name = "lblPitchAuto";
            // 
            // grpPitchManual
            // 
            resources.ApplyResources(this.grpPitchManual, "grpPitchManual");
            this.grpPitchManual.Controls.Add(this.cmbXYUnitManual);
            this.grpPitchManual.Controls.Add(this.txtPitchManual);
            this.grpPitchManual.Controls.Add(this.label4);
            this.grpPitchManual.Controls.Add(this.lblPitchManualImageSize);
            this.grpPitchManual.Controls.Add(this.label5);
            this.grpPitchManual.Name = "grpPitchManual";
            this.grpPitchManual.TabStop = false;
            // 
            // cmbXYUnitManual
            // 
            resources.ApplyResources(this.cmbXYUnitManual, "cmbXYUnitManual");
            this.cmbXYUnitManual.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbXYUnitManual.FormattingEnabled = true;
            this.cmbXYUnitManual.Name = "cmbXYUnitManual";
            // 
            // txtPitchManual
            // 
            resources.ApplyResources(this.txtPitchManual, "txtPitchManual");
            this.txtPitchManual.AllowDecimal = false;
            this.txtPitchManual.AllowNegativeSign = false;
            this.txtPitchManual.Name = "txtPitchManual";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpPitchCondition
            // 
            resources.ApplyResources(this.grpPitchCondition, "grpPitchCondition");
            this.grpPitchCondition.Controls.Add(this.rdbPitchAuto);
            this.grpPitchCondition.Controls.Add(this.grpPitchManual);
            this.grpPitchCondition.Controls.Add(this.rdbPitchManual);
            this.grpPitchCondition.Controls.Add(this.grpPitchAuto);
            this.grpPitchCondition.Name = "grpPitchCondition";
            this.grpPitchCondition.TabStop = false;
            // 
            // rdbPitchAuto
            // 
            resources.ApplyResources(this.rdbPitchAuto, "rdbPitchAuto");
            this.rdbPitchAuto.Name = "rdbPitchAuto";
            this.rdbPitchAuto.TabStop = true;
            this.rdbPitchAuto.UseVisualStyleBackColor = true;
            // 
            // rdbPitchManual
            // 
            resources.ApplyResources(this.rdbPitchManual, "rdbPitchManual");
            this.rdbPitchManual.Name = "rdbPitchManual";
            this.rdbPitchManual.TabStop = true;
            this.rdbPitchManual.UseVisualStyleBackColor = true;
            // 
            // grpEmptyValueCondition
            // 
            resources.ApplyResources(this.grpEmptyValueCondition, "grpEmptyValueCondition");
            this.grpEmptyValueCondition.Controls.Add(this.pnlEmptyValueCondition);
            this.grpEmptyValueCondition.Name = "grpEmptyValueCondition";
            this.grpEmptyValueCondition.TabStop = false;
            // 
            // pnlEmptyValueCondition
            // 
            resources.ApplyResources(this.pnlEmptyValueCondition, "pnlEmptyValueCondition");
            this.pnlEmptyValueCondition.Controls.Add(this.txtEmptyValueManual);
            this.pnlEmptyValueCondition.Controls.Add(this.rdbEmptyValueInterpolated);
            this.pnlEmptyValueCondition.Controls.Add(this.rdbEmptyValueManual);
            this.pnlEmptyValueCondition.Controls.Add(this.rdbEmptyValueLowest);
            this.pnlEmptyValueCondition.Controls.Add(this.lblEmptyLowestValue);
            this.pnlEmptyValueCondition.Name = "pnlEmptyValueCondition";
            // 
            // txtEmptyValueManual
            // 
            resources.ApplyResources(this.txtEmptyValueManual, "txtEmptyValueManual");
            this.txtEmptyValueManual.AllowDecimal = false;
            this.txtEmptyValueManual.AllowNegativeSign = false;
            this.txtEmptyValueManual.Name = "txtEmptyValueManual";
            // 
            // rdbEmptyValueInterpolated
            // 
            resources.ApplyResources(this.rdbEmptyValueInterpolated, "rdbEmptyValueInterpolated");
            this.rdbEmptyValueInterpolated.Name = "rdbEmptyValueInterpolated";
            this.rdbEmptyValueInterpolated.TabStop = true;
            this.rdbEmptyValueInterpolated.UseVisualStyleBackColor = true;
            // 
            // rdbEmptyValueManual
            // 
            resources.ApplyResources(this.rdbEmptyValueManual, "rdbEmptyValueManual");
            this.rdbEmptyValueManual.Name = "rdbEmptyValueManual";
            this.rdbEmptyValueManual.TabStop = true;
            this.rdbEmptyValueManual.UseVisualStyleBackColor = true;
            // 
            // rdbEmptyValueLowest
            // 
            resources.ApplyResources(this.rdbEmptyValueLowest, "rdbEmptyValueLowest");
            this.rdbEmptyValueLowest.Name = "rdbEmptyValueLowest";
            this.rdbEmptyValueLowest.TabStop = true;
            this.rdbEmptyValueLowest.UseVisualStyleBackColor = true;
            // 
            // lblEmptyLowestValue
            // 
            resources.ApplyResources(this.lblEmptyLowestValue, "lblEmptyLowestValue");
            this.lblEmptyLowestValue.Name = "lblEmptyLowestValue";
            // 
            // grpZ
            // 
            resources.ApplyResources(this.grpZ, "grpZ");
            this.grpZ.Controls.Add(this.cmbZUnit);
            this.grpZ.Controls.Add(this.label3);
            this.grpZ.Controls.Add(this.lblZCalibration);
            this.grpZ.Name = "grpZ";
            this.grpZ.TabStop = false;
            // 
            // cmbZUnit
            // 
            resources.ApplyResources(this.cmbZUnit, "cmbZUnit");
            this.cmbZUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZUnit.FormattingEnabled = true;
            this.cmbZUnit.Name = "cmbZUnit";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblZCalibration
            // 
            resources.ApplyResources(this.lblZCalibration, "lblZCalibration");
            this.lblZCalibration.Name = "lblZCalibration";
            // 
            // pitchManualValueCommand
            // 
            this.pitchManualValueCommand.Components = new System.ComponentModel.Component[] {
        this.txtPitchManual};
            this.pitchManualValueCommand.DecimalPlaces = 0;
            this.pitchManualValueCommand.Enabled = true;
            this.pitchManualValueCommand.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pitchManualValueCommand.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.pitchManualValueCommand.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pitchManualValueCommand.TextChangeWatcherEnable = true;
            this.pitchManualValueCommand.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pitchManualValueCommand.Visible = true;
            // 
            // okCommand
            // 
            this.okCommand.Components = new System.ComponentModel.Component[] {
        this.btnOK};
            this.okCommand.Enabled = true;
            this.okCommand.Visible = true;
            // 
            // emptyManualValueCommand
            // 
            this.emptyManualValueCommand.Components = new System.ComponentModel.Component[] {
        this.txtEmptyValueManual};
            this.emptyManualValueCommand.DecimalPlaces = 0;
            this.emptyManualValueCommand.Enabled = true;
            this.emptyManualValueCommand.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.emptyManualValueCommand.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.emptyManualValueCommand.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.emptyManualValueCommand.TextChangeWatcherEnable = true;
            this.emptyManualValueCommand.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.emptyManualValueCommand.Visible = true;
            // 
            // CsvFileConditionSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.grpZ);
            this.Controls.Add(this.grpEmptyValueCondition);
            this.Controls.Add(this.grpPitchCondition);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CsvFileConditionSettingsForm";
            this.ShowInTaskbar = false;
            this.grpPitchAuto.ResumeLayout(false);
            this.grpPitchManual.ResumeLayout(false);
            this.grpPitchManual.PerformLayout();
            this.grpPitchCondition.ResumeLayout(false);
            this.grpEmptyValueCondition.ResumeLayout(false);
            this.pnlEmptyValueCondition.ResumeLayout(false);
            this.pnlEmptyValueCondition.PerformLayout();
            this.grpZ.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
