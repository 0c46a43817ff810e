// Stand-in for the microscope's COM server (TorsaTro), which is not had here: the microscope as a
// whole, holding its accessories and passing on their status with the device index.
using System;
using TorsaTro;

namespace TorsaTroDevice
{
	/// <summary>
	/// The stand-in microscope: an Epi and a Dia lamp, the Epi shutter and aperture stop, a
	/// filter block cassette, the Z drive, the nosepiece position and the presets. Each
	/// accessory's status is raised again as _IDevicesEvents with its index in Devices.
	/// </summary>
	public class Scope : _IDevicesEvents_Event
	{
		public event _IDevicesEvents_OnStatusChangedEventHandler OnStatusChanged;

		public Scope()
		{
			EpiLamp = new LampDevice("EpiLamp", 120, 90);
			DiaLamp = new LampDevice("DiaLamp", 120, 60);
			EpiShutter = new ShutterDevice("EpiShutter");
			EpiApertureStop = new ApertureStopDevice("EpiApertureStop", 10, 5);
			Cassette = new CassetteDevice("FilterBlockCassette", 4);
			ZDrive = new ZDriveDevice("ZDrive", 0, 100000, 41250);
			ObservationMode = EnumObservationMode.BrightField;
			ObjectivePosition = 1;
			Presets = new PresetsDevice("Presets", this);
			Devices = new Accessory[] { EpiLamp, DiaLamp, EpiShutter, EpiApertureStop, Cassette, ZDrive, Presets };
			for (int i = 0; i < Devices.Length; i++)
			{
				int index = i;
				Devices[i].OnStatusChanged += status => OnStatusChanged?.Invoke(index, status);
			}
		}

		public LampDevice EpiLamp { get; }

		public LampDevice DiaLamp { get; }

		public ShutterDevice EpiShutter { get; }

		public ApertureStopDevice EpiApertureStop { get; }

		public CassetteDevice Cassette { get; }

		public ZDriveDevice ZDrive { get; }

		public PresetsDevice Presets { get; }

		public Accessory[] Devices { get; }

		public EnumObservationMode ObservationMode { get; set; }

		/// <summary>Nosepiece position of the objective in use.</summary>
		public int ObjectivePosition { get; set; }

		/// <summary>The current value of an accessory, as the presets keep it.</summary>
		public double Read(EnumAccessory accessory)
		{
			switch (accessory)
			{
				case EnumAccessory.AccessoryNosepiece: return ObjectivePosition;
				case EnumAccessory.AccessoryEpiLamp: return EpiLamp.IsOn ? 1 : 0;
				case EnumAccessory.AccessoryEpiLampVoltage: return EpiLamp.Level;
				case EnumAccessory.AccessoryDiaLamp: return DiaLamp.IsOn ? 1 : 0;
				case EnumAccessory.AccessoryDiaLampVoltage: return DiaLamp.Level;
				case EnumAccessory.AccessoryFilterBlockCassette: return Cassette.Position;
				case EnumAccessory.AccessoryEpiApertureStop: return EpiApertureStop.Step;
				case EnumAccessory.AccessoryZDrive: return ZDrive.Position;
				case EnumAccessory.AccessoryEpiShutter: return EpiShutter.IsOpen ? 1 : 0;
				default: throw NotMounted(accessory);
			}
		}

		/// <summary>Sets an accessory to a value kept by the presets.</summary>
		public void Write(EnumAccessory accessory, double value)
		{
			switch (accessory)
			{
				case EnumAccessory.AccessoryNosepiece: ObjectivePosition = (int)value; break;
				case EnumAccessory.AccessoryEpiLamp: if (value != 0) EpiLamp.On(); else EpiLamp.Off(); break;
				case EnumAccessory.AccessoryEpiLampVoltage: EpiLamp.SetLevel((int)value); break;
				case EnumAccessory.AccessoryDiaLamp: if (value != 0) DiaLamp.On(); else DiaLamp.Off(); break;
				case EnumAccessory.AccessoryDiaLampVoltage: DiaLamp.SetLevel((int)value); break;
				case EnumAccessory.AccessoryFilterBlockCassette: Cassette.MoveTo((int)value); break;
				case EnumAccessory.AccessoryEpiApertureStop: EpiApertureStop.SetStep((int)value); break;
				case EnumAccessory.AccessoryZDrive: ZDrive.MoveAbsolute((int)value); break;
				case EnumAccessory.AccessoryEpiShutter: if (value != 0) EpiShutter.Open(); else EpiShutter.Close(); break;
				default: throw NotMounted(accessory);
			}
		}

		/// <summary>
		/// The value an accessory starts with: lamps off at level 0, shutter closed, aperture at
		/// its default step, cassette slot 1, Z drive at its lowest; the nosepiece at the objective.
		/// </summary>
		public double DefaultValue(EnumAccessory accessory, int objectivePosition)
		{
			switch (accessory)
			{
				case EnumAccessory.AccessoryNosepiece: return objectivePosition;
				case EnumAccessory.AccessoryEpiApertureStop: return EpiApertureStop.DefaultStep;
				case EnumAccessory.AccessoryFilterBlockCassette: return 1;
				case EnumAccessory.AccessoryZDrive: return ZDrive.Lowest;
				// Lamps, lamp levels and the shutter start at 0; Read refuses an accessory not mounted.
				default: Read(accessory); return 0;
			}
		}

		private static ArgumentException NotMounted(EnumAccessory accessory)
		{
			return new ArgumentException(accessory + " is not mounted", nameof(accessory));
		}
	}
}
