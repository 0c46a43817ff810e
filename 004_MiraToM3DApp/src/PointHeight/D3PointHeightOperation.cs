/*
 * Handles mouse input in the 3D viewer for point-height measurement. While a result label is being
 * dragged, events go to the result-text operation; otherwise they drive the view-rotation
 * operation and the height annotation cursor. A left click with no drag and no rotation adds a
 * copy of the annotation's cursor height to the result collection. This happens only within the
 * result-count limit, and only when the clicked pixel lies inside the clipping area and holds
 * valid data. Initialize sets up the view, text and annotation operations, and Dispose disposes
 * the two operations created in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.Resources;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.PointHeight
{
    // 3D曲面高さ操作曲用点高さクラス
    public class D3PointHeightOperation : IPointHeightOperation, ID3ViewerControlOperation, IDisposable
    {
        #region メンバ変数

        // D3ビュー表示領域
        private D3ViewerControl d3Control;
        // D3レンダラ
        private D3ViewerControlRenderer renderer;
        // 結果リスト
        private ResultCollection results;
        // 測定回数管理
        private ResultCountManager resultCountManager;
        // 3D表示操作
        private ID3ViewOperation d3Operation;
        // 注釈操作用
        private D3HeightAnnotationOperation annotationOperation;
        // 結果文字列の描画オブジェクト
        private MeasurementResultTextOperation resultTextOperation;
        // ドラッグ状態
        private Boolean dragging;
        // 回転キャンセル
        private Boolean cancelContinueRotating;
        // マウスダウン点
        private Point startPoint = Point.Empty;

        #endregion

        #region コンストラクタ


        // D3点高さ操作コンストラクタ
        public D3PointHeightOperation(
                D3ViewerControl _d3Control,
                D3ViewerControlRenderer _renderer,
                ResultCollection _results,
                ResultCountManager _resultCountManager,
                MeasurementResultLabelSetting _setting,
                Size _annotationOffset,
                MeasurementResultTextOperation resultTextOperation)
        {
            this.d3Control = _d3Control;
            this.renderer = _renderer;
            this.results = _results;
            this.resultCountManager = _resultCountManager;
            // The view operation and the annotation operation are created here and owned by this
            // object. The renderer, results, count manager and text operation come from outside
            // and are only dropped in Dispose.
            this.d3Operation = M3DFactory.Instance.CreateD3ViewOperation(d3Control);
            this.annotationOperation =
                new D3HeightAnnotationOperation(d3Control, _annotationOffset, _setting);
            this.resultTextOperation = resultTextOperation;
        }

        #endregion

        #region IDisposable メンバ

        // リソースの破棄
        public void Dispose()
        {
            // Shared objects are released by reference only; they are not disposed here.
            this.d3Control = null;
            this.renderer = null;
            this.results = null;
            this.resultCountManager = null;
            this.resultTextOperation = null;

            // 操作クラスの破棄
            this.annotationOperation.Dispose();
            this.annotationOperation = null;
            this.d3Operation.Dispose();
            this.d3Operation = null;

            // Clearing the event drops every subscriber, so this object no longer keeps them
            // reachable.
            this.CursorMoved = null;
        }

        #endregion

        #region プロパティ

        // XYキャリブレーション
        Calibration IPointHeightOperation.XYCalibration
        {
            // Calibration and coordinates are held by the annotation operation, which computes the
            // height under the cursor.
            set { this.annotationOperation.XYCalibration = value; }
        }

        // グラフ用キャリブレーション
        Calibration IPointHeightOperation.GCalibration
        {
            set { this.annotationOperation.GCalibration = value; }
        }

        // XY座標
        ImageCoordinateData IPointHeightOperation.XYCoordinate
        {
            set { this.annotationOperation.XYCoordinate = value; }
        }

        // カーソルの位置の曲面高さ値
        PointHeightResult IPointHeightOperation.CursorPointHeight
        {
            // MouseUp clones this value when adding a result, so it must reflect the latest cursor
            // position.
            get { return this.annotationOperation.CursorPointHeight; }
        }

        // ドラッグ状態
        protected Boolean IsDragging
        {
            get { return dragging; }
        }

        // 回転キャンセル状態
        protected Boolean CancelContinueRotating
        {
            get { return this.cancelContinueRotating; }
        }

        #endregion

        #region IPointHeightOperation メンバ

        // 初期化
        public void Initialize()
        {
            this.d3Operation.Initialize();
            // The result-text operation receives the renderer here.
            this.resultTextOperation.Initialize(this.renderer);
            this.annotationOperation.Initialize();
        }

        // 終了
        public void Uninitialize()
        {
            this.d3Operation.Uninitialize();
            this.annotationOperation.Uninitialize();
            this.resultTextOperation.Uninitialize();
        }

        // マウスボタンが押された時に呼ばれる
        public void MouseDown(Object sender, MouseEventArgs e)
        {
            // 回転中ならキャンセルさせる
            if (this.d3Operation.IsInRotation)
            {
                // A press during rotation only cancels it and never consults the result-text
                // operation; the flag then makes the following MouseUp skip adding a result.
                this.cancelContinueRotating = true;
            }
            else
            {
                // When the press lands on a result label, the text operation takes it, and neither
                // the press point nor the view operation is updated.
                if (this.resultTextOperation.MouseDown(sender, e))
                {
                    return;
                }
            }

            var g = this.d3Control.Renderer;
            // MouseMove compares later positions against this point to decide whether the mouse
            // has moved far enough to count as a drag.
            this.startPoint = new Point(e.X, e.Y);
            this.dragging = false;
            this.d3Operation.MouseDown(sender, e);
        }

        // マウスボタンが離された時に呼ばれる
        public virtual void MouseUp(Object sender, MouseEventArgs e)
        {
            // A label drag in progress takes the whole release: no result is added and the view
            // operation gets no release.
            if (this.resultTextOperation.IsOperating)
            {
                this.resultTextOperation.MouseUp(sender, e);
                return;
            }

            // BeginMouseUp is sent before the result logic and MouseUp after it, so the two calls
            // bracket the point where a result may be added.
            this.d3Operation.BeginMouseUp(sender, e);
            Boolean isAddResult = false;
            // A result is considered only for a plain left click, with no move past the drag
            // threshold and no rotation cancelled by this press.
            if (this.cancelContinueRotating == false && this.dragging == false && e.Button == MouseButtons.Left)
            {
                // 左クリックされたら測定結果を登録
                this.annotationOperation.MouseUp(sender, e);
                // 登録可能な件数内であれば登録する
                if (this.resultCountManager.CanAddPointHeightResult)
                {
                    // マウス位置からモデル上の位置へ変換
                    Point3 modelPos = D3ViewerUtility.GetModelPosition(new Point(e.X, e.Y), this.d3Control);
                    D3ViewerData viewerData = this.d3Control.D3ViewerData;
                    // 画像のインデックスを取得
                    Point pixelIndex = new Point(modelPos.X, modelPos.Y);
                    // The model position is used as a pixel index. Outside the clipping area or on
                    // invalid data, the click is ignored without a message.
                    if (D3ViewerUtility.IsPointInClippingArea(viewerData, pixelIndex) &&
                        D3ViewerUtility.IsValidData(viewerData, pixelIndex))
                    {
                        isAddResult = true;
                        // Cloned so that later cursor moves, which update the annotation's value,
                        // leave the stored result unchanged.
                        PointHeightResult result = this.annotationOperation.CursorPointHeight.Clone();
                        this.results.Add(result);
                        // Rendered at once so the new result appears without waiting for another
                        // event.
                        this.renderer.Render();
                    }
                }
                else
                {
                    // 上限を超えた
                    M3DMessageBox.Show(
                        ResultCountManager.MaximumPointHeightDataReachedMessage,
                        MessageResource.MessageTitle);
                }
            }
            // Press state is reset on every release, whether or not a result was added.
            this.cancelContinueRotating = false;
            this.startPoint = Point.Empty;
            this.dragging = false;
            // 点高さ登録直後は回転しないように回転を禁止するようにしてイベント発行
            Boolean saveRotationEnabled = this.d3Operation.RotationEnabled;
            try
            {
                // Rotation is switched off only around the view operation's release, and only when
                // a result was just added. The finally block restores the saved setting even if
                // that call throws.
                if (isAddResult)
                {
                    this.d3Operation.RotationEnabled = false;
                }
                this.d3Operation.MouseUp(sender, e);
            }
            finally
            {
                this.d3Operation.RotationEnabled = saveRotationEnabled;
            }
        }

        // マウスが移動した時に呼ばれる
        public void MouseMove(object sender, MouseEventArgs e)
        {
            // A fresh object serves as the suspend token, and the same object is passed back to
            // ResumeRender.
            Object suspend = null;
            // While a label is being dragged, only the text operation sees the move, and rendering
            // is suspended around it.
            if (this.resultTextOperation.IsOperating)
            {
                suspend = new Object();
                this.renderer.SuspendRender(suspend);
                try
                {
                    this.resultTextOperation.MouseMove(sender, e);
                }
                finally
                {
                    this.renderer.ResumeRender(suspend);
                }
                return;
            }

            try
            {
                // During a drag or rotation the annotation cursor is hidden. Rendering is
                // suspended only on the move that actually hides it; later moves go straight to
                // the view operation.
                if (dragging || this.d3Operation.IsInRotation)
                {
                    // ドラッグ中もしくは回転中はカーソル移動禁止
                    if (annotationOperation.Enabled)
                    {
                        suspend = new Object();
                        this.renderer.SuspendRender(suspend);
                        annotationOperation.Enabled = false;
                    }
                    this.d3Operation.MouseMove(sender, e);
                }
                else
                {
                    suspend = new Object();
                    this.renderer.SuspendRender(suspend);

                    // mouseDown直後に移動した時はドラッグ状態、
                    // mouseUp後に移動した時は非ドラッグ状態、
                    // ドラッグ状態ならカーソル移動するか選択するか見極める
                    if (this.startPoint.IsEmpty == false && !dragging)
                    {
                        // ドラッグ状態かの検査
                        Point pos = new Point(e.X, e.Y);
                        // Once the distance from the press point passes the drag threshold, the
                        // flag is set and later moves take the drag branch above.
                        if (MouseOperationUtility.IsDragSizeMoved(this.startPoint, pos))
                        {
                            this.dragging = true;
                        }
                        // カーソル移動をさせ測定値を取得する／させない 両方で
                        this.annotationOperation.Enabled = false;
                        // The annotation is disabled yet still receives the move, and CursorMoved
                        // is still raised, so listeners keep getting cursor updates while the
                        // button is held.
                        this.annotationOperation.MouseMove(sender, e);

                        if (this.CursorMoved != null)
                        {
                            this.CursorMoved(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        // 結果テキスト内だったらカーソル移動させない
                        Boolean checkOnText = this.resultTextOperation.MouseMove(sender, e);
                        // If the text operation did not report the pointer, OnText tests the
                        // location directly. A pointer over any result label hides the annotation
                        // cursor.
                        if (!checkOnText)
                        {
                            checkOnText = this.resultTextOperation.OnText(e.Location);
                        }
                        if (checkOnText)
                        {
                            this.annotationOperation.Enabled = false;
                        }
                        else
                        {
                            // 通常、カーソル移動させ測定値を取得する／させない 両方で
                            this.annotationOperation.Enabled = true;
                            // Only on this path does the view operation also get the move, after
                            // the annotation has updated and listeners have been told.
                            this.annotationOperation.MouseMove(sender, e);
                            if (this.CursorMoved != null)
                            {
                                this.CursorMoved(this, EventArgs.Empty);
                            }
                            this.d3Operation.MouseMove(sender, e);
                        }
                    }
                }
            }
            finally
            {
                // Rendering is resumed only if one of the branches suspended it.
                if (suspend != null)
                {
                    this.renderer.ResumeRender(suspend);
                }
            }
        }

        // マウスホイールが回転した時に呼ばれる
        public void MouseWheel(Object sender, MouseEventArgs e)
        {
            // Wheel input goes straight to the view operation and touches neither the annotation
            // nor the results.
            this.d3Operation.MouseWheel(sender, e);
        }

        #endregion

        #region イベント

        // カーソルが移動した時に発生する
        public event EventHandler CursorMoved;

        #endregion
    }
}
