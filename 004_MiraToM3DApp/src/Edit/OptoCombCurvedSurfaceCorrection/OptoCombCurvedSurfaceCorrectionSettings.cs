/*
 * Holds the surface fit order and the dialog position settings, and loads and saves both through
 * SettingsWrapper. Clone builds a fresh instance and copies into it, so the clone has its own
 * dialog settings object.
 */
using System;
using MiraTo.M3DUI;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Edit.OptoCombCurvedSurfaceCorrection
{
	/// <summary>
	/// 曲面補正フォームの設定クラス
	/// </summary>
	public class OptoCombCurvedSurfaceCorrectionSettings : ICloneable
	{
		/// <summary>
		/// 0 until Reload or Copy sets it; the controller reads it in Initialize and writes it on
		/// each Execute.
		/// </summary>
		private int order;
		private DataEditDialogSettings dialogSetting;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OptoCombCurvedSurfaceCorrectionSettings()
		{
			this.dialogSetting = new DataEditDialogSettings();
			// New instances place the dialog at the parent's top-left by default.
			this.dialogSetting.DialogDefaultPosition = DataEditDialogSettings.DefaultPosition.LeftTopParent;
		}

		/// <summary>
		/// 近似曲面の次元数
		/// </summary>
		public int Order
		{
			get 
			{ 
				return this.order; 
			}
			set 
			{ 
				this.order = value; 
			}
		}

		/// <summary>
		/// ダイアログの表示位置等
		/// </summary>
		public DataEditDialogSettings DialogSetting
		{
			get 
			{ 
				return this.dialogSetting; 
			}
		}

		/// <summary>
		/// 設定のリロード
		/// </summary>
		public void Reload(SettingsWrapper _setting)
		{
			this.order = _setting.OptoCombCurvedSurfaceCorrOrder;
			this.dialogSetting.SetDialogLocation(_setting.OptoCombCurvedSurfaceCorrFormLocation);
		}

		/// <summary>
		/// 設定を保存する
		/// </summary>
		public void Save(SettingsWrapper _setting)
		{
			_setting.OptoCombCurvedSurfaceCorrOrder = this.order;
			_setting.OptoCombCurvedSurfaceCorrFormLocation = this.dialogSetting.GetDialogLocationSetting();
		}

		#region ICloneable メンバ

		/// <summary>
		/// 複製
		/// </summary>
		/// <returns>複製先</returns>
		public object Clone()
		{
			OptoCombCurvedSurfaceCorrectionSettings newObj = new OptoCombCurvedSurfaceCorrectionSettings();
			newObj.Copy(this);
			return newObj;
		}

		#endregion

		/// <summary>
		/// 自身へのコピー
		/// </summary>
		/// <param name="src">コピー元</param>
		public void Copy(OptoCombCurvedSurfaceCorrectionSettings src)
		{
			this.order = src.order;
			// Copies into this object's own dialog settings rather than taking src's instance.
			this.dialogSetting.Copy(src.dialogSetting);
		}
	}
}
