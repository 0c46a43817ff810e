/*
 * Builds the OptoComb filter dialog and exposes its buttons and inputs as one command set.
 * InitializeComponent creates the controls and a command component for each button, numeric input
 * and check box, bound through its Components array and given its range and starting value. The
 * constructor then creates two combo-box selection commands and a radio-button selection command,
 * groups the commands into one set per filter (reflection intensity, partial deviation,
 * invalid-value removal, Gaussian), and wraps those sets with Undo, OK and Cancel in the object
 * returned by Commands.
 */
using System.ComponentModel;
using System.Windows.Forms;

using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;


namespace MiraTo.M3DUI.Edit.OptoComb
{
    /// <summary>
    ///  『OptoCombフィルタ』ダイアログの画面の機能を提供します。
    /// </summary>
    public class OptoCombFilterForm : Form
    {
        #region フィールド

        /// <summary>
        /// Assigned once at the end of the constructor and returned by Commands.
        /// </summary>
        private OptoCombFilterCommandSet commands;

        #endregion

        #region 公開プロパティ

        /// <summary>
        ///  ツールボックスのコマンドセットを取得します。
        /// </summary>
        public OptoCombFilterCommandSet Commands { get { return commands; } }

        #endregion

        #region 公開メソッド

        /// <summary>
        ///  新しいインスタンスを初期化します。
        /// </summary>
        public OptoCombFilterForm()
        {
            // Must run first: it creates this.components and the command fields used below, which
            // would still be null without it.
            InitializeComponent();

            // Each limit accepts -7.0 to 20.0 in steps of 0.1. The lower limit starts at -7.0 and
            // the upper at 20.0. Nothing here requires the lower limit to stay below the upper
            // one.
            var reflectionIntensityCommandSet = new OptoCombReflectionIntensityRangeFilterCommandSet(
                this.lightIntensityExecuteCommand,
                this.lightIntensityLowerLimitValueCommand,
                this.lightIntensityUpperLimitValueCommand);

            // Registered with this.components so the form's Dispose also disposes it. The combo
            // box gets five resource strings in InitializeComponent and five sizes here; change
            // both lists together.
            var partialDeviationFilterSizeCommand = new SelectedCommandComponent<OptoCombFilterSize>(this.components);
            partialDeviationFilterSizeCommand.AddControl(
                this.cmbPartialDeviationFilterSize,
                new OptoCombFilterSize[]
                {
                    OptoCombFilterSize.Size3x3,
                    OptoCombFilterSize.Size5x5,
                    OptoCombFilterSize.Size7x7,
                    OptoCombFilterSize.Size9x9,
                    OptoCombFilterSize.Size11x11,
                });

            // The value accepts 0.1 to 5.0 and starts at 3.0. The repetition count is a whole
            // number from 1 to 10 and starts at 1.
            var partialDifferentialCommandSet = new OptoCombPartialDeviationFilterCommandSet(
                this.partialDeviationExecuteCommand,
                partialDeviationFilterSizeCommand,
                this.partialDeviationValueCommand,
                this.partialDeviationRepetationCommand);

            var invalidValueCorrectionFilterTypeCommand = new SelectedCommandComponent<OptoCombInvalidValueRemovalFilterType>(this.components);
            // Each radio button sits at the same index as its filter type in the second array. The
            // Mean button starts checked.
            invalidValueCorrectionFilterTypeCommand.AddControl(
                new RadioButton[]
                {
                    this.rdbInvalidValueCorrectionFilterTypeMean,
                    this.rdbInvalidValueCorrectionFilterTypeMedian,
                },
                new OptoCombInvalidValueRemovalFilterType[]
                {
                    OptoCombInvalidValueRemovalFilterType.Mean,
                    OptoCombInvalidValueRemovalFilterType.Median,
                });

            // A separate component from the partial-deviation one, so the two dialog sections keep
            // their own filter size.
            var invalidValueCorrectionFilterSizeCommand = new SelectedCommandComponent<OptoCombFilterSize>(this.components);
            invalidValueCorrectionFilterSizeCommand.AddControl(
                this.cmbInvalidValueCorrectionFilterSize,
                new OptoCombFilterSize[]
                {
                    OptoCombFilterSize.Size3x3,
                    OptoCombFilterSize.Size5x5,
                    OptoCombFilterSize.Size7x7,
                    OptoCombFilterSize.Size9x9,
                    OptoCombFilterSize.Size11x11,
                });

            // The remove-all check box starts unchecked.
            var invalidValueRemovalCommandSet = new OptoCombInvalidValueRemovalFilterCommandSet(
                this.invalidValueCorrectionExecuteCommand,
                invalidValueCorrectionFilterTypeCommand,
                invalidValueCorrectionFilterSizeCommand,
                this.invalidValueCorrectionRemoveAllCommand);

            // X and Y sizes accept 0.001 to 10.000 with three decimal places and start at 1.0. The
            // Y text box is read-only and skipped by Tab, so only X can be typed into directly.
            var gaussianCommandSet = new OptoCombGaussianFilterCommandSet(
                this.gaussianExecuteCommand,
                this.gaussianFilterSizeXValueCommand,
                this.gaussianFilterSizeYValueCommand);

            // Undo, OK and Cancel apply to the whole dialog, so they go straight into the outer
            // set rather than into a per-filter set.
            this.commands = new OptoCombFilterCommandSet(
                gaussianCommandSet,
                reflectionIntensityCommandSet,
                partialDifferentialCommandSet,
                invalidValueRemovalCommandSet,
                this.undoCommand,
                this.okCommand,
                this.cancelCommand);
        }

