/*
 * Hosts step measurement on the extended profile chart and switches among three measuring methods:
 * circle, averaging and comparison. Each method is a sub-tool built once in the constructor. The
 * method command picks the current one, and only that sub-tool is initialized, drawn and
 * subscribed to. When the current sub-tool raises BaseDataCreated, the code measures depths on the
 * current profile, filters them by the tolerance settings, names them, places their labels, and
 * adds them to the document's results. The configuration command edits the tolerances and their
 * unit in the shared ExtendSyteVexSettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.Depth;
using MiraTo.M3DApp.Profile.Extend.SyteVex.Average;
using MiraTo.M3DApp.Profile.Extend.SyteVex.Circle;
using MiraTo.M3DApp.Profile.Extend.SyteVex.Comparison;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.SyteVex;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// ExtendSyteVexToolのクラスです。
    /// </summary>
    /// <remarks>
    /// 段差計測に関する操作を行うクラス
    /// </remarks>
    internal class ExtendSyteVexTool : ExtendProfileToolBase
    {
        /// <summary>
        /// 測定データ
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// 処理中の検査機のプロファイル測定結果。
        /// </summary>
        private ProfileResult currentProfile;

        /// <summary>
        /// 円測定による段差計測を操作する。
        /// </summary>
        private ExtendSyteVexCircleTool circleTool;

        /// <summary>
        /// 比較対照測定による段差計測を操作する。
        /// </summary>
        private ExtendSyteVexComparisonTool comparisonTool;

        /// <summary>
        /// 平均測定による段差計測を操作する。
        /// </summary>
        private ExtendSyteVexAverageTool averageTool;

        /// <summary>
        /// 現在設定されている計測方法で操作するツール。
        /// </summary>
        private IExtendSyteVexTool currentTool;

        /// <summary>
        /// コマンドセット
        /// </summary>
        private ExtendSyteVexCommandSet commands;

        /// <summary>
        /// プロファイルチャートのコントロールに関する処理を行います。
        /// </summary>
        private IProfileChartControl profileChartControl;

        /// <summary>
        /// 拡張プロファイルに関するコントロールの設定を行います。
        /// </summary>
        private ExtendProfileSetting setting;

        /// <summary>
        /// 独自設定。
        /// </summary>
        private ExtendSyteVexSettings ownSettings;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">プロファイルのドキュメント</param>
        /// <param name="_commands">コマンドセット</param>
        /// <param name="_chartOperator">プロファイルチャートの操作を行うオブジェクト</param>
        /// <param name="_extendOperation">拡張オブジェクトの操作を行うオブジェクト</param>
        /// <param name="_measurementController">搬送系を制御するオブジェクト</param>
        /// <param name="_profileChartControl">プロファイルチャートのコントロール</param>
        /// <param name="_setting">拡張プロファイルに関するコントロールの設定</param>
        /// <param name="_selectResultOperation">選択されている測定結果の描画を行うオブジェクト。</param>
        /// <param name="_baseSectionDatas">比較対照の登録一覧。</param>
        /// <param name="_ownSettings">独自設定。</param>
        public ExtendSyteVexTool(D3MeasurementDocument _document,
            ExtendSyteVexCommandSet _commands,
            ProfileChartOperator _chartOperator,
            ExtendProfileMouseOperation _extendOperation,
            MeasurementController _measurementController,
            IProfileChartControl _profileChartControl,
            ExtendProfileSetting _setting,
            ExtendProfileSelectResultOperation _selectResultOperation,
            Comparison.ExtendSyteVexComparisonSectionDataList _baseSectionDatas,
            ExtendSyteVexSettings _ownSettings)
        {
            this.document = _document;
            this.profileChartControl = _profileChartControl;
            this.setting = _setting;
            this.commands = _commands;

            // 各測定に関するツールを作成する.
            this.circleTool = new Circle.ExtendSyteVexCircleTool(_document, _commands.CircleCommands, _chartOperator, _extendOperation, _profileChartControl, _setting);
            // All three sub-tools share the document, chart control and setting. Only the
            // comparison tool gets the section list, and only the averaging tool gets the
            // measurement controller and the saved settings.
            this.comparisonTool = new Comparison.ExtendSyteVexComparisonTool(_document, _commands.ComparisonProfileCommands, _chartOperator, _extendOperation, _profileChartControl, _setting, _baseSectionDatas);
            this.averageTool = new Average.ExtendSyteVexAverageTool(_document, _commands.AverageCommands, _measurementController, _profileChartControl, _setting, _ownSettings);

            // The depth label editing operation is registered with the mouse operation once,
            // whichever method is current.
            Extend.Depth.ExtendDepthEdittingOperation operation = new Extend.Depth.ExtendDepthEdittingOperation(_document, _chartOperator, _profileChartControl.ChartControls, _selectResultOperation);
            _extendOperation.AddLabelEdittingOperation(operation);

            this.ownSettings = _ownSettings;
        }

        /// <summary>
        /// プロパティCurrentProfileResultの値を取得または設定します。
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfile;
            }

            set
            {
                // The profile is always stored so that Initialize and method switches can pass it
                // on. Only the current sub-tool is updated at once; another sub-tool receives the
                // profile when it becomes current.
                this.currentProfile = value;
                if(this.currentTool != null)
                {
                    this.currentTool.CurrentProfileResult = value;
                }
            }
        }

        /// <summary>
        /// ツール切り替え操作を初期化します。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // 方式切り替えコマンドを取得し、実行時イベントを作る。
            this.commands.MethodCommand.Execute += new EventHandler(methodCommand_Execute);
            // Both handlers stay attached until Uninitialize, which removes them with new
            // delegates that compare equal to these.
            this.commands.ConfigCommand.Execute += new EventHandler(ConfigCommand_Execute);

            // 現在のコマンドに応じてツールを有効化する。
            switch (this.commands.MethodCommand.SelectedValue)
            {
                case ExtendSyteVexMethods.Circle:
                    this.currentTool = this.circleTool;
                    break;

                case ExtendSyteVexMethods.Average:
                    this.currentTool = this.averageTool;
                    break;

                case ExtendSyteVexMethods.ComparisonProfile:
                    this.currentTool = this.comparisonTool;
                    break;
            }

            // The chosen sub-tool receives the profile stored so far. Its BaseDataCreated feeds
            // ExtendSyteVexCircleTool_BaseDataCreated, which handles base data from whichever of
            // the three methods is current.
            this.currentTool.Initialize(this.currentProfile);
            this.currentTool.BaseDataCreated += ExtendSyteVexCircleTool_BaseDataCreated;
        }

        /// <summary>
        /// ツールの切り替え操作を終了します。
        /// </summary>
        public override void Uninitialize()
        {
            // コマンドへのイベントは解除する。
            this.commands.MethodCommand.Execute -= new EventHandler(methodCommand_Execute);
            this.commands.ConfigCommand.Execute -= new EventHandler(ConfigCommand_Execute);

            // 現在使用しているコマンドセットを終了する。
            this.currentTool.BaseDataCreated -= ExtendSyteVexCircleTool_BaseDataCreated;
            this.currentTool.Uninitialize();
            // currentTool is null after this point; the CurrentProfileResult setter and
            // ChartViewInitialized check for null, so they still work until the next Initialize.
            this.currentTool = null;
            base.Uninitialize();
        }

        /// <summary>
        /// 初期化が終わったらツールを開始する。
        /// </summary>
        /// <param name="_g">プロファイルチャートの描画に使用するオブジェクト。</param>
        public override void DrawChart(Graphics3D _g)
        {
            // Nothing is drawn while the tool is inactive; otherwise all drawing is left to the
            // current sub-tool.
            if (this.Active == false)
            {
                return;
            }

            this.currentTool.DrawChart(_g);
        }

        /// <summary>
        /// プロファイルチャートで表示設定の初期化が完了した時に行われる処理。
        /// </summary>
        public override void ChartViewInitialized()
        {
            base.ChartViewInitialized();
            // Skipped while currentTool is null, that is, after Uninitialize and before
            // Initialize.
            if (currentTool != null)
            {
                currentTool.ChartViewInitialized();
            }
        }

        /// <summary>
        /// イベント。現在の計測方式が変更された時に実行さます。
        /// </summary>
        /// <param name="sender">イベントの発生源。</param>
        /// <param name="e">イベント引数。</param>
        private void methodCommand_Execute(object sender, EventArgs e)
        {
            // 現在使用しているコマンドセットを終了する。
            this.currentTool.BaseDataCreated -= ExtendSyteVexCircleTool_BaseDataCreated;
            // The outgoing sub-tool is unsubscribed and shut down before the new selection is
            // read, so only one sub-tool is active and subscribed at a time.
            this.currentTool.Uninitialize();

            // コマンドに応じて新しいコマンドを使用するようにする。
            switch (this.commands.MethodCommand.SelectedValue)
            {
                case ExtendSyteVexMethods.Circle:
                    this.currentTool = this.circleTool;
                    break;

                case ExtendSyteVexMethods.Average:
                    this.currentTool = this.averageTool;
                    break;

                case ExtendSyteVexMethods.ComparisonProfile:
                    this.currentTool = this.comparisonTool;
                    break;
            }

            // 現在使用しているコマンドを初期化する。
            this.currentTool.BaseDataCreated += ExtendSyteVexCircleTool_BaseDataCreated;
            // The new sub-tool starts with the stored profile, so switching methods keeps working
            // on the same result.
            this.currentTool.Initialize(this.currentProfile);
        }

        /// <summary>
        /// 設定ボタンクリック時のイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">未使用。</param>
        private void ConfigCommand_Execute(object sender, EventArgs e)
        {
            using (ExtendSyteVexSettingForm settingForm = new ExtendSyteVexSettingForm())
            {
                // Only these seven units are offered. Their order fixes the list index that is
                // mapped back to a unit after the dialog closes.
                D3ViewerCalibrationUnit[] limitedUnits = new D3ViewerCalibrationUnit[]
                {
                    D3ViewerCalibrationUnit.nm,
                    D3ViewerCalibrationUnit.um,
                    D3ViewerCalibrationUnit.mm,
                    D3ViewerCalibrationUnit.uinch,
                    D3ViewerCalibrationUnit.mil,
                    D3ViewerCalibrationUnit.cm,
                    D3ViewerCalibrationUnit.inch
                };

                // コントロールに単位を設定する。
                ICalibrationUnitDisplayString clalibUnitResource = AppProperties.CalibrationUnitDisplayString;
                // Display strings are built in the same order as limitedUnits, so an index into
                // unitList is also an index into limitedUnits.
                List<string> unitList = new List<string>();
                foreach (D3ViewerCalibrationUnit unitValue in limitedUnits)
                {
                    unitList.Add(clalibUnitResource.GetDisplayString(unitValue));
                }
                settingForm.SetUnitList(unitList.ToArray());

                double positiveValue = ownSettings.EffectivePositiveValue;
                double negativeValue = ownSettings.EffectiveNegativeValue;

                // If either tolerance is NaN, the dialog opens with both values at 0 and the
                // document's calibration unit rather than the saved unit.
                if (double.IsNaN(positiveValue) || double.IsNaN(negativeValue))
                {
                    //計測における標準値設定に使用する有効値が似何も設定されていない。

                    settingForm.EffectivePositiveValue = 0;
                    settingForm.EffectiveNegativeValue = 0;
                    D3ViewerCalibrationUnit unitValue = Calibration.ParseToD3ViewerCalibUnit(this.document.GCalibration.Unit);
                    settingForm.EffectiveValueUnit = clalibUnitResource.GetDisplayString(unitValue);
                }
                else
                {
                    //現在の設定値を表示する。
                    settingForm.EffectivePositiveValue = positiveValue;
                    settingForm.EffectiveNegativeValue = negativeValue;
                    D3ViewerCalibrationUnit unitValue = Calibration.ParseToD3ViewerCalibUnit(ownSettings.EffectiveConcaveConvexValueUnit);
                    settingForm.EffectiveValueUnit = clalibUnitResource.GetDisplayString(unitValue);
                }


                // フォームを起動する。
                if (settingForm.ShowDialog() == DialogResult.OK)
                {
                    // OKなら結果を戻す。
                    ownSettings.EffectiveNegativeValue = settingForm.EffectiveNegativeValue;
                    // Cancel leaves the settings untouched. On OK the values go into the shared
                    // settings object, which the depth filter reads on its next run; nothing is
                    // written to file here.
                    ownSettings.EffectivePositiveValue = settingForm.EffectivePositiveValue;
                    // The chosen display string is looked up in unitList, and the limitedUnits
                    // entry at that index is converted back to a CalibrationUnit.
                    int u = unitList.IndexOf(settingForm.EffectiveValueUnit);
                    ownSettings.EffectiveConcaveConvexValueUnit = Calibration.ParseUnit(limitedUnits[u]);
                }
            }
        }

        /// <summary>
        /// イベント。段差の基準データの作成が行われた時に行われる処理。
        /// </summary>
        /// <param name="sender">イベントの発生源。</param>
        /// <param name="e">イベント引数。</param>
        private void ExtendSyteVexCircleTool_BaseDataCreated(object sender, ExtendDepthBaseDataCreatedEventArgs e)
        {
            Depth.ExtendDepth[] depths = null;

            // Depths come from the base data measured on the currently stored profile. A null or
            // empty array skips filtering and ends in the cannot-measure message.
            Depth.ExtendDepth[] originalDepthValue = e.BaseData.MeasureDepth(this.currentProfile);
            if (originalDepthValue != null && originalDepthValue.Length != 0)
            {
                // 測定可能な結果があるか

                // 測定対象となる有効値を取得する。
                double positiveValue = ownSettings.EffectivePositiveValue;
                // An unset positive tolerance counts as 0.
                if (double.IsNaN(positiveValue))
                {
                    positiveValue = 0;
                }
                double negativeValue = ownSettings.EffectiveNegativeValue;
                // The negative tolerance is a magnitude, so it is negated into a lower limit: 0.3
                // becomes -0.3, and NaN becomes 0.
                negativeValue = double.IsNaN(negativeValue) ? 0 : -negativeValue;

                // Equal limits keep every depth; for example, when both tolerances are unset, both
                // limits are 0. This test runs before unit conversion, on the values in the
                // settings unit.
                if (positiveValue == negativeValue)
                {
                    //上下限が同値であれば全測定対象とする。
                    depths = originalDepthValue;
                }
                else
                {
                    // 値を比較するため、単位を高低の単位に変換する。
                    CalibrationUnit aimUnit = ownSettings.EffectiveConcaveConvexValueUnit;
                    // The first depth's unit stands for all of them. Both limits are converted
                    // from the settings unit into it; for example, a 0.5 mm limit becomes 500 when
                    // the depths are in micrometres.
                    CalibrationUnit originalUnit = Calibration.ParseUnit(originalDepthValue[0].Depth.Unit);
                    positiveValue = Calibration.Convert(positiveValue, aimUnit, originalUnit);
                    negativeValue = Calibration.Convert(negativeValue, aimUnit, originalUnit);

                    // 上下限値の範囲外のデータは未測定データとする。
                    List<Extend.Depth.ExtendDepth> newDepthValue = new List<ExtendDepth>();
                    foreach (Extend.Depth.ExtendDepth v in originalDepthValue)
                    {
                        double value = v.Depth.Value;
                        // A depth is kept only if it reaches either limit. With limits 0.5 and
                        // -0.3, depths 0.6 and -0.4 stay and 0.2 is dropped. With only the
                        // positive limit set (0.5 and 0), every depth at or below 0 is also kept.
                        if (value >= positiveValue || value <= negativeValue)
                        {
                            newDepthValue.Add(v);
                        }
                    }
                    depths = newDepthValue.ToArray();
                }
            }

            // An empty result, from measuring or from filtering, shows a message and adds nothing
            // to the document.
            if (depths == null || depths.Length == 0)
            {
                Common.Forms.M3DMessageBox.Show(SyteVexResource.MessageCannnotMeasureDepth);
                return;
            }

            foreach (Extend.Depth.ExtendDepth d in depths)
            {
                // Every kept depth gets the same resource name, replacing whatever name it had.
                d.Name = SyteVexResource.ResultNameDepth;

                // 測定値のラベルをチャートの位置変更がなるべく無いように配置する
                SetDefaultLabelPosition(d);
            }

            // 測定の結果に追加する。
            this.document.Results.AddRange(depths, depths[0]);
        }

        /// <summary>
        /// ラベルの描画位置をデフォルトの位置に設定する。X依存にしない
        /// </summary>
        /// <param name="result"></param>
        private void SetDefaultLabelPosition(ExtendDepth result)
        {
            // Places a depth's label in data coordinates. Vertically it sits midway between the
            // measured and base heights; horizontally it sits 20 pixels right of the measured X.
            // Each coordinate is pulled back inside the visible axis range where the label would
            // leave it.
            M3DUI.Profile.ChartControlSet chartControlSet = this.profileChartControl.ChartControls;
            Calibration xyCalibration = result.SourceProfile.XYCalibration;
            Calibration zCalibration = result.SourceProfile.ZCalibration;

            double width = 0;
            double height = 0;

            // 使用するキャリブレーションの単位を調整して取得し、文字のサイズを取得する。
            CalibrationUnit labelDrawingUnit = Calibration.GetAdjustedUnit(xyCalibration, zCalibration);
            string valueString = ExtendProfileUtility.GetMeasurementString(result.Depth);
            System.Drawing.Font font = M3DApplicationScale.ScaleFont(this.setting.LabelFont);
            SizeF drawingSize = ExtendProfileUtility.GetLabelDrawingSize(chartControlSet, valueString, font, result.SourceProfile, labelDrawingUnit);
            // The label size is measured in a unit adjusted for both calibrations, then converted
            // separately to match the axes: width into the XY unit and height into the Z unit.
            width = Calibration.Convert(drawingSize.Width, labelDrawingUnit, xyCalibration.Unit);
            height = Calibration.Convert(drawingSize.Height, labelDrawingUnit, zCalibration.Unit);

            // 単位をデータの単位に変換する。
            double dataSpaceX = 0;

            // 上下位置を取得する
            double dataSpaceY = 0;
            double positionY = Calibration.Convert(result.MeasurementPosY, result.Unit, zCalibration.Unit);
            double basePositionY = Calibration.Convert(result.MeasurementPosBaseY, result.Unit, zCalibration.Unit);
            double minValue = Math.Min(positionY, basePositionY);
            double maxValue = Math.Max(positionY, basePositionY);
            // Midpoint of the two heights, so 2 and 6 give 4; Min and Max make their order
            // irrelevant.
            dataSpaceY = ((maxValue - minValue) / 2) + minValue;

            // 表示範囲外になっていないか調べる。
            double minimumY = chartControlSet.VerticalAxis.Minimum;
            double maximumY = chartControlSet.VerticalAxis.Maximum;
            // Above the axis maximum the label is pinned to the maximum, but only if part of the
            // span is visible; if the whole span lies above, the midpoint is kept.
            if (dataSpaceY > maximumY)
            {
                if (minValue <= maximumY)
                {
                    dataSpaceY = maximumY;
                }
            }
            else if (dataSpaceY < minimumY)
            {
                if (maxValue >= minimumY)
                {
                    // Below the axis minimum the label is placed one label height above the
                    // minimum, capped at the top of the measured span.
                    dataSpaceY = Math.Min(minimumY + height, maxValue);
                }
            }

            double minimumX = chartControlSet.HorizontalAxis.Minimum;
            double maximumX = chartControlSet.HorizontalAxis.Maximum;
            double measurementX = Calibration.Convert(result.MeasurementPosX, result.Unit, xyCalibration.Unit);
            // The offset is applied in pixels. The measured X at the bottom of the axis becomes a
            // screen point, moves 20 pixels right, and is turned back into a data X, so the gap
            // looks the same at any zoom.
            Point startPoint = chartControlSet.ValueToPosition(new PointF((float)measurementX, (float)chartControlSet.VerticalAxis.Minimum));
            Point targetPoint = new Point(startPoint.X + 20, startPoint.Y);
            PointF aml = chartControlSet.PositionToValue(targetPoint);
            double targetX = aml.X;
            // A label that would run past the right edge is moved left so that its right end sits
            // on the maximum; one that would start left of the minimum starts at the minimum.
            if (targetX + width > maximumX)
            {
                dataSpaceX = maximumX - width;
            }
            else if (targetX < minimumX)
            {
                dataSpaceX = minimumX;
            }
            else
            {
                dataSpaceX = targetX;
            }

            result.LabelPoint = new PointF((float)dataSpaceX, (float)dataSpaceY);
        }
    }
}
