/*
 * Runs the two-step picking flow that turns two selected profile features into intersection
 * results. Initialize subscribes to the clear command and to the document's SelectChanged and
 * Removed events, and Uninitialize removes the same handlers. Results_SelectChanged remembers the
 * first mouse-selected line feature in firstSelected. On a second suitable pick it calls
 * ExtendIntersection.Create, adds every returned point to the document and selects the last one.
 * firstSelected is reset, and the first-line prompt shown again, after a successful add, on a
 * profile change while active, on a non-line pick, on removal of the pending feature, or on the
 * clear command.
 */
using System.Drawing;
using MiraTo.M3DApp.Common.Forms;

namespace MiraTo.M3DApp.Profile.Extend.Intersection
{
    using System;
    using System.Windows.Forms;

    using MiraTo.M3DUI;
    using MiraTo.M3DUI.Resources;
    using MiraTo.M3DUI.Profile;
    using MiraTo.M3DUI.Profile.Extend;
    using Steema.TeeChart.Drawing;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;
    using MiraTo.M3DApp.Profile.Extend.Circle;
    using MiraTo.M3DApp.Profile.Extend.Line;

    /// <summary>
    /// プロファイルの拡張特徴要素で交点を扱うツールクラスです。
    /// </summary>
    internal class ExtendIntersectionTool : ExtendProfileToolBase
    {
        #region フィールド
        /// <summary>
        /// 点のサイズです。
        /// </summary>
        private static readonly System.Drawing.Size PointSize
            = new System.Drawing.Size(5, 5);

        /// <summary>
        /// 測定対象のドキュメント
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// チャートオペレータ
        /// </summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>
        /// プロファイルのコントロール一覧です。
        /// </summary>
        private readonly ProfileMeasurementControlSet profileMeasurementControls;

        /// <summary>
        /// (プロファイル)拡張処理で使用するコマンドセットです。
        /// </summary>
        private readonly ExtendProfileCommandSet extendCommands;

        /// <summary>
        /// (プロファイル)拡張処理を行うマウスオペレーションです。
        /// </summary>
        private readonly ExtendProfileMouseOperation extendOperation;

        /// <summary>
        /// (プロファイル)結果を選択する処理クラスです。
        /// </summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>
        /// 交点の計算に使用しているプロファイル
        /// </summary>
        private ILineProfileResult firstSelected;

        /// <summary>
        /// 現在の測定情報です。
        /// </summary>
        private ProfileResult currentProfileResult;
        #endregion


        /// <summary>
        /// 括機能[交点] のツールを初期化します。
        /// </summary>
        /// <param name="_document">測定対象のドキュメント</param>
        /// <param name="_extendCommands">括機能で使用するコマンドセットです。</param>
        /// <param name="_chartOperator">チャートオペレータです。</param>
        /// <param name="_extendOperation">括機能で使用するマウスオペレーションです。</param>
        /// <param name="_profileChartControl">チャートコントロールです。</param>
        /// <param name="_selectResultOperation">測定値を選択する処理クラスです。</param>
        public ExtendIntersectionTool(D3MeasurementDocument _document,
            ExtendProfileCommandSet _extendCommands, ProfileChartOperator _chartOperator,
            ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl,
            ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.extendOperation = _extendOperation;
            this.chartOperator = _chartOperator;
            this.extendCommands = _extendCommands;
            this.selectResultOperation = _selectResultOperation;
            this.profileMeasurementControls = _profileChartControl.ProfileMeasurementControls;

            // IProfileEdittingToolを初期化
            var edittingOperation = new ExtendIntersectionEdittingOperation(_document, _chartOperator,
                _profileChartControl.ChartControls, this.selectResultOperation);
            // The editing operation shares selectResultOperation with this tool and is registered
            // with extendOperation at construction, not in Initialize.
            _extendOperation.AddEdittingOperation(edittingOperation);
        }

        /// <summary>
        /// 現在の断面線の測定値を取得・設定を行います。
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }

