/*
 * Render suspension works either as a disposable scope or as suspend and resume calls keyed by a
 * lock object.
 */
using System;

namespace MiraTo.M3DApp.Common
{
	public interface IViewerControlRenderer
	{
		IDisposable SuspendRender();
		void SuspendRender(object lockObj);
		void ResumeRender(object lockObj);
		void Render();
	}
}
