/*
 * Builds the serration option page. InitializeComponent creates the controls. The constructor
 * records the profile type, binds each control to a command in a new ExtendSerrationCommandSet,
 * which Commands exposes, and applies scaling. The two radio buttons' CheckedChanged handlers
 * enable only the controls of the chosen method.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
namespace MiraTo.M3DUI.Profile.Extend.Serration
{
    /// <summary>
    /// セレーション設定タブのコントロールを管理するクラスです。
    /// </summary>
    public class ExtendSerrationToolTabPageControl : ExtendProfileToolTabPageControl
    {
        private CustomRadioButton radR;
        private CustomRadioButton radDepth;
        private Button btnMeasureDepth;
        private Label label1;
        private GroupBox groupBox1;
        private Panel pnlRadius;
        private Label label2;
        private Button btnResetRadiusPos;
        private CustomNumericUpDown nudR;
        private IExtendProfileCommandSet commandSet;

        /// <summary>
        /// セレーション設定タブページコントロールのインスタンスを初期化します。
        /// </summary>
        /// <param name="type">拡張プロファイルの種別</param>
        public ExtendSerrationToolTabPageControl(IExtendProfileType type) 
        {
            InitializeComponent();

            this.SetExtendProfileType(type);

            // command initialize
            ExtendSerrationCommandSet command = new ExtendSerrationCommandSet();
            // Each Add binds a control to its command.
            command.MeasureDepthCommand.Add(btnMeasureDepth);
            // Paired by position: radDepth maps to Depth and radR to R, so both arrays must keep
            // the same length and order.
            command.MethodCommand.AddControl(new RadioButton[] { radDepth, radR }, new ExtendSerrationMeasurementMethod[] { ExtendSerrationMeasurementMethod.Depth, ExtendSerrationMeasurementMethod.R });
            command.RValueCommand.Add(nudR);
            command.ResetRPositionCommand.Add(btnResetRadiusPos);

            this.commandSet = command;
            this.ToolTipText = SerrationResource.ToolTipSerration;

             // Called after every control is created and bound.
             M3DUIScale.AutoControlScale(this);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendSerrationToolTabPageControl));
            this.btnMeasureDepth = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.nudR = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.radDepth = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.radR = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlRadius = new System.Windows.Forms.Panel();
            this.btnResetRadiusPos = new System.Windows.Forms.Button();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudR)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.pnlRadius.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.pnlRadius);
            this.panel.Controls.Add(this.btnMeasureDepth);
            this.panel.Controls.Add(this.groupBox1);
            // 
            // btnMeasureDepth
            // 
            resources.ApplyResources(this.btnMeasureDepth, "btnMeasureDepth");
            this.btnMeasureDepth.Name = "btnMeasureDepth";
            this.btnMeasureDepth.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // nudR
            // 
            this.nudR.DecimalPlaces = 3;
            this.nudR.Increment = new decimal(new int[] {
            5,
            0,
            0,
            196608});
            resources.ApplyResources(this.nudR, "nudR");
            this.nudR.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudR.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudR.Name = "nudR";
            this.nudR.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            // 
            // radDepth
            // 
            resources.ApplyResources(this.radDepth, "radDepth");
            this.radDepth.Name = "radDepth";
            this.radDepth.TabStop = true;
            this.radDepth.UseVisualStyleBackColor = true;
            this.radDepth.CheckedChanged += new System.EventHandler(this.radDepth_CheckedChanged);
            // 
            // radR
            // 
            resources.ApplyResources(this.radR, "radR");
            this.radR.Name = "radR";
            this.radR.TabStop = true;
            this.radR.UseVisualStyleBackColor = true;
            this.radR.CheckedChanged += new System.EventHandler(this.radR_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radR);
            this.groupBox1.Controls.Add(this.radDepth);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pnlRadius
            // 
            this.pnlRadius.Controls.Add(this.btnResetRadiusPos);
            this.pnlRadius.Controls.Add(this.label2);
            this.pnlRadius.Controls.Add(this.nudR);
            this.pnlRadius.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlRadius, "pnlRadius");
            this.pnlRadius.Name = "pnlRadius";
            // 
            // btnResetRadiusPos
            // 
            resources.ApplyResources(this.btnResetRadiusPos, "btnResetRadiusPos");
            this.btnResetRadiusPos.Name = "btnResetRadiusPos";
            this.btnResetRadiusPos.UseVisualStyleBackColor = true;
            // 
            // ExtendSerrationToolTabPageControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ExtendSerrationToolTabPageControl";
            this.TabImage = ((System.Drawing.Image)(resources.GetObject("$this.TabImage")));
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudR)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.pnlRadius.ResumeLayout(false);
            this.pnlRadius.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// コマンドセットを取得します。
        /// </summary>
        public IExtendProfileCommandSet Commands
        {
            get { return commandSet; }
        }

        /// <summary>
        /// The depth button is enabled only while Depth is checked, and the radius panel only while
        /// R is checked.
        /// </summary>
        private void radDepth_CheckedChanged(object sender, EventArgs e)
        {
            this.btnMeasureDepth.Enabled = this.radDepth.Checked;
        }

        private void radR_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlRadius.Enabled = this.radR.Checked; 
        }

    }
}
