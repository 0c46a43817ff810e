using System.Collections.Generic;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 設定クラスの基底。プロパティの変更を通知する。
	/// BeginUpdate から EndUpdate までの変更は EndUpdate でまとめて1回通知する。
	/// </summary>
	public abstract class SettingBase
	{
		/// <summary>
		/// 更新中に変更されたプロパティ名
		/// </summary>
		private readonly List<string> changedNames = new List<string>();

		/// <summary>
		/// プロパティが変更された
		/// </summary>
		public event SettingPropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 更新中かどうか
		/// </summary>
		public bool IsUpdating { get; private set; }

		/// <summary>
		/// 更新を開始する。EndUpdate まで変更通知を保留する。
		/// </summary>
		public void BeginUpdate()
		{
			IsUpdating = true;
		}

		/// <summary>
		/// 更新を終了し、保留していた変更をまとめて通知する。
		/// </summary>
		public void EndUpdate()
		{
			IsUpdating = false;
			if (changedNames.Count > 0)
			{
				var names = changedNames.ToArray();
				changedNames.Clear();
				OnPropertyChanged(new SettingPropertyChangedEventArgs(names));
			}
		}

		/// <summary>
		/// プロパティの変更を通知する (更新中は EndUpdate まで保留する)
		/// </summary>
		/// <param name="propertyName">プロパティ名</param>
		protected void RaisePropertyChanged(string propertyName)
		{
			if (IsUpdating)
			{
				if (!changedNames.Contains(propertyName))
				{
					changedNames.Add(propertyName);
				}
				return;
			}
			OnPropertyChanged(new SettingPropertyChangedEventArgs(new[] { propertyName }));
		}

		/// <summary>
		/// PropertyChanged イベントを発行する
		/// </summary>
		protected virtual void OnPropertyChanged(SettingPropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
		}
	}
}
