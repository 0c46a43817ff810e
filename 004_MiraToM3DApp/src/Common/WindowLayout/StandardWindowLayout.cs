/*
 * Arranges the document, chart and result-list child forms inside the main client area in a
 * stacked layout. The FullDocument overloads size the document form to the client area and
 * subtract space for visible sub-windows. The LineupSubWindows overloads dock the sub-windows
 * along the bottom, using heights read from the application settings. Each settings wrapper is
 * disposed once its heights are read.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common.WindowLayout
{
    /// <summary>
    /// Standard windows layout.
    /// </summary>
    public class StandardWindowLayout : IWindowLayout
    {
        /// <summary>
        /// Smallest top offset allowed for the result-list form when it is stacked above the chart,
        /// so at least this many pixels stay above it.
        /// </summary>
        private const int DocumentHeightMinimum = 250;

        #region IWindowLayout メンバ

        /// <summary>
        /// Full size document in document form.
        /// </summary>
        /// <param name="clientSize">Size of m3dw client.</param>
        /// <param name="documentForm">Document form.</param>
        /// <param name="chartForm">Profile form.</param>
        /// <param name="resultListForm">Point list form.</param>
        public void FullDocument(Size clientSize, Form documentForm, Form chartForm, Form resultListForm)
        {
            // Layout is suspended while location and size change, and it is resumed in the finally
            // block even if a setter throws.
            documentForm.SuspendLayout();
            try
            {
                documentForm.Location = new Point(0, 0);
                documentForm.Size = clientSize;

                Rectangle bounds = Rectangle.Empty;
                // Only the chart form's bounds are considered here; bounds stays empty when the
                // chart is hidden, so nothing is subtracted.
                if (chartForm.Visible)
                {
                    if (bounds.IsEmpty) { bounds = chartForm.Bounds; }
                    else { bounds = Rectangle.Union(bounds, chartForm.Bounds); }
                }

                // GraphChartForm のエリアを除去する。
                documentForm.Height -= bounds.Height;
            }
            finally
            {
                documentForm.ResumeLayout();
            }
        }

        /// <summary>
        /// ドキュメント フォームを全画面表示する。
        /// </summary>
        /// <param name="clientSize">M3DWフォームのクライアント領域のサイズ。</param>
        /// <param name="documentForm">ドキュメント フォーム。</param>
        /// <param name="resultListForm">結果フォーム。</param>
        public void FullDocument(Size clientSize, Form documentForm, Form resultListForm)
        {
            documentForm.SuspendLayout();
            try
            {
                documentForm.Location = new Point(0, 0);
                documentForm.Size = clientSize;
            }
            finally
            {
                documentForm.ResumeLayout();
            }
        }

        /// <summary>
        /// LineupSubWindow.
        /// </summary>
        /// <param name="clientSize">Client size.</param>
        /// <param name="chartForm">Profile form.</param>
        /// <param name="resultListForm">Point list form.</param>
        public void LineupSubWindows(Size clientSize, Form chartForm, Form resultListForm)
        {
            using (SettingsWrapper settings = M3DSettings.CreateNew())
            {
                // set the form size
                chartForm.WindowState = FormWindowState.Normal;
                chartForm.Width = clientSize.Width;
                chartForm.Height = settings.ChartFormSize.Height;
                chartForm.Left = 0;
                // The chart spans the full width at the bottom, e.g. a client height of 800 and a
                // chart height of 200 give Top 600.
                chartForm.Top = clientSize.Height - chartForm.Height;

                resultListForm.WindowState = FormWindowState.Normal;
                // The result list takes the left half of the client width.
                resultListForm.Width = clientSize.Width / 2;
                resultListForm.Height = settings.ResultListFormSize.Height;
                resultListForm.Left = 0;

                // With only the result list visible, it sits at the bottom; otherwise it stacks
                // above the chart, e.g. chart Top 600 and height 300 give 300, but a computed 100
                // is raised to 250.
                if (!chartForm.Visible && resultListForm.Visible)
                { resultListForm.Top = clientSize.Height - resultListForm.Height; }
                else
                { resultListForm.Top = System.Math.Max(chartForm.Top - resultListForm.Height, DocumentHeightMinimum); }

                // The result list is brought forward last, so it ends up above the chart.
                if (chartForm.Visible) { chartForm.BringToFront(); }
                if (resultListForm.Visible) { resultListForm.BringToFront(); }
            }
        }

        /// <summary>
        /// ウィンドウを整列する。
        /// </summary>
        /// <param name="clientSize">M3DWフォームのクライアント領域のサイズ。</param>
        /// <param name="resultListForm">結果フォーム。</param>
        public void LineupSubWindows(Size clientSize, Form resultListForm)
        {
            using (SettingsWrapper settings = M3DSettings.CreateNew())
            {
                resultListForm.WindowState = FormWindowState.Normal;
                resultListForm.Width = clientSize.Width;
                resultListForm.Height = settings.ResultListFormSize.Height;
                resultListForm.Left = 0;
                // Without a chart, the result list fills the full width along the bottom edge.
                resultListForm.Top = clientSize.Height - resultListForm.Height;

                if (resultListForm.Visible) resultListForm.BringToFront();
            }
        }

        #endregion
    }
}
