/*
 * Launches an application and then polls for its window by class name. It raises
 * FindApplicationWindow when a handle appears or changes, and LostApplicationWindow when the
 * handle becomes zero. Polling uses a Windows Forms timer, so ticks arrive through the message
 * loop of the owning thread and only between Start and Stop. Execute and each tick both write the
 * shared hWnd field, and Send uses it as the target window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MiraTo.Imaging.Iac
{
	public class ApplicationWatcher : IDisposable
	{
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr VsiFindApplicationWindow(IntPtr className);
		
		private ApplicationExecuterData appExecData = new ApplicationExecuterData();
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		private IntPtr hWnd = IntPtr.Zero;

		public ApplicationWatcher()
		{
			timer.Tick += new EventHandler(timer_Tick);
			// Polls once every 1000 ms.
			timer.Interval = 1000;
		}

		#region IDisposable メンバ
		public void Dispose()
		{
			Stop();
			timer.Dispose();
		}
		#endregion

		public string ApplicationPath
		{
			get { return this.appExecData.ApplicationPath;  }
			set { this.appExecData.ApplicationPath = value; }
		}

		public string ClassName
		{
			get { return this.appExecData.ClassName;  }
			set { this.appExecData.ClassName = value; }
		}

		public bool IsFindedWindow
		{
			get { return hWnd != IntPtr.Zero; }
		}

		public IntPtr HWND
		{
			get { return this.hWnd; }
		}

		public event System.EventHandler FindApplicationWindow; 
		public event System.EventHandler LostApplicationWindow; 

		public void Execute()
		{
			SingleApplicationExecuter execApp = new SingleApplicationExecuter();
			execApp.Execute(appExecData);
			// Because Execute already stores the handle, a later tick that finds that same window
			// raises no event.
			this.hWnd = execApp.HWND;
		}

		public void Send(FileTransferApplicationData data)
		{
			AbsApplicationDataTransfer appDataTrans = new AbsApplicationDataTransfer();
			appDataTrans.Send(hWnd, data);
		}

		public void Start()
		{
			this.timer.Start();
		}

		public void Stop()
		{
			this.timer.Stop();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			IntPtr beforeHWND = this.hWnd;
			// The class name is copied into unmanaged UTF-16 memory for the native lookup and
			// freed in finally, even if the call throws.
			IntPtr classPtr = Marshal.StringToHGlobalUni(appExecData.ClassName);
			try
			{
				hWnd = VsiFindApplicationWindow(classPtr);
			}
			finally
			{
				Marshal.FreeHGlobal(classPtr);
			}
			// Events fire only on a change: the same handle twice raises nothing, while a switch
			// from one nonzero handle to another raises FindApplicationWindow again.
			if (hWnd == beforeHWND)
			{
				return;
			}

			if (hWnd == IntPtr.Zero)
			{
				if (LostApplicationWindow != null)
				{
					LostApplicationWindow(this, EventArgs.Empty);
				}
			}
			else
			{
				if (FindApplicationWindow != null)
				{
					FindApplicationWindow(this, EventArgs.Empty);
				}
			}
		}
	}
}
