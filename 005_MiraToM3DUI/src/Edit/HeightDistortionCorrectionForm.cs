/*
 * Hosts a fixed dialog for entering height distortion correction parameters: image center X and Y,
 * a distance and an aberration value, plus buttons for centering, preview, OK and cancel. Each
 * numeric command is grouped with its unit label and caption label in a
 * CalibrationValueControlSet. These sets and the button commands are all passed to one
 * HeightDistortionCorrectionCommandSet, which is exposed as CommandSet. The form attaches no
 * handlers itself, so callers act through CommandSet. The center commands take whole numbers from
 * 0 to 1000 in steps of 10. Distance and aberration use decimal commands from 0 to 100 in steps of
 * 1 with no decimal places.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit
{
    /// <summary>
    /// Class for height distortion correction
    /// </summary>
    public class HeightDistortionCorrectionForm : Form, IHeightDistortionCorrectionForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeightDistortionCorrectionForm"/> class.
        /// </summary>
        public HeightDistortionCorrectionForm()
        {
            // This must come first because the command components and labels passed to the control
            // sets below are null until InitializeComponent creates them.
            this.InitializeComponent();

            // Each set takes the command first, then the unit label, then the caption label. The
            // center coordinates use the functional command type, whose designer range is 0 to
            // 1000 in steps of 10.
            centerX = new CalibrationValueControlSet<FunctionalValuedCommandComponent>(cmdCenterX, lblUnitCenterX, lblCenterX);
            centerY = new CalibrationValueControlSet<FunctionalValuedCommandComponent>(cmdCenterY, lblUnitCenterY, lblCenterY);
            // Distance and aberration use the decimal command type with range 0 to 100, step 1 and
            // zero decimal places, so their spin boxes show whole numbers.
            distance = new CalibrationValueControlSet<DecimalValuedCommandComponent>(cmdDistance, lblUnitDistance, lblDistance);
            aberration = new CalibrationValueControlSet<DecimalValuedCommandComponent>(cmdAberration, lblUnitAberration, lblAberration);

            // Font and scaling are applied to the whole form before the command set is built.
            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);

            // This is built last, once every control set exists, and it receives the value sets
            // rather than the raw value commands. The argument order is center button, X, Y,
            // distance, aberration, preview, cancel, OK. That order must match the command set's
            // constructor: the four button commands share one type, X and Y share one, and
            // distance and aberration share one, so swapping any of them would still compile.
            this.CommandSet = new HeightDistortionCorrectionCommandSet(
                cmdCenterOfImage, centerX, centerY, distance, aberration, cmdPreview, cmdCancel, cmdOK );
        }

        /// <summary>
        /// Gets the command set.
        /// </summary>
        /// <value>The command set.</value>
        public HeightDistortionCorrectionCommandSet CommandSet { get; }

        /// <summary>
        /// クリーンアップ処理
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true。それ以外の場合は false</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the eight command components created with it in InitializeComponent,
            // so they are all disposed here.
            if (disposing && components != null) {
                components.Dispose();
            }

            // The base call disposes the child buttons, labels and spin boxes placed on the form.
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeightDistortionCorrectionForm));
            this.lblCenterY = new System.Windows.Forms.Label();
            this.lblCenterX = new System.Windows.Forms.Label();
            this.nudCenterY = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.lblUnitCenterY = new System.Windows.Forms.Label();
            this.nudCenterX = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.lblUnitCenterX = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCenter = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblUnitDistance = new System.Windows.Forms.Label();
            this.nudDistance = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.lblUnitAberration = new System.Windows.Forms.Label();
            this.nudAberration = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblDistance = new System.Windows.Forms.Label();
            this.lblAberration = new System.Windows.Forms.Label();
            this.btnPreview = new System.Windows.Forms.Button();
            this.cmdOK = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdCenterOfImage = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdCenterX = new MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent(this.components);
            this.cmdCenterY = new MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent(this.components);
            this.cmdDistance = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.cmdAberration = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.cmdPreview = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdCancel = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAberration)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCenterY
            // 
            resources.ApplyResources(this.lblCenterY, "lblCenterY");
            this.lblCenterY.Name = "lblCenterY";
            // 
            // lblCenterX
            // 
            resources.ApplyResources(this.lblCenterX, "lblCenterX");
            this.lblCenterX.Name = "lblCenterX";
            // 
            // nudCenterY
            // 
            this.nudCenterY.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudCenterY, "nudCenterY");
            this.nudCenterY.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudCenterY.Name = "nudCenterY";
            // 
            // lblUnitCenterY
            // 
            resources.ApplyResources(this.lblUnitCenterY, "lblUnitCenterY");
            this.lblUnitCenterY.Name = "lblUnitCenterY";
            // 
            // nudCenterX
            // 
            this.nudCenterX.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudCenterX, "nudCenterX");
            this.nudCenterX.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudCenterX.Name = "nudCenterX";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblUnitCenterX
            // 
            resources.ApplyResources(this.lblUnitCenterX, "lblUnitCenterX");
            this.lblUnitCenterX.Name = "lblUnitCenterX";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnCenter
            // 
            resources.ApplyResources(this.btnCenter, "btnCenter");
            this.btnCenter.Name = "btnCenter";
            this.btnCenter.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblUnitDistance
            // 
            resources.ApplyResources(this.lblUnitDistance, "lblUnitDistance");
            this.lblUnitDistance.Name = "lblUnitDistance";
            // 
            // nudDistance
            // 
            resources.ApplyResources(this.nudDistance, "nudDistance");
            this.nudDistance.Name = "nudDistance";
            // 
            // lblUnitAberration
            // 
            resources.ApplyResources(this.lblUnitAberration, "lblUnitAberration");
            this.lblUnitAberration.Name = "lblUnitAberration";
            // 
            // nudAberration
            // 
            resources.ApplyResources(this.nudAberration, "nudAberration");
            this.nudAberration.Name = "nudAberration";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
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
            // lblDistance
            // 
            resources.ApplyResources(this.lblDistance, "lblDistance");
            this.lblDistance.Name = "lblDistance";
            // 
            // lblAberration
            // 
            resources.ApplyResources(this.lblAberration, "lblAberration");
            this.lblAberration.Name = "lblAberration";
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Components = new System.ComponentModel.Component[] {
        this.btnOK};
            this.cmdOK.Enabled = true;
            this.cmdOK.Visible = true;
            // 
            // cmdCenterOfImage
            // 
            this.cmdCenterOfImage.Components = new System.ComponentModel.Component[] {
        this.btnCenter};
            this.cmdCenterOfImage.Enabled = true;
            this.cmdCenterOfImage.Visible = true;
            // 
            // cmdCenterX
            // 
            this.cmdCenterX.Components = new System.ComponentModel.Component[] {
        this.nudCenterX};
            this.cmdCenterX.DecimalPlaces = 0;
            this.cmdCenterX.Enabled = true;
            this.cmdCenterX.Increment = 10;
            this.cmdCenterX.Maximum = 1000;
            this.cmdCenterX.Minimum = 0;
            this.cmdCenterX.Value = 0;
            this.cmdCenterX.Visible = true;
            // 
            // cmdCenterY
            // 
            this.cmdCenterY.Components = new System.ComponentModel.Component[] {
        this.nudCenterY};
            this.cmdCenterY.DecimalPlaces = 0;
            this.cmdCenterY.Enabled = true;
            this.cmdCenterY.Increment = 10;
            this.cmdCenterY.Maximum = 1000;
            this.cmdCenterY.Minimum = 0;
            this.cmdCenterY.Value = 0;
            this.cmdCenterY.Visible = true;
            // 
            // cmdDistance
            // 
            this.cmdDistance.Components = new System.ComponentModel.Component[] {
        this.nudDistance};
            this.cmdDistance.DecimalPlaces = 0;
            this.cmdDistance.Enabled = true;
            this.cmdDistance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cmdDistance.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.cmdDistance.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.cmdDistance.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.cmdDistance.Visible = true;
            // 
            // cmdAberration
            // 
            this.cmdAberration.Components = new System.ComponentModel.Component[] {
        this.nudAberration};
            this.cmdAberration.DecimalPlaces = 0;
            this.cmdAberration.Enabled = true;
            this.cmdAberration.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cmdAberration.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.cmdAberration.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.cmdAberration.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.cmdAberration.Visible = true;
            // 
            // cmdPreview
            // 
            this.cmdPreview.Components = new System.ComponentModel.Component[] {
        this.btnPreview};
            this.cmdPreview.Enabled = true;
            this.cmdPreview.Visible = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Components = new System.ComponentModel.Component[] {
        this.btnCancel};
            this.cmdCancel.Enabled = true;
            this.cmdCancel.Visible = true;
            // 
            // HeightDistortionCorrectionForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblAberration);
            this.Controls.Add(this.lblDistance);
            this.Controls.Add(this.lblCenterY);
            this.Controls.Add(this.btnCenter);
            this.Controls.Add(this.nudCenterX);
            this.Controls.Add(this.nudCenterY);
            this.Controls.Add(this.lblUnitCenterY);
            this.Controls.Add(this.lblCenterX);
            this.Controls.Add(this.nudAberration);
            this.Controls.Add(this.lblUnitAberration);
            this.Controls.Add(this.lblUnitCenterX);
            this.Controls.Add(this.nudDistance);
            this.Controls.Add(this.lblUnitDistance);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HeightDistortionCorrectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAberration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// CommandComponent for nudCenterX
        /// </summary>
        private CalibrationValueControlSet<FunctionalValuedCommandComponent> centerX;
        /// <summary>
        /// CommandComponent for nudCenterY
        /// </summary>
        private CalibrationValueControlSet<FunctionalValuedCommandComponent> centerY;
        /// <summary>
        /// CommandComponent for nudDistance
        /// </summary>
        private CalibrationValueControlSet<DecimalValuedCommandComponent> distance;
        /// <summary>
        /// CommandComponent for nudAberration
        /// </summary>
        private CalibrationValueControlSet<DecimalValuedCommandComponent> aberration;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Label Center Y
        /// </summary>
        private System.Windows.Forms.Label lblCenterY;

        /// <summary>
        /// Label Center X
        /// </summary>
        private System.Windows.Forms.Label lblCenterX;

        /// <summary>
        /// NumericUpDown Center Y
        /// </summary>
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudCenterY;

        /// <summary>
        /// Label Unit of Center Y
        /// </summary>
        private System.Windows.Forms.Label lblUnitCenterY;

        /// <summary>
        /// NumericUpDown Center X
        /// </summary>
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudCenterX;

        /// <summary>
        /// Label4
        /// </summary>
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// Label Unit of Center X
        /// </summary>
        private System.Windows.Forms.Label lblUnitCenterX;

        /// <summary>
        /// Label3
        /// </summary>
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Button Center of image
        /// </summary>
        private System.Windows.Forms.Button btnCenter;

        /// <summary>
        /// Label1
        /// </summary>
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Label Unit of Distance
        /// </summary>
        private System.Windows.Forms.Label lblUnitDistance;

        /// <summary>
        /// NumericUpDown Distance
        /// </summary>
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudDistance;

        /// <summary>
        /// Label Unit of Aberration
        /// </summary>
        private System.Windows.Forms.Label lblUnitAberration;

        /// <summary>
        /// NumericUpDown Aberration
        /// </summary>
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudAberration;

        /// <summary>
        /// Label8
        /// </summary>
        private System.Windows.Forms.Label label8;

        /// <summary>
        /// Cancel ボタン
        /// </summary>
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// OK ボタン
        /// </summary>
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// CommandComponent for btnOK
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdOK;

        /// <summary>
        /// CommandComponent for btnCenter
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdCenterOfImage;

        /// <summary>
        /// CommandComponent for nudCenterX
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent cmdCenterX;

        /// <summary>
        /// CommandComponent for nudCenterY
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent cmdCenterY;

        /// <summary>
        /// CommandComponent for nudDistance
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent cmdDistance;

        /// <summary>
        /// CommandComponent for nudAberration
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent cmdAberration;

        /// <summary>
        /// Label Distance
        /// </summary>
        private System.Windows.Forms.Label lblDistance;

        /// <summary>
        /// Label Aberration
        /// </summary>
        private System.Windows.Forms.Label lblAberration;

        /// <summary>
        /// Button Preview
        /// </summary>
        private System.Windows.Forms.Button btnPreview;

        /// <summary>
        /// CommandComponent for btnPreview
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdPreview;

        /// <summary>
        /// CommandComponent for btnCancel
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdCancel;
    }
}
