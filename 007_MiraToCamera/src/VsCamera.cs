/*
 * Wraps one native camera handle from the VsCamera DLL and exposes its operations as instance
 * members, and nearly every member passes the stored handle straight to a VsCameraDLL import. The
 * handle comes from Attach, from the constructor that takes one, or from the Handle setter. The
 * autoDetach flag decides whether Dispose releases that handle, and it stays true only for an
 * instance built with the parameterless constructor whose Handle was never set. The settings
 * dialog is parented to a lazily created MessageHandleForm whose events are relayed as this
 * class's events. Brightness adjustment turns a native callback into the CalculatedBrightness
 * event.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MiraTo.Imaging;

namespace MiraTo.Camera
{
    public class VsCamera : IDisposable
    {
        // ダイアログボタンイベント受取りように Form を Instance
        private MessageHandleForm messageHandleForm;

        // Handle
        private IntPtr hCamera = System.IntPtr.Zero;

        // Dispose フラグ
        private Boolean autoDetach = true;

        #region コンストラクタ
        // ************************************************************
        // コンストラクタ
        // ************************************************************
        public VsCamera()
        {
        }
        /// <summary>
        /// Wraps an existing handle without taking ownership, so Dispose will not detach it.
        /// </summary>
        public VsCamera(IntPtr handle)
        {
            hCamera = handle;
            autoDetach = false;
        }
        #endregion

        #region デストラクタ
        // ************************************************************
        // デストラクタ
        // ************************************************************
        public void Dispose()
        {
            // A borrowed handle stays attached. Detach also clears hCamera, so a second Dispose
            // does nothing.
            if (autoDetach)
            {
                Detach();
            }
        }
        #endregion

        #region プロパティ
        // ************************************************************
        // プロパティ
        // ************************************************************
        public Boolean IsConnecting
        {
            get
            {
                // Answers false without calling the DLL when no camera is held.
                if (hCamera == System.IntPtr.Zero)
                {
                    return false;
                }

                return VsCameraDLL.VsCamIsConnecting(this.hCamera);
            }
        }

        public bool Detachable
        {
            get
            {
                if (hCamera == System.IntPtr.Zero)
                {
                    return false;
                }

                return VsCameraDLL.VsCamIsDetachable(this.hCamera);
            }
        }

        /// <summary>
        /// Each read allocates a new VsCameraInfo holding a copy of the native info block; the
        /// caller owns that object and should dispose it to free its unmanaged memory.
        /// </summary>
        public VsCameraInfo CameraInfo
        {
            get
            {
                return new VsCameraInfo(VsCameraDLL.VsCamGetCameraInfo(this.hCamera));
            }
        }

        public Boolean SettingEnabled
        {
            get
            {
                return VsCameraDLL.VsCamGetSettingEnabled(this.hCamera);
            }
        }
        public Boolean FormatSettingEnabled
        {
            get
            {
                return VsCameraDLL.VsCamGetFormatSettingEnabled(this.hCamera);
            }
        }
        public IntPtr Handle
        {
            get
            {
                return this.hCamera;
            }
            // The handle currently held is detached first only if this instance attached it itself.
            // The new handle is then treated as borrowed, and Dispose will not detach it.
            set
            {
                if (autoDetach)
                {
                    Detach();
                }
                this.hCamera = value;
                autoDetach = false;
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// These events are raised only from the handlers of messageHandleForm, and
        /// CalculatedBrightness only from the callback built in AdjustBrightnessByLightness.
        /// </summary>
        public event EventHandler CloseSettingDialog = null;
        public event EventHandler OnCameraPreviewStart = null;
        public event EventHandler OnCameraPreviewUpdate = null;
        public event EventHandler OnCameraPreviewTerminate = null;
        public event EventHandler<CalculatedBrightnessEventArgs> CalculatedBrightness = null;
        #endregion

        #region メソッド
        //functions
        public Boolean FindCameraFunction(VsCameraFunctionIDs id)
        {
            return VsCameraDLL.VsCamFindCameraFunction(this.hCamera, id);
        }
        public Boolean Attach(String fileName)
        {
            // Releases any handle already held, even one supplied from outside, before attaching.
            // autoDetach is not changed here, so ownership stays as the constructor or Handle
            // setter left it.
            Detach();

            // The path is passed as a UTF-16 string in unmanaged memory, and the finally block
            // frees it whether or not the attach call throws.
            IntPtr szFileName = Marshal.StringToHGlobalUni(fileName);
            try
            {
                this.hCamera = VsCameraDLL.VsCamAttachCamera(szFileName);
            }
            finally
            {
                Marshal.FreeHGlobal(szFileName);
            }

            // The DLL returns IntPtr.Zero on failure, which also leaves this instance holding no
            // camera.
            return this.hCamera != System.IntPtr.Zero;
        }
        public void StartLive(Control control)
        {
            IntPtr h = System.IntPtr.Zero;
            // Reading Control.Handle creates the window handle if it does not exist yet, and a
            // null control passes a zero window handle.
            if (control != null) h = control.Handle;

            VsCameraDLL.VsCamStartLive(this.hCamera, h);
        }
        public void StopLive()
        {
            VsCameraDLL.VsCamStopLive(this.hCamera);
        }

        public VsCaptureResults Capture(VsiImageData imageData)
        {
            // Dereferences imageData, so null throws NullReferenceException; the DLL is given the
            // unmanaged buffer at ImageDataPointer for the frame.
            return VsCameraDLL.VsCamCapture(this.hCamera, imageData.ImageDataPointer);
        }

        public VsCaptureResults Capture(IntPtr pImageData)
        {
            return VsCameraDLL.VsCamCapture(this.hCamera, pImageData);
        }

        public Boolean GetSize(out Int32 width, out Int32 height, out VsiPixelFormat pixelFormat)
        {
            // The stride is fetched and then discarded, so width, height and format are the same
            // as from the four-output overload.
            Int32 stride = 0;
            return GetSize(out width, out height, out stride, out pixelFormat);
        }

        public Boolean GetSize(out Int32 width, out Int32 height, out Int32 stride, out VsiPixelFormat pixelFormat)
        {
            Int32 pixelFormatValue = 0;
            Boolean reval = VsCameraDLL.VsCamGetFrameSize(this.hCamera, out width, out height, out stride, out pixelFormatValue);
            // The DLL reports the format as an integer, which is cast without a range check, so an
            // unknown value passes through as an unnamed enum value.
            pixelFormat = (VsiPixelFormat)pixelFormatValue;

            return reval;
        }

        /// <summary>
        /// Same pointer handling as Capture, but returns only success or failure instead of a
        /// VsCaptureResults value.
        /// </summary>
        public Boolean CaptureOneShot(VsiImageData imageData)
        {
            return VsCameraDLL.VsCamCaptureOneShot(this.hCamera, imageData.ImageDataPointer);
        }

        public Boolean CaptureOneShot(IntPtr pImageData)
        {
            return VsCameraDLL.VsCamCaptureOneShot(this.hCamera, pImageData);
        }

        public Boolean GetOneShotSize(out Int32 width, out Int32 height, out VsiPixelFormat pixelFormat)
        {
            Int32 stride = 0;
            // Like GetSize it drops the stride, but the sizes come from the one-shot query instead
            // of the frame-size query.
            return GetOneShotSize(out width, out height, out stride, out pixelFormat);
        }

        public Boolean GetOneShotSize(out Int32 width, out Int32 height, out Int32 stride, out VsiPixelFormat pixelFormat)
        {
            Int32 pixelFormatValue = 0;
            Boolean reval = VsCameraDLL.VsCamGetOneShotSize(this.hCamera, out width, out height, out stride, out pixelFormatValue);
            pixelFormat = (VsiPixelFormat)pixelFormatValue;

            return reval;
        }

        public void ShowSettingDialog()
        {
            // The form and its four event hookups are made once per VsCamera, so repeated calls do
            // not raise each event more than once.
            if (messageHandleForm == null)
            {
                messageHandleForm = new MessageHandleForm();
                messageHandleForm.OnCloseSettingDialog += messageHandleForm_OnCloseSettingDialog;
                messageHandleForm.PreviewStart += messageHandleForm_PreviewStart;
                messageHandleForm.PreviewUpdate += messageHandleForm_PreviewUpdate;
                messageHandleForm.PreviewTerminate += messageHandleForm_PreviewTerminate;
            }

            // Reading the form's Handle creates its window on first use, before the DLL receives
            // it as the parent.
            VsCameraDLL.VsCamShowSettingDialog2(this.hCamera, messageHandleForm.Handle);
        }

        public Boolean ShowFormatDialog()
        {
            return VsCameraDLL.VsCamShowFormatDialog(this.hCamera);
        }

        /// <summary>
        /// min and max are in-out; the DLL writes the histogram range into them.
        /// </summary>
        public Boolean GetDisplayRange(ref int min, ref int max)
        {
            return VsCameraDLL.VsCamGetDisplayRange(this.hCamera, ref min, ref max);
        }

        /// <summary>
        /// pArea selects the region the DLL works on, and the R, G and B ratios come back through
        /// the ref doubles.
        /// </summary>
        public Boolean AutoWhiteBalance(ref VsRect pArea, ref double valueR, ref double valueG, ref double valueB)
        {
            return VsCameraDLL.VsCamAutoWhiteBalance(this.hCamera, ref pArea, ref valueR, ref valueG, ref valueB);
        }

        public Boolean AutoExposure(ref double value)
        {
            return VsCameraDLL.VsCamAutoExposure(this.hCamera, ref value);
        }

        public Boolean IsModifyView(ref Boolean value)
        {
            return VsCameraDLL.VsCamIsModifyView(this.hCamera, ref value);
        }

        public Boolean GetPropertyRange(VsCameraPropertyIDs nID, ref double min, ref double max)
        {
            return VsCameraDLL.VsCamGetPropertyRange(this.hCamera, nID, ref min, ref max);
        }

        public Boolean GetProperty(VsCameraPropertyIDs nID, out double value)
        {
            return VsCameraDLL.VsCamGetProperty(this.hCamera, nID, out value);
        }

        public Boolean SetProperty(VsCameraPropertyIDs nID, double value)
        {
            return VsCameraDLL.VsCamSetProperty(this.hCamera, nID, value);
        }

        public Boolean LoadParam(String fileName)
        {
            // Parameter file names are marshalled as ANSI, not UTF-16 as in Attach. The buffer is
            // freed even if the call throws.
            IntPtr pFileName = Marshal.StringToHGlobalAnsi(fileName);
            try
            {
                return VsCameraDLL.VsCamLoadParam(this.hCamera, pFileName);
            }
            finally
            {
                Marshal.FreeHGlobal(pFileName);
            }
        }

        public Boolean SaveParam(String fileName)
        {
            IntPtr pFileName = Marshal.StringToHGlobalAnsi(fileName);
            try
            {
                return VsCameraDLL.VsCamSaveParam(this.hCamera, pFileName);
            }
            finally
            {
                Marshal.FreeHGlobal(pFileName);
            }
        }

        public Boolean GetFunctionProperty(VsCameraFunctionPropertyIDs nID, out int value)
        {
            return VsCameraDLL.VsCamGetFunctionProperty(this.hCamera, nID, out value);
        }

        public Boolean AdjustBrightnessByLightness(double targetBrightness, IntPtr pCalculatedBrightnessArgs, Boolean parallelProc)
        {
            // With no subscribers, the callback field stays null and the args pointer stays zero,
            // so the DLL receives no callback.
            VsCameraDLL.VsCameraAdjustBrightnessByLightnessParameter parm= new VsCameraDLL.VsCameraAdjustBrightnessByLightnessParameter();
            parm.TargetBrightness = targetBrightness;
            if(CalculatedBrightness != null)
            {
                parm.CalculatedBrightnessProcArgs = pCalculatedBrightnessArgs;
                // The anonymous method is converted to the native callback delegate type. It
                // captures this and reads the event field at the moment the DLL calls it.
                parm.CalculatedBrightnessProc = delegate (ref VsCameraDLL.VsCameraCalculatedBrightnessEventArgs _eventArgs, IntPtr _args)
                {
                    // Copies the native struct's image pointer and brightness into managed event
                    // args, together with the opaque pointer the DLL passes back.
                    CalculatedBrightnessEventArgs eventArgs = new CalculatedBrightnessEventArgs(_eventArgs.ImageData, _eventArgs.Brightness, _args);
                    this.CalculatedBrightness(this, eventArgs);
                };
            }

            // parallelProc is forwarded unchanged, and the result is the DLL's success flag.
            return VsCameraDLL.VsCamAdjustBrightnessByLightness(this.hCamera,ref parm, parallelProc);
        }
        #endregion

        #region 内部メソッド
        private void Detach()
        {
            // Skips the DLL when nothing is held and zeroes the field afterwards, so further
            // Detach calls have no effect. The DLL's return value is not checked, and the field is
            // cleared either way.
            if (this.hCamera != System.IntPtr.Zero)
            {
                VsCameraDLL.VsCamDetachCamera(this.hCamera);
                this.hCamera = System.IntPtr.Zero;
            }
        }
        #endregion

        #region ダイアログボタンイベント受取りように Form を Instance
        /// <summary>
        /// カメラ設定ダイアログを閉じた場合のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void messageHandleForm_OnCloseSettingDialog(Object sender, EventArgs e)
        {
            // The DLL is told the dialog closed before subscribers run, so handlers see the camera
            // after the DLL has processed the close.
            VsCameraDLL.VsCamClosedSettingDialog(this.hCamera);
            if (CloseSettingDialog != null)
            {
                CloseSettingDialog(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// カメラプレビューの開始を通知する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void messageHandleForm_PreviewStart(Object sender, EventArgs e)
        {
            if (OnCameraPreviewStart != null)
            {
                OnCameraPreviewStart(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// カメラプレビューの更新を通知する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void messageHandleForm_PreviewUpdate(Object sender, EventArgs e)
        {
            if (this.OnCameraPreviewUpdate != null)
            {
                this.OnCameraPreviewUpdate(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// カメラプレビューの終了を通知する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void messageHandleForm_PreviewTerminate(Object sender, EventArgs e)
        {
            if (OnCameraPreviewTerminate != null)
            {
                OnCameraPreviewTerminate(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Immutable carrier for one brightness callback. The two pointers are copied as values,
        /// and this object does not own the memory they address.
        /// </summary>
        public class CalculatedBrightnessEventArgs : EventArgs
        {
            private IntPtr imageData;
            private Double brightness;
            private IntPtr args;

            public CalculatedBrightnessEventArgs(IntPtr imageData, Double brightness, IntPtr args)
            {
                this.imageData = imageData;
                this.brightness = brightness;
                this.args = args;
            }
            public IntPtr ImageData
            {
                get
                {
                    return imageData;
                }
            }
            public Double Brightness
            {
                get
                {
                    return brightness;
                }
            }
            public IntPtr Args
            {
                get
                {
                    return this.args;
                }
            }
        }
    }
}
