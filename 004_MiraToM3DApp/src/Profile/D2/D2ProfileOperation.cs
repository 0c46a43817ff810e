/*
 * Switches a 2D profile measurement view between a non-parallel and a parallel line-drawing
 * operation, both created in the constructor. Mouse input, result edits and most property access
 * are forwarded to whichever one is active. The active operation is chosen from the Parallel flag
 * by Initialize and, once initialized, by every later Parallel change; Uninitialize clears it.
 * BeginInterrupt hands control to an outside operation, and EndInterrupt returns it to the
 * built-in one matching Parallel. Events from attached operations are re-raised from this object,
 * so listeners subscribe here instead of to the inner operations.
 */
using System;

using SD = System.Drawing;
using SWF = System.Windows.Forms;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// D2 프로파일 측정 Operation
    /// </summary>
    class D2ProfileOperation : ID2ProfileOperation
    {
        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; while false, changing Parallel only
        /// records the flag.
        /// </summary>
        private bool initialized;

        private D3MeasurementDocument document;
        private D2ViewerCtrl control;
        private ID2ViewerControlRenderer renderer;
        /// <summary>
        /// Receives the forwarded calls. It holds one of the two built-ins, an interrupting
        /// operation, or null before Initialize and after Uninitialize. Members that read it
        /// without a null check throw NullReferenceException in the null case.
        /// </summary>
        private ID2ProfileOperation activeOperation;
        private ResultCollection resultCollection;
        private bool parallel;

        private D2ProfileNonparallelOperation nonparallelOperation;
        private D2ProfileParallelOperation parallelOperation;

        /// <summary>
        /// Kept so BeginInterrupt can copy the last AutoAdd value to an interrupting operation,
        /// since the property has no getter.
        /// </summary>
        private bool autoAdd;
        private MeasurementResultTextOperation resultTextOperation;

        public D2ProfileOperation(D3MeasurementDocument _document, D2ViewerCtrl _control, ID2ViewerControlRenderer _renderer, ResultCollection _resultCollection, MeasurementResultTextOperation _resultTextOperation, ID2OperationSnapping _snapping, IProfileLineCursorCollection _profileLineCursors, D2ProfileModelDrawer _d2ProfileModelDrawer)
        {
            this.document = _document;
            this.control = _control;
            this.renderer = _renderer;
            this.resultCollection = _resultCollection;
            this.resultTextOperation = _resultTextOperation;

            // Both operations share the same document, control, text operation, profile line
            // cursors and model drawer; only the non-parallel one takes the snapping helper.
            this.nonparallelOperation = new D2ProfileNonparallelOperation(document, control, resultTextOperation, _snapping, _profileLineCursors, _d2ProfileModelDrawer);
            this.parallelOperation = new D2ProfileParallelOperation(document, control, resultTextOperation, _profileLineCursors, _d2ProfileModelDrawer);

            // Both built-ins stay subscribed from here until Dispose, whichever is active, so an
            // event from the inactive one is still re-raised.
            this.AttatchEvent(this.nonparallelOperation);
            this.AttatchEvent(this.parallelOperation);
        }

        public void Dispose()
        {
            this.document = null;
            this.control = null;
            this.resultCollection = null;
            this.resultTextOperation = null;

            this.DetatchEvent(this.nonparallelOperation);
            this.nonparallelOperation.Dispose();
            this.nonparallelOperation = null;

            this.DetatchEvent(this.parallelOperation);
            this.parallelOperation.Dispose();
            this.parallelOperation = null;
        }

        /// <summary>
        /// 선 이동시 발생하는 이벤트
        /// </summary>
        public event EventHandler CurrentResultChanged;
        public event ResultFixedEventHandler CurrentResultFixed;
        public event EventHandler CurrentResultMoved;
        public event EventHandler SelectedResult;
        /// <summary>
        /// 구역 그리기 시작할때 발생하는 이벤트
        /// </summary>
        public event EventHandler DrawingRoi;
        public event EventHandler RedrawingRoi;
        public event EventHandler CancelDrawingRoi;
        public event EventHandler AddResultAuto;
        public event EventHandler MeasuringRoiPropertyChanged;
        public event EventHandler EditFinished;

        /// <summary>
        /// Example: setting true before Initialize only stores the flag, and Initialize later
        /// activates parallelOperation. Setting false afterwards suspends rendering, uninitializes
        /// parallelOperation and initializes nonparallelOperation. Setting it during an interrupt
        /// replaces the interrupting operation.
        /// </summary>
        public bool Parallel
        {
            get { return this.parallel; }
            set
            {
                this.parallel = value;
                if (!this.initialized)
                    return;

                if (this.parallel)
                    this.SetActiveOperation(this.parallelOperation);
                else
                    this.SetActiveOperation(this.nonparallelOperation);
            }
        }

        /// <summary>
        /// Reads from the active operation but writes to both built-ins, so the mode carries over a
        /// switch between them; an interrupting operation only gets it when BeginInterrupt copies
        /// it.
        /// </summary>
        public ProfileEditMode Mode
        {
            get { return this.activeOperation.Mode; }
            set { this.nonparallelOperation.Mode = value; this.parallelOperation.Mode = value; }
        }
        /// <summary>
        /// These forward to the active operation, so their values follow Parallel switches and
        /// interrupts; they need Initialize to have run.
        /// </summary>
        public ProfileResult CurrentResult
        {
            get { return this.activeOperation.CurrentResult; }
            set { this.activeOperation.CurrentResult = value; }
        }
        public ProfileLineRoi CurrentRoi
        {
            get { return this.activeOperation.CurrentRoi; }
            set { this.activeOperation.CurrentRoi = value; }
        }
        public ProfileLineRoi[] CurrentRois
        {
            get { return this.activeOperation.CurrentRois; }
        }

        /// <summary>
        /// Unlike the neighbouring properties, the getter tolerates a null active operation and
        /// reports false; the setter does not.
        /// </summary>
        public bool VisibleDrawingRoi
        {
            get { return this.activeOperation == null ? false : this.activeOperation.VisibleDrawingRoi; }
            set { this.activeOperation.VisibleDrawingRoi = value; }
        }

        public bool SelectDrawingRoi
        {
            get { return this.activeOperation == null ? false : this.activeOperation.SelectDrawingRoi; }
            set { this.activeOperation.SelectDrawingRoi = value; }
        }
        public ProfileResult SelectedProfileResult
        {
            get { return this.activeOperation.SelectedProfileResult; }
        }
        public ProfileResult[] MeasuringResults
        {
            get { return this.activeOperation.MeasuringResults; }
        }
        /// <summary>
        /// Write-only and sent only to the active operation, so the other built-in does not receive
        /// it.
        /// </summary>
        public int LineCount
        {
            set { this.activeOperation.LineCount = value; }
        }
        /// <summary>
        /// Sent to both built-ins and remembered for later interrupts.
        /// </summary>
        public bool AutoAdd
        {
            set { this.nonparallelOperation.AutoAdd = value; this.parallelOperation.AutoAdd = value; this.autoAdd = value; }
        }
        /// <summary>
        /// 새로운 선을 그리기 시작했는지의 여부 체크
        /// </summary>
        public bool NewLineDrawing
        {
            // Chooses by the Parallel flag rather than the active operation, so during an
            // interrupt it still reports a built-in; the parallel side is asked for
            // FirstLineDrawing.
            get
            {
                if (this.Parallel)
                    return this.parallelOperation.FirstLineDrawing;
                else
                    return this.nonparallelOperation.NewLineDrawing;
            }
        }

        public NonParallelOperationMode NonParallelOperationMode
        {
            get { return nonparallelOperation.OperationMode; }
        }

        public ParallelOperationMode ParallelOperationMode
        {
            get { return parallelOperation.OperationMode; }
        }

        /// <summary>
        /// The getter is true only while the non-parallel built-in is active and has the option
        /// set; the setter always goes to the non-parallel built-in, even while it is inactive.
        /// </summary>
        public bool LineThroughTwoPoints
        {
            get { return activeOperation == nonparallelOperation && nonparallelOperation.LineThroughTwoPoints; }
            set { nonparallelOperation.LineThroughTwoPoints = value; }
        }

        /// <summary>
        /// 프로파일 Operation 을 제어 시작한다.
        /// </summary>
        public void Initialize()
        {
            // If the matching operation is already active, SetActiveOperation does nothing, so a
            // repeated Initialize does not re-initialize it.
            if (this.parallel)
                this.SetActiveOperation(this.parallelOperation);
            else
                this.SetActiveOperation(this.nonparallelOperation);

            // The text operation is started only after an operation is active, and the flag is set
            // last.
            this.resultTextOperation.Initialize(this.renderer);
            this.initialized = true;
        }

        /// <summary>
        /// 프로파일 Operation 을 종료한다.
        /// </summary>
        public void Uninitialize()
        {
            // Passing null uninitializes the current operation, built-in or interrupting, and
            // leaves none active; the text operation is stopped afterwards, the reverse order of
            // Initialize.
            this.SetActiveOperation(null);

            this.resultTextOperation.Uninitialize();
            this.initialized = false;
        }

        /// <summary>
        /// 그리는 도중 구역을 취소한다.
        /// </summary>
        public void CancelRoi()
        {
            // Goes by the Parallel flag, not the active operation, so an interrupting operation is
            // never asked to cancel.
            if (this.Parallel)
            {
                this.parallelOperation.CancelRoi();
            }
            else
            {
                this.nonparallelOperation.CancelRoi();
            }
        }

        /// <summary>
        /// The mouse handlers relay each event unchanged to the active operation, which Initialize
        /// must have set first.
        /// </summary>
        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            this.activeOperation.MouseDownOnModel(sender, e);
        }
        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            this.activeOperation.MouseUpOnModel(sender, e);
        }
        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            this.activeOperation.MouseMoveOnModel(sender, e);
        }
        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            this.activeOperation.MouseWheelOnModel(sender, e);
        }
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            this.activeOperation.MouseEnterOnModel(sender, e);
        }
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            this.activeOperation.MouseLeaveOnModel(sender, e);
        }

        /// <summary>
        /// 결과 리스트에 결과 추가
        /// </summary>
        /// <param name="result"></param>
        public bool AddResult(ProfileResult result)
        {
            return this.activeOperation.AddResult(result);
        }
        /// <summary>
        /// 결과 리스트에서 결과 삭제
        /// </summary>
        public void RemoveResult(ProfileResult result)
        {
            this.activeOperation.RemoveResult(result);
        }
        /// <summary>
        /// Base 라인을 다시 그려야할 때 호출
        /// </summary>
        public void NewBaseLine()
        {
            this.activeOperation.NewBaseLine();
        }
        public virtual void EraseCursorLine()
        {
            this.activeOperation.EraseCursorLine();
        }
        /// <summary>
        /// 구역이 이동하는 도중 취소해야 하는 경우
        /// </summary>
        /// <param name="_roi"></param>
        public void CancelRoiMove(ProfileLineRoi _roi)
        {
            // Only the non-parallel built-in is asked; with Parallel set the call does nothing.
            if (!this.parallel)
                this.nonparallelOperation.CancelRoiMove(_roi);
        }
        public bool CanAddResult()
        {
            return this.activeOperation.CanAddResult();
        }
        /// <summary>
        /// Expects an active operation, because its Mode is read to seed the new one.
        /// </summary>
        public void BeginInterrupt(ID2ProfileOperation operation)
        {
            // Mode and AutoAdd are copied before the switch so they are already in place when
            // SetActiveOperation calls the new operation's Initialize.
            operation.Mode = this.Mode;
            operation.AutoAdd = this.autoAdd;

            // Only operations of this base class get their events relayed; other
            // ID2ProfileOperation implementations run without forwarded events.
            if(operation is AbstractProfileOperation)
                this.AttatchEvent((AbstractProfileOperation)operation);

            this.SetActiveOperation(operation);
        }

        /// <summary>
        /// Control returns to the built-in operation that matches Parallel. It does
        /// nothing while one of the two built-in operations is active, so a second call is
        /// harmless.
        /// </summary>
        public void EndInterrupt()
        {
            // Both built-ins are excluded because their events stay attached until Dispose;
            // detaching one here would stop its relays.
            if(activeOperation != nonparallelOperation && activeOperation != parallelOperation)
            {
                // Undoes the attach made in BeginInterrupt, for the operation that is currently
                // active.
                if (activeOperation is AbstractProfileOperation)
                    this.DetatchEvent((AbstractProfileOperation)activeOperation);

                if (this.parallel)
                    this.SetActiveOperation(parallelOperation);
                else
                    this.SetActiveOperation(nonparallelOperation);
            }
        }

        #region EventHandler
        /// <summary>
        /// Each handler re-raises with this object as sender; only CurrentResultFixed passes on the
        /// original arguments, the rest send EventArgs.Empty.
        /// </summary>
        private void op_CurrentResultChanged(object sender, EventArgs e)
        {
            if (this.CurrentResultChanged != null)
                this.CurrentResultChanged(this, EventArgs.Empty);
        }
        private void op_CurrentResultFixed(object sender, ResultFixedEventArgs e)
        {
            if (this.CurrentResultFixed != null)
                this.CurrentResultFixed(this, e);
        }
        private void op_CurrentResultMoved(object sender, EventArgs e)
        {
            if (this.CurrentResultMoved != null)
                this.CurrentResultMoved(this, EventArgs.Empty);
        }
        private void op_SelectedResult(object sender, EventArgs e)
        {
            if (this.SelectedResult != null)
                this.SelectedResult(this, EventArgs.Empty);
        }
        private void op_DrawingRoi(object sender, EventArgs e)
        {
            if (this.DrawingRoi != null)
                this.DrawingRoi(this, EventArgs.Empty);
        }
        private void op_RedrawingRoi(object sender, EventArgs e)
        {
            if (this.RedrawingRoi != null)
                this.RedrawingRoi(this, EventArgs.Empty);
        }
        private void op_CancelDrawingRoi(object sender, EventArgs e)
        {
            if (this.CancelDrawingRoi != null)
                this.CancelDrawingRoi(this, EventArgs.Empty);
        }
        private void op_AddResultAuto(object sender, EventArgs e)
        {
            if (this.AddResultAuto != null)
                this.AddResultAuto(this, EventArgs.Empty);
        }
        private void op_MeasuringRoiPropertyChanged(object sender, EventArgs e)
        {
            if (this.MeasuringRoiPropertyChanged != null)
                this.MeasuringRoiPropertyChanged(this, EventArgs.Empty);
        }
        private void op_EditFinished(object sender, EventArgs e)
        {
            if (this.EditFinished != null)
                this.EditFinished(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Uninitializes the old operation before assigning and initializing the new one, with
        /// rendering suspended around both steps. Reference comparison makes reselecting the
        /// current operation a no-op.
        /// </summary>
        private void SetActiveOperation(ID2ProfileOperation op)
        {
            if (this.activeOperation != op)
            {
                // A fresh object serves as the token pairing this suspend with the ResumeRender
                // below.
                object suspender = new object();

                this.renderer.SuspendRender(suspender);

                // Null is allowed on either side: on the first Initialize there is no old
                // operation, and Uninitialize passes null as the new one.
                if (this.activeOperation != null)
                    this.activeOperation.Uninitialize();

                this.activeOperation = op;

                if (this.activeOperation != null)
                    this.activeOperation.Initialize();

                this.renderer.ResumeRender(suspender);
            }
        }

        /// <summary>
        /// Subscribes the ten relay handlers; BeginInterrupt may call this for an outside operation
        /// while the built-ins are already attached.
        /// </summary>
        private void AttatchEvent(AbstractProfileOperation op)
        {
            op.CurrentResultChanged += new EventHandler(op_CurrentResultChanged);
            op.CurrentResultFixed += new ResultFixedEventHandler(op_CurrentResultFixed);
            op.CurrentResultMoved += new EventHandler(op_CurrentResultMoved);
            op.SelectedResult += new EventHandler(op_SelectedResult);
            op.DrawingRoi += new EventHandler(op_DrawingRoi);
            op.RedrawingRoi += new EventHandler(op_RedrawingRoi);
            op.CancelDrawingRoi += new EventHandler(op_CancelDrawingRoi);
            op.AddResultAuto += new EventHandler(op_AddResultAuto);
            op.MeasuringRoiPropertyChanged += new EventHandler(op_MeasuringRoiPropertyChanged);
            op.EditFinished += new EventHandler(op_EditFinished);
        }
        /// <summary>
        /// Removing a freshly created delegate works because delegates with the same target and
        /// method compare equal; removing one that was never added changes nothing.
        /// </summary>
        private void DetatchEvent(AbstractProfileOperation op)
        {
            op.CurrentResultChanged -= new EventHandler(op_CurrentResultChanged);
            op.CurrentResultFixed -= new ResultFixedEventHandler(op_CurrentResultFixed);
            op.CurrentResultMoved -= new EventHandler(op_CurrentResultMoved);
            op.SelectedResult -= new EventHandler(op_SelectedResult);
            op.DrawingRoi -= new EventHandler(op_DrawingRoi);
            op.RedrawingRoi -= new EventHandler(op_RedrawingRoi);
            op.CancelDrawingRoi -= new EventHandler(op_CancelDrawingRoi);
            op.AddResultAuto -= new EventHandler(op_AddResultAuto);
            op.MeasuringRoiPropertyChanged -= new EventHandler(op_MeasuringRoiPropertyChanged);
            op.EditFinished -= new EventHandler(op_EditFinished);
        }
    }
}
