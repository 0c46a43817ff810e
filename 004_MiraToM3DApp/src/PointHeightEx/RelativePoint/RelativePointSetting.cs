/*
 * Stores the relative point's drawing setting, X and Y position and unit string, and loads them
 * from or saves them to the application settings wrapper. Only replacing the drawing setting
 * through its property raises DrawingSettingChanged; Reload, Copy and the position setters change
 * values without notifying anyone. Clone builds a fresh instance and copies into it.
 */
using System;
using System.Drawing;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	/// <summary>
	/// 相対位置の設定を管理するクラス
	/// </summary>
	public class RelativePointSetting : ICloneable
	{
		PointDrawingSetting relativePointDrawingSetting;
		double relativePositionX;
		double relativePositionY;
		string relativePositionUnit;

		/// <summary>
		/// 描画設定の変更を通知する
		/// </summary>
		public event System.EventHandler DrawingSettingChanged;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RelativePointSetting()
		{
			// These defaults hold until settings are loaded: red, line width 2, size 14, position
			// 0,0 and an empty unit.
			this.relativePointDrawingSetting = new PointDrawingSetting();
			this.relativePointDrawingSetting.Color = Color.Red;
			this.relativePointDrawingSetting.LineWidth = 2;
			this.relativePointDrawingSetting.Size = 14;

			this.relativePositionX = 0.0;
			this.relativePositionY = 0.0;

			this.relativePositionUnit = "";
		}

		/// <summary>
		/// 標準描画の値
		/// </summary>
		public PointDrawingSetting RelativePointDrawingSetting
		{
			get
			{
				return relativePointDrawingSetting;
			}
			set
			{
				// The event fires only when a different value is assigned. Editing the current
				// object in place and assigning it back raises nothing, which is why the settings
				// controller assigns a clone.
				if(this.relativePointDrawingSetting != value)
				{
					this.relativePointDrawingSetting = value;
					if(DrawingSettingChanged != null)
					{
						DrawingSettingChanged(this, System.EventArgs.Empty);
					}	
				}
				
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public double RelativePositionX
		{
			get
			{
				return this.relativePositionX;
			}
			set
			{
				this.relativePositionX = value;
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public double RelativePositionY
		{
			get
			{
				return this.relativePositionY;
			}
			set
			{
				this.relativePositionY = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string RelativePositionUnit
		{
			get { return relativePositionUnit; }
			set { relativePositionUnit = value; }
		}

		#region ApplictionProperties
		/// <summary>
		/// 設定ファイルから設定
		/// </summary>
		/// <param name="_setting"></param>
		public void Reload(M3DProperties.SettingsWrapper _setting)
		{
			// The stored drawing text is applied to the existing drawing object instead of
			// replacing it, so DrawingSettingChanged is not raised.
			this.relativePointDrawingSetting.Deserialize(_setting.RelativePoint_PointDrawing);
			this.relativePositionX = _setting.RelativePoint_X;
			this.relativePositionY = _setting.RelativePoint_Y;
			this.relativePositionUnit = _setting.RelativePointUnit;
		}
		/// <summary>
		/// 設定ファイルに保存
		/// </summary>
		/// <param name="_setting"></param>
		public void Save(M3DProperties.SettingsWrapper _setting)
		{
			_setting.RelativePoint_PointDrawing = this.relativePointDrawingSetting.Serialize();
			_setting.RelativePoint_X = this.relativePositionX;
			_setting.RelativePoint_Y = this.relativePositionY;
			_setting.RelativePointUnit = this.relativePositionUnit;
		}
		#endregion
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// The new instance starts with the constructor defaults and then takes every value
			// from this one through Copy.
			RelativePointSetting clone = new RelativePointSetting();
			clone.Copy(this);
			return clone;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="src"></param>
		public void Copy(RelativePointSetting src)
		{
			// The source's drawing values go into this instance's own drawing object; the
			// reference itself is not taken over.
			this.relativePointDrawingSetting.Copy(src.relativePointDrawingSetting);
			this.relativePositionX = src.relativePositionX;
			this.relativePositionY = src.relativePositionY;
			this.relativePositionUnit = src.relativePositionUnit;
		}
	}
}
