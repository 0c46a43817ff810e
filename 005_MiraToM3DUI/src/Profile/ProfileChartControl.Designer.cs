using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Tools;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DUI.Profile
{
	partial class ProfileChartControl
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private M3DChartControl chart;
		private System.Windows.Forms.Button btnExpand;
		private System.Windows.Forms.Button btnCorrectSlope;
        private CustomCheckBox chkApplyCorrect;
		private System.Windows.Forms.Button btnShort;
		private System.Windows.Forms.GroupBox groupBox3;
		private M3DChart.M3DChartColorLine curVertical1;
		private M3DChart.M3DChartColorLine curVertical2;
		private M3DChart.M3DChartColorLine curHorizontal1;
		private M3DChart.M3DChartColorLine curHorizontal2;
		private CustomImageButton btnMagnify;
		private CustomImageButton btnReduce;
		private CustomImageButton btnOptimize;
		private CustomToolTip toolTip1;
        private CustomCheckBox chkFollowCursor;
		private GroupBox groupBox5;
        private CustomRadioButton radAnglePoints4;
        private CustomRadioButton radAnglePoints3;
        private CustomRadioButton radAnglePoints2;
		private Button btnClearAnglePoints;
		private M3DChart.M3DChartCursor followCursor;
        private CustomContextMenuStrip cmnProfileChart;
		private ToolStripMenuItem addToListToolStripMenuItem;
		private ToolStripMenuItem saveProfileCSVToolStripMenuItem;
		private GroupBox groupBox7;
        private CustomRadioButton radRadiusPionts3;
        private CustomRadioButton radRadiusPoints2;
		private Button btnClearRadiusPoints;
        private CustomImageCheckBox chkOriginalRatio;
		private ToolStripMenuItem copyToolStripMenuItem;
		private ToolStripMenuItem saveChartImageToolStripMenuItem;
		private GroupBox groupBox9;
        private CustomRadioButton radStepHighArea3;
        private CustomRadioButton radStepHighArea2;
		private Button btnClearStepHighAreas;
        private Label lblStepHighMessage;
		protected System.Windows.Forms.TabControl tabMeasure;

		protected GroupBox groupBox2;
		private GroupBox groupBox1;
		private Button btnSetting;
		private TabPage tpgAngle;
		private TabPage tpgRadius;
		private TabPage tpgStepHigh;
		private TabPage tpgBasic;
		protected Panel pnlControl;

		private TabPage tpgExtend;
		private TextBox txtMessage;
		private Button btnDelete;
		private Button btnCancelDelete;
		private Button btnIntersectionClear;
		private Button btnPeakClear;
        private CustomRadioButton radPeakBottom;
        private CustomRadioButton radPeakTop;
		protected Label label2;
		protected Label label1;
        protected CustomComboBox cmbMagnificationVertical;
        protected CustomComboBox cmbMagnificationHorizontal;
        private CustomCheckBox chkWavinessCurve;
        private CustomCheckBox chkRoughnessCurve;
        private CheckGroupBox groupBox11;
        private CustomComboBox cmbCutoff;
		private Label label3;
        private CustomCheckBox chkShowMeasureFigure;
		private Button btnAngleClear;
		private Button btnDistanceClear;
        private CustomCheckBox chkDistanceSimple;
        private CustomCheckBox chkDistanceVertical;
        private CustomCheckBox chkDistanceHorizontal;
        private Button btnLineClear;
        private Button btnLineMeasure;
        private CustomCheckBox chkLineMultiRanges;
		private TabPage tpgWidth;
		private Label lblWidth1Color;
		private Label label13;
		private GroupBox groupBox13;
		private Label lblWidth2Color;
		private Label label4;
        private GroupBox groupBox14;
        private CustomCheckBox chkFixedCursor;
        private CustomCheckBox chkWidth2Visible;
        private CustomCheckBox chkWidth1Visible;
        private CustomCheckBox chkCursorMinMax;
        private GroupBox groupBox4;
        private CustomRadioButton radCircleRadiusPoints3;
        private CustomRadioButton radCircleRadiusPoints2;
		private Button btnCircleClear;
        private Button btnCircleMeasure;
        private CustomCheckBox chkCircleMultiRanges;
		private ExtendProfileToolTabControl tabProfile;
		private ExtendProfileToolTabPage tpgExtendIntersection;
		private ExtendProfileToolTabPage tpgExtendPeak;
		private ExtendProfileToolTabPage tpgExtendAngle;
		private ExtendProfileToolTabPage tpgExtendDistance;
		private ExtendProfileToolTabPage tpgExtendLine;
		private ExtendProfileToolTabPage tpgExtendCircle;
        private ImageList imgProfileIcon;
        private CustomCheckBox chkCirculality;
        private CustomRadioButton radPeakOnePoint;
        private TabPage tpgComparison;
        private Label lblComparisonMessage;
        private CustomCheckBox chkLockRegisterComparison;
        private Button btnRegisterComparisonBasis;
        private GroupBox groupBox8;
        private CustomCheckBox chkComparisonFollowCursor;
        private Panel pnlHCursorAutoFllowMode;
        private CustomComboBox cmbAutoFllowBCursor;
        private CustomComboBox cmbAutoFllowACursor;
        private CustomComboBox cmbAutoFllowAProfile;
        private Label label5;
        private Label label6;
        private CustomComboBox cmbAutoFllowBProfile;
        private Label label7;
        private Label label8;
        private CustomComboBox cmbHCursorMaxMinMode;
        private CustomCheckBox chkComparisonCursorMinMax;
        private GroupBox groupBox6;
        private CustomCheckBox chkComparisonFixedCursor;
        private ControlAlignment controlAlignMagnification;
        private CheckGroupBox chkAdjustBasisPosition;
        private Button btnSetBasisPosition;
        private Button btnResetBasisPosition;
        private CustomCheckBox chkShowHistory;
        private GroupBox grpRadiusMemoryCondition;
        private Button btnRadiusCancelMemoryCondition;
        private Button btnRadiusMemoryCondition;
        private Panel pnlChart;

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ProfileChartControl));
			this.btnExpand = new System.Windows.Forms.Button();
			this.pnlControl = new System.Windows.Forms.Panel();
			this.btnShort = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnSetting = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tabMeasure = new System.Windows.Forms.TabControl();
			this.tpgBasic = new System.Windows.Forms.TabPage();
			this.groupBox14 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tpgExtend = new System.Windows.Forms.TabPage();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnCancelDelete = new System.Windows.Forms.Button();
			this.imgProfileIcon = new System.Windows.Forms.ImageList(this.components);
			this.tpgWidth = new System.Windows.Forms.TabPage();
			this.groupBox13 = new System.Windows.Forms.GroupBox();
			this.lblWidth2Color = new System.Windows.Forms.Label();
			this.lblWidth1Color = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.tpgAngle = new System.Windows.Forms.TabPage();
			this.btnClearAnglePoints = new System.Windows.Forms.Button();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.radAnglePoints4 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.radAnglePoints3 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.radAnglePoints2 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.tpgRadius = new System.Windows.Forms.TabPage();
			this.btnClearRadiusPoints = new System.Windows.Forms.Button();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.radRadiusPionts3 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.radRadiusPoints2 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.tpgStepHigh = new System.Windows.Forms.TabPage();
			this.lblStepHighMessage = new System.Windows.Forms.Label();
			this.btnClearStepHighAreas = new System.Windows.Forms.Button();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.radStepHighArea3 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.radStepHighArea2 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.tpgComparison = new System.Windows.Forms.TabPage();
			this.lblComparisonMessage = new System.Windows.Forms.Label();
			this.chkLockRegisterComparison = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.btnRegisterComparisonBasis = new System.Windows.Forms.Button();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.chkComparisonFollowCursor = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.pnlHCursorAutoFllowMode = new System.Windows.Forms.Panel();
			this.cmbAutoFllowBCursor = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.cmbAutoFllowACursor = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.cmbAutoFllowAProfile = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbAutoFllowBProfile = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.cmbHCursorMaxMinMode = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.chkComparisonCursorMinMax = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.chkComparisonFixedCursor = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCorrectSlope = new System.Windows.Forms.Button();
			this.chkApplyCorrect = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.pnlChart = new System.Windows.Forms.Panel();
			this.cmnProfileChart = new MiraTo.M3DUI.CustomControls.CustomContextMenuStrip(this.components);
			this.addToListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveProfileCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveChartImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cmbMagnificationVertical = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.cmbMagnificationHorizontal = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.chkOriginalRatio = new MiraTo.M3DUI.CustomControls.CustomImageCheckBox();
			this.btnReduce = new MiraTo.M3DUI.CustomControls.CustomImageButton();
			this.btnOptimize = new MiraTo.M3DUI.CustomControls.CustomImageButton();
			this.btnMagnify = new MiraTo.M3DUI.CustomControls.CustomImageButton();
			this.chkShowHistory = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkShowMeasureFigure = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.groupBox11 = new MiraTo.M3DUI.CustomControls.CheckGroupBox();
			this.cmbCutoff = new MiraTo.M3DUI.CustomControls.CustomComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.chkRoughnessCurve = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkWavinessCurve = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkFixedCursor = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkFollowCursor = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkCursorMinMax = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chart = new MiraTo.M3DUI.M3DChart.M3DChartControl();
			this.curVertical1 = new MiraTo.M3DUI.M3DChart.M3DChartColorLine();
			this.curVertical2 = new MiraTo.M3DUI.M3DChart.M3DChartColorLine();
			this.curHorizontal1 = new MiraTo.M3DUI.M3DChart.M3DChartColorLine();
			this.curHorizontal2 = new MiraTo.M3DUI.M3DChart.M3DChartColorLine();
			this.followCursor = new MiraTo.M3DUI.M3DChart.M3DChartCursor();
			this.controlAlignMagnification = new ControlAlignment();
			this.toolTip1 = new MiraTo.M3DUI.CustomControls.CustomToolTip(this.components);
			this.tabProfile = new MiraTo.M3DUI.Profile.Extend.ExtendProfileToolTabControl();
			this.tpgExtendLine = new MiraTo.M3DUI.Profile.Extend.ExtendProfileToolTabPage();
			this.btnLineClear = new System.Windows.Forms.Button();
			this.btnLineMeasure = new System.Windows.Forms.Button();
			this.chkLineMultiRanges = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.tpgExtendAngle = new MiraTo.M3DUI.Profile.Extend.ExtendProfileToolTabPage();
			this.btnAngleClear = new System.Windows.Forms.Button();
			this.tpgExtendCircle = new MiraTo.M3DUI.Profile.Extend.ExtendProfileToolTabPage();
			this.chkCirculality = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.radCircleRadiusPoints3 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.radCircleRadiusPoints2 = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.btnCircleClear = new System.Windows.Forms.Button();
			this.btnCircleMeasure = new System.Windows.Forms.Button();
			this.chkCircleMultiRanges = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.tpgExtendIntersection = new MiraTo.M3DUI.Profile.Extend.ExtendProfileToolTabPage();
			this.btnIntersectionClear = new System.Windows.Forms.Button();
			this.tpgExtendPeak = new MiraTo.M3DUI.Profile.Extend.ExtendProfileToolTabPage();
			this.radPeakOnePoint = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.btnPeakClear = new System.Windows.Forms.Button();
			this.radPeakBottom = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.radPeakTop = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
			this.tpgExtendDistance = new MiraTo.M3DUI.Profile.Extend.ExtendProfileToolTabPage();
			this.btnDistanceClear = new System.Windows.Forms.Button();
			this.chkDistanceSimple = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkDistanceVertical = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkDistanceHorizontal = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkWidth2Visible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkWidth1Visible = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.chkAdjustBasisPosition = new MiraTo.M3DUI.CustomControls.CheckGroupBox();
			this.btnSetBasisPosition = new System.Windows.Forms.Button();
			this.btnResetBasisPosition = new System.Windows.Forms.Button();
			this.grpRadiusMemoryCondition = new System.Windows.Forms.GroupBox();
			this.btnRadiusCancelMemoryCondition = new System.Windows.Forms.Button();
			this.btnRadiusMemoryCondition = new System.Windows.Forms.Button();
			this.pnlControl.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabMeasure.SuspendLayout();
			this.tpgBasic.SuspendLayout();
			this.groupBox14.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.tpgExtend.SuspendLayout();
			this.tpgWidth.SuspendLayout();
			this.groupBox13.SuspendLayout();
			this.tpgAngle.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.tpgRadius.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.tpgStepHigh.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.tpgComparison.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.pnlHCursorAutoFllowMode.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.pnlChart.SuspendLayout();
			this.cmnProfileChart.SuspendLayout();
			this.groupBox11.SuspendLayout();
			this.tabProfile.SuspendLayout();
			this.tpgExtendLine.SuspendLayout();
			this.tpgExtendAngle.SuspendLayout();
			this.tpgExtendCircle.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tpgExtendIntersection.SuspendLayout();
			this.tpgExtendPeak.SuspendLayout();
			this.tpgExtendDistance.SuspendLayout();
			this.chkAdjustBasisPosition.SuspendLayout();
			this.grpRadiusMemoryCondition.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnExpand
			// 
			resources.ApplyResources(this.btnExpand, "btnExpand");
			this.btnExpand.Name = "btnExpand";
			this.btnExpand.UseVisualStyleBackColor = true;
			this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
			// 
			// pnlControl
			// 
			this.pnlControl.Controls.Add(this.btnShort);
			this.pnlControl.Controls.Add(this.groupBox2);
			this.pnlControl.Controls.Add(this.tabMeasure);
			this.pnlControl.Controls.Add(this.groupBox1);
			resources.ApplyResources(this.pnlControl, "pnlControl");
			this.pnlControl.Name = "pnlControl";
			// 
			// btnShort
			// 
			resources.ApplyResources(this.btnShort, "btnShort");
			this.btnShort.Name = "btnShort";
			this.btnShort.UseVisualStyleBackColor = true;
			this.btnShort.Click += new System.EventHandler(this.btnShort_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.btnSetting);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.cmbMagnificationVertical);
			this.groupBox2.Controls.Add(this.cmbMagnificationHorizontal);
			this.groupBox2.Controls.Add(this.chkOriginalRatio);
			this.groupBox2.Controls.Add(this.btnReduce);
			this.groupBox2.Controls.Add(this.btnOptimize);
			this.groupBox2.Controls.Add(this.btnMagnify);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// btnSetting
			// 
			resources.ApplyResources(this.btnSetting, "btnSetting");
			this.btnSetting.Name = "btnSetting";
			this.btnSetting.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tabMeasure
			// 
			resources.ApplyResources(this.tabMeasure, "tabMeasure");
			this.tabMeasure.Controls.Add(this.tpgBasic);
			this.tabMeasure.Controls.Add(this.tpgExtend);
			this.tabMeasure.Controls.Add(this.tpgWidth);
			this.tabMeasure.Controls.Add(this.tpgAngle);
			this.tabMeasure.Controls.Add(this.tpgRadius);
			this.tabMeasure.Controls.Add(this.tpgStepHigh);
			this.tabMeasure.Controls.Add(this.tpgComparison);
			this.tabMeasure.Name = "tabMeasure";
			this.tabMeasure.SelectedIndex = 0;
			// 
			// tpgBasic
			// 
			this.tpgBasic.Controls.Add(this.chkShowHistory);
			this.tpgBasic.Controls.Add(this.chkShowMeasureFigure);
			this.tpgBasic.Controls.Add(this.groupBox11);
			this.tpgBasic.Controls.Add(this.groupBox14);
			this.tpgBasic.Controls.Add(this.groupBox3);
			resources.ApplyResources(this.tpgBasic, "tpgBasic");
			this.tpgBasic.Name = "tpgBasic";
			this.tpgBasic.UseVisualStyleBackColor = true;
			// 
			// groupBox14
			// 
			this.groupBox14.Controls.Add(this.chkFixedCursor);
			resources.ApplyResources(this.groupBox14, "groupBox14");
			this.groupBox14.Name = "groupBox14";
			this.groupBox14.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chkFollowCursor);
			this.groupBox3.Controls.Add(this.chkCursorMinMax);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// tpgExtend
			// 
			this.tpgExtend.Controls.Add(this.txtMessage);
			this.tpgExtend.Controls.Add(this.btnDelete);
			this.tpgExtend.Controls.Add(this.btnCancelDelete);
			this.tpgExtend.Controls.Add(this.tabProfile);
			resources.ApplyResources(this.tpgExtend, "tpgExtend");
			this.tpgExtend.Name = "tpgExtend";
			this.tpgExtend.UseVisualStyleBackColor = true;
			// 
			// txtMessage
			// 
			resources.ApplyResources(this.txtMessage, "txtMessage");
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ReadOnly = true;
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			// 
			// btnCancelDelete
			// 
			resources.ApplyResources(this.btnCancelDelete, "btnCancelDelete");
			this.btnCancelDelete.Name = "btnCancelDelete";
			this.btnCancelDelete.UseVisualStyleBackColor = true;
			// 
			// imgProfileIcon
			// 
			this.imgProfileIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgProfileIcon.ImageStream")));
			this.imgProfileIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.imgProfileIcon.Images.SetKeyName(0, "LineButton.gif");
			this.imgProfileIcon.Images.SetKeyName(1, "AngleButton.gif");
			this.imgProfileIcon.Images.SetKeyName(2, "CircleButton.gif");
			this.imgProfileIcon.Images.SetKeyName(3, "CrossButton.gif");
			this.imgProfileIcon.Images.SetKeyName(4, "PeakButton.gif");
			this.imgProfileIcon.Images.SetKeyName(5, "DistanceButton.gif");
			this.imgProfileIcon.Images.SetKeyName(6, "CirculalityButton.gif");
			// 
			// tpgWidth
			// 
			this.tpgWidth.Controls.Add(this.groupBox13);
			resources.ApplyResources(this.tpgWidth, "tpgWidth");
			this.tpgWidth.Name = "tpgWidth";
			this.tpgWidth.UseVisualStyleBackColor = true;
			// 
			// groupBox13
			// 
			this.groupBox13.Controls.Add(this.chkWidth2Visible);
			this.groupBox13.Controls.Add(this.lblWidth2Color);
			this.groupBox13.Controls.Add(this.chkWidth1Visible);
			this.groupBox13.Controls.Add(this.lblWidth1Color);
			this.groupBox13.Controls.Add(this.label4);
			this.groupBox13.Controls.Add(this.label13);
			resources.ApplyResources(this.groupBox13, "groupBox13");
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.TabStop = false;
			// 
			// lblWidth2Color
			// 
			this.lblWidth2Color.BackColor = System.Drawing.Color.Red;
			resources.ApplyResources(this.lblWidth2Color, "lblWidth2Color");
			this.lblWidth2Color.Name = "lblWidth2Color";
			// 
			// lblWidth1Color
			// 
			this.lblWidth1Color.BackColor = System.Drawing.Color.Lime;
			resources.ApplyResources(this.lblWidth1Color, "lblWidth1Color");
			this.lblWidth1Color.Name = "lblWidth1Color";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// tpgAngle
			// 
			this.tpgAngle.Controls.Add(this.btnClearAnglePoints);
			this.tpgAngle.Controls.Add(this.groupBox5);
			resources.ApplyResources(this.tpgAngle, "tpgAngle");
			this.tpgAngle.Name = "tpgAngle";
			this.tpgAngle.UseVisualStyleBackColor = true;
			// 
			// btnClearAnglePoints
			// 
			resources.ApplyResources(this.btnClearAnglePoints, "btnClearAnglePoints");
			this.btnClearAnglePoints.Name = "btnClearAnglePoints";
			this.btnClearAnglePoints.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.radAnglePoints4);
			this.groupBox5.Controls.Add(this.radAnglePoints3);
			this.groupBox5.Controls.Add(this.radAnglePoints2);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// radAnglePoints4
			// 
			resources.ApplyResources(this.radAnglePoints4, "radAnglePoints4");
			this.radAnglePoints4.Name = "radAnglePoints4";
			this.radAnglePoints4.TabStop = true;
			this.radAnglePoints4.UseVisualStyleBackColor = true;
			// 
			// radAnglePoints3
			// 
			resources.ApplyResources(this.radAnglePoints3, "radAnglePoints3");
			this.radAnglePoints3.Name = "radAnglePoints3";
			this.radAnglePoints3.TabStop = true;
			this.radAnglePoints3.UseVisualStyleBackColor = true;
			// 
			// radAnglePoints2
			// 
			resources.ApplyResources(this.radAnglePoints2, "radAnglePoints2");
			this.radAnglePoints2.Name = "radAnglePoints2";
			this.radAnglePoints2.TabStop = true;
			this.radAnglePoints2.UseVisualStyleBackColor = true;
			// 
			// tpgRadius
			// 
			this.tpgRadius.Controls.Add(this.grpRadiusMemoryCondition);
			this.tpgRadius.Controls.Add(this.btnClearRadiusPoints);
			this.tpgRadius.Controls.Add(this.groupBox7);
			resources.ApplyResources(this.tpgRadius, "tpgRadius");
			this.tpgRadius.Name = "tpgRadius";
			this.tpgRadius.UseVisualStyleBackColor = true;
			// 
			// btnClearRadiusPoints
			// 
			resources.ApplyResources(this.btnClearRadiusPoints, "btnClearRadiusPoints");
			this.btnClearRadiusPoints.Name = "btnClearRadiusPoints";
			this.btnClearRadiusPoints.UseVisualStyleBackColor = true;
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.radRadiusPionts3);
			this.groupBox7.Controls.Add(this.radRadiusPoints2);
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.TabStop = false;
			// 
			// radRadiusPionts3
			// 
			resources.ApplyResources(this.radRadiusPionts3, "radRadiusPionts3");
			this.radRadiusPionts3.Name = "radRadiusPionts3";
			this.radRadiusPionts3.TabStop = true;
			this.radRadiusPionts3.UseVisualStyleBackColor = true;
			// 
			// radRadiusPoints2
			// 
			resources.ApplyResources(this.radRadiusPoints2, "radRadiusPoints2");
			this.radRadiusPoints2.Name = "radRadiusPoints2";
			this.radRadiusPoints2.TabStop = true;
			this.radRadiusPoints2.UseVisualStyleBackColor = true;
			// 
			// tpgStepHigh
			// 
			this.tpgStepHigh.Controls.Add(this.lblStepHighMessage);
			this.tpgStepHigh.Controls.Add(this.btnClearStepHighAreas);
			this.tpgStepHigh.Controls.Add(this.groupBox9);
			resources.ApplyResources(this.tpgStepHigh, "tpgStepHigh");
			this.tpgStepHigh.Name = "tpgStepHigh";
			this.tpgStepHigh.UseVisualStyleBackColor = true;
			// 
			// lblStepHighMessage
			// 
			resources.ApplyResources(this.lblStepHighMessage, "lblStepHighMessage");
			this.lblStepHighMessage.Name = "lblStepHighMessage";
			// 
			// btnClearStepHighAreas
			// 
			resources.ApplyResources(this.btnClearStepHighAreas, "btnClearStepHighAreas");
			this.btnClearStepHighAreas.Name = "btnClearStepHighAreas";
			this.btnClearStepHighAreas.UseVisualStyleBackColor = true;
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.radStepHighArea3);
			this.groupBox9.Controls.Add(this.radStepHighArea2);
			resources.ApplyResources(this.groupBox9, "groupBox9");
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.TabStop = false;
			// 
			// radStepHighArea3
			// 
			resources.ApplyResources(this.radStepHighArea3, "radStepHighArea3");
			this.radStepHighArea3.Name = "radStepHighArea3";
			this.radStepHighArea3.TabStop = true;
			this.radStepHighArea3.UseVisualStyleBackColor = true;
			// 
			// radStepHighArea2
			// 
			resources.ApplyResources(this.radStepHighArea2, "radStepHighArea2");
			this.radStepHighArea2.Name = "radStepHighArea2";
			this.radStepHighArea2.TabStop = true;
			this.radStepHighArea2.UseVisualStyleBackColor = true;
			// 
			// tpgComparison
			// 
			this.tpgComparison.Controls.Add(this.lblComparisonMessage);
			this.tpgComparison.Controls.Add(this.chkLockRegisterComparison);
			this.tpgComparison.Controls.Add(this.btnRegisterComparisonBasis);
			this.tpgComparison.Controls.Add(this.groupBox8);
			this.tpgComparison.Controls.Add(this.groupBox6);
			this.tpgComparison.Controls.Add(this.chkAdjustBasisPosition);
			resources.ApplyResources(this.tpgComparison, "tpgComparison");
			this.tpgComparison.Name = "tpgComparison";
			this.tpgComparison.UseVisualStyleBackColor = true;
			// 
			// lblComparisonMessage
			// 
			resources.ApplyResources(this.lblComparisonMessage, "lblComparisonMessage");
			this.lblComparisonMessage.Name = "lblComparisonMessage";
			// 
			// chkLockRegisterComparison
			// 
			resources.ApplyResources(this.chkLockRegisterComparison, "chkLockRegisterComparison");
			this.chkLockRegisterComparison.Name = "chkLockRegisterComparison";
			this.chkLockRegisterComparison.UseVisualStyleBackColor = true;
			// 
			// btnRegisterComparisonBasis
			// 
			resources.ApplyResources(this.btnRegisterComparisonBasis, "btnRegisterComparisonBasis");
			this.btnRegisterComparisonBasis.Name = "btnRegisterComparisonBasis";
			this.btnRegisterComparisonBasis.UseVisualStyleBackColor = true;
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.chkComparisonFollowCursor);
			this.groupBox8.Controls.Add(this.pnlHCursorAutoFllowMode);
			this.groupBox8.Controls.Add(this.cmbHCursorMaxMinMode);
			this.groupBox8.Controls.Add(this.chkComparisonCursorMinMax);
			resources.ApplyResources(this.groupBox8, "groupBox8");
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.TabStop = false;
			// 
			// chkComparisonFollowCursor
			// 
			resources.ApplyResources(this.chkComparisonFollowCursor, "chkComparisonFollowCursor");
			this.chkComparisonFollowCursor.Name = "chkComparisonFollowCursor";
			this.chkComparisonFollowCursor.UseVisualStyleBackColor = true;
			// 
			// pnlHCursorAutoFllowMode
			// 
			this.pnlHCursorAutoFllowMode.Controls.Add(this.cmbAutoFllowBCursor);
			this.pnlHCursorAutoFllowMode.Controls.Add(this.cmbAutoFllowACursor);
			this.pnlHCursorAutoFllowMode.Controls.Add(this.cmbAutoFllowAProfile);
			this.pnlHCursorAutoFllowMode.Controls.Add(this.label5);
			this.pnlHCursorAutoFllowMode.Controls.Add(this.label6);
			this.pnlHCursorAutoFllowMode.Controls.Add(this.cmbAutoFllowBProfile);
			this.pnlHCursorAutoFllowMode.Controls.Add(this.label7);
			this.pnlHCursorAutoFllowMode.Controls.Add(this.label8);
			resources.ApplyResources(this.pnlHCursorAutoFllowMode, "pnlHCursorAutoFllowMode");
			this.pnlHCursorAutoFllowMode.Name = "pnlHCursorAutoFllowMode";
			// 
			// cmbAutoFllowBCursor
			// 
			this.cmbAutoFllowBCursor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAutoFllowBCursor.FormattingEnabled = true;
			this.cmbAutoFllowBCursor.Items.AddRange(new object[] {
            resources.GetString("cmbAutoFllowBCursor.Items"),
            resources.GetString("cmbAutoFllowBCursor.Items1")});
			resources.ApplyResources(this.cmbAutoFllowBCursor, "cmbAutoFllowBCursor");
			this.cmbAutoFllowBCursor.Name = "cmbAutoFllowBCursor";
			// 
			// cmbAutoFllowACursor
			// 
			this.cmbAutoFllowACursor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAutoFllowACursor.FormattingEnabled = true;
			this.cmbAutoFllowACursor.Items.AddRange(new object[] {
            resources.GetString("cmbAutoFllowACursor.Items"),
            resources.GetString("cmbAutoFllowACursor.Items1")});
			resources.ApplyResources(this.cmbAutoFllowACursor, "cmbAutoFllowACursor");
			this.cmbAutoFllowACursor.Name = "cmbAutoFllowACursor";
			// 
			// cmbAutoFllowAProfile
			// 
			this.cmbAutoFllowAProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAutoFllowAProfile.FormattingEnabled = true;
			this.cmbAutoFllowAProfile.Items.AddRange(new object[] {
            resources.GetString("cmbAutoFllowAProfile.Items"),
            resources.GetString("cmbAutoFllowAProfile.Items1")});
			resources.ApplyResources(this.cmbAutoFllowAProfile, "cmbAutoFllowAProfile");
			this.cmbAutoFllowAProfile.Name = "cmbAutoFllowAProfile";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cmbAutoFllowBProfile
			// 
			this.cmbAutoFllowBProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAutoFllowBProfile.FormattingEnabled = true;
			this.cmbAutoFllowBProfile.Items.AddRange(new object[] {
            resources.GetString("cmbAutoFllowBProfile.Items"),
            resources.GetString("cmbAutoFllowBProfile.Items1")});
			resources.ApplyResources(this.cmbAutoFllowBProfile, "cmbAutoFllowBProfile");
			this.cmbAutoFllowBProfile.Name = "cmbAutoFllowBProfile";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// cmbHCursorMaxMinMode
			// 
			this.cmbHCursorMaxMinMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbHCursorMaxMinMode.FormattingEnabled = true;
			this.cmbHCursorMaxMinMode.Items.AddRange(new object[] {
            resources.GetString("cmbHCursorMaxMinMode.Items"),
            resources.GetString("cmbHCursorMaxMinMode.Items1"),
            resources.GetString("cmbHCursorMaxMinMode.Items2"),
            resources.GetString("cmbHCursorMaxMinMode.Items3"),
            resources.GetString("cmbHCursorMaxMinMode.Items4")});
			resources.ApplyResources(this.cmbHCursorMaxMinMode, "cmbHCursorMaxMinMode");
			this.cmbHCursorMaxMinMode.Name = "cmbHCursorMaxMinMode";
			// 
			// chkComparisonCursorMinMax
			// 
			resources.ApplyResources(this.chkComparisonCursorMinMax, "chkComparisonCursorMinMax");
			this.chkComparisonCursorMinMax.Name = "chkComparisonCursorMinMax";
			this.chkComparisonCursorMinMax.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.chkComparisonFixedCursor);
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// chkComparisonFixedCursor
			// 
			resources.ApplyResources(this.chkComparisonFixedCursor, "chkComparisonFixedCursor");
			this.chkComparisonFixedCursor.Name = "chkComparisonFixedCursor";
			this.chkComparisonFixedCursor.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnCorrectSlope);
			this.groupBox1.Controls.Add(this.chkApplyCorrect);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// btnCorrectSlope
			// 
			resources.ApplyResources(this.btnCorrectSlope, "btnCorrectSlope");
			this.btnCorrectSlope.Name = "btnCorrectSlope";
			// 
			// chkApplyCorrect
			// 
			resources.ApplyResources(this.chkApplyCorrect, "chkApplyCorrect");
			this.chkApplyCorrect.Name = "chkApplyCorrect";
			// 
			// pnlChart
			// 
			this.pnlChart.Controls.Add(this.chart);
			resources.ApplyResources(this.pnlChart, "pnlChart");
			this.pnlChart.Name = "pnlChart";
			// 
			// cmnProfileChart
			// 
			resources.ApplyResources(this.cmnProfileChart, "cmnProfileChart");
			this.cmnProfileChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToListToolStripMenuItem,
            this.saveProfileCSVToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.saveChartImageToolStripMenuItem});
			this.cmnProfileChart.Name = "cmnProfileChart";
			// 
			// addToListToolStripMenuItem
			// 
			this.addToListToolStripMenuItem.Name = "addToListToolStripMenuItem";
			resources.ApplyResources(this.addToListToolStripMenuItem, "addToListToolStripMenuItem");
			// 
			// saveProfileCSVToolStripMenuItem
			// 
			this.saveProfileCSVToolStripMenuItem.Name = "saveProfileCSVToolStripMenuItem";
			resources.ApplyResources(this.saveProfileCSVToolStripMenuItem, "saveProfileCSVToolStripMenuItem");
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
			// 
			// saveChartImageToolStripMenuItem
			// 
			this.saveChartImageToolStripMenuItem.Name = "saveChartImageToolStripMenuItem";
			resources.ApplyResources(this.saveChartImageToolStripMenuItem, "saveChartImageToolStripMenuItem");
			// 
			// cmbMagnificationVertical
			// 
			this.cmbMagnificationVertical.FormattingEnabled = true;
			this.cmbMagnificationVertical.Items.AddRange(new object[] {
            resources.GetString("cmbMagnificationVertical.Items"),
            resources.GetString("cmbMagnificationVertical.Items1"),
            resources.GetString("cmbMagnificationVertical.Items2"),
            resources.GetString("cmbMagnificationVertical.Items3"),
            resources.GetString("cmbMagnificationVertical.Items4"),
            resources.GetString("cmbMagnificationVertical.Items5"),
            resources.GetString("cmbMagnificationVertical.Items6"),
            resources.GetString("cmbMagnificationVertical.Items7"),
            resources.GetString("cmbMagnificationVertical.Items8"),
            resources.GetString("cmbMagnificationVertical.Items9"),
            resources.GetString("cmbMagnificationVertical.Items10"),
            resources.GetString("cmbMagnificationVertical.Items11"),
            resources.GetString("cmbMagnificationVertical.Items12"),
            resources.GetString("cmbMagnificationVertical.Items13"),
            resources.GetString("cmbMagnificationVertical.Items14"),
            resources.GetString("cmbMagnificationVertical.Items15")});
			resources.ApplyResources(this.cmbMagnificationVertical, "cmbMagnificationVertical");
			this.cmbMagnificationVertical.Name = "cmbMagnificationVertical";
			// 
			// cmbMagnificationHorizontal
			// 
			this.cmbMagnificationHorizontal.FormattingEnabled = true;
			this.cmbMagnificationHorizontal.Items.AddRange(new object[] {
            resources.GetString("cmbMagnificationHorizontal.Items"),
            resources.GetString("cmbMagnificationHorizontal.Items1"),
            resources.GetString("cmbMagnificationHorizontal.Items2"),
            resources.GetString("cmbMagnificationHorizontal.Items3"),
            resources.GetString("cmbMagnificationHorizontal.Items4"),
            resources.GetString("cmbMagnificationHorizontal.Items5"),
            resources.GetString("cmbMagnificationHorizontal.Items6"),
            resources.GetString("cmbMagnificationHorizontal.Items7"),
            resources.GetString("cmbMagnificationHorizontal.Items8"),
            resources.GetString("cmbMagnificationHorizontal.Items9"),
            resources.GetString("cmbMagnificationHorizontal.Items10"),
            resources.GetString("cmbMagnificationHorizontal.Items11"),
            resources.GetString("cmbMagnificationHorizontal.Items12"),
            resources.GetString("cmbMagnificationHorizontal.Items13"),
            resources.GetString("cmbMagnificationHorizontal.Items14"),
            resources.GetString("cmbMagnificationHorizontal.Items15")});
			resources.ApplyResources(this.cmbMagnificationHorizontal, "cmbMagnificationHorizontal");
			this.cmbMagnificationHorizontal.Name = "cmbMagnificationHorizontal";
			// 
			// chkOriginalRatio
			// 
			resources.ApplyResources(this.chkOriginalRatio, "chkOriginalRatio");
			this.chkOriginalRatio.Name = "chkOriginalRatio";
			this.chkOriginalRatio.UseVisualStyleBackColor = true;
			// 
			// btnReduce
			// 
			resources.ApplyResources(this.btnReduce, "btnReduce");
			this.btnReduce.Name = "btnReduce";
			this.btnReduce.UseVisualStyleBackColor = true;
			// 
			// btnOptimize
			// 
			resources.ApplyResources(this.btnOptimize, "btnOptimize");
			this.btnOptimize.Name = "btnOptimize";
			this.btnOptimize.UseVisualStyleBackColor = true;
			// 
			// btnMagnify
			// 
			resources.ApplyResources(this.btnMagnify, "btnMagnify");
			this.btnMagnify.Name = "btnMagnify";
			this.btnMagnify.UseVisualStyleBackColor = true;
			// 
			// chkShowHistory
			// 
			resources.ApplyResources(this.chkShowHistory, "chkShowHistory");
			this.chkShowHistory.Name = "chkShowHistory";
			this.chkShowHistory.UseVisualStyleBackColor = true;
			// 
			// chkShowMeasureFigure
			// 
			resources.ApplyResources(this.chkShowMeasureFigure, "chkShowMeasureFigure");
			this.chkShowMeasureFigure.Name = "chkShowMeasureFigure";
			this.chkShowMeasureFigure.UseVisualStyleBackColor = true;
			// 
			// groupBox11
			// 
			this.groupBox11.CheckBoxAutoSize = false;
			resources.ApplyResources(this.groupBox11, "groupBox11");
			this.groupBox11.Checked = false;
			this.groupBox11.Controls.Add(this.cmbCutoff);
			this.groupBox11.Controls.Add(this.label3);
			this.groupBox11.Controls.Add(this.chkRoughnessCurve);
			this.groupBox11.Controls.Add(this.chkWavinessCurve);
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.TabStop = false;
			// 
			// cmbCutoff
			// 
			this.cmbCutoff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCutoff.FormattingEnabled = true;
			this.cmbCutoff.Items.AddRange(new object[] {
            resources.GetString("cmbCutoff.Items"),
            resources.GetString("cmbCutoff.Items1"),
            resources.GetString("cmbCutoff.Items2"),
            resources.GetString("cmbCutoff.Items3"),
            resources.GetString("cmbCutoff.Items4"),
            resources.GetString("cmbCutoff.Items5"),
            resources.GetString("cmbCutoff.Items6"),
            resources.GetString("cmbCutoff.Items7"),
            resources.GetString("cmbCutoff.Items8"),
            resources.GetString("cmbCutoff.Items9"),
            resources.GetString("cmbCutoff.Items10"),
            resources.GetString("cmbCutoff.Items11"),
            resources.GetString("cmbCutoff.Items12")});
			resources.ApplyResources(this.cmbCutoff, "cmbCutoff");
			this.cmbCutoff.Name = "cmbCutoff";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// chkRoughnessCurve
			// 
			resources.ApplyResources(this.chkRoughnessCurve, "chkRoughnessCurve");
			this.chkRoughnessCurve.Name = "chkRoughnessCurve";
			this.chkRoughnessCurve.UseVisualStyleBackColor = true;
			// 
			// chkWavinessCurve
			// 
			resources.ApplyResources(this.chkWavinessCurve, "chkWavinessCurve");
			this.chkWavinessCurve.Name = "chkWavinessCurve";
			this.chkWavinessCurve.UseVisualStyleBackColor = true;
			// 
			// chkFixedCursor
			// 
			resources.ApplyResources(this.chkFixedCursor, "chkFixedCursor");
			this.chkFixedCursor.Name = "chkFixedCursor";
			this.chkFixedCursor.UseVisualStyleBackColor = true;
			// 
			// chkFollowCursor
			// 
			resources.ApplyResources(this.chkFollowCursor, "chkFollowCursor");
			this.chkFollowCursor.Name = "chkFollowCursor";
			this.chkFollowCursor.UseVisualStyleBackColor = true;
			// 
			// chkCursorMinMax
			// 
			resources.ApplyResources(this.chkCursorMinMax, "chkCursorMinMax");
			this.chkCursorMinMax.Name = "chkCursorMinMax";
			this.chkCursorMinMax.UseVisualStyleBackColor = true;
			// 
			// chart
			// 
			this.chart.Aspect.ColorPaletteIndex = 20;
			this.chart.Aspect.View3D = false;
			this.chart.Axes.Automatic = true;
			this.chart.Axes.Bottom.FixedLabelSize = false;
			this.chart.Axes.Bottom.Grid.Visible = true;
			this.chart.Axes.Bottom.Labels.Font.Bold = true;
			this.chart.Axes.Bottom.Labels.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.chart.Axes.Bottom.Labels.Font.Name = "MS UI Gothic";
			this.chart.Axes.Bottom.Labels.Font.Size = 9;
			this.chart.Axes.Bottom.Labels.Font.SizeFloat = 9F;
			this.chart.Axes.Bottom.Title.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.chart.Axes.Depth.Automatic = false;
			this.chart.Axes.Depth.AutomaticMaximum = false;
			this.chart.Axes.Depth.AutomaticMinimum = false;
			this.chart.Axes.Depth.Labels.Font.Bold = true;
			this.chart.Axes.Depth.Labels.Font.Name = "MS UI Gothic";
			this.chart.Axes.Depth.Labels.Font.Size = 9;
			this.chart.Axes.Depth.Labels.Font.SizeFloat = 9F;
			this.chart.Axes.Depth.Maximum = 0.5D;
			this.chart.Axes.Depth.Minimum = -0.5D;
			this.chart.Axes.DepthTop.Automatic = false;
			this.chart.Axes.DepthTop.AutomaticMaximum = false;
			this.chart.Axes.DepthTop.AutomaticMinimum = false;
			this.chart.Axes.DepthTop.Maximum = 0D;
			this.chart.Axes.DepthTop.Minimum = 0D;
			this.chart.Axes.Left.AxisPen.Visible = true;
			this.chart.Axes.Left.FixedLabelSize = false;
			this.chart.Axes.Left.Labels.Font.Bold = true;
			this.chart.Axes.Left.Labels.Font.Brush.Color = System.Drawing.Color.Gray;
			this.chart.Axes.Left.Labels.Font.Name = "MS UI Gothic";
			this.chart.Axes.Left.Labels.Font.Size = 9;
			this.chart.Axes.Left.Labels.Font.SizeFloat = 9F;
			this.chart.Axes.Left.Title.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.chart.Axes.Right.Automatic = false;
			this.chart.Axes.Right.AutomaticMaximum = false;
			this.chart.Axes.Right.AutomaticMinimum = false;
			this.chart.Axes.Right.AxisPen.Visible = true;
			this.chart.Axes.Right.Labels.Font.Bold = true;
			this.chart.Axes.Right.Labels.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.chart.Axes.Right.Labels.Font.Name = "MS UI Gothic";
			this.chart.Axes.Right.Labels.Font.Size = 10;
			this.chart.Axes.Right.Labels.Font.SizeFloat = 10F;
			this.chart.Axes.Right.Maximum = 0D;
			this.chart.Axes.Right.Minimum = 0D;
			this.chart.Axes.Top.Automatic = false;
			this.chart.Axes.Top.AutomaticMaximum = false;
			this.chart.Axes.Top.AutomaticMinimum = false;
			this.chart.Axes.Top.Labels.Font.Bold = true;
			this.chart.Axes.Top.Labels.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.chart.Axes.Top.Labels.Font.Name = "MS UI Gothic";
			this.chart.Axes.Top.Labels.Font.Size = 10;
			this.chart.Axes.Top.Labels.Font.SizeFloat = 10F;
			this.chart.Axes.Top.Maximum = 0D;
			this.chart.Axes.Top.Minimum = 0D;
			this.chart.ContextMenuStrip = this.cmnProfileChart;
			this.chart.CurrentTheme = Steema.TeeChart.ThemeType.VectorBlue80s;
			this.chart.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.chart, "chart");
			this.chart.DrawFocusFrame = true;
			this.chart.Header.Font.Brush.Color = System.Drawing.Color.Gray;
			this.chart.Header.Visible = false;
			this.chart.Legend.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
			this.chart.Legend.Shadow.Visible = false;
			this.chart.Name = "chart";
			this.chart.Panel.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.chart.Panel.Brush.Gradient.Visible = false;
			this.chart.Panel.MarginBottom = 1D;
			this.chart.Panel.MarginLeft = 1D;
			this.chart.Panel.MarginRight = 1D;
			this.chart.Walls.Back.Brush.Visible = false;
			this.chart.Walls.Back.Visible = false;
			this.chart.Walls.Visible = false;
			this.chart.Zoom.Animated = true;
			// 
			// toolTip1
			// 
			this.toolTip1.OwnerDraw = true;
			// 
			// curVertical1
			// 
			this.curVertical1.Active = true;
			this.curVertical1.AllowDrag = true;
			this.curVertical1.Axis = this.chart.Axes.Bottom;
			this.curVertical1.Caption = null;
			this.curVertical1.Color = System.Drawing.Color.Lime;
			this.curVertical1.Value = 0D;
			// 
			// curVertical2
			// 
			this.curVertical2.Active = true;
			this.curVertical2.AllowDrag = true;
			this.curVertical2.Axis = this.chart.Axes.Bottom;
			this.curVertical2.Caption = null;
			this.curVertical2.Color = System.Drawing.Color.Lime;
			this.curVertical2.Value = 0D;
			// 
			// curHorizontal1
			// 
			this.curHorizontal1.Active = true;
			this.curHorizontal1.AllowDrag = true;
			this.curHorizontal1.Axis = this.chart.Axes.Left;
			this.curHorizontal1.Caption = null;
			this.curHorizontal1.Color = System.Drawing.Color.Blue;
			this.curHorizontal1.Value = 0D;
			// 
			// curHorizontal2
			// 
			this.curHorizontal2.Active = true;
			this.curHorizontal2.AllowDrag = true;
			this.curHorizontal2.Axis = this.chart.Axes.Left;
			this.curHorizontal2.Caption = null;
			this.curHorizontal2.Color = System.Drawing.Color.Blue;
			this.curHorizontal2.Value = 0D;
			// 
			// followCursor
			// 
			this.followCursor.Active = false;
			this.followCursor.Color = System.Drawing.Color.Lime;
			this.followCursor.FollowMouse = true;
			this.followCursor.Style = MiraTo.M3DUI.M3DChart.M3DChartCursor.CursorStyle.Vertical;
			// 
			// controlAlignMagnification
			// 
			this.controlAlignMagnification.Align = ControlAlign.VerticalCenter;
			this.controlAlignMagnification.Components = new System.ComponentModel.Component[] {
            this.label2,
            this.label1,
            this.cmbMagnificationVertical};
			this.controlAlignMagnification.Reference = this.cmbMagnificationHorizontal;
			// 
			// tabProfile
			// 
			resources.ApplyResources(this.tabProfile, "tabProfile");
			this.tabProfile.Controls.Add(this.tpgExtendLine);
			this.tabProfile.Controls.Add(this.tpgExtendAngle);
			this.tabProfile.Controls.Add(this.tpgExtendCircle);
			this.tabProfile.Controls.Add(this.tpgExtendIntersection);
			this.tabProfile.Controls.Add(this.tpgExtendPeak);
			this.tabProfile.Controls.Add(this.tpgExtendDistance);
			this.tabProfile.ImageList = this.imgProfileIcon;
			this.tabProfile.Name = "tabProfile";
			this.tabProfile.SelectedIndex = 0;
			this.tabProfile.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			// 
			// tpgExtendLine
			// 
			this.tpgExtendLine.Controls.Add(this.btnLineClear);
			this.tpgExtendLine.Controls.Add(this.btnLineMeasure);
			this.tpgExtendLine.Controls.Add(this.chkLineMultiRanges);
			resources.ApplyResources(this.tpgExtendLine, "tpgExtendLine");
			this.tpgExtendLine.Name = "tpgExtendLine";
			this.tpgExtendLine.Type = null;
			this.tpgExtendLine.UseVisualStyleBackColor = true;
			// 
			// btnLineClear
			// 
			resources.ApplyResources(this.btnLineClear, "btnLineClear");
			this.btnLineClear.Name = "btnLineClear";
			this.btnLineClear.UseVisualStyleBackColor = true;
			// 
			// btnLineMeasure
			// 
			resources.ApplyResources(this.btnLineMeasure, "btnLineMeasure");
			this.btnLineMeasure.Name = "btnLineMeasure";
			this.btnLineMeasure.UseVisualStyleBackColor = true;
			// 
			// chkLineMultiRanges
			// 
			resources.ApplyResources(this.chkLineMultiRanges, "chkLineMultiRanges");
			this.chkLineMultiRanges.Name = "chkLineMultiRanges";
			this.chkLineMultiRanges.UseVisualStyleBackColor = true;
			// 
			// tpgExtendAngle
			// 
			this.tpgExtendAngle.Controls.Add(this.btnAngleClear);
			resources.ApplyResources(this.tpgExtendAngle, "tpgExtendAngle");
			this.tpgExtendAngle.Name = "tpgExtendAngle";
			this.tpgExtendAngle.Type = null;
			this.tpgExtendAngle.UseVisualStyleBackColor = true;
			// 
			// btnAngleClear
			// 
			resources.ApplyResources(this.btnAngleClear, "btnAngleClear");
			this.btnAngleClear.Name = "btnAngleClear";
			this.btnAngleClear.UseVisualStyleBackColor = true;
			// 
			// tpgExtendCircle
			// 
			this.tpgExtendCircle.Controls.Add(this.chkCirculality);
			this.tpgExtendCircle.Controls.Add(this.groupBox4);
			this.tpgExtendCircle.Controls.Add(this.btnCircleClear);
			this.tpgExtendCircle.Controls.Add(this.btnCircleMeasure);
			this.tpgExtendCircle.Controls.Add(this.chkCircleMultiRanges);
			resources.ApplyResources(this.tpgExtendCircle, "tpgExtendCircle");
			this.tpgExtendCircle.Name = "tpgExtendCircle";
			this.tpgExtendCircle.Type = null;
			this.tpgExtendCircle.UseVisualStyleBackColor = true;
			// 
			// chkCirculality
			// 
			resources.ApplyResources(this.chkCirculality, "chkCirculality");
			this.chkCirculality.Name = "chkCirculality";
			this.chkCirculality.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.radCircleRadiusPoints3);
			this.groupBox4.Controls.Add(this.radCircleRadiusPoints2);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// radCircleRadiusPoints3
			// 
			resources.ApplyResources(this.radCircleRadiusPoints3, "radCircleRadiusPoints3");
			this.radCircleRadiusPoints3.Name = "radCircleRadiusPoints3";
			this.radCircleRadiusPoints3.TabStop = true;
			this.radCircleRadiusPoints3.UseVisualStyleBackColor = true;
			// 
			// radCircleRadiusPoints2
			// 
			resources.ApplyResources(this.radCircleRadiusPoints2, "radCircleRadiusPoints2");
			this.radCircleRadiusPoints2.Name = "radCircleRadiusPoints2";
			this.radCircleRadiusPoints2.TabStop = true;
			this.radCircleRadiusPoints2.UseVisualStyleBackColor = true;
			// 
			// btnCircleClear
			// 
			resources.ApplyResources(this.btnCircleClear, "btnCircleClear");
			this.btnCircleClear.Name = "btnCircleClear";
			this.btnCircleClear.UseVisualStyleBackColor = true;
			// 
			// btnCircleMeasure
			// 
			resources.ApplyResources(this.btnCircleMeasure, "btnCircleMeasure");
			this.btnCircleMeasure.Name = "btnCircleMeasure";
			this.btnCircleMeasure.UseVisualStyleBackColor = true;
			// 
			// chkCircleMultiRanges
			// 
			resources.ApplyResources(this.chkCircleMultiRanges, "chkCircleMultiRanges");
			this.chkCircleMultiRanges.Name = "chkCircleMultiRanges";
			this.chkCircleMultiRanges.UseVisualStyleBackColor = true;
			// 
			// tpgExtendIntersection
			// 
			this.tpgExtendIntersection.Controls.Add(this.btnIntersectionClear);
			resources.ApplyResources(this.tpgExtendIntersection, "tpgExtendIntersection");
			this.tpgExtendIntersection.Name = "tpgExtendIntersection";
			this.tpgExtendIntersection.Type = null;
			this.tpgExtendIntersection.UseVisualStyleBackColor = true;
			// 
			// btnIntersectionClear
			// 
			resources.ApplyResources(this.btnIntersectionClear, "btnIntersectionClear");
			this.btnIntersectionClear.Name = "btnIntersectionClear";
			this.btnIntersectionClear.UseVisualStyleBackColor = true;
			// 
			// tpgExtendPeak
			// 
			this.tpgExtendPeak.Controls.Add(this.radPeakOnePoint);
			this.tpgExtendPeak.Controls.Add(this.btnPeakClear);
			this.tpgExtendPeak.Controls.Add(this.radPeakBottom);
			this.tpgExtendPeak.Controls.Add(this.radPeakTop);
			resources.ApplyResources(this.tpgExtendPeak, "tpgExtendPeak");
			this.tpgExtendPeak.Name = "tpgExtendPeak";
			this.tpgExtendPeak.Type = null;
			this.tpgExtendPeak.UseVisualStyleBackColor = true;
			// 
			// radPeakOnePoint
			// 
			resources.ApplyResources(this.radPeakOnePoint, "radPeakOnePoint");
			this.radPeakOnePoint.Name = "radPeakOnePoint";
			this.radPeakOnePoint.TabStop = true;
			this.radPeakOnePoint.UseVisualStyleBackColor = true;
			// 
			// btnPeakClear
			// 
			resources.ApplyResources(this.btnPeakClear, "btnPeakClear");
			this.btnPeakClear.Name = "btnPeakClear";
			this.btnPeakClear.UseVisualStyleBackColor = true;
			// 
			// radPeakBottom
			// 
			resources.ApplyResources(this.radPeakBottom, "radPeakBottom");
			this.radPeakBottom.Name = "radPeakBottom";
			this.radPeakBottom.UseVisualStyleBackColor = true;
			// 
			// radPeakTop
			// 
			this.radPeakTop.Checked = true;
			resources.ApplyResources(this.radPeakTop, "radPeakTop");
			this.radPeakTop.Name = "radPeakTop";
			this.radPeakTop.TabStop = true;
			this.radPeakTop.UseVisualStyleBackColor = true;
			// 
			// tpgExtendDistance
			// 
			this.tpgExtendDistance.Controls.Add(this.btnDistanceClear);
			this.tpgExtendDistance.Controls.Add(this.chkDistanceSimple);
			this.tpgExtendDistance.Controls.Add(this.chkDistanceVertical);
			this.tpgExtendDistance.Controls.Add(this.chkDistanceHorizontal);
			resources.ApplyResources(this.tpgExtendDistance, "tpgExtendDistance");
			this.tpgExtendDistance.Name = "tpgExtendDistance";
			this.tpgExtendDistance.Type = null;
			this.tpgExtendDistance.UseVisualStyleBackColor = true;
			// 
			// btnDistanceClear
			// 
			resources.ApplyResources(this.btnDistanceClear, "btnDistanceClear");
			this.btnDistanceClear.Name = "btnDistanceClear";
			this.btnDistanceClear.UseVisualStyleBackColor = true;
			// 
			// chkDistanceSimple
			// 
			resources.ApplyResources(this.chkDistanceSimple, "chkDistanceSimple");
			this.chkDistanceSimple.Name = "chkDistanceSimple";
			this.chkDistanceSimple.UseVisualStyleBackColor = true;
			// 
			// chkDistanceVertical
			// 
			resources.ApplyResources(this.chkDistanceVertical, "chkDistanceVertical");
			this.chkDistanceVertical.Name = "chkDistanceVertical";
			this.chkDistanceVertical.UseVisualStyleBackColor = true;
			// 
			// chkDistanceHorizontal
			// 
			resources.ApplyResources(this.chkDistanceHorizontal, "chkDistanceHorizontal");
			this.chkDistanceHorizontal.Name = "chkDistanceHorizontal";
			this.chkDistanceHorizontal.UseVisualStyleBackColor = true;
			// 
			// chkWidth2Visible
			// 
			resources.ApplyResources(this.chkWidth2Visible, "chkWidth2Visible");
			this.chkWidth2Visible.Name = "chkWidth2Visible";
			this.chkWidth2Visible.UseVisualStyleBackColor = true;
			// 
			// chkWidth1Visible
			// 
			resources.ApplyResources(this.chkWidth1Visible, "chkWidth1Visible");
			this.chkWidth1Visible.Name = "chkWidth1Visible";
			this.chkWidth1Visible.UseVisualStyleBackColor = true;
			// 
			// chkAdjustBasisPosition
			// 
			this.chkAdjustBasisPosition.CheckBoxAutoSize = false;
			resources.ApplyResources(this.chkAdjustBasisPosition, "chkAdjustBasisPosition");
			this.chkAdjustBasisPosition.Checked = false;
			this.chkAdjustBasisPosition.Controls.Add(this.btnSetBasisPosition);
			this.chkAdjustBasisPosition.Controls.Add(this.btnResetBasisPosition);
			this.chkAdjustBasisPosition.Name = "chkAdjustBasisPosition";
			// 
			// btnSetBasisPosition
			// 
			resources.ApplyResources(this.btnSetBasisPosition, "btnSetBasisPosition");
			this.btnSetBasisPosition.Name = "btnSetBasisPosition";
			this.btnSetBasisPosition.UseVisualStyleBackColor = true;
			// 
			// btnResetBasisPosition
			// 
			resources.ApplyResources(this.btnResetBasisPosition, "btnResetBasisPosition");
			this.btnResetBasisPosition.Name = "btnResetBasisPosition";
			this.btnResetBasisPosition.UseVisualStyleBackColor = true;
			// 
			// grpRadiusMemoryCondition
			// 
			this.grpRadiusMemoryCondition.Controls.Add(this.btnRadiusCancelMemoryCondition);
			this.grpRadiusMemoryCondition.Controls.Add(this.btnRadiusMemoryCondition);
			resources.ApplyResources(this.grpRadiusMemoryCondition, "grpRadiusMemoryCondition");
			this.grpRadiusMemoryCondition.Name = "grpRadiusMemoryCondition";
			this.grpRadiusMemoryCondition.TabStop = false;
			// 
			// btnRadiusCancelMemoryCondition
			// 
			resources.ApplyResources(this.btnRadiusCancelMemoryCondition, "btnRadiusCancelMemoryCondition");
			this.btnRadiusCancelMemoryCondition.Name = "btnRadiusCancelMemoryCondition";
			this.btnRadiusCancelMemoryCondition.UseVisualStyleBackColor = true;
			// 
			// btnRadiusMemoryCondition
			// 
			resources.ApplyResources(this.btnRadiusMemoryCondition, "btnRadiusMemoryCondition");
			this.btnRadiusMemoryCondition.Name = "btnRadiusMemoryCondition";
			this.btnRadiusMemoryCondition.UseVisualStyleBackColor = true;
			// 
			// ProfileChartControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.pnlChart);
			this.Controls.Add(this.btnExpand);
			this.Controls.Add(this.pnlControl);
			resources.ApplyResources(this, "$this");
			this.Name = "ProfileChartControl";
			this.pnlControl.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabMeasure.ResumeLayout(false);
			this.tpgBasic.ResumeLayout(false);
			this.groupBox14.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.tpgExtend.ResumeLayout(false);
			this.tpgExtend.PerformLayout();
			this.tpgWidth.ResumeLayout(false);
			this.groupBox13.ResumeLayout(false);
			this.groupBox13.PerformLayout();
			this.tpgAngle.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.tpgRadius.ResumeLayout(false);
			this.grpRadiusMemoryCondition.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.tpgStepHigh.ResumeLayout(false);
			this.groupBox9.ResumeLayout(false);
			this.tpgComparison.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			this.pnlHCursorAutoFllowMode.ResumeLayout(false);
			this.pnlHCursorAutoFllowMode.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.pnlChart.ResumeLayout(false);
			this.cmnProfileChart.ResumeLayout(false);
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			this.tabProfile.ResumeLayout(false);
			this.tpgExtendLine.ResumeLayout(false);
			this.tpgExtendAngle.ResumeLayout(false);
			this.tpgExtendCircle.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.tpgExtendIntersection.ResumeLayout(false);
			this.tpgExtendPeak.ResumeLayout(false);
			this.tpgExtendDistance.ResumeLayout(false);
			this.chkAdjustBasisPosition.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
