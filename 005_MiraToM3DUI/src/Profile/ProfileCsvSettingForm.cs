/*
 * A dialog for CSV output options of profile data: a pitch, a base height given either as the
 * minimum or as an offset, and whether to output an XY graph. InitializeComponent binds each
 * option's control to a command component. The dialog exposes only those commands, so callers read
 * and set values through them rather than through the controls. The constructor binds the two base
 * height radio buttons to a single SelectedCommandComponent over BaseHeightType. When the dialog
 * is shown modally, OK and Cancel close it through their DialogResult.
 */
using System.ComponentModel;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.CommandComponents;
using CCCSC = MiraTo.M3DUI.CommandComponents.CheckedCommandComponent;

namespace MiraTo.M3DUI.Profile
{
	/// <summary>
	///プロファイルデータのCSV出力オプションを指定するためのフォームです。
	/// </summary>
	public class ProfileCsvSettingForm : Form
	{
		#region 定義
		/// <summary>
		/// ベース標高の種類を表わします。
		/// </summary>
		public enum BaseHeightType
		{
			/// <summary>
			/// 最低高度をベース標高とします。
			/// </summary>
			Minimum,
			/// <summary>
			/// オフセットを指定します。
			/// </summary>
			Optional
		}
		#endregion

		#region 定数
		/// <summary>
		/// ベース標高ラベルの文字列の書式です。
		/// </summary>
		private readonly string baseHeightCaptionFormat;
		#endregion

		#region フィールド
		/// <summary>
		/// ベース標高種類のラジオボタングループのコマンドです。
		/// </summary>
		private SelectedCommandComponent<BaseHeightType> baseHeightTypeCommand;
		#endregion

