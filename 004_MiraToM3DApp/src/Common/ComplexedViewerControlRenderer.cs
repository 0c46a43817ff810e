/*
 * Combines a 3D and a 2D renderer behind one IViewerControlRenderer and forwards each call only to
 * the views that the document form's current mode shows. The D3 and D2 properties read the mode on
 * every access. For that reason the lock object made by SuspendRender records which renderers it
 * suspended and resumes exactly those, even if the mode changes in between. That lock object is
 * itself handed to each inner renderer as the key of its suspension.
 */
using System;
using MiraTo.M3DUI;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common
{
	public class ComplexedViewerControlRenderer : IViewerControlRenderer
	{
		private class RenderingLockObject : IDisposable
		{
			private IViewerControlRenderer d3 = null;
			private IViewerControlRenderer d2 = null;
			private bool isDisposed = false;

			public RenderingLockObject(IViewerControlRenderer _d3, IViewerControlRenderer _d2)
			{
				this.d3 = _d3;
				this.d2 = _d2;
			}

			public void Dispose()
			{
				if (this.isDisposed)
				{ return; }
				this.isDisposed = true;

				if (this.d3 != null)
				{
					// Passing this lock as the key lets each inner renderer match it against the
					// key it stored during SuspendRender.
					this.d3.ResumeRender(this);
				}

				if (this.d2 != null)
				{
					this.d2.ResumeRender(this);
				}

				this.d3 = null;
				this.d2 = null;
			}

			public void SuspendRender()
			{
				if (this.isDisposed)
				{ return; }

				if (this.d3 != null)
				{
					this.d3.SuspendRender(this);
				}
				if (this.d2 != null)
				{
					this.d2.SuspendRender(this);
				}
			}

			/// <summary>
			/// Clears the views so that a later Dispose does not resume the same lock a
			/// second time.
			/// </summary>
			public void Reset()
			{
				if (this.isDisposed)
				{ return; }
				this.d3 = null;
				this.d2 = null;
			}
		}

		public ComplexedViewerControlRenderer(IDocumentForm documentForm, IViewerControlRenderer d3Renderer, IViewerControlRenderer d2Renderer)
		{
			this.DocumentForm = documentForm;
			this.D3Renderer = d3Renderer;
			this.D2Renderer = d2Renderer;
		}

		private IDocumentForm DocumentForm { get; set; }
		private IViewerControlRenderer D3Renderer { get; }
		private IViewerControlRenderer D2Renderer { get; }
		private IViewerControlRenderer D3
		{
			get
			{
				// Returns null when the mode hides the 3D view, so the ?. calls below skip it.
				if (!this.DocumentForm.Mode.IsShowD3())
				{ return null; }
				return this.D3Renderer;
			}
		}
		private IViewerControlRenderer D2
		{
			get
			{
				if (!this.DocumentForm.Mode.IsShowD2())
				{ return null; }
				return this.D2Renderer;
			}
		}

		#region IViewerControlRenderer メンバ

		public IDisposable SuspendRender()
		{
			var objLock = new RenderingLockObject(this.D3, this.D2);
			objLock.SuspendRender();
			return objLock;
		}
		public void SuspendRender(object lockObj)
		{
			this.D3?.SuspendRender(lockObj);
			this.D2?.SuspendRender(lockObj);
			return;
		}

		public void ResumeRender(object objLock)
		{
			// A lock from SuspendRender resumes through the views it recorded. Any other key goes
			// to whichever views the mode shows now, which may differ from the views it was
			// suspended on.
			var renderingLock = objLock as RenderingLockObject;
			if (renderingLock != null)
			{
				// Resume the views recorded when the lock was taken, once only.
				renderingLock.Dispose();
				return;
			}
			this.D3?.ResumeRender(objLock);
			this.D2?.ResumeRender(objLock);
		}

		public void Render()
		{
			this.D3?.Render();
			this.D2?.Render();
		}

		#endregion
	}
}
