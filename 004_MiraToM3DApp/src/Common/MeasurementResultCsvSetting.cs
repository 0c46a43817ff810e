/*
 * Holds the CSV auto-save flag of the result output settings and moves it between instances and
 * the application settings wrapper.
 */
using System;
using Logging;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common
{
	/// <summary>
	/// ユーザ設定の出力条件設定部分
	/// </summary>
	public class MeasurementResultCsvSetting
	{
		#region field
		private Boolean autoSave;	// CSV 自動保存
		#endregion

		#region property
		public Boolean AutoSave
		{
			get { return autoSave; }
			set { autoSave = value; }
		}
		#endregion

		#region method
		public virtual void Copy(MeasurementResultCsvSetting src)
		{
			this.autoSave = src.autoSave;
		}

		/// <summary>
		/// Reload and Save use the same settings entry, MeasurementResultCsvAutoSave, in opposite
		/// directions.
		/// </summary>
		public virtual void Reload(SettingsWrapper setting)
		{
			this.AutoSave = setting.MeasurementResultCsvAutoSave;
		}

		public virtual void Save(SettingsWrapper setting)
		{
			setting.MeasurementResultCsvAutoSave = this.AutoSave;
		}
		#endregion
	}
}
