/*
 * Connects the 3D mouse watcher to the application's main window and creates per-view device
 * objects. Initialize wraps the main window in an adapter and hands it to the watcher only once.
 * The two factory methods return a device only while the watcher reports Enabled; otherwise they
 * return null, and callers must handle that.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.Device.D3connexion;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.D3View.OperationDevice.D3connexion;
using MiraTo.M3DUI.D3View;


namespace MiraTo.M3DApp.D3View.OperationDevice
{
	public class D3ViewOperationDeviceManager
	{
		/// <summary>
		/// Adapter that re-raises the wrapped window's message and handle events with itself as
		/// sender, so the watcher sees only the interface.
		/// </summary>
		private class D3connexion3DMouseWindow : ID3connexion3DMouseWindow
		{
			private D3MMainWrapperWindow window;

			public D3connexion3DMouseWindow(D3MMainWrapperWindow window)
			{
				this.window = window;
				this.window.WindowMessage += OnWindowMessage;
				this.window.HandleCreated += (sender, e) =>
				{
					if (HandleCreated != null)
						HandleCreated.Invoke(this, EventArgs.Empty);
				};
				this.window.HandleDestroyed += (sender, e) =>
				{
					if (HandleDestroyed != null)
						HandleDestroyed.Invoke(this, EventArgs.Empty);
				};
			}

			#region ID3connexion3DMouseWindow

			public event WndProcEventHandler WindowMessage;
			public event EventHandler HandleCreated;
			public event EventHandler HandleDestroyed;

			public IntPtr Handle
			{
				get { return window.Handle; }
			}

			#endregion

			/// <summary>
			/// The message is passed by ref, so changes that handlers make to it reach the wrapped
			/// window's handler.
			/// </summary>
			private void OnWindowMessage(ref Message m)
			{
				if (WindowMessage != null)
					WindowMessage(ref m);
			}
		}


		public static void Initialize(D3MMainWrapperWindow mainWindow)
		{
			if (!D3connexion3DMouseWatcher.Initialized)
			{
				D3connexion3DMouseWatcher.Initialize(new D3connexion3DMouseWindow(mainWindow));
			}
		}

		public static ID3ViewOperationDevice CreateD3ViewOperationDevice(MiraTo.D3Viewer.Core.D3ViewerControl d3ViewControl)
		{
			if (D3connexion3DMouseWatcher.Enabled)
			{
				return new D3ViewOperationD3connexion3DMouse(d3ViewControl);
			}

			return null;
		}

		internal static ID3ViewCommandDevice CreateD3ViewCommandDevice(Control control, D3ViewCommandSet commands)
		{
			if (D3connexion3DMouseWatcher.Enabled)
			{
				return new D3ViewCommandD3connexion3DMouse(control, commands);
			}

			return null;
		}
	}
}
