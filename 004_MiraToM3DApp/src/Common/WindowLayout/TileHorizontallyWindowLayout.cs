/*
 * Arranges the document, chart and result-list forms as full-width horizontal bands inside the
 * main client area. FullDocument fills the client area with the document form and shrinks it by
 * the combined height of the visible sub-windows. LineupSubWindows docks the chart at the bottom
 * and stacks the result list above it, with heights taken from the application settings. Settings
 * wrappers are disposed once their heights are read.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common.WindowLayout
{
    /// <summary>
    /// TileHorizontally windows layout.
    /// </summary>
    public class TileHorizontallyWindowLayout : IWindowLayout
    {
        /// <summary>
        /// Smallest top offset for the result list when it is stacked above the chart.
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
            documentForm.SuspendLayout();
            try
            {
                documentForm.Location = new Point(0, 0);
                documentForm.Size = clientSize;

                // Visible sub-window bounds are united so that their combined vertical extent is
                // removed once, e.g. a result list at 300..600 and a chart at 600..800 unite to
                // height 500, leaving a document height of 300 in an 800-high client.
                Rectangle bounds = Rectangle.Empty;
                if (chartForm.Visible)
                {
                    if (bounds.IsEmpty) { bounds = chartForm.Bounds; }
                    else { bounds = Rectangle.Union(bounds, chartForm.Bounds); }
                }
                if (resultListForm.Visible)
                {
                    if (bounds.IsEmpty) { bounds = resultListForm.Bounds; }
                    else { bounds = Rectangle.Union(bounds, resultListForm.Bounds); }
                }

                // GraphChartForm のエリアを除去する。
                documentForm.Height -= bounds.Height;
            }
            finally
            {
                // Resumed in finally so that layout is never left suspended if a setter throws.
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

                {
                    // Only the result list's height is removed; its position is not consulted.
                    if (resultListForm.Visible) { documentForm.Height -= resultListForm.Height; }
                }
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
                // The chart is placed flush with the bottom of the client area, at the height
                // stored in settings.
                chartForm.Top = clientSize.Height - chartForm.Height;

                resultListForm.WindowState = FormWindowState.Normal;
                // Unlike the standard layout, the result list here spans the full client width.
                resultListForm.Width = clientSize.Width;
                resultListForm.Height = settings.ResultListFormSize.Height;
                resultListForm.Left = 0;


                // A hidden chart with a visible result list puts the result list at the bottom;
                // otherwise its top is the chart top minus its height, floored at 250, e.g. chart
                // top 300 and height 300 give 250.
                if (!chartForm.Visible && resultListForm.Visible)
                { resultListForm.Top = clientSize.Height - resultListForm.Height; }
                else
                { resultListForm.Top = System.Math.Max(chartForm.Top - resultListForm.Height, DocumentHeightMinimum); }

                if (chartForm.Visible) { chartForm.BringToFront(); }
                // Bringing the result list forward after the chart keeps it on top where they
                // overlap.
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
                // The result list alone is docked along the bottom edge at its stored height.
                resultListForm.Top = clientSize.Height - resultListForm.Height;

                if (resultListForm.Visible) resultListForm.BringToFront();
            }
        }

        #endregion
    }
}
