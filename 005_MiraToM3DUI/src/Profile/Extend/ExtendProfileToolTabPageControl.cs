using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルのツールタブページの元になるコントロール。派生クラスはpanelに部品を配置し、
    /// ExtractTabPageでpanelを移したタブページを取り出します。
    /// </summary>
    public class ExtendProfileToolTabPageControl : UserControl
    {
        /// <summary>
        /// タブページに載せる部品を置くパネル
        /// </summary>
        protected Panel panel;

        private readonly ExtendProfileToolTabPage tabPage;

        private IExtendProfileType type;

        public ExtendProfileToolTabPageControl()
        {
            this.panel = new Panel();
            this.panel.Dock = DockStyle.Fill;
            this.panel.Name = "panel";
            this.Controls.Add(this.panel);
            // Created up front so derived classes can hook its events before it is extracted.
            this.tabPage = new ExtendProfileToolTabPage();
        }

        /// <summary>
        /// 取り出されるタブページ
        /// </summary>
        [Browsable(false)]
        public TabPage TabPage
        {
            get { return this.tabPage; }
        }

        /// <summary>
        /// タブの画像
        /// </summary>
        public Image TabImage { get; set; }

        /// <summary>
        /// タブのツールチップ
        /// </summary>
        public string ToolTipText { get; set; }

        /// <summary>
        /// 拡張プロファイル種別を設定します。
        /// </summary>
        protected void SetExtendProfileType(IExtendProfileType type)
        {
            this.type = type;
        }

        /// <summary>
        /// panelを移したタブページ（種別、ツールチップ、背景色を設定済み）を返します。
        /// </summary>
        public ExtendProfileToolTabPage ExtractTabPage()
        {
            this.tabPage.Type = this.type;
            this.tabPage.ToolTipText = this.ToolTipText;
            this.tabPage.BackColor = this.BackColor;
            this.tabPage.Controls.Add(this.panel);
            return this.tabPage;
        }
    }
}
