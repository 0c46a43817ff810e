/*
 * Builds a fixed-size dialog for the curved surface correction edit step: three radio buttons pick
 * the ROI shape, two buttons remove one area or all areas, a spin box sets the order from 1 to 5,
 * and Execute, Undo, OK and Cancel buttons act on the result. Each control is wrapped in a command
 * component and exposed through a read-only property. Other code attaches behaviour through those
 * properties, since the form wires no event handlers of its own.
 */
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Edit.OptoComb
{
	/// <summary>
	/// OptoCombCurvedSurfaceCorrectionForm の概要の説明です。
	/// </summary>
	public class OptoCombCurvedSurfaceCorrectionForm : System.Windows.Forms.Form
	{
		#region フィールド変数
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, so it is null until
        /// InitializeComponent has run and the constructor has finished.
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.SelectedCommandComponent<RoiIndex> cmdRoi;
		private System.Windows.Forms.GroupBox grpRoi;
		private System.Windows.Forms.RadioButton radRoiRectangle;
		private System.Windows.Forms.RadioButton radRoiFree;
		private System.Windows.Forms.RadioButton radRoiEllipse;
		private System.Windows.Forms.ToolTip toolTipRoi;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudOrder;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnUndo;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Button btnRemoveAllArea;
		private System.Windows.Forms.Button btnRemoveArea;
        private CommandComponent cmdRemoveArea;
        private CommandComponent cmdRemoveAllArea;
        private CommandComponent cmdExecute;
        private CommandComponent cmdUndo;
        private CommandComponent cmdOK;
        private CommandComponent cmdCancel;
        /// <summary>
        /// Mirrors nudOrder's range of 1 to 5 with a step of 1 and no decimals, so the two must be
        /// kept in sync if the range changes.
        /// </summary>
        private DecimalValuedCommandComponent cmdOrder;
        #endregion

        #region 構築
        public OptoCombCurvedSurfaceCorrectionForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Tooltips can only be attached after InitializeComponent, because the radio buttons
			// and toolTipRoi do not exist before it runs.
			this.toolTipRoi.SetToolTip(this.radRoiRectangle, RoiToolTip.RectangleRoi);
			this.toolTipRoi.SetToolTip(this.radRoiEllipse, RoiToolTip.EllipseRoi);
			this.toolTipRoi.SetToolTip(this.radRoiFree, RoiToolTip.FreeRoi);

			this.cmdRoi = new SelectedCommandComponent<RoiIndex>();
			// The two arrays are paired by position: the first button maps to Rectangle, the
			// second to Ellipse and the third to Free. Reordering one array without the other
			// swaps which shape a button selects.
			this.cmdRoi.AddControl(new System.Windows.Forms.RadioButton[]{
													   this.radRoiRectangle,
													   this.radRoiEllipse,
													   this.radRoiFree},
													   new RoiIndex[]{RoiIndex.Rectangle, 
																		  RoiIndex.Ellipse, 
																		  RoiIndex.Free});
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// Callers use this to read or react to the ROI shape chosen by the radio buttons.
		/// </summary>
		public SelectedCommandComponent<RoiIndex> RoiCommand
		{
			get
			{
				return this.cmdRoi;
			}
		}

		public CommandComponent RemoveArea
		{
			get
			{
				return this.cmdRemoveArea;
			}
		}

		public CommandComponent RemoveAllArea
		{
			get
			{
				return this.cmdRemoveAllArea;
			}
		}

		public DecimalValuedCommandComponent Order
		{
			get
			{
				return this.cmdOrder;
			}
		}

		public CommandComponent ExecuteCommand
		{
			get
			{
				return this.cmdExecute;
			}
		}

		public CommandComponent UndoCommand
		{
			get
			{
				return this.cmdUndo;
			}
		}

		public CommandComponent OKCommand
		{
			get
			{
				return this.cmdOK;
			}
		}

		public CommandComponent CancelCommand
		{
			get
			{
				return this.cmdCancel;
			}
		}
		#endregion

		#region 破棄
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container disposes only what was registered with it, which here is the tooltip
			// and the command components. The base call disposes the child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptoCombCurvedSurfaceCorrectionForm));
            this.grpRoi = new System.Windows.Forms.GroupBox();
            this.btnRemoveAllArea = new System.Windows.Forms.Button();
            this.btnRemoveArea = new System.Windows.Forms.Button();
            this.radRoiRectangle = new System.Windows.Forms.RadioButton();
            this.radRoiFree = new System.Windows.Forms.RadioButton();
            this.radRoiEllipse = new System.Windows.Forms.RadioButton();
            this.toolTipRoi = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.nudOrder = new System.Windows.Forms.NumericUpDown();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnUndo = new System.Windows.Forms.Button();
            this.btnExecute = new System.Windows.Forms.Button();
            this.cmdRemoveArea = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdRemoveAllArea = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdExecute = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdUndo = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdOK = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdCancel = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cmdOrder = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.grpRoi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrder)).BeginInit();
            this.SuspendLayout();
            // 
            // grpRoi
            // 
            this.grpRoi.Controls.Add(this.btnRemoveAllArea);
            this.grpRoi.Controls.Add(this.btnRemoveArea);
            this.grpRoi.Controls.Add(this.radRoiRectangle);
            this.grpRoi.Controls.Add(this.radRoiFree);
            this.grpRoi.Controls.Add(this.radRoiEllipse);
            resources.ApplyResources(this.grpRoi, "grpRoi");
            this.grpRoi.Name = "grpRoi";
            this.grpRoi.TabStop = false;
            // 
            // btnRemoveAllArea
            // 
            resources.ApplyResources(this.btnRemoveAllArea, "btnRemoveAllArea");
            this.btnRemoveAllArea.Name = "btnRemoveAllArea";
            this.btnRemoveAllArea.UseVisualStyleBackColor = true;
            // 
            // btnRemoveArea
            // 
            resources.ApplyResources(this.btnRemoveArea, "btnRemoveArea");
            this.btnRemoveArea.Name = "btnRemoveArea";
            this.btnRemoveArea.UseVisualStyleBackColor = true;
            // 
            // radRoiRectangle
            // 
            resources.ApplyResources(this.radRoiRectangle, "radRoiRectangle");
            this.radRoiRectangle.Name = "radRoiRectangle";
            this.radRoiRectangle.TabStop = true;
            this.radRoiRectangle.UseVisualStyleBackColor = true;
            // 
            // radRoiFree
            // 
            resources.ApplyResources(this.radRoiFree, "radRoiFree");
            this.radRoiFree.Name = "radRoiFree";
            this.radRoiFree.TabStop = true;
            this.radRoiFree.UseVisualStyleBackColor = true;
            // 
            // radRoiEllipse
            // 
            resources.ApplyResources(this.radRoiEllipse, "radRoiEllipse");
            this.radRoiEllipse.Name = "radRoiEllipse";
            this.radRoiEllipse.TabStop = true;
            this.radRoiEllipse.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // nudOrder
            // 
            resources.ApplyResources(this.nudOrder, "nudOrder");
            this.nudOrder.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudOrder.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOrder.Name = "nudOrder";
            this.nudOrder.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnUndo
            // 
            resources.ApplyResources(this.btnUndo, "btnUndo");
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.UseVisualStyleBackColor = true;
            // 
            // btnExecute
            // 
            resources.ApplyResources(this.btnExecute, "btnExecute");
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.UseVisualStyleBackColor = true;
            // 
            // cmdRemoveArea
            // 
            this.cmdRemoveArea.Components = new System.ComponentModel.Component[] {
        this.btnRemoveArea};
            this.cmdRemoveArea.Enabled = true;
            this.cmdRemoveArea.Visible = true;
            // 
            // cmdRemoveAllArea
            // 
            this.cmdRemoveAllArea.Components = new System.ComponentModel.Component[] {
        this.btnRemoveAllArea};
            this.cmdRemoveAllArea.Enabled = true;
            this.cmdRemoveAllArea.Visible = true;
            // 
            // cmdExecute
            // 
            this.cmdExecute.Components = new System.ComponentModel.Component[] {
        this.btnExecute};
            this.cmdExecute.Enabled = true;
            this.cmdExecute.Visible = true;
            // 
            // cmdUndo
            // 
            this.cmdUndo.Components = new System.ComponentModel.Component[] {
        this.btnUndo};
            this.cmdUndo.Enabled = true;
            this.cmdUndo.Visible = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Components = new System.ComponentModel.Component[] {
        this.btnOK};
            this.cmdOK.Enabled = true;
            this.cmdOK.Visible = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Components = new System.ComponentModel.Component[] {
        this.btnCancel};
            this.cmdCancel.Enabled = true;
            this.cmdCancel.Visible = true;
            // 
            // cmdOrder
            // 
            this.cmdOrder.Components = new System.ComponentModel.Component[] {
        this.nudOrder};
            this.cmdOrder.DecimalPlaces = 0;
            this.cmdOrder.Enabled = true;
            this.cmdOrder.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cmdOrder.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.cmdOrder.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cmdOrder.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cmdOrder.Visible = true;
            // 
            // OptoCombCurvedSurfaceCorrectionForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnUndo);
            this.Controls.Add(this.nudOrder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.grpRoi);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptoCombCurvedSurfaceCorrectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpRoi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOrder)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
