/*
 * Builds a topmost fixed-border tool window with a message label, three buttons, a checkbox and a
 * numeric box, each bound to a command component that outside code gets through the read-only
 * properties. The numeric box and its valued command both allow 3 to 10 and start at 3, set
 * separately in InitializeComponent. ShowMessage writes text to the label.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile
{
	public class CenterOfCircleProfileForm : ToolWindow
	{
		// フォーム上のコンポーネント
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblMessage;
		private Button btnCancel;
		private Button btnSet;
		private Button btnClear;
		private MiraTo.M3DUI.CommandComponents.CommandComponent cmdClearPoint;
		private MiraTo.M3DUI.CommandComponents.CommandComponent cmdCalcurateCircle;
		private MiraTo.M3DUI.CommandComponents.CommandComponent cmdCancel;
		private MiraTo.M3DUI.CustomControls.CustomCheckBox chkPoints;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Its range and start value are set both here and on cmdPoints, so changing the allowed
		/// point count means editing both.
		/// </summary>
		private MiraTo.M3DUI.CustomControls.CustomNumericUpDown nudPoints;
		private MiraTo.M3DUI.CommandComponents.CheckedCommandComponent cmdPointsEnabled;
		private MiraTo.M3DUI.CommandComponents.ValuedCommandComponent cmdPoints;

		// コンストラクタ
		public CenterOfCircleProfileForm()
		{
			// This must run first because the font and scale calls walk the controls it creates.
			InitializeComponent();

			M3DUIControlFont.SetApplicationFont(this);
			M3DUIScale.AutoFormScale(this);
		}

		public CenterOfCircleProfileForm(Form owner, AnchorStyles anchor)
			: this()
		{
			// The parameterless constructor has already run through this(), so every control
			// exists before Initialize gets the owner and anchor.
			Initialize(owner, anchor);
		}

		// プロパティ
		public MiraTo.M3DUI.CommandComponents.CommandComponent ClearPointsCommand
		{
			get { return cmdClearPoint; }
		}
		public MiraTo.M3DUI.CommandComponents.CommandComponent CalcurateCircleCommand
		{
			get { return cmdCalcurateCircle; }
		}
		public MiraTo.M3DUI.CommandComponents.CommandComponent CancelCommand
		{
			get { return cmdCancel; }
		}

		public MiraTo.M3DUI.CommandComponents.CheckedCommandComponent PointsEnabledCommand
		{
			get { return cmdPointsEnabled; }
		}
		public MiraTo.M3DUI.CommandComponents.ValuedCommandComponent PointsCommand
		{
			get { return cmdPoints; }
		}

		// メソッド
		public void ShowMessage(string message)
		{
			lblMessage.Text = message;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// The five command components were constructed with this container, so disposing
				// it releases them along with the form.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// フォーム上のコンポーネントを初期化
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CenterOfCircleProfileForm));
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSet = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.cmdClearPoint = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
			this.cmdCalcurateCircle = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
			this.cmdCancel = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
			this.chkPoints = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.nudPoints = new MiraTo.M3DUI.CustomControls.CustomNumericUpDown();
			this.cmdPointsEnabled = new MiraTo.M3DUI.CommandComponents.CheckedCommandComponent(this.components);
			this.cmdPoints = new MiraTo.M3DUI.CommandComponents.ValuedCommandComponent(this.components);
			((System.ComponentModel.ISupportInitialize)(this.nudPoints)).BeginInit();
			this.SuspendLayout();
			// lblMessage
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.Name = "lblMessage";
			// btnCancel
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// btnSet
			resources.ApplyResources(this.btnSet, "btnSet");
			this.btnSet.Name = "btnSet";
			this.btnSet.UseVisualStyleBackColor = true;
			// btnClear
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.Name = "btnClear";
			this.btnClear.UseVisualStyleBackColor = true;
			// cmdClearPoint
			this.cmdClearPoint.Components = new System.ComponentModel.Component[] {
        this.btnClear};
			this.cmdClearPoint.Enabled = true;
			this.cmdClearPoint.Visible = true;
			// cmdCalcurateCircle
			this.cmdCalcurateCircle.Components = new System.ComponentModel.Component[] {
        this.btnSet};
			this.cmdCalcurateCircle.Enabled = true;
			this.cmdCalcurateCircle.Visible = true;
			// cmdCancel
			this.cmdCancel.Components = new System.ComponentModel.Component[] {
        this.btnCancel};
			this.cmdCancel.Enabled = true;
			this.cmdCancel.Visible = true;
			// chkPoints
			resources.ApplyResources(this.chkPoints, "chkPoints");
			this.chkPoints.Name = "chkPoints";
			this.chkPoints.UseVisualStyleBackColor = true;
			// label1
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// nudPoints
			resources.ApplyResources(this.nudPoints, "nudPoints");
			this.nudPoints.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudPoints.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudPoints.Name = "nudPoints";
			this.nudPoints.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			// cmdPointsEnabled
			this.cmdPointsEnabled.Checked = false;
			this.cmdPointsEnabled.Components = new System.ComponentModel.Component[] {
        this.chkPoints};
			this.cmdPointsEnabled.Enabled = true;
			this.cmdPointsEnabled.Visible = true;
			// cmdPoints
			this.cmdPoints.Components = new System.ComponentModel.Component[] {
        this.nudPoints};
			this.cmdPoints.Enabled = true;
			this.cmdPoints.Maximum = 10D;
			this.cmdPoints.Minimum = 3D;
			this.cmdPoints.Value = 3D;
			this.cmdPoints.Visible = true;
			// CenterOfCircleProfileForm
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.nudPoints);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkPoints);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnSet);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.LocationOnDisplayBounds = new System.Drawing.Point(15, 15);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CenterOfCircleProfileForm";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.nudPoints)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
