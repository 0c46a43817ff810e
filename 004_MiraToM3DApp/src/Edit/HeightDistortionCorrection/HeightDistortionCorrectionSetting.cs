using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Edit.HeightDistortionCorrection
{
    /// <summary>
    /// 高さ歪み補正の設定 (中心点、基準高さカーソル位置、収差補正半径とその単位、ダイアログ位置)。
    /// 値は SettingsWrapper の HeightDistortionCorrect* に保存される。
    /// </summary>
    public class HeightDistortionCorrectionSetting
    {
        private DataEditDialogSettings dialogSetting;

        /// <summary>
        /// 高さ歪み補正ダイアログの位置情報
        /// </summary>
        public DataEditDialogSettings DialogSetting
        {
            get { return dialogSetting; }
        }

        /// <summary>
        /// 中心点
        /// </summary>
        public Point Center { get; set; }

        /// <summary>
        /// 基準高さカーソル位置
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// 基準高さカーソル位置の単位
        /// </summary>
        public string DistanceUnit { get; set; }

        /// <summary>
        /// 収差補正半径
        /// </summary>
        public double Aberration { get; set; }

        /// <summary>
        /// 収差補正半径の単位
        /// </summary>
        public string AberrationUnit { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HeightDistortionCorrectionSetting()
        {
            dialogSetting = new DataEditDialogSettings();
            dialogSetting.DialogDefaultPosition = DataEditDialogSettings.DefaultPosition.CenterParent;
        }

        /// <summary>
        /// 保存された設定を読み込む
        /// </summary>
        /// <param name="_setting">M3DセッティングインスタンスのSettiongWrapperオブジェクト</param>
        public void Reload(SettingsWrapper _setting)
        {
            Center = _setting.HeightDistortionCorrectCenter;
            Distance = _setting.HeightDistortionCorrectDistance;
            DistanceUnit = _setting.HeightDistortionCorrectDistanceUnit;
            Aberration = _setting.HeightDistortionCorrectAberration;
            AberrationUnit = _setting.HeightDistortionCorrectAberrationUnit;
            dialogSetting.SetDialogLocation(_setting.HeightDistortionCorrectFormLocation);
        }

        /// <summary>
        /// 設定を保存する
        /// </summary>
        /// <param name="_setting">M3DセッティングインスタンスのSettiongWrapperオブジェクト</param>
        public void Save(SettingsWrapper _setting)
        {
            _setting.HeightDistortionCorrectCenter = Center;
            _setting.HeightDistortionCorrectDistance = Distance;
            _setting.HeightDistortionCorrectDistanceUnit = DistanceUnit;
            _setting.HeightDistortionCorrectAberration = Aberration;
            _setting.HeightDistortionCorrectAberrationUnit = AberrationUnit;
            _setting.HeightDistortionCorrectFormLocation = dialogSetting.GetDialogLocationSetting();
        }

        /// <summary>
        /// 複写
        /// </summary>
        /// <param name="src">複写元</param>
        public void Copy(HeightDistortionCorrectionSetting src)
        {
            dialogSetting.Copy(src.dialogSetting);
            Center = src.Center;
            Distance = src.Distance;
            DistanceUnit = src.DistanceUnit;
            Aberration = src.Aberration;
            AberrationUnit = src.AberrationUnit;
        }
    }
}
