/*
 * Windows Forms user control that shows a height and an X/Y location as text. It offers a check
 * box and two buttons, which BindCommands hands to a PointHeightCommandSet. ShowResult rewrites
 * only the labels whose text changed, then shifts the value column left when a value label runs
 * past the panel. When the handle is created, the caption labels are re-aligned. The
 * IControlPalette members forward Enabled and Visible to the control's own properties.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MiraTo.M3DUI.PointHeight
{
    public class PointHeightControl : UserControl, IPointHeightControl, IControlPalette
    {
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private CheckBox chkSetBaseHeight;
        private Label lblHeight;
        private Label label1;
        private Button btnSetting;
        private Button btnResetBaseHeight;
        private Label lblLocationY;
        private Label lblLocationX;
        private Label label4;
        private Label label2;
        private Panel pnlValue;
        private System.ComponentModel.Container components = null;

        public PointHeightControl()
        {
            InitializeComponent();

            // These arrays must be built after InitializeComponent has created the labels, because
            // ShowResult reads their Right and Width to lay out the value column.
            captionLabels = new Label[]
                {
                    label1, label2, label4,
                };
            valueLabels = new Label[]
                {
                    lblHeight, lblLocationX, lblLocationY,
                };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointHeightControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnResetBaseHeight = new System.Windows.Forms.Button();
            this.chkSetBaseHeight = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pnlValue = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblLocationY = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblLocationX = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.btnSetting = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlValue.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnResetBaseHeight);
            this.groupBox1.Controls.Add(this.chkSetBaseHeight);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnResetBaseHeight
            // 
            resources.ApplyResources(this.btnResetBaseHeight, "btnResetBaseHeight");
            this.btnResetBaseHeight.Name = "btnResetBaseHeight";
            this.btnResetBaseHeight.UseVisualStyleBackColor = true;
            // 
            // chkSetBaseHeight
            // 
            resources.ApplyResources(this.chkSetBaseHeight, "chkSetBaseHeight");
            this.chkSetBaseHeight.Name = "chkSetBaseHeight";
            this.chkSetBaseHeight.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.pnlValue);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // pnlValue
            // 
            resources.ApplyResources(this.pnlValue, "pnlValue");
            this.pnlValue.Controls.Add(this.label1);
            this.pnlValue.Controls.Add(this.lblLocationY);
            this.pnlValue.Controls.Add(this.label2);
            this.pnlValue.Controls.Add(this.lblLocationX);
            this.pnlValue.Controls.Add(this.label4);
            this.pnlValue.Controls.Add(this.lblHeight);
            this.pnlValue.Name = "pnlValue";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblLocationY
            // 
            resources.ApplyResources(this.lblLocationY, "lblLocationY");
            this.lblLocationY.Name = "lblLocationY";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblLocationX
            // 
            resources.ApplyResources(this.lblLocationX, "lblLocationX");
            this.lblLocationX.Name = "lblLocationX";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // btnSetting
            // 
            resources.ApplyResources(this.btnSetting, "btnSetting");
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.UseVisualStyleBackColor = true;
            // 
            // PointHeightControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "PointHeightControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.pnlValue.ResumeLayout(false);
            this.pnlValue.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region IPointHeightControl メンバ

        public void ShowResult(PointHeightValueText value)
        {
            if (lblHeight.Text != value.Height)
            {
                lblHeight.Text = value.Height;
                // Refresh repaints the label at once, not on a later paint message.
                lblHeight.Refresh();
            }
            if (lblLocationX.Text != value.LocationX)
            {
                lblLocationX.Text = value.LocationX;
                lblLocationX.Refresh();
            }
            if (lblLocationY.Text != value.LocationY)
            {
                lblLocationY.Text = value.LocationY;
                lblLocationY.Refresh();
            }

            int maxCaptionRight = captionLabels.Select(lbl => lbl.Right).Max();
            int maxValueRight = valueLabels.Select(lbl => lbl.Right).Max();
            // Example: panel width 120, widest value 50, caption right edge 60 gives left 70. With
            // a widest value of 80, 120-80=40 is raised to 61, so values never overlap captions
            // but can still overrun the panel. Labels are only moved left here, never back.
            if (maxValueRight > pnlValue.Width)
            {
                int maxValueWidth = valueLabels.Select(lbl => lbl.Width).Max();
                int _valueLeft = pnlValue.Width - maxValueWidth;
                _valueLeft = Math.Max(_valueLeft, maxCaptionRight + 1);
                foreach (Label lbl in valueLabels)
                {
                    lbl.Left = _valueLeft;
                }
            }
        }

        internal void BindCommands(PointHeightCommandSet _commands)
        {
            // Each control is passed to its command component's Add, tying the check box and
            // buttons to the shared commands.
            _commands.SetBaseHeightCommand.Add(this.chkSetBaseHeight);
            _commands.ResetBaseHeightCommand.Add(this.btnResetBaseHeight);
            _commands.SettingCommand.Add(btnSetting);
        }

        #endregion

        private Label[] captionLabels;
        private Label[] valueLabels;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // After the resources set label2's text, a one-character label2 is right-aligned to
            // label1's right edge and label4 takes its left edge. Otherwise label4 is
            // right-aligned to label2.
            if (label2.Text.Length == 1)
            {
                label2.Left = label1.Right - label2.Width;
                label4.Left = label2.Left;
            }
            else
            {
                label4.Left = label2.Right - label4.Width;
            }
        }

        #region IControlPalette メンバ

        /// <summary>
        /// Explicit implementation, so these are reached only through an IControlPalette reference.
        /// </summary>
        bool IControlPalette.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool IControlPalette.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        #endregion
    }
}
