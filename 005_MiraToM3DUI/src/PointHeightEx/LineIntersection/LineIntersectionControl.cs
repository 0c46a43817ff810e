/*
 * Windows Forms panel for the intersection point of two lines, showing its X, Y and height as text
 * next to add, setting and visibility controls. Caption labels and value labels are paired in
 * arrays at construction. ShowResult writes the three strings and then, if any value runs past the
 * value panel, moves all values to a shared left edge. BindCommands registers the buttons and
 * check boxes with the caller's command sets, and the OnLoad and OnHandleCreated overrides size
 * the group box and align the captions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.PointHeightEx.LineIntersection
{
    /// <summary>
    /// 直線の交点のコントロール
    /// </summary>
    public class LineIntersectionControl : UserControl, ILineIntersectionControl, IControlPalette
    {
        Label[] captionLabels;
        Label[] valueLabels;

        private System.ComponentModel.IContainer components = null;
        private GroupBox grpMeasurement;
        private Button btnAdd;
        private Label label4;
        private Label lblHeight;
        private Label label1;
        private Label label3;
        private Label lblX;
        private Label lblY;
        private CustomCheckBox chkLabelVisible;
        private Button btnSetting;
        private CustomCheckBox chkAllMeasFigureVisible;
        private CustomCheckBox chkAllMeasPointVisible;
        private Panel pnlValue;

        /// <summary>
        /// 直線の交点コントロールクラス
        /// </summary>
        public LineIntersectionControl()
        {
            InitializeComponent();

            // The arrays let ShowResult measure each column as a whole by its maximum Right and
            // Width.
            this.captionLabels = new Label[] { label1, label3, label4 };
            this.valueLabels = new Label[] { this.lblX, this.lblY, this.lblHeight };
        }

        public void ShowResult(LineIntersectionValueText value)
        {
            this.lblX.Text = value.X;
            this.lblY.Text = value.Y;
            this.lblHeight.Text = value.Height;

            int captionRight = captionLabels.Select(lbl => lbl.Right).Max();
            // Layout is left untouched unless a value label's right edge exceeds the panel width.
            if (valueLabels.Select(lbl => lbl.Right).Max() > pnlValue.Width)
            {
                int labelsWidth = valueLabels.Select(lbl => lbl.Width).Max();
                int vlaueLeft = pnlValue.Width - labelsWidth;
                // The value column ends flush with the panel's right edge but never starts before
                // one pixel past the rightmost caption. E.g. panel 150, widest value 60, captions
                // ending at 70 gives a left of 90.
                vlaueLeft = Math.Max(vlaueLeft, captionRight + 1);
                foreach (var valueLabel in valueLabels)
                    valueLabel.Left = vlaueLeft;
            }
        }

        internal void BindCommands(LineIntersectionCommandSet _commands, ResultListCommandSet _resultListCommands)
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

            // Subtracting Left twice mirrors the left margin on the right side.
            grpMeasurement.Width = this.ClientSize.Width - grpMeasurement.Left * 2;
        }
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // One character in label3 right-aligns it to label4 and gives label1 the same left;
            // any other length right-aligns label1 to label3.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineIntersectionControl));
            this.grpMeasurement = new GroupBox();
            this.pnlValue = new Panel();
            this.btnAdd = new Button();
            this.label4 = new Label();
            this.lblHeight = new Label();
            this.label1 = new Label();
            this.label3 = new Label();
            this.lblX = new Label();
            this.lblY = new Label();
            this.chkLabelVisible = new CustomCheckBox();
            this.btnSetting = new Button();
            this.chkAllMeasFigureVisible = new CustomCheckBox();
            this.chkAllMeasPointVisible = new CustomCheckBox();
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
            this.pnlValue.Controls.Add(this.label4);
            this.pnlValue.Controls.Add(this.lblHeight);
            this.pnlValue.Controls.Add(this.label1);
            this.pnlValue.Controls.Add(this.label3);
            this.pnlValue.Controls.Add(this.lblX);
            this.pnlValue.Controls.Add(this.lblY);
            resources.ApplyResources(this.pnlValue, "pnlValue");
            this.pnlValue.Name = "pnlValue";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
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
            // lblX
            // 
            resources.ApplyResources(this.lblX, "lblX");
            this.lblX.Name = "lblX";
            // 
            // lblY
            // 
            resources.ApplyResources(this.lblY, "lblY");
            this.lblY.Name = "lblY";
            // 
            // chkLabelVisible
            // 
            resources.ApplyResources(this.chkLabelVisible, "chkLabelVisible");
            this.chkLabelVisible.Name = "chkLabelVisible";
            // 
            // btnSetting
            // 
            resources.ApplyResources(this.btnSetting, "btnSetting");
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.UseVisualStyleBackColor = true;
            // 
            // chkAllMeasFigureVisible
            // 
            resources.ApplyResources(this.chkAllMeasFigureVisible, "chkAllMeasFigureVisible");
            this.chkAllMeasFigureVisible.Name = "chkAllMeasFigureVisible";
            // 
            // chkAllMeasPointVisible
            // 
            resources.ApplyResources(this.chkAllMeasPointVisible, "chkAllMeasPointVisible");
            this.chkAllMeasPointVisible.Name = "chkAllMeasPointVisible";
            // 
            // LineIntersectionControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.chkAllMeasPointVisible);
            this.Controls.Add(this.chkAllMeasFigureVisible);
            this.Controls.Add(this.chkLabelVisible);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.grpMeasurement);
            this.Name = "LineIntersectionControl";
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
