/*
 * Keeps the saved angle-zoom list for the 3D view, loads it from and writes it to the
 * application's settings as one text line per value, and falls back to a default pattern. The
 * constructor and ResetAngleZoomValues fill the list from AngleZoomDefaultValues and name the
 * entries "Pattern1", "Pattern2" and so on. Reload and Save use AngleZoomValue's text format, and
 * Clone and Copy make deep copies.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;

namespace MiraTo.M3DApp.D3View
{
	/// <summary>
	/// 角度ズーム設定
	/// </summary>
	public class D3ViewAngleSettings : SettingBase, ICloneable
	{
		private const string AngleZoomDefaultValueNamePrefix = "Pattern{0}";

		/// <summary>
		/// 角度ズーム履歴
		/// </summary>
		private List<AngleZoomValue> angleZoomValues;

		/// <summary>
		/// 角度ズーム履歴
		/// </summary>
		public AngleZoomValue[] AngleZoomValues
		{
			get
			{
				// Returns a new array each time; the elements are the same objects the list holds.
				return this.angleZoomValues.ToArray();
			}
			set
			{
				// Assigning null leaves an empty list, and every assignment raises a change
				// notification.
				this.angleZoomValues.Clear();
				if (value != null)
				{
					this.angleZoomValues.AddRange(value);
				}
				base.RaisePropertyChanged("AngleZoomValues");
			}
		}

		public D3ViewAngleSettings()
		{
			this.angleZoomValues = new List<AngleZoomValue>();

			this.ResetAngleZoomValues();
		}

		/// <summary>
		/// コピーします
		/// </summary>
		/// <returns>コピー後のD3ViewAngleSettingsインスタンス</returns>
		public object Clone()
		{
			var newOne = new D3ViewAngleSettings();
			newOne.Copy(this);
			return newOne;
		}

		/// <summary>
		/// 保存されている設定値再読み込み
		/// </summary>
		/// <param name="setting">設定</param>
		public void Reload(M3DApp.M3DProperties.SettingsWrapper setting)
		{
			if (setting.D3View_AngleZoomValues != null)
			{
				var isDelayNotification = false;
				// An update batch is opened only when none is running, so a call made inside a
				// caller's batch does not close that batch early.
				if (!base.IsUpdating)
				{
					base.BeginUpdate();
					isDelayNotification = true;
				}
				try
				{
					var list = new List<AngleZoomValue>();
					foreach (var data in setting.D3View_AngleZoomValues)
					{
						var value = new AngleZoomValue();
						value.Deserialize(data);
						list.Add(value);
					}
					// A stored collection with no entries loads as an empty list, not as the
					// defaults.
					this.AngleZoomValues = list.ToArray();
				}
				finally
				{
					if (isDelayNotification)
					{
						base.EndUpdate();
					}
				}
			}
			else
			{
				this.ResetAngleZoomValues();
			}
		}

		/// <summary>
		/// 現在の値を保存する
		/// </summary>
		/// <param name="setting">設定</param>
		public void Save(M3DApp.M3DProperties.SettingsWrapper setting)
		{
			// An empty list is saved as null, so the next Reload brings back the default pattern.
			if (this.angleZoomValues.Count <= 0)
			{
				setting.D3View_AngleZoomValues = null;
			}
			else
			{
				if (setting.D3View_AngleZoomValues == null)
					setting.D3View_AngleZoomValues = new System.Collections.Specialized.StringCollection();
				else
					setting.D3View_AngleZoomValues.Clear();

				foreach (AngleZoomValue val in this.angleZoomValues)
				{
					setting.D3View_AngleZoomValues.Add(val.Serialize());
				}
			}
		}

		/// <summary>
		/// Writes the list directly, not through the property setter, so Copy raises no change
		/// notification.
		/// </summary>
		public void Copy(D3ViewAngleSettings src)
		{
			this.angleZoomValues.Clear();
			foreach (AngleZoomValue value in src.angleZoomValues)
			{
				this.angleZoomValues.Add((AngleZoomValue)value.Clone());
			}
		}

		/// <summary>
		/// 角度ズーム値を初期化します
		/// </summary>
		private void ResetAngleZoomValues()
		{
			var isDelayNotification = false;
			if (!base.IsUpdating)
			{
				base.BeginUpdate();
				isDelayNotification = true;
			}
			try
			{
				// Values are cloned so that renaming them leaves the shared default pattern
				// unchanged.
				var values = AngleZoomDefaultValues.Values.Select(v => (AngleZoomValue)v.Clone()).ToArray();
				for (var i = 0; i < values.Length; i++)
				{
					values[i].Name = string.Format(AngleZoomDefaultValueNamePrefix, (i + 1).ToString());
				}
				this.AngleZoomValues = values;
			}
			finally
			{
				if (isDelayNotification)
				{
					base.EndUpdate();
				}
			}
		}

	}
}
