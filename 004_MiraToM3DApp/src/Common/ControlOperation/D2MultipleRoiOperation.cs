/*
 * Lets one 2D viewer control hold several regions of interest at once. Mouse input goes to a
 * magnify operation and to one of three shape operations (rectangle, free, ellipse), each keyed by
 * the ROI's runtime type. The shared ROI list is painted by the nested RoiDrawing model, while
 * only the active operation's drawer shows the shape being drawn or edited. Initialize must run
 * before mouse events, because it registers the drawing model, activates the default operation and
 * subscribes Roi_Changed; Uninitialize reverses this. Roi_Changed either adds a finished new shape
 * to the list as a clone or copies an edited shape back into its list entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Roi;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    /// <summary>
    /// Owns and disposes the three ROI operations and the magnify operation; the ROI list belongs
    /// to the caller and is shared by reference with RoiDrawing.
    /// </summary>
    internal class D2MultipleRoiOperation : ID2ViewerControlOperation, IDisposable
    {
        // コントロール
        private D2ViewerCtrl d2Control;


        // コントロールレンダラー
        private ID2ViewerControlRenderer renderer;

        // マグニファイ操作
        private D2MagnifyOperation magnifyOperation;

        /// <summary>
        /// デフォルトのRoi操作
        /// </summary>
        private ID2RoiOperation defaultOperation;

        /// <summary>
        /// 現在のRoi操作
        /// </summary>
        private ID2RoiOperation activeOperation;

        /// <summary>
        /// Roi操作 タイプ別
        /// </summary>
        private Dictionary<Type, ID2RoiOperation> operations = new Dictionary<Type, ID2RoiOperation>();

        // RoiDrawingモデル
        private RoiDrawing drawing;

        // ROI
        private List<IRoi> rois;

        // 初期化
        private bool initaialized;

        /// <summary>
        /// ROI編集設定
        /// </summary>
        private RoiDrawingSettings editingRoiDrawingSettings;






        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_d2Control">対象コントロール</param>
        /// <param name="_renderer">コントロールレンダラー</param>
        /// <param name="rois">ROIリスト</param>
        public D2MultipleRoiOperation(D2ViewerCtrl _d2Control, ID2ViewerControlRenderer _renderer, List<IRoi> rois)
        {
            // The same list instance goes to RoiDrawing below, so adds and removes made here are
            // what Draw iterates over.
            this.d2Control = _d2Control;
            this.renderer = _renderer;
            this.rois = rois;

            // Roi操作作成
            ID2RoiOperation roi = new D2RectagnleRoiOperation(_d2Control.InnerControl);
            // Keyed by the drawer's RoiType, while lookups later use roi.GetType() and
            // typeof(RectangleRoi), so each RoiType must equal the concrete ROI class; two
            // operations with the same RoiType would make Dictionary.Add throw.
            operations.Add(roi.Drawer.RoiType, roi);

            roi = new D2FreeRoiOperation(_d2Control.InnerControl);
            operations.Add(roi.Drawer.RoiType, roi);

            roi = new D2EllipseRoiOperation(_d2Control.InnerControl);
            operations.Add(roi.Drawer.RoiType, roi);

            // デフォルトの操作
            this.defaultOperation = this.operations[typeof(RectangleRoi)];
            this.activeOperation = null;

            // マグニファイ
            this.magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_d2Control);

            // ROI描画モデル作成
            this.drawing = new RoiDrawing(rois);
        }

        /// <summary>
        /// 破棄.
        /// </summary>
        public void Dispose()
        {
            // Uninitialize dereferences activeOperation, which is null unless Initialize has run,
            // so it is called only while the flag is set.
            if (this.initaialized)
            {
                this.Uninitialize();
            }

            // Runs after Uninitialize, so the active operation has already been detached from the
            // model manager before it is disposed.
            foreach (var roi in this.operations.Values)
            {
                roi.Dispose();
            }
            this.operations.Clear();

            // マグニファイ操作
            this.magnifyOperation.Dispose();
            this.magnifyOperation = null;
        }
        #endregion コンストラクタ



        #region 線種設定
        /// <summary>
        /// ROIタイプ
        /// </summary>
        public RoiIndex RoiType
        {
            get
            {
                // Reports the default operation, not the active one, so while an existing ellipse
                // is being edited with a rectangle default this still returns Rectangle; any other
                // operation class throws a plain Exception.
                if (this.defaultOperation is D2RectagnleRoiOperation)
                {
                    return RoiIndex.Rectangle;
                }
                else if (this.defaultOperation is D2EllipseRoiOperation)
                {
                    return RoiIndex.Ellipse;
                }
                else if (this.defaultOperation is D2FreeRoiOperation)
                {
                    return RoiIndex.Free;
                }
                else
                {
                    throw new Exception();
                }
            }
            set
            {
                ID2RoiOperation selectOperation;
                // Maps the index to an operation through its ROI class key; an undefined RoiIndex
                // value throws ArgumentException.
                switch (value)
                {
                    case RoiIndex.Rectangle:
                        selectOperation = this.operations[typeof(RectangleRoi)];
                        break;
                    case RoiIndex.Ellipse:
                        selectOperation = this.operations[typeof(EllipseRoi)];
                        break;
                    case RoiIndex.Free:
                        selectOperation = this.operations[typeof(FreeRoi)];
                        break;
                    default:
                        throw new ArgumentException();
                }

                // Re-selecting the current type does nothing, so a shape the default operation
                // already holds is not cleared.
                if (selectOperation != this.defaultOperation)
                {
                    this.defaultOperation = selectOperation;

                    // SetActiveOperation only wires the operation into the control while
                    // initialized; either way the new default becomes active and SetRoiValue(null)
                    // empties whatever shape it held.
                    this.SetActiveOperation(this.defaultOperation);
                    this.activeOperation.SetRoiValue(null);
                }
            }
        }
        #endregion 線種設定


        #region ROI描画設定
        /// <summary>
        /// ROI線編集設定
        /// </summary>
        public RoiDrawingSettings EditingRoiDrawingSettings
        {
            get { return this.editingRoiDrawingSettings; }
            set
            {
                // The settings are applied to every operation's Drawer, not only the active one,
                // so switching shape type keeps the same editing style; a null value throws when
                // the loop calls SetValueToRoi.
                this.editingRoiDrawingSettings = value;
                // 登録されているすべてのROI操作に同じ線種情報を設定する
                foreach (ID2RoiOperation roiOperation in this.operations.Values)
                {
                    this.editingRoiDrawingSettings.SetValueToRoi(roiOperation.Drawer);
                }
            }
        }



        /// <summary>
        /// 選択ROI線設定
        /// </summary>
        public RoiDrawingSettings SelectedRoiDrawingSettings
        {
            // Passed through to RoiDrawing, where it is applied only to the ROI that is currently
            // selected.
            get { return this.drawing.SelectedRoiDrawingSettings; }
            set { this.drawing.SelectedRoiDrawingSettings = value; }
        }



        /// <summary>
        /// ROI線設定
        /// </summary>
        public RoiDrawingSettings RoiDrawingSettings
        {
            // Passed through to RoiDrawing and applied to every listed ROI that is neither
            // selected nor being edited.
            get { return this.drawing.RoiDrawingSettings; }
            set { this.drawing.RoiDrawingSettings = value; }
        }
        #endregion ROI描画設定



        #region 初期化
        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // The drawing model is registered first and the flag is set before SetActiveOperation,
            // because that method only initializes the operation, adds its drawer and subscribes
            // Roi_Changed when the flag is true.
            this.d2Control.InnerControl.D2ModelManager.Add(this.drawing);
            this.initaialized = true;
            this.SetActiveOperation(this.defaultOperation);

            // Starts with nothing selected or being edited, so Draw paints every listed ROI with
            // the normal settings.
            this.drawing.SelectedRoi = null;
            this.drawing.EditingRoi = null;
        }
        #endregion 初期化



        #region 終了
        /// <summary>
        /// 終了
        /// </summary>
        public void Uninitialize()
        {
            // Mirror of Initialize: the active operation and its drawer are detached, the handler
            // is removed and activeOperation is nulled, so the next Initialize re-activates the
            // default from scratch.
            this.activeOperation.Uninitialize();
            this.d2Control.InnerControl.D2ModelManager.Remove(this.activeOperation.Drawer);
            this.d2Control.InnerControl.D2ModelManager.Remove(this.drawing);

            this.activeOperation.RoiChanged -= this.Roi_Changed;
            this.activeOperation = null;

            this.drawing.SelectedRoi = null;
            this.drawing.EditingRoi = null;

            this.initaialized = false;
        }
        #endregion 終了



        #region マウスイベント
        #region マウスダウン
        /// <summary>
        /// マウスダウン
        /// </summary>
        /// <param name="sender">イベント送信者(MiraTo.D3Viewer.Core.D2ViewerControl)</param>
        /// <param name="e">マウスイベント情報(MiraTo.D3Viewer.Core.D2MouseEventArgs)</param>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            // The returned object is a per-call token that must be handed back to ResumRender or
            // CancelSuspendRender.
            object suspendLockObj = this.SuspendRender();
            try
            {
                // Magnify sees every mouse-down first; the ROI operations still receive the same
                // event afterwards.
                this.magnifyOperation.MouseDownOnModel(sender, e);

                // While an operation is mid-gesture (Operating not None) it keeps receiving the
                // event and no hit test is made.
                if (this.activeOperation != null && this.activeOperation.Operating != D2RoiOperationType.None)
                {
                    this.activeOperation.MouseDownOnModel(sender, e);
                    return;
                }

                // Hit test runs in list order and the first match wins, so of two overlapping
                // rectangles the one added earlier is picked; an ROI whose class has no operation
                // throws KeyNotFoundException.
                foreach (IRoi roi in this.rois)
                {
                    ID2RoiOperation roiOperation = this.operations[roi.GetType()];
                    if (roiOperation.IsOperationTarget(e.Location, roi))
                    {
                        if (this.activeOperation != roiOperation)
                        {
                            this.SetActiveOperation(roiOperation);
                        }

                        // The handler is detached around SetRoiValue so that, if loading the
                        // existing ROI raises RoiChanged, Roi_Changed does not take it for a
                        // finished new shape (EditingRoi is still null there) and add a clone of
                        // it to the list.
                        this.activeOperation.RoiChanged -= this.Roi_Changed;
                        roiOperation.SetRoiValue(roi);
                        this.activeOperation.RoiChanged += this.Roi_Changed;
                        // Setting EditingRoi makes Draw skip the list entry, since the operation's
                        // drawer now shows it, and tells Roi_Changed where to copy the edited
                        // result.
                        this.drawing.SelectedRoi = null;
                        this.drawing.EditingRoi = roi;

                        this.activeOperation.MouseDownOnModel(sender, e);
                        return;
                    }
                }

                // A click outside every ROI returns to the default operation so a new shape of the
                // chosen type starts.
                if (this.activeOperation != this.defaultOperation)
                {
                    this.SetActiveOperation(this.defaultOperation);
                }

                this.activeOperation.MouseDownOnModel(sender, e);
            }
            finally
            {
                // Runs on every early return too, so each suspend is always paired with a resume.
                this.ResumRender(suspendLockObj);
            }
        }
        #endregion マウスダウン



        #region マウスアップ
        /// <summary>
        /// マウスアップ
        /// </summary>
        /// <param name="sender">イベント送信者(MiraTo.D3Viewer.Core.D2ViewerControl)</param>
        /// <param name="e">マウスイベント情報(MiraTo.D3Viewer.Core.D2MouseEventArgs)</param>
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            object suspendLockObj = this.SuspendRender();
            try
            {
                // A magnify drag consumes the release and the ROI operation never sees it;
                // otherwise activeOperation must be non-null, which requires Initialize.
                if (this.magnifyOperation.IsDragging)
                {
                    this.magnifyOperation.MouseUpOnModel(sender, e);
                    return;
                }

                this.activeOperation.MouseUpOnModel(sender, e);
            }
            finally
            {
                this.ResumRender(suspendLockObj);
            }
        }
        #endregion マウスアップ



        #region マウス移動
        /// <summary>
        /// マウス移動
        /// </summary>
        /// <param name="sender">イベント送信者(MiraTo.D3Viewer.Core.D2ViewerControl)</param>
        /// <param name="e">マウスイベント情報(MiraTo.D3Viewer.Core.D2MouseEventArgs)</param>
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            object suspendLockObj = this.SuspendRender();
            try
            {
                // Magnify sees every move; while it is dragging, the suspend request is cancelled
                // and the method returns, and the finally block still calls ResumRender with the
                // same token.
                this.magnifyOperation.MouseMoveOnModel(sender, e);
                if (this.magnifyOperation.IsDragging)
                {
                    this.CancelSuspendRender(suspendLockObj);
                    return;
                }


                // During an ROI gesture the move goes to the operation; otherwise only the mouse
                // cursor is updated.
                if (this.activeOperation.Operating != D2RoiOperationType.None)
                {
                    this.activeOperation.MouseMoveOnModel(sender, e);
                    return;
                }

                // The first ROI whose operation sets a cursor for this point stops the scan; if
                // none does, the cursor reverts to the default.
                foreach (IRoi roi in this.rois)
                {
                    ID2RoiOperation roiOperation = this.operations[roi.GetType()];
                    if (roiOperation.SetMouseCursor(e.Location, roi))
                    {
                        return;
                    }
                }
                this.d2Control.Cursor = Cursors.Default;
            }
            finally
            {
                this.ResumRender(suspendLockObj);
            }
        }
        #endregion マウス移動



        #region マウスホイール
        /// <summary>
        /// マウスホイール回転
        /// </summary>
        /// <param name="sender">イベント送信者(MiraTo.D3Viewer.Core.D2ViewerControl)</param>
        /// <param name="e">マウスイベント情報(MiraTo.D3Viewer.Core.D2MouseEventArgs)</param>
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            // Wheel input only drives magnification and is not wrapped in a render suspension.
            this.magnifyOperation.MouseWheelOnModel(sender, e);
        }
        #endregion マウスホイール



        #region マウス入退場
        #region 　モデルに入る
        /// <summary>
        /// モデルに入る
        /// </summary>
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            // Forwarded to the active operation, which is non-null only after Initialize.
            this.activeOperation.MouseEnterOnModel(sender, e);
        }
        #endregion モデルに入る



        #region モデルから出る
        /// <summary>
        /// モデルから出る
        /// </summary>
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            // Same precondition as entering: activeOperation must have been set by Initialize.
            this.activeOperation.MouseLeaveOnModel(sender, e);
        }
        #endregion モデルから出る
        #endregion マウス入退場
        #endregion マウスイベント



        #region Roi操作
        /// <summary>
        /// 領域クリア
        /// </summary>
        public void ClearRoi()
        {
            // An empty list returns before any render suspension, so nothing repaints.
            if (this.rois.Count <= 0)
            {
                return;
            }

            object suspendLockObj = this.SuspendRender();
            try
            {
                // The foreach casts each element to IDisposable, so an ROI that does not implement
                // it throws InvalidCastException.
                foreach (IDisposable roi in this.rois)
                {
                    roi.Dispose();
                }
                this.rois.Clear();

                // After clearing, either the default operation takes over or, if already active,
                // its drawer is hidden so any shape it still holds is no longer shown.
                if (this.defaultOperation != this.activeOperation)
                {
                    this.SetActiveOperation(this.defaultOperation);
                }
                else
                {
                    this.activeOperation.Drawer.Enabled = false;
                }
            }
            finally
            {
                this.ResumRender(suspendLockObj);
            }
        }



        /// <summary>
        /// 選択形状を削除
        /// </summary>
        public void RemoveSelectedRoi()
        {
            // Only the selected ROI can be removed; with no selection the call is a no-op.
            if (this.drawing.SelectedRoi == null)
            {
                return;
            }

            object suspendLockObj = this.SuspendRender();
            try
            {
                // Taken out of the list before it is disposed, so later Draw passes never reach
                // the disposed object.
                this.rois.Remove(this.drawing.SelectedRoi);
                this.drawing.SelectedRoi.Dispose();
                this.drawing.SelectedRoi = null;

                // Same hand-back as ClearRoi: switch to the default or hide the default's drawer.
                if (this.defaultOperation != this.activeOperation)
                {
                    this.SetActiveOperation(this.defaultOperation);
                }
                else
                {
                    this.activeOperation.Drawer.Enabled = false;
                }
            }
            finally
            {
                this.ResumRender(suspendLockObj);
            }
        }
        #endregion Roi操作



        #region レンダー中断処理
        /// <summary>
        /// 中断要求.
        /// </summary>
        private object SuspendRender()
        {
            // A new object per call gives each suspend a distinct identity; without a renderer the
            // token goes unused.
            object rc = new object();
            if (this.renderer != null)
            {
                this.renderer.SuspendRender(rc);
            }

            return rc;
        }



        /// <summary>
        /// 中断再開.
        /// </summary>
        /// <param name="lockObj"></param>
        private void ResumRender(object lockObj)
        {
            if (this.renderer != null)
            {
                // With no renderer there is nothing to resume, so the control is rendered directly
                // each time.
                this.renderer.ResumeRender(lockObj);
            }
            else
            {
                this.d2Control.Render();
            }
        }



        /// <summary>
        /// 中断取消
        /// </summary>
        /// <param name="lockObj"></param>
        private void CancelSuspendRender(object lockObj)
        {
            // With no renderer there is no suspend to cancel and the call does nothing.
            if (this.renderer != null)
            {
                this.renderer.CancelSuspend(lockObj);
            }
        }
        #endregion レンダー中断処理



        #region Roi変更
        /// <summary>
        /// Roiの変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Roi_Changed(object sender, EventArgs e)
        {
            // New shows the drawer and clears selection and editing; Edit shows the drawer; any
            // other state means the gesture ended and the result is committed.
            switch (this.activeOperation.Operating)
            {
                case D2RoiOperationType.New:
                    this.activeOperation.Drawer.Enabled = true;
                    this.drawing.SelectedRoi = null;
                    this.drawing.EditingRoi = null;
                    break;
                case D2RoiOperationType.Edit:
                    this.activeOperation.Drawer.Enabled = true;
                    break;
                default:
                    // EditingRoi null means the finished gesture drew a new shape rather than
                    // editing a listed one.
                    if (this.drawing.EditingRoi == null)
                    {
                        // A shape whose outer rectangle is empty is not added to the list.
                        if (!this.activeOperation.Drawer.Roi.OuterRectangle.IsEmpty)
                        {
                            // The clone becomes the selected ROI, so the next Draw paints it with
                            // the selected settings.
                            IRoi newRoi = this.activeOperation.Drawer.Roi.Clone();
                            this.drawing.SelectedRoi = newRoi;
                            this.drawing.EditingRoi = null;
                            this.rois.Add(newRoi);
                            this.activeOperation.SetRoiValue(null); //newしたROIのデータは変更させないようにする
                        }
                    }
                    else
                    {
                        //大きさが0のROIは消す
                        if (this.activeOperation.Drawer.Roi.OuterRectangle.IsEmpty)
                        {
                            // Clearing EditingRoi lets Draw paint the list entry again with its
                            // values from before the edit.
                            this.drawing.SelectedRoi = null;
                            this.drawing.EditingRoi = null;
                            break;
                        }
                        // Copies values into the existing list object, so its identity and
                        // position in rois are unchanged.
                        this.drawing.EditingRoi.Copy(this.activeOperation.Drawer.Roi);
                        // The handler is detached around the reset so clearing the operation does
                        // not re-enter Roi_Changed.
                        this.activeOperation.RoiChanged -= this.Roi_Changed;
                        this.activeOperation.SetRoiValue(null); //EditingROIのデータは変更させないようにする
                        this.activeOperation.RoiChanged += this.Roi_Changed;
                        // The edited entry becomes the selected one and is no longer skipped by
                        // Draw.
                        this.drawing.SelectedRoi = this.drawing.EditingRoi;
                        this.drawing.EditingRoi = null;
                    }
                    break;
            }
        }
        #endregion Roi変更



        #region その他
        /// <summary>
        /// ROI操作の指定
        /// </summary>
        /// <param name="nextRoi"></param>
        private void SetActiveOperation(ID2RoiOperation nextRoi)
        {
            // Switching to the already active operation is a no-op.
            if (this.activeOperation != nextRoi)
            {
                ID2RoiOperation oldOperation = this.activeOperation;

                this.activeOperation = nextRoi;

                // Before Initialize only the field changes; once initialized the old operation is
                // torn down, its drawer removed and the handler detached before the new one is
                // initialized, registered and subscribed.
                if (this.initaialized)
                {
                    if (oldOperation != null)
                    {
                        oldOperation.Uninitialize();
                        this.d2Control.InnerControl.D2ModelManager.Remove(oldOperation.Drawer);

                        oldOperation.RoiChanged -= this.Roi_Changed;
                    }

                    this.activeOperation.Initialize();
                    this.d2Control.InnerControl.D2ModelManager.Add(this.activeOperation.Drawer);

                    this.activeOperation.RoiChanged += this.Roi_Changed;
                }
            }
        }
        #endregion その他



        #region クラス定義
        /// <summary>
        /// マルチROI描画
        /// </summary>
        private class RoiDrawing : ID2Model
        {
            /// <summary>
            /// デフォルトの線
            /// </summary>
            private RoiDrawingSettings roiDrawingSettings;

            /// <summary>
            /// 選択状態の線
            /// </summary>
            private RoiDrawingSettings selectedRoiDrawingSettings;

            /// <summary>
            /// ドロワー
            /// </summary>
            private Dictionary<Type, IRoiDrawing> drawers = new Dictionary<Type, IRoiDrawing>();

            /// <summary>
            /// ROIリスト
            /// </summary>
            private List<IRoi> rois;

            /// <summary>
            /// 編集中のROI
            /// </summary>
            private IRoi editingRoi;

            /// <summary>
            /// 選択中のROI
            /// </summary>
            private IRoi selectedRoi;

            /// <summary>
            /// 有効
            /// </summary>
            private bool enabled = true;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="rois">ROIリスト</param>
            public RoiDrawing(List<IRoi> rois)
            {
                // The same list the outer class edits, so Draw always reflects the current ROIs.
                this.rois = rois;

                // One drawer per ROI type, separate from the operations' drawers and shared by
                // every listed ROI of that type; Draw reassigns its Roi each time.
                IRoiDrawing drawer = new D2Rectangle();
                this.drawers.Add(drawer.RoiType, drawer);

                drawer = new D2Ellipse();
                this.drawers.Add(drawer.RoiType, drawer);

                drawer = new D2FreeRoi();
                this.drawers.Add(drawer.RoiType, drawer);
            }
            /// <summary>
            /// ROIリスト
            /// </summary>
            public List<IRoi> Rois
            {
                get { return this.rois; }
            }

            /// <summary>
            /// 選択中のROI
            /// </summary>
            public IRoi SelectedRoi
            {
                get { return selectedRoi; }
                set { this.selectedRoi = value; }
            }

            /// <summary>
            /// 編集中のROI
            /// </summary>
            public IRoi EditingRoi
            {
                get { return editingRoi; }
                set { this.editingRoi = value; }
            }

            /// <summary>
            /// 選択したROIの色
            /// </summary>
            public RoiDrawingSettings SelectedRoiDrawingSettings
            {
                get { return this.selectedRoiDrawingSettings; }
                set
                {
                    this.selectedRoiDrawingSettings = value;
                }
            }
            /// <summary>
            /// 選択しないROIの色
            /// </summary>
            public RoiDrawingSettings RoiDrawingSettings
            {
                get { return this.roiDrawingSettings; }
                set
                {
                    this.roiDrawingSettings = value;
                }
            }


            /// <summary>
            /// 有効
            /// </summary>
            public bool Enabled
            {
                get { return enabled; }
                set
                {
                    // Also pushed to each drawer, while Draw itself returns early when disabled.
                    this.enabled = value;
                    foreach (IRoiDrawing roi in this.drawers.Values)
                    {
                        roi.Enabled = this.enabled;
                    }
                }
            }


            /// <summary>
            /// 描画
            /// </summary>
            public void Draw(Graphics g, Rectangle clipRect)
            {
                if (!this.enabled)
                {
                    return;
                }
                foreach (IRoi roiParam in this.Rois)
                {
                    // The ROI under edit is skipped because the active operation's drawer already
                    // shows it.
                    if (roiParam == this.editingRoi)
                    {
                        continue;
                    }
                    // Because one drawer serves all ROIs of a type, Roi and settings are reset
                    // every iteration; for a list [A selected, B], A gets the selected settings
                    // and B the normal ones.
                    IRoiDrawing drawer = this.drawers[roiParam.GetType()];

                    drawer.Roi = roiParam;

                    if (roiParam == this.selectedRoi)
                    {
                        // Both settings properties must be set before the first Draw over a
                        // non-empty list.
                        this.selectedRoiDrawingSettings.SetValueToRoi(drawer);
                    }
                    else
                    {
                        this.roiDrawingSettings.SetValueToRoi(drawer);
                    }

                    drawer.Draw(g, clipRect);
                }
            }
        }
        #endregion クラス定義
    }
}
