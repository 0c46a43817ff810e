/*
 * Routes the mouse events of a 3D viewer control to three sub-operations: a base operation for
 * pan, zoom and the wheel, a free rotation, and a rotation about a fixed axis. The two rotations
 * are chosen on each call by IsLockAxis, which reads the control's FixedRotateAxis. The fixed-axis
 * rotation exists only when the control is a concrete D3ViewerControl; every use of it checks for
 * null. An attached operation device is initialized last and uninitialized first, and its
 * Operating event stops any spin left over from the mouse. Dispose calls Uninitialize, so callers
 * need not call it first.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.D3View.OperationDevice;

namespace MiraTo.M3DApp.D3View
{
    /// <summary>
    /// 3Dビューの標準の操作: left drag rotates (about the model Z axis only while the control's
    /// FixedRotateAxis is on), right drag pans, Shift drag and the wheel zoom. An operation device
    /// (3D mouse) can be attached; it starts and stops with the operation.
    /// </summary>
    public class D3ViewerControlOperation : ID3ViewerControlOperation
    {
        /// <summary>
        /// Kept only so IsLockAxis can read FixedRotateAxis; Dispose sets it to null.
        /// </summary>
        private ID3ViewerControl control;
        private D3ViewBaseOperation baseOperation;
        private D3ViewRotationOperation freeRotation;
        private LockAxisRotationOperation lockAxisRotation;
        private ID3ViewOperationDevice operationDevice;
        /// <summary>
        /// True when this object owns the device and must dispose it on replacement or Dispose.
        /// </summary>
        private bool disposeOperationDevice;

        /// <summary>
        /// The fixed-axis rotation is created only for a D3ViewerControl; with any other control it
        /// stays null and only free rotation is used.
        /// </summary>
        public D3ViewerControlOperation(ID3ViewerControl control, V2D3ViewerControlOperationSetting setting)
        {
            this.control = control;
            this.baseOperation = new D3ViewBaseOperation(control, setting);
            this.freeRotation = new D3ViewRotationOperation(control);
            D3ViewerControl d3Control = control as D3ViewerControl;
            if (d3Control != null)
            {
                this.lockAxisRotation = new LockAxisRotationOperation(d3Control);
            }
        }

        /// <summary>
        /// 回転が有効か (Ctrl+release spins only while enabled)
        /// </summary>
        public bool RotationEnabled
        {
            get { return this.freeRotation.RotationEnabled; }
            set
            {
                // Both rotations get the same flag, so toggling FixedRotateAxis does not change
                // whether a release spins.
                this.freeRotation.RotationEnabled = value;
                if (this.lockAxisRotation != null)
                {
                    this.lockAxisRotation.RotationEnabled = value;
                }
            }
        }

        /// <summary>
        /// 回転を続けているか
        /// </summary>
        public bool IsInRotation
        {
            get { return this.freeRotation.IsInRotation || (this.lockAxisRotation != null && this.lockAxisRotation.IsInRotation); }
        }

        /// <summary>
        /// Attaches the operation device; with dispose true it is disposed with this operation.
        /// </summary>
        public void SetOperationDevice(ID3ViewOperationDevice device, bool dispose)
        {
            // The old device is unhooked before the new one is stored, and disposed only if it was
            // attached with dispose true.
            if (this.operationDevice != null)
            {
                this.operationDevice.Operating -= this.OperationDevice_Operating;
                if (this.disposeOperationDevice)
                {
                    this.operationDevice.Dispose();
                }
            }
            // Passing null just detaches the current device.
            this.operationDevice = device;
            this.disposeOperationDevice = dispose;
            if (this.operationDevice != null)
            {
                this.operationDevice.Operating += this.OperationDevice_Operating;
            }
        }

        public void Initialize()
        {
            this.baseOperation.Initialize();
            this.freeRotation.Initialize();
            if (this.lockAxisRotation != null)
            {
                this.lockAxisRotation.Initialize();
            }
            if (this.operationDevice != null)
            {
                this.operationDevice.Initialize();
            }
        }

        public void Uninitialize()
        {
            // Reverse of Initialize: the device goes first, so it is stopped before the operations
            // it drives.
            if (this.operationDevice != null)
            {
                this.operationDevice.Uninitialize();
            }
            this.baseOperation.Uninitialize();
            this.freeRotation.Uninitialize();
            if (this.lockAxisRotation != null)
            {
                this.lockAxisRotation.Uninitialize();
            }
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Any spin in either rotation stops before a new drag starts, so the spin cannot
                // fight the drag.
                this.StopRotation();
                if (this.IsLockAxis)
                {
                    this.lockAxisRotation.MouseDown(sender, e);
                }
                else
                {
                    this.freeRotation.MouseDown(sender, e);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Buttons other than left and right are ignored at press.
                this.baseOperation.MouseDown(sender, e);
            }
        }

        /// <summary>
        /// Ends a rotation drag that is not turning into a spin; MouseUp follows.
        /// </summary>
        public void BeginMouseUp(object sender, MouseEventArgs e)
        {
            // No button check here: the release is routed only by FixedRotateAxis.
            if (this.IsLockAxis)
            {
                this.lockAxisRotation.BeginMouseUp(sender, e);
            }
            else
            {
                this.freeRotation.BeginMouseUp(sender, e);
            }
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.IsLockAxis)
                {
                    this.lockAxisRotation.MouseUp(sender, e);
                }
                else
                {
                    this.freeRotation.MouseUp(sender, e);
                }
            }
            // The base operation sees every release, including left ones, so it can end its own
            // drag state.
            this.baseOperation.MouseUp(sender, e);
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are routed by which rotation is mid-drag, free rotation first; the base
            // operation gets them only when neither rotation is operating.
            if (this.freeRotation.IsOperating)
            {
                this.freeRotation.MouseMove(sender, e);
            }
            else if (this.lockAxisRotation != null && this.lockAxisRotation.IsOperating)
            {
                this.lockAxisRotation.MouseMove(sender, e);
            }
            else
            {
                this.baseOperation.MouseMove(sender, e);
            }
        }

        public void MouseWheel(object sender, MouseEventArgs e)
        {
            this.baseOperation.MouseWheel(sender, e);
        }

        public void Dispose()
        {
            // Detaching the device through SetOperationDevice also disposes it when this object
            // owns it.
            this.Uninitialize();
            this.SetOperationDevice(null, false);
            this.baseOperation.Dispose();
            this.freeRotation.Dispose();
            if (this.lockAxisRotation != null)
            {
                this.lockAxisRotation.Dispose();
            }
            this.control = null;
        }

        private bool IsLockAxis
        {
            // The cast succeeds because lockAxisRotation is non-null only when the control was a
            // D3ViewerControl, and && skips the cast otherwise.
            get { return this.lockAxisRotation != null && ((D3ViewerControl)this.control).FixedRotateAxis; }
        }

        private void StopRotation()
        {
            this.freeRotation.StopRotation();
            if (this.lockAxisRotation != null)
            {
                this.lockAxisRotation.StopRotation();
            }
        }

        /// <summary>
        /// The device moves the view itself, so a spin left from the mouse is stopped.
        /// </summary>
        private void OperationDevice_Operating(object sender, EventArgs e)
        {
            this.StopRotation();
        }
    }

    /// <summary>
    /// 計測用オペレーションが内部で使う3Dビューの操作。
    /// </summary>
    public class D3ViewOperation : D3ViewerControlOperation, ID3ViewOperation
    {
        /// <summary>
        /// Taking the concrete control type means the fixed-axis rotation is created for any
        /// non-null control.
        /// </summary>
        public D3ViewOperation(D3ViewerControl control, V2D3ViewerControlOperationSetting setting)
            : base(control, setting)
        {
        }
    }
}
