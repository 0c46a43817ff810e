// Stand-in for the microscope's COM server (TorsaTro), which is not had here: the presets, tables
// of accessory values kept per observation mode and objective, read from and applied to the Scope.
using System.Collections.Generic;
using TorsaTro;
using PresetKey = System.ValueTuple<TorsaTro.EnumAccessory, TorsaTro.EnumObservationMode, int>;

namespace TorsaTroDevice
{
	/// <summary>
	/// Presets of the stand-in microscope. Memorized and user values are kept per accessory,
	/// observation mode and objective position; a value never set reads as the default. The
	/// members without mode and objective act on the observation info last taken from the Scope
	/// by UpdateObservationInfo.
	/// </summary>
	public class PresetsDevice : Accessory, Presets
	{
		private readonly Scope scope;
		private EnumObservationMode mode;
		private int objective;
		private readonly Dictionary<PresetKey, double> memorized = new Dictionary<PresetKey, double>();
		private readonly Dictionary<PresetKey, double> user = new Dictionary<PresetKey, double>();
		private readonly Dictionary<EnumObservationMode, (EnumOptionalObservationMode, EnumStatus, int)> presetModes = new Dictionary<EnumObservationMode, (EnumOptionalObservationMode, EnumStatus, int)>();
		private readonly Dictionary<EnumAccessory, EnumInterlockMode> interlocks = new Dictionary<EnumAccessory, EnumInterlockMode>();
		private readonly Dictionary<EnumObservationMode, EnumLampPresets> lampPresets = new Dictionary<EnumObservationMode, EnumLampPresets>();
		private readonly Dictionary<(EnumObservationMode, int), (double, double, double)> lastValues = new Dictionary<(EnumObservationMode, int), (double, double, double)>();
		private readonly Dictionary<(EnumObservationMode, int), (EnumIlluminantPresets, EnumAperturePresets, int)> presets = new Dictionary<(EnumObservationMode, int), (EnumIlluminantPresets, EnumAperturePresets, int)>();

		public PresetsDevice(string name, Scope scope) : base(name)
		{
			this.scope = scope;
			mode = scope.ObservationMode;
			objective = scope.ObjectivePosition;
		}

		public void UpdateObservationInfo()
		{
			mode = scope.ObservationMode;
			objective = scope.ObjectivePosition;
			Report(mode + ", objective " + objective);
		}

		/// <summary>Switches the Scope to the mode and sets each accessory memorized for it.</summary>
		public void ApplyPresets(EnumObservationMode ObservationMode)
		{
			scope.ObservationMode = ObservationMode;
			UpdateObservationInfo();
			foreach (KeyValuePair<PresetKey, double> entry in memorized)
			{
				if (entry.Key.Item2 == mode && entry.Key.Item3 == objective)
					scope.Write(entry.Key.Item1, entry.Value);
			}
		}

		public double ReadDefaultPresets(EnumAccessory Accessory, int ObjectivePosition)
		{
			return scope.DefaultValue(Accessory, ObjectivePosition);
		}

		public double ReadMemorizedPresets(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			return Read(memorized, Accessory, ObservationMode, ObjectivePosition);
		}

		public void AdjustMemorizedPresets(EnumAccessory Accessory)
		{
			AdjustMemorizedPresetsEx(Accessory, mode, objective);
		}

		public void AdjustMemorizedPresetsEx(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			memorized[(Accessory, ObservationMode, ObjectivePosition)] = scope.Read(Accessory);
		}

		public void InitializeMemorizedPresets(EnumAccessory Accessory)
		{
			InitializeMemorizedPresetsEx(Accessory, mode, objective);
		}

		public void InitializeMemorizedPresetsEx(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			memorized.Remove((Accessory, ObservationMode, ObjectivePosition));
		}

		public void SetMemorizedPresets(EnumAccessory Accessory, double dValue)
		{
			SetMemorizedPresetsEx(Accessory, mode, objective, dValue);
		}

		public void SetMemorizedPresetsEx(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition, double dValue)
		{
			memorized[(Accessory, ObservationMode, ObjectivePosition)] = dValue;
		}

		public double ReadUserPresets(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			return Read(user, Accessory, ObservationMode, ObjectivePosition);
		}

		public void AdjustUserPresets(EnumAccessory Accessory)
		{
			AdjustUserPresetsEx(Accessory, mode, objective);
		}

		public void AdjustUserPresetsEx(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			user[(Accessory, ObservationMode, ObjectivePosition)] = scope.Read(Accessory);
		}

		public void InitializeUserPresets(EnumAccessory Accessory)
		{
			InitializeUserPresetsEx(Accessory, mode, objective);
		}

		public void InitializeUserPresetsEx(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			user.Remove((Accessory, ObservationMode, ObjectivePosition));
		}

		public void SetUserPresets(EnumAccessory Accessory, double dValue)
		{
			SetUserPresetsEx(Accessory, mode, objective, dValue);
		}

		public void SetUserPresetsEx(EnumAccessory Accessory, EnumObservationMode ObservationMode, int ObjectivePosition, double dValue)
		{
			user[(Accessory, ObservationMode, ObjectivePosition)] = dValue;
		}

		public void ReadPresetModes(EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock)
		{
			ReadPresetModesEx(ObservationMode, out pOptionalObservationMode, out pInterlock, out int objectivePosition);
		}

