/*
 * Connects one process-wide 3D mouse to one window and passes its events to listeners. All state
 * except each instance's listener is static. Initialize(window) may run only once. It creates the
 * device when the window handle exists, or else as soon as the handle is created, and then hooks
 * the window's message stream. Each watcher instance registers its listener on construction and
 * removes it on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    internal class D3connexion3DMouseWatcher : IDisposable
    {
		private static bool initialized = false;

		static D3connexion3DMouse mouse = null;

        static D3xMouseEvent mouseEvent = new D3xMouseEvent();

		static List<ID3connexion3DMouseListener> listeners = new List<ID3connexion3DMouseListener>();

		static ID3connexion3DMouseWindow window;

		ID3connexion3DMouseListener listener;

		/// <param name="listener"></param>
		public D3connexion3DMouseWatcher(ID3connexion3DMouseListener listener)
		{
			this.listener = listener;
			// Inserted at the front, so the most recently created watcher is offered each event
			// first.
			listeners.Insert(0,this.listener);
		}

		public void Dispose()
		{
			listeners.Remove(listener);
		}

		public static bool Initialized
		{
			get { return initialized; }
		}

		public static bool Enabled
		{
			get { return window != null; }
		}

		public static void Initialize(ID3connexion3DMouseWindow window)
		{
			// A second call throws InvalidOperationException, even if the first setup failed.
			if (initialized)
				throw new InvalidOperationException();
			initialized = true;

			D3connexion3DMouseWatcher.window = window;

			if (D3connexion3DMouseWatcher.window.Handle != IntPtr.Zero)
			{
				Initialize();
				return;
			}
			else
			{
				D3connexion3DMouseWatcher.window.HandleCreated += delegate(object s, EventArgs e)
				{
					Initialize();
				};
			}
		}

		static void Initialize()
		{
			try
			{
				mouse = new D3connexion3DMouse(window.Handle, Application.ProductName);

				uint[] buttonNumbers = D3connexion3DMouse.ButtonNumbers;
				int number = 0;
				foreach (uint buttonNumber in buttonNumbers)
				{
					D3xMouseFunctions function = D3xMouseFunctions.Undefined;
					// Counts the buttons whose assignment reads back as Undefined. Unless that
					// count equals the device's button count, every button is assigned to
					// Application. With 2 buttons both Undefined nothing changes; if one has
					// another function, both are reassigned.
					if (mouse.GetButtonFunction(buttonNumber, ref function) &&
						function == D3xMouseFunctions.Undefined)
					{
						number++;
					}
				}

				if (number != mouse.DeviceInformation.NumberOfButtons)
				{
					foreach (uint buttonNumber in buttonNumbers)
					{
						mouse.SetButtonAssignment(buttonNumber, D3xMouseFunctions.Application);
					}
				}
			}
			catch
			{
                // Any failure, including a missing native library, clears window. Enabled then
                // reports false and no handlers are attached.
                window = null;
                return;
			}

			window.HandleDestroyed += delegate(object s, EventArgs e)
			{
				if (mouse != null)
				{
					mouse.Dispose();
					mouse = null;
				}
			};

			window.WindowMessage += new MiraTo.M3DApp.Common.Forms.WndProcEventHandler(window_WindowMessage);
		}

		static void window_WindowMessage(ref Message m)
		{
			if (mouse == null)
				return;

			// D3connexion3DMouseWatcher.mouse.GetEventは継続的に返さないといけないらしい。
            if (mouse.GetEvent(m.Msg, m.WParam, m.LParam, ref mouseEvent))
			{
				// The first listener that returns true consumes the event: Result is set to 1 and
				// the remaining listeners are skipped.
				foreach (var listener in listeners)
				{
                    if (listener.Proc(ref mouseEvent))
					{
						m.Result = (IntPtr)1;
						return;
					}
				}
			}
		}
    }
}
