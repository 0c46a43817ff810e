// Stand-in for the microscope's COM server (TorsaTro), which is not had here: the common part of
// every accessory. There is no COM under Mono, so these classes implement the interop interfaces.
using TorsaTro;

namespace TorsaTroDevice
{
	/// <summary>
	/// One accessory of the stand-in microscope. A change of state is reported through
	/// _OnStatusChanged, which raises the _IDeviceEvents event.
	/// </summary>
	public abstract class Accessory : _IDeviceEvents_Event
	{
		public event _IDeviceEvents_OnStatusChangedEventHandler OnStatusChanged;

		protected Accessory(string name)
		{
			Name = name;
		}

		public string Name { get; }

		public void _OnStatusChanged(string strStatus)
		{
			OnStatusChanged?.Invoke(strStatus);
		}

		/// <summary>Reports the current state as "Name: state".</summary>
		protected void Report(string state)
		{
			_OnStatusChanged(Name + ": " + state);
		}
	}
}