		#region プロパティ
		/// <summary>
		/// ピッチの有効性を切り換えるコマンドを取得します。
		/// </summary>
		public CCCSC PitchCommand
		{
			get
			{
				return cmdPitch;
			}
		}
		/// <summary>
		/// ピッチの値を変更するコマンドを取得します。
		/// </summary>
		public DecimalValuedCommandComponent PitchValueCommand
		{
			get
			{
				return cmdPitchValue;
			}
		}
		/// <summary>
		/// ベース標高の有効性を切り換えるコマンドを取得します。
		/// </summary>
		public CCCSC BaseHeightCommand
		{
			get
			{
				return cmdBaseHeight;
			}
		}
		/// <summary>
		/// ベース標高種別を設定するコマンドを取得します。
		/// </summary>
		public SelectedCommandComponent<BaseHeightType> BaseHeightTypeCommand
		{
			get
			{
				return baseHeightTypeCommand;
			}
		}
		/// <summary>
		/// オフセットの値を変更するコマンドを取得します。
		/// </summary>
		public FunctionalValuedCommandComponent OptionalBaseHeightValueCommand
		{
			get
			{
				return cmdOptionalBaseHeightValue;
			}
		}
		/// <summary>
		/// オフセットの高度を指定する設定ダイアログコマンドを取得します。
		/// </summary>
		public CommandComponent OptionalBaseHeightSettingCommand
		{
			get
			{
				return cmdOptionalBaseHeightSetting;
			}
		}
		/// <summary>
		/// XY軸グラフの作成に指示のコマンドを取得します。
		/// </summary>
		public CCCSC OutputGraphXYCommand
		{
			get
			{
				return cmdOutputGraphXY;
			}
		}
		/// <summary>
		/// ピッチ単位を設定するプロパティです。
		/// </summary>
		public string XYUnit
		{
			set
			{
				// Changes only the unit label next to the pitch box; the pitch value and its range
				// stay the same.
				lblPitchUnit.Text = value;
			}
		}
		/// <summary>
		/// ベース標高単位を設定するプロパティです。
		/// </summary>
		public string HeightUnit
		{
			set
			{
				lblBaseHeightUnit.Text = value;
				// Formats with the caption captured in the constructor, so repeated calls replace
				// the unit instead of adding to it. For example, a format containing {0} with the
				// value "m" puts "m" where {0} stood.
				rdbBaseHeight.Text = string.Format(baseHeightCaptionFormat, value);
			}
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// <see cref="ProfileCsvSettingForm"/>クラスのインスタンスを初期化します。
		/// </summary>
		public ProfileCsvSettingForm()
		{
			InitializeComponent();

			// Must run after InitializeComponent has applied the resource text and before
			// HeightUnit is set, because HeightUnit overwrites this caption with the formatted
			// text.
			baseHeightCaptionFormat = rdbBaseHeight.Text;

			baseHeightTypeCommand = new SelectedCommandComponent<BaseHeightType>();
			// Buttons and values are paired by array position: rdbBaseHeight selects Minimum and
			// rdbSpecifyOffset selects Optional.
			baseHeightTypeCommand.AddControl(
										new RadioButton[] { rdbBaseHeight, rdbSpecifyOffset },
										new BaseHeightType[] { BaseHeightType.Minimum, BaseHeightType.Optional });

			M3DUIControlFont.SetApplicationFont(this);
			M3DUIScale.AutoFormScale(this);
		}
		#endregion

		#region イベントハンドラ
		/// <summary>
		/// 使用中のリソースを破棄します。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region デザイナ
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容をコード エディタで
		/// 変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileCsvSettingForm));
			this.lblPitchUnit = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkOutputGraphXY = new CustomCheckBox();
			this.chkPitch = new CustomCheckBox();
			this.nudPitch = new CustomNumericUpDown();
			this.grpBaseHeight = new CheckGroupBox();
			this.btnSpecityBaseHeight = new System.Windows.Forms.Button();
			this.rdbBaseHeight = new CustomRadioButton();
			this.nudBaseHeight = new CustomNumericUpDown();
			this.lblBaseHeightUnit = new System.Windows.Forms.Label();
			this.rdbSpecifyOffset = new CustomRadioButton();
			this.cmdPitch = new CheckedCommandComponent(this.components);
			this.cmdPitchValue = new DecimalValuedCommandComponent(this.components);
			this.cmdOptionalBaseHeightValue = new FunctionalValuedCommandComponent(this.components);
			this.cmdOptionalBaseHeightSetting = new CommandComponent(this.components);
			this.cmdBaseHeight = new CheckedCommandComponent(this.components);
			this.cmdOutputGraphXY = new CheckedCommandComponent(this.components);
			((System.ComponentModel.ISupportInitialize)(this.nudPitch)).BeginInit();
			this.grpBaseHeight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBaseHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// lblPitchUnit
			// 
			resources.ApplyResources(this.lblPitchUnit, "lblPitchUnit");
			this.lblPitchUnit.Name = "lblPitchUnit";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// chkOutputGraphXY
			// 
			resources.ApplyResources(this.chkOutputGraphXY, "chkOutputGraphXY");
			this.chkOutputGraphXY.Name = "chkOutputGraphXY";
			this.chkOutputGraphXY.UseVisualStyleBackColor = true;
			// 
			// chkPitch
			// 
			resources.ApplyResources(this.chkPitch, "chkPitch");
			this.chkPitch.Name = "chkPitch";
			this.chkPitch.UseVisualStyleBackColor = true;
			// 
			// nudPitch
			// 
			resources.ApplyResources(this.nudPitch, "nudPitch");
			this.nudPitch.Name = "nudPitch";
			// 
			// grpBaseHeight
			// 
			this.grpBaseHeight.CheckBoxAutoSize = true;
			resources.ApplyResources(this.grpBaseHeight, "grpBaseHeight");
			this.grpBaseHeight.Checked = false;
			this.grpBaseHeight.Controls.Add(this.btnSpecityBaseHeight);
			this.grpBaseHeight.Controls.Add(this.rdbBaseHeight);
			this.grpBaseHeight.Controls.Add(this.nudBaseHeight);
			this.grpBaseHeight.Controls.Add(this.lblBaseHeightUnit);
			this.grpBaseHeight.Controls.Add(this.rdbSpecifyOffset);
			this.grpBaseHeight.Name = "grpBaseHeight";
			this.grpBaseHeight.TabStop = false;
			// 
			// btnSpecityBaseHeight
			// 
			resources.ApplyResources(this.btnSpecityBaseHeight, "btnSpecityBaseHeight");
			this.btnSpecityBaseHeight.Name = "btnSpecityBaseHeight";
			this.btnSpecityBaseHeight.UseVisualStyleBackColor = true;
			// 
			// rdbBaseHeight
			// 
			resources.ApplyResources(this.rdbBaseHeight, "rdbBaseHeight");
			this.rdbBaseHeight.Name = "rdbBaseHeight";
			this.rdbBaseHeight.UseVisualStyleBackColor = true;
			// 
			// nudBaseHeight
			// 
			resources.ApplyResources(this.nudBaseHeight, "nudBaseHeight");
			this.nudBaseHeight.Name = "nudBaseHeight";
			// 
			// lblBaseHeightUnit
			// 
			resources.ApplyResources(this.lblBaseHeightUnit, "lblBaseHeightUnit");
			this.lblBaseHeightUnit.Name = "lblBaseHeightUnit";
			// 
			// rdbSpecifyOffset
			// 
			resources.ApplyResources(this.rdbSpecifyOffset, "rdbSpecifyOffset");
			this.rdbSpecifyOffset.Name = "rdbSpecifyOffset";
			this.rdbSpecifyOffset.UseVisualStyleBackColor = true;
			// 
			// cmdPitch
			// 
			this.cmdPitch.Checked = false;
			this.cmdPitch.Components = new System.ComponentModel.Component[] {
        this.chkPitch};
			this.cmdPitch.Enabled = true;
			this.cmdPitch.Visible = true;
			// 
			// cmdPitchValue
			// 
			this.cmdPitchValue.Components = new System.ComponentModel.Component[] {
        this.nudPitch};
			this.cmdPitchValue.DecimalPlaces = 0;
			this.cmdPitchValue.Enabled = true;
			this.cmdPitchValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.cmdPitchValue.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.cmdPitchValue.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.cmdPitchValue.TextChangeWatcherEnable = true;
			this.cmdPitchValue.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.cmdPitchValue.Visible = true;
			// 
			// cmdOptionalBaseHeightValue
			// 
			this.cmdOptionalBaseHeightValue.Components = new System.ComponentModel.Component[] {
            this.nudBaseHeight};
			this.cmdOptionalBaseHeightValue.DecimalPlaces = 0;
			this.cmdOptionalBaseHeightValue.Enabled = true;
			this.cmdOptionalBaseHeightValue.Increment = 1;
			this.cmdOptionalBaseHeightValue.Maximum = 100;
			this.cmdOptionalBaseHeightValue.Minimum = 0;
			this.cmdOptionalBaseHeightValue.Value = 0;
			this.cmdOptionalBaseHeightValue.Visible = true;
			// 
			// cmdOptionalBaseHeightSetting
			// 
			this.cmdOptionalBaseHeightSetting.Components = new System.ComponentModel.Component[] {
        this.btnSpecityBaseHeight};
			this.cmdOptionalBaseHeightSetting.Enabled = true;
			this.cmdOptionalBaseHeightSetting.Visible = true;
			// 
			// cmdBaseHeight
			// 
			this.cmdBaseHeight.Checked = false;
			this.cmdBaseHeight.Components = new System.ComponentModel.Component[] {
        this.grpBaseHeight};
			this.cmdBaseHeight.Enabled = true;
			this.cmdBaseHeight.Visible = true;
			// 
			// cmdOutputGraphXY
			// 
			this.cmdOutputGraphXY.Checked = false;
			this.cmdOutputGraphXY.Components = new System.ComponentModel.Component[] {
        this.chkOutputGraphXY};
			this.cmdOutputGraphXY.Enabled = true;
			this.cmdOutputGraphXY.Visible = true;
			// 
			// ProfileCsvSettingForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.chkOutputGraphXY);
			this.Controls.Add(this.chkPitch);
			this.Controls.Add(this.nudPitch);
			this.Controls.Add(this.grpBaseHeight);
			this.Controls.Add(this.lblPitchUnit);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProfileCsvSettingForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.nudPitch)).EndInit();
			this.grpBaseHeight.ResumeLayout(false);
			this.grpBaseHeight.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBaseHeight)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region フィールド
		/// <summary>
		/// Passed to each command component in InitializeComponent and disposed together with the
		/// form in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private CustomNumericUpDown nudPitch;
		private Label lblPitchUnit;
		private CustomRadioButton rdbBaseHeight;
		private Button btnOK;
		private Button btnCancel;
		private CustomCheckBox chkPitch;
		private CheckedCommandComponent cmdPitch;
		/// <summary>
		/// Bound to nudPitch with whole numbers from 0 to 100 in steps of 1, starting at 0.
		/// </summary>
		private DecimalValuedCommandComponent cmdPitchValue;
		private CustomRadioButton rdbSpecifyOffset;
		private CustomNumericUpDown nudBaseHeight;
		private System.Windows.Forms.Label lblBaseHeightUnit;
		private CheckGroupBox grpBaseHeight;
		private System.Windows.Forms.Button btnSpecityBaseHeight;
		/// <summary>
		/// Bound to nudBaseHeight with the same 0 to 100 whole-number range, starting at 0.
		/// </summary>
		private FunctionalValuedCommandComponent cmdOptionalBaseHeightValue;
		private CommandComponent cmdOptionalBaseHeightSetting;
		/// <summary>
		/// Bound to the check group box itself, so it drives the group's check state rather than a
		/// separate check box.
		/// </summary>
		private CheckedCommandComponent cmdBaseHeight;
		private CustomCheckBox chkOutputGraphXY;
		private CheckedCommandComponent cmdOutputGraphXY;
		#endregion

	}
}
