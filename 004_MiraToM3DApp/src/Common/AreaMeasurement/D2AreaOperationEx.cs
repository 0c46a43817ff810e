/*
 * Keeps its own ROI (roi) and a clone of the last accepted state (backupRoi) alongside three shape
 * operations. At most one operation is active and registered with the inner control's
 * D2ModelManager. Roi_Changed turns the active operation's state changes into
 * D2AreaRoiOperationStatus events (StartNew, Edit, Fixed, Cancel, Clear) and keeps roi and
 * backupRoi in step. SetRoiValueToOperation pushes roi into the operation, and isRoiValueChanging
 * mutes any change events raised meanwhile. AttachRoi and DetachRoi supply or drop the ROI from
 * outside, and RoiType picks the shape used when no ROI is present. Mouse handlers give an ROI
 * gesture in progress priority over result text and magnifier.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
    class D2AreaOperationEx : ID2ViewerControlOperation, IDisposable
    {
        D2ViewerCtrl d2Control;
        ID2ViewerControlRenderer renderer;
        D2MagnifyOperation magnifyOperation;
        MeasurementResultTextOperation resultTextOperation;

        /// <summary>
        /// The shape to draw when no ROI is attached. It is applied at Initialize, at DetachRoi,
        /// when a gesture ends with Clear, or when set while initialized with no ROI.
        /// </summary>
        RoiIndex roiType;
        /// <summary>
        /// Null until a new drawing starts or AttachRoi supplies one. During gestures it is updated
        /// through roi.Copy rather than reassigned.
        /// </summary>
        IRoi roi;
        /// <summary>
        /// A clone of roi at its last accepted state. It is taken by AttachRoi and on Fixed, and
        /// restored from on Cancel.
        /// </summary>
        IRoi backupRoi;

        /// <summary>
        /// Null before the first Initialize and after Uninitialize.
        /// </summary>
        ID2RoiOperation activeOperation;
        D2RectagnleRoiOperation rectRoiOperation;
        D2FreeRoiOperation freeRoiOperation;
        D2EllipseRoiOperation ellipseRoiOperation;
        ID2RoiOperation[] operations;

        AreaDrawingSetting drawingSetting;

        bool initaialized;
        /// <summary>
        /// True while SetRoiValueToOperation runs, so Roi_Changed ignores changes caused by pushing
        /// roi into the operation.
        /// </summary>
        bool isRoiValueChanging;
        /// <summary>
        /// Set on StartNew or Edit and cleared when the operation returns to None. It lets
        /// Roi_Changed tell a finished gesture from a None with nothing drawn.
        /// </summary>
        bool isRoiOperating;
        bool roiOnValidBounds;

        public event EventHandler<D2AreaRoiOperationStatus> RoiChanged;

        public RoiIndex RoiType
        {
            get
            {
                return roiType;
            }
            // With an ROI attached, or before Initialize, the new shape only takes effect at the
            // next DetachRoi or Initialize without an ROI.
            set
            {
                roiType = value;
                if (initaialized && roi == null)
                    ActiveOperationForRoiType(roiType);
            }
        }

        public IRoi Roi
        {
            get
            {
                return roi;
            }
        }

        public bool IsOperating
        {
            get
            {
                // A null active operation counts as not operating.
                return (activeOperation?.Operating ?? D2RoiOperationType.None) != D2RoiOperationType.None;
            }
        }

        public AreaDrawingSetting DrawingSetting
        {
            set
            {
                drawingSetting = value;
                float lineWidth = M3DApplicationScale.GetLineDrawingWidthF(drawingSetting.LineWidth);
                foreach (var op in operations)
                {
                    op.Drawer.BackColor = drawingSetting.BackColorArgb;
                    op.Drawer.Color = drawingSetting.LineColor;
                    op.Drawer.Width = lineWidth;
                    op.Drawer.DashStyle = drawingSetting.LineStyle;
                }
            }
        }

        /// <summary>
        /// When true, MouseDownOnModel passes only left-button presses to an idle ROI operation. An
        /// operation already in progress still gets every press.
        /// </summary>
        public bool RoiOperationIsLeftButtonOnly { get; set; }

        public bool RoiOnValidBounds
        {
            get
            {
                return roiOnValidBounds;
            }
            set
            {
                roiOnValidBounds = value;
                // The flag is forwarded to all three operations so it survives shape switches.
                rectRoiOperation.RoiOnValidBounds = value;
                ellipseRoiOperation.RoiOnValidBounds = value;
                freeRoiOperation.RoiOnValidBounds = value;
            }
        }

        public D2AreaOperationEx(D2ViewerCtrl _d2Control, ID2ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation)
        {
            d2Control = _d2Control;
            renderer = _renderer;
            resultTextOperation = _resultTextOperation;

            rectRoiOperation = new D2RectagnleRoiOperation(_d2Control.InnerControl);
            freeRoiOperation = new D2FreeRoiOperation(_d2Control.InnerControl);
            ellipseRoiOperation = new D2EllipseRoiOperation(_d2Control.InnerControl);

            operations = new ID2RoiOperation[] { rectRoiOperation, freeRoiOperation, ellipseRoiOperation };

            // Every drawer gets Unclip = true through the ID2ModelEx cast. No operation is
            // activated here; that waits for Initialize.
            foreach (var op in operations)
            {
                ((ID2ModelEx)op.Drawer).Unclip = true;
            }

            magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_d2Control);
        }

        public void Dispose()
        {
            if (initaialized)
                Uninitialize();

            foreach (var op in operations)
            {
                op.Dispose();
            }
            // Dropping roi and backupRoi after disposal leaves no ROI for a later Initialize to
            // restore.
            magnifyOperation.Dispose(); magnifyOperation = null;

            roi = null;
            backupRoi = null;
        }

        public void Initialize()
        {
            // An attached ROI selects the operation matching its type and is pushed into it.
            // Otherwise the operation for RoiType is activated with a null ROI.
            if (roi == null)
            {
                ActiveOperationForRoiType(RoiType);
            }
            else
            {
                ActiveOperationForRoi(roi);
            }

            resultTextOperation.Initialize(renderer);

            initaialized = true;
        }

        public void Uninitialize()
        {
            // Tears down the active operation and leaves none. roi and backupRoi are kept, so the
            // next Initialize restores the ROI.
            ActiveOperation(null);

            resultTextOperation.Uninitialize();

            initaialized = false;
            // Both gesture flags are cleared so an interrupted gesture does not carry over into
            // the next Initialize.
            isRoiValueChanging = false;
            isRoiOperating = false;
        }

        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            object suspendLockObj = SuspendRender();

            try
            {
                // An ROI gesture in progress gets the press before result text or magnifier, and
                // nothing else sees it.
                if ((activeOperation?.Operating ?? D2RoiOperationType.None) != D2RoiOperationType.None)
                {
                    activeOperation.MouseDownOnModel(sender, e);

                    return;
                }

                if (resultTextOperation.MouseDown(sender, e))
                    return;

                // This needs activeOperation set, which holds between Initialize and Uninitialize.
                // The magnifier then sees the same press.
                if (!RoiOperationIsLeftButtonOnly || e.Button == MouseButtons.Left)
                {
                    activeOperation.MouseDownOnModel(sender, e);
                }

                magnifyOperation.MouseDownOnModel(sender, e);
            }
            finally
            {
                ResumRender(suspendLockObj);
            }
        }

        public void MouseUpOnModel(object sender, D2MouseEventArgs e)
        {
            object suspendLockObj = SuspendRender();

            try
            {
                // Order of who takes the release: an active text drag, then a magnifier drag, then
                // an ROI gesture, then the text's own handling. Only if none of these consumes it
                // do the ROI operation and magnifier both receive it.
                if (resultTextOperation.IsOperating)
                {
                    resultTextOperation.MouseUp(sender, e);
                    return;
                }

                if (magnifyOperation.IsDragging)
                {
                    magnifyOperation.MouseUpOnModel(sender, e);
                    return;
                }

                if ((activeOperation?.Operating ?? D2RoiOperationType.None) != D2RoiOperationType.None)
                {
                    activeOperation.MouseUpOnModel(sender, e);

                    return;
                }

                if (resultTextOperation.MouseUp(sender, e))
                    return;

                activeOperation.MouseUpOnModel(sender, e);
                magnifyOperation.MouseUpOnModel(sender, e);
            }
            finally
            {
                ResumRender(suspendLockObj);
            }
        }

        public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
        {
            object suspendLockObj = SuspendRender();

            try
            {
                // Move priority mirrors MouseUpOnModel: text drag, magnifier drag, ROI gesture.
                if (resultTextOperation.IsOperating)
                {
                    resultTextOperation.MouseMove(sender, e);
                    return;
                }

                if (magnifyOperation.IsDragging)
                {
                    magnifyOperation.MouseMoveOnModel(sender, e);
                    // The redraw is cancelled after a magnifier drag move, and the finally block
                    // still calls ResumRender.
                    CancelSuspendRender(suspendLockObj);
                    return;
                }

                if ((activeOperation?.Operating ?? D2RoiOperationType.None) != D2RoiOperationType.None)
                {
                    activeOperation?.MouseMoveOnModel(sender, e);

                    return;
                }

                // Over result text the cursor is set to the default arrow, the redraw is
                // cancelled, and neither the magnifier nor the ROI operation sees the move.
                if (resultTextOperation.OnText(e.Location))
                {
                    Cursor.Current = Cursors.Default;
                    CancelSuspendRender(suspendLockObj);
                    return;
                }

                // The magnifier may begin dragging on this move. If it does, the ROI operation
                // does not get it.
                magnifyOperation.MouseMoveOnModel(sender, e);
                if (magnifyOperation.IsDragging)
                {
                    CancelSuspendRender(suspendLockObj);
                    return;
                }

                activeOperation?.MouseMoveOnModel(sender, e);
            }
            finally
            {
                ResumRender(suspendLockObj);
            }
        }

        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            magnifyOperation.MouseWheelOnModel(sender, e);
        }

        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            // Enter and leave go only to the ROI operation and are ignored when none is active.
            activeOperation?.MouseEnterOnModel(sender, e);
        }

        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            activeOperation?.MouseLeaveOnModel(sender, e);
        }

        public void AttachRoi(IRoi _roi)
        {
            // A null ROI behaves as DetachRoi.
            if (_roi == null)
            {
                DetachRoi();
                return;
            }

            // The given object itself becomes roi, and only the backup is a clone.
            roi = _roi;
            backupRoi = roi.Clone();

            // When initialized, the matching operation is activated and its drawer is shown
            // enabled with a transparent fill, as in the Edit state.
            if (initaialized)
            {
                ActiveOperationForRoi(roi);

                activeOperation.Drawer.Enabled = true;
                activeOperation.Drawer.BackColor = Color.Transparent;
            }
        }

        public void DetachRoi()
        {
            roi = null;
            backupRoi = null;

            // Before Initialize only the fields are cleared, and Initialize later activates the
            // operation for RoiType.
            if (initaialized)
            {
                ActiveOperationForRoiType(RoiType);
            }
        }

        private object SuspendRender()
        {
            object suspendLockObj = new object();
            if (renderer != null)
                renderer.SuspendRender(suspendLockObj);

            return suspendLockObj;
        }

        private void ResumRender(object lockObj)
        {
            if (renderer != null)
                renderer.ResumeRender(lockObj);
            else
                d2Control.Render();
        }

        private void CancelSuspendRender(object lockObj)
        {
            if (renderer != null)
                renderer.CancelSuspend(lockObj);
        }

        private void Roi_Changed(object sender, System.EventArgs e)
        {
            // Changes raised while roi is being pushed into the operation are not treated as user
            // gestures.
            if (isRoiValueChanging)
                return;

            // Edit shows the drawer enabled with a transparent fill. Any other state disables it.
            switch (activeOperation.Operating)
            {
                case D2RoiOperationType.Edit:
                    activeOperation.Drawer.Enabled = true;
                    activeOperation.Drawer.BackColor = Color.Transparent;
                    break;
                default:
                    activeOperation.Drawer.Enabled = false;
                    break;
            }

            // First change of a new drawing with no ROI yet: roi becomes a clone of the drawer's
            // ROI and the gesture is marked as running.
            if (activeOperation.Operating == D2RoiOperationType.New && roi == null)
            {
                roi = activeOperation.Drawer.Roi.Clone();
                RoiChanged?.Invoke(this, D2AreaRoiOperationStatus.StartNew);
                isRoiOperating = true;
            }
            else if (activeOperation.Operating == D2RoiOperationType.None)
            {
                // None ends a gesture. If no gesture was running, the operation is reset for
                // RoiType, which also drops roi and backupRoi, and Clear is reported. A running
                // gesture that left a zero or negative width or height is cancelled.
                Rectangle outerRect = activeOperation.Drawer.Roi.OuterRectangle;
                if (!isRoiOperating)
                {
                    ActiveOperationForRoiType(RoiType);
                    RoiChanged?.Invoke(this, D2AreaRoiOperationStatus.Clear);
                }
                else if (outerRect.Width <= 0 || outerRect.Height <= 0)
                {
                    // Cancel copies backupRoi into roi, takes a new backup and pushes roi back
                    // into the operation, so the drawer shows the last accepted shape. With no
                    // backup, roi becomes null.
                    if (backupRoi != null)
                    {
                        roi.Copy(backupRoi);
                        backupRoi = roi.Clone();
                        SetRoiValueToOperation(roi);
                    }
                    else
                    {
                        roi = null;
                    }

                    RoiChanged?.Invoke(this, D2AreaRoiOperationStatus.Cancel);
                }
                else
                {
                    // Fixed copies the drawn shape into roi and takes a fresh backup, so a later
                    // cancelled edit returns to this shape.
                    roi.Copy(activeOperation.Drawer.Roi);
                    backupRoi = roi.Clone();
                    RoiChanged?.Invoke(this, D2AreaRoiOperationStatus.Fixed);
                }

                isRoiOperating = false;
            }
            else
            {
                // Any other state copies the drawer's ROI into roi on each change and reports
                // Edit. This includes New arriving while roi already exists.
                roi.Copy(activeOperation.Drawer.Roi);
                RoiChanged?.Invoke(this, D2AreaRoiOperationStatus.Edit);
                isRoiOperating = true;
            }
        }

        private void ActiveOperationForRoiType(RoiIndex roiType)
        {
            ID2RoiOperation nextRoi;
            // An unknown RoiIndex throws before roi or the operation changes.
            switch (roiType)
            {
                case RoiIndex.Rectangle:
                    nextRoi = rectRoiOperation;
                    break;
                case RoiIndex.Ellipse:
                    nextRoi = ellipseRoiOperation;
                    break;
                case RoiIndex.Free:
                    nextRoi = freeRoiOperation;
                    break;
                default:
                    throw new ArgumentException();
            }

            // roi is cleared before the push, so the operation always starts empty here.
            this.roi = null;
            backupRoi = null;

            // The same operation is kept registered rather than torn down and set up again.
            if (nextRoi != activeOperation)
                ActiveOperation(nextRoi);

            SetRoiValueToOperation(this.roi);
        }

        private void ActiveOperationForRoi(IRoi roi)
        {
            // Keeps the active operation when its drawer RoiType accepts the ROI, including
            // subclasses. Otherwise it takes the first of the three whose drawer accepts it.
            if (activeOperation?.Drawer.RoiType.IsInstanceOfType(roi) != true)
            {
                // Active operation 와 _roi의 type이 다름
                foreach (var op in operations)
                {
                    if (op.Drawer.RoiType.IsInstanceOfType(roi))
                    {
                        ActiveOperation(op);
                        break;
                    }
                }
            }

            SetRoiValueToOperation(this.roi);
        }

        private void ActiveOperation(ID2RoiOperation nextRoi)
        {
            // The old operation is uninitialized, removed from the model manager and unhooked
            // before the new one is set up. Null leaves nothing active.
            ID2RoiOperation curOperation = activeOperation;
            activeOperation = nextRoi;

            if (curOperation != null)
            {
                curOperation.Uninitialize();
                d2Control.InnerControl.D2ModelManager.Remove(curOperation.Drawer);
                curOperation.RoiChanged -= new EventHandler(Roi_Changed);
            }

            if (activeOperation != null)
            {
                activeOperation.Initialize();
                d2Control.InnerControl.D2ModelManager.Add(activeOperation.Drawer);
                activeOperation.RoiChanged += new EventHandler(Roi_Changed);
            }
        }

        private void SetRoiValueToOperation(IRoi roi)
        {
            // The previous flag is saved and restored rather than cleared, so nested calls keep
            // muting until the outermost one returns.
            bool sender = isRoiValueChanging;
            isRoiValueChanging = true;
            try
            {
                activeOperation.SetRoiValue(this.roi);
            }
            finally
            {
                isRoiValueChanging = sender;
            }
        }
    }
}
