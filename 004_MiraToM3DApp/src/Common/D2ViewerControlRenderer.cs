/*
 * Defers repaints of a 2D viewer control while any suspension key is held, and queues a single
 * InvokeRender on the control's thread through BeginInvoke once no key remains. Requests made
 * while locked, or while a repaint is already queued, only set waitRender and fold into that one
 * call. The invokeRender flag stops a second call from being queued. Rectangles given to Render
 * are stored for a partial repaint. Render clears the store when given null or when rectangles are
 * already waiting, so the queued repaint then covers the whole control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common
{
    public class D2ViewerControlRenderer : ID2ViewerControlRenderer
    {
        private class RenderingLockObject : IDisposable
        {
            private IViewerControlRenderer renderer = null;
            private bool isDisposed = false;

            public RenderingLockObject(IViewerControlRenderer _renderer)
            {
                this.renderer = _renderer;
            }

            public void Dispose()
            {
                if (this.isDisposed)
                { return; }
                // Set before ResumeRender runs, so the Reset that ResumeRender calls back on this
                // object returns early.
                this.isDisposed = true;

                if (this.renderer != null)
                {
                    this.renderer.ResumeRender(this);
                }

                this.renderer = null;
            }
            /// <summary>
            /// Dropping the renderer means a later Dispose no longer calls ResumeRender, so a lock
            /// that was resumed directly is not resumed twice.
            /// </summary>
            public void Reset()
            {
                if (this.isDisposed)
                { return; }
                this.renderer = null;
            }
        }

        private MiraTo.M3DUI.D2View.D2ViewerCtrl d2Control = null;

        private bool invokeRender = false;
        private bool waitRender = false;

        private List<Object> renderLocks = new List<object>();

        /// <summary>
        /// Rectangles for the next partial repaint. InvokeRender leaves them in place, so Render
        /// clears stale ones before storing new ones.
        /// </summary>
        private System.Collections.Generic.List<System.Drawing.Rectangle> rcInvalidateWithRender = new System.Collections.Generic.List<System.Drawing.Rectangle>();

        public D2ViewerControlRenderer(MiraTo.M3DUI.D2View.D2ViewerCtrl d2Control)
        {
            this.d2Control = d2Control;
        }

        #region ID2ViewerControlRenderer メンバ

        public IDisposable SuspendRender()
        {
            RenderingLockObject objLock = new RenderingLockObject(this);
            this.SuspendRender(objLock);
            return objLock;
        }

        public void SuspendRender(object lockObj)
        {
            if (this.renderLocks.IndexOf(lockObj) >= 0)
            { return; }
            this.renderLocks.Add(lockObj);
        }

        public void ResumeRender(object lockObj)
        {
            (lockObj as RenderingLockObject)?.Reset();
            if (this.renderLocks.IndexOf(lockObj) < 0)
            { return; }
            this.waitRender = true;
            this.renderLocks.Remove(lockObj);
            if (this.renderLocks.Count <= 0 && !this.invokeRender)
            {
                this.invokeRender = true;
                this.d2Control.BeginInvoke(new MethodInvoker(this.InvokeRender));
            }
        }

        public void Render()
        {
            this.Render(null);
        }

        public void Render(System.Drawing.Rectangle[] rcInvalidate)
        {
            this.waitRender = true;

            // Example: Render(A) while locked stores A. A second Render(B) before the repaint runs
            // finds A stored and clears it, so the repaint covers the whole control.
            if (rcInvalidate == null || this.rcInvalidateWithRender.Any())
            {
                this.rcInvalidateWithRender.Clear();
            }
            else
            {
                this.rcInvalidateWithRender.AddRange(rcInvalidate);
            }

            if (this.renderLocks.Count <= 0 && !this.invokeRender)
            {
                // Replaces anything stored, including rectangles left from the previous repaint,
                // with exactly this call's rectangles.
                if (this.rcInvalidateWithRender.Any())
                {
                    this.rcInvalidateWithRender.Clear();
                }

                if (rcInvalidate != null)
                {
                    this.rcInvalidateWithRender.AddRange(rcInvalidate);
                }

                this.invokeRender = true;
                this.d2Control.BeginInvoke(new MethodInvoker(this.InvokeRender));
            }
        }

        /// <summary>
        /// Drops a key without requesting a repaint itself. A repaint is queued only if a Render or
        /// ResumeRender has already left waitRender set.
        /// </summary>
        public void CancelSuspend(object lockObj)
        {
            if (this.renderLocks.IndexOf(lockObj) < 0)
            { return; }
            this.renderLocks.Remove(lockObj);
            if (this.renderLocks.Count <= 0 && !this.invokeRender && this.waitRender)
            {
                this.invokeRender = true;
                this.d2Control.BeginInvoke(new MethodInvoker(this.InvokeRender));
            }
        }

        #endregion

        /// <summary>
        /// Runs on the control's thread. A hidden control skips drawing, but the flags are still
        /// cleared so later requests can queue again.
        /// </summary>
        protected virtual void InvokeRender()
        {
            if (this.d2Control.Visible)
            {
                if (this.rcInvalidateWithRender.Any())
                {
                    this.d2Control.Render(this.rcInvalidateWithRender.ToArray());
                    this.d2Control.Update();
                }
                else
                {
                    this.d2Control.Render();
                    this.d2Control.Refresh();
                }
            }
            this.invokeRender = false;
            this.waitRender = false;
        }
    }
}
