// Stand-in for the microscope's COM server (TorsaTro), which is not had here: the Epi shutter,
// open or closed, and opened for a time by OpenWithTimer.
using System.Threading;
using TorsaTro;

namespace TorsaTroDevice
{
	/// <summary>
	/// Epi shutter. OpenWithTimer opens it and closes it again after lTimer milliseconds.
	/// </summary>
	public class ShutterDevice : Accessory, EpiShutter
	{
		private Timer closeTimer;

		public ShutterDevice(string name) : base(name)
		{
		}

		public bool IsOpen { get; private set; }

		public void Open()
		{
			SetOpen(true);
		}

		public void Close()
		{
			SetOpen(false);
		}

		public void OpenWithTimer(int lTimer)
		{
			SetOpen(true);
			closeTimer = new Timer(state => Close(), null, lTimer, Timeout.Infinite);
		}

		private void SetOpen(bool open)
		{
			IsOpen = open;
			Report(open ? "open" : "closed");
		}
	}
}
