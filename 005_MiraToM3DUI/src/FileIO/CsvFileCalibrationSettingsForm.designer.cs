namespace MiraTo.M3DUI.FileIO {
    partial class CsvFileCalibrationSettingsForm {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.GroupBox groupBox1;
        private MiraTo.M3DUI.CustomControls.NumericTextBox txtXYCalibration;
        private MiraTo.M3DUI.CustomControls.CustomComboBox cmbXYUnit;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox2;
        private MiraTo.M3DUI.CustomControls.CustomComboBox cmbZUnit;
        private MiraTo.M3DUI.CustomControls.NumericTextBox txtZCalibration;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent xyCalibrationValuedCommand;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent zCalibrationValuedCommand;

        /// <summary>
        /// アプリケーションが使用しているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region コード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を書き換えてはいけません。
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiraTo.M3DUI.FileIO.CsvFileCalibrationSettingsForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbXYUnit = new MiraTo.M3DUI.CustomControls.CustomComboBox();
            this.txtXYCalibration = new MiraTo.M3DUI.CustomControls.NumericTextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbZUnit = new MiraTo.M3DUI.CustomControls.CustomComboBox();
            this.txtZCalibration = new MiraTo.M3DUI.CustomControls.NumericTextBox();
            this.xyCalibrationValuedCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.zCalibrationValuedCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbXYUnit);
            this.groupBox1.Controls.Add(this.txtXYCalibration);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cmbXYUnit
            // 
            this.cmbXYUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbXYUnit.FormattingEnabled = true;
            resources.ApplyResources(this.cmbXYUnit, "cmbXYUnit");
            this.cmbXYUnit.Name = "cmbXYUnit";
            // 
            // txtXYCalibration
            // 
            this.txtXYCalibration.AllowDecimal = false;
            this.txtXYCalibration.AllowNegativeSign = false;
            resources.ApplyResources(this.txtXYCalibration, "txtXYCalibration");
            this.txtXYCalibration.Name = "txtXYCalibration";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbZUnit);
            this.groupBox2.Controls.Add(this.txtZCalibration);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cmbZUnit
            // 
            this.cmbZUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZUnit.FormattingEnabled = true;
            resources.ApplyResources(this.cmbZUnit, "cmbZUnit");
            this.cmbZUnit.Name = "cmbZUnit";
            // 
            // txtZCalibration
            // 
            this.txtZCalibration.AllowDecimal = false;
            this.txtZCalibration.AllowNegativeSign = false;
            resources.ApplyResources(this.txtZCalibration, "txtZCalibration");
            this.txtZCalibration.Name = "txtZCalibration";
            this.txtZCalibration.ReadOnly = true;
            // 
            // xyCalibrationValuedCommand
            // 
            this.xyCalibrationValuedCommand.Components = new System.ComponentModel.Component[] {
        this.txtXYCalibration};
            this.xyCalibrationValuedCommand.DecimalPlaces = 0;
            this.xyCalibrationValuedCommand.Enabled = true;
            this.xyCalibrationValuedCommand.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.xyCalibrationValuedCommand.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.xyCalibrationValuedCommand.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.xyCalibrationValuedCommand.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.xyCalibrationValuedCommand.Visible = true;
            // 
            // zCalibrationValuedCommand
            // 
            this.zCalibrationValuedCommand.Components = new System.ComponentModel.Component[] {
        this.txtZCalibration};
            this.zCalibrationValuedCommand.DecimalPlaces = 0;
            this.zCalibrationValuedCommand.Enabled = true;
            this.zCalibrationValuedCommand.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.zCalibrationValuedCommand.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.zCalibrationValuedCommand.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.zCalibrationValuedCommand.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.zCalibrationValuedCommand.Visible = true;
            // 
            // CsvFileCalibrationSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CsvFileCalibrationSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
