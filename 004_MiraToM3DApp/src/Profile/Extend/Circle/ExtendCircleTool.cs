/*
 * Holds a two-point and a three-point circle tool and forwards drawing, initialization and the
 * profile result to whichever is active, chosen by the circle-points command. The constructor also
 * registers the label-editing and circle-editing operations with the mouse operation once, so they
 * are in place regardless of which sub-tool is active. The circularity command's checked state is
 * copied to both sub-tools at Initialize and whenever the command runs, so switching tools keeps
 * the same setting.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    /// <summary>
    /// 円ツールです。
    /// </summary>
    internal class ExtendCircleTool : ExtendProfileToolBase
    {
        /// <summary>
        /// オブジェクト反映用のコマンドの集合クラスを取得します。
        /// </summary>
        private readonly ExtendProfileCommandSet extendCommands;

        /// <summary>
        /// 2 点選択で円を計測するオペレーターを取得します。
        /// </summary>
        private ExtendCircle2PointTool point2Tool;

        /// <summary>
        /// 3 点選択で円を計測するオペレーターを取得します。
        /// </summary>
        private ExtendCircle3PointTool point3Tool;

        /// <summary>
        /// 現在アクティヴのツールを取得または設定します。
        /// </summary>
        private ExtendCircleToolBase activeTool;

        /// <summary>
        /// ExtendCircleTool クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_document">ドキュメントです。</param>
        /// <param name="_extendCommands">拡張断面曲線の操作で、ユーザーの操作を反映するコマンドを提供するクラスです。</param>
        /// <param name="_chartOperator">プロファイルグラフの操作オブジェクトです。</param>
        /// <param name="_extendOperation">拡張断面曲線の操作オブジェクトです。</param>
        /// <param name="_profileChartControl">プロファイルグラフのコントロールオブジェクトです。</param>
        /// <param name="_setting">設定オブジェクトです。</param>
        /// <param name="_selectResultOperation">測定結果選択の操作クラスです。</param>
        public ExtendCircleTool(D3MeasurementDocument _document, ExtendProfileCommandSet _extendCommands,
            ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation,
            IProfileChartControl _profileChartControl, ExtendProfileSetting _setting, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.extendCommands = _extendCommands;

            this.point2Tool = new ExtendCircle2PointTool(_document, _extendCommands.CircleMultiRangesCommand,
                _extendCommands.CircleMeasureCommand, _extendCommands.CircleClearCommand,
                _chartOperator, _extendOperation, _profileChartControl, _setting);
            this.point3Tool = new ExtendCircle3PointTool(_document, _extendCommands.CircleClearCommand,
                _chartOperator, _extendOperation, _profileChartControl, _setting);
            // The two-point tool is the default until Initialize reads the command's selected
            // value.
            this.activeTool = this.point2Tool;

            var labelEdittingOperation = new ExtendCircleLabelEdittingOperation(_document, _chartOperator, 
                _profileChartControl.ChartControls, _selectResultOperation);
            // Registered only here, so each ExtendCircleTool adds one label-editing and one
            // editing operation for its lifetime; Uninitialize does not remove them.
            _extendOperation.AddLabelEdittingOperation(labelEdittingOperation);

            var edittingOperation = new ExtendCircleEdittingOperation(_document, _chartOperator,
                                                                      _profileChartControl.ChartControls, _selectResultOperation);
            _extendOperation.AddEdittingOperation(edittingOperation);
        }

        /// <summary>
        /// 選択している基準断面曲線の測定結果オブジェクトを取得または設定します。
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get
            {
                return this.activeTool.CurrentProfileResult;
            }
            set
            {
                // Both sub-tools receive the profile so a later switch needs no refresh; the
                // getter reads it back from the active tool.
                this.point2Tool.CurrentProfileResult = value;
                this.point3Tool.CurrentProfileResult = value;
            }
        }

        /// <summary>
        /// ツールを選択したときの初期化操作を行います。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.point2Tool.MeasureCirculality = this.extendCommands.CirculalityCommand.Checked;
            this.point3Tool.MeasureCirculality = this.extendCommands.CirculalityCommand.Checked;

            this.extendCommands.CirclePointsCommand.Execute += this.CirclePointsCommand_Execute;
            this.extendCommands.CirculalityCommand.Execute += this.CirculalityCommand_Execute;

            // Any selected value other than Points2 picks the three-point tool.
            if (this.extendCommands.CirclePointsCommand.SelectedValue == ExtendCirclePointsIndex.Points2)
            {
                this.activeTool = this.point2Tool;
            }
            else
            {
                this.activeTool = this.point3Tool;
                // The measure and multi-range commands are handed only to the two-point tool, so
                // they are disabled when the three-point tool starts.
                this.extendCommands.CircleMeasureCommand.Enabled = false;
                this.extendCommands.CircleMultiRangesCommand.Enabled = false;
            }

            // Only the active sub-tool is initialized; the other stays uninitialized until the
            // command switches to it.
            this.activeTool.Initialize();
        }

        /// <summary>
        /// ツールの選択を解除したときの終了操作を行います。
        /// </summary>
        public override void Uninitialize()
        {
            if (this.activeTool != null)
            {
                this.activeTool.Uninitialize();
            }

            // Handlers attached in Initialize are detached here, so repeated select and deselect
            // cycles do not stack them.
            this.extendCommands.CirclePointsCommand.Execute -= this.CirclePointsCommand_Execute;
            this.extendCommands.CirculalityCommand.Execute -= this.CirculalityCommand_Execute;

            base.Uninitialize();
        }

        /// <summary>
        /// グラフを描画します。
        /// </summary>
        /// <param name="_g">ターゲットのグラフィックです。</param>
        public override void DrawChart(Steema.TeeChart.Drawing.Graphics3D _g)
        {
            // Drawing goes only to the active sub-tool, so only its points and guide appear.
            this.activeTool.DrawChart(_g);
        }

        /// <summary>
        /// 円を測る基準点の数をコマンドより選択されたイベント
        /// </summary>
        /// <param name="sender">イベントの発生元です。</param>
        /// <param name="e">イベント引数です。</param>
        private void CirclePointsCommand_Execute(object sender, EventArgs e)
        {
            if (this.extendCommands.CirclePointsCommand.SelectedValue == ExtendCirclePointsIndex.Points2)
            {
                // The old tool is uninitialized before the new one is initialized because
                // Uninitialize clears its points and sets the mouse operation's tool operation to
                // null while Initialize installs its own; the reverse order would leave no tool
                // operation.
                this.point3Tool.Uninitialize();
                this.point2Tool.Initialize();
                this.activeTool = this.point2Tool;
            }
            else
            {
                this.point2Tool.Uninitialize();
                this.point3Tool.Initialize();
                this.activeTool = this.point3Tool;
            }
        }

        /// <summary>
        /// コマンドより、真円度を測定するか否かが変更されたイベント
        /// </summary>
        /// <param name="sender">イベントの発生元です。</param>
        /// <param name="e">イベント引数です。</param>
        private void CirculalityCommand_Execute(object sender, EventArgs e)
        {
            // Both tools get the value, whichever is active.
            this.point2Tool.MeasureCirculality = this.extendCommands.CirculalityCommand.Checked;
            this.point3Tool.MeasureCirculality = this.extendCommands.CirculalityCommand.Checked;
        }
    }
}
