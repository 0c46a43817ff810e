/*
 * Holds the axis label font, read from and written to SettingsWrapper and copied from another
 * setting.
 */
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.D3View
{
	/// <summary>
	/// 3D表示の設定 (軸目盛文字のフォント)。変更は PropertyChanged で通知する。
	/// </summary>
	public class D3ViewSetting : SettingBase
	{
		private Font axisLabelFont;

		/// <summary>
		/// 軸目盛文字のフォント
		/// </summary>
		public Font AxisLabelFont
		{
			get { return axisLabelFont; }
			set
			{
				// A value equal to the current font raises no PropertyChanged.
				if (Equals(axisLabelFont, value))
				{
					return;
				}
				axisLabelFont = value;
				RaisePropertyChanged("AxisLabelFont");
			}
		}

		public void Reload(SettingsWrapper setting)
		{
			AxisLabelFont = setting.D3View_AxisLabelFont;
		}

		public void Save(SettingsWrapper setting)
		{
			setting.D3View_AxisLabelFont = axisLabelFont;
		}

		public void Copy(D3ViewSetting src)
		{
			// Goes through the property, so listeners are notified when the font changes.
			AxisLabelFont = src.axisLabelFont;
		}
	}
}
