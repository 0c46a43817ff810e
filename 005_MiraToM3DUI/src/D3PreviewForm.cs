/*
 * Shows a 3D viewer control handed in by the caller in a small window and gives it back through
 * D3ViewerControl. The form never creates a viewer. It docks the given one to fill the client
 * area, so the viewer resizes with the window.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 3Dのプレビューを表示するウィンドウ。渡された3Dビューアをウィンドウいっぱいに表示します。
    /// </summary>
    public class D3PreviewForm : Form, ID3PreviewForm
    {
        private readonly D3ViewerControl d3ViewerControl;

        public D3PreviewForm(D3ViewerControl _d3ViewerControl)
        {
            this.Text = Application.ProductName;
            this.ClientSize = new Size(480, 360);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // The caller's control is stored as given. A WinForms control has only one parent, so
            // adding it here takes it out of any container that held it before.
            this.d3ViewerControl = _d3ViewerControl;
            this.d3ViewerControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.d3ViewerControl);
        }

        /// <summary>
        /// プレビューの3Dビューア
        /// </summary>
        public D3ViewerControl D3ViewerControl
        {
            get { return this.d3ViewerControl; }
        }
    }
}
