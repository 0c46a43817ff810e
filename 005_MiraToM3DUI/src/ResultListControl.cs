/*
 * Wraps a single details-view ListView that fills the control; the owner adds the columns and rows
 * through ResultListView.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 計測結果の一覧：結果1件が1行、列は一覧の持ち主 (004 の結果一覧コントローラ) が並べます。
    /// </summary>
    public class ResultListControl : UserControl
    {
        /// <summary>
        /// FullRowSelect with HideSelection off keeps the whole selected row highlighted even after
        /// focus leaves the list.
        /// </summary>
        private readonly ListView lvwResult = new ListView
        {
            Dock = DockStyle.Fill,
            View = View.Details,
            FullRowSelect = true,
            GridLines = true,
            HideSelection = false,
        };

        public ResultListControl()
        {
            this.Controls.Add(this.lvwResult);
        }

        /// <summary>結果の一覧</summary>
        public ListView ResultListView
        {
            get { return this.lvwResult; }
        }
    }
}
