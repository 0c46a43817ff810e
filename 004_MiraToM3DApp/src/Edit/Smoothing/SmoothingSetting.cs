/*
 * Holds where the smoothing dialog and its preview window are placed, and moves these values to
 * and from a SettingsWrapper. The dialog position lives in a DataEditDialogSettings created in the
 * constructor with a centre-on-parent default. The preview bounds start as Rectangle.Empty, which
 * SmoothingSampleDataController treats as no saved bounds. Reload and Save copy both values in
 * opposite directions, and Clone builds a fresh instance and copies into it.
 */
using System;
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Edit.Smoothing
{
    /// <summary>
    /// 平滑化の設定
    /// </summary>
    public class SmoothingSetting : System.ICloneable
    {
        #region 静止平滑化で移動・サイズ可能なダイアログ

        /// <summary>
        /// 静止平滑化で移動可能なダイアログの位置情報
        /// </summary>
        private DataEditDialogSettings dialogSetting;

        /// <summary>
        /// 静止平滑化で移動可能なダイアログの位置情報
        /// アクセッサ DialogSetting
        /// </summary>
        public DataEditDialogSettings DialogSetting
        {
            // There is no setter, so callers change the object this returns; Copy also fills this
            // same object instead of replacing it.
            get { return dialogSetting; }
        }

        /// <summary>
        /// 静止平滑化のプレビューダイアログの位置とサイズ
        /// アクセッサ PreviewDialogBounds
        /// </summary>
        private Rectangle previewDialogBounds = Rectangle.Empty;

        /// <summary>
        /// 静止平滑化のプレビューダイアログの位置とサイズ
        /// アクセッサ PreviewDialogBounds
        /// </summary>
        public Rectangle PreviewDialogBounds
        {
            get { return previewDialogBounds; }
            // Rectangle is a struct, so getting and setting copy the value.
            set { previewDialogBounds = value; }
        }

        #endregion 静止平滑化で移動・サイズ可能なダイアログ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SmoothingSetting()
        {
            dialogSetting = new DataEditDialogSettings();
            // This default holds until Reload or Copy sets a stored location.
            dialogSetting.DialogDefaultPosition = DataEditDialogSettings.DefaultPosition.CenterParent;
        }

        /// <summary>
        /// 保存された設定を読み込む
        /// </summary>
        /// <param name="_setting">M3DセッティングインスタンスのSettiongWrapperオブジェクト</param>
        public void Reload(SettingsWrapper _setting)
        {
            //静止平滑化
            dialogSetting.SetDialogLocation(_setting.SmoothingFormLocation);
            // 静止平滑化のプレビューダイアログ
            previewDialogBounds = _setting.SmoothingPreviewFormBounds;
        }

        /// <summary>
        /// 設定を保存する
        /// </summary>
        /// <param name="_setting">M3DセッティングインスタンスのSettiongWrapperオブジェクト</param>
        public void Save(SettingsWrapper _setting)
        {
            //静止平滑化
            _setting.SmoothingFormLocation = dialogSetting.GetDialogLocationSetting();
            // 静止平滑化
            _setting.SmoothingPreviewFormBounds = previewDialogBounds;
        }

        /// <summary>
        /// クローン作成
        /// </summary>
        /// <returns>複製</returns>
        public object Clone()
        {
            // The new instance builds its own DataEditDialogSettings in the constructor, and Copy
            // fills it rather than sharing the source's reference.
            SmoothingSetting newInstance = new SmoothingSetting();
            newInstance.Copy(this);
            return newInstance;
        }

        /// <summary>
        /// 複写　警告：変更可能なオブジェクトをそのまま代入した場合は、浅いコピーとなるので注意
        /// </summary>
        /// <param name="src">複写元</param>
        public void Copy(SmoothingSetting src)
        {
            // Copies into the existing dialog settings object; the bounds are a value type, so
            // plain assignment copies them.
            dialogSetting.Copy(src.dialogSetting);
            previewDialogBounds = src.previewDialogBounds;
        }
    }
}
