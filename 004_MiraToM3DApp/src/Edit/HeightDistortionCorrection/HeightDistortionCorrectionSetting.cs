/*
 * Holds the height distortion correction options (the centre, the distance and aberration with
 * their unit strings, and the dialog position) and moves them as one set. Reload reads them from a
 * SettingsWrapper, Save writes them back, and Copy takes them from another instance.
 */
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Edit.HeightDistortionCorrection
{
	/// <summary>
	/// 高さ歪み補正の設定 (補正の中心、距離、収差と各単位、設定画面の位置)
	/// </summary>
	public class HeightDistortionCorrectionSetting
	{
		public Point Center { get; set; }

		public double Distance { get; set; }

		public string DistanceUnit { get; set; }

		public double Aberration { get; set; }

		public string AberrationUnit { get; set; }

		/// <summary>
		/// 設定画面の位置
		/// </summary>
		public string FormLocation { get; set; }

		public void Reload(SettingsWrapper setting)
		{
			Center = setting.HeightDistortionCorrectCenter;
			Distance = setting.HeightDistortionCorrectDistance;
			DistanceUnit = setting.HeightDistortionCorrectDistanceUnit;
			Aberration = setting.HeightDistortionCorrectAberration;
			AberrationUnit = setting.HeightDistortionCorrectAberrationUnit;
			FormLocation = setting.HeightDistortionCorrectFormLocation;
		}

		public void Save(SettingsWrapper setting)
		{
			setting.HeightDistortionCorrectCenter = Center;
			setting.HeightDistortionCorrectDistance = Distance;
			setting.HeightDistortionCorrectDistanceUnit = DistanceUnit;
			setting.HeightDistortionCorrectAberration = Aberration;
			setting.HeightDistortionCorrectAberrationUnit = AberrationUnit;
			setting.HeightDistortionCorrectFormLocation = FormLocation;
		}

		/// <summary>
		/// Point is a struct and strings are immutable, so after the copy the two instances share
		/// no state that either can change.
		/// </summary>
		public void Copy(HeightDistortionCorrectionSetting src)
		{
			Center = src.Center;
			Distance = src.Distance;
			DistanceUnit = src.DistanceUnit;
			Aberration = src.Aberration;
			AberrationUnit = src.AberrationUnit;
			FormLocation = src.FormLocation;
		}
	}
}
