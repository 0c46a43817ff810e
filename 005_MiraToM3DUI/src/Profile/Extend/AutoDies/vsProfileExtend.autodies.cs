/*
 * Defines the AutoDies tool tab. A command set holds a measure command and a range-cursor toggle
 * that starts checked. A tab page control creates its button and checkbox from resources, binds
 * them to those commands, and hands the set out through Commands as IExtendProfileCommandSet.
 */
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI;
using System.Windows.Forms;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.Profile.Extend.AutoDies
{
    public class ExtendAutoDiesCommandSet : IExtendProfileCommandSet
    {
        public ExtendAutoDiesCommandSet()
        {
            showRangeCursorsCommand = new CheckedCommandComponent();
            // The toggle starts checked, but unlike the VelteTro tab, the designer code here does
            // not also set the checkbox itself to checked.
            showRangeCursorsCommand.Checked = true;
            measureCommand = new CommandComponent();
        }

        private CheckedCommandComponent showRangeCursorsCommand;
        public CheckedCommandComponent ShowRangeCursorsCommand
        {
            get { return showRangeCursorsCommand; }
        }
        private CommandComponent measureCommand;
        public CommandComponent MeasureCommand
        {
            get { return measureCommand; }
        }
    }

    public class ExtendAutoDiesToolTabPageControl : ExtendProfileToolTabPageControl
    {
        public ExtendAutoDiesToolTabPageControl(IExtendProfileType type)
        {
            this.InitializeComponent();
            this.SetExtendProfileType(type);

            // Binding has to come after InitializeComponent, because btnAutoDiesMeasure and
            // chkAutoDiesShowRangeCursors are only assigned there.
            var commands = new ExtendAutoDiesCommandSet();
            commands.MeasureCommand.Add(btnAutoDiesMeasure);
            commands.ShowRangeCursorsCommand.Add(chkAutoDiesShowRangeCursors);
            commandSet = commands;

            this.ToolTipText = AutoDiesResource.ToolTipAutoDies;

            M3DUIScale.AutoControlScale(this);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendAutoDiesToolTabPageControl));
            this.btnAutoDiesMeasure = new System.Windows.Forms.Button();
            this.chkAutoDiesShowRangeCursors = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.btnAutoDiesMeasure);
            this.panel.Controls.Add(this.chkAutoDiesShowRangeCursors);
            // 
            // btnAutoDiesMeasure
            // 
            resources.ApplyResources(this.btnAutoDiesMeasure, "btnAutoDiesMeasure");
            this.btnAutoDiesMeasure.Name = "btnAutoDiesMeasure";
            this.btnAutoDiesMeasure.UseVisualStyleBackColor = true;
            // 
            // chkAutoDiesShowRangeCursors
            // 
            resources.ApplyResources(this.chkAutoDiesShowRangeCursors, "chkAutoDiesShowRangeCursors");
            this.chkAutoDiesShowRangeCursors.Name = "chkAutoDiesShowRangeCursors";
            this.chkAutoDiesShowRangeCursors.UseVisualStyleBackColor = true;
            // 
            // ExtendAutoDiesToolTabPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ExtendAutoDiesToolTabPageControl";
            this.TabImage = ((System.Drawing.Image)(resources.GetObject("$this.TabImage")));
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Returns the ExtendAutoDiesCommandSet built in the constructor, typed as the interface.
        /// </summary>
        public IExtendProfileCommandSet Commands
        {
            get { return commandSet; }
        }

        private CustomCheckBox chkAutoDiesShowRangeCursors;
        private Button btnAutoDiesMeasure;

        private IExtendProfileCommandSet commandSet;
    }
}
