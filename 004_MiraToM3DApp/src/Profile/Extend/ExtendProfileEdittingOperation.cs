/*
 * Combines several editing mouse operations of the extended profile chart into one. The list keeps
 * the label editor first and the magnify editor last, with added operations between them ordered
 * by FigureType. Each mouse event is offered to the operations in list order until one returns
 * true. Once an operation raises BeginDrag, that operation alone receives MouseUp, MouseMove,
 * MouseWheel, MouseEnter and MouseLeave until it raises EndDrag; MouseDown still goes through the
 * list. Operations added or removed while initialized are initialized or uninitialized on the
 * spot, and their drag events are hooked or unhooked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using M3DResource=MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;

namespace MiraTo.M3DApp.Profile.Extend
{
    class ExtendProfileEdittingOperation : IExtendProfileEdittingOperation
    {
        /// <summary>
        /// List order decides which operation gets first chance at each mouse event.
        /// </summary>
        private readonly List<IExtendProfileEdittingOperation> operations =
            new List<IExtendProfileEdittingOperation>();

        private ProfileResult currentProfileResult;
        private readonly ChartControlSet chartControl;
        private readonly ExtendProfileLabelEdittingOperation labelEdittingOperation;
        private readonly MagnifyEdittingOperation magnifyEdittingOperation;
        /// <summary>
        /// Operation that raised BeginDrag and has not yet raised EndDrag; null when no drag is in
        /// progress.
        /// </summary>
        private IExtendProfileEdittingDragOperation dragOperation;
        /// <summary>
        /// True between Initialize and Uninitialize; decides whether operations added or removed
        /// later are initialized or uninitialized immediately.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">文書データへの参照</param>
        /// <param name="_chartOperator">チャートオペレータへの参照</param>
        /// <param name="_chartControl">チャートコントロールへの参照</param>
        /// <param name="_commands">チャートコマンド群への参照</param>
        /// <param name="_selectResultOperation">測定結果の選択実行オペレーションの参照</param>
        public ExtendProfileEdittingOperation(
            D3MeasurementDocument _document
            , ProfileChartOperator _chartOperator
            , ChartControlSet _chartControl
            , ProfileChartCommandSet _commands
            , ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.chartControl = _chartControl;

            this.labelEdittingOperation = new ExtendProfileLabelEdittingOperation(_document);
            this.magnifyEdittingOperation =
                    new MagnifyEdittingOperation(
                            _chartOperator
                            , _chartControl.Chart
                            , _commands.OriginalRatioCommand);

            // The label editor starts first and the magnify editor last; AddEdittingOperation
            // keeps them at the two ends.
            this.operations.Add(this.labelEdittingOperation);
            this.operations.Add(this.magnifyEdittingOperation);
        }
        #region IExtendProfileEdittingOperation メンバ

        /// <summary>
        /// 断面情報
        /// </summary>
        public MiraTo.D3Measurement.Profile.ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }
            set
            {
                this.currentProfileResult = value;
                foreach (IExtendProfileEdittingOperation op in this.operations)
                {
                    op.CurrentProfileResult = value;
                }
            }
        }

        /// <summary>
        /// 図形の種類
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            get
            {
                // The composite has no figure of its own, so it reports Undefined.
                return ExtendProfileFigureType.Undefined;
            }
        }

        /// <summary>
        /// ラベルに使用するフォント
        /// </summary>
        public Font LabelFont
        {
            set
            {
                this.labelEdittingOperation.LabelFont = value;
            }
        }
        /// <summary>
        /// 操作項目を追加する
        /// </summary>
        /// <param name="operation">操作項目値</param>
        public void AddEdittingOperation(IExtendProfileEdittingOperation operation)
        {
            // Worked example: with [label, A(type 1), B(type 3), magnify], adding C(type 2) takes
            // out label and magnify, moves A (2 is not below 1), stops at B, and rebuilds [label,
            // A, C, B, magnify]. A new operation goes after existing ones of equal type.
            // Operations placed ahead of label by InsertEdittingOperationToFirst end up after
            // label here.
            this.operations.Remove(this.labelEdittingOperation);
            this.operations.Remove(this.magnifyEdittingOperation);
            List<IExtendProfileEdittingOperation> list =
                new List<IExtendProfileEdittingOperation>();
            list.Add(this.labelEdittingOperation);
            while (this.operations.Count > 0)
            {
                if (operation.FigureType < this.operations[0].FigureType)
                {
                    break;
                }
                list.Add(this.operations[0]);
                this.operations.RemoveAt(0);
            }
            list.Add(operation);
            if (this.operations.Count > 0)
            {
                list.AddRange(this.operations.ToArray());
            }
            list.Add(this.magnifyEdittingOperation);
            this.operations.Clear();
            this.operations.AddRange(list.ToArray());
            // When not yet initialized, the later Initialize call sets up the new operation along
            // with the rest.
            if (this.initialized)
            {
                operation.Initialize();
                if (operation is IExtendProfileEdittingDragOperation)
                {
                    IExtendProfileEdittingDragOperation dragOp =
                        (IExtendProfileEdittingDragOperation)operation;
                    dragOp.BeginDrag += new EventHandler(dragOperation_BeginDrag);
                    dragOp.EndDrag += new EventHandler(dragOperation_EndDrag);
                }
            }
        }

        /// <summary>
        /// 操作項目を先頭に挿入する
        /// </summary>
        /// <param name="operation">操作項目値</param>
        public void InsertEdittingOperationToFirst(IExtendProfileEdittingOperation operation)
        {
            // Placed ahead of everything, including the label editor, without the FigureType
            // ordering.
            this.operations.Insert(0, operation);
            if (this.initialized)
            {
                operation.Initialize();
                if (operation is IExtendProfileEdittingDragOperation)
                {
                    IExtendProfileEdittingDragOperation dragOp =
                        (IExtendProfileEdittingDragOperation)operation;
                    dragOp.BeginDrag += new EventHandler(dragOperation_BeginDrag);
                    dragOp.EndDrag += new EventHandler(dragOperation_EndDrag);
                }
            }
        }
        /// <summary>
        /// 操作項目を削除する
        /// </summary>
        /// <param name="operation">操作項目値</param>
        public void RemoveEdittingOperation(IExtendProfileEdittingOperation operation)
        {
            // Cleanup runs only if the operation was in the list and the composite is initialized.
            if (this.operations.Remove(operation) && this.initialized)
            {
                operation.Uninitialize();
                if (operation is IExtendProfileEdittingDragOperation)
                {
                    IExtendProfileEdittingDragOperation dragOp =
                        (IExtendProfileEdittingDragOperation)operation;
                    dragOp.BeginDrag -= new EventHandler(dragOperation_BeginDrag);
                    dragOp.EndDrag -= new EventHandler(dragOperation_EndDrag);
                }
            }
        }

        /// <summary>
        /// ラベルの操作項目を追加する
        /// </summary>
        /// <param name="operation">操作項目値</param>
        public void AddLabelEdittingOperation(IExtendProfileLabelEdittingOperation operation)
        {
            // Label operations are kept by the label editor, not in this list.
            this.labelEdittingOperation.AddOperation(operation);
        }
        /// <summary>
        /// ラベルの操作項目を削除する
        /// </summary>
        /// <param name="operation">操作項目値</param>
        public void RemoveLabelEdittingOperation(IExtendProfileLabelEdittingOperation operation)
        {
            this.labelEdittingOperation.RemoveOperation(operation);
        }
        /// <summary>
        /// 操作を開始する前の初期化を実行する
        /// </summary>
        public void Initialize()
        {
            // Clears any drag left over from a previous session so no stale operation captures
            // events.
            this.dragOperation = null;
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                operation.Initialize();
                if (operation is IExtendProfileEdittingDragOperation)
                {
                    IExtendProfileEdittingDragOperation dragOp =
                        (IExtendProfileEdittingDragOperation)operation;
                    dragOp.BeginDrag += new EventHandler(dragOperation_BeginDrag);
                    dragOp.EndDrag += new EventHandler(dragOperation_EndDrag);
                }
            }
            this.initialized = true;
        }
        /// <summary>
        /// 操作終了時の後始末を実行する
        /// </summary>
        public void Uninitialize()
        {
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                operation.Uninitialize();
                if (operation is IExtendProfileEdittingDragOperation)
                {
                    IExtendProfileEdittingDragOperation dragOp =
                        (IExtendProfileEdittingDragOperation)operation;
                    dragOp.BeginDrag -= new EventHandler(dragOperation_BeginDrag);
                    dragOp.EndDrag -= new EventHandler(dragOperation_EndDrag);
                }
            }
            this.initialized = false;
        }

        /// <summary>
        /// マウスボタンを押下した時の実行処理を行う
        /// </summary>
        /// <param name="_sender">イベントのDispatcher</param>
        /// <param name="_e">押下したマウスボタン情報</param>
        /// <returns>true:処理の終了 false:処理を移動する</returns>
        public Boolean MouseDown(Object _sender, MouseEventArgs _e)
        {
            // Presses outside the display area are not handled. MouseDown is never routed to
            // dragOperation; it always goes through the list.
            if (!this.chartControl.DisplayChartBounds.Contains(_e.Location))
            {
                return false;
            }
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                if (operation.MouseDown(_sender, _e))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// マウスボタンを離した時の実行処理を行う
        /// </summary>
        /// <param name="_sender">イベントのDispatcher</param>
        /// <param name="_e">離したマウスボタン情報</param>
        /// <returns>true:処理の終了 false:処理を移動する</returns>
        public Boolean MouseUp(Object _sender, MouseEventArgs _e)
        {
            if (this.dragOperation != null)
            {
                // An ongoing drag gets the release without a bounds check, so a drag can end
                // outside the chart.
                return this.dragOperation.MouseUp(_sender, _e);
            }
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                if (operation.MouseUp(_sender, _e))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// マウスを移動した時の実行処理を行う
        /// </summary>
        /// <param name="_sender">イベントのDispatcher</param>
        /// <param name="_e">移動したマウスボタン情報</param>
        /// <param name="_cursor">表示するマウスカーソルの形状</param>
        /// <returns>true:処理の終了 false:処理を移動する</returns>
        public Boolean MouseMove(Object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            // The bounds check comes before drag routing, so moves outside the display area are
            // not passed even to a dragging operation.
            if (!this.chartControl.DisplayChartBounds.Contains(_e.Location))
            {
                return false;
            }
            if (this.dragOperation != null)
            {
                return this.dragOperation.MouseMove(_sender, _e, ref _cursor);
            }
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                if (operation.MouseMove(_sender, _e, ref _cursor))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// マウスホイールを回転した時の実行処理を行う
        /// </summary>
        /// <param name="_sender">イベントのDispatcher</param>
        /// <param name="_e">マウスボタン情報</param>
        /// <returns>true:処理の終了 false:処理を移動する</returns>
        public Boolean MouseWheel(Object _sender, MouseEventArgs _e)
        {
            if (this.dragOperation != null)
            {
                return this.dragOperation.MouseWheel(_sender, _e);
            }
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                if (operation.MouseWheel(_sender, _e))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// マウスがコントロールに侵入した時の処理を行う
        /// </summary>
        /// <param name="_sender">イベントのDispatcher</param>
        /// <param name="_e">イベント引数</param>
        /// <returns>true:処理の終了 false:処理を移動する</returns>
        public Boolean MouseEnter(Object _sender, EventArgs _e)
        {
            if (this.dragOperation != null)
            {
                return this.dragOperation.MouseEnter(_sender, _e);
            }
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                if (operation.MouseEnter(_sender, _e))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// マウスがコントロールから離れた時の処理を行う
        /// </summary>
        /// <param name="_sender">イベントのDispatcher</param>
        /// <param name="_e">イベント引数</param>
        /// <returns>true:処理の終了 false:処理を移動する</returns>
        public Boolean MouseLeave(Object _sender, EventArgs _e)
        {
            if (this.dragOperation != null)
            {
                return this.dragOperation.MouseLeave(_sender, _e);
            }
            foreach (IExtendProfileEdittingOperation operation in this.operations)
            {
                if (operation.MouseLeave(_sender, _e))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        private void dragOperation_BeginDrag(object sender, EventArgs e)
        {
            // The sender is cast to the drag interface; a later BeginDrag replaces an earlier one.
            this.dragOperation = (IExtendProfileEdittingDragOperation)sender;
        }

        private void dragOperation_EndDrag(object sender, EventArgs e)
        {
            // EndDrag from an operation other than the current drag owner is ignored.
            if (this.dragOperation != sender)
            {
                return;
            }
            this.dragOperation = null;
        }
    }
}
