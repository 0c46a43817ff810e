/*
 * Holds the profile CSV export options: pitch resampling, height offset mode and value, and which
 * layout to write. Reload and Save copy all seven values to and from SettingsWrapper; the offset
 * mode is stored as an int. Clone makes a new independent instance, and Copy overwrites this one
 * in place, so references held elsewhere see the new values.
 */
using System;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Profile.Csv
{
	public class ProfileCsvSetting : ICloneable
	{
		/// <summary>
		/// Persisted as the int cast of the enum, so None=0, Min=1, Optional=2. Reordering the
		/// members would change the meaning of saved settings.
		/// </summary>
		public enum HeightOffsetType
		{
			None,
			Min,
			Optional
		}

		/// <summary>
		/// When false, every sample is exported and PitchValue is ignored.
		/// </summary>
		private bool pitch;

		private double pitchValue;

		private string pitchUnit;

		private ProfileCsvSetting.HeightOffsetType heightOffset;

		private double optionalHeightOffsetValue;

		/// <summary>
		/// A unit name that Calibration.ParseUnit reads at export time to convert the optional
		/// offset into the Z unit.
		/// </summary>
		private string optionalHeightOffsetUnit;

		public bool Pitch
		{
			get
			{
				return this.pitch;
			}
			set
			{
				this.pitch = value;
			}
		}

		public double PitchValue
		{
			get
			{
				return this.pitchValue;
			}
			set
			{
				this.pitchValue = value;
			}
		}

		public string PitchUnit
		{
			get
			{
				return this.pitchUnit;
			}
			set
			{
				this.pitchUnit = value;
			}
		}

		public ProfileCsvSetting.HeightOffsetType HeightOffset
		{
			get
			{
				return this.heightOffset;
			}
			set
			{
				this.heightOffset = value;
			}
		}

		public double OptionalHeightOffsetValue
		{
			get
			{
				return this.optionalHeightOffsetValue;
			}
			set
			{
				this.optionalHeightOffsetValue = value;
			}
		}

		public string OptionialHeightOffsetUnit
		{
			get
			{
				return this.optionalHeightOffsetUnit;
			}
			set
			{
				this.optionalHeightOffsetUnit = value;
			}
		}

		/// <summary>
		/// True selects the plain position,height layout, and false the layout with a header block
		/// and XY coordinates.
		/// </summary>
		public bool OutputGraphXY
		{
			get;
			set;
		}

		public void Reload(SettingsWrapper _setting)
		{
			this.Pitch = _setting.ProfileCsvPitch;
			this.PitchValue = _setting.ProfileCsvPitchValue;
			this.PitchUnit = _setting.ProfileCsvPitchUnit;
			// The int is cast with no range check. A value matching no member leads the
			// outputter's switch to keep a zero offset.
			this.HeightOffset = (ProfileCsvSetting.HeightOffsetType)_setting.ProfileCsvHeightOffset;
			this.OptionalHeightOffsetValue = _setting.ProfileCsvOptionalHeightOffsetValue;
			this.OptionialHeightOffsetUnit = _setting.ProfileCsvOptionalHeightOffsetUnit;
			this.OutputGraphXY = _setting.ProfileCsvOutputGraphXY;
		}

		public void Save(SettingsWrapper _setting)
		{
			_setting.ProfileCsvPitch = this.Pitch;
			_setting.ProfileCsvPitchValue = this.PitchValue;
			_setting.ProfileCsvPitchUnit = this.PitchUnit;
			_setting.ProfileCsvHeightOffset = (int)this.HeightOffset;
			_setting.ProfileCsvOptionalHeightOffsetValue = this.OptionalHeightOffsetValue;
			_setting.ProfileCsvOptionalHeightOffsetUnit = this.OptionialHeightOffsetUnit;
			_setting.ProfileCsvOutputGraphXY = this.OutputGraphXY;
		}

		/// <summary>
		/// Strings are immutable, so this member-wise copy is fully independent of the source.
		/// </summary>
		public object Clone()
		{
			return new ProfileCsvSetting
			{
				Pitch = this.Pitch,
				PitchValue = this.PitchValue,
				PitchUnit = this.PitchUnit,
				HeightOffset = this.HeightOffset,
				OptionalHeightOffsetValue = this.OptionalHeightOffsetValue,
				OptionialHeightOffsetUnit = this.OptionialHeightOffsetUnit,
				OutputGraphXY = this.OutputGraphXY
			};
		}

		public void Copy(ProfileCsvSetting src)
		{
			this.pitch = src.pitch;
			this.pitchValue = src.pitchValue;
			this.pitchUnit = src.pitchUnit;
			this.heightOffset = src.heightOffset;
			this.optionalHeightOffsetValue = src.optionalHeightOffsetValue;
			this.optionalHeightOffsetUnit = src.optionalHeightOffsetUnit;
			this.OutputGraphXY = src.OutputGraphXY;
		}
	}
}
