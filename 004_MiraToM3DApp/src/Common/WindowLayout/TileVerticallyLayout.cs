using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common.WindowLayout
{
    /// <summary>
    /// TileVerticallyLayout windows layout.
    /// </summary>
    public class TileVerticallyLayout : IWindowLayout
    {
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
                // Set the value
                documentForm.Bounds = new Rectangle(new Point(0, 0), clientSize);

                // Gets chartForm visible
                if (chartForm.Visible)
                {
                    // The document ends where the chart begins, so this depends on the chart
                    // having already been placed at the bottom.
                    documentForm.Height = chartForm.Top;
                }

                // Gets resultListForm visible
                if (resultListForm.Visible)
                {
                    // The document starts at the result list's right edge and fills the rest of
                    // the width, for example 1920 - 960 = 960.
                    documentForm.Left = resultListForm.Right;
                    documentForm.Width = clientSize.Width - resultListForm.Right;
                }
            }
            finally
            {
                // Resume layout of the document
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
            // Execute this method. (TileHorizontalyWindowLayout class)
            new TileHorizontallyWindowLayout().FullDocument(clientSize, documentForm, resultListForm);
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
                // Set the size for chartForm
                chartForm.WindowState = FormWindowState.Normal;
                chartForm.Width = clientSize.Width;
                chartForm.Height = settings.ChartFormSize.Height;
                chartForm.Left = 0;
                chartForm.Top = clientSize.Height - chartForm.Height;

                // Set the size for resultListForm
                resultListForm.WindowState = FormWindowState.Normal;
                // The result list sits in the top-left column beside the document and above the
                // chart.
                resultListForm.Location = new Point(0, 0);
                resultListForm.Width = clientSize.Width / 2;

                // Get the chartForm bool
                if (resultListForm.Visible == chartForm.Visible)
                {
                    // When both forms are hidden, this still takes the chart's Top, which holds
                    // even though the chart is hidden.
                    resultListForm.Height = chartForm.Top;
                }
                else
                {
                    // A result list shown without the chart fills the full client height.
                    resultListForm.Height = chartForm.Visible ? chartForm.Top : clientSize.Height;
                }

                // Check for window visible
                if (chartForm.Visible)
                    chartForm.BringToFront();
                if (resultListForm.Visible)
                    resultListForm.BringToFront();
            }
        }

        /// <summary>
        /// ウィンドウを整列する。
        /// </summary>
        /// <param name="clientSize">M3DWフォームのクライアント領域のサイズ。</param>
        /// <param name="resultListForm">結果フォーム。</param>
        public void LineupSubWindows(Size clientSize, Form resultListForm)
        {
            // Execute this method. (TileHorizontalyWindowLayout class)
            new TileHorizontallyWindowLayout().LineupSubWindows(clientSize, resultListForm);
        }
        #endregion
    }
}