            set
            {
                this.currentProfileResult = value;
                // A profile change while active drops any half-finished pick and prompts for the
                // first line again; while inactive only the stored profile changes.
                if (this.Active)
                {
                    this.firstSelected = null;
                    this.profileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.IntersectionFirstLine);
                }
            }
        }

        #region IExtendProfileToolステートメント
        /// <summary>
        /// ツールを使用開始する処理を実行します。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Each subscription is paired with an unsubscription in Uninitialize; calling
            // Initialize twice without Uninitialize would attach every handler twice.
            this.extendCommands.IntersectionClearCommand.Execute += this.IntersectionClearCommand_Execute;

            this.document.Results.SelectChanged += this.Results_SelectChanged;
            this.document.Results.Removed += this.Results_Removed;

            // プロファイル以外が選択されていたら初期化
            if (this.document.Results.SelectedResult != null && !(this.document.Results.SelectedResult is ProfileResult))
                this.document.Results.SelectedResult = null;

            // Each activation starts with no pending feature and the first-line prompt.
            this.firstSelected = null;
            this.profileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.IntersectionFirstLine);
        }

        /// <summary>
        /// ツールを使用終了する処理を実行します。
        /// </summary>
        public override void Uninitialize()
        {
            this.chartOperator.Invalidate();

            this.extendCommands.IntersectionClearCommand.Execute -= this.IntersectionClearCommand_Execute;

            this.document.Results.SelectChanged -= this.Results_SelectChanged;
            this.document.Results.Removed -= this.Results_Removed;

            base.Uninitialize();
        }

        /// <summary>
        /// グラフを描画する時に親のメソッドを検知します。
        /// </summary>
        /// <param name="_g">描画を行うために使用するクラスです。</param>
        public override void DrawChart(Graphics3D _g)
        {
        }
        #endregion

        /// <summary>
        /// 結果の選択が変更された時のイベントです。
        /// </summary>
        /// <param name="sender">イベント送信元のオブジェクトです。</param>
        /// <param name="e">イベント引数です。</param>
        private void Results_SelectChanged(object sender, EventArgs e)
        {
            // Only selections flagged as mouse-made by selectResultOperation advance the pick;
            // others return without touching any state.
            if (!this.selectResultOperation.MouseSelected)
                return;

            IMeasurementResult result = this.document.Results.SelectedResult;
            if (result == null)
                return;

            // Reselecting the pending feature is ignored, so one feature cannot serve as both
            // inputs.
            if (result == this.firstSelected)
                return;

            // プロファイル以外が選択されている場合
            if (!(result is ILineProfileResult))
            {
                // A result that is not a line feature cancels the pending pick rather than
                // becoming the first input.
                this.firstSelected = null;
                this.profileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.IntersectionFirstLine);
                return;
            }

            // 一本目を選択
            if (this.firstSelected == null)
            {
                this.firstSelected = (ILineProfileResult)result;
                this.profileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.IntersectionSecondLine);
                return;
            }

            // 交点の計算をしている同種の円が選択された場合
            if ((result is ExtendCircle) && (this.firstSelected is ExtendCircle))
            {
                // Create has no circle-circle case, so a second circle replaces the pending one as
                // the first input instead of producing an error.
                this.firstSelected = (ILineProfileResult)result;
                return;
            }

            // 交点計算をしている直線が平行な場合は警告を出す
            if ((result is ExtendLine) && (this.firstSelected is ExtendLine)) {
                var firstLine = (ExtendLine) this.firstSelected;
                var secondLine = (ExtendLine) result;

                // The slopes are compared for exact equality; only identical values count as
                // parallel, which shows an error and leaves the first line pending for another
                // pick.
                if (firstLine.Func.Slope == secondLine.Func.Slope) {
                    M3DMessageBox.Show(MiraTo.M3DUI.Resources.MessageResource.CannotMeasureIntersectionCauseParallel,
                        MiraTo.M3DUI.Resources.MessageResource.Error);
                    return;
                }
            }

            // 測定値を追加
            ExtendIntersection[] intersection
                = ExtendIntersection.Create(this.firstSelected, (ILineProfileResult)result, this.currentProfileResult);

            // Create returns null for unsupported pairs or when GetIntersection finds no point;
            // the error is shown and the first feature stays pending.
            if (intersection == null)
            {
                M3DMessageBox.Show(MiraTo.M3DUI.Resources.MessageResource.CannotMeasureIntersection,
                    MiraTo.M3DUI.Resources.MessageResource.Error);
                return;
            }

            // A line and a circle can add several results at once; the last one is passed to
            // AddRange and then made the selected result.
            this.document.Results.AddRange(intersection, intersection[intersection.Length - 1]);
            this.document.Results.SelectedResult = intersection[intersection.Length - 1];

            // The next pick starts again from the first line.
            this.firstSelected = null;

            this.profileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.IntersectionFirstLine);
            this.chartOperator.Invalidate();
        }

        /// <summary>
        /// 結果の削除された時のイベントです。
        /// </summary>
        /// <param name="sender">イベント送信元のオブジェクトです。</param>
        /// <param name="args">イベント引数です。</param>
        private void Results_Removed(object sender, ResultCollectionEventArgs args)
        {
            // Only the pending first feature matters here; removing any other result, even one
            // used by an existing intersection, leaves the pick state alone.
            foreach (IMeasurementResult result in args.Results)
            {
                // 交点を求めるのに使用していた線を削除時は初期化する。
                if (result == this.firstSelected)
                {
                    this.firstSelected = null;
                    this.profileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.IntersectionFirstLine);
                }
            }
        }

        /// <summary>
        /// 交点の測定値のクリアボタンを押された時のイベントです。
        /// </summary>
        /// <param name="sender">イベント送信元のオブジェクトです。</param>
        /// <param name="e">イベント引数です。</param>
        private void IntersectionClearCommand_Execute(object sender, System.EventArgs e)
        {
            // Clearing the selection and the pending feature together returns the tool to its
            // starting state.
            this.document.Results.SelectedResult = null;
            this.firstSelected = null;
            this.profileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.IntersectionFirstLine);
        }
    }
}
