/*
 * Carries the property names of one setting change notification, either a single name or a batch.
 * Handlers ask by name, and the match is exact, case-sensitive string equality.
 */
using System;
using System.Linq;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 設定のプロパティ変更イベントのデータ。まとめて変更されたプロパティ名を持つ。
	/// </summary>
	public class SettingPropertyChangedEventArgs : EventArgs
	{
		private readonly string[] propertyNames;

		public SettingPropertyChangedEventArgs(string[] propertyNames)
		{
			this.propertyNames = propertyNames;
		}

		/// <summary>
		/// 指定したプロパティが変更されたかどうか
		/// </summary>
		public bool ContainsPropertyName(string propertyName)
		{
			return propertyNames.Contains(propertyName);
		}
	}
}
