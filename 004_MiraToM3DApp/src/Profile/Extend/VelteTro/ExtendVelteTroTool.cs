/*
 * Runs two measurement methods on profile data through an inner circularity tool. With
 * Circulality, each Measure adds a circle result and a circularity result and selects the
 * circularity. With Sphericity, two measurements are collected, the first on a horizontal line and
 * the second on a vertical line across the image. When the second arrives, both are calibrated,
 * turned into sphericity results and added to the document, and the list is reset. Initialize
 * subscribes the command handlers and Uninitialize removes them, so the two calls must come in
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.VelteTro;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using Steema.TeeChart.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile.Extend.Component;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
    /// <summary>
    /// ExtendVelteTroTool
    /// </summary>
    class ExtendVelteTroTool : ExtendProfileToolBase
    {
        // MeasurementController
        private MeasurementController measurementController = null;

        // 展開円線度ツール
        private ExtendVelteTroCirculalityTool circulalityTool = null;

        // データドキュメント
        private readonly D3MeasurementDocument document = null;
        // チャートコントローラ
        private readonly ProfileChartOperator chartOperator = null;
        // 球面度関連設定
        private readonly ExtendVelteTroCommandSet commands = null;

        // 展開球面度計測データリスト
        private List<ExtendVelteTroCirculalityDataSet> datas = null;

        // ProfileMeasurementControlSet
        private readonly ProfileMeasurementControlSet profileMeasurementControls;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtendVelteTroTool(D3MeasurementDocument _document, MeasurementController _measurementController, ExtendVelteTroCommandSet _sphericityCommands, ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl, ExtendProfileSetting _setting, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.commands = _sphericityCommands;

            // The current profile result and chart drawing are passed on to this inner tool, which
            // is built with the same document and chart operator.
            this.circulalityTool = new ExtendVelteTroCirculalityTool(_document, _chartOperator, _extendOperation, _profileChartControl.ChartControls, _setting, _selectResultOperation);
            this.datas = new List<ExtendVelteTroCirculalityDataSet>();

            this.measurementController = _measurementController;
            this.profileMeasurementControls = _profileChartControl.ProfileMeasurementControls;
        }

        /// <summary>
        /// CurrentProfileResult
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get
            {
                return this.circulalityTool.CurrentProfileResult;
            }
            set
            {
                this.circulalityTool.CurrentProfileResult = value;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Clearing the list stops measurements from an earlier activation from being paired
            // with new ones.
            this.datas.Clear();


            // Cursor visibility is applied before the inner tool initializes.
            this.circulalityTool.CursorVisible = this.commands.DisplayCursorCommand.Checked;
            this.circulalityTool.Initialize();

            // Each handler added here is removed in Uninitialize; initializing twice without it
            // would run every handler twice per command.
            this.commands.MethodCommand.Execute += this.MethodCommand_Execute;
            this.commands.MeasureCommand.Execute += MeasureCommand_Execute;
            this.commands.DisplayCursorCommand.Execute += DisplayCursorCommand_Execute;
            this.commands.ClearCommand.Execute += ClearCommand_Execute;

            //ProfileResult以外が選択された場合、選択を解除する
            IMeasurementResult selectedResult = document.Results.SelectedResult;
            // Only a profile result or an extend profile result may stay selected; any other
            // selected result is deselected.
            if ( selectedResult != null &&
                !( selectedResult is MiraTo.D3Measurement.Profile.ProfileResult ) &&
                !( selectedResult is MiraTo.M3DApp.Profile.Extend.IExtendProfileResult ) )
            {
                document.Results.SelectedResult = null;
            }

            this.UpdateControlEnabled();

            // Starting also resets the Sphericity list and places the first line.
            this.StartMeasurement();
        }

        /// <summary>
        /// Uninitialize
        /// </summary>
        public override void Uninitialize()
        {
            this.commands.MethodCommand.Execute -= MethodCommand_Execute;
            this.commands.MeasureCommand.Execute -= MeasureCommand_Execute;
            this.commands.DisplayCursorCommand.Execute -= DisplayCursorCommand_Execute;
            this.commands.ClearCommand.Execute -= ClearCommand_Execute;

            this.circulalityTool.Uninitialize();

            base.Uninitialize();
        }

        /// <summary>
        /// DrawChart
        /// </summary>
        public override void DrawChart(Graphics3D _g)
        {
            // Nothing is drawn while the tool is inactive.
            if (!this.Active)
            {
                return;
            }

            this.circulalityTool.DrawChart(_g);
        }

        /// <summary>
        /// StartMeasurement
        /// </summary>
        private void StartMeasurement()
        {
            //計測方法 ライン2本計測の場合は、展開データ保持リストをクリア
            if (this.commands.MethodCommand.SelectedValue == ExtendVelteTroCommandSet.Method.Sphericity)
            {
                // Only Sphericity resets the list and the line; in Circulality both are left as
                // they are.
                this.datas.Clear();

                //計測カーソルの初期位置を設定
                int imageWidth = document.Data.ModelData.ImageWidth;
                int imageHeight = document.Data.ModelData.ImageHeight;
                // The first line runs horizontally across the middle row: for a 640×480 image,
                // from (0, 240) to (639, 240).
                measurementController.SetProfileLinePosition(new System.Drawing.Point(0, imageHeight / 2), new System.Drawing.Point(imageWidth - 1, imageHeight / 2));
            }

            this.UpdateMessage();
        }

        /// <summary>
        /// MethodCommand_Execute
        /// </summary>
        private void MethodCommand_Execute(object sender, EventArgs e)
        {
            // Changing the method restarts the measurement and refreshes which buttons are
            // enabled.
            this.StartMeasurement();
            this.UpdateControlEnabled();
        }

        /// <summary>
        /// MeasureCommand_Execute
        /// </summary>
        private void MeasureCommand_Execute(object sender, EventArgs e)
        {
            if (this.CurrentProfileResult == null)
            {
                // With no profile result there is nothing to measure.
                return;
            }
            ExtendVelteTroCirculalityDataSet data = this.circulalityTool.MeasureCirculality();
            if (data == null)
            {
                // A null data set from the inner tool means the measurement failed, and the user
                // sees a message.
                M3DMessageBox.Show(VelteTroResource.MessageMeasureFailed);
                return;
            }

            // 計測方法 クロスカーソルの場合
            if (this.commands.MethodCommand.SelectedValue == ExtendVelteTroCommandSet.Method.Circulality)
            {
                // Circulality is complete after one measurement and never adds to the list.
                this.document.Results.AddRange(new IMeasurementResult[] { data.Circle, data.Circulality }, data.Circulality);
                this.document.Results.SelectedResult = data.Circulality;

                return;
            }

            // 計測方法 ライン2本計測の場合
            this.datas.Add(data);
            // After the first of the pair, the line becomes vertical for the second: for 640×480,
            // from (320, 0) to (320, 479).
            if (this.datas.Count <= 1)
            {
                //次の計測のため計測カーソルの初期位置を変更
                int imageWidth = document.Data.ModelData.ImageWidth;
                int imageHeight = document.Data.ModelData.ImageHeight;
                measurementController.SetProfileLinePosition(new System.Drawing.Point(imageWidth / 2, 0), new System.Drawing.Point(imageWidth / 2, imageHeight - 1));

                this.UpdateMessage();

                return;
            }

            // Both collected sets take the current profile result's calibration before they are
            // combined.
            var xyCalibration = this.CurrentProfileResult.XYCalibration;
            var zCalibration = this.CurrentProfileResult.ZCalibration;

            ExtendVelteTroCirculality[] dataArray = new ExtendVelteTroCirculality[this.datas.Count];
            for (int i = 0; i < dataArray.Length; i++)
            {
                this.datas[i].Circle.SetCalibration(xyCalibration, zCalibration);
                this.datas[i].Circulality.SetCalibration(xyCalibration, zCalibration);
                dataArray[i] = this.datas[i].Circulality;
            }

            //球面度計測
            ExtendVelteTroSphericity[] spheres = ExtendVelteTroSphericity.Create( dataArray );

            //Results登録
            var results = new IMeasurementResult[dataArray.Length * 2];
            // Results interleave each circle with its sphericity, as [circle0, sphere0, circle1,
            // sphere1]; spheres must hold at least as many entries as dataArray.
            for (int i = 0; i < dataArray.Length; i++)
            {
                results[i * 2] = datas[i].Circle;
                results[i * 2 + 1] = spheres[i];
            }
            // The last entry, the final sphericity, is passed as AddRange's second argument, and
            // the selection is then cleared.
            this.document.Results.AddRange(results, results[results.Length - 1]);
            this.document.Results.SelectedResult = null;

            //ライン2計測の場合、条件を削除する。
            {
                // Empties the list and moves the line back to horizontal for the next pair.
                this.StartMeasurement();
            }
        }

        /// <summary>
        /// DisplayCursorCommand_Execute
        /// </summary>
        private void DisplayCursorCommand_Execute(object sender, EventArgs e)
        {
            // The Measure button and the message both depend on cursor visibility, so both are
            // refreshed with it.
            this.circulalityTool.CursorVisible = this.commands.DisplayCursorCommand.Checked;
            this.UpdateControlEnabled();
            this.UpdateMessage();
        }

        /// <summary>
        /// ClearCommand_Execute
        /// </summary>
        private void ClearCommand_Execute(object sender, EventArgs e)
        {
            // Clear only matters in Sphericity, where it discards a first measurement; in
            // Circulality, StartMeasurement just refreshes the message.
            this.StartMeasurement();
        }

        /// <summary>
        /// UpdateControlEnabled
        /// </summary>
        private void UpdateControlEnabled()
        {

            //計測、クリアボタンの有効・無効
            this.commands.MeasureCommand.Enabled = this.commands.DisplayCursorCommand.Checked;
            // Measure needs a visible cursor, and Clear is enabled only for Sphericity.
            this.commands.ClearCommand.Enabled = ( this.commands.MethodCommand.SelectedValue == ExtendVelteTroCommandSet.Method.Sphericity );
        }

        /// <summary>
        /// 計測メッセージ更新
        /// </summary>
        private void UpdateMessage()
        {
            // Order of checks: a hidden cursor message comes first, then the guide for the chosen
            // method.
            if ( !commands.DisplayCursorCommand.Checked )
            {
                this.profileMeasurementControls.ShowExtendMessage(VelteTroResource.MessageDisplayCursor);
            }
            else if( commands.MethodCommand.SelectedValue == ExtendVelteTroCommandSet.Method.Circulality )
            {
                this.profileMeasurementControls.ShowExtendMessage( VelteTroResource.MessageMeasureGuide );
            }
            else if( commands.MethodCommand.SelectedValue == ExtendVelteTroCommandSet.Method.Sphericity )
            {
                // A second measurement resets the list at once, so only 0 and 1 have messages; any
                // other count leaves the message unchanged.
                int count = datas.Count;
                switch( count )
                {
                    case 0:
                        {
                            string message = string.Format(VelteTroResource.MessageSphericityMeasureFirst, VelteTroResource.MessageMeasureGuide);
                            this.profileMeasurementControls.ShowExtendMessage(message);
                            break;
                        }
                    case 1:
                        {
                            string message = string.Format(VelteTroResource.MessageSphericityMeasureSecond, VelteTroResource.MessageMeasureGuide);
                            this.profileMeasurementControls.ShowExtendMessage( message );
                            break;
                        }
                }
            }
        }
    }
}
