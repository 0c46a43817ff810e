/*
 * Carries a mouse event together with the matching position on the image. The base arguments copy
 * button, click count, position and wheel delta from the source event, which is kept as Src.
 * ImageX and ImageY hold the image coordinates the caller passes in.
 */
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
    public class D2MouseEventArgs : MouseEventArgs
    {
        private int m_iImageX;
        private int m_iImageY;
        private MouseEventArgs m_src;   // もとのMouseEventsArgsの保存場所

        public D2MouseEventArgs(MouseEventArgs e, int imageX, int imageY)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            m_src = e;
            m_iImageX = imageX;
            m_iImageY = imageY;
        }

        /// <summary>
        /// もとのMouseEventsArgs取得します。
        /// </summary>
        public MouseEventArgs Src
        {
            get { return m_src; }
        }

        /// <summary>
        /// Image上のX座標
        /// </summary>
        public int ImageX
        {
            get { return m_iImageX; }
        }

        /// <summary>
        /// Image上のY座標
        /// </summary>
        public int ImageY
        {
            get { return m_iImageY; }
        }
    }
}