		public void SetPresetModes(EnumObservationMode ObservationMode, EnumOptionalObservationMode OptionalObservationMode, EnumStatus Interlock)
		{
			SetPresetModesEx(ObservationMode, OptionalObservationMode, Interlock, objective);
		}

		public void ReadPresetModesEx(EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock, out int pObjectivePosition)
		{
			if (!presetModes.TryGetValue(ObservationMode, out (EnumOptionalObservationMode, EnumStatus, int) modes))
				modes = (EnumOptionalObservationMode.OptionalObservationModeUnknown, EnumStatus.StatusUnknown, 0);
			(pOptionalObservationMode, pInterlock, pObjectivePosition) = modes;
		}

		public void SetPresetModesEx(EnumObservationMode ObservationMode, EnumOptionalObservationMode OptionalObservationMode, EnumStatus Interlock, int ObjectivePosition)
		{
			presetModes[ObservationMode] = (OptionalObservationMode, Interlock, ObjectivePosition);
		}

		public EnumInterlockMode ReadInterlockMode(EnumAccessory Accessory)
		{
			return interlocks.TryGetValue(Accessory, out EnumInterlockMode interlock) ? interlock : EnumInterlockMode.InterlockDisabled;
		}

		public void SetInterlockMode(EnumAccessory Accessory, EnumInterlockMode lMode)
		{
			interlocks[Accessory] = lMode;
		}

		public void ReadLampPresets(EnumObservationMode ObservationMode, out EnumLampPresets pLampPreset)
		{
			if (!lampPresets.TryGetValue(ObservationMode, out pLampPreset))
				pLampPreset = EnumLampPresets.LampPresetsUnknown;
		}

		public void SetLampPresets(EnumObservationMode ObservationMode, EnumLampPresets LampPreset)
		{
			lampPresets[ObservationMode] = LampPreset;
		}

		/// <summary>Forgets every value kept for the mode and objective.</summary>
		public void SetPresetsToDefault(EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			foreach (Dictionary<PresetKey, double> table in new[] { memorized, user })
			{
				foreach (PresetKey key in new List<PresetKey>(table.Keys))
				{
					if (key.Item2 == ObservationMode && key.Item3 == ObjectivePosition)
						table.Remove(key);
				}
			}
			lastValues.Remove((ObservationMode, ObjectivePosition));
			presets.Remove((ObservationMode, ObjectivePosition));
		}

		/// <summary>1 while nothing is kept for the mode and objective, else 0.</summary>
		public int IsDefault(EnumObservationMode ObservationMode, int ObjectivePosition)
		{
			foreach (Dictionary<PresetKey, double> table in new[] { memorized, user })
			{
				foreach (PresetKey key in table.Keys)
				{
					if (key.Item2 == ObservationMode && key.Item3 == ObjectivePosition)
						return 0;
				}
			}
			return lastValues.ContainsKey((ObservationMode, ObjectivePosition)) || presets.ContainsKey((ObservationMode, ObjectivePosition)) ? 0 : 1;
		}

		public void SetLastValue(EnumObservationMode ObservationMode, int ObjectivePosition, double dEPI, double dDIA, double dEpiApertureStop)
		{
			lastValues[(ObservationMode, ObjectivePosition)] = (dEPI, dDIA, dEpiApertureStop);
		}

		public void GetLastValue(EnumObservationMode ObservationMode, int ObjectivePosition, out double pdEPI, out double pdDIA, out double pdEpiApertureStop)
		{
			if (!lastValues.TryGetValue((ObservationMode, ObjectivePosition), out (double, double, double) values))
				values = (ReadDefaultPresets(EnumAccessory.AccessoryEpiLampVoltage, ObjectivePosition), ReadDefaultPresets(EnumAccessory.AccessoryDiaLampVoltage, ObjectivePosition), ReadDefaultPresets(EnumAccessory.AccessoryEpiApertureStop, ObjectivePosition));
			(pdEPI, pdDIA, pdEpiApertureStop) = values;
		}

		public void SetPresets(EnumObservationMode ObservationMode, int ObjectivePosition, EnumIlluminantPresets IlluminantPresets, EnumAperturePresets AperturePresets, int FilterPosition)
		{
			presets[(ObservationMode, ObjectivePosition)] = (IlluminantPresets, AperturePresets, FilterPosition);
		}

		public void ReadPresets(EnumObservationMode ObservationMode, int ObjectivePosition, out EnumIlluminantPresets pIlluminantPresets, out EnumAperturePresets pAperturePresets, out int pFilterPosition)
		{
			if (!presets.TryGetValue((ObservationMode, ObjectivePosition), out (EnumIlluminantPresets, EnumAperturePresets, int) preset))
				preset = (EnumIlluminantPresets.IlluminantPresetsUnknown, EnumAperturePresets.AperturePresetsUnknown, 0);
			(pIlluminantPresets, pAperturePresets, pFilterPosition) = preset;
		}

		private double Read(Dictionary<PresetKey, double> table, EnumAccessory accessory, EnumObservationMode observationMode, int objectivePosition)
		{
			return table.TryGetValue((accessory, observationMode, objectivePosition), out double value) ? value : ReadDefaultPresets(accessory, objectivePosition);
		}
	}
}
