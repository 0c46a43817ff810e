/*
 * Keeps the number of decimal digits for measurement results and raises
 * NumberOfDecimalDigitsChanged when it changes. Reload and Copy go through the property, so they
 * can raise it too, while Save only writes the field.
 */
using System;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 環境設定 (測定結果の桁数)。桁数が変わると NumberOfDecimalDigitsChanged を発行する。
	/// </summary>
	public class PreferenceSetting
	{
		private int numberOfDecimalDigits;

		/// <summary>
		/// 測定結果の桁数が変更された
		/// </summary>
		public event EventHandler NumberOfDecimalDigitsChanged;

		/// <summary>
		/// 測定結果の小数点以下の桁数
		/// </summary>
		public int NumberOfDecimalDigits
		{
			get { return numberOfDecimalDigits; }
			set
			{
				// Setting the same value again raises no event.
				if (numberOfDecimalDigits == value)
				{
					return;
				}
				numberOfDecimalDigits = value;
				NumberOfDecimalDigitsChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public void Reload(SettingsWrapper setting)
		{
			NumberOfDecimalDigits = setting.DecimalDigits;
		}

		public void Save(SettingsWrapper setting)
		{
			setting.DecimalDigits = numberOfDecimalDigits;
		}

		public void Copy(PreferenceSetting src)
		{
			NumberOfDecimalDigits = src.numberOfDecimalDigits;
		}
	}
}
