/*
 * Shows geometry measurement results and display options, and passes user input on to command
 * objects. The constructor builds the child controls and then collects the caption and value
 * labels into two arrays that ShowResult uses to lay out the value column. SetMode shows or hides
 * the convex/concave, object and cutter options for the current document mode, and SetColorLabel
 * colours the legend swatches. BindCommands hands each input control to a command in the supplied
 * sets, so user actions are handled outside this control. The sizes from the resources are
 * corrected once the window handle exists and again when the control loads.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Resources;
using System.Drawing;

namespace MiraTo.M3DUI.Geometry
{
    public class GeometryControl : UserControl, IGeometryControl, IControlPalette
    {
        /// <summary>
        /// ShowResult reads the right edges and widths of both arrays. It takes the rightmost
        /// caption edge and the widest value label, so the order of labels in each array does not
        /// matter.
        /// </summary>
        private Label[] captionLabels;
        private Label[] valueLabels;

        private System.ComponentModel.IContainer components;
        private GroupBox groupBox3;
        private Label lblObject;
        private CustomCheckBox chkObject;
        private CustomCheckBox chkSelected;
        private Label lblSelected;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private CustomNumericUpDownEx nudCutingPosition;
        private CustomVerticalTrackBar trkCutingPosition;
        private CustomImageRadioButton radConcave;
        private CustomImageRadioButton radConvex;
        private Label lblCoordinateX;
        private Label label3;
        private Label lblVolume;
        private Label lblArea;
        private Label label6;
        private Label label4;
        private Label lblUnit;
        private Button btnSetting;
        private CustomCheckBox chkD3Cutter;
        private Label lblD3Cutter;
        private CustomToolTip toolTip1;
        private Button btnAdd;
        private Label lblCoordinateY;
        private Label label1;
        private Panel pnlCutter;
        private Panel pnlSelected;
        private Panel pnlObject;
        private Button btnMoveTo0;
        private Label lblSurfaceArea;
        private Label label2;
        private CustomCheckBox chkLabelVisible;
        private Panel pnlValue;
        private ControlAlignment controlAlignment1;
        private Button btnTransfer;

        /// <summary>
        /// Constructor
        /// </summary>
        public GeometryControl()
        {
            InitializeComponent();

            // Set ToolTip
            toolTip1.SetToolTip(radConvex, GeometryToolTip.radConvex_Caption);
            toolTip1.SetToolTip(radConcave, GeometryToolTip.radConcave_Caption);

            // Built after InitializeComponent because the label fields are null until that call
            // creates them.
            this.captionLabels = new Label[] { this.label1, this.label2, this.label3, this.label4, this.label6 };
            this.valueLabels = new Label[] { this.lblCoordinateX, this.lblCoordinateY, this.lblArea, this.lblVolume, this.lblSurfaceArea };
        }

        #region Interface
        /// <summary>
        /// Set mode
        /// </summary>
        /// <param name="_mode"></param>
        public void SetMode(D3DocumentFormMode _mode)
        {
            // Set visible this control
            this.radConvex.Visible = _mode.IsShowD2();
            this.radConcave.Visible = _mode.IsShowD2();
            this.pnlObject.Visible = _mode.IsShowD2();
            // The selected-area option is visible in every mode, unlike the object and cutter
            // options.
            this.pnlSelected.Visible = true;
            this.pnlCutter.Visible = _mode.IsShowD3();
            this.Refresh();
        }

        /// <summary>
        /// Show result values and adjust left position of Value controls
        /// </summary>
        public void ShowResult(GeometryValueText value)
        {
            this.lblCoordinateX.Text = value.CoordinateX;
            this.lblCoordinateY.Text = value.CoordinateY;
            this.lblArea.Text = value.Area;
            this.lblVolume.Text = value.Volume;
            this.lblSurfaceArea.Text = value.SurfaceArea;

            // If value labels is overflowed, adjust Value controls

            // Max right Position of Caption labels
            var maxCaptionRight = this.captionLabels.Select(lbl => lbl.Right).Max();

            // if value labels is not overflowd do nothing
            if (this.valueLabels.Select(lbl => lbl.Right).Max() <= this.pnlValue.Width)
            {
                return;
            }

            // Single Width of Value labels
            var singleWidth = this.valueLabels.Select(lbl => lbl.Width).Max();

            // Width of Value labels 
            var sumWidth = singleWidth;

            // Left of Value labels
            var left = this.pnlValue.Width - sumWidth;

            // Adjust
            left = Math.Max(left, maxCaptionRight + 1);

            // Write
            foreach (var lbl in this.valueLabels)
            {
                lbl.Left = left;
            }
        }

        /// <summary>
        /// <see cref="SetUnitText(string)"/>
        /// </summary>
        /// <param name="_value"></param>
        public void SetUnitText(string _value)
        {
            this.lblUnit.Text = _value;
        }

        /// <summary>
        /// Set Label color
        /// </summary>
        /// <param name="_objectAreaColor"></param>
        /// <param name="_selectedAreaColor"></param>
        public void SetColorLabel(Color _objectAreaColor, Color _selectedAreaColor, Color _d3CutterColor)
        {
            // Object Area
            this.lblObject.BackColor = _objectAreaColor;
            // Selected Area
            this.lblSelected.BackColor = _selectedAreaColor;
            // Cutter
            this.lblD3Cutter.BackColor = _d3CutterColor;
        }
        #endregion

        #region Inner method
        /// <summary>
        /// The two radio buttons are paired with shape indices by array position: radConvex with
        /// Convex and radConcave with Concave. btnAdd is registered with the result list set, not
        /// the geometry set.
        /// </summary>
        internal void BindCommands(GeometryCommandSet _commands, ResultListCommandSet _resultListCommands)
        {
            // Cuting position trackbar
            _commands.CuttingSpinCommand.Add(nudCutingPosition);
            _commands.CuttingTrackCommand.Add(trkCutingPosition);
            // Display Area
            _commands.DisplayObjectAreaCommand.Add(chkObject);
            _commands.DisplaySelectedAreaCommand.Add(chkSelected);
            _commands.DisplayD3CutterCommand.Add(chkD3Cutter);
            // Measurement method
            _commands.MeasureTypeCommand.AddControl(
                new RadioButton[] { radConvex, radConcave },
                new GeometryShapeIndex[] { GeometryShapeIndex.Convex, GeometryShapeIndex.Concave });
            // Setting
            _commands.SettingCommand.Add(this.btnSetting);
            // Move to (0,0)
            _commands.MoveTo0Command.Add(this.btnMoveTo0);
            // Transfer
            _commands.TransferCommand.Add(this.btnTransfer);

            // Add button
            _resultListCommands.AddCommand.Add(this.btnAdd);
            // Label visible
            _commands.LabelVisibleCommand.Add(this.chkLabelVisible);
        }
        #endregion

        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call comes first so the handle exists. Then label1 gets the same right edge
            // as label3, whatever their widths are in the resources.
            base.OnHandleCreated(e);
            label1.Left = label3.Right - label1.Width;
        }

        private void GeometryControl_Load(object sender, EventArgs e)
        {
            // Each group box gets the client width less its left offset on both sides. Example:
            // client width 300 and Left 6 give a width of 288. btnSetting is placed with
            // groupBox1's left offset as its right margin.
            groupBox1.Width = ClientSize.Width - groupBox1.Left * 2;
            groupBox2.Width = ClientSize.Width - groupBox2.Left * 2;
            groupBox3.Width = ClientSize.Width - groupBox3.Left * 2;
            btnSetting.Left = this.ClientSize.Width - btnSetting.Width - groupBox1.Left;
        }

        /// <summary>
        /// Disposes the components container, which holds toolTip1, before the base class disposes
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are added and resumed at the end, so resources
        /// apply sizes and localized text without repeated relayouts. The trackbar spans 0 to 65535
        /// with a tick every 8192, which gives eight intervals. radConvex starts checked.
        /// controlAlignment1 is given btnSetting as its component, btnTransfer as its reference and
        /// Right as its alignment.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryControl));
            this.groupBox3 = new GroupBox();
            this.pnlCutter = new Panel();
            this.lblD3Cutter = new Label();
            this.chkD3Cutter = new CustomCheckBox();
            this.pnlSelected = new Panel();
            this.chkSelected = new CustomCheckBox();
            this.lblSelected = new Label();
            this.pnlObject = new Panel();
            this.lblObject = new Label();
            this.chkObject = new CustomCheckBox();
            this.groupBox2 = new GroupBox();
            this.pnlValue = new Panel();
            this.btnAdd = new Button();
            this.lblSurfaceArea = new Label();
            this.lblVolume = new Label();
            this.label2 = new Label();
            this.label6 = new Label();
            this.label4 = new Label();
            this.lblArea = new Label();
            this.label1 = new Label();
            this.label3 = new Label();
            this.lblCoordinateX = new Label();
            this.lblCoordinateY = new Label();
            this.groupBox1 = new GroupBox();
            this.btnMoveTo0 = new Button();
            this.radConcave = new CustomImageRadioButton();
            this.radConvex = new CustomImageRadioButton();
            this.lblUnit = new Label();
            this.nudCutingPosition = new CustomNumericUpDownEx();
            this.trkCutingPosition = new CustomVerticalTrackBar();
            this.btnSetting = new Button();
            this.chkLabelVisible = new CustomCheckBox();
            this.toolTip1 = new CustomToolTip(this.components);
            this.controlAlignment1 = new ControlAlignment();
            this.btnTransfer = new Button();
            this.groupBox3.SuspendLayout();
            this.pnlCutter.SuspendLayout();
            this.pnlSelected.SuspendLayout();
            this.pnlObject.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlValue.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCutingPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCutingPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.pnlCutter);
            this.groupBox3.Controls.Add(this.pnlSelected);
            this.groupBox3.Controls.Add(this.pnlObject);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // pnlCutter
            // 
            this.pnlCutter.Controls.Add(this.lblD3Cutter);
            this.pnlCutter.Controls.Add(this.chkD3Cutter);
            resources.ApplyResources(this.pnlCutter, "pnlCutter");
            this.pnlCutter.Name = "pnlCutter";
            // 
            // lblD3Cutter
            // 
            this.lblD3Cutter.BackColor = Color.Yellow;
            this.lblD3Cutter.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblD3Cutter, "lblD3Cutter");
            this.lblD3Cutter.Name = "lblD3Cutter";
            // 
            // chkD3Cutter
            // 
            resources.ApplyResources(this.chkD3Cutter, "chkD3Cutter");
            this.chkD3Cutter.Name = "chkD3Cutter";
            // 
            // pnlSelected
            // 
            this.pnlSelected.Controls.Add(this.chkSelected);
            this.pnlSelected.Controls.Add(this.lblSelected);
            resources.ApplyResources(this.pnlSelected, "pnlSelected");
            this.pnlSelected.Name = "pnlSelected";
            // 
            // chkSelected
            // 
            resources.ApplyResources(this.chkSelected, "chkSelected");
            this.chkSelected.Name = "chkSelected";
            // 
            // lblSelected
            // 
            this.lblSelected.BackColor = Color.Blue;
            this.lblSelected.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // pnlObject
            // 
            this.pnlObject.Controls.Add(this.lblObject);
            this.pnlObject.Controls.Add(this.chkObject);
            resources.ApplyResources(this.pnlObject, "pnlObject");
            this.pnlObject.Name = "pnlObject";
            // 
            // lblObject
            // 
            this.lblObject.BackColor = Color.Red;
            this.lblObject.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblObject, "lblObject");
            this.lblObject.Name = "lblObject";
            // 
            // chkObject
            // 
            resources.ApplyResources(this.chkObject, "chkObject");
            this.chkObject.Name = "chkObject";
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
            this.pnlValue.Controls.Add(this.btnAdd);
            this.pnlValue.Controls.Add(this.lblSurfaceArea);
            this.pnlValue.Controls.Add(this.lblVolume);
            this.pnlValue.Controls.Add(this.label2);
            this.pnlValue.Controls.Add(this.label6);
            this.pnlValue.Controls.Add(this.label4);
            this.pnlValue.Controls.Add(this.lblArea);
            this.pnlValue.Controls.Add(this.label1);
            this.pnlValue.Controls.Add(this.label3);
            this.pnlValue.Controls.Add(this.lblCoordinateX);
            this.pnlValue.Controls.Add(this.lblCoordinateY);
            resources.ApplyResources(this.pnlValue, "pnlValue");
            this.pnlValue.Name = "pnlValue";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // lblSurfaceArea
            // 
            resources.ApplyResources(this.lblSurfaceArea, "lblSurfaceArea");
            this.lblSurfaceArea.Name = "lblSurfaceArea";
            // 
            // lblVolume
            // 
            resources.ApplyResources(this.lblVolume, "lblVolume");
            this.lblVolume.Name = "lblVolume";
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
            // lblArea
            // 
            resources.ApplyResources(this.lblArea, "lblArea");
            this.lblArea.Name = "lblArea";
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
            // lblCoordinateX
            // 
            resources.ApplyResources(this.lblCoordinateX, "lblCoordinateX");
            this.lblCoordinateX.Name = "lblCoordinateX";
            // 
            // lblCoordinateY
            // 
            resources.ApplyResources(this.lblCoordinateY, "lblCoordinateY");
            this.lblCoordinateY.Name = "lblCoordinateY";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnMoveTo0);
            this.groupBox1.Controls.Add(this.radConcave);
            this.groupBox1.Controls.Add(this.radConvex);
            this.groupBox1.Controls.Add(this.lblUnit);
            this.groupBox1.Controls.Add(this.nudCutingPosition);
            this.groupBox1.Controls.Add(this.trkCutingPosition);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnMoveTo0
            // 
            resources.ApplyResources(this.btnMoveTo0, "btnMoveTo0");
            this.btnMoveTo0.Name = "btnMoveTo0";
            this.btnMoveTo0.UseVisualStyleBackColor = true;
            // 
            // radConcave
            // 
            resources.ApplyResources(this.radConcave, "radConcave");
            this.radConcave.Name = "radConcave";
            // 
            // radConvex
            // 
            resources.ApplyResources(this.radConvex, "radConvex");
            this.radConvex.Checked = true;
            this.radConvex.ForeColor = SystemColors.ControlLight;
            this.radConvex.Name = "radConvex";
            this.radConvex.TabStop = true;
            // 
            // lblUnit
            // 
            resources.ApplyResources(this.lblUnit, "lblUnit");
            this.lblUnit.Name = "lblUnit";
            // 
            // nudCutingPosition
            // 
            resources.ApplyResources(this.nudCutingPosition, "nudCutingPosition");
            this.nudCutingPosition.Name = "nudCutingPosition";
            // 
            // trkCutingPosition
            // 
            resources.ApplyResources(this.trkCutingPosition, "trkCutingPosition");
            this.trkCutingPosition.Maximum = 65535;
            this.trkCutingPosition.Name = "trkCutingPosition";
            this.trkCutingPosition.TickFrequency = 8192;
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
            // toolTip1
            // 
            this.toolTip1.OwnerDraw = true;
            // 
            // controlAlignment1
            // 
            this.controlAlignment1.Align = ControlAlign.Right;
            this.controlAlignment1.Components = new System.ComponentModel.Component[] { this.btnSetting };
            this.controlAlignment1.Reference = this.btnTransfer;
            // 
            // btnTransfer
            // 
            resources.ApplyResources(this.btnTransfer, "btnTransfer");
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.UseVisualStyleBackColor = true;
            // 
            // GeometryControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.chkLabelVisible);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.btnTransfer);
            this.Name = "GeometryControl";
            resources.ApplyResources(this, "$this");
            this.Load += new EventHandler(this.GeometryControl_Load);
            this.groupBox3.ResumeLayout(false);
            this.pnlCutter.ResumeLayout(false);
            this.pnlCutter.PerformLayout();
            this.pnlSelected.ResumeLayout(false);
            this.pnlObject.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.pnlValue.ResumeLayout(false);
            this.pnlValue.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCutingPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkCutingPosition)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Explicit interface members that forward to the control's own Enabled and Visible
        /// properties.
        /// </summary>
        bool IControlPalette.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IControlPalette.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
    }
}
