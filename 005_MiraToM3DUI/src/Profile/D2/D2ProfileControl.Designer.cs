namespace MiraTo.M3DUI.Profile.D2
{
    partial class D2ProfileControl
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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(D2ProfileControl));
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkLineThroughTwoPoints = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.grpHeightMeasurementPoint = new System.Windows.Forms.GroupBox();
            this.chkHeightMeasuredPointVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkHeightMeasuredLabelVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkHeightMeasuredFigureVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.btnCenterOfCircle = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.grpLine = new System.Windows.Forms.GroupBox();
            this.radLineVertical = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radLineHorizontal = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radLineFree = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.btnNewBaseLine = new System.Windows.Forms.Button();
            this.nudLineCount = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.chkParallelLines = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSaveCsv = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.ucProfileValue = new MiraTo.M3DUI.Profile.D2.ProfileValueControl();
            this.ucRadiusValue = new MiraTo.M3DUI.Profile.Radius.RadiusValueControl();
            this.ucStepHighValue = new MiraTo.M3DUI.Profile.StepHigh.StepHighValueControl();
            this.ucWidthValue = new MiraTo.M3DUI.Profile.Width.WidthValueControl();
            this.ucProfileComparisonValue = new MiraTo.M3DUI.Profile.D2.ProfileComparisonValueControl();
            this.ucAngleValue = new MiraTo.M3DUI.Profile.Angle.AngleValueControl();
            this.btnSetting = new System.Windows.Forms.Button();
            this.chkCursorVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkLabelVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkDirectProfile = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.groupBox4.SuspendLayout();
            this.grpHeightMeasurementPoint.SuspendLayout();
            this.grpLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineCount)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.chkLineThroughTwoPoints);
            this.groupBox4.Controls.Add(this.grpHeightMeasurementPoint);
            this.groupBox4.Controls.Add(this.btnCenterOfCircle);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.grpLine);
            this.groupBox4.Controls.Add(this.btnNewBaseLine);
            this.groupBox4.Controls.Add(this.nudLineCount);
            this.groupBox4.Controls.Add(this.chkParallelLines);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // chkLineThroughTwoPoints
            // 
            resources.ApplyResources(this.chkLineThroughTwoPoints, "chkLineThroughTwoPoints");
            this.chkLineThroughTwoPoints.Name = "chkLineThroughTwoPoints";
            this.chkLineThroughTwoPoints.UseVisualStyleBackColor = true;
            // 
            // grpHeightMeasurementPoint
            // 
            resources.ApplyResources(this.grpHeightMeasurementPoint, "grpHeightMeasurementPoint");
            this.grpHeightMeasurementPoint.Controls.Add(this.chkHeightMeasuredPointVisible);
            this.grpHeightMeasurementPoint.Controls.Add(this.chkHeightMeasuredLabelVisible);
            this.grpHeightMeasurementPoint.Controls.Add(this.chkHeightMeasuredFigureVisible);
            this.grpHeightMeasurementPoint.Name = "grpHeightMeasurementPoint";
            this.grpHeightMeasurementPoint.TabStop = false;
            // 
            // chkHeightMeasuredPointVisible
            // 
            resources.ApplyResources(this.chkHeightMeasuredPointVisible, "chkHeightMeasuredPointVisible");
            this.chkHeightMeasuredPointVisible.BackColor = System.Drawing.SystemColors.Control;
            this.chkHeightMeasuredPointVisible.Name = "chkHeightMeasuredPointVisible";
            this.chkHeightMeasuredPointVisible.UseVisualStyleBackColor = false;
            // 
            // chkHeightMeasuredLabelVisible
            // 
            resources.ApplyResources(this.chkHeightMeasuredLabelVisible, "chkHeightMeasuredLabelVisible");
            this.chkHeightMeasuredLabelVisible.Name = "chkHeightMeasuredLabelVisible";
            // 
            // chkHeightMeasuredFigureVisible
            // 
            resources.ApplyResources(this.chkHeightMeasuredFigureVisible, "chkHeightMeasuredFigureVisible");
            this.chkHeightMeasuredFigureVisible.Name = "chkHeightMeasuredFigureVisible";
            // 
            // btnCenterOfCircle
            // 
            resources.ApplyResources(this.btnCenterOfCircle, "btnCenterOfCircle");
            this.btnCenterOfCircle.Name = "btnCenterOfCircle";
            this.btnCenterOfCircle.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // grpLine
            // 
            resources.ApplyResources(this.grpLine, "grpLine");
            this.grpLine.BackColor = System.Drawing.Color.Transparent;
            this.grpLine.Controls.Add(this.radLineVertical);
            this.grpLine.Controls.Add(this.radLineHorizontal);
            this.grpLine.Controls.Add(this.radLineFree);
            this.grpLine.Name = "grpLine";
            this.grpLine.TabStop = false;
            // 
            // radLineVertical
            // 
            resources.ApplyResources(this.radLineVertical, "radLineVertical");
            this.radLineVertical.BackColor = System.Drawing.SystemColors.Control;
            this.radLineVertical.Name = "radLineVertical";
            this.radLineVertical.UseVisualStyleBackColor = false;
            // 
            // radLineHorizontal
            // 
            resources.ApplyResources(this.radLineHorizontal, "radLineHorizontal");
            this.radLineHorizontal.BackColor = System.Drawing.SystemColors.Control;
            this.radLineHorizontal.Name = "radLineHorizontal";
            this.radLineHorizontal.UseVisualStyleBackColor = false;
            // 
            // radLineFree
            // 
            resources.ApplyResources(this.radLineFree, "radLineFree");
            this.radLineFree.Checked = true;
            this.radLineFree.Name = "radLineFree";
            this.radLineFree.TabStop = true;
            // 
            // btnNewBaseLine
            // 
            resources.ApplyResources(this.btnNewBaseLine, "btnNewBaseLine");
            this.btnNewBaseLine.Name = "btnNewBaseLine";
            // 
            // nudLineCount
            // 
            resources.ApplyResources(this.nudLineCount, "nudLineCount");
            this.nudLineCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLineCount.Name = "nudLineCount";
            this.nudLineCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkParallelLines
            // 
            resources.ApplyResources(this.chkParallelLines, "chkParallelLines");
            this.chkParallelLines.BackColor = System.Drawing.SystemColors.Control;
            this.chkParallelLines.Name = "chkParallelLines";
            this.chkParallelLines.UseVisualStyleBackColor = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnSaveCsv);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Controls.Add(this.ucProfileValue);
            this.groupBox1.Controls.Add(this.ucRadiusValue);
            this.groupBox1.Controls.Add(this.ucStepHighValue);
            this.groupBox1.Controls.Add(this.ucWidthValue);
            this.groupBox1.Controls.Add(this.ucProfileComparisonValue);
            this.groupBox1.Controls.Add(this.ucAngleValue);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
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
            // ucProfileValue
            // 
            resources.ApplyResources(this.ucProfileValue, "ucProfileValue");
            this.ucProfileValue.Name = "ucProfileValue";
            this.ucProfileValue.RoughnessVisible = true;
            // 
            // ucRadiusValue
            // 
            resources.ApplyResources(this.ucRadiusValue, "ucRadiusValue");
            this.ucRadiusValue.Name = "ucRadiusValue";
            // 
            // ucStepHighValue
            // 
            resources.ApplyResources(this.ucStepHighValue, "ucStepHighValue");
            this.ucStepHighValue.Name = "ucStepHighValue";
            // 
            // ucWidthValue
            // 
            resources.ApplyResources(this.ucWidthValue, "ucWidthValue");
            this.ucWidthValue.Name = "ucWidthValue";
            // 
            // ucProfileComparisonValue
            // 
            resources.ApplyResources(this.ucProfileComparisonValue, "ucProfileComparisonValue");
            this.ucProfileComparisonValue.Name = "ucProfileComparisonValue";
            // 
            // ucAngleValue
            // 
            resources.ApplyResources(this.ucAngleValue, "ucAngleValue");
            this.ucAngleValue.Name = "ucAngleValue";
            // 
            // btnSetting
            // 
            resources.ApplyResources(this.btnSetting, "btnSetting");
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.UseVisualStyleBackColor = true;
            // 
            // chkCursorVisible
            // 
            resources.ApplyResources(this.chkCursorVisible, "chkCursorVisible");
            this.chkCursorVisible.Name = "chkCursorVisible";
            // 
            // chkLabelVisible
            // 
            resources.ApplyResources(this.chkLabelVisible, "chkLabelVisible");
            this.chkLabelVisible.Name = "chkLabelVisible";
            // 
            // chkDirectProfile
            // 
            resources.ApplyResources(this.chkDirectProfile, "chkDirectProfile");
            this.chkDirectProfile.Name = "chkDirectProfile";
            // 
            // D2ProfileControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.chkCursorVisible);
            this.Controls.Add(this.chkLabelVisible);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkDirectProfile);
            this.Controls.Add(this.groupBox4);
            this.Name = "D2ProfileControl";
            this.Load += new System.EventHandler(this.D2ProfileControl_Load);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grpHeightMeasurementPoint.ResumeLayout(false);
            this.grpLine.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLineCount)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkDirectProfile;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpLine;
        private MiraTo.M3DUI.CustomControls.CustomRadioButton radLineVertical;
        private MiraTo.M3DUI.CustomControls.CustomRadioButton radLineHorizontal;
        private MiraTo.M3DUI.CustomControls.CustomRadioButton radLineFree;
        private System.Windows.Forms.Button btnNewBaseLine;
        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkParallelLines;
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudLineCount;
        private ProfileValueControl ucProfileValue;
        private System.Windows.Forms.Button btnAdd;
        private MiraTo.M3DUI.Profile.Angle.AngleValueControl ucAngleValue;
        private System.Windows.Forms.Button btnSaveCsv;
        private MiraTo.M3DUI.Profile.Radius.RadiusValueControl ucRadiusValue;
        private MiraTo.M3DUI.Profile.StepHigh.StepHighValueControl ucStepHighValue;
        private MiraTo.M3DUI.Profile.Width.WidthValueControl ucWidthValue;
        private ProfileComparisonValueControl ucProfileComparisonValue;
        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkLabelVisible;
        private System.Windows.Forms.Button btnCenterOfCircle;
        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkHeightMeasuredFigureVisible;
        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkHeightMeasuredPointVisible;
        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkHeightMeasuredLabelVisible;
        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkLineThroughTwoPoints;
        private System.Windows.Forms.GroupBox grpHeightMeasurementPoint;
        private MiraTo.M3DUI.CustomControls.CustomCheckBox chkCursorVisible;
    }
}
