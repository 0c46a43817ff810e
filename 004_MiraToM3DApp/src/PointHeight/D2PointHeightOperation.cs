/*
 * Handles mouse input on the 2D viewer for point-height measurement. Each event is shared among
 * three collaborators: the result-text operation for dragging and hovering result labels, the
 * magnify operation for zooming, and the height annotation operation for the cursor readout.
 * Result text takes priority on mouse down, move and up, except that an active magnify drag is
 * finished first on mouse up. A left-button release on a valid pixel inside the clip area clones
 * the cursor height result into the shared collection, within the count limit. Most handlers
 * suspend rendering with a fresh lock object and end with ResumeRender or CancelSuspend.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.PointHeight
{
    //--------------------------------------
    // 2D表示画面用高さ計測点の高さ計測の操作クラス
    //--------------------------------------
    public class D2PointHeightOperation : IPointHeightOperation, ID2ViewerControlOperation, IDisposable
    {
        //------------------
        // メンバ変数を定義
        //------------------
        private D2ViewerCtrl control;
        /// <summary>
        /// Used to initialize the result-text operation and to batch redraws in the mouse handlers.
        /// </summary>
        private ID2ViewerControlRenderer renderer;

        // 読込んだ測定データの格納用コレクション
        private readonly ResultCollection resultCollection;

        // 測定数管理クラス
        private readonly ResultCountManager resultCountManager;

        // 計測結果表示ラベルの情報格納用クラスの管理オブジェクト
        private MeasurementResultLabelSetting setting;

        // 結果テキスト表示/非表示の操作クラス
        private MeasurementResultTextOperation resultTextOperation;

        //----------------------------
        // 画面拡大操作オブジェクト
        //----------------------------
        protected D2MagnifyOperation magnifyOperation;

        //----------------------------
        // 高さ計測アノテーション操作クラス
        //----------------------------
        private D2HeightAnnotationOperation heightOperation;

        //----------------
        // コンストラクタ
        //----------------
        public D2PointHeightOperation(D2ViewerCtrl _control, ID2ViewerControlRenderer _renderer
            , ResultCollection _resultCollection, ResultCountManager _resultCountManager
            , MeasurementResultLabelSetting _setting, Size _annotationOffset,
            MeasurementResultTextOperation resultTextOperation)
        {
            control = _control;
            renderer = _renderer;
            resultCollection = _resultCollection;
            resultCountManager = _resultCountManager;
            setting = _setting;

            // Both operations are created here and disposed in Dispose. The renderer and
            // collections passed in are only referenced.
            magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(control);
            heightOperation = new D2HeightAnnotationOperation(control, setting, _annotationOffset);

            this.resultTextOperation = resultTextOperation;
        }

        /// <summary>
        /// Clears references and disposes the two owned operations. The renderer, collection and
        /// count manager passed in are not disposed.
        /// </summary>
        public void Dispose() {
            control = null;
            resultTextOperation = null;

            magnifyOperation.Dispose();
            magnifyOperation = null;

            heightOperation.Dispose();
            heightOperation = null;
        }

        public event EventHandler CursorMoved;

        /// <summary>
        /// Calibration and coordinate settings are forwarded to the annotation operation; this
        /// class keeps no copy of them.
        /// </summary>
        Calibration IPointHeightOperation.XYCalibration
        {
            set { heightOperation.XYCalibration = value; }
        }

        Calibration IPointHeightOperation.GCalibration
        {
            set { heightOperation.GCalibration = value; }
        }

        ImageCoordinateData IPointHeightOperation.XYCoordinate
        {
            set { heightOperation.XYCoordinate = value; }
        }

        PointHeightResult IPointHeightOperation.CursorPointHeight
        {
            get { return heightOperation.CursorPointHeight; }
        }

        public void Initialize()
        {
            heightOperation.Initialize();
            resultTextOperation.Initialize(renderer);
        }

        public void Uninitialize()
        {
            heightOperation.Uninitialize();
            resultTextOperation.Uninitialize();
        }

        public void MouseDownOnModel(object sender, D2MouseEventArgs e) {
            // A press consumed by the result text stops here, so grabbing a label does not also
            // start a magnify action.
            if (this.resultTextOperation.MouseDown(sender, e)) {
                return;
            }

            this.magnifyOperation.MouseDownOnModel(sender, e);
        }

        public virtual void MouseUpOnModel(object sender, D2MouseEventArgs e) {
            // A new object per call acts as the key that pairs this SuspendRender with its
            // ResumeRender or CancelSuspend.
            object renderLock = new Object();
            this.renderer.SuspendRender(renderLock);

            // Chooses the finally branch. Only the left-button path sets it to true, which leads
            // to ResumeRender; every other path cancels the suspension.
            var isRendered = false;
            try {
                // 最初に拡大表示の終了処理を行い、
                // フォーム上の他のコントロールがMouseUpを受け取りMouseUpが解放されるのを防ぐ。
                if (this.magnifyOperation.IsDragging) {
                    this.magnifyOperation.MouseUpOnModel(sender, e);
                    isRendered = false;
                    return;
                }

                if (this.resultTextOperation.MouseUp(sender, e)) {
                    this.renderer.CancelSuspend(renderLock);
                    isRendered = false;
                    return;
                }

                // Bit test, so a release that reports several buttons still counts when Left is
                // among them.
                if ((e.Button & MouseButtons.Left) != 0) {
                    this.heightOperation.MouseUpOnModel(sender, e);

                    //クリック位置を算出
                    var clickLocation = new Point(e.ImageX, e.ImageY);

                    //クリッピングをするにチェックをいれている場合は
                    //クリック位置がクリッピング範囲内かどうかを判定する
                    if (!control.Clipping || D3ViewerUtility.IsPointInClippingArea(control.InnerControl.D3ViewerData, clickLocation)) {
                        //クリック位置の有効性を判定
                        if (D3ViewerUtility.IsValidData(control.InnerControl.D3ViewerData, clickLocation)) {
                            //追加可能かどうかチェック
                            if (resultCountManager.CanAddPointHeightResult) {
                                //現状態の高さ計測結果を取得
                                var result = this.heightOperation.CursorPointHeight.Clone();
                                //データを追加
                                resultCollection.Add(result);
                            } else {
                                // Limit reached: nothing is added and a message box is shown, but
                                // isRendered is still set below.
                                M3DMessageBox.Show(ResultCountManager.MaximumPointHeightDataReachedMessage
                                    , MessageResource.MessageTitle);
                            }
                        }
                    }

                    // Set even when no result was added, because the annotation operation has
                    // already handled the release.
                    isRendered = true;
                }
            } finally {
                if (isRendered) {
                    this.renderer.ResumeRender(renderLock);
                } else {
                    this.renderer.CancelSuspend(renderLock);
                }
            }
        }

        public void MouseMoveOnModel(object sender, D2MouseEventArgs e) {
            var renderLock = new Object();
            this.renderer.SuspendRender(renderLock);

            // The text operation is asked first about an active drag, then, through OnText, about
            // plain hover. Either one means the cursor belongs to a label.
            var resultText = this.resultTextOperation.MouseMove(sender, e);
            if (!resultText) {
                resultText = this.resultTextOperation.OnText(e.Location);
            }

            if (resultText) {
                // The cursor annotation is hidden once, when the pointer reaches a label. Only
                // that change needs a redraw, so later moves over the label cancel the suspension
                // instead.
                if (this.heightOperation.Enabled) {
                    this.heightOperation.Enabled = false;
                    this.renderer.ResumeRender(renderLock);
                } else {
                    this.renderer.CancelSuspend(renderLock);
                }
                
                return;
            }

            this.heightOperation.MouseMoveOnModel(sender, e);

            // Raised after the annotation operation has handled the move.
            if (CursorMoved != null)
            {
                CursorMoved(this, EventArgs.Empty);
            }

            //マウスドラッグイベント実行（画面拡大処理）
            this.magnifyOperation.MouseMoveOnModel(sender, e);

            this.renderer.ResumeRender(renderLock);
        }

        /// <summary>
        /// Wheel input goes only to the magnify operation and is not wrapped in a render
        /// suspension.
        /// </summary>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e) {
            this.magnifyOperation.MouseWheelOnModel(sender, e);
        }

        public void MouseEnterOnModel(object sender, EventArgs e) {
            var renderLock = new Object();
            this.renderer.SuspendRender(renderLock);

            // Enter and leave go only to the annotation operation and always end with
            // ResumeRender.
            this.heightOperation.MouseEnterOnModel(sender, e);

            this.renderer.ResumeRender(renderLock);
        }

        public void MouseLeaveOnModel(object sender, EventArgs e) {
            var renderLock = new Object();
            this.renderer.SuspendRender(renderLock);

            this.heightOperation.MouseLeaveOnModel(sender, e);

            this.renderer.ResumeRender(renderLock);
        }
    }
}
