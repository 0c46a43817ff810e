/*
 * A TabPage that records the extended profile type it stands for, read by the tab control and tool
 * command.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルツールのタブページ
    /// </summary>
    public class ExtendProfileToolTabPage : TabPage
    {
        /// <summary>
        /// Null until assigned through Type.
        /// </summary>
        private IExtendProfileType type;

        /// <summary>
        /// 拡張プロファイルツールのタブページを構築します。
        /// </summary>
        public ExtendProfileToolTabPage()
        {

        }

        /// <summary>
        /// 拡張プロファイル種別
        /// </summary>
        [Browsable(false)]
        public IExtendProfileType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
