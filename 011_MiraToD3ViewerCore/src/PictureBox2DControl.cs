/*
 * A PictureBox subclass that paints a 2D model through its owning viewer and maps points between
 * screen pixels and model image coordinates. Painting is handed to the owner's Draw2DModel only
 * when an image is present and the owner has not stopped painting. Any exception during painting
 * is logged and recorded in IsPainting instead of propagating. Coordinate conversion goes through
 * a scale converter between the owner's view size and the model's image size, and ScreenToModel
 * also clamps its result into the image. Other controls can be registered so that their mouse
 * events are rebased into this control's client coordinates and raised here when they fall inside
 * its bounds; all registrations are undone on disposal.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using MiraTo.D3Viewer.Core.Logging;
using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// D2Viewerの描画制御を行う
    /// </summary>
    internal class PictureBox2DControl : PictureBox
    {
        /// <summary>
        /// ModelToScreen and OnPaint read the owner without checking it first; only ScreenToModel
        /// tolerates null.
        /// </summary>
        private D2ViewerControl m_pOwner;
        /// <summary>
        /// Starts true, becomes false after a paint throws, and becomes true again after the next
        /// paint that completes.
        /// </summary>
        private bool m_isPainting;
        /// <summary>
        /// Controls whose mouse events are forwarded here, kept so they can be detached on dispose.
        /// </summary>
        private List<Control> m_mouseEventHook;

        #region プロパティ

        /// <summary>
        /// 持ち主を取得します。
        /// </summary>
        public D2ViewerControl Owner
        {
            get { return m_pOwner; }
            set { m_pOwner = value; }
        }

        /// <summary>
        /// 描画中かどうか
        /// </summary>
        public bool IsPainting
        {
            get { return m_isPainting; }
        }

        #endregion

        public PictureBox2DControl()
        {
            m_pOwner = null;

            // If setup throws, the control is disposed before the exception is rethrown, so a
            // half-built control is not left holding resources.
            try
            {
                // ちらつきを抑えるのに使用
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.UserPaint, true);

                m_isPainting = true;

                m_mouseEventHook = new List<Control>();

            }
            catch (Exception)
            {
                base.Dispose(true);
                throw;
            }
        }

        #region PictureBox2DControlのメソッド

        /// <summary>
        /// マウスイベントのフック処理の解除
        /// </summary>
        private void RemoveMouseEventHook()
        {
            // Detaches every registered control and empties the list; it is called from Dispose.
            foreach (Control c in m_mouseEventHook)
            {
                c.MouseDown -= this.HookMouseDown;
                c.MouseUp -= this.HookMouseUp;
                c.MouseMove -= this.HookMouseMove;
                c.MouseWheel -= this.HookMouseWheel;
            }

            m_mouseEventHook.Clear();
        }

        /// <summary>
        /// モデル座標系のPointをスクリーン座標系に変換します。
        /// </summary>
        /// <param name="point">モデル座標系の座標</param>
        /// <returns>変換後の座標</returns>
        public Point ModelToScreen(Point point)
        {
            Size scrSize = m_pOwner.ImageViewSize;

            CoordinateScaleConverter converter = new CoordinateScaleConverter(
                0, m_pOwner.D3ViewerData.ModelData.ImageWidth,
                0, m_pOwner.D3ViewerData.ModelData.ImageHeight,
                0, scrSize.Width, 0, scrSize.Height);

            return converter.Convert(point);
        }

        /// <summary>
        /// スクリーン座標系のPointをモデル座標系に変換します。
        /// </summary>
        /// <param name="point">スクリーン座標系の座標</param>
        /// <returns>変換後の座標</returns>
        public Point ScreenToModel(Point point)
        {
            // Without an owner there are no sizes to map between, so the origin is returned.
            if (null == m_pOwner) return Point.Empty;

            int imgWidth = m_pOwner.D3ViewerData.ModelData.ImageWidth;
            int imgHeight = m_pOwner.D3ViewerData.ModelData.ImageHeight;

            Point p;
            Size scrSize = m_pOwner.ImageViewSize;
            CoordinateScaleConverter converter = new CoordinateScaleConverter(
                0, scrSize.Width,
                0, scrSize.Height,
                0, imgWidth, 0, imgHeight);

            p = converter.Convert(point);

            // Clamping keeps the result inside [0, width-1]: with a 640-pixel-wide image, an X of
            // 700 becomes 639 and -5 becomes 0; with a zero width, X ends up as -1.
            if (p.X < 0)
                p.X = 0;
            if (p.X >= imgWidth)
                p.X = imgWidth - 1;

            if (p.Y < 0)
                p.Y = 0;
            if (p.Y >= imgHeight)
                p.Y = imgHeight - 1;

            return p;
        }

        /// <summary>
        /// マウスイベントを処理するコントロールを登録します。
        /// </summary>
        /// <param name="control">登録するコントロール</param>
        public void AddMouseEventHook(Control control)
        {
            // Registering the same control twice adds its handlers twice and two list entries;
            // each RemoveMouseEventHook(control) call then removes one of each.
            control.MouseDown += this.HookMouseDown;
            control.MouseUp += this.HookMouseUp;
            control.MouseMove += this.HookMouseMove;
            control.MouseWheel += this.HookMouseWheel;

            m_mouseEventHook.Add(control);
        }
           
        /// <summary>
        /// マウスイベントを処理するコントロールを登録から解除します。
        /// </summary>
        /// <param name="control">登録を解除するコントロール</param>
        public void RemoveMouseEventHook(Control control)
        {
            control.MouseDown -= this.HookMouseDown;
            control.MouseUp -= this.HookMouseUp;
            control.MouseMove -= this.HookMouseMove;
            control.MouseWheel -= this.HookMouseWheel;

            m_mouseEventHook.Remove(control);
        }

        #region PictureBox2DControlで悪さをしているメソッド

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                // While the owner stops painting, nothing is drawn, yet IsPainting is still set to
                // true afterwards.
                if (!m_pOwner.IsStopPainting)
                {
                    base.OnPaint(pe);

                    // The model is drawn only when an image is assigned.
                    if (Image != null)
                    {
                        if (m_pOwner != null)
                            m_pOwner.Draw2DModel(pe);
                    }
                }
                m_isPainting = true;

            }
            catch (Exception ex)
            {
                // Drawing errors are swallowed here, logged when a logger exists, and exposed only
                // through IsPainting.
                m_isPainting = false;

                if (D3ViewerLogger.Logger != null)
                {
                    D3ViewerLogger.Logger.WriteExceptionInfo(ex);
                }
            }
        }

        /// <summary>
        /// Skipping the background erase avoids a separate fill before OnPaint, which together with
        /// the double-buffer styles reduces flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pEvent)
        {
            /** なにもしないよ */
        }

        #endregion

        #region デバッグ用

        protected void DebugStart(string str)
        {
        }

        protected void DebugEnd()
        {
        }

        protected void DebugWriteLine(string str)
        {
        }

        #endregion

        #endregion

        #region MouseEventExを使用したときの問題へのワークアラウンド
        // MouseEventExを使用して生成されたコントロールに問題があるらしく、
        // それへのワークアラウンド

        private void HookMouseDown(object sender, MouseEventArgs e)
        {
            // The sender's point goes through screen space into this control's client space;
            // events that land outside this control are dropped.
            MouseEventArgs me = this.MouseEventArgsToClient((Control)sender, e);
            // ClientRectangle and the point are both in client coordinates.
            if (this.ClientRectangle.Contains(me.Location))   OnMouseDown(me);
        }

        private void HookMouseUp(object sender, MouseEventArgs e)
        {
            MouseEventArgs me = this.MouseEventArgsToClient((Control)sender, e);
            if (this.ClientRectangle.Contains(me.Location)) OnMouseUp(me);
        }

        private void HookMouseMove(object sender, MouseEventArgs e)
        {
            MouseEventArgs me = this.MouseEventArgsToClient((Control)sender, e);
            if (this.ClientRectangle.Contains(me.Location)) OnMouseMove(me);
        }

        private void HookMouseWheel(object sender, MouseEventArgs e)
        {
            MouseEventArgs me = this.MouseEventArgsToClient((Control)sender, e);
            if (this.ClientRectangle.Contains(me.Location)) OnMouseWheel(me);
        }

        private MouseEventArgs MouseEventArgsToClient(Control control, MouseEventArgs e)
        {
            Point p = control.PointToScreen(e.Location);
            Point pp = this.PointToClient(p);
            // Button, click count and wheel delta are carried over unchanged; only the position is
            // rebased.
            return new MouseEventArgs(e.Button, e.Clicks, pp.X, pp.Y, e.Delta);
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// On the finalizer path the hook list is left alone and only the base class is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                try
                {
                    // The finally block makes sure base disposal still runs if detaching the hooks
                    // throws.
                    RemoveMouseEventHook();
                }
                finally
                {
                    // 親クラスのDisposeを呼び出す。
                    base.Dispose(disposing);
                }
            }
            else
            {
                // ファイナライザからの呼び出し
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
