/*
 * Holds the level correction options, copies them to and from a SettingsWrapper with Reload and
 * Save, and duplicates them with Clone and Copy. Clone builds a fresh instance and fills it
 * through Copy, so each instance keeps its own dialog settings object. A null display method maps
 * to a negative stored value on Reload and leaves the stored value untouched on Save.
 */
using System;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
	/// <summary>
	/// 傾き補正設定
	/// </summary>
	public class LevelCorrectionSetting : ICloneable
	{
		private bool isBaseHeightSet;
		/// <summary>
		/// Peak size defaults to 9 until Reload or Copy sets it.
		/// </summary>
		private int peekSize = 9;
		/// <summary>
		/// Each point starts at (int.MinValue, int.MinValue), the same value ResetPoints writes
		/// back.
		/// </summary>
		private Point pt1 = new Point(int.MinValue, int.MinValue);
		private Point pt2 = new Point(int.MinValue, int.MinValue);
		private Point pt3 = new Point(int.MinValue, int.MinValue);
		private bool levelCorrectionXyz;
		private DisplayMethods? displayMethod = null;
		private DataEditDialogSettings dialogSetting;
		private Rectangle previewDialogBounds = Rectangle.Empty;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LevelCorrectionSetting()
		{
			// This object is created once and never replaced, since DialogSetting has no setter
			// and Copy copies into it.
			dialogSetting = new DataEditDialogSettings();
			dialogSetting.DialogDefaultPosition = DataEditDialogSettings.DefaultPosition.CenterParent;
		}

		/// <summary>
		/// ピークサイズ
		/// </summary>
		public int PeekSize
		{
			get
			{
				return this.peekSize;
			}

			set
			{
				this.peekSize = value;
			}
		}

		/// <summary>
		/// 参照位置１ポイント
		/// </summary>
		public Point Point1
		{
			get
			{
				return this.pt1;
			}

			set
			{
				this.pt1 = value;
			}
		}

		/// <summary>
		/// 参照位置２ポイント
		/// </summary>
		public Point Point2
		{
			get
			{
				return this.pt2;
			}

			set
			{
				this.pt2 = value;
			}
		}

		/// <summary>
		/// 参照位置３ポイント
		/// </summary>
		public Point Point3
		{
			get
			{
				return this.pt3;
			}

			set
			{
				this.pt3 = value;
			}
		}

		/// <summary>
		/// 基準面が設定済みであること
		/// </summary>
		public bool IsBaseHeightSet
		{
			get
			{
				return this.isBaseHeightSet;
			}

			set
			{
				this.isBaseHeightSet = value;
			}
		}

		public bool LevelCorrectionXyz
		{
			get
			{
				return this.levelCorrectionXyz;
			}

			set
			{
				this.levelCorrectionXyz = value;
			}
		}

		/// <summary>
		/// 傾き補正時と回転時に黒画像となる領域をどこへ寄せるか
		/// </summary>
		public LevelCorrectionBaseAreaMethod BaseAreaMethod { get; set; }

		/// <summary>
		/// 平滑化タイプ
		/// </summary>
		public DisplayMethods? DisplayMethod
		{
			get { return this.displayMethod; }
			set { this.displayMethod = value; }
		}

		/// <summary>
		/// ダイアログ設定
		/// </summary>
		public DataEditDialogSettings DialogSetting
		{
			get { return this.dialogSetting; }
		}

		/// <summary>
		/// プレビューダイアログの位置とサイズ
		/// </summary>
		public Rectangle PreviewDialogBounds
		{
			get
			{
				return this.previewDialogBounds;
			}

			set
			{
				this.previewDialogBounds = value;
			}
		}

		/// <summary>
		/// ポイントをリセットする
		/// </summary>
		public void ResetPoints()
		{
			this.pt1 = new Point(int.MinValue, int.MinValue);
			this.pt2 = new Point(int.MinValue, int.MinValue);
			this.pt3 = new Point(int.MinValue, int.MinValue);
		}

		/// <summary>
		/// 値をリロードする
		/// </summary>
		/// <param name="_setting"></param>
		public void Reload(SettingsWrapper _setting)
		{
			this.PeekSize = _setting.LevelCorretionPeekSize;
			this.IsBaseHeightSet = _setting.LevelCorretionSetBaseHeight;
			this.Point1 = _setting.LevelCorretionPoint1;
			this.Point2 = _setting.LevelCorretionPoint2;
			this.Point3 = _setting.LevelCorretionPoint3;
			this.LevelCorrectionXyz = _setting.LevelCorrectionXyz;
			// The stored integer is cast to the enum without a range check.
			this.BaseAreaMethod = (LevelCorrectionBaseAreaMethod)_setting.LevelCorrectionBaseArea;
			// A negative stored value reloads as null; any other value is cast to DisplayMethods.
			if (_setting.LevelCorrectionDisplayMethod < 0)
			{
				this.displayMethod = (DisplayMethods?)null;
			}
			else
			{
				this.displayMethod = (DisplayMethods)_setting.LevelCorrectionDisplayMethod;
			}

			// Location and size go through dialogSetting's own setters rather than replacing the
			// object.
			this.dialogSetting.SetDialogLocation(_setting.LevelCorrectionFormLocation);
			this.dialogSetting.SetDialogSize(_setting.LevelCorrectionFormSize);
			this.previewDialogBounds = _setting.LevelCorrectionPreviewFormBounds;
		}

		/// <summary>
		/// 設定値を保存する
		/// </summary>
		/// <param name="_setting"></param>
		public void Save(SettingsWrapper _setting)
		{
			_setting.LevelCorretionPeekSize = this.PeekSize;
			_setting.LevelCorretionSetBaseHeight = this.IsBaseHeightSet;
			_setting.LevelCorretionPoint1 = this.Point1;
			_setting.LevelCorretionPoint2 = this.Point2;
			_setting.LevelCorretionPoint3 = this.Point3;
			_setting.LevelCorrectionXyz = this.LevelCorrectionXyz;
			_setting.LevelCorrectionBaseArea = (int)this.BaseAreaMethod;
			// With no display method the stored value is not written, so it keeps what it held
			// before.
			if (this.displayMethod != null)
			{
				_setting.LevelCorrectionDisplayMethod = (int)DisplayMethod;
			}

			_setting.LevelCorrectionFormLocation = this.dialogSetting.GetDialogLocationSetting();
			_setting.LevelCorrectionFormSize = this.dialogSetting.GetDialogSizeSetting();
			_setting.LevelCorrectionPreviewFormBounds = this.previewDialogBounds;
		}

		/// <summary>
		/// クローンを作成する
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			LevelCorrectionSetting clone = new LevelCorrectionSetting();
			// Copy fills the new instance, including its own DialogSetting, so the clone shares no
			// dialog settings with this one.
			clone.Copy(this);

			return clone;
		}

		/// <summary>
		/// オブジェクトをコピー
		/// </summary>
		/// <param name="src">コピー元</param>
		public void Copy(LevelCorrectionSetting src)
		{
			this.PeekSize = src.PeekSize;
			// Point is a value type, so the points are copied rather than shared.
			this.Point1 = src.Point1;
			this.Point2 = src.Point2;
			this.Point3 = src.Point3;
			this.IsBaseHeightSet = src.IsBaseHeightSet;
			this.LevelCorrectionXyz = src.LevelCorrectionXyz;
			this.BaseAreaMethod = src.BaseAreaMethod;
			this.displayMethod = src.displayMethod;
			// dialogSetting is copied into the existing object, so each instance keeps its own.
			this.dialogSetting.Copy(src.dialogSetting);
			this.previewDialogBounds = src.previewDialogBounds;
		}
	}
}
