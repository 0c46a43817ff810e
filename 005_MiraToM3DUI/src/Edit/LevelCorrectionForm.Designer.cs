using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.CommandComponents;
namespace MiraTo.M3DUI.Edit
{
    partial class LevelCorrectionForm
    {
        private MiraTo.M3DUI.D2View.D2ViewerCtrl ucD2Control;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel pnlD2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Label label1;
        private CustomNumericUpDown numericUpDown1;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdPreview;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdOK;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdReset;
        private MiraTo.M3DUI.CommandComponents.ValuedCommandComponent cmdPeekSize;
        private MiraTo.M3DUI.CommandComponents.CheckedCommandComponent cmdSetBaseHeight;
        private CustomCheckBox chkSetBaseHeight;
        private MiraTo.M3DUI.CommandComponents.CheckedCommandComponent cmdLevelCorrectionXyz;
        private CustomCheckBox chkLevelCorrectionXyz;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdCancel;
        private System.Windows.Forms.Panel pnlControlTop;
        private System.Windows.Forms.Panel pnlControlBottom;
        private System.Windows.Forms.Panel pnlControl;
        private CustomRadioButton radBaseArea3Point;
        private System.Windows.Forms.Label label2;
        private CustomRadioButton radBaseAreaWhole;
        private System.Windows.Forms.Panel pnlBaseArea3Points;

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(LevelCorrectionForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlD2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlControlTop = new System.Windows.Forms.Panel();
            this.pnlBaseArea3Points = new System.Windows.Forms.Panel();
            this.numericUpDown1 = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.radBaseAreaWhole = new CustomRadioButton();
            this.radBaseArea3Point = new CustomRadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.chkLevelCorrectionXyz = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.chkSetBaseHeight = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.pnlControlBottom = new System.Windows.Forms.Panel();
            this.cmdPreview = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdOK = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdReset = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdPeekSize = new MiraTo.M3DUI.CommandComponents.ValuedCommandComponent(this.components);
            this.cmdSetBaseHeight = new MiraTo.M3DUI.CommandComponents.CheckedCommandComponent(this.components);
            this.cmdLevelCorrectionXyz = new MiraTo.M3DUI.CommandComponents.CheckedCommandComponent(this.components);
            this.cmdCancel = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.pnlControl = new System.Windows.Forms.Panel();
            this.pnlControlTop.SuspendLayout();
            this.pnlBaseArea3Points.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.pnlControlBottom.SuspendLayout();
            this.pnlControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // pnlD2
            // 
            resources.ApplyResources(this.pnlD2, "pnlD2");
            this.pnlD2.Name = "pnlD2";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pnlControlTop
            // 
            this.pnlControlTop.Controls.Add(this.pnlBaseArea3Points);
            this.pnlControlTop.Controls.Add(this.radBaseAreaWhole);
            this.pnlControlTop.Controls.Add(this.btnPreview);
            this.pnlControlTop.Controls.Add(this.btnReset);
            this.pnlControlTop.Controls.Add(this.radBaseArea3Point);
            this.pnlControlTop.Controls.Add(this.label2);
            this.pnlControlTop.Controls.Add(this.chkLevelCorrectionXyz);
            this.pnlControlTop.Controls.Add(this.chkSetBaseHeight);
            resources.ApplyResources(this.pnlControlTop, "pnlControlTop");
            this.pnlControlTop.Name = "pnlControlTop";
            // 
            // pnlBaseArea3Points
            // 
            this.pnlBaseArea3Points.Controls.Add(this.label1);
            this.pnlBaseArea3Points.Controls.Add(this.numericUpDown1);
            resources.ApplyResources(this.pnlBaseArea3Points, "pnlBaseArea3Points");
            this.pnlBaseArea3Points.Name = "pnlBaseArea3Points";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
            // 
            // radBaseAreaWhole
            // 
            resources.ApplyResources(this.radBaseAreaWhole, "radBaseAreaWhole");
            this.radBaseAreaWhole.Name = "radBaseAreaWhole";
            this.radBaseAreaWhole.TabStop = true;
            this.radBaseAreaWhole.UseVisualStyleBackColor = true;
            // 
            // radBaseArea3Point
            // 
            resources.ApplyResources(this.radBaseArea3Point, "radBaseArea3Point");
            this.radBaseArea3Point.Name = "radBaseArea3Point";
            this.radBaseArea3Point.TabStop = true;
            this.radBaseArea3Point.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkLevelCorrectionXyz
            // 
            resources.ApplyResources(this.chkLevelCorrectionXyz, "chkLevelCorrectionXyz");
            this.chkLevelCorrectionXyz.Name = "chkLevelCorrectionXyz";
            this.chkLevelCorrectionXyz.UseVisualStyleBackColor = true;
            // 
            // chkSetBaseHeight
            // 
            resources.ApplyResources(this.chkSetBaseHeight, "chkSetBaseHeight");
            this.chkSetBaseHeight.Name = "chkSetBaseHeight";
            this.chkSetBaseHeight.UseVisualStyleBackColor = true;
            // 
            // pnlControlBottom
            // 
            this.pnlControlBottom.Controls.Add(this.btnOK);
            this.pnlControlBottom.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlControlBottom, "pnlControlBottom");
            this.pnlControlBottom.Name = "pnlControlBottom";
            // 
            // cmdPreview
            // 
            this.cmdPreview.Components = new System.ComponentModel.Component[] {
        this.btnPreview};
            this.cmdPreview.Enabled = true;
            this.cmdPreview.Visible = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Components = new System.ComponentModel.Component[] {
        this.btnOK};
            this.cmdOK.Enabled = true;
            this.cmdOK.Visible = true;
            // 
            // cmdReset
            // 
            this.cmdReset.Components = new System.ComponentModel.Component[] {
        this.btnReset};
            this.cmdReset.Enabled = true;
            this.cmdReset.Visible = true;
            // 
            // cmdPeekSize
            // 
            this.cmdPeekSize.Components = new System.ComponentModel.Component[] {
        this.numericUpDown1};
            this.cmdPeekSize.Enabled = true;
            this.cmdPeekSize.Maximum = 99D;
            this.cmdPeekSize.Minimum = 1D;
            this.cmdPeekSize.Value = 9D;
            this.cmdPeekSize.Visible = true;
            // 
            // cmdSetBaseHeight
            // 
            this.cmdSetBaseHeight.Checked = false;
            this.cmdSetBaseHeight.Components = new System.ComponentModel.Component[] {
        this.chkSetBaseHeight};
            this.cmdSetBaseHeight.Enabled = true;
            this.cmdSetBaseHeight.Visible = true;
            // 
            // cmdLevelCorrectionXyz
            // 
            this.cmdLevelCorrectionXyz.Checked = false;
            this.cmdLevelCorrectionXyz.Components = new System.ComponentModel.Component[] {
        this.chkLevelCorrectionXyz};
            this.cmdLevelCorrectionXyz.Enabled = true;
            this.cmdLevelCorrectionXyz.Visible = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Components = new System.ComponentModel.Component[] {
        this.btnCancel};
            this.cmdCancel.Enabled = true;
            this.cmdCancel.Visible = true;
            // 
            // pnlControl
            // 
            resources.ApplyResources(this.pnlControl, "pnlControl");
            this.pnlControl.Controls.Add(this.pnlControlTop);
            this.pnlControl.Controls.Add(this.pnlControlBottom);
            this.pnlControl.Name = "pnlControl";
            // 
            // LevelCorrectionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlControl);
            this.Controls.Add(this.pnlD2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LevelCorrectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlControlTop.ResumeLayout(false);
            this.pnlBaseArea3Points.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.pnlControlBottom.ResumeLayout(false);
            this.pnlControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
