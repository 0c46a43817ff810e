using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.AreaHeight
{
  partial class AreaHeightControl
  {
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

    #region 컴포넌트 디자이너에서 생성한 코드

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AreaHeightControl));
      this.grpMeasurement = new System.Windows.Forms.GroupBox();
      this.pnlValue = new System.Windows.Forms.Panel();
      this.btnAdd = new System.Windows.Forms.Button();
      this.lblStandardDeviation = new System.Windows.Forms.Label();
      this.lblMedian = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.lblMean = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.lblMax = new System.Windows.Forms.Label();
      this.lblMin = new System.Windows.Forms.Label();
      this.radRoiEllipse = new MiraTo.M3DUI.CustomControls.CustomImageRadioButton();
      this.radRoiRectangle = new MiraTo.M3DUI.CustomControls.CustomImageRadioButton();
      this.radRoiFree = new MiraTo.M3DUI.CustomControls.CustomImageRadioButton();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.btnSetting = new System.Windows.Forms.Button();
      this.chkLabelVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
      this.chkAllMeasAreaVisible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
      this.toolTipRoi = new MiraTo.M3DUI.CustomControls.CustomToolTip(this.components);
      this.grpMeasurement.SuspendLayout();
      this.pnlValue.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpMeasurement
      // 
      resources.ApplyResources(this.grpMeasurement, "grpMeasurement");
      this.grpMeasurement.Controls.Add(this.pnlValue);
      this.grpMeasurement.Name = "grpMeasurement";
      this.grpMeasurement.TabStop = false;
      // 
      // pnlValue
      // 
      this.pnlValue.Controls.Add(this.btnAdd);
      this.pnlValue.Controls.Add(this.lblStandardDeviation);
      this.pnlValue.Controls.Add(this.lblMedian);
      this.pnlValue.Controls.Add(this.label2);
      this.pnlValue.Controls.Add(this.label6);
      this.pnlValue.Controls.Add(this.label4);
      this.pnlValue.Controls.Add(this.lblMean);
      this.pnlValue.Controls.Add(this.label1);
      this.pnlValue.Controls.Add(this.label3);
      this.pnlValue.Controls.Add(this.lblMax);
      this.pnlValue.Controls.Add(this.lblMin);
      resources.ApplyResources(this.pnlValue, "pnlValue");
      this.pnlValue.Name = "pnlValue";
      // 
      // btnAdd
      // 
      resources.ApplyResources(this.btnAdd, "btnAdd");
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.UseVisualStyleBackColor = true;
      // 
      // lblStandardDeviation
      // 
      resources.ApplyResources(this.lblStandardDeviation, "lblStandardDeviation");
      this.lblStandardDeviation.Name = "lblStandardDeviation";
      // 
      // lblMedian
      // 
      resources.ApplyResources(this.lblMedian, "lblMedian");
      this.lblMedian.Name = "lblMedian";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // lblMean
      // 
      resources.ApplyResources(this.lblMean, "lblMean");
      this.lblMean.Name = "lblMean";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // lblMax
      // 
      resources.ApplyResources(this.lblMax, "lblMax");
      this.lblMax.Name = "lblMax";
      // 
      // lblMin
      // 
      resources.ApplyResources(this.lblMin, "lblMin");
      this.lblMin.Name = "lblMin";
      // 
      // radRoiEllipse
      // 
      resources.ApplyResources(this.radRoiEllipse, "radRoiEllipse");
      this.radRoiEllipse.Name = "radRoiEllipse";
      this.radRoiEllipse.TabStop = true;
      this.radRoiEllipse.UseVisualStyleBackColor = true;
      // 
      // radRoiRectangle
      // 
      resources.ApplyResources(this.radRoiRectangle, "radRoiRectangle");
      this.radRoiRectangle.Name = "radRoiRectangle";
      this.radRoiRectangle.TabStop = true;
      this.radRoiRectangle.UseVisualStyleBackColor = true;
      // 
      // radRoiFree
      // 
      resources.ApplyResources(this.radRoiFree, "radRoiFree");
      this.radRoiFree.Name = "radRoiFree";
      this.radRoiFree.TabStop = true;
      this.radRoiFree.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.radRoiRectangle);
      this.groupBox1.Controls.Add(this.radRoiFree);
      this.groupBox1.Controls.Add(this.radRoiEllipse);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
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
      // chkAllMeasAreaVisible
      // 
      resources.ApplyResources(this.chkAllMeasAreaVisible, "chkAllMeasAreaVisible");
      this.chkAllMeasAreaVisible.Name = "chkAllMeasAreaVisible";
      // 
      // toolTipRoi
      // 
      this.toolTipRoi.OwnerDraw = true;
      // 
      // AreaHeightControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.chkAllMeasAreaVisible);
      this.Controls.Add(this.chkLabelVisible);
      this.Controls.Add(this.btnSetting);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.grpMeasurement);
      this.Name = "AreaHeightControl";
      resources.ApplyResources(this, "$this");
      this.grpMeasurement.ResumeLayout(false);
      this.pnlValue.ResumeLayout(false);
      this.pnlValue.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox grpMeasurement;
    private Button btnAdd;
    private Label lblStandardDeviation;
    private Label lblMedian;
    private Label label2;
    private Label label6;
    private Label label4;
    private Label lblMean;
    private Label label3;
    private Label lblMax;
    private Label lblMin;
    private Label label1;
    private CustomImageRadioButton radRoiEllipse;
    private CustomImageRadioButton radRoiRectangle;
    private CustomImageRadioButton radRoiFree;
    private GroupBox groupBox1;
    private Button btnSetting;
    private CustomCheckBox chkLabelVisible;
    private CustomCheckBox chkAllMeasAreaVisible;
    private CustomToolTip toolTipRoi;
    private System.Windows.Forms.Panel pnlValue;
  }
}
