/*
 * Window layout for the DP option. M3DDPOptionFactory overrides only window controller creation
 * and returns DPWindowController. DPWindowController's LineupSubWindows places the profile chart
 * palette and the result list across the lower part of the MDI area, both starting at the same
 * height. The chart is shifted right by a margin and brought in front of the result list.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Special;

namespace MiraTo.M3DStandard.Option.DP
{
    /// <summary>
    /// クローン用ワークスペースコントローラ。
    /// </summary>
    internal class DPWindowController : WindowController
    {
        /// <summary>
        /// mgファイルウインドウのサイズがMDIウインドウに占める高さの割合。
        /// </summary>
        private static double DocumentHeightRatio = 0.4;

        /// <summary>
        /// Horizontal offset in pixels between the result list's left edge and the chart palette's;
        /// it is also subtracted from both windows' widths.
        /// </summary>
        private static int OverlapMargin = 24;

        public DPWindowController(DocumentManager _documentManager)
            : base(_documentManager)
        {
        }

        #region WindowController の再定義

        /// <summary>
        /// 子ウインドウの状態を元に戻す。
        /// </summary>
        public override void LineupSubWindows()
        {
            // Both windows are sized from the MDI client size taken once here, so their heights
            // always match.
            Size mdiSize = this.GetMdiSize();

            var control = (Form)this.chartControlPalette;

            // Layout is suspended while the state, location and size change, and the finally block
            // resumes it even if one of the setters throws.
            control.SuspendLayout();
            try
            {
                // 最大化解除
                control.WindowState = FormWindowState.Normal;

                // 初期状態のサイズと位置に戻す
                control.Location = new Point(OverlapMargin, (int)(mdiSize.Height * DocumentHeightRatio));
                // For an MDI area of 1000 x 800, the top is 320, so the chart goes to (24, 320)
                // with size 976 x 480; the height always fills the rest of the area below the top.
                control.Size = new Size(mdiSize.Width - OverlapMargin, mdiSize.Height - control.Top);
            }
            finally
            {
                control.ResumeLayout();
            }

            // 結果一覧最小サイズ
            var resultListForm = (Form)this.ResultListForm;
            resultListForm.SuspendLayout();
            try
            {
                // 最大化解除
                resultListForm.WindowState = FormWindowState.Normal;

                // 初期状態のサイズと位置に戻す
                resultListForm.Location = new Point(0, (int)(mdiSize.Height * DocumentHeightRatio));
                // With the same 1000 x 800 area the result list goes to (0, 320) with size 976 x
                // 480, so the chart covers it except for a 24-pixel strip on the left.
                resultListForm.Size = new Size(mdiSize.Width - OverlapMargin, mdiSize.Height - resultListForm.Top);
            }
            finally
            {
                resultListForm.ResumeLayout();
            }

            // 配置後に表示順を調整しないとZ順が設定されない
            if (resultListForm.IsHandleCreated)
            {
                resultListForm.SendToBack();
            }
            // BringToFront and Focus are skipped while the chart has no window handle yet.
            if (control.IsHandleCreated)
            {
                control.BringToFront();
                control.Focus();
            }
        }

        #endregion
    }

    /// <summary>
    /// クローン向けのIM3DFactory
    /// </summary>
    internal class M3DDPOptionFactory : M3DOptionFactory
    {
        public M3DDPOptionFactory(IM3DFactory _baseFactory)
            : base(_baseFactory)
        {
        }

        /// <summary>
        /// ウインドウの生成
        /// </summary>
        /// <param name="_documentManager"></param>
        /// <returns></returns>
        public override WindowController CreateWindowController(DocumentManager _documentManager)
        {
            // The wrapped factory's window controller is never created; every document made
            // through this factory gets the DP lineup.
            return new DPWindowController(_documentManager);
        }
    }
}
