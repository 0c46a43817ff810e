/*
 * Windows Forms panel that shows a measured circle's center X, Y, center height and radius as
 * text, alongside add, setting and visibility controls. The constructor groups the caption and
 * value labels into two arrays, which ShowResult uses to shift the value column left when new text
 * overflows the value panel. BindCommands hands the add button, setting button and check boxes to
 * command sets supplied by the caller. The load and handle-creation overrides then fit the group
 * box width and align the captions once the control exists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.PointHeightEx.Circle
{
    /// <summary>
    /// 円のコントロール
    /// </summary>
    public class CircleControl : UserControl, ICircleControl, IControlPalette
    {
        Label[] captionLabels;
        Label[] valueLabels;

        private System.ComponentModel.IContainer components = null;
        private GroupBox grpMeasurement;
        private Button btnAdd;
        private Label lblRadius;
        private Label label6;
        private Label label4;
        private Label lblCenterHeight;
        private Label label1;
        private Label label3;
        private Label lblCenterX;
        private Label lblCenterY;
        private CustomCheckBox chkLabelVisible;
        private Button btnSetting;
        private CustomCheckBox chkAllMeasFigureVisible;
        private CustomCheckBox chkAllMeasPointVisible;
        private Panel pnlValue;

        /// <summary>
        /// 円のコントロールクラス
        /// </summary>
        public CircleControl()
        {
            InitializeComponent();

            // The labels are kept as columns so ShowResult can take the largest Right or Width
            // across each column at once.
            this.captionLabels = new Label[] { label1, label3, label4, label6 };
            this.valueLabels = new Label[] { this.lblCenterX, this.lblCenterY, this.lblCenterHeight, this.lblRadius };
        }

        public void ShowResult(CircleValueText value)
        {
            this.lblCenterX.Text = value.CenterX;
            this.lblCenterY.Text = value.CenterY;
            this.lblCenterHeight.Text = value.CenterHeight;
            this.lblRadius.Text = value.Radius;

            int captionRight = captionLabels.Select(lbl => lbl.Right).Max();
            // Realigns only when some value label sticks out past the panel's right edge;
            // otherwise the resource-defined positions stay.
            if (valueLabels.Select(lbl => lbl.Right).Max() > pnlValue.Width)
            {
                int labelsWidth = valueLabels.Select(lbl => lbl.Width).Max();
                int vlaueLeft = pnlValue.Width - labelsWidth;
                // E.g. panel width 200, widest value 90, captions ending at 100: left is 110. If
                // the widest value were 120, the left of 80 is raised to 101 so values stay right
                // of the captions even if they still overflow.
                vlaueLeft = Math.Max(vlaueLeft, captionRight + 1);
                foreach (var valueLabel in valueLabels)
                    valueLabel.Left = vlaueLeft;
            }
        }
        internal void BindCommands(CircleCommandSet _commands, ResultListCommandSet _resultListCommands)
        {
            _resultListCommands.AddCommand.Add(this.btnAdd);
            _commands.AllMeasurementFigureVisibleCommand.Add(this.chkAllMeasFigureVisible);
            _commands.AllMeasurementPointVisibleCommand.Add(this.chkAllMeasPointVisible);
            _commands.LabelVisibleCommand.Add(this.chkLabelVisible);
            _commands.SettingCommand.Add(this.btnSetting);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Uses the group box's current Left as the margin, so it keeps an equal gap on both
            // sides of the client area.
            grpMeasurement.Width = this.ClientSize.Width - grpMeasurement.Left * 2;
        }
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // With a one-character label3, label3 is right-aligned to label4 and label1 takes
            // label3's left; otherwise label1 is right-aligned to label3.
            if (label3.Text.Length == 1) // 3文字にする
            {
                label3.Left = label4.Right - label3.Width;
                label1.Left = label3.Left;
            }
            else // 4文字
            {
                label1.Left = label3.Right - label1.Width;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CircleControl));
            this.grpMeasurement = new GroupBox();
            this.pnlValue = new Panel();
            this.btnAdd = new Button();
            this.lblRadius = new Label();
            this.label6 = new Label();
            this.label4 = new Label();
            this.lblCenterHeight = new Label();
            this.label1 = new Label();
            this.label3 = new Label();
            this.lblCenterX = new Label();
            this.lblCenterY = new Label();
            this.btnSetting = new Button();
            this.chkAllMeasPointVisible = new CustomCheckBox();
            this.chkAllMeasFigureVisible = new CustomCheckBox();
            this.chkLabelVisible = new CustomCheckBox();
            this.grpMeasurement.SuspendLayout();
            this.pnlValue.SuspendLayout();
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
            this.pnlValue.Controls.Add(this.lblRadius);
            this.pnlValue.Controls.Add(this.label6);
            this.pnlValue.Controls.Add(this.label4);
            this.pnlValue.Controls.Add(this.lblCenterHeight);
            this.pnlValue.Controls.Add(this.label1);
            this.pnlValue.Controls.Add(this.label3);
            this.pnlValue.Controls.Add(this.lblCenterX);
            this.pnlValue.Controls.Add(this.lblCenterY);
            resources.ApplyResources(this.pnlValue, "pnlValue");
            this.pnlValue.Name = "pnlValue";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // lblRadius
            // 
            resources.ApplyResources(this.lblRadius, "lblRadius");
            this.lblRadius.Name = "lblRadius";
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
            // lblCenterHeight
            // 
            resources.ApplyResources(this.lblCenterHeight, "lblCenterHeight");
            this.lblCenterHeight.Name = "lblCenterHeight";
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
            // lblCenterX
            // 
            resources.ApplyResources(this.lblCenterX, "lblCenterX");
            this.lblCenterX.Name = "lblCenterX";
            // 
            // lblCenterY
            // 
            resources.ApplyResources(this.lblCenterY, "lblCenterY");
            this.lblCenterY.Name = "lblCenterY";
            // 
            // btnSetting
            // 
            resources.ApplyResources(this.btnSetting, "btnSetting");
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.UseVisualStyleBackColor = true;
            // 
            // chkAllMeasPointVisible
            // 
            resources.ApplyResources(this.chkAllMeasPointVisible, "chkAllMeasPointVisible");
            this.chkAllMeasPointVisible.Name = "chkAllMeasPointVisible";
            // 
            // chkAllMeasFigureVisible
            // 
            resources.ApplyResources(this.chkAllMeasFigureVisible, "chkAllMeasFigureVisible");
            this.chkAllMeasFigureVisible.Name = "chkAllMeasFigureVisible";
            // 
            // chkLabelVisible
            // 
            resources.ApplyResources(this.chkLabelVisible, "chkLabelVisible");
            this.chkLabelVisible.Name = "chkLabelVisible";
            // 
            // CircleControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.chkAllMeasPointVisible);
            this.Controls.Add(this.chkAllMeasFigureVisible);
            this.Controls.Add(this.chkLabelVisible);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.grpMeasurement);
            this.Name = "CircleControl";
            resources.ApplyResources(this, "$this");
            this.grpMeasurement.ResumeLayout(false);
            this.pnlValue.ResumeLayout(false);
            this.pnlValue.PerformLayout();
            this.ResumeLayout(false);
        }

        #region IControlPalette メンバ
        /// <summary>
        /// Explicit interface members that forward to the control's own Enabled and Visible
        /// properties.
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