        #endregion

        /// <summary>
        /// Disposing this.components also disposes every command component created with it,
        /// including the selection commands made in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// Layout is suspended while the controls are configured and resumed at the end. Decimal
        /// literals use the int[] {low, mid, high, flags} form. For example, {7,0,0,-2147483648}
        /// sets the sign bit and gives -7, {1,0,0,65536} has scale 1 and gives 0.1, and
        /// {10000,0,0,196608} has scale 3 and gives 10.000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptoCombFilterForm));
            this.grpLightIntensity = new System.Windows.Forms.GroupBox();
            this.btnExecuteLightIntensity = new System.Windows.Forms.Button();
            this.nudLightIntensityUpperLimit = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudLightIntensityLowerLimit = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.grpPartialDeviation = new System.Windows.Forms.GroupBox();
            this.btnExecutePartialDeviation = new System.Windows.Forms.Button();
            this.nudPartialDeviationRepetation = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nudPartialDeviationValue = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPartialDeviationFilterSize = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grpInvalidValueCorrection = new System.Windows.Forms.GroupBox();
            this.btnExecuteInvalidValueCorrection = new System.Windows.Forms.Button();
            this.chkInvalidValueCorrectionRemoveAll = new System.Windows.Forms.CheckBox();
            this.cmbInvalidValueCorrectionFilterSize = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlFilterType = new System.Windows.Forms.Panel();
            this.rdbInvalidValueCorrectionFilterTypeMedian = new System.Windows.Forms.RadioButton();
            this.rdbInvalidValueCorrectionFilterTypeMean = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.grpGaussian = new System.Windows.Forms.GroupBox();
            this.btnExecuteGaussian = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtGaussianFilterSizeY = new MiraTo.M3DUI.CustomControls.NumericTextBox();
            this.txtGaussianFilterSizeX = new MiraTo.M3DUI.CustomControls.NumericTextBox();
            this.btnUndo = new System.Windows.Forms.Button();
            this.lightIntensityLowerLimitValueCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.lightIntensityUpperLimitValueCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.partialDeviationValueCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.partialDeviationRepetationCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.invalidValueCorrectionRemoveAllCommand = new MiraTo.M3DUI.CommandComponents.CheckedCommandComponent(this.components);
            this.gaussianFilterSizeXValueCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.gaussianFilterSizeYValueCommand = new MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent(this.components);
            this.undoCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.lightIntensityExecuteCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.partialDeviationExecuteCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.invalidValueCorrectionExecuteCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.gaussianExecuteCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.okCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.cancelCommand = new MiraTo.M3DUI.CommandComponents.CommandComponent(this.components);
            this.grpLightIntensity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLightIntensityUpperLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLightIntensityLowerLimit)).BeginInit();
            this.grpPartialDeviation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialDeviationRepetation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialDeviationValue)).BeginInit();
            this.grpInvalidValueCorrection.SuspendLayout();
            this.pnlFilterType.SuspendLayout();
            this.grpGaussian.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLightIntensity
            // 
            this.grpLightIntensity.Controls.Add(this.btnExecuteLightIntensity);
            this.grpLightIntensity.Controls.Add(this.nudLightIntensityUpperLimit);
            this.grpLightIntensity.Controls.Add(this.label6);
            this.grpLightIntensity.Controls.Add(this.nudLightIntensityLowerLimit);
            this.grpLightIntensity.Controls.Add(this.label5);
            resources.ApplyResources(this.grpLightIntensity, "grpLightIntensity");
            this.grpLightIntensity.Name = "grpLightIntensity";
            this.grpLightIntensity.TabStop = false;
            // 
            // btnExecuteLightIntensity
            // 
            resources.ApplyResources(this.btnExecuteLightIntensity, "btnExecuteLightIntensity");
            this.btnExecuteLightIntensity.Name = "btnExecuteLightIntensity";
            this.btnExecuteLightIntensity.UseVisualStyleBackColor = true;
            // 
            // nudLightIntensityUpperLimit
            // 
            this.nudLightIntensityUpperLimit.DecimalPlaces = 1;
            this.nudLightIntensityUpperLimit.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.nudLightIntensityUpperLimit, "nudLightIntensityUpperLimit");
            this.nudLightIntensityUpperLimit.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudLightIntensityUpperLimit.Minimum = new decimal(new int[] { 7, 0, 0, -2147483648 });
            this.nudLightIntensityUpperLimit.Name = "nudLightIntensityUpperLimit";
            this.nudLightIntensityUpperLimit.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // nudLightIntensityLowerLimit
            // 
            this.nudLightIntensityLowerLimit.DecimalPlaces = 1;
            this.nudLightIntensityLowerLimit.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.nudLightIntensityLowerLimit, "nudLightIntensityLowerLimit");
            this.nudLightIntensityLowerLimit.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudLightIntensityLowerLimit.Minimum = new decimal(new int[] { 7, 0, 0, -2147483648 });
            this.nudLightIntensityLowerLimit.Name = "nudLightIntensityLowerLimit";
            this.nudLightIntensityLowerLimit.Value = new decimal(new int[] { 7, 0, 0, -2147483648 });
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // grpPartialDeviation
            // 
            this.grpPartialDeviation.Controls.Add(this.btnExecutePartialDeviation);
            this.grpPartialDeviation.Controls.Add(this.nudPartialDeviationRepetation);
            this.grpPartialDeviation.Controls.Add(this.label3);
            this.grpPartialDeviation.Controls.Add(this.nudPartialDeviationValue);
            this.grpPartialDeviation.Controls.Add(this.label2);
            this.grpPartialDeviation.Controls.Add(this.cmbPartialDeviationFilterSize);
            this.grpPartialDeviation.Controls.Add(this.label1);
            resources.ApplyResources(this.grpPartialDeviation, "grpPartialDeviation");
            this.grpPartialDeviation.Name = "grpPartialDeviation";
            this.grpPartialDeviation.TabStop = false;
            // 
            // btnExecutePartialDeviation
            // 
            resources.ApplyResources(this.btnExecutePartialDeviation, "btnExecutePartialDeviation");
            this.btnExecutePartialDeviation.Name = "btnExecutePartialDeviation";
            this.btnExecutePartialDeviation.UseVisualStyleBackColor = true;
            // 
            // nudPartialDeviationRepetation
            // 
            resources.ApplyResources(this.nudPartialDeviationRepetation, "nudPartialDeviationRepetation");
            this.nudPartialDeviationRepetation.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudPartialDeviationRepetation.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPartialDeviationRepetation.Name = "nudPartialDeviationRepetation";
            this.nudPartialDeviationRepetation.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // nudPartialDeviationValue
            // 
            this.nudPartialDeviationValue.DecimalPlaces = 1;
            this.nudPartialDeviationValue.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.nudPartialDeviationValue, "nudPartialDeviationValue");
            this.nudPartialDeviationValue.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudPartialDeviationValue.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudPartialDeviationValue.Name = "nudPartialDeviationValue";
            this.nudPartialDeviationValue.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbPartialDeviationFilterSize
            // 
            this.cmbPartialDeviationFilterSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPartialDeviationFilterSize.FormattingEnabled = true;
            this.cmbPartialDeviationFilterSize.Items.AddRange(new object[] {
            resources.GetString("cmbPartialDeviationFilterSize.Items"),
            resources.GetString("cmbPartialDeviationFilterSize.Items1"),
            resources.GetString("cmbPartialDeviationFilterSize.Items2"),
            resources.GetString("cmbPartialDeviationFilterSize.Items3"),
            resources.GetString("cmbPartialDeviationFilterSize.Items4")});
            resources.ApplyResources(this.cmbPartialDeviationFilterSize, "cmbPartialDeviationFilterSize");
            this.cmbPartialDeviationFilterSize.Name = "cmbPartialDeviationFilterSize";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // grpInvalidValueCorrection
            // 
            this.grpInvalidValueCorrection.Controls.Add(this.btnExecuteInvalidValueCorrection);
            this.grpInvalidValueCorrection.Controls.Add(this.chkInvalidValueCorrectionRemoveAll);
            this.grpInvalidValueCorrection.Controls.Add(this.cmbInvalidValueCorrectionFilterSize);
            this.grpInvalidValueCorrection.Controls.Add(this.label7);
            this.grpInvalidValueCorrection.Controls.Add(this.pnlFilterType);
            this.grpInvalidValueCorrection.Controls.Add(this.label4);
            resources.ApplyResources(this.grpInvalidValueCorrection, "grpInvalidValueCorrection");
            this.grpInvalidValueCorrection.Name = "grpInvalidValueCorrection";
            this.grpInvalidValueCorrection.TabStop = false;
            // 
            // btnExecuteInvalidValueCorrection
            // 
            resources.ApplyResources(this.btnExecuteInvalidValueCorrection, "btnExecuteInvalidValueCorrection");
            this.btnExecuteInvalidValueCorrection.Name = "btnExecuteInvalidValueCorrection";
            this.btnExecuteInvalidValueCorrection.UseVisualStyleBackColor = true;
            // 
            // chkInvalidValueCorrectionRemoveAll
            // 
            resources.ApplyResources(this.chkInvalidValueCorrectionRemoveAll, "chkInvalidValueCorrectionRemoveAll");
            this.chkInvalidValueCorrectionRemoveAll.Name = "chkInvalidValueCorrectionRemoveAll";
            this.chkInvalidValueCorrectionRemoveAll.UseVisualStyleBackColor = true;
            // 
            // cmbInvalidValueCorrectionFilterSize
            // 
            this.cmbInvalidValueCorrectionFilterSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInvalidValueCorrectionFilterSize.FormattingEnabled = true;
            this.cmbInvalidValueCorrectionFilterSize.Items.AddRange(new object[] {
            resources.GetString("cmbInvalidValueCorrectionFilterSize.Items"),
            resources.GetString("cmbInvalidValueCorrectionFilterSize.Items1"),
            resources.GetString("cmbInvalidValueCorrectionFilterSize.Items2"),
            resources.GetString("cmbInvalidValueCorrectionFilterSize.Items3"),
            resources.GetString("cmbInvalidValueCorrectionFilterSize.Items4")});
            resources.ApplyResources(this.cmbInvalidValueCorrectionFilterSize, "cmbInvalidValueCorrectionFilterSize");
            this.cmbInvalidValueCorrectionFilterSize.Name = "cmbInvalidValueCorrectionFilterSize";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // pnlFilterType
            // 
            this.pnlFilterType.Controls.Add(this.rdbInvalidValueCorrectionFilterTypeMedian);
            this.pnlFilterType.Controls.Add(this.rdbInvalidValueCorrectionFilterTypeMean);
            resources.ApplyResources(this.pnlFilterType, "pnlFilterType");
            this.pnlFilterType.Name = "pnlFilterType";
            // 
            // rdbInvalidValueCorrectionFilterTypeMedian
            // 
            resources.ApplyResources(this.rdbInvalidValueCorrectionFilterTypeMedian, "rdbInvalidValueCorrectionFilterTypeMedian");
            this.rdbInvalidValueCorrectionFilterTypeMedian.Name = "rdbInvalidValueCorrectionFilterTypeMedian";
            this.rdbInvalidValueCorrectionFilterTypeMedian.TabStop = true;
            this.rdbInvalidValueCorrectionFilterTypeMedian.UseVisualStyleBackColor = true;
            // 
            // rdbInvalidValueCorrectionFilterTypeMean
            // 
            resources.ApplyResources(this.rdbInvalidValueCorrectionFilterTypeMean, "rdbInvalidValueCorrectionFilterTypeMean");
            this.rdbInvalidValueCorrectionFilterTypeMean.Checked = true;
            this.rdbInvalidValueCorrectionFilterTypeMean.Name = "rdbInvalidValueCorrectionFilterTypeMean";
            this.rdbInvalidValueCorrectionFilterTypeMean.TabStop = true;
            this.rdbInvalidValueCorrectionFilterTypeMean.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // grpGaussian
            // 
            this.grpGaussian.Controls.Add(this.btnExecuteGaussian);
            this.grpGaussian.Controls.Add(this.label8);
            this.grpGaussian.Controls.Add(this.label9);
            this.grpGaussian.Controls.Add(this.txtGaussianFilterSizeY);
            this.grpGaussian.Controls.Add(this.txtGaussianFilterSizeX);
            resources.ApplyResources(this.grpGaussian, "grpGaussian");
            this.grpGaussian.Name = "grpGaussian";
            this.grpGaussian.TabStop = false;
            // 
            // btnExecuteGaussian
            // 
            resources.ApplyResources(this.btnExecuteGaussian, "btnExecuteGaussian");
            this.btnExecuteGaussian.Name = "btnExecuteGaussian";
            this.btnExecuteGaussian.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // txtGaussianFilterSizeY
            // 
            this.txtGaussianFilterSizeY.AllowDecimal = true;
            this.txtGaussianFilterSizeY.AllowNegativeSign = false;
            resources.ApplyResources(this.txtGaussianFilterSizeY, "txtGaussianFilterSizeY");
            this.txtGaussianFilterSizeY.Name = "txtGaussianFilterSizeY";
            this.txtGaussianFilterSizeY.ReadOnly = true;
            this.txtGaussianFilterSizeY.TabStop = false;
            // 
            // txtGaussianFilterSizeX
            // 
            this.txtGaussianFilterSizeX.AllowDecimal = true;
            this.txtGaussianFilterSizeX.AllowNegativeSign = false;
            resources.ApplyResources(this.txtGaussianFilterSizeX, "txtGaussianFilterSizeX");
            this.txtGaussianFilterSizeX.Name = "txtGaussianFilterSizeX";
            // 
            // btnUndo
            // 
            resources.ApplyResources(this.btnUndo, "btnUndo");
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.UseVisualStyleBackColor = true;
            // 
            // lightIntensityLowerLimitValueCommand
            // 
            this.lightIntensityLowerLimitValueCommand.Components = new System.ComponentModel.Component[] {
            this.nudLightIntensityLowerLimit};
            this.lightIntensityLowerLimitValueCommand.DecimalPlaces = 1;
            this.lightIntensityLowerLimitValueCommand.Enabled = true;
            this.lightIntensityLowerLimitValueCommand.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.lightIntensityLowerLimitValueCommand.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.lightIntensityLowerLimitValueCommand.Minimum = new decimal(new int[] { 7, 0, 0, -2147483648 });
            this.lightIntensityLowerLimitValueCommand.Value = new decimal(new int[] { 7, 0, 0, -2147483648 });
            this.lightIntensityLowerLimitValueCommand.Visible = true;
            // 
            // lightIntensityUpperLimitValueCommand
            // 
            this.lightIntensityUpperLimitValueCommand.Components = new System.ComponentModel.Component[] {
            this.nudLightIntensityUpperLimit};
            this.lightIntensityUpperLimitValueCommand.DecimalPlaces = 1;
            this.lightIntensityUpperLimitValueCommand.Enabled = true;
            this.lightIntensityUpperLimitValueCommand.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.lightIntensityUpperLimitValueCommand.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.lightIntensityUpperLimitValueCommand.Minimum = new decimal(new int[] { 7, 0, 0, -2147483648 });
            this.lightIntensityUpperLimitValueCommand.Value = new decimal(new int[] { 20, 0, 0, 0 });
            this.lightIntensityUpperLimitValueCommand.Visible = true;
            // 
            // partialDeviationValueCommand
            // 
            this.partialDeviationValueCommand.Components = new System.ComponentModel.Component[] {
            this.nudPartialDeviationValue};
            this.partialDeviationValueCommand.DecimalPlaces = 1;
            this.partialDeviationValueCommand.Enabled = true;
            this.partialDeviationValueCommand.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.partialDeviationValueCommand.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.partialDeviationValueCommand.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.partialDeviationValueCommand.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.partialDeviationValueCommand.Visible = true;
            // 
            // partialDeviationRepetationCommand
            // 
            this.partialDeviationRepetationCommand.Components = new System.ComponentModel.Component[] {
            this.nudPartialDeviationRepetation};
            this.partialDeviationRepetationCommand.DecimalPlaces = 0;
            this.partialDeviationRepetationCommand.Enabled = true;
            this.partialDeviationRepetationCommand.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.partialDeviationRepetationCommand.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.partialDeviationRepetationCommand.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.partialDeviationRepetationCommand.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.partialDeviationRepetationCommand.Visible = true;
            // 
            // invalidValueCorrectionRemoveAllCommand
            // 
            this.invalidValueCorrectionRemoveAllCommand.Checked = false;
            this.invalidValueCorrectionRemoveAllCommand.Components = new System.ComponentModel.Component[] {
            this.chkInvalidValueCorrectionRemoveAll};
            this.invalidValueCorrectionRemoveAllCommand.Enabled = true;
            this.invalidValueCorrectionRemoveAllCommand.Visible = true;
            // 
            // gaussianFilterSizeXValueCommand
            // 
            this.gaussianFilterSizeXValueCommand.Components = new System.ComponentModel.Component[] {
            this.txtGaussianFilterSizeX};
            this.gaussianFilterSizeXValueCommand.DecimalPlaces = 3;
            this.gaussianFilterSizeXValueCommand.Enabled = true;
            this.gaussianFilterSizeXValueCommand.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.gaussianFilterSizeXValueCommand.Maximum = new decimal(new int[] { 10000, 0, 0, 196608 });
            this.gaussianFilterSizeXValueCommand.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.gaussianFilterSizeXValueCommand.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.gaussianFilterSizeXValueCommand.Visible = true;
            // 
            // gaussianFilterSizeYValueCommand
            // 
            this.gaussianFilterSizeYValueCommand.Components = new System.ComponentModel.Component[] {
            this.txtGaussianFilterSizeY};
            this.gaussianFilterSizeYValueCommand.DecimalPlaces = 3;
            this.gaussianFilterSizeYValueCommand.Enabled = true;
            this.gaussianFilterSizeYValueCommand.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.gaussianFilterSizeYValueCommand.Maximum = new decimal(new int[] { 10000, 0, 0, 196608 });
            this.gaussianFilterSizeYValueCommand.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.gaussianFilterSizeYValueCommand.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.gaussianFilterSizeYValueCommand.Visible = true;
            // 
            // undoCommand
            // 
            this.undoCommand.Components = new System.ComponentModel.Component[] {
            this.btnUndo};
            this.undoCommand.Enabled = true;
            this.undoCommand.Visible = true;
            // 
            // lightIntensityExecuteCommand
            // 
            this.lightIntensityExecuteCommand.Components = new System.ComponentModel.Component[] {
            this.btnExecuteLightIntensity};
            this.lightIntensityExecuteCommand.Enabled = true;
            this.lightIntensityExecuteCommand.Visible = true;
            // 
            // partialDeviationExecuteCommand
            // 
            this.partialDeviationExecuteCommand.Components = new System.ComponentModel.Component[] {
            this.btnExecutePartialDeviation};
            this.partialDeviationExecuteCommand.Enabled = true;
            this.partialDeviationExecuteCommand.Visible = true;
            // 
            // invalidValueCorrectionExecuteCommand
            // 
            this.invalidValueCorrectionExecuteCommand.Components = new System.ComponentModel.Component[] {
            this.btnExecuteInvalidValueCorrection};
            this.invalidValueCorrectionExecuteCommand.Enabled = true;
            this.invalidValueCorrectionExecuteCommand.Visible = true;
            // 
            // gaussianExecuteCommand
            // 
            this.gaussianExecuteCommand.Components = new System.ComponentModel.Component[] {
            this.btnExecuteGaussian};
            this.gaussianExecuteCommand.Enabled = true;
            this.gaussianExecuteCommand.Visible = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // okCommand
            // 
            this.okCommand.Components = new System.ComponentModel.Component[] {
            this.btnOK};
            this.okCommand.Enabled = true;
            this.okCommand.Visible = true;
            // 
            // cancelCommand
            // 
            this.cancelCommand.Components = new System.ComponentModel.Component[] {
            this.btnCancel};
            this.cancelCommand.Enabled = true;
            this.cancelCommand.Visible = true;
            // 
            // OptoCombFilterForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnUndo);
            this.Controls.Add(this.grpGaussian);
            this.Controls.Add(this.grpInvalidValueCorrection);
            this.Controls.Add(this.grpPartialDeviation);
            this.Controls.Add(this.grpLightIntensity);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptoCombFilterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpLightIntensity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLightIntensityUpperLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLightIntensityLowerLimit)).EndInit();
            this.grpPartialDeviation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialDeviationRepetation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialDeviationValue)).EndInit();
            this.grpInvalidValueCorrection.ResumeLayout(false);
            this.grpInvalidValueCorrection.PerformLayout();
            this.pnlFilterType.ResumeLayout(false);
            this.pnlFilterType.PerformLayout();
            this.grpGaussian.ResumeLayout(false);
            this.grpGaussian.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The container that owns every command component created with it and disposes them in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpLightIntensity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudLightIntensityLowerLimit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudLightIntensityUpperLimit;
        /// <summary>
        /// The ranges and starting values here repeat the bound NumericUpDown settings; keep both
        /// in step when changing a limit.
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent lightIntensityLowerLimitValueCommand;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent lightIntensityUpperLimitValueCommand;
        private System.Windows.Forms.GroupBox grpPartialDeviation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbPartialDeviationFilterSize;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudPartialDeviationValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudPartialDeviationRepetation;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent partialDeviationValueCommand;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent partialDeviationRepetationCommand;
        private System.Windows.Forms.GroupBox grpInvalidValueCorrection;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel pnlFilterType;
        private System.Windows.Forms.RadioButton rdbInvalidValueCorrectionFilterTypeMedian;
        private System.Windows.Forms.RadioButton rdbInvalidValueCorrectionFilterTypeMean;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbInvalidValueCorrectionFilterSize;
        private System.Windows.Forms.CheckBox chkInvalidValueCorrectionRemoveAll;
        /// <summary>
        /// Bound to chkInvalidValueCorrectionRemoveAll and passed to the invalid-value removal set.
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.CheckedCommandComponent invalidValueCorrectionRemoveAllCommand;
        private System.Windows.Forms.GroupBox grpGaussian;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private MiraTo.M3DUI.CustomControls.NumericTextBox txtGaussianFilterSizeX;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent gaussianFilterSizeXValueCommand;
        private System.Windows.Forms.Button btnExecuteLightIntensity;
        private System.Windows.Forms.Button btnExecutePartialDeviation;
        private System.Windows.Forms.Button btnExecuteInvalidValueCorrection;
        private System.Windows.Forms.Button btnExecuteGaussian;
        private System.Windows.Forms.Button btnUndo;
        private MiraTo.M3DUI.CustomControls.NumericTextBox txtGaussianFilterSizeY;
        private MiraTo.M3DUI.CommandComponents.DecimalValuedCommandComponent gaussianFilterSizeYValueCommand;
        /// <summary>
        /// The Undo, OK and Cancel commands are each bound to one button.
        /// </summary>
        private MiraTo.M3DUI.CommandComponents.CommandComponent undoCommand;
        private MiraTo.M3DUI.CommandComponents.CommandComponent lightIntensityExecuteCommand;
        private MiraTo.M3DUI.CommandComponents.CommandComponent partialDeviationExecuteCommand;
        private MiraTo.M3DUI.CommandComponents.CommandComponent invalidValueCorrectionExecuteCommand;
        private MiraTo.M3DUI.CommandComponents.CommandComponent gaussianExecuteCommand;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private MiraTo.M3DUI.CommandComponents.CommandComponent okCommand;
        private MiraTo.M3DUI.CommandComponents.CommandComponent cancelCommand;
    }
}
