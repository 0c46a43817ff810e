namespace MiraTo.M3DUI
{
    partial class PointDrawingSettingControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointDrawingSettingControl));
            this.lblSelectedColor = new System.Windows.Forms.Label();
            this.lblStandardColor = new System.Windows.Forms.Label();
            this.nudLineWidth = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudSize = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.lblColor = new System.Windows.Forms.Label();
            this.cmbSelectedColor = new MiraTo.M3DUI.ColorComboBoxCtrl();
            this.cmbStandardColor = new MiraTo.M3DUI.ColorComboBoxCtrl();
            this.cmdSize = new MiraTo.M3DUI.CommandComponents.ValuedCommandComponent(this.components);
            this.cmdLineWidth = new MiraTo.M3DUI.CommandComponents.ValuedCommandComponent(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSelectedColor
            // 
            resources.ApplyResources(this.lblSelectedColor, "lblSelectedColor");
            this.lblSelectedColor.Name = "lblSelectedColor";
            // 
            // lblStandardColor
            // 
            resources.ApplyResources(this.lblStandardColor, "lblStandardColor");
            this.lblStandardColor.Name = "lblStandardColor";
            // 
            // nudLineWidth
            // 
            resources.ApplyResources(this.nudLineWidth, "nudLineWidth");
            this.nudLineWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLineWidth.Name = "nudLineWidth";
            this.nudLineWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // nudSize
            // 
            resources.ApplyResources(this.nudSize, "nudSize");
            this.nudSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSize.Name = "nudSize";
            this.nudSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblColor
            // 
            resources.ApplyResources(this.lblColor, "lblColor");
            this.lblColor.Name = "lblColor";
            // 
            // cmbSelectedColor
            // 
            this.cmbSelectedColor.BackColor = System.Drawing.SystemColors.Control;
            this.cmbSelectedColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cmbSelectedColor.ColorArray = new System.Drawing.Color[] {
        System.Drawing.Color.Black,
        System.Drawing.Color.FromArgb(64, 0, 0),
        System.Drawing.Color.FromArgb(128, 64, 64),
        System.Drawing.Color.FromArgb(64, 64, 0),
        System.Drawing.Color.FromArgb(0, 64, 0),
        System.Drawing.Color.FromArgb(0, 64, 64),
        System.Drawing.Color.FromArgb(0, 0, 64),
        System.Drawing.Color.FromArgb(64, 0, 64),
        System.Drawing.Color.FromArgb(64, 64, 64),
        System.Drawing.Color.Maroon,
        System.Drawing.Color.FromArgb(128, 64, 0),
        System.Drawing.Color.Olive,
        System.Drawing.Color.Green,
        System.Drawing.Color.Teal,
        System.Drawing.Color.Navy,
        System.Drawing.Color.Purple,
        System.Drawing.Color.Gray,
        System.Drawing.Color.FromArgb(192, 0, 0),
        System.Drawing.Color.FromArgb(192, 64, 0),
        System.Drawing.Color.FromArgb(192, 192, 0),
        System.Drawing.Color.FromArgb(0, 192, 0),
        System.Drawing.Color.FromArgb(0, 192, 192),
        System.Drawing.Color.FromArgb(0, 0, 192),
        System.Drawing.Color.FromArgb(192, 0, 192),
        System.Drawing.Color.Silver,
        System.Drawing.Color.Red,
        System.Drawing.Color.FromArgb(255, 128, 0),
        System.Drawing.Color.Yellow,
        System.Drawing.Color.Lime,
        System.Drawing.Color.Aqua,
        System.Drawing.Color.Blue,
        System.Drawing.Color.Magenta,
        System.Drawing.Color.FromArgb(224, 224, 224),
        System.Drawing.Color.FromArgb(255, 128, 128),
        System.Drawing.Color.FromArgb(255, 192, 128),
        System.Drawing.Color.FromArgb(255, 255, 128),
        System.Drawing.Color.FromArgb(128, 255, 128),
        System.Drawing.Color.FromArgb(128, 255, 255),
        System.Drawing.Color.FromArgb(128, 128, 255),
        System.Drawing.Color.FromArgb(255, 128, 255),
        System.Drawing.Color.White,
        System.Drawing.Color.FromArgb(255, 192, 192),
        System.Drawing.Color.FromArgb(255, 224, 192),
        System.Drawing.Color.FromArgb(255, 255, 192),
        System.Drawing.Color.FromArgb(192, 255, 192),
        System.Drawing.Color.FromArgb(192, 255, 255),
        System.Drawing.Color.FromArgb(192, 192, 255),
        System.Drawing.Color.FromArgb(255, 192, 255)};
            this.cmbSelectedColor.ColorCode = "000000";
            this.cmbSelectedColor.ColorColumn = 8;
            resources.ApplyResources(this.cmbSelectedColor, "cmbSelectedColor");
            this.cmbSelectedColor.Name = "cmbSelectedColor";
            this.cmbSelectedColor.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // cmbStandardColor
            // 
            this.cmbStandardColor.BackColor = System.Drawing.SystemColors.Control;
            this.cmbStandardColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cmbStandardColor.ColorArray = new System.Drawing.Color[] {
        System.Drawing.Color.Black,
        System.Drawing.Color.FromArgb(64, 0, 0),
        System.Drawing.Color.FromArgb(128, 64, 64),
        System.Drawing.Color.FromArgb(64, 64, 0),
        System.Drawing.Color.FromArgb(0, 64, 0),
        System.Drawing.Color.FromArgb(0, 64, 64),
        System.Drawing.Color.FromArgb(0, 0, 64),
        System.Drawing.Color.FromArgb(64, 0, 64),
        System.Drawing.Color.FromArgb(64, 64, 64),
        System.Drawing.Color.Maroon,
        System.Drawing.Color.FromArgb(128, 64, 0),
        System.Drawing.Color.Olive,
        System.Drawing.Color.Green,
        System.Drawing.Color.Teal,
        System.Drawing.Color.Navy,
        System.Drawing.Color.Purple,
        System.Drawing.Color.Gray,
        System.Drawing.Color.FromArgb(192, 0, 0),
        System.Drawing.Color.FromArgb(192, 64, 0),
        System.Drawing.Color.FromArgb(192, 192, 0),
        System.Drawing.Color.FromArgb(0, 192, 0),
        System.Drawing.Color.FromArgb(0, 192, 192),
        System.Drawing.Color.FromArgb(0, 0, 192),
        System.Drawing.Color.FromArgb(192, 0, 192),
        System.Drawing.Color.Silver,
        System.Drawing.Color.Red,
        System.Drawing.Color.FromArgb(255, 128, 0),
        System.Drawing.Color.Yellow,
        System.Drawing.Color.Lime,
        System.Drawing.Color.Aqua,
        System.Drawing.Color.Blue,
        System.Drawing.Color.Magenta,
        System.Drawing.Color.FromArgb(224, 224, 224),
        System.Drawing.Color.FromArgb(255, 128, 128),
        System.Drawing.Color.FromArgb(255, 192, 128),
        System.Drawing.Color.FromArgb(255, 255, 128),
        System.Drawing.Color.FromArgb(128, 255, 128),
        System.Drawing.Color.FromArgb(128, 255, 255),
        System.Drawing.Color.FromArgb(128, 128, 255),
        System.Drawing.Color.FromArgb(255, 128, 255),
        System.Drawing.Color.White,
        System.Drawing.Color.FromArgb(255, 192, 192),
        System.Drawing.Color.FromArgb(255, 224, 192),
        System.Drawing.Color.FromArgb(255, 255, 192),
        System.Drawing.Color.FromArgb(192, 255, 192),
        System.Drawing.Color.FromArgb(192, 255, 255),
        System.Drawing.Color.FromArgb(192, 192, 255),
        System.Drawing.Color.FromArgb(255, 192, 255)};
            this.cmbStandardColor.ColorCode = "000000";
            this.cmbStandardColor.ColorColumn = 8;
            resources.ApplyResources(this.cmbStandardColor, "cmbStandardColor");
            this.cmbStandardColor.Name = "cmbStandardColor";
            this.cmbStandardColor.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // cmdSize
            // 
            this.cmdSize.Components = new System.ComponentModel.Component[] {
        this.nudSize};
            this.cmdSize.Enabled = true;
            this.cmdSize.Maximum = 100D;
            this.cmdSize.Minimum = 1D;
            this.cmdSize.Value = 1D;
            this.cmdSize.Visible = true;
            this.cmdSize.Execute += new System.EventHandler(this.value_Changed);
            // 
            // cmdLineWidth
            // 
            this.cmdLineWidth.Components = new System.ComponentModel.Component[] {
        this.nudLineWidth};
            this.cmdLineWidth.Enabled = true;
            this.cmdLineWidth.Maximum = 100D;
            this.cmdLineWidth.Minimum = 1D;
            this.cmdLineWidth.Value = 1D;
            this.cmdLineWidth.Visible = true;
            this.cmdLineWidth.Execute += new System.EventHandler(this.value_Changed);
            // 
            // PointDrawingSettingControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cmbSelectedColor);
            this.Controls.Add(this.lblSelectedColor);
            this.Controls.Add(this.cmbStandardColor);
            this.Controls.Add(this.lblStandardColor);
            this.Controls.Add(this.nudLineWidth);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.nudSize);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblColor);
            this.Name = "PointDrawingSettingControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MiraTo.M3DUI.ColorComboBoxCtrl cmbSelectedColor;
        private System.Windows.Forms.Label lblSelectedColor;
        private MiraTo.M3DUI.ColorComboBoxCtrl cmbStandardColor;
        private System.Windows.Forms.Label lblStandardColor;
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudLineWidth;
        private System.Windows.Forms.Label label9;
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudSize;
        private System.Windows.Forms.Label label8;
        private MiraTo.M3DUI.CommandComponents.ValuedCommandComponent cmdSize;
        private MiraTo.M3DUI.CommandComponents.ValuedCommandComponent cmdLineWidth;
        private System.Windows.Forms.Label lblColor;
    }
}
