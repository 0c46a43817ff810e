/*
 * Builds an averaged base profile from the current profile line and parallel lines above and below
 * it, and shows it as a guide on the profile chart. Initialize hooks the command events and
 * Uninitialize removes them. In between, changes to the current profile, pitch or line count
 * rebuild the section data through SetSectionData. The measure command hands a copy of that data
 * to BaseDataCreated subscribers and saves the pitch and line count in the settings.
 * SetPitchCommand keeps the pitch command's unit and coefficient in step with the document
 * calibration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile.Extend.SyteVex;
using MiraTo.M3DUI.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DApp.Profile.Extend.Depth;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Average
{
    /// <summary>
    /// 拡張解析機能：平均烙印プロファイルの算出を行うクラス
    /// </summary>
    class ExtendSyteVexAverageTool : IExtendSyteVexTool {

        private ProfileResult currentProfile;
        private ExtendSyteVexAverageCommandSet commands;
        private D3MeasurementDocument document;
        private readonly IProfileChartControl profileChartControl;
        private readonly ExtendProfileSetting setting;
        private ExtendSectionData sectionData;
        private ExtendSyteVexSettings ownSettings;
        private MeasurementController measurementController;
        /// <summary>
        /// The calibration last applied to the pitch command. It is null until the first
        /// SetPitchCommand, so that first call always applies a calibration.
        /// </summary>
        private Calibration pitchValueCommandCalib;  // パターンピッチの単位

        /// <summary>
        /// 初期化。
        /// </summary>
        public ExtendSyteVexAverageTool(D3MeasurementDocument _document, ExtendSyteVexAverageCommandSet _commands, MeasurementController _measurementController, IProfileChartControl _profileChartControl, ExtendProfileSetting _setting,ExtendSyteVexSettings _ownSettings) {
            this.document = _document;
            this.profileChartControl = _profileChartControl;
            this.setting = _setting;
            this.commands = _commands;
            this.measurementController=_measurementController;
            ownSettings = _ownSettings;
        }

        #region IExtendSyteVexTool メンバー

        /// <summary>
        /// ベースデータを作成した時に発生するイベントです。
        /// </summary>
        public event EventHandler<ExtendDepthBaseDataCreatedEventArgs> BaseDataCreated;

        public ProfileResult CurrentProfileResult {
            get { return currentProfile; }
            // The pitch unit is refreshed before the section data is rebuilt, and measuring is
            // enabled only while a profile is set.
            set
            {
                currentProfile = value;
                this.SetPitchCommand();
                this.SetSectionData();
                commands.MeasureCommand.Enabled=currentProfile != null;
            }
        }

        public void Initialize(ProfileResult currentProfileRresult) {
            // 平均したいピッチ位置のコマンドUIを操作できるようにする
            commands.PitchValueCommand.DecimalPlaces = document.Data.ApplicationData.DecimalDigits;
            //商品選択からのロード時には初回測定でLine=10が入ってくる。pitch×line=1024以内でないとエラーになるのでその対策。
            if (commands.PitchValueCommand.Value > document.Data.ModelData.ImageHeight - 1)
            {
                // Value is lowered to 1 before Maximum shrinks, so it never sits above the new
                // Maximum; it is then raised to that Maximum.
                commands.PitchValueCommand.Value = 1;
                commands.PitchValueCommand.Maximum = document.Data.ModelData.ImageHeight - 1;
                commands.PitchValueCommand.Value = commands.PitchValueCommand.Maximum;
            }
            else {
                commands.PitchValueCommand.Maximum = document.Data.ModelData.ImageHeight - 1;
            }

            this.SetPitchCommand();

            // イベントの登録を行っています。
            commands.LineValueCommand.Execute += new EventHandler(this.LineValueCommand_Execute);
            commands.MeasureCommand.Execute += new EventHandler(this.MeasureCommand_Execute);
            // Removing the handler before adding it keeps a single pitch handler even if
            // Initialize runs again.
            commands.PitchValueCommand.Execute -= new EventHandler(this.PitchValueCommand_Execute);
            commands.PitchValueCommand.Execute += new EventHandler(this.PitchValueCommand_Execute);
            document.Data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);

            // 現在のプロファイルとセクション情報を設定する
            currentProfile = currentProfileRresult;
            this.SetSectionData();
            commands.MeasureCommand.Enabled = currentProfile != null;

            // メッセージを更新する
            profileChartControl.ProfileMeasurementControls.ShowExtendMessage(SyteVexResource.MessageAverageMeasure);
        }

        public void Uninitialize() {
            // イベント登録を解除しています
            commands.LineValueCommand.Execute -= new EventHandler(this.LineValueCommand_Execute);
            commands.MeasureCommand.Execute -= new EventHandler(this.MeasureCommand_Execute);
            commands.PitchValueCommand.Execute -= new EventHandler(this.PitchValueCommand_Execute);
            // Each removal must match an addition made in Initialize, or that handler stays
            // attached after Uninitialize.
            document.Data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(this.ApplicationData_Change);

            // セクション情報を消去する
            sectionData = null;
        }

        public void DrawChart(Graphics3D _g) {
            using (ChartPen drawPen = new ChartPen(setting.GuideColor)) {
                drawPen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(1);
                // The caller's pen is swapped for the guide pen and put back in finally. The
                // drawing reads currentProfile's calibrations, so a profile must be set.
                ChartPen oldPen = _g.Pen;
                _g.Pen = drawPen;
                try{
                    ExtendSectionDataDrawer drawer = new ExtendSectionDataDrawer();
                    drawer.Draw(profileChartControl.ChartControls, _g, currentProfile.XYCalibration.Unit, currentProfile.ZCalibration.Unit,sectionData);
                }finally{
                    _g.Pen = oldPen;
                }
            }
        }

        public void ChartViewInitialized() {
            // なにもしない
        }

        #endregion

        void ApplicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e) {
            if (MiraTo.D3Viewer.Core.D3ViewerApplicationChangedData.DecimalDigits == e.ChangedData) {
                int decimalPlaces = document.Data.ApplicationData.DecimalDigits;
                // The pitch handler is detached while DecimalPlaces changes, so any Execute raised
                // by that change does not rebuild the section data; finally reattaches it.
                if(commands.PitchValueCommand.DecimalPlaces!=decimalPlaces){
                    commands.PitchValueCommand.Execute-=new System.EventHandler(this.PitchValueCommand_Execute);
                    try{
                        commands.PitchValueCommand.DecimalPlaces = decimalPlaces;
                    }finally{
                        commands.PitchValueCommand.Execute += new System.EventHandler(this.PitchValueCommand_Execute);
                    }
                }
            }
        }

        void MeasureCommand_Execute(object sender, EventArgs e) {
            if (BaseDataCreated != null) {
                // Subscribers get a clone wrapped in ExtendDepthSectionData rather than the tool's
                // own sectionData object. The settings below are saved whether or not anyone
                // subscribed.
                ExtendDepthSectionData copy = new ExtendDepthSectionData((ExtendSectionData)sectionData.Clone());
                BaseDataCreated(this, new ExtendDepthBaseDataCreatedEventArgs(copy));
            }
            //コマンドの設定値を保存する
            ownSettings.AverageBasisProfileLineCount = commands.LineValueCommand.Value;
            ownSettings.AverageBasisProfilePitch = commands.PitchValueCommand.Value;
        }

        void PitchValueCommand_Execute(object sender, EventArgs e) {
            this.SetSectionData();
            // Both command handlers rebuild the averaged section and invalidate the chart so that
            // DrawChart shows the new data.
            profileChartControl.ChartControls.Chart.Invalidate();
        }

        void LineValueCommand_Execute(object sender, EventArgs e) {
            this.SetSectionData();
            profileChartControl.ChartControls.Chart.Invalidate();
        }

        /// <summary>
        /// セクション情報を設定する
        /// </summary>
        private void SetSectionData() {
            // プロファイルが確定しているか
            if (currentProfile == null) {

                // なければセクションを破棄して終了
                sectionData = null;
                return;
            }
            List<ProfileResult> items = new List<ProfileResult>();
            Point p1 = currentProfile.ProfileLine.Location.Start;
            Point p2 = currentProfile.ProfileLine.Location.End;
            int length = 0;
            // 1つ目のプロファイルの測定結果を追加しつつ各値を取得する
            ProfileResult pr=measurementController.MeasureProfile(p1, p2, currentProfile.ProfileLine.Location.FixedDirection);
            items.Add(pr);
            length = pr.AveHeightList.Length;
            var min = 0;
            // Every shifted line must keep both of its end rows between 0 and ImageHeight - 1.
            var max = document.Data.ModelData.ImageHeight - 1;
            // 指定のピッチ、回数でプロファイルを検索していく。行方向（Y）で見つける
            // 指定のデータ数でまとめて平均する
            int num = commands.PitchValueCommand.Value;
            int lineNum = commands.LineValueCommand.Value;
            // Each side stops at its first out-of-range row. With p1.Y = p2.Y = 100, pitch 10 and
            // 3 lines, rows 110, 120 and 130 and rows 90, 80 and 70 are added, seven profiles in
            // all. Starting from row 15, the upward side stops after row 5.
            for (int i = 1; i <= lineNum; i++) {
                int Y1 = p1.Y + num * i;
                int Y2 = p2.Y + num * i;
                if (Y1 > max || Y2 > max) break;
                ProfileResult pResultBase = measurementController.MeasureProfile(new Point(p1.X, Y1), new Point(p2.X, Y2),
                    currentProfile.ProfileLine.Location.FixedDirection);
                items.Add(pResultBase);
            }
            for (int i = 1; i <= lineNum; i++) {
                int Y1 = p1.Y - num * i;
                int Y2 = p2.Y - num * i;
                if (Y1 < min || Y2 < min) break;
                ProfileResult pResultBase = measurementController.MeasureProfile(new Point(p1.X, Y1), new Point(p2.X, Y2),
                    currentProfile.ProfileLine.Location.FixedDirection);
                items.Add(pResultBase);
            }

            double[] sum = new double[length];
            double[] baseX = new double[length];
            System.Array.Clear(sum, 0, length);
            // Each profile is indexed up to the first one's length, so every shifted profile must
            // have at least that many AveHeightList entries.
            for (int i = 0; i < length; i++) {
                foreach (ProfileResult pResultPaint in items) {
                    sum[i] += pResultPaint.AveHeightList[i];
                }
                baseX[i] = items[0].IndexToX(i);
            }

            int loopMax = items.Count;
            for (int i = 0; i < sum.Length; i++) {
                // Each point becomes the mean over all profiles, the original included; with seven
                // profiles, each sum is divided by 7.
                sum[i] /= loopMax;
            }
            sectionData = new ExtendSectionData(baseX, sum, items[0].XYCalibration.Unit, items[0].ZCalibration.Unit);
        }

        private void SetPitchCommand() {
            Calibration calib = document.Calibration;
            // Reconfigures only when the document calibration differs from the one last applied.
            if (pitchValueCommandCalib == null || !pitchValueCommandCalib.Equals(calib)) {
                commands.PitchUnitDisplayControl.Text = calib.UnitString;
                commands.PitchValueCommand.Execute -= new EventHandler(PitchValueCommand_Execute);
                try {
                    //小数点位置は維持する。そうしないとskipで1になるので。
                    var num = commands.PitchValueCommand.CalcValue;
                    // Sets the pitch control's coefficient to the calibration slope with zero
                    // offset. The handler is detached meanwhile, so this change alone does not
                    // rebuild the section.
                    commands.PitchValueCommand.SetCoefficient(calib.Slope, 0);
                    pitchValueCommandCalib = calib;
                }
                finally {
                    commands.PitchValueCommand.Execute += new EventHandler(PitchValueCommand_Execute);
                }
            }
        }
    }
}
