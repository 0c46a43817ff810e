/*
 * Defers rendering of a 3D viewer control while any suspension key is held. The control is
 * suspended with the first key and resumed through one BeginInvoke call once the last key is
 * released. Render queues a plain redraw only when no key is held and nothing is queued, and the
 * beginInvoke flag stops a call from being queued twice. Callbacks registered with WaintRender run
 * once on the control's next Renderd event and are then discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Viewer.Core;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common
{
	public class D3ViewerControlRenderer : ID3ViewerControlRenderer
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
				this.isDisposed = true;

				if (this.renderer != null)
				{
					this.renderer.ResumeRender(this);
				}

				this.renderer = null;
			}
			public void Reset()
			{
				if (this.isDisposed)
				{ return; }
				this.renderer = null;
			}
		}
		private class RenderCallback
		{
			public RenderCallback(Action<object> callback, object callbackArgs)
			{
				this.Callback = callback;
				this.CallbackArgs = callbackArgs;
			}
			public Action<object> Callback;
			public object CallbackArgs;
		}

		private D3ViewerControl d3Control = null;

		/// <summary>
		/// beginInvoke means a call to InvokeRender is queued. waitInvokeResume means that queued
		/// call must resume the suspended control rather than simply render.
		/// </summary>
		private bool beginInvoke = false;
		private bool waitInvokeResume = false;

		private List<object> renderLocks = new List<object>();
		private List<RenderCallback> renderWaiting = new List<RenderCallback>();

		public D3ViewerControlRenderer(D3ViewerControl d3Control)
		{
			this.d3Control = d3Control;

			this.d3Control.Renderd += new EventHandler(d3Control_Renderd);
		}

        public Boolean IsRenderSuspending => d3Control.IsRenderSuspending;

		#region IViewerControlRenderer メンバ

		public IDisposable SuspendRender()
		{
			RenderingLockObject objLock = new RenderingLockObject(this);
			this.SuspendRender(objLock);
			return objLock;
		}

		public void SuspendRender(object lockObj)
		{
			// Duplicate keys are ignored, so a single ResumeRender with that key releases it.
			if (this.renderLocks.IndexOf(lockObj) < 0)
			{
				this.renderLocks.Add(lockObj);
			}
			if (!this.d3Control.IsRenderSuspending)
			{
				this.d3Control.SuspendRender();
            }
        }
        

		public void ResumeRender(object lockObj)
		{
			(lockObj as RenderingLockObject)?.Reset();

			if (this.renderLocks.IndexOf(lockObj) < 0)
			{
				return;
			}
			this.waitInvokeResume = true;
			this.renderLocks.Remove(lockObj);
			if (this.renderLocks.Count <= 0 && !this.beginInvoke)
			{
				this.beginInvoke = true;
				this.d3Control.BeginInvoke(new MethodInvoker(this.InvokeRender));
			}
		}

		public void Render()
		{
			// Unlike ResumeRender, this leaves waitInvokeResume alone, so unless a resume is
			// already owed the queued call only renders.
			if (this.renderLocks.Count <= 0 && !this.beginInvoke)
			{
				this.beginInvoke = true;
				this.d3Control.BeginInvoke(new MethodInvoker(this.InvokeRender));
			}
		}

		public void WaintRender(Action<object> callback, object callbackArgs)
		{
			foreach (RenderCallback c in this.renderWaiting)
			{
				// A request counts as a duplicate only when the method, the target and the
				// arguments (compared by object.Equals) all match. The same callback with
				// different arguments is therefore kept twice.
				if (c.Callback.Method.Equals(callback.Method)
					&& c.Callback.Target == callback.Target
					&& object.Equals(c.CallbackArgs, callbackArgs))
				{
					return;
				}
			}
			this.renderWaiting.Add(new RenderCallback(callback, callbackArgs));
		}

		#endregion

		protected virtual void InvokeRender()
		{
			if (this.d3Control.Visible)
			{
				if (this.beginInvoke)
				{
					if (this.waitInvokeResume)
					{
						this.d3Control.ResumeRender();
					}
					else
					{
						this.d3Control.Render();
					}
				}
			}
			else
			{
				// A hidden control is not drawn; its pending suspension is cancelled instead.
				this.d3Control.CancelSuspendRender();
            }
			this.waitInvokeResume = false;
			this.beginInvoke = false;
		}

		private void d3Control_Renderd(object sender, EventArgs e)
		{
			if (this.renderWaiting.Count > 0)
			{
				foreach (RenderCallback c in this.renderWaiting)
				{
					c.Callback(c.CallbackArgs);
				}
				this.renderWaiting.Clear();
			}
		}
	}
}
