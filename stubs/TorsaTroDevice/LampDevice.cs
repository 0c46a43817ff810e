// Stand-in for the microscope's COM server (TorsaTro), which is not had here: an Epi or Dia lamp,
// on/off with a brightness level stepped by Increase and Decrease.
using TorsaTro;

namespace TorsaTroDevice
{
	/// <summary>
	/// Epi or Dia lamp. The level runs from 0 to MaxLevel; SetVoltageForCamera sets the level
	/// kept for camera use.
	/// </summary>
	public class LampDevice : Accessory, EpiLamp, DiaLamp
	{
		public LampDevice(string name, int maxLevel, int cameraLevel) : base(name)
		{
			MaxLevel = maxLevel;
			CameraLevel = cameraLevel;
		}

		public int MaxLevel { get; }

		public int CameraLevel { get; }

		public bool IsOn { get; private set; }

		public int Level { get; private set; }

		public void On()
		{
			IsOn = true;
			ReportState();
		}

		public void Off()
		{
			IsOn = false;
			ReportState();
		}

		public void Increase()
		{
			SetLevel(Level + 1);
		}

		public void Decrease()
		{
			SetLevel(Level - 1);
		}

		public void SetVoltageForCamera()
		{
			SetLevel(CameraLevel);
		}

		/// <summary>Sets the level, kept within 0 to MaxLevel.</summary>
		public void SetLevel(int level)
		{
			Level = level < 0 ? 0 : level > MaxLevel ? MaxLevel : level;
			ReportState();
		}

		private void ReportState()
		{
			Report((IsOn ? "on" : "off") + ", level " + Level);
		}
	}
}
