namespace MiraTo.M3DUI.Profile.D3 {
    partial class D3ProfileControl {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(D3ProfileControl));
            this.chkShowProfileMark = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ucWidthValue = new MiraTo.M3DUI.Profile.Width.WidthValueControl();
            this.ucStepHighValue = new MiraTo.M3DUI.Profile.StepHigh.StepHighValueControl();
            this.ucRadiusValue = new MiraTo.M3DUI.Profile.Radius.RadiusValueControl();
            this.btnSaveCsv = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.ucAngleValue = new MiraTo.M3DUI.Profile.Angle.AngleValueControl();
            this.ucProfileComparisonValue = new MiraTo.M3DUI.Profile.D3.ProfileComparisonValueControl();
            this.ucProfileValue = new MiraTo.M3DUI.Profile.D3.ProfileValueControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnMemorySlicer = new System.Windows.Forms.Button();
            this.btnRestoreSlicer = new System.Windows.Forms.Button();
            this.btnSetting = new System.Windows.Forms.Button();
            this.chkLabelVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkPointHeightLabelVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkHorizontalCursorVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkVerticalCursorVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkShowProfileMark
            // 
            resources.ApplyResources(this.chkShowProfileMark, "chkShowProfileMark");
            this.chkShowProfileMark.Name = "chkShowProfileMark";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.ucWidthValue);
            this.groupBox1.Controls.Add(this.ucStepHighValue);
            this.groupBox1.Controls.Add(this.ucRadiusValue);
            this.groupBox1.Controls.Add(this.btnSaveCsv);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Controls.Add(this.ucAngleValue);
            this.groupBox1.Controls.Add(this.ucProfileComparisonValue);
            this.groupBox1.Controls.Add(this.ucProfileValue);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ucWidthValue
            // 
            resources.ApplyResources(this.ucWidthValue, "ucWidthValue");
            this.ucWidthValue.Name = "ucWidthValue";
            // 
            // ucStepHighValue
            // 
            resources.ApplyResources(this.ucStepHighValue, "ucStepHighValue");
            this.ucStepHighValue.Name = "ucStepHighValue";
            // 
            // ucRadiusValue
            // 
            resources.ApplyResources(this.ucRadiusValue, "ucRadiusValue");
            this.ucRadiusValue.Name = "ucRadiusValue";
            // 
            // btnSaveCsv
            // 
            resources.ApplyResources(this.btnSaveCsv, "btnSaveCsv");
            this.btnSaveCsv.Name = "btnSaveCsv";
            this.btnSaveCsv.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // ucAngleValue
            // 
            resources.ApplyResources(this.ucAngleValue, "ucAngleValue");
            this.ucAngleValue.Name = "ucAngleValue";
            // 
            // ucProfileComparisonValue
            // 
            resources.ApplyResources(this.ucProfileComparisonValue, "ucProfileComparisonValue");
            this.ucProfileComparisonValue.Name = "ucProfileComparisonValue";
            // 
            // ucProfileValue
            // 
            resources.ApplyResources(this.ucProfileValue, "ucProfileValue");
            this.ucProfileValue.Name = "ucProfileValue";
            this.ucProfileValue.RoughnessVisible = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.btnMemorySlicer);
            this.groupBox2.Controls.Add(this.btnRestoreSlicer);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btnMemorySlicer
            // 
            resources.ApplyResources(this.btnMemorySlicer, "btnMemorySlicer");
            this.btnMemorySlicer.Name = "btnMemorySlicer";
            // 
            // btnRestoreSlicer
            // 
            resources.ApplyResources(this.btnRestoreSlicer, "btnRestoreSlicer");
            this.btnRestoreSlicer.Name = "btnRestoreSlicer";
            // 
            // btnSetting
            // 
            resources.ApplyResources(this.btnSetting, "btnSetting");
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.UseVisualStyleBackColor = true;
            // 
            // chkLabelVisible
            // 
            resources.ApplyResources(this.chkLabelVisible, "chkLabelVisible");
            this.chkLabelVisible.Name = "chkLabelVisible";
            // 
            // chkPointHeightLabelVisible
            // 
            resources.ApplyResources(this.chkPointHeightLabelVisible, "chkPointHeightLabelVisible");
            this.chkPointHeightLabelVisible.Name = "chkPointHeightLabelVisible";
            // 
            // chkHorizontalCursorVisible
            // 
            resources.ApplyResources(this.chkHorizontalCursorVisible, "chkHorizontalCursorVisible");
            this.chkHorizontalCursorVisible.Name = "chkHorizontalCursorVisible";
            // 
            // chkVerticalCursorVisible
            // 
            resources.ApplyResources(this.chkVerticalCursorVisible, "chkVerticalCursorVisible");
            this.chkVerticalCursorVisible.Name = "chkVerticalCursorVisible";
            // 
            // D3ProfileControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.chkVerticalCursorVisible);
            this.Controls.Add(this.chkHorizontalCursorVisible);
            this.Controls.Add(this.chkPointHeightLabelVisible);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.chkLabelVisible);
            this.Controls.Add(this.chkShowProfileMark);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "D3ProfileControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.D3ProfileControl_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ProfileValueControl ucProfileValue;
        private Profile.Angle.AngleValueControl ucAngleValue;
        private Profile.Radius.RadiusValueControl ucRadiusValue;
        private Profile.StepHigh.StepHighValueControl ucStepHighValue;
        private Profile.Width.WidthValueControl ucWidthValue;
        private CustomControls.CustomCheckBox chkShowProfileMark;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnRestoreSlicer;
        private System.Windows.Forms.Button btnMemorySlicer;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnSaveCsv;
        private ProfileComparisonValueControl ucProfileComparisonValue;
        private CustomControls.CustomCheckBox chkLabelVisible;
        private CustomControls.CustomCheckBox chkPointHeightLabelVisible;
        private CustomControls.CustomCheckBox chkHorizontalCursorVisible;
        private CustomControls.CustomCheckBox chkVerticalCursorVisible;
    }
}
