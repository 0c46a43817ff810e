/*
 * A disposable device that raises Operating and Operated and reports IsOperating.
 */
using System;

namespace MiraTo.M3DApp.D3View.OperationDevice
{
	public interface ID3ViewOperationDevice : IDisposable
	{
		event EventHandler Operating;
		event EventHandler Operated;

		bool IsOperating { get; }

		void Initialize();
		void Uninitialize();
	}
}
