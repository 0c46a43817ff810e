/*
 * Hosts a fixed-size dialog for adjusting the base height, pairing a 2D viewer it creates with a
 * 3D viewer the caller supplies. The caller passes the 3D viewer to the constructor and then uses
 * three methods: SetData gives both views the same data, InitializeCaption fills the scale and
 * object labels, and SetHeightCaption updates the current height text. The trackbar, spin box and
 * reset button have no handlers in this class. Callers act on them through BaseHeightTrackCommand,
 * BaseHeightSpinCommand and ResetBaseHeightCommand. The OK and Cancel buttons only set the dialog
 * result.
 */
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI.Edit
{
    /// <summary>
    /// 底辺高さを調整するためのフォームクラス
    /// </summary>
    public class BaseHeightForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseHeightForm"/> class.
        /// </summary>
        /// <param name="d3ViewerControl">D3ViewerのControl</param>
        public BaseHeightForm(D3ViewerControl d3ViewerControl)
        {
            // This must run first because pnlD2, pnlD3 and the command fields are null until
            // InitializeComponent creates them, and the viewer placement below needs both panels.
            this.InitializeComponent();
            // The 2D viewer wrapper is created and owned by this form, and callers reach only its
            // inner control through D2Control.
            this.d2Control = new D2ViewerCtrl();
            this.d2Control.Dock = DockStyle.Fill;
            this.pnlD2.Controls.Add(this.d2Control);
            // The caller's 3D viewer is moved into pnlD3, which removes it from any parent it had
            // before, and from then on it is disposed together with this form.
            this.d3Control = d3ViewerControl;
            // Fill docking makes the viewer follow the panel size that the designer resources set.
            this.d3Control.Dock = DockStyle.Fill;
            this.pnlD3.Controls.Add(this.d3Control);

            // Font and scaling run after both viewers are placed, so the form's control tree is
            // complete when they are applied.
            M3DUIControlFont.SetApplicationFont(this);
            M3DUIScale.AutoFormScale(this);
        }

        /// <summary>
        /// The Command for BaseHeight Track
        /// </summary>
        public ValuedCommandComponent BaseHeightTrackCommand
        {
            // This command is bound to trkHeight, whose range is 0 to 65535 as set in
            // InitializeComponent, and callers read or set the trackbar height through it.
            get { return this.cmdBaseHeightTrack; }
        }

        /// <summary>
        /// The Command for BaseHeight Spin
        /// </summary>
        public FunctionalValuedCommandComponent BaseHeightSpinCommand
        {
            // This command is bound to nudHeight and takes whole numbers from 0 to 1000 in steps
            // of 10. Its range differs from the trackbar command's 0 to 65535, and this class does
            // not convert between the two.
            get { return this.cmdBaseHeightSpin; }
        }

        /// <summary>
        /// The Command for ResetBaseHeight
        /// </summary>
        public CommandComponent ResetBaseHeightCommand
        {
            // This command is bound to btnReset, and the form attaches no reset handler of its
            // own.
            get { return this.cmdResetBaseHeight; }
        }

        /// <summary>
        /// D2ViewerControl of the form
        /// </summary>
        public D2ViewerControl D2Control
        {
            // Returns the wrapped inner control, not the D2ViewerCtrl wrapper that sits in pnlD2.
            get { return this.d2Control.InnerControl; }
        }

        /// <summary>
        /// D3ViewerControl of the form
        /// </summary>
        public D3ViewerControl D3Control
        {
            get { return this.d3Control; }
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="_data">The data.</param>
        public void SetData(D3ViewerData _data)
        {
            // The same data object is passed to both viewers, so the 2D and 3D views show one
            // dataset.
            this.d2Control.InnerControl.SetData(_data);
            this.d3Control.SetData(_data);
        }

        /// <summary>
        /// Initializes the caption.
        /// </summary>
        /// <param name="_top">The top.</param>
        /// <param name="_topHeight">Height of the top.</param>
        /// <param name="_bottom">The bottom.</param>
        /// <param name="_bottomHeight">Height of the bottom.</param>
        /// <param name="_objectTop">The object top.</param>
        /// <param name="_objectBottom">The object bottom.</param>
        /// <param name="_calibUnit">The _calib unit.</param>
        public void InitializeCaption(string _top, int _topHeight, string _bottom, int _bottomHeight, string _objectTop, string _objectBottom, string _calibUnit)
        {
            // The top and bottom heights are wrapped in parentheses, so a top height of 120
            // appears as "(120)". The other captions are shown exactly as given.
            this.lblScaleTop.Text = _top;
            this.lblScaleTopHeight.Text = string.Format("({0})", _topHeight);
            this.lblScaleBottom.Text = _bottom;
            this.lblScaleBottomHeight.Text = string.Format("({0})", _bottomHeight);
            this.lblObjectTop.Text = _objectTop;
            this.lblObjectBottom.Text = _objectBottom;
            this.lblUnit.Text = _calibUnit;
        }

        /// <summary>
        /// Sets the height caption.
        /// </summary>
        /// <param name="_height">caption text of height</param>
        public void SetHeightCaption(string _height)
        {
            // Replaces the current height text as given, with no formatting added; the unit is
            // shown separately in lblUnit.
            this.lblHeight.Text = _height;
        }

        /// <summary>
        /// クリーンアップ処理
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true。それ以外の場合は false</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the three command components that InitializeComponent created with
            // it, so disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base call disposes the child controls, including the 2D viewer and the
            // caller-supplied 3D viewer inside the panels.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseHeightForm));
            this.lblScaleBottom = new System.Windows.Forms.Label();
            this.lblScaleTopHeight = new System.Windows.Forms.Label();
            this.nudHeight = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
            this.trkHeight = new MiraTo.M3DUI.CustomControls.CustomVerticalTrackBar();
            this.pnlD3 = new System.Windows.Forms.Panel();
            this.pnlD2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblScaleTop = new System.Windows.Forms.Label();
            this.lblScaleBottomHeight = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.lblObjectTop = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblObjectBottom = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmdBaseHeightTrack = new MiraTo.M3DUI.CommandComponents.ValuedCommandComponent(this.components);
            this.cmdResetBaseHeight = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdBaseHeightSpin = new MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkHeight)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblScaleBottom
            // 
            resources.ApplyResources(this.lblScaleBottom, "lblScaleBottom");
            this.lblScaleBottom.Name = "lblScaleBottom";
            // 
            // lblScaleTopHeight
            // 
            resources.ApplyResources(this.lblScaleTopHeight, "lblScaleTopHeight");
            this.lblScaleTopHeight.Name = "lblScaleTopHeight";
            // 
            // nudHeight
            // 
            this.nudHeight.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.nudHeight, "nudHeight");
            this.nudHeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudHeight.Name = "nudHeight";
            // 
            // trkHeight
            // 
            resources.ApplyResources(this.trkHeight, "trkHeight");
            this.trkHeight.Maximum = 65535;
            this.trkHeight.Name = "trkHeight";
            this.trkHeight.TickFrequency = 4096;
            // 
            // pnlD3
            // 
            resources.ApplyResources(this.pnlD3, "pnlD3");
            this.pnlD3.Name = "pnlD3";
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
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lblUnit
            // 
            resources.ApplyResources(this.lblUnit, "lblUnit");
            this.lblUnit.Name = "lblUnit";
            // 
            // lblScaleTop
            // 
            resources.ApplyResources(this.lblScaleTop, "lblScaleTop");
            this.lblScaleTop.Name = "lblScaleTop";
            // 
            // lblScaleBottomHeight
            // 
            resources.ApplyResources(this.lblScaleBottomHeight, "lblScaleBottomHeight");
            this.lblScaleBottomHeight.Name = "lblScaleBottomHeight";
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // lblObjectTop
            // 
            resources.ApplyResources(this.lblObjectTop, "lblObjectTop");
            this.lblObjectTop.Name = "lblObjectTop";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblObjectBottom
            // 
            resources.ApplyResources(this.lblObjectBottom, "lblObjectBottom");
            this.lblObjectBottom.Name = "lblObjectBottom";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblObjectTop);
            this.groupBox1.Controls.Add(this.lblObjectBottom);
            this.groupBox1.Controls.Add(this.label6);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cmdBaseHeightTrack
            // 
            this.cmdBaseHeightTrack.Components = new System.ComponentModel.Component[] {
        this.trkHeight};
            this.cmdBaseHeightTrack.Enabled = true;
            this.cmdBaseHeightTrack.Maximum = 65535D;
            this.cmdBaseHeightTrack.Minimum = 0D;
            this.cmdBaseHeightTrack.Value = 0D;
            this.cmdBaseHeightTrack.Visible = true;
            // 
            // cmdResetBaseHeight
            // 
            this.cmdResetBaseHeight.Components = new System.ComponentModel.Component[] {
        this.btnReset};
            this.cmdResetBaseHeight.Enabled = true;
            this.cmdResetBaseHeight.Visible = true;
            // 
            // cmdBaseHeightSpin
            // 
            this.cmdBaseHeightSpin.Components = new System.ComponentModel.Component[] {
        this.nudHeight};
            this.cmdBaseHeightSpin.DecimalPlaces = 0;
            this.cmdBaseHeightSpin.Enabled = true;
            this.cmdBaseHeightSpin.Increment = 10;
            this.cmdBaseHeightSpin.Maximum = 1000;
            this.cmdBaseHeightSpin.Minimum = 0;
            this.cmdBaseHeightSpin.Value = 0;
            this.cmdBaseHeightSpin.Visible = true;
            // 
            // BaseHeightForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblScaleBottomHeight);
            this.Controls.Add(this.lblScaleBottom);
            this.Controls.Add(this.lblScaleTop);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.lblScaleTopHeight);
            this.Controls.Add(this.nudHeight);
            this.Controls.Add(this.trkHeight);
            this.Controls.Add(this.pnlD3);
            this.Controls.Add(this.pnlD2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseHeightForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkHeight)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// 2D viewer control
        /// </summary>
        private readonly D2ViewerCtrl d2Control;

        /// <summary>
        /// 3D viewer control
        /// </summary>
        private readonly D3ViewerControl d3Control;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Label Scale Bottom
        /// </summary>
        private System.Windows.Forms.Label lblScaleBottom;

        /// <summary>
        /// Label Scale Top Height
        /// </summary>
        private System.Windows.Forms.Label lblScaleTopHeight;

        /// <summary>
        /// NumericUpDown Height
        /// </summary>
        private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudHeight;

        /// <summary>
        /// TrackBar Height
        /// </summary>
        private MiraTo.M3DUI.CustomControls.CustomVerticalTrackBar trkHeight;

        /// <summary>
        /// Panel for 3D
        /// </summary>
        private System.Windows.Forms.Panel pnlD3;

        /// <summary>
        /// Panel for 2D
        /// </summary>
        private System.Windows.Forms.Panel pnlD2;

        /// <summary>
        /// Cancel ボタン
        /// </summary>
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// OK ボタン
        /// </summary>
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// The Command for BaseHeight track
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.ValuedCommandComponent cmdBaseHeightTrack;

        /// <summary>
        /// Label Unit
        /// </summary>
        private System.Windows.Forms.Label lblUnit;
        /// <summary>
        /// Label Scale Top
        /// </summary>
        private System.Windows.Forms.Label lblScaleTop;
        /// <summary>
        /// Label Scale Bottom Height
        /// </summary>
        private System.Windows.Forms.Label lblScaleBottomHeight;

        /// <summary>
        /// Label Height
        /// </summary>
        private System.Windows.Forms.Label lblHeight;

        /// <summary>
        /// Button Reset
        /// </summary>
        private System.Windows.Forms.Button btnReset;

        /// <summary>
        /// The CommandComponet for btnReset
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdResetBaseHeight;
        
        /// <summary>
        /// Label of object top
        /// </summary>
        private System.Windows.Forms.Label lblObjectTop;
        
        /// <summary>
        /// Label6
        /// </summary>
        private System.Windows.Forms.Label label6;

        /// <summary>
        /// Label of object bootom
        /// </summary>
        private System.Windows.Forms.Label lblObjectBottom;

        /// <summary>
        /// CommandComponet for nudHeight
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.FunctionalValuedCommandComponent cmdBaseHeightSpin;

        /// <summary>
        /// GroupBox1
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
