/*
 * Routes 2D viewer mouse input for an area measurement to three places: a shared result-text
 * operation, a magnifier, and the current one of three ROI shape operations (rectangle, free,
 * ellipse). Only the current operation's drawer sits in the inner control's D2ModelManager, and
 * only its RoiChanged is hooked. SetCurrentOperation moves that registration when the shape
 * changes, and it does so only while this object is initialized. Each mouse handler suspends
 * rendering with a fresh token and resumes it in a finally block, so every handled event ends in
 * one render. Dispose uninitializes first if needed, then disposes the three operations and the
 * magnifier.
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
    class D2AreaOperation : ID2ViewerControlOperation, IDisposable
    {
        D2ViewerCtrl d2Control;
        ID2ViewerControlRenderer renderer;
        D2MagnifyOperation magnifyOperation;
        MeasurementResultTextOperation resultTextOperation;

        /// <summary>
        /// Always one of the three shape operations. It starts as the rectangle one and changes
        /// only through SetCurrentOperation.
        /// </summary>
        ID2RoiOperation currentOperation;
        D2RectagnleRoiOperation rectRoiOperation;
        D2FreeRoiOperation freeRoiOperation;
        D2EllipseRoiOperation ellipseRoiOperation;
        /// <summary>
        /// Holds the same three operations as an array. It is used to find the one whose drawer
        /// accepts a given ROI type, and to apply settings or disposal to all of them.
        /// </summary>
        ID2RoiOperation[] operations;

        AreaDrawingSetting drawingSetting;

        /// <summary>
        /// True between Initialize and Uninitialize. SetCurrentOperation checks it to decide
        /// whether to move drawer registration and event wiring, and Dispose checks it to decide
        /// whether to uninitialize.
        /// </summary>
        bool initaialized;

        public event EventHandler RoiChanged;

        /// <summary>
        /// The getter maps the current operation back to its RoiIndex by reference comparison with
        /// the three fields.
        /// </summary>
        public RoiIndex RoiType
        {
            get
            {
                if (currentOperation == rectRoiOperation)
                    return RoiIndex.Rectangle;

                if (currentOperation == freeRoiOperation)
                    return RoiIndex.Free;

                if (currentOperation == ellipseRoiOperation)
                    return RoiIndex.Ellipse;

                throw new InvalidOperationException();
            }
            set
            {
                ID2RoiOperation nextRoi;
                // Values other than the three shapes throw before any state changes.
                switch (value)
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

                // Choosing the shape that is already current does nothing and raises no event.
                if (nextRoi != currentOperation)
                {
                    SetCurrentOperation(nextRoi);
                    // The reset runs after the switch, so null goes to the newly current
                    // operation, not the one just left.
                    currentOperation.SetRoiValue(null);

                    if (RoiChanged != null)
                        RoiChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Operation 이 종료되어 설정도니 Roi를 가져옵니다.
        /// </summary>
        public IRoi Roi
        {
            // Returns null instead of a degenerate ROI. That covers a null drawer ROI, an outer
            // rectangle with zero or negative width or height, and a free ROI that is not closed.
            // For example, an outer rectangle 40 wide and 0 high yields null.
            get
            {
                IRoi result = currentOperation.Drawer.Roi;
                if (result != null)
                {
                    if (result.OuterRectangle.Width <= 0 || result.OuterRectangle.Height <= 0)
                        return null;
                }

                if (result is FreeRoi)
                {
                    var freeRoi = (FreeRoi)result;
                    if (!freeRoi.Closed)
                        return null;
                }

                return result;
            }
            set
            {
                // An ROI of another shape first switches to the first operation whose drawer
                // RoiType accepts it. If none accepts it, ArgumentException is thrown and the
                // current operation stays as it was. Null skips the search and goes straight to
                // the current operation.
                if (value != null && !currentOperation.Drawer.RoiType.IsInstanceOfType(value))
                {
                    bool evtMatched = false;
                    foreach (var op in operations)
                    {
                        if (op.Drawer.RoiType.IsInstanceOfType(value))
                        {
                            SetCurrentOperation(op);
                            evtMatched = true;
                            break;
                        }
                    }
                    if (!evtMatched)
                        throw new ArgumentException();
                }

                currentOperation.SetRoiValue(value);
            }
        }
        public bool IsOperating
        {
            get
            {
                // Any state other than None, such as New or Edit, counts as operating.
                return currentOperation != null && currentOperation.Operating != D2RoiOperationType.None;
            }
        }

        /// <summary>
        /// The value must not be null, because its LineWidth is read at once.
        /// </summary>
        public AreaDrawingSetting DrawingSetting
        {
            set
            {
                drawingSetting = value;

                // The width is scaled once and applied to all three drawers together with color,
                // fill and dash style, so a later shape switch keeps the same look.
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
        /// Builds all three shape operations on the same inner control up front. The rectangle
        /// operation is current until RoiType or Roi changes it, and nothing is registered with the
        /// model manager until Initialize.
        /// </summary>
        public D2AreaOperation(D2ViewerCtrl _d2Control, ID2ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation)
        {
            d2Control = _d2Control;
            renderer = _renderer;
            resultTextOperation = _resultTextOperation;

            rectRoiOperation = new D2RectagnleRoiOperation(_d2Control.InnerControl);
            freeRoiOperation = new D2FreeRoiOperation(_d2Control.InnerControl);
            ellipseRoiOperation = new D2EllipseRoiOperation(_d2Control.InnerControl);

            currentOperation = rectRoiOperation;

            operations = new ID2RoiOperation[] { rectRoiOperation, freeRoiOperation, ellipseRoiOperation };

            magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_d2Control);
        }

        public void Dispose()
        {
            // Uninitializes first, so the current drawer is removed and its handler detached
            // before the operations are disposed.
            if (initaialized)
                Uninitialize();

            foreach (var op in operations)
            {
                op.Dispose();
            }
            magnifyOperation.Dispose(); magnifyOperation = null;
        }

        /// <summary>
        /// Only the current operation is initialized and its drawer added. The other two stay
        /// detached until SetCurrentOperation selects one of them.
        /// </summary>
        public void Initialize()
        {
            currentOperation.Initialize();
            d2Control.InnerControl.D2ModelManager.Add(currentOperation.Drawer);
            currentOperation.RoiChanged += new EventHandler(Roi_Changed);

            resultTextOperation.Initialize(renderer);

            initaialized = true;
        }

        public void Uninitialize()
        {
            currentOperation.Uninitialize();
            d2Control.InnerControl.D2ModelManager.Remove(currentOperation.Drawer);
            currentOperation.RoiChanged -= new EventHandler(Roi_Changed);

            resultTextOperation.Uninitialize();

            initaialized = false;
        }

        public void MouseDownOnModel(object sender, D2MouseEventArgs e)
        {
            object suspendLockObj = SuspendRender();

            try
            {
                // The result text gets the press first, and if it takes it, neither magnifier nor
                // ROI operation sees it. The return inside try still runs ResumRender in finally.
                if (resultTextOperation.MouseDown(sender, e))
                    return;

                // When the text does not take the press, the magnifier and the current operation
                // both receive it, in that order.
                magnifyOperation.MouseDownOnModel(sender, e);

                currentOperation.MouseDownOnModel(sender, e);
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
                // The order of who takes the release is: a magnifier drag in progress, then the
                // result text, then the ROI operation.
                if (magnifyOperation.IsDragging)
                {
                    magnifyOperation.MouseUpOnModel(sender, e);
                    return;
                }

                if (resultTextOperation.MouseUp(sender, e))
                    return;

                currentOperation.MouseUpOnModel(sender, e);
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
                // The result text takes the move first.
                if (resultTextOperation.MouseMove(sender, e))
                    return;

                // The magnifier gets every move the text leaves. If a magnifier drag is running,
                // the ROI operation is skipped and the suspend is cancelled before the finally
                // block calls ResumRender.
                magnifyOperation.MouseMoveOnModel(sender, e);
                if (magnifyOperation.IsDragging)
                {
                    CancelSuspendRender(suspendLockObj);
                    return;
                }

                currentOperation.MouseMoveOnModel(sender, e);
            }
            finally
            {
                ResumRender(suspendLockObj);
            }
        }

        public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
        {
            // Wheel events go only to the magnifier.
            magnifyOperation.MouseWheelOnModel(sender, e);
        }

        /// <summary>
        /// control이 객체에 진입
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseEnterOnModel(object sender, EventArgs e)
        {
            currentOperation.MouseEnterOnModel(sender, e);
        }

        /// <summary>
        /// control이 객체를 빠져 나감
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseLeaveOnModel(object sender, EventArgs e)
        {
            currentOperation.MouseLeaveOnModel(sender, e);
        }

        private object SuspendRender()
        {
            // A new object per call serves as the token, so the same instance must be passed to
            // ResumeRender or CancelSuspend.
            object suspendLockObj = new object();
            if (renderer != null)
                renderer.SuspendRender(suspendLockObj);

            return suspendLockObj;
        }

        private void ResumRender(object lockObj)
        {
            // Without a renderer nothing was suspended, so the control is rendered directly
            // instead.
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
            // In Edit, the drawer is enabled with a transparent fill. In every other state it is
            // disabled, and it gets the configured back color when a drawing setting exists.
            switch (currentOperation.Operating)
            {
                case D2RoiOperationType.Edit:
                    currentOperation.Drawer.Enabled = true;
                    currentOperation.Drawer.BackColor = Color.Transparent;
                    break;
                default:
                    currentOperation.Drawer.Enabled = false;
                    if (drawingSetting != null)
                        currentOperation.Drawer.BackColor = drawingSetting.BackColorArgb;
                    break;
            }

            // The event is forwarded with the operation's original EventArgs after the drawer
            // state is updated.
            if (RoiChanged != null)
                RoiChanged(this, e);
        }

        private void SetCurrentOperation(ID2RoiOperation nextRoi)
        {
            // The field is swapped first. When initialized, the old operation is then
            // uninitialized, removed and unhooked before the new one is set up, so only one drawer
            // is in the model manager at a time. Before Initialize only the field changes, and
            // Initialize later wires up whichever operation is current.
            if (currentOperation != nextRoi)
            {
                ID2RoiOperation curOperation = currentOperation;
                currentOperation = nextRoi;

                if (initaialized)
                {
                    if (curOperation != null)
                    {
                        curOperation.Uninitialize();
                        d2Control.InnerControl.D2ModelManager.Remove(curOperation.Drawer);
                        curOperation.RoiChanged -= new EventHandler(Roi_Changed);
                    }

                    currentOperation.Initialize();
                    d2Control.InnerControl.D2ModelManager.Add(currentOperation.Drawer);
                    currentOperation.RoiChanged += new EventHandler(Roi_Changed);
                }
            }
        }
    }
}
