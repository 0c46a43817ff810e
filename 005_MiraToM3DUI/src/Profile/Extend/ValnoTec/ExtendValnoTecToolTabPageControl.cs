/*
 * Builds a tool tab page whose body swaps between two measurement tool panels, one for the VSI
 * method and one for the valve method, chosen by two radio buttons. The constructor creates both
 * panels and merges their command sets into one combined set. It then binds the radio buttons to
 * method values, so a new selection raises MethodCommand.Execute, and the handler toggles which
 * panel is visible. Both panels are placed into panel1, each filling it, only when the tab page's
 * handle is created. At that point the current selection is applied once, so just the matching
 * panel shows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile.Extend.Tool;

namespace MiraTo.M3DUI.Profile.Extend.ValnoTec
{
    /// <summary>
    /// 追加プロファイルNPRCOのツールパネル。
    /// </summary>
    public class ExtendValnoTecToolTabPageControl : ExtendProfileToolTabPageControl
    {
        /// <summary>
        /// Combined command set that wraps the command sets of both tool panels; returned by
        /// Commands.
        /// </summary>
        private ExtendValnoTecCommandSet commandSet;
        private ExtendValnoTecToolVsiControl toolVsi;
        private ExtendValnoTecToolValveControl toolValve;
        private IContainer components;
        private CustomRadioButton radVsi;
        private CustomRadioButton radValve;
        private Panel panel1;
        private GroupingPanel groupingPanel1;
        private Panel pnlInner;

        /// <summary>
        /// コマンドセットを取得する。
        /// </summary>
        public IExtendProfileCommandSet Commands
        {
            get
            {
                return commandSet;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="type">プロファイルの設定情報</param>
        public ExtendValnoTecToolTabPageControl(IExtendProfileType type)
        {
            InitializeComponent();
            SetExtendProfileType(type);

            // ツールパネルの準備
            toolVsi = new ExtendValnoTecToolVsiControl();
            toolValve = new ExtendValnoTecToolValveControl();
            // Both tool panels must already exist here, because the combined set is built from
            // each panel's own Commands.
            commandSet = new ExtendValnoTecCommandSet(toolVsi.Commands, toolValve.Commands);

            // Buttons and values pair by index: radVsi selects Vsi and radValve selects valve, so
            // the two arrays must keep the same order and length.
            commandSet.MethodCommand.AddControl(
                new RadioButton[] { radVsi, radValve },
                new ExtendValnoTecMethods[] { ExtendValnoTecMethods.Vsi, ExtendValnoTecMethods.valve });
                
            commandSet.MethodCommand.Execute += MethodCommand_Execute;

            ToolTipText = ValnoTecResource.TooltipAbrasionLoss;

            // The tool panels are not added to the layout yet; that waits until the tab page has a
            // window handle, in TabPage_HandleCreated.
            TabPage.HandleCreated += TabPage_HandleCreated;

            M3DUIScale.AutoControlScale(this);
        }

        #region イベントメソッド

        /// <summary>
        /// 計測手法ラジオボタンによるツールの切り替え
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">空のイベント情報</param>
        private void MethodCommand_Execute(object sender, EventArgs e)
        {
            // Selecting radValve yields valve, which hides toolVsi and shows toolValve; any value
            // other than the two listed leaves visibility unchanged.
            switch (commandSet.MethodCommand.SelectedValue)
            {
                case ExtendValnoTecMethods.Vsi:
                    toolVsi.Visible = true;
                    toolValve.Visible = false;
                    break;
                case ExtendValnoTecMethods.valve:
                    toolVsi.Visible = false;
                    toolValve.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// TabPageのハンドル作成時の初期処理
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">空のイベント情報</param>
        private void TabPage_HandleCreated(object sender, EventArgs e)
        {
            // Both panels go into the same container and each fills it, so the Visible toggling in
            // MethodCommand_Execute decides which one the user sees.
            panel1.Controls.Add(toolVsi);
            panel1.Controls.Add(toolValve);

            toolVsi.Dock = DockStyle.Fill;
            toolValve.Dock = DockStyle.Fill;

            // Called directly with a null sender to apply the current selection, since a newly
            // added control is visible by default and both panels would otherwise be shown.
            MethodCommand_Execute(null, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップする。
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout nesting: pnlInner holds panel1, the tool area, and groupingPanel1, the radio
        /// buttons; layout is suspended until every resource has been applied.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExtendValnoTecToolTabPageControl));
            radVsi = new CustomRadioButton();
            radValve = new CustomRadioButton();
            panel1 = new Panel();
            groupingPanel1 = new GroupingPanel();
            pnlInner = new Panel();
            panel.SuspendLayout();
            groupingPanel1.SuspendLayout();
            pnlInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            panel.Controls.Add(pnlInner);
            // 
            // radVsi
            // 
            resources.ApplyResources(radVsi, "radVsi");
            radVsi.Name = "radVsi";
            radVsi.TabStop = true;
            radVsi.UseVisualStyleBackColor = true;
            // 
            // radValve
            // 
            resources.ApplyResources(radValve, "radValve");
            radValve.Name = "radValve";
            radValve.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // groupingPanel1
            // 
            groupingPanel1.Controls.Add(radValve);
            groupingPanel1.Controls.Add(radVsi);
            resources.ApplyResources(groupingPanel1, "groupingPanel1");
            groupingPanel1.Name = "groupingPanel1";
            // 
            // pnlInner
            // 
            pnlInner.Controls.Add(panel1);
            pnlInner.Controls.Add(groupingPanel1);
            resources.ApplyResources(pnlInner, "pnlInner");
            pnlInner.Name = "pnlInner";
            // 
            // ExtendValnoTecToolTabPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ExtendValnoTecToolTabPageControl";
            TabImage = (Image)resources.GetObject("$this.TabImage");
            panel.ResumeLayout(false);
            groupingPanel1.ResumeLayout(false);
            pnlInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
