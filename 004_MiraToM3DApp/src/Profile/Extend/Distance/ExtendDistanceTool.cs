/*
 * Builds a distance measurement from two point results that the user selects one after another on
 * the profile chart, and draws a guide marker while the tool is active. Each mouse selection of a
 * point result advances a two-step state held in firstSelected. The second pick is validated
 * against the current screen layout, then added to the document and selected. Changing profile,
 * removing the first pick, choosing a non-point result or the clear command resets the state and
 * shows the first-point prompt again. Label dragging of finished results is handed to the editing
 * operation registered in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Resources;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.Distance
{
    /// <summary>
    /// 距離拡張機能のツール。
    /// </summary>
    public class ExtendDistanceTool : ExtendProfileToolBase
    {
        /// <summary>
        /// Source of the result collection, whose selection, add and remove events drive this tool.
        /// </summary>
        private readonly D3MeasurementDocument document;
        private readonly ProfileChartOperator chartOperator;
        private readonly IProfileChartControl profileChartControl;
        private readonly ExtendProfileCommandSet extendCommands;
        private readonly ExtendProfileMouseOperation extendOperation;
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>
        /// The first picked point while the tool waits for the second one. Null means the next pick
        /// is the first.
        /// </summary>
        private IPositionProfileResult firstSelected;
        /// <summary>
        /// Size of the guide marker in pixels.
        /// </summary>
        private static readonly Size PointSize = new Size(5, 5); // レリーフ断面情報マーカーと同サイズで表示する。
        private ProfileResult currentProfileResult;
        /// <summary>
        /// Pixel position of the guide marker. Point.Empty means no marker is drawn.
        /// </summary>
        private Point guidePoint = Point.Empty;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_document"></param>
        /// <param name="_extendCommands"></param>
        /// <param name="_chartOperator"></param>
        /// <param name="_extendOperation"></param>
        /// <param name="_profileChartControl"></param>
        /// <param name="_selectResultOperation"></param>
        public ExtendDistanceTool(D3MeasurementDocument _document, ExtendProfileCommandSet _extendCommands, ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.extendOperation = _extendOperation;
            this.chartOperator = _chartOperator;
            this.extendCommands = _extendCommands;
            this.selectResultOperation = _selectResultOperation;
            this.profileChartControl = _profileChartControl;

            // The editing operation is created once here and handed to the mouse operation, so
            // label dragging works through that object and not through this tool.
            var extendDistanceEdittingOperation = new ExtendDistanceEdittingOperation(_document, _chartOperator, _profileChartControl.ChartControls, this.selectResultOperation);
            this.extendOperation.AddLabelEdittingOperation(extendDistanceEdittingOperation);
        }

        /// <summary>
        /// カレントプロファイル。
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get { return this.currentProfileResult; }
            set
            {
                // The new profile is stored whether or not the tool is active. Only an active tool
                // resets its state.
                this.currentProfileResult = value;

                if (this.Active)
                {
                    // A first pick made on the previous profile is dropped, so a distance never
                    // joins points from two profiles.
                    this.firstSelected = null;
                    this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.DistanceFirstPoint);
                }
            }
        }


        /// <summary>
        /// 初期化を行う。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Each subscription here has a matching removal in Uninitialize, so switching the tool
            // on and off repeatedly does not stack handlers.
            extendCommands.DistanceClearCommand.Execute += DistanceClearCommand_Execute;
            this.document.Results.SelectChanged += Results_SelectChanged;
            this.document.Results.Removed += Results_Removed;

            // Clears any selected result other than a profile result, so the tool starts with no
            // point or other measurement selected.
            if (this.document.Results.SelectedResult != null && !(this.document.Results.SelectedResult is ProfileResult))
            {
                this.document.Results.SelectedResult = null;
            }

            // The tool always starts waiting for the first point.
            this.firstSelected = null;
            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.DistanceFirstPoint);
        }

        /// <summary>
        /// 終了処理を行う。
        /// </summary>
        public override void Uninitialize()
        {
            // Redraws first, so the guide marker drawn by DrawChart is removed once the tool stops
            // being active.
            this.chartOperator.Invalidate();

            extendCommands.DistanceClearCommand.Execute -= DistanceClearCommand_Execute;
            this.document.Results.SelectChanged -= Results_SelectChanged;
            this.document.Results.Removed -= Results_Removed;

            base.Uninitialize();
        }

        /// <summary>
        /// チャートの描画処理。
        /// </summary>
        /// <param name="_g"></param>
        public override void DrawChart(Graphics3D _g)
        {
            // Nothing is drawn while the tool is inactive or no profile is current.
            if (this.Active == false) return;

            if (this.CurrentProfileResult == null) return;

            // Integer halves, 5/2 = 2. The 5×5 square therefore spans 2 pixels left and above the
            // guide point and 3 pixels right and below it.
            var w2 = PointSize.Width / 2;
            var h2 = PointSize.Height / 2;
            using (var drawText = new SolidBrush(Color.Red))
            {
                if (this.guidePoint != Point.Empty)
                    _g.FillRectangle(drawText, this.guidePoint.X - w2, this.guidePoint.Y - h2, PointSize.Width, PointSize.Height);
            }
        }

        /// <summary>
        /// Builds a distance result and returns null if it fails validation. _showMessage chooses
        /// whether the reason is shown in a message box. Callers must check for null.
        /// </summary>
        public static ExtendDistance MakeMeasureResult(
            IPositionProfileResult _position1,
            IPositionProfileResult _position2,
            bool _isNormalDistance,
            bool _isHorizontalDistance,
            bool _isVerticalDistance,
            ChartControlSet _chartControl,
            ProfileResult _currentProfileResult,
            bool _showMessage)
        {
            var result = new ExtendDistance(_position1, _position2, _isNormalDistance, _isHorizontalDistance, _isVerticalDistance, _currentProfileResult);

            // 妥当性チェック
            if (ExtendDistanceTool.ValidateResult(result, _isNormalDistance, _isHorizontalDistance, _isVerticalDistance, _chartControl, _currentProfileResult, _showMessage) == false)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 選択状態が変更された際に呼び出されます。
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_e"></param>
        private void Results_SelectChanged(object _sender, EventArgs _e)
        {
            // Only selections made with the mouse count as picks. Selections made in code, such as
            // those in Initialize or the clear command, are ignored.
            if (this.selectResultOperation.MouseSelected == false) return;


            // A null selection changes nothing, and a pending first pick is kept.
            var result = this.document.Results.SelectedResult;
            if (result != null)
            {
                if (result is IPositionProfileResult)
                {
                    var ppr = (IPositionProfileResult)result;

                    if (this.firstSelected == null)
                    {
                        // First pick: remember it and prompt for the second point.
                        this.firstSelected = ppr;
                        this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.DistanceSecondPoint);
                    }
                    else if (result == this.firstSelected)
                    {
                        // 同じ結果を選択した場合は何もしない
                        return;
                    }
                    else
                    {
                        // At least one distance kind (simple, horizontal or vertical) must be
                        // checked. Otherwise a message is shown and the first pick is kept, so the
                        // user can check a kind and pick the second point again.
                        if (extendCommands.DistanceSimpleCommand.Checked == false
                            && this.extendCommands.DistanceHorizontalCommand.Checked == false
                            && this.extendCommands.DistanceVerticalCommand.Checked == false)
                        {
                            // どのメニューもチェックされていない場合は、メッセージを出力して何もしない。
                            M3DMessageBox.Show(ExtendProfileMessageResource.DistanceNoChecked);
                            return;
                        }

                        // 2度目は結果を生成する
                        var result2 = ExtendDistanceTool.MakeMeasureResult(this.firstSelected, ppr, this.extendCommands.DistanceSimpleCommand.Checked, this.extendCommands.DistanceHorizontalCommand.Checked, this.extendCommands.DistanceVerticalCommand.Checked, this.profileChartControl.ChartControls, this.currentProfileResult, true);

                        // A null result means validation failed. Its message has already been
                        // shown, and the state is still reset below.
                        if (result2 != null)
                        {
                            // The new result is added before it is selected.
                            this.document.Results.Add(result2);
                            this.document.Results.SelectedResult = result2;
                        }

                        // 状態をリセットする。
                        this.firstSelected = null;
                        this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.DistanceFirstPoint);
                    }
                }
                else
                {
                    // 結果以外が選ばれた場合
                    this.firstSelected = null;
                    // A result that is not a point result cancels the pending first pick.
                    this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.DistanceFirstPoint);
                }
            }
        }

        /// <summary>
        /// 距離拡張機能の計測結果が正しいものか判定し、正しくない場合は此処でメッセージを表示します。
        /// 例えば、水平垂直の場合に水平にも垂直にも動かない計測結果はれっきとした異常です。
        /// よって、そのような計測結果は生成されないように措置しなければなりません。
        /// </summary>
        /// <param name="_result"></param>
        /// <param name="_isNormalDistance"></param>
        /// <param name="_isHorizontalDistance"></param>
        /// <param name="_isVerticalDistance"></param>
        /// <param name="_chartControl"></param>
        /// <param name="_currentProfileResult"></param>
        /// <param name="_showMessage"></param>
        /// <returns></returns>
        private static bool ValidateResult(ExtendDistance _result, bool _isNormalDistance, bool _isHorizontalDistance, bool _isVerticalDistance, ChartControlSet _chartControl, ProfileResult _currentProfileResult, bool _showMessage)
        {
            // Calibrations are read from the current profile, so it must not be null here.
            var calX = _currentProfileResult.XYCalibration; // X座標の単位定義を参照する
            var calY = _currentProfileResult.ZCalibration; // Y座標の単位定義を参照する

            // 正規化された実座標でプロットされた情報を画素上の位置へ変換する
            var p1 = _chartControl.ValueToPosition(_result.Position1.Position);
            // Pixel positions decide validity, so whether two points count as aligned depends on
            // the current zoom and scroll.
            var p2 = _chartControl.ValueToPosition(_result.Position2.Position);

            // 現在の表示に対して、選択の終点が決定された時に表示や処理が不適切になる状態ではないか判定する。
            var mess = string.Empty;
            // Only points that share a pixel column or row can fail. Diagonal pairs are always
            // valid.
            if (p1.X == p2.X || p1.Y == p2.Y)
            {
                // When the normal distance is requested, aligned points are accepted.
                if (_isNormalDistance == false)
                {
                    // Same pixel X with no vertical distance requested fails. Example: p1=(40,10),
                    // p2=(40,80) with only horizontal checked gives the vertical error.
                    if (p1.X == p2.X && _isVerticalDistance == false)
                        mess = ExtendProfileMessageResource.DistancePointsVerticalError;

                    // When both coordinates are equal and both checks fail, this later assignment
                    // wins, so the horizontal error is the one reported.
                    if (p1.Y == p2.Y && _isHorizontalDistance == false)
                        mess = ExtendProfileMessageResource.DistancePointsHorizontalError;
                }
            }

            if (string.IsNullOrEmpty(mess) == false)
            {
                if (_showMessage)
                    M3DMessageBox.Show(mess);

                // The result is rejected even when no message is shown.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 計測結果が削除された場合に呼び出されます。
        /// 平断面の始点を取り消すための初期化処理に使用しています。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void Results_Removed(object sender, ResultCollectionEventArgs args)
        {
            // A single removal can carry several results. The state resets if any of them is the
            // pending first pick.
            foreach (IMeasurementResult result in args.Results)
            {
                if (result is IPositionProfileResult && (IPositionProfileResult)result == this.firstSelected)
                {
                    // 状態をリセットする。
                    this.firstSelected = null;
                    this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.DistanceFirstPoint);
                }
            }
        }

        /// <summary>
        /// クリア（Clear）コマンドが呼び出されたときに呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DistanceClearCommand_Execute(object sender, EventArgs e)
        {
            // Clears the selection as well as the pending pick. Because this selection change is
            // not made with the mouse, Results_SelectChanged ignores it.
            this.document.Results.SelectedResult = null;

            this.firstSelected = null;
            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.DistanceFirstPoint);
        }
    }
}
