/*
 * Builds the VelteTro tool tab. A command set holds a cursor toggle that starts checked, measure
 * and clear commands, and a two-value method choice preselected to Circulality. A tab page control
 * creates the matching checkbox, buttons and grouped radio buttons, binds each to its command, and
 * exposes the set through Commands.
 */
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI;
using System.Windows.Forms;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Profile.Extend.VelteTro
{
    /// <summary>
    /// Command set for the VelteTro tab: a cursor toggle, measure and clear commands, and the
    /// choice between roundness and sphericity.
    /// </summary>
    public class ExtendVelteTroCommandSet : IExtendProfileCommandSet
    {
        public ExtendVelteTroCommandSet()
        {
            // The designer code also sets chkDisplayCursor to checked, so the control and the
            // command agree before they are bound.
            displayCursorCommand = new CheckedCommandComponent();
            displayCursorCommand.Checked = true; // 初期値trueとする。大事
            measureCommand = new CommandComponent();
            
            clearCommand = new CommandComponent();
            methodCommand = new SelectedCommandComponent<Method>();
            methodCommand.SelectedValue = Method.Circulality;
            
        }

        public enum Method
        {
            Circulality,
            Sphericity,

        }

         SelectedCommandComponent<Method> methodCommand;
        public SelectedCommandComponent<Method> MethodCommand
        {
            get { return methodCommand; }
        }
        CheckedCommandComponent displayCursorCommand;
        public CheckedCommandComponent DisplayCursorCommand {
            get { return displayCursorCommand; }
        }
        CommandComponent measureCommand;
        public CommandComponent MeasureCommand {
            get { return measureCommand; }
        }
        CommandComponent clearCommand;
        public CommandComponent ClearCommand {
            get { return clearCommand; }
            // The tab page binds btnClear to the component present when it is constructed; nothing
            // here adds btnClear to a component assigned later through this setter.
            set { clearCommand = value; }
        }
    }

    public class ExtendVelteTroToolTabPageControl : ExtendProfileToolTabPageControl
    {
        public ExtendVelteTroToolTabPageControl(IExtendProfileType type)
        {
            // InitializeComponent must run first, since the controls bound below are only created
            // there.
            this.InitializeComponent();
            this.SetExtendProfileType(type);

            var command = new ExtendVelteTroCommandSet();
            command.DisplayCursorCommand.Add(chkDisplayCursor);
            command.MeasureCommand.Add(btnMeasure);
            command.ClearCommand.Add(btnClear);
            // The two arrays are paired by position, so rdbCirculality maps to Circulality and
            // rdbSphericity to Sphericity; reordering one array without the other would swap the
            // mapping.
            command.MethodCommand.AddControl(
                new RadioButton[] { rdbCirculality, rdbSphericity },
                new ExtendVelteTroCommandSet.Method[] { ExtendVelteTroCommandSet.Method.Circulality, ExtendVelteTroCommandSet.Method.Sphericity }
                );
            commands = command;

            this.ToolTipText = VelteTroResource.ToolTip;

            M3DUIScale.AutoControlScale(this);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendVelteTroToolTabPageControl));
            this.chkDisplayCursor = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.btnMeasure = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.rdbCirculality = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.rdbSphericity = new MiraTo.M3DUI.CustomControls.CustomRadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.groupBox1);
            this.panel.Controls.Add(this.btnClear);
            this.panel.Controls.Add(this.chkDisplayCursor);
            this.panel.Controls.Add(this.btnMeasure);
            //
            // chkDisplayCursor
            // 
            resources.ApplyResources(this.chkDisplayCursor, "chkDisplayCursor");
            this.chkDisplayCursor.Checked = true;
            this.chkDisplayCursor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDisplayCursor.Name = "chkDisplayCursor";
            this.chkDisplayCursor.UseVisualStyleBackColor = true;
            // 
            // btnMeasure
            // 
            resources.ApplyResources(this.btnMeasure, "btnMeasure");
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.UseVisualStyleBackColor = true;
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // rdbCirculality
            // 
            resources.ApplyResources(this.rdbCirculality, "rdbCirculality");
            this.rdbCirculality.Name = "rdbCirculality";
            this.rdbCirculality.TabStop = true;
            this.rdbCirculality.UseVisualStyleBackColor = true;
            // 
            // rdbSphericity
            // 
            resources.ApplyResources(this.rdbSphericity, "rdbSphericity");
            this.rdbSphericity.Name = "rdbSphericity";
            this.rdbSphericity.TabStop = true;
            this.rdbSphericity.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.rdbSphericity);
            this.groupBox1.Controls.Add(this.rdbCirculality);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ExtendVelteTroToolTabPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ExtendVelteTroToolTabPageControl";
            this.TabImage = ((System.Drawing.Image)(resources.GetObject("$this.TabImage")));
            this.panel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        public IExtendProfileCommandSet Commands
        {
            get { return commands; }
        }

        private CustomCheckBox chkDisplayCursor;
        private CustomRadioButton rdbSphericity;
        private CustomRadioButton rdbCirculality;
        private GroupBox groupBox1;
        private Button btnClear;
        private Button btnMeasure;

        IExtendProfileCommandSet commands;
    }


}
