/*
 * Links an ExtendProfileToolTabControl to a single Execute event. SetControl stores the control
 * and subscribes to its Selected event, so a user switching tabs raises Execute.
 * PerformChangeSelectedType switches tabs from code and raises Execute itself, so one change
 * raises it once. SetControl must run first, since every other member reads the stored control.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルツールコマンドクラス
    /// </summary>
    public class ExtendProfileToolCommand
    {
        private ExtendProfileToolTabControl control;

        /// <summary>
        /// Internal, so instances come only from this assembly, such as from
        /// ExtendProfileCommandSet.
        /// </summary>
        internal ExtendProfileToolCommand()
        {
        }

        /// <summary>
        /// コマンド執行イベント
        /// </summary>
        public event EventHandler Execute;

        /// <summary>
        /// 選択中拡張プロファイル種別
        /// </summary>
        public IExtendProfileType SelectedExtendProfileType
        {
            get
            {
                // Returns null when no tab is selected; the selected page must be an
                // ExtendProfileToolTabPage or the cast throws.
                if (control.SelectedTab != null)
                {
                    return (((ExtendProfileToolTabPage)control.SelectedTab).Type);
                }

                return null;
            }
        }

        /// <summary>
        /// タブコントロールを指定し、各イベントをハンドラに結びつけます。
        /// </summary>
        /// <param name="tabControl">タブコントロール</param>
        public void SetControl(ExtendProfileToolTabControl tabControl)
        {
            this.control = tabControl;

            control.Selected += tabControl_Selected;
        }

        /// <summary>
        /// 選択中拡張プロファイル種別を変更し、コマンド執行処理を行います。
        /// </summary>
        /// <param name="type">拡張プロファイル種別</param>
        public void PerformChangeSelectedType(IExtendProfileType type)
        {
            int selectIndex = -1;
            // Compares with ==, which is reference equality for an interface type; selectIndex
            // stays -1 when no page matches.
            for (int i = 0; i < control.TabPages.Count; i++)
            {
                if (((ExtendProfileToolTabPage)control.TabPages[i]).Type == type)
                {
                    selectIndex = i;
                    break;
                }
            }

            if (control.SelectedIndex != selectIndex)
            {
                // Unhooking keeps the Selected event fired by SelectTab from also raising Execute;
                // finally re-subscribes even after the early return.
                control.Selected -= tabControl_Selected;

                try
                {
                    control.SelectTab(selectIndex);
                    var handler = Execute;
                    if (handler == null)
                    {
                        return;
                    }
                    handler(this, EventArgs.Empty);
                    
                }
                finally 
                {
                    control.Selected += tabControl_Selected;
                }
            }
        }

        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            if (Execute != null)
            {
                this.Execute(this, EventArgs.Empty);
            }
        }
    }
}
