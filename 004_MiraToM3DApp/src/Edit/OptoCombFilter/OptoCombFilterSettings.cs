/*
 * Holds the values of the four optical-cut filters plus the dialog position, and moves them
 * between a SettingsWrapper and the filter UI. Reload reads every value from the wrapper, casting
 * stored integers to the filter-type and filter-size enums, and Save writes the same fields back
 * with the reverse casts. Filter controllers share one instance: they show its values in their
 * commands and write the user's values back before each run, so the object holds the last values
 * used. Clone and Copy duplicate every field, and the dialog settings are copied into this
 * instance's own object rather than shared.
 */
using System;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Edit.OptoComb;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断フィルタ設定
    /// </summary>
    public class OptoCombFilterSettings : ICloneable
    {
        #region コピー

        #region ガウシアンフィルタ

        /// <summary>ガウシアンフィルタ粒度X</summary>
        private float gaussianSigmaX;

        #endregion

        #region 異常値除去フィルタ

        /// <summary>異常値除去フィルタタイプ</summary>
        private OptoCombInvalidValueRemovalFilterType invalidValueRemovalFilterType;

        /// <summary>異常値除去フィルタサイズ</summary>
        private OptoCombFilterSize invalidValueRemovalFilterSize;

        /// <summary>異常値除去フィルタフィルタ全部より</summary>
        private bool invalidValueRemovalAll;

        #endregion

        #region 局所部偏差フィルタ

        /// <summary>局所部偏差フィルタサイズ</summary>
        private OptoCombFilterSize deviationFilterSize;

        /// <summary>局所部偏差フィルタ標準偏差倍率値</summary>
        private float deviationValue;

        /// <summary>局所部偏差フィルタ繰り返し数</summary>
        private int deviationNumOfRepetation;

        #endregion

        #region 反射光度範囲フィルタレンジ

        /// <summary>反射光度範囲フィルタ下限</summary>
        private float reflectionIntensityRangeLowerLimit;

        /// <summary>反射光度範囲フィルタ上限</summary>
        private float reflectionIntensityRangeUpperLimit;

        #endregion

        /// <summary>編集ダイアログ設定</summary>
        private DataEditDialogSettings dialogSetting;

        #endregion
        #region 取得・設定

        #region ガウシアンフィルタ

        /// <summary>ガウシアンフィルタ粒度X</summary>
        public float GaussianSigmaX
        {
            // Read by the Gaussian controller's constructor as the initial X value, and written
            // from the X command on every Gaussian run. Sigma Y is never stored; it is recomputed
            // from this value and the calibrations.
            get { return gaussianSigmaX; }
            set { gaussianSigmaX = value; }
        }

        #endregion

        #region 異常値除去フィルタ

        /// <summary>異常値除去フィルタタイプ</summary>
        public OptoCombInvalidValueRemovalFilterType InvalidValueRemovalFilterType
        {
            // Holds whatever enum value Reload cast from the stored integer; the cast does not
            // check that the value is defined.
            get { return invalidValueRemovalFilterType; }
            set { invalidValueRemovalFilterType = value; }
        }

        /// <summary>異常値除去フィルタサイズ</summary>
        public OptoCombFilterSize InvalidValueRemovalFilterSize
        {
            get { return invalidValueRemovalFilterSize; }
            set { invalidValueRemovalFilterSize = value; }
        }

        /// <summary>異常値除去フィルタフィルタ全部より</summary>
        public bool InvalidValueRemovalAll
        {
            get { return invalidValueRemovalAll; }
            set { invalidValueRemovalAll = value; }
        }

        #endregion

        #region 局所部偏差フィルタ

        /// <summary>局所部偏差フィルタサイズ</summary>
        public OptoCombFilterSize DeviationFilterSize
        {
            // Passed to OptoCombFilterUtility.CaluculateFilterSize, which throws ArgumentException
            // for anything but the five listed sizes, so a bad stored integer fails only when the
            // filter runs.
            get { return deviationFilterSize; }
            set { deviationFilterSize = value; }
        }

        /// <summary>局所部偏差フィルタ標準偏差倍率</summary>
        public float DeviationValue
        {
            // Passed unchanged as the fSig multiplier of the native deviation filter.
            get { return deviationValue; }
            set { deviationValue = value; }
        }

        /// <summary>局所部偏差フィルタ繰り返し数</summary>
        public int DeviationNumOfRepetaion
        {
            // Used as the loop count in OptoCombPartialDeviationFilter; 0 or less means the native
            // filter is never called and the run is reported as failed.
            get { return deviationNumOfRepetation; }
            set { deviationNumOfRepetation = value; }
        }

        #endregion

        #region 反射光度範囲フィルタレンジ

        /// <summary>反射光度範囲フィルタ下限</summary>
        public float ReflectionIntensityRangeLowerLimit
        {
            // No ordering with the upper limit is enforced here; both limits are stored and saved
            // exactly as given.
            get { return reflectionIntensityRangeLowerLimit; }
            set { reflectionIntensityRangeLowerLimit = value; }
        }

        /// <summary>反射光度範囲フィルタ上限</summary>
        public float ReflectionIntensityRangeUpperLimit
        {
            get { return reflectionIntensityRangeUpperLimit; }
            set { reflectionIntensityRangeUpperLimit = value; }
        }

        #endregion

        /// <summary>
        /// 編集ダイアログ設定を取得します。
        /// </summary>
        public DataEditDialogSettings DialogSetting
        {
            // Read-only reference: the object is created once in the constructor and Copy fills it
            // in place, so any caller holding it sees later changes.
            get { return dialogSetting; }
        }

        #endregion

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public OptoCombFilterSettings()
        {
            // The default placement is the parent's top-left corner until Reload applies a stored
            // location.
            dialogSetting = new DataEditDialogSettings();
            dialogSetting.DialogDefaultPosition = DataEditDialogSettings.DefaultPosition.LeftTopParent;
        }

        /// <summary>
        /// 光切断フィルタ設定をファイルから読み込む。
        /// </summary>
        /// <param name="_setting">光切断フィルタ設定をファイルから読み込む</param>
        public void Reload(SettingsWrapper _setting)
        {
            // Every filter field is overwritten from the wrapper, while the dialog setting keeps
            // its object and only its location changes.
            gaussianSigmaX = _setting.OptoCombGaussianSigmaX;

            // The wrapper stores enums as ints, and an integer not defined in the enum still
            // converts without error.
            invalidValueRemovalFilterType = (OptoCombInvalidValueRemovalFilterType)_setting.OptoCombInvalidValueRemovalFilterType;
            invalidValueRemovalFilterSize = (OptoCombFilterSize)_setting.OptoCombInvalidValueRemovalFilterSize;
            invalidValueRemovalAll = _setting.OptoCombInvalidValueRemovalAll;

            deviationFilterSize = (OptoCombFilterSize)_setting.OptoCombDeviationFilterSize;
            deviationValue = _setting.OptoCombDeviationValue;
            deviationNumOfRepetation = _setting.OptoCombDeviationRepetation;

            reflectionIntensityRangeLowerLimit = _setting.OptoCombReflectionIntensityRangeLowerLimit;
            reflectionIntensityRangeUpperLimit = _setting.OptoCombReflectionIntensityRangeUpperLimit;

            dialogSetting.SetDialogLocation(_setting.OptoCombFilterFormLocation);
        }

        /// <summary>
        /// 光切断フィルタ設定をファイルに保存する。
        /// </summary>
        /// <param name="_setting">光切断フィルタ設定の保存先</param>
        public void Save(SettingsWrapper _setting)
        {
            // Mirrors Reload field by field, with enums saved as their integer values, so a Save
            // followed by a Reload restores the same values.
            _setting.OptoCombGaussianSigmaX = gaussianSigmaX;

            _setting.OptoCombInvalidValueRemovalFilterType = (int)invalidValueRemovalFilterType;
            _setting.OptoCombInvalidValueRemovalFilterSize = (int)invalidValueRemovalFilterSize;
            _setting.OptoCombInvalidValueRemovalAll = invalidValueRemovalAll;

            _setting.OptoCombDeviationFilterSize = (int)deviationFilterSize;
            _setting.OptoCombDeviationValue = deviationValue;
            _setting.OptoCombDeviationRepetation = deviationNumOfRepetation;

            _setting.OptoCombReflectionIntensityRangeLowerLimit = reflectionIntensityRangeLowerLimit;
            _setting.OptoCombReflectionIntensityRangeUpperLimit = reflectionIntensityRangeUpperLimit;

            _setting.OptoCombFilterFormLocation = dialogSetting.GetDialogLocationSetting();
        }

        #region ICloneable メンバー

        /// <summary>
        /// このインスタンスのコピーである新しいオブジェクトを作成する。
        /// </summary>
        /// <returns>このインスタンスのコピー</returns>
        public object Clone()
        {
            // The new instance already has its own dialog settings from the constructor, and Copy
            // fills that object, so the clone and the original never share it.
            OptoCombFilterSettings newObj = new OptoCombFilterSettings();
            newObj.Copy(this);
            return newObj;
        }

        /// <summary>
        /// 指定したインスタンスの値をこのインスタンスにコピーします。
        /// </summary>
        /// <param name="src">コピー元のインスタンス</param>
        public void Copy(OptoCombFilterSettings src)
        {
            // The filter fields are floats, ints, bools and enums and are copied directly; only
            // dialogSetting is copied member by member through its own Copy.
            gaussianSigmaX = src.gaussianSigmaX;

            invalidValueRemovalFilterType = src.invalidValueRemovalFilterType;
            invalidValueRemovalFilterSize = src.invalidValueRemovalFilterSize;
            invalidValueRemovalAll = src.invalidValueRemovalAll;

            deviationFilterSize = src.deviationFilterSize;
            deviationValue = src.deviationValue;
            deviationNumOfRepetation = src.deviationNumOfRepetation;

            reflectionIntensityRangeLowerLimit = src.reflectionIntensityRangeLowerLimit;
            reflectionIntensityRangeUpperLimit = src.reflectionIntensityRangeUpperLimit;

            this.dialogSetting.Copy(src.dialogSetting);
        }

        #endregion
    }
}
