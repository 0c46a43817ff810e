/*
 * Connects the 3D view's commands to a measurement document and its viewer control: display mode,
 * Z-axis ratio and range, colors, angle and zoom, lighting, XY clipping and resolution. The
 * constructor creates the viewer operations and helpers, and Initialize/Uninitialize attach or
 * detach the active viewer operation. InitializeCommands subscribes every handler and pushes
 * document state into the commands; UninitializeCommands removes them again. Programmatic writes
 * to a command usually detach its Execute handler first, and the flags zRatioSetting,
 * isDispModeChanging and commandsInitializing stop change events from feeding back into the
 * handlers that caused them. ShowInit sets the first view and can hold its parameters until
 * InitializeCommands runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Logging;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.D3View.OperationDevice;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.D3View
{
    /// <summary>
    /// 3次元ビュー画面をあつかうコントローラークラスを表します
    /// </summary>
    public class D3ViewController : IController, System.IDisposable
    {
        /// <summary>
        /// Shared by every handler: holds the viewer data, Z range, calibration, display method and
        /// the selected angle/zoom ID that the commands read and write.
        /// </summary>
        protected readonly D3MeasurementDocument document;
        /// <summary>
        /// Only the 3D-view part of the ICommandSet passed to the constructor; every Execute
        /// subscription in this class goes through it.
        /// </summary>
        protected readonly D3ViewCommandSet commands;

        protected readonly FileCommandSet fileCommands;
        protected readonly IDocumentForm documentForm;
        private readonly WindowController windowController;
        private readonly ApplicationSetting appSetting;
        protected readonly ApplicationState appState;
        /// <summary>
        /// Default mouse operation of the viewer. UpdateOperation replaces it with
        /// lightingOperation while the lighting panel is active.
        /// </summary>
        protected ID3ViewerControlOperation operation;
        /// <summary>
        /// Used instead of operation only when the lighting panel is selected, lighting is enabled
        /// and the display mode is not wireframe.
        /// </summary>
        private LightControlOperation lightingOperation;
        /// <summary>
        /// Set by Initialize and cleared by Uninitialize. UpdateOperation does nothing while it is
        /// false, and SetZRatio skips re-zooming while it is false.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// True only while InitializeCommands runs. ManualRatioZCommand_Execute checks it so that
        /// syncing the checkbox during setup does not overwrite document.ZRatioOption.
        /// </summary>
        private bool commandsInitializing = false;
        /// <summary>
        /// D3ビューでのShowが終わっているかどうかを取得します。
        /// 3次元ビュー単独の画面でのみ使用することを想定しています。
        /// </summary>
        protected bool initShown = false;
        /// <summary>
        /// D3ビューでのShowを行わない場合には、
        /// 必要なパラメータを退避させておき、Initializeする場合に使用
        /// </summary>
        private D3ViewInitParameter initViewParameter = null;
        /// <summary>
        /// OverView上で表示エリアの切り抜き
        /// </summary>
        private XYClippingController xyClippingController;
        /// <summary>
        /// Z軸比設定中かどうかを表すフラグ
        /// </summary>
        private bool zRatioSetting = false;
        /// <summary>
        /// Extra command input source built from the form and the command set. It follows the
        /// command lifecycle (Initialize in InitializeCommands, Uninitialize in
        /// UninitializeCommands) and is disposed in Dispose; every use is null-checked.
        /// </summary>
        private ID3ViewCommandDevice commandDevice;
        /// <summary>
        /// While true, Initialize, Uninitialize and UpdateOperation leave the viewer control's
        /// operation unchanged. Its default is false.
        /// </summary>
        private bool suspendOperation;

        /// <summary>
        /// Stores its collaborators, builds both viewer operations for the form's D3ViewerControl
        /// and subscribes to application-data changes. Command handlers are not attached here; that
        /// waits for InitializeCommands.
        /// </summary>
        public D3ViewController(D3MeasurementDocument _document,
            ICommandSet _commands,
            IDocumentForm _documentForm,
            WindowController _windowController,
            ApplicationState _appState,
            ApplicationSetting _appSetting)
        {
            this.document = _document;
            // Only the D3ViewCommands and FileCommands groups are kept from the command set.
            this.commands = _commands.D3ViewCommands;
            this.fileCommands = _commands.FileCommands;
            this.documentForm = _documentForm;
            this.windowController = _windowController;
            this.appSetting = _appSetting;
            this.appState = _appState;
            // The factory decides the concrete operation type; it is disposed together with
            // lightingOperation in Dispose.
            operation = M3DFactory.Instance.CreateD3ViewOperation(documentForm.D3ViewerControl);
            lightingOperation = new LightControlOperation(documentForm.D3ViewerControl);
            // The XY clipping palette control may be missing, so xyClippingController can be null,
            // and every use of it checks for null.
            if (windowController.Palettes.XYClippingControl != null)
            {
                xyClippingController = new XYClippingController(document.Data, windowController.Palettes.XYClippingControl);
            }
            else
            {
                xyClippingController = null;
            }
            // This subscription lives as long as the controller, not the command lifecycle, so
            // only Dispose removes it.
            document.Data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
            // The zoom value is shown with two decimals. BeginRegisteringAngleZoom builds its "F"
            // format from this value, giving "F2".
            commands.AngleCommands.ZoomCommand.DecimalPlaces = 2;
            commandDevice = D3ViewOperationDeviceManager.CreateD3ViewCommandDevice(documentForm.AsForm, commands);
        }

        #region IDisposableメンバ

        /// <summary>
        /// Releases the viewer operations, the event subscriptions made outside the command
        /// lifecycle, and the optional helpers. The operation fields are nulled after disposal, so
        /// this is meant to run once.
        /// </summary>
        public void Dispose()
        {
            lightingOperation.Dispose();
            lightingOperation = null;
            operation.Dispose();
            operation = null;
            // Removing with a new delegate works because delegates with the same target and method
            // compare equal.
            document.Data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
            // The Resize handler is added only by ShowInit on double-view forms. Removing a
            // handler that was never added has no effect on a WinForms control event.
            documentForm.D3ViewerControl.Resize -= new EventHandler(d3Control_Resize);

            if (xyClippingController != null)
            {
                xyClippingController.Dispose();
                xyClippingController = null;
            }

            if (commandDevice != null)
            {
                commandDevice.Dispose();
                commandDevice = null;
            }
        }

        #endregion

        #region IControllerメンバ

        /// <summary>
        /// Z軸比が自動調整されたとき、XY成分の座標変換行列をリセットするかどうかを取得します。
        /// この値は、派生クラスでオーバーライドすることができます。
        /// </summary>
        protected virtual bool ResetTranslateXYWhenZAxisRatioAuto => true;

        /// <summary>
        /// Default true: choosing a registered angle/zoom also resets the XY translation of the
        /// model view. Derived classes can return false to keep the current pan.
        /// </summary>
        protected virtual bool ResetTranslateXYWhenAngleZoomSelecting => true;

        /// <summary>
        /// Marks the controller initialized first, so that the UpdateOperation call reached through
        /// BeginExtendControl is not skipped. It then installs the default operation, starts XY
        /// clipping, refreshes the saved angle/zoom list and opens the panel for the currently
        /// selected extend control.
        /// </summary>
        virtual public void Initialize(IControllerInitializeParameter param)
        {
            initialized = true;
            D3ViewerControl d3Control = documentForm.D3ViewerControl;
            if (suspendOperation == false)
            {
                d3Control.SetOperation(operation);
            }
            if (xyClippingController != null)
            {
                xyClippingController.Initialize();
            }
            UpdateAngleZoomSelectedCommandItems();
            // BeginExtendControl may swap in the lighting operation through UpdateOperation and
            // also triggers a render.
            BeginExtendControl();
        }

        /// <summary>
        /// Reverses Initialize: removes the viewer operation unless operations are suspended, stops
        /// XY clipping and clears initialized, so that later UpdateOperation calls do nothing.
        /// </summary>
        virtual public void Uninitialize()
        {
            var d3Control = documentForm.D3ViewerControl;
            if (suspendOperation == false)
            {
                d3Control.SetOperation(null);
            }
            if (xyClippingController != null)
            {
                xyClippingController.Uninitailize();
            }
            initialized = false;
        }

        /// <summary>
        /// Subscribes every command and document handler and then copies the document's current
        /// state into the commands. commandsInitializing stays true for the whole body; the finally
        /// block resets it even if a step throws.
        /// </summary>
        virtual public void InitializeCommands()
        {
            commandsInitializing = true;
            try
            {
                commands.ModeCommand.Execute += new EventHandler(ModeCommand_Execute);
                commands.ExtendControlCommands.ExtendControlCommand.Execute += new EventHandler(ExtendControlCommand_Execute);
                commands.VisibleAxesCommand.Execute += new EventHandler(VisibleAxesCommand_Execute);
                commands.RatioZCommands.RatioZCommand.Execute += new EventHandler(RatioZCommand_Execute);
                commands.RatioZCommands.ManualRatioZCommand.Execute += new EventHandler(ManualRatioZCommand_Execute);
                commands.RatioZCommands.ResetCommand.Execute += new EventHandler(ResetCommand_Execute);
                commands.RatioZCommands.ZAxisRangeBottomCommand.Execute += new EventHandler(ZRangeBottomCommand_Execute);
                commands.RatioZCommands.ZAxisRangeTopCommand.Execute += new EventHandler(ZRangeTopCommand_Execute);
                commands.RatioZCommands.AutoAdjustmentCommand.Execute += new EventHandler(ZAxisRatioAutoAdjustmentCommand_Execute);
                commands.RatioZCommands.FixedCommand.Execute += new EventHandler(ZAxisFixedCommand_Execute);
                commands.D3ColorCommands.BackColorCommand.Execute += new EventHandler(BackColorCommand_Execute);
                commands.D3ColorCommands.PseudoColorCommand.Execute += new EventHandler(PseudoColorCommand_Execute);
                commands.D3ColorCommands.MixRatioCommand.Execute += new EventHandler(MixRatioCommand_Execute);
                // All three angle commands share one handler, which always reads X, Y and Z
                // together and applies them as one absolute rotation.
                commands.AngleCommands.AngleXCommand.Execute += new EventHandler(AngleCommand_Execute);
                commands.AngleCommands.AngleYCommand.Execute += new EventHandler(AngleCommand_Execute);
                commands.AngleCommands.AngleZCommand.Execute += new EventHandler(AngleCommand_Execute);
                commands.AngleCommands.ZoomCommand.Execute += new EventHandler(ZoomCommand_Execute);
                commands.AngleCommands.FixedCommand.Execute += new EventHandler(FixedCommand_Execute);
                commands.AngleCommands.RotationAxisFixedCommand.Execute += new EventHandler(RotationAxisFixedCommand_Execute);
                commands.AngleCommands.RegistrationCommand.Execute += new EventHandler(AngleZoomRegistrationCommand_Execute);
                commands.AngleCommands.AngleZoomSelectCommand.Execute += new EventHandler(AngleZoomSelectCommand_Execute);
                commands.LightingCommands.EnabledCommand.Execute += new EventHandler(LightEnabledCommand_Execute);
                commands.XYClippingCommands.ResetCommand.Execute += new EventHandler(XYClippingResetCommand_Execute);
                commands.XYClippingCommands.SetCommand.Execute += new EventHandler(XYClippingSetCommand_Execute);
                commands.ResolutionCommand.Execute += new EventHandler(ResolutionCommand_Execute);
                // CalibrationChanged and ZAxisRangeChanged keep the Z-range controls in step with
                // the document; changes to the number of decimal digits re-format those controls.
                document.CalibrationChanged += new CalibrationChangedEventHandler(document_CalibrationChanged);
                document.ZAxisRangeChanged += new EventHandler(document_ZAxisRangeChanged);
                appSetting.Preferences.NumberOfDecimalDigitsChanged += new EventHandler(preferences_NumberOfDecimalDigitsChanged);

                // Rotations and zooms made with the mouse reach the angle and zoom commands
                // through this subscription.
                documentForm.D3ViewerControl.ModelView.Change += new EventHandler(ModelView_Change);

                // 3次元表示モード
                {
                    D3ViewerData data = document.Data;
                    // The Texture mode item is enabled when the data supports either Texture or
                    // Brightness display.
                    bool enableD3DispMode = data.ApplicationData.IsValidD3DispMode(DisplayMethods.Texture) || data.ApplicationData.IsValidD3DispMode(DisplayMethods.Brightness);
                    commands.ModeCommand.SetEnabled(D3DispModeIndex.Texture, enableD3DispMode);
                    UpdateDispModeCommand();
                    // D3DisplayMethodChanged is tracked only on double-view forms.
                    // UninitializeCommands uses the same type test when unsubscribing, so the two
                    // checks must stay the same.
                    if (documentForm.AsForm is DocumentFormDoubleView)
                    {
                        document.D3DisplayMethodChanged += new EventHandler(Document_D3DisplayMethodChanged);
                    }
                }

                // The fixed Z-axis setting is persisted in the application settings. ApplyRatioZ
                // then copies the current D3RatioZ into the slider and the manual option.
                commands.RatioZCommands.FixedCommand.Checked = appSetting.D3ViewZAxis.ZAxisFixed;
                ApplyRatioZ();

                UpdateBackColorCommand();
                UpdatePseudoColorCommandValue();
                UpdateAngleCommands();

                UpdateVisibleAxesCommand();

                commands.LightingCommands.EnabledCommand.Checked = document.Data.ApplicationData.LightData.Enabled;

                // The resolution command is written only when it differs from the document's
                // resolution.
                ResolutionIndex selectedResolution = document.D3Resolution;
                if (selectedResolution != commands.ResolutionCommand.SelectedValue)
                {
                    commands.ResolutionCommand.SelectedValue = selectedResolution;
                }

                // The limits are widened to the full decimal range so that ApplyRangeZToView can
                // place the document's top and bottom values without clamping them to limits left
                // by an earlier calibration. AdjustZRangeControl then narrows the limits again, so
                // this order must be kept.
                commands.RatioZCommands.ZAxisRangeTopCommand.Minimum = decimal.MinValue;
                commands.RatioZCommands.ZAxisRangeTopCommand.Maximum = decimal.MaxValue;
                commands.RatioZCommands.ZAxisRangeBottomCommand.Minimum = decimal.MinValue;
                commands.RatioZCommands.ZAxisRangeBottomCommand.Maximum = decimal.MaxValue;

                // コントロールに値を適用する
                ApplyRangeZToView();
                // Sets decimal places, limits and step sizes from the current calibration and
                // preferences.
                AdjustZRangeControl();

                if (commandDevice != null)
                {
                    commandDevice.Initialize();
                }
                // Parameters that ShowInit saved while the form showed only 2D are replayed once
                // here and then cleared.
                if (initViewParameter != null)
                {
                    ShowInit(initViewParameter);
                    initViewParameter = null;
                }
            }
            finally
            {
                commandsInitializing = false;
            }
        }

        /// <summary>
        /// Mirror of InitializeCommands. The command device is stopped first, then each handler is
        /// removed, including the double-view-only one, which uses the same type test.
        /// </summary>
        public virtual void UninitializeCommands()
        {
            if (commandDevice != null)
            {
                commandDevice.Uninitialize();
            }
            commands.ModeCommand.Execute -= new EventHandler(ModeCommand_Execute);
            commands.ExtendControlCommands.ExtendControlCommand.Execute -= new EventHandler(ExtendControlCommand_Execute);
            commands.VisibleAxesCommand.Execute -= new EventHandler(VisibleAxesCommand_Execute);
            commands.RatioZCommands.RatioZCommand.Execute -= new EventHandler(RatioZCommand_Execute);
            commands.RatioZCommands.ManualRatioZCommand.Execute -= new EventHandler(ManualRatioZCommand_Execute);
            commands.RatioZCommands.ResetCommand.Execute -= new EventHandler(ResetCommand_Execute);
            commands.RatioZCommands.ZAxisRangeBottomCommand.Execute -= new EventHandler(ZRangeBottomCommand_Execute);
            commands.RatioZCommands.ZAxisRangeTopCommand.Execute -= new EventHandler(ZRangeTopCommand_Execute);
            commands.RatioZCommands.AutoAdjustmentCommand.Execute -= new EventHandler(ZAxisRatioAutoAdjustmentCommand_Execute);
            commands.RatioZCommands.FixedCommand.Execute -= new EventHandler(ZAxisFixedCommand_Execute);
            commands.D3ColorCommands.BackColorCommand.Execute -= new EventHandler(BackColorCommand_Execute);
            commands.D3ColorCommands.PseudoColorCommand.Execute -= new EventHandler(PseudoColorCommand_Execute);
            commands.D3ColorCommands.MixRatioCommand.Execute -= new EventHandler(MixRatioCommand_Execute);
            commands.AngleCommands.AngleXCommand.Execute -= new EventHandler(AngleCommand_Execute);
            commands.AngleCommands.AngleYCommand.Execute -= new EventHandler(AngleCommand_Execute);
            commands.AngleCommands.AngleZCommand.Execute -= new EventHandler(AngleCommand_Execute);
            commands.AngleCommands.ZoomCommand.Execute -= new EventHandler(ZoomCommand_Execute);
            commands.AngleCommands.FixedCommand.Execute -= new EventHandler(FixedCommand_Execute);
            commands.AngleCommands.RotationAxisFixedCommand.Execute -= new EventHandler(RotationAxisFixedCommand_Execute);
            commands.AngleCommands.RegistrationCommand.Execute -= new EventHandler(AngleZoomRegistrationCommand_Execute);
            // 角度タブ
            commands.AngleCommands.AngleZoomSelectCommand.Execute -= new EventHandler(AngleZoomSelectCommand_Execute);
            commands.LightingCommands.EnabledCommand.Execute -= new EventHandler(LightEnabledCommand_Execute);
            commands.XYClippingCommands.ResetCommand.Execute -= new EventHandler(XYClippingResetCommand_Execute);
            commands.XYClippingCommands.SetCommand.Execute -= new EventHandler(XYClippingSetCommand_Execute);
            commands.ResolutionCommand.Execute -= new EventHandler(ResolutionCommand_Execute);
            document.CalibrationChanged -= new CalibrationChangedEventHandler(document_CalibrationChanged);
            document.ZAxisRangeChanged -= new EventHandler(document_ZAxisRangeChanged);
            appSetting.Preferences.NumberOfDecimalDigitsChanged -= new EventHandler(preferences_NumberOfDecimalDigitsChanged);

            documentForm.D3ViewerControl.ModelView.Change -= new EventHandler(ModelView_Change);

            if (documentForm.AsForm is DocumentFormDoubleView)
            {
                document.D3DisplayMethodChanged -= new EventHandler(Document_D3DisplayMethodChanged);
            }

            // ManualRatioZCommand's handler is already detached here, so clearing the checkbox
            // does not change document.ZRatioOption.
            commands.RatioZCommands.ManualRatioZCommand.Checked = false;
        }

        #endregion

        /// <summary>
        /// Sets the first view from the parameters and returns early if the form shows only 2D. Any
        /// NaN angle or zoom falls back to the configured default; for example, a NaN AngleX uses
        /// D3ViewConfig.AngleX.
        /// </summary>
        public void ShowInit(D3ViewInitParameter initViewParameter)
        {
            UpdateVisibleAxesCommand();

            D3ViewConfig _d3ViewConfig = AppProperties.M3DConfig.D3ViewConfig;
            double angleX = (double.IsNaN(initViewParameter.AngleX) ? _d3ViewConfig.AngleX : initViewParameter.AngleX);
            double angleY = (double.IsNaN(initViewParameter.AngleY) ? _d3ViewConfig.AngleY : initViewParameter.AngleY);
            double angleZ = (double.IsNaN(initViewParameter.AngleZ) ? _d3ViewConfig.AngleZ : initViewParameter.AngleZ);
            double zoom = (double.IsNaN(initViewParameter.Zoom) ? _d3ViewConfig.Zoom : initViewParameter.Zoom);

            double zRatio;
            // With the Z axis fixed, the passed ratio and manual option are kept. Otherwise the
            // configured default ratio is used and the manual option is turned off.
            if (appSetting.D3ViewZAxis.ZAxisFixed == true)
            {
                zRatio = initViewParameter.ZRatio;
                this.document.ZRatioOption = initViewParameter.ZRatioOption;
            }
            else
            {
                zRatio = _d3ViewConfig.DefaultZAxisRatio;
                this.document.ZRatioOption = false;
            }
            // A NaN ratio is computed from the data. A given ratio is first tested: the model is
            // rendered rotated -90 degrees about X with that ratio, and the code measures how many
            // pixels the height span takes.
            if (double.IsNaN(zRatio))
            {
                zRatio = CalcRatioZ(document.Data, _d3ViewConfig.RatioZFactor);
            }
            else
            {
                ShowData(documentForm.D3ViewerControl, -90, 0, 0, zoom, zRatio);
                documentForm.D3ViewerControl.Renderer.Render(documentForm.D3ViewerControl.ModelView);
                IRenderer r = documentForm.D3ViewerControl.Renderer;
                int imageHeight = document.Data.ModelData.ImageHeight;
                // Without Z clipping the full raw height range 0..65535 is tested; the same
                // full-scale value is used in GetClippedZSizeNM.
                int min = 0;
                int max = 65535;
                if (document.Data.ApplicationData.ClippingData.ClipZ)
                {
                    min = document.Data.ApplicationData.ClippingData.MinZ;
                    max = document.Data.ApplicationData.ClippingData.MaxZ;
                }

                // Both points lie at x 0 and the last image row and differ only in raw Z: the
                // first uses min, the second max. Both are projected to screen positions.
                var _registedPointMaxZ = r.ModelZRangeToD3(new MiraTo.D2Model.Roi.Point3(0, imageHeight - 1, min));
                var _registedD2PointMaxZ = r.GetD2Position(_registedPointMaxZ);
                var _registedPointMinZ = r.ModelZRangeToD3(new MiraTo.D2Model.Roi.Point3(0, imageHeight - 1, max));

                // If the vertical screen distance between the two projected points is larger than
                // the control height, the model would not fit. The manual option is then dropped,
                // the Z range is re-clipped and the ratio is recomputed from the data.
                if (Math.Abs(r.GetD2Position(_registedPointMinZ).Y - _registedD2PointMaxZ.Y) > documentForm.D3ViewerControl.Height)
                {
                    document.ZRatioOption = false;
                    AdjustZAxisRange();
                    zRatio = CalcRatioZ(document.Data, _d3ViewConfig.RatioZFactor);
                }
            }

            // The instance ShowData also syncs the ratio, background and axes commands to the
            // values it applies.
            this.ShowData(angleX, angleY, angleZ, zoom, zRatio);
            // A saved position is restored only when both X and Y are given. The current Z
            // translation, element [2,3] of the translate matrix, is kept.
            if (double.IsNaN(initViewParameter.PositionX) == false && double.IsNaN(initViewParameter.PositionY) == false)
            {
                var translateZ = documentForm.D3ViewerControl.ModelView.TranslateMatrix[2, 3];
                documentForm.D3ViewerControl.ModelView.TranslateAbsolute(initViewParameter.PositionX, initViewParameter.PositionY, translateZ);
            }
            // The selection index is set only if the registered entry with this ID still matches
            // the current angle and zoom commands exactly; otherwise it becomes -1.
            document.AngleZoomId = initViewParameter.AngleZoomId;
            UpdateAngleZoomSelectedCommandIndex();

            // In 2D-only mode the parameters are saved for InitializeCommands, and the resize
            // hook, memoryZoom, clipping update and initShown are all skipped.
            if (D3DocumentFormModeExtend.IsShowD2Only(documentForm.Mode))
            {
                // 現状では親のUserControlが非表示のため、Resizeが発生しない
                this.initViewParameter = initViewParameter;
                return;
            }
            // On double-view forms the Resize handler is added once, guarded by initShown, and
            // memoryZoom is captured so that a resize re-applies the current zoom.
            if (documentForm.AsForm is DocumentFormDoubleView)
            {
                if (!initShown)
                {
                    documentForm.D3ViewerControl.Resize += new EventHandler(d3Control_Resize);
                }
                memoryZoom = D3ViewUtility.GetZoom(documentForm, _d3ViewConfig);
            }
            if (xyClippingController != null)
            {
                xyClippingController.Update();
            }
            // From here on ModelView_Change also refreshes memoryZoom.
            initShown = true;
        }

        /// <summary>
        /// Applies the view through the static overload and then re-syncs the ratio, background and
        /// axes commands. zRatioSetting is true while the ratio changes, so ApplicationData_Change
        /// does not run ApplyRatioZ in the middle; the code calls it explicitly afterwards.
        /// </summary>
        protected void ShowData(double angleX, double angleY, double angleZ, double zoom, double ratioZ)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                zRatioSetting = true;
                ShowData(documentForm.D3ViewerControl, angleX, angleY, angleZ, zoom, ratioZ);
            }
            finally
            {
                zRatioSetting = false;
                Cursor.Current = Cursors.Default;
            }
            var ratioZCommands = commands.RatioZCommands;
            // With its handler detached, ApplyRatioZ can set the manual checkbox without
            // triggering ManualRatioZCommand_Execute.
            ratioZCommands.ManualRatioZCommand.Execute -= new System.EventHandler(ManualRatioZCommand_Execute);
            ApplyRatioZ();
            ratioZCommands.ManualRatioZCommand.Execute += new System.EventHandler(ManualRatioZCommand_Execute);
            UpdateBackColorCommand();
            UpdateVisibleAxesCommand();
        }

        /// <summary>
        /// Resets any viewer control to the configured angles and zoom, with a ratio computed from
        /// its own data. It does not touch any controller's commands.
        /// </summary>
        public static void ShowDefault(D3ViewerControl _d3Control)
        {
            D3ViewConfig _d3ViewConfig = AppProperties.M3DConfig.D3ViewConfig;
            double zRatio = CalcRatioZ(_d3Control.D3ViewerData, _d3ViewConfig.RatioZFactor);
            ShowData(_d3Control, _d3ViewConfig.AngleX, _d3ViewConfig.AngleY, _d3ViewConfig.AngleZ, _d3ViewConfig.Zoom, zRatio);
        }

        /// <summary>
        /// Applies rotation (degrees converted to radians), Z ratio and zoom as one batch.
        /// Rendering is suspended only if it is not already suspended, so a caller that suspended
        /// earlier keeps control of when rendering resumes.
        /// </summary>
        protected static void ShowData(D3ViewerControl _d3Control, double angleX, double angleY, double angleZ, double zoom, double ratioZ)
        {
            var _data = _d3Control.D3ViewerData;
            bool suspendFlag = _d3Control.IsRenderSuspending;
            if (suspendFlag == false)
            {
                _d3Control.SuspendRender();
            }
            try
            {
                _d3Control.ModelView.RotateAbsolute(
                    MathUtility.DegreeToRadian(angleX),
                    MathUtility.DegreeToRadian(angleY),
                    MathUtility.DegreeToRadian(angleZ));
                _data.ApplicationData.D3RatioZ = ratioZ;
                Zoom(_d3Control, zoom);
            }
            finally
            {
                if (suspendFlag == false)
                {
                    _d3Control.ResumeRender();
                }
            }
        }

        /// <summary>
        /// Scales the model's Z size by the clipped fraction of the raw 0..65535 range. For
        /// example, 1000 nm with MinZ 0 and MaxZ 32767 gives about 499.99 nm; without clipping the
        /// full size is returned.
        /// </summary>
        private static double GetClippedZSizeNM(D3ViewerData data)
        {
            double zSizeNM = data.ModelData.ZSizeNM;
            if (data.ApplicationData.ClippingData.ClipZ)
            {
                D3ViewerClippingData clippingData = data.ApplicationData.ClippingData;
                zSizeNM = zSizeNM * (clippingData.MaxZ - clippingData.MinZ) / 65535;
            }
            return zSizeNM;
        }

        #region D3ViewCmdsイベントハンドラ
        /// <summary>
        /// Re-entrancy guard shared by ModeCommand_Execute, UpdateDispModeCommand and
        /// Document_D3DisplayMethodChanged, so that a mode change made on one side is not echoed
        /// back from the other.
        /// </summary>
        private bool isDispModeChanging = false;

        /// <summary>
        /// Maps the selected mode item to the document's display method; any other value leaves the
        /// method unchanged. It then re-selects the operation, because wireframe disables the
        /// lighting operation, and calls the derived-class hook. The cursor in use before the call
        /// is restored afterwards.
        /// </summary>
        private void ModeCommand_Execute(object sender, System.EventArgs e)
        {
            if (isDispModeChanging)
            {
                return;
            }
            var oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            isDispModeChanging = true;
            try
            {
                var d3Data = document.Data;
                switch (commands.ModeCommand.SelectedValue)
                {
                    case D3DispModeIndex.Texture:
                        document.D3DisplayMethod = D3MeasurementDocumentDisplayMethod.Texture;
                        break;
                    case D3DispModeIndex.Surface:
                        document.D3DisplayMethod = D3MeasurementDocumentDisplayMethod.Surface;
                        break;
                    case D3DispModeIndex.Wireframe:
                        document.D3DisplayMethod = D3MeasurementDocumentDisplayMethod.WireFrame;
                        break;
                }
                UpdateOperation();
                AfterModeCommandChanged();
            }
            finally
            {
                isDispModeChanging = false;
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Empty hook that derived classes can override; it runs after the mode is applied, while
        /// isDispModeChanging is still true.
        /// </summary>
        protected virtual void AfterModeCommandChanged()
        {
        }

        private void ExtendControlCommand_Execute(object sender, System.EventArgs e)
        {
            BeginExtendControl();
        }

        /// <summary>
        /// Opens the panel for the selected extend control and then updates command enabled states
        /// and the active operation. Initialize calls this, and so does every change of the extend
        /// selection.
        /// </summary>
        protected void BeginExtendControl()
        {
            switch (commands.ExtendControlCommands.ExtendControlCommand.SelectedValue)
            {
                case D3ExtendControlIndex.RatioZ:
                    BeginControlRatioZ();
                    break;
                case D3ExtendControlIndex.D3Color:
                    BeginControlD3Color();
                    break;
                case D3ExtendControlIndex.Angle:
                    BeginControlAngle();
                    break;
                case D3ExtendControlIndex.Lighting:
                    BeginControlLighting();
                    break;
                case D3ExtendControlIndex.XYClipping:
                    BeginControlXYClipping();
                    break;
            }
            UpdateExtendCommandEnabled();
            UpdateOperation();
        }
        /// <summary>
        /// Only forwards to UpdateCommandEnableByDislayMethod.
        /// </summary>
        private void UpdateExtendCommandEnabled()
        {
            UpdateCommandEnableByDislayMethod();
        }
        #region カラーパネル
        private void BeginControlD3Color()
        {
            windowController.ShowD3ColorUI();
        }

        /// <summary>
        /// Copies the document's background color into the command. Its handler stays attached, and
        /// the handler writes the same value back.
        /// </summary>
        private void UpdateBackColorCommand()
        {
            commands.D3ColorCommands.BackColorCommand.SelectedValue = document.Data.ApplicationData.BackgroundColor;
        }

        // 背景色
        private void BackColorCommand_Execute(object sender, System.EventArgs e)
        {
            // A background change raises ApplicationData_Change, which adjusts the scale color to
            // contrast with white or black.
            document.Data.ApplicationData.BackgroundColor = commands.D3ColorCommands.BackColorCommand.SelectedValue;
        }
        // 高さ
        private void PseudoColorCommand_Execute(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // D3ViewUtility.SetPseudoColors applies the selection to the document; palettes
                // follow through the PseudoColor change event.
                PseudoColorIndex selectedValue = commands.D3ColorCommands.PseudoColorCommand.SelectedValue;
                D3ViewUtility.SetPseudoColors(document, selectedValue);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        // 合成割合
        private void MixRatioCommand_Execute(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var d3ColorCommands = commands.D3ColorCommands;
                // The command works in percent and the data in a fraction: 40 becomes 0.4.
                document.Data.ApplicationData.TextureSurfaceBlendRatio = (double)d3ColorCommands.MixRatioCommand.Value / 100;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the pseudo-color selection from the document and copies the blend ratio into the
        /// mix command as a percent, 0.35 becoming 35. The mix value is written only when it
        /// differs, with its handler detached so the document is not written back.
        /// </summary>
        private void UpdatePseudoColorCommandValue()
        {
            var data = document.Data;
            // 高さ
            commands.D3ColorCommands.PseudoColorCommand.SelectedValue = D3ViewUtility.ConvertToPseudoColorIndex(document);
            if (commands.D3ColorCommands.MixRatioCommand.Value != data.ApplicationData.TextureSurfaceBlendRatio * 100)
            {
                commands.D3ColorCommands.MixRatioCommand.Execute -= new System.EventHandler(MixRatioCommand_Execute);
                try
                {
                    commands.D3ColorCommands.MixRatioCommand.Value = (data.ApplicationData.TextureSurfaceBlendRatio * 100);
                }
                finally
                {
                    commands.D3ColorCommands.MixRatioCommand.Execute += new System.EventHandler(MixRatioCommand_Execute);
                }
            }
        }

        /// <summary>
        /// Recomputes which color and lighting commands are enabled. The D2 display mode is also
        /// checked only when the document does not link the 2D and 3D display methods.
        /// </summary>
        private void UpdateCommandEnableByDislayMethod()
        {
            var data = document.Data;
            var appData = data.ApplicationData;

            // カラーパネル
            // 高さのコマンド
            bool pseudoColorDisabled = false;
            DisplayMethods dispMode = appData.D3DispMode;
            // Pseudo color is enabled when the 3D mode, or the unlinked 2D mode, is Surface,
            // WireFrame or TextureSurfaceBlend.
            if (dispMode == DisplayMethods.Surface || dispMode == DisplayMethods.WireFrame || dispMode == DisplayMethods.TextureSurfaceBlend)
            {
                pseudoColorDisabled = true;
            }
            if (document.IsLinkDisplayMethod == false)
            {
                dispMode = appData.D2DispMode;
                if (dispMode == DisplayMethods.Surface || dispMode == DisplayMethods.WireFrame || dispMode == DisplayMethods.TextureSurfaceBlend)
                {
                    pseudoColorDisabled = true;
                }
            }
            commands.D3ColorCommands.PseudoColorCommand.Enabled = pseudoColorDisabled;
            // 合成割合のコマンド
            bool mixRatioDisabled = false;
            dispMode = appData.D3DispMode;
            // Mix ratio is enabled only for TextureSurfaceBlend in the 3D mode or the unlinked 2D
            // mode.
            if (dispMode == DisplayMethods.TextureSurfaceBlend)
            {
                mixRatioDisabled = true;
            }
            if (document.IsLinkDisplayMethod == false)
            {
                dispMode = appData.D2DispMode;
                if (dispMode == DisplayMethods.TextureSurfaceBlend)
                {
                    mixRatioDisabled = true;
                }
            }
            commands.D3ColorCommands.MixRatioCommand.Enabled = mixRatioDisabled;

            // ライティング
            dispMode = appData.D3DispMode;
            // Lighting can be toggled in every mode except wireframe, which matches the wireframe
            // test in UpdateOperation.
            if (dispMode == DisplayMethods.WireFrame)
            {
                commands.LightingCommands.EnabledCommand.Enabled = false;
            }
            else
            {
                commands.LightingCommands.EnabledCommand.Enabled = true;
            }
        }
        #endregion

        #region ライティング
        private void BeginControlLighting()
        {
            windowController.ShowLightingUI();
        }

        /// <summary>
        /// Stores the lighting switch in the data and re-runs UpdateOperation, which selects
        /// lightingOperation when lighting is on and its panel is active.
        /// </summary>
        private void LightEnabledCommand_Execute(object sender, System.EventArgs e)
        {
            var data = document.Data;
            var lightingCommands = commands.LightingCommands;
            data.ApplicationData.LightData.Enabled = lightingCommands.EnabledCommand.Checked;
            UpdateOperation();
        }
        #endregion

        #region XY切り抜き
        private void BeginControlXYClipping()
        {
            windowController.ShowXYClippingUI();
        }

        private void XYClippingResetCommand_Execute(object sender, System.EventArgs e)
        {
            // The clipping handlers do nothing when no XY clipping palette control existed at
            // construction time.
            if (xyClippingController != null)
            {
                xyClippingController.Reset();
            }
        }

        private void XYClippingSetCommand_Execute(object sender, System.EventArgs e)
        {
            if (xyClippingController != null)
            {
                // Applies the clipping from the palette using the document's calibration, XY
                // coordinate system and the preferred number of decimal digits.
                xyClippingController.SetClipping(document.Calibration, document.XYCoordinate, appSetting.Preferences.NumberOfDecimalDigits);
            }
        }
        #endregion

        /// <summary>
        /// Syncs the axes checkbox from the data with the handler detached, so the scale-line flag
        /// is not rewritten as a side effect.
        /// </summary>
        private void UpdateVisibleAxesCommand()
        {
            commands.VisibleAxesCommand.Execute -= new EventHandler(VisibleAxesCommand_Execute);
            commands.VisibleAxesCommand.Checked = document.Data.ApplicationData.D3DispAxes;
            commands.VisibleAxesCommand.Execute += new EventHandler(VisibleAxesCommand_Execute);
        }
        /// <summary>
        /// Axes and scale lines are always switched together from the one checkbox.
        /// </summary>
        private void VisibleAxesCommand_Execute(object sender, EventArgs e)
        {
            var dispAxis = commands.VisibleAxesCommand.Checked;
            var dataManager = document.Data;
            dataManager.ApplicationData.D3DispAxes = dispAxis;
            dataManager.ApplicationData.D3DispScaleLine = dispAxis;
        }

        /// <summary>
        /// The resolution change is wrapped in BeginUpdate/EndUpdate so that the application data
        /// can batch the changes it causes.
        /// </summary>
        private void ResolutionCommand_Execute(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            var appData = document.Data.ApplicationData;
            appData.BeginUpdate();
            try
            {
                document.D3Resolution = commands.ResolutionCommand.SelectedValue;
            }
            finally
            {
                appData.EndUpdate();
            }
            Cursor.Current = Cursors.Default;
        }
        #endregion

        /// <summary>
        /// Updates commands and palettes after application data changes from any source, including
        /// changes made by this controller.
        /// </summary>
        private void ApplicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e)
        {
            switch (e.ChangedData)
            {
                // ApplyRatioZにより書き換えられる値が変更された
                case D3ViewerApplicationChangedData.D3RatioZ:
                    // Skipped while this controller is setting the ratio itself (ShowData,
                    // RatioZCommand_Execute, ResetCommand_Execute); those paths sync the commands
                    // on their own. Ratio changes made elsewhere are copied into the slider.
                    if (zRatioSetting)
                    {
                        break;
                    }
                    ApplyRatioZ();
                    break;
                // カラーパネル
                case D3ViewerApplicationChangedData.D3DispMode:
                    UpdateCommandEnableByDislayMethod();
                    break;
                case D3ViewerApplicationChangedData.D2DispMode:
                    // A D2 mode change matters only when the display methods are not linked,
                    // because only then does UpdateCommandEnableByDislayMethod read D2DispMode.
                    if (!document.IsLinkDisplayMethod)
                    {
                        UpdateCommandEnableByDislayMethod();
                    }
                    break;
                // White background forces black scale lines and black forces white; any other
                // color leaves the scale color as it is. The background is compared by ARGB value,
                // and the scale color is written only if it is not already the target color.
                case D3ViewerApplicationChangedData.BackgroundColor:
                    // 背景色によって、目盛線の色を調整
                    if (document.Data.ApplicationData.BackgroundColor.ToArgb() == Color.White.ToArgb())
                    {
                        if (!document.Data.ApplicationData.ScaleColor.Equals(Color.Black))
                        {
                            document.Data.ApplicationData.ScaleColor = Color.Black;
                        }
                    }
                    else if (document.Data.ApplicationData.BackgroundColor.ToArgb() == Color.Black.ToArgb())
                    {
                        if (!document.Data.ApplicationData.ScaleColor.Equals(Color.White))
                        {
                            document.Data.ApplicationData.ScaleColor = Color.White;
                        }
                    }
                    break;
                case D3ViewerApplicationChangedData.PseudoColor:
                    // The height palette shows the new pseudo color and palette.
                    windowController.Palettes.SetHeightPseudoColor(document.Data.ApplicationData.PseudoColor, document.Data.ApplicationData.PseudoPalette);
                    break;
                // ライティングカラー
                case D3ViewerApplicationChangedData.LightData:
                    // Lighting data changes only need a redraw.
                    documentForm.Render();
                    break;
            } // switch (e.ChangedData)
        }

        /// <summary>
        /// Only a Z-calibration change affects the Z-range controls. It runs the same
        /// widen-then-reapply sequence as InitializeCommands, because the old limits came from the
        /// old calibration.
        /// </summary>
        private void document_CalibrationChanged(object sender, CalibrationChangedEventArgs e)
        {
            if (e.OldZCalibration.Equals(e.NewZCalibration))
            {
                return;
            }

            commands.RatioZCommands.ZAxisRangeTopCommand.Minimum = decimal.MinValue;
            commands.RatioZCommands.ZAxisRangeTopCommand.Maximum = decimal.MaxValue;
            commands.RatioZCommands.ZAxisRangeBottomCommand.Minimum = decimal.MinValue;
            commands.RatioZCommands.ZAxisRangeBottomCommand.Maximum = decimal.MaxValue;
            
            ApplyRangeZToView();
            AdjustZRangeControl();
        }

        /// <summary>
        /// A range changed by the document is copied into the top and bottom controls. The
        /// controller's own range changes detach this handler first.
        /// </summary>
        private void document_ZAxisRangeChanged(object sender, System.EventArgs e)
        {
            ApplyRangeZToView();
        }

        /// <summary>
        /// The decimal places and the minimum step of the Z-range controls depend on this
        /// preference.
        /// </summary>
        private void preferences_NumberOfDecimalDigitsChanged(object sender, System.EventArgs e)
        {
            AdjustZRangeControl();
        }

        /// <summary>
        /// 描画
        /// </summary>
        private void UpdateOperation()
        {
            // Nothing happens before Initialize or while operations are suspended. Otherwise
            // lightingOperation is chosen only when the lighting panel is selected, the mode is
            // not wireframe and lighting is enabled; the default operation is chosen in every
            // other case, and the form is rendered.
            if (initialized == false)
            {
                return;
            }
            if (suspendOperation) { return; }
            if ((commands.ExtendControlCommands.ExtendControlCommand.SelectedValue == D3ExtendControlIndex.Lighting) &&
                (document.Data.ApplicationData.D3DispMode != DisplayMethods.WireFrame) &&
                (document.Data.ApplicationData.LightData.Enabled))
            {
                documentForm.D3ViewerControl.SetOperation(lightingOperation);
            }
            else
            {
                documentForm.D3ViewerControl.SetOperation(operation);
            }
            documentForm.Render();
        }

        /// <summary>
        /// Copies the document's display method into the mode command. isDispModeChanging is set
        /// during the write so that ModeCommand_Execute returns at once if the write raises it.
        /// </summary>
        private void UpdateDispModeCommand()
        {
            isDispModeChanging = true;
            try
            {
                switch (document.D3DisplayMethod)
                {
                    case D3MeasurementDocumentDisplayMethod.Texture:
                        commands.ModeCommand.SelectedValue = D3DispModeIndex.Texture;
                        break;
                    case D3MeasurementDocumentDisplayMethod.Surface:
                        commands.ModeCommand.SelectedValue = D3DispModeIndex.Surface;
                        break;
                    case D3MeasurementDocumentDisplayMethod.WireFrame:
                        commands.ModeCommand.SelectedValue = D3DispModeIndex.Wireframe;
                        break;
                }
            }
            finally
            {
                isDispModeChanging = false;
            }
        }

        /// <summary>
        /// Returns when the change came from ModeCommand_Execute; otherwise the mode command
        /// follows a change made elsewhere, such as from the 2D side of a double view.
        /// </summary>
        private void Document_D3DisplayMethodChanged(object sender, System.EventArgs e)
        {
            if (isDispModeChanging)
            {
                return;
            }
            UpdateDispModeCommand();
        }

        /// <summary>
        /// Z軸比を算出
        /// Z軸Height設定不可なら固定の値
        /// </summary>
        public static double CalcRatioZ(D3ViewerData data, double ratioZFactor)
        {
            // The ratio is the larger of the X/Y sizes divided by the clipped Z size, times the
            // factor, rounded with MathUtility.HalfAdjust to RatioZDecimalPlaces. Example: X
            // 100000 nm, Y 80000 nm, Z 2000 nm and factor 0.1 give 50 × 0.1 = 5. A zero Z size
            // returns 1.
            double xy = Math.Max(data.ModelData.XSizeNM, data.ModelData.YSizeNM);
            double z = GetClippedZSizeNM(data);
            if (z == 0)
            {
                return 1;
            }
            var angleZoomRatioDecimalPlaces = AppProperties.M3DConfig.D3ViewConfig.RatioZDecimalPlaces;
            var result = (xy / z) * ratioZFactor;
            var tmp = MathUtility.HalfAdjust(result, angleZoomRatioDecimalPlaces);
            return tmp;
        }

        /// <summary>
        /// Inverse of CalcRatioZ without rounding: ratio 5 with xy/z 50 gives a factor of 0.1. If
        /// either size is zero, the default factor of a new D3ViewConfig is returned.
        /// </summary>
        public static double CalcRatioZFactor(D3ViewerData data, double zRatio)
        {
            double xy = Math.Max(data.ModelData.XSizeNM, data.ModelData.YSizeNM);
            double z = GetClippedZSizeNM(data);
            if (z == 0 || xy == 0)
            {
                return new D3ViewConfig().RatioZFactor;
            }
            return zRatio / (xy / z);
        }

        #region 共通処理(RatioZ)
        private void BeginControlRatioZ()
        {
            windowController.ShowRatioZUI();
        }

        /// <summary>
        /// Writes the ratio to the data and, once initialized, re-applies the zoom command's value
        /// so the view is framed again for the new height scale. Rendering is suspended only if it
        /// is not already suspended.
        /// </summary>
        private void SetZRatio(double ratioZ)
        {
            D3ViewerControl dataCtrl = documentForm.D3ViewerControl;
            D3ViewerData dataManager = dataCtrl.D3ViewerData;
            var suspendFlag = dataCtrl.IsRenderSuspending;
            if (suspendFlag == false)
            {
                dataCtrl.SuspendRender();
            }
            try
            {
                document.Data.ApplicationData.D3RatioZ = ratioZ;
                if (initialized)
                {
                    double zoom = (double)commands.AngleCommands.ZoomCommand.Value;
                    Zoom(dataCtrl, zoom);
                }
            }
            finally
            {
                if (suspendFlag == false)
                {
                    dataCtrl.ResumeRender();
                }
            }
        }

        /// <summary>
        /// Copies D3RatioZ into the slider and derives the manual option. A ratio above the
        /// trackbar maximum forces the manual option on, and the result is stored back in the
        /// document. Any exception is logged and not passed to callers.
        /// </summary>
        private void ApplyRatioZ()
        {
            try
            {
                D3ViewerData data = document.Data;
                RatioZCommandSet ratioZCommands = commands.RatioZCommands;
                ratioZCommands.RatioZCommand.Value = data.ApplicationData.D3RatioZ;
                bool ratioOption = document.ZRatioOption;
                if (data.ApplicationData.D3RatioZ > ratioZCommands.RatioZCommand.TrackbarMaximum)
                {
                    ratioOption = true;
                }
                ratioZCommands.ManualRatioZCommand.Checked = ratioOption;
                ratioZCommands.RatioZCommand.SetOptionalEnabled(ratioOption, false);
                document.ZRatioOption = ratioOption;
            }
            catch (Exception err)
            {
                TraceLog.WriteExceptionInfo(err);
            }
        }

        /// <summary>
        /// Clips the document's Z range to the given bounds and then re-applies the zoom read
        /// before clipping. ZAxisRangeChanged is detached so that the view does not re-push the
        /// values it just sent.
        /// </summary>
        private void ApplyRangeZToModel(decimal zRangeBottom, decimal zRangeTop)
        {
            decimal zoom = commands.AngleCommands.ZoomCommand.Value;

            document.ZAxisRangeChanged -= new EventHandler(document_ZAxisRangeChanged);
            try
            {
                document.ClipZAxisRange(zRangeBottom, zRangeTop);
            }
            finally
            {
                document.ZAxisRangeChanged += new EventHandler(document_ZAxisRangeChanged);
            }
            Zoom(documentForm.D3ViewerControl, (double)zoom);
        }

        /// <summary>
        /// Sets the height unit and copies the document's top and bottom into the controls, clamped
        /// to each control's current Minimum and Maximum. Both range handlers are detached so that
        /// writing the values does not clip the model again.
        /// </summary>
        private void ApplyRangeZToView()
        {
            windowController.Palettes.SetHeightUnit(document.GCalibration.UnitString);

            commands.RatioZCommands.ZAxisRangeBottomCommand.Execute -= new EventHandler(ZRangeBottomCommand_Execute);
            commands.RatioZCommands.ZAxisRangeTopCommand.Execute -= new EventHandler(ZRangeTopCommand_Execute);

            // Example: a document top of 120 with the top control's maximum at 100 shows 100; the
            // document value itself is left unchanged.
            commands.RatioZCommands.ZAxisRangeTopCommand.Value = Math.Max(Math.Min(document.ZAxisRangeTop, commands.RatioZCommands.ZAxisRangeTopCommand.Maximum), commands.RatioZCommands.ZAxisRangeTopCommand.Minimum);
            commands.RatioZCommands.ZAxisRangeBottomCommand.Value = Math.Max(Math.Min(document.ZAxisRangeBottom, commands.RatioZCommands.ZAxisRangeBottomCommand.Maximum), commands.RatioZCommands.ZAxisRangeBottomCommand.Minimum);
            commands.RatioZCommands.ZAxisRangeBottomCommand.Execute += new EventHandler(ZRangeBottomCommand_Execute);
            commands.RatioZCommands.ZAxisRangeTopCommand.Execute += new EventHandler(ZRangeTopCommand_Execute);
        }

        /// <summary>
        /// Derives decimal places, limits and step sizes of the two Z-range controls from the
        /// calibration and the preferences. Both range handlers are detached during the update.
        /// </summary>
        private void AdjustZRangeControl()
        {
            windowController.Palettes.SetHeightPseudoColor(document.Data.ApplicationData.PseudoColor, document.Data.ApplicationData.PseudoPalette);

            commands.RatioZCommands.ZAxisRangeBottomCommand.Execute -= new EventHandler(ZRangeBottomCommand_Execute);
            commands.RatioZCommands.ZAxisRangeTopCommand.Execute -= new EventHandler(ZRangeTopCommand_Execute);

            commands.RatioZCommands.ZAxisRangeTopCommand.DecimalPlaces = appSetting.Preferences.NumberOfDecimalDigits;
            commands.RatioZCommands.ZAxisRangeBottomCommand.DecimalPlaces = appSetting.Preferences.NumberOfDecimalDigits;

            // The calibrated values at the two extreme raw inputs; the swap leaves the smaller one
            // in modelMaximum and the larger one in modelMinimum.
            double modelMaximum = document.GCalibration.GetCalibValue(Int32.MinValue);
            double modelMinimum = document.GCalibration.GetCalibValue(Int32.MaxValue);
            if (modelMaximum > modelMinimum)
            {
                double tmp = modelMinimum;
                modelMinimum = modelMaximum;
                modelMaximum = tmp;
            }
            decimal minimum = Math.Max((decimal)modelMaximum, decimal.MinValue);
            decimal maximum = Math.Min((decimal)modelMinimum, decimal.MaxValue);

            // 表示単位に丸めた時にもっとも1に近い10^Nの値
            decimal tmpIncrement = (decimal)(1 / Math.Pow(10, appSetting.Preferences.NumberOfDecimalDigits));

            // The bottom control may go down to the calibrated low end and the top control up to
            // the high end.
            commands.RatioZCommands.ZAxisRangeBottomCommand.Minimum = minimum;
            commands.RatioZCommands.ZAxisRangeTopCommand.Maximum = maximum;

            // Each control is limited by the other's current value, bottom maximum at most the top
            // value and top minimum at least the bottom value, so the two can never cross.
            decimal zaxisRangeTop = commands.RatioZCommands.ZAxisRangeTopCommand.Value;
            commands.RatioZCommands.ZAxisRangeBottomCommand.Maximum = Math.Min(zaxisRangeTop, commands.RatioZCommands.ZAxisRangeBottomCommand.Maximum);

            decimal zaxisRangeBottom = commands.RatioZCommands.ZAxisRangeBottomCommand.Value;
            commands.RatioZCommands.ZAxisRangeTopCommand.Minimum = Math.Max(zaxisRangeBottom, commands.RatioZCommands.ZAxisRangeTopCommand.Minimum);

            // 調整コントロールののステップ幅
            decimal ajustIncrement = (decimal)(document.GCalibration.Slope * 100);
            ajustIncrement = Math.Max(ajustIncrement, tmpIncrement);
            // 調整コントロールの加速時の最大ステップ幅
            decimal ajustAccelerationMaximum = (decimal)(document.GCalibration.Slope * 1000);
            // The step is the calibration slope × 100 but never less than one unit at the display
            // precision, and the accelerated step is capped at slope × 1000. Example: slope 0.05
            // with 2 digits gives a step of 5 (not 0.01) and a cap of 50.
            commands.RatioZCommands.ZAxisRangeTopCommand.Increment = ajustIncrement;
            commands.RatioZCommands.ZAxisRangeBottomCommand.Increment = ajustIncrement;
            commands.RatioZCommands.ZAxisRangeTopCommand.SetAcceleration(1, ajustAccelerationMaximum);
            commands.RatioZCommands.ZAxisRangeBottomCommand.SetAcceleration(1, ajustAccelerationMaximum);

            commands.RatioZCommands.ZAxisRangeBottomCommand.Execute += new EventHandler(ZRangeBottomCommand_Execute);
            commands.RatioZCommands.ZAxisRangeTopCommand.Execute += new EventHandler(ZRangeTopCommand_Execute);
        }

        /// <summary>
        /// Lets the document pick the Z range with its parameterless ClipZAxisRange, then widens
        /// the control limits and re-applies value and limits as InitializeCommands does.
        /// ZAxisRangeChanged is detached for the whole sequence so ApplyRangeZToView does not also
        /// run from the event.
        /// </summary>
        private void AdjustZAxisRange()
        {
            document.ZAxisRangeChanged -= new EventHandler(document_ZAxisRangeChanged);
            try
            {
                document.ClipZAxisRange();
                commands.RatioZCommands.ZAxisRangeTopCommand.Minimum = decimal.MinValue;
                commands.RatioZCommands.ZAxisRangeTopCommand.Maximum = decimal.MaxValue;
                commands.RatioZCommands.ZAxisRangeBottomCommand.Minimum = decimal.MinValue;
                commands.RatioZCommands.ZAxisRangeBottomCommand.Maximum = decimal.MaxValue;
                ApplyRangeZToView();
                AdjustZRangeControl();
            }
            finally
            {
                document.ZAxisRangeChanged += new EventHandler(document_ZAxisRangeChanged);
            }
        }

        /// <summary>
        /// Applies the slider's ratio only when it differs from the data. zRatioSetting stops
        /// ApplicationData_Change from writing the same value back into the slider while it is in
        /// use.
        /// </summary>
        private void RatioZCommand_Execute(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            zRatioSetting = true;
            try
            {
                RatioZCommandSet ratioZCommands = commands.RatioZCommands;
                if (document.Data.ApplicationData.D3RatioZ != ratioZCommands.RatioZCommand.Value)
                {
                    SetZRatio(ratioZCommands.RatioZCommand.Value);
                }
            }
            finally
            {
                zRatioSetting = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The checkbox turns on the slider's optional entry. The document option is written only
        /// outside InitializeCommands, so setup syncing does not overwrite it.
        /// </summary>
        private void ManualRatioZCommand_Execute(object sender, System.EventArgs e)
        {
            RatioZCommandSet ratioZCommands = commands.RatioZCommands;
            ratioZCommands.RatioZCommand.OptionalEnabled = ratioZCommands.ManualRatioZCommand.Checked;
            if (commandsInitializing == false)
            {
                document.ZRatioOption = ratioZCommands.ManualRatioZCommand.Checked;
            }
        }

        /// <summary>
        /// Resets the ratio to 1 when it differs. ApplyRatioZ is called explicitly, because
        /// zRatioSetting suppresses the change handler that would otherwise sync the slider.
        /// </summary>
        private void ResetCommand_Execute(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            zRatioSetting = true;
            try
            {
                if (document.Data.ApplicationData.D3RatioZ != 1)
                {
                    SetZRatio(1);
                    ApplyRatioZ();
                }
            }
            finally
            {
                zRatioSetting = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Raises the top control's minimum to the new bottom, though never above the top maximum;
        /// for example, bottom 12.5 with top maximum 100 gives a top minimum of 12.5. Both current
        /// values are then sent to the model.
        /// </summary>
        private void ZRangeBottomCommand_Execute(object sender, System.EventArgs e)
        {
            decimal zRangeBottom = commands.RatioZCommands.ZAxisRangeBottomCommand.Value;
            commands.RatioZCommands.ZAxisRangeTopCommand.Minimum = Math.Min(zRangeBottom, commands.RatioZCommands.ZAxisRangeTopCommand.Maximum);

            Cursor.Current = Cursors.WaitCursor;
            documentForm.D3ViewerControl.SuspendRender();
            try
            {
                ApplyRangeZToModel(commands.RatioZCommands.ZAxisRangeBottomCommand.Value, commands.RatioZCommands.ZAxisRangeTopCommand.Value);
            }
            finally
            {
                documentForm.D3ViewerControl.ResumeRender();
                Cursor.Current = Cursors.Default;
            }
        }

        private void ZRangeTopCommand_Execute(object sender, System.EventArgs e)
        {
            // t < b にならないように修正
            decimal zRangeTop = commands.RatioZCommands.ZAxisRangeTopCommand.Value;
            // Lowers the bottom control's maximum to the new top, though never below the bottom
            // minimum, so both bounds always stay ordered.
            commands.RatioZCommands.ZAxisRangeBottomCommand.Maximum = Math.Max(zRangeTop, commands.RatioZCommands.ZAxisRangeBottomCommand.Minimum);

            Cursor.Current = Cursors.WaitCursor;
            documentForm.D3ViewerControl.SuspendRender();
            try
            {
                ApplyRangeZToModel(commands.RatioZCommands.ZAxisRangeBottomCommand.Value, commands.RatioZCommands.ZAxisRangeTopCommand.Value);
            }
            finally
            {
                documentForm.D3ViewerControl.ResumeRender();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Recomputes the Z range and ratio from the data while keeping the current angles and
        /// zoom. Rendering is suspended for the whole sequence and one render follows in the
        /// finally block.
        /// </summary>
        private void ZAxisRatioAutoAdjustmentCommand_Execute(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            documentForm.D3ViewerControl.SuspendRender();
            try
            {
                // The angle and zoom values are read before AdjustZAxisRange and ShowData change
                // the controls, and are then applied unchanged.
                var _angleX = (double)commands.AngleCommands.AngleXCommand.Value;
                var _angleY = (double)commands.AngleCommands.AngleYCommand.Value;
                var _angleZ = (double)commands.AngleCommands.AngleZCommand.Value;
                var _zoom = (double)commands.AngleCommands.ZoomCommand.Value;

                AdjustZAxisRange();
                var _d3ViewConfig = AppProperties.M3DConfig.D3ViewConfig;
                double _zRatio = CalcRatioZ(document.Data, _d3ViewConfig.RatioZFactor);

                this.ShowData(_angleX, _angleY, _angleZ, _zoom, _zRatio);
                // A derived class can keep the current pan by overriding
                // ResetTranslateXYWhenZAxisRatioAuto.
                if (ResetTranslateXYWhenZAxisRatioAuto)
                {
                    documentForm.D3ViewerControl.ModelView.ResetTranslateMatrixXY();
                }
            }
            finally
            {
                documentForm.D3ViewerControl.ResumeRender();
                documentForm.Render();
                Cursor.Current = Cursors.Default;
            }
        }

        private void ZAxisFixedCommand_Execute(object sender, System.EventArgs e)
        {
            // Stored in the application settings; ShowInit reads it to choose between the passed
            // ratio and the default one.
            this.appSetting.D3ViewZAxis.ZAxisFixed = commands.RatioZCommands.FixedCommand.Checked;
        }

        #endregion

        #region 3次元表示の角度/ズーム設定
        private void BeginControlAngle()
        {
            windowController.ShowAngleUI();
        }

        /// <summary>
        /// Keeps the angle commands in step with the model view. memoryZoom is refreshed only after
        /// ShowInit has finished, so a resize re-applies the latest zoom.
        /// </summary>
        private void ModelView_Change(object sender, System.EventArgs e)
        {
            UpdateAngleCommands();

            if (initShown)
            {
                var config = AppProperties.M3DConfig.D3ViewConfig;
                memoryZoom = D3ViewUtility.GetZoom(documentForm, config);
            }
        }

        /// <summary>
        /// Copies the model view's angles (radians converted to degrees) and zoom into the commands
        /// with every angle handler detached, so the writes do not rotate the view again. The zoom
        /// is clamped into the command's limits, and all angle controls are disabled while the view
        /// is fixed.
        /// </summary>
        private void UpdateAngleCommands()
        {
            var angleCommands = commands.AngleCommands;
            D3ViewerControl ctrl = documentForm.D3ViewerControl;
            D3ViewerData dataManager = ctrl.D3ViewerData;
            ModelView modelView = ctrl.ModelView;


            angleCommands.FixedCommand.Execute -= new EventHandler(FixedCommand_Execute);
            angleCommands.RotationAxisFixedCommand.Execute -= new EventHandler(RotationAxisFixedCommand_Execute);
            angleCommands.AngleXCommand.Execute -= new EventHandler(AngleCommand_Execute);
            angleCommands.AngleYCommand.Execute -= new EventHandler(AngleCommand_Execute);
            angleCommands.AngleZCommand.Execute -= new EventHandler(AngleCommand_Execute);
            angleCommands.ZoomCommand.Execute -= new EventHandler(ZoomCommand_Execute);
            angleCommands.AngleZoomSelectCommand.Execute -= new EventHandler(AngleZoomSelectCommand_Execute);
            try
            {
                angleCommands.AngleXCommand.Value = (decimal)(MathUtility.RadianToDegree(modelView.AngleX));
                angleCommands.AngleYCommand.Value = (decimal)(MathUtility.RadianToDegree(modelView.AngleY));
                angleCommands.AngleZCommand.Value = (decimal)(MathUtility.RadianToDegree(modelView.AngleZ));
                decimal zoom = (decimal)D3ViewUtility.GetZoom(documentForm, AppProperties.M3DConfig.D3ViewConfig);
                zoom = Math.Max(zoom, angleCommands.ZoomCommand.Minimum);
                zoom = Math.Min(zoom, angleCommands.ZoomCommand.Maximum);
                angleCommands.ZoomCommand.Value = zoom;
                bool f = ctrl.FixedModelView;
                angleCommands.FixedCommand.Checked = f;
                angleCommands.AngleXCommand.Enabled = !f;
                angleCommands.AngleYCommand.Enabled = !f;
                angleCommands.AngleZCommand.Enabled = !f;
                angleCommands.ZoomCommand.Enabled = !f;
                angleCommands.AngleZoomSelectCommand.Enabled = !f;
                angleCommands.RegistrationCommand.Enabled = !f;
                angleCommands.RotationAxisFixedCommand.Enabled = !f;
                angleCommands.RotationAxisFixedCommand.Checked = ctrl.FixedRotateAxis;

                // If the current values no longer exactly match the selected registered entry, the
                // selection becomes -1 and the document's AngleZoomId is cleared, so any rotation
                // or zoom drops the preset.
                UpdateAngleZoomSelectedCommandIndex();

                if (angleCommands.AngleZoomSelectCommand.Index < 0)
                {
                    document.AngleZoomId = -1;
                }
            }
            finally
            {
                angleCommands.FixedCommand.Execute += new EventHandler(FixedCommand_Execute);
                angleCommands.RotationAxisFixedCommand.Execute += new EventHandler(RotationAxisFixedCommand_Execute);
                angleCommands.AngleXCommand.Execute += new EventHandler(AngleCommand_Execute);
                angleCommands.AngleYCommand.Execute += new EventHandler(AngleCommand_Execute);
                angleCommands.AngleZCommand.Execute += new EventHandler(AngleCommand_Execute);
                angleCommands.ZoomCommand.Execute += new EventHandler(ZoomCommand_Execute);
                angleCommands.AngleZoomSelectCommand.Execute += new EventHandler(AngleZoomSelectCommand_Execute);

            }
        }

        /// <summary>
        /// All three angle values are applied together as one absolute rotation, whichever of the
        /// three commands fired.
        /// </summary>
        private void AngleCommand_Execute(object sender, System.EventArgs e)
        {
            var angleCommands = commands.AngleCommands;
            double angleX = MathUtility.DegreeToRadian((double)(angleCommands.AngleXCommand.Value));
            double angleY = MathUtility.DegreeToRadian((double)(angleCommands.AngleYCommand.Value));
            double angleZ = MathUtility.DegreeToRadian((double)(angleCommands.AngleZCommand.Value));
            documentForm.D3ViewerControl.ModelView.RotateAbsolute(angleX, angleY, angleZ);
        }

        private void ZoomCommand_Execute(object sender, System.EventArgs e)
        {
            var angleCommands = commands.AngleCommands;
            // Uses the current control size, so the result depends on the viewer's present client
            // size.
            this.Zoom((double)angleCommands.ZoomCommand.Value);
        }

        private void Zoom(double _zoom)
        {
            Zoom(documentForm.D3ViewerControl, _zoom);
        }

        /// <summary>
        /// Converts a zoom value into an eye distance. When the image is wider relative to the
        /// control than it is tall, the zoom is scaled by ratioY/ratioX. Example: a 1024×768 image
        /// in an 800×800 control gives ratioX 1.28 and ratioY 0.96, so zoom 1 becomes 0.75 before
        /// ZoomRatio is applied.
        /// </summary>
        public static void Zoom(D3ViewerControl _d3Control, double _zoom)
        {
            var _d3ViewConfig = AppProperties.M3DConfig.D3ViewConfig;


            System.Drawing.Size imgSize = _d3Control.D3ViewerData.ModelData.ImageSize;
            System.Drawing.Size ctrlSize = _d3Control.ClientSize;

            double ratioX = (double)imgSize.Width / ctrlSize.Width;
            double ratioY = (double)imgSize.Height / ctrlSize.Height;
            if (ratioX > ratioY)
            {
                _zoom *= ratioY / ratioX;
            }
            _d3Control.AdjustEyeDistance(_zoom * _d3ViewConfig.ZoomRatio, _d3ViewConfig.Height);
        }

        private void d3Control_Resize(object sender, System.EventArgs e)
        {
            // memoryZoom stays NaN until ShowInit sets it on a double view, so earlier resizes
            // change nothing.
            if (double.IsNaN(memoryZoom) == false)
            {
                Zoom(memoryZoom);
            }
        }

        /// <summary>
        /// ズーム操作を行った際の、内部パラメータ
        /// </summary>
        private double memoryZoom = double.NaN;

        /// <summary>
        /// Locks or unlocks the model view and then refreshes the angle commands, which enables or
        /// disables them to match.
        /// </summary>
        private void FixedCommand_Execute(object sender, System.EventArgs e)
        {
            var fixedCommand = commands.AngleCommands.FixedCommand;
            documentForm.D3ViewerControl.FixedModelView = fixedCommand.Checked;
            UpdateAngleCommands();
        }

        private void RotationAxisFixedCommand_Execute(object sender, System.EventArgs e)
        {
            var rotationAxisFixedCommand = commands.AngleCommands.RotationAxisFixedCommand;
            // Only passes the checkbox state to the viewer control.
            documentForm.D3ViewerControl.FixedRotateAxis = rotationAxisFixedCommand.Checked;
        }

        private void AngleZoomRegistrationCommand_Execute(object sender, EventArgs e)
        {
            BeginRegisteringAngleZoom();
        }

        /// <summary>
        /// Opens the registration dialog with the saved angle/zoom list and the current values,
        /// formatted with each command's decimal places, for example "F2". When Do returns true,
        /// the list is saved, the registered entry is selected and the select list is rebuilt with
        /// its handler detached, so rebuilding does not apply a preset.
        /// </summary>
        protected virtual void BeginRegisteringAngleZoom()
        {
            AngleZoomValue[] forms = appSetting.D3ViewAngle.AngleZoomValues;

            using (AngleZoomRegistrationController c = new AngleZoomRegistrationController())
            {
                c.AngleZoomValues = forms;
                var angleCommands = commands.AngleCommands;
                c.AngleXFormat = "F" + angleCommands.AngleXCommand.DecimalPlaces.ToString();
                c.AngleYFormat = "F" + angleCommands.AngleYCommand.DecimalPlaces.ToString();
                c.AngleZFormat = "F" + angleCommands.AngleZCommand.DecimalPlaces.ToString();
                c.ZoomFormat = "F" + angleCommands.ZoomCommand.DecimalPlaces.ToString();
                if (c.Do(
                    (double)angleCommands.AngleXCommand.Value,
                    (double)angleCommands.AngleYCommand.Value,
                    (double)angleCommands.AngleZCommand.Value,
                    (double)angleCommands.ZoomCommand.Value))
                {
                    appSetting.D3ViewAngle.AngleZoomValues = c.AngleZoomValues;
                    AngleZoomValue registeredValue = c.RegisteredValue;
                    if (registeredValue != null)
                    {
                        document.AngleZoomId = registeredValue.ID;
                    }
                    angleCommands.AngleZoomSelectCommand.Execute -= new EventHandler(AngleZoomSelectCommand_Execute);
                    try
                    {
                        UpdateAngleZoomSelectedCommandItems();
                        UpdateAngleZoomSelectedCommandIndex();

                        // The new ID is kept only if the rebuilt list shows it selected, which
                        // needs exact equality with the current values; otherwise it is cleared.
                        if (angleCommands.AngleZoomSelectCommand.Index < 0)
                        {
                            if (document.AngleZoomId >= 0)
                            {
                                document.AngleZoomId = -1;
                            }
                        }
                    }
                    finally
                    {
                        angleCommands.AngleZoomSelectCommand.Execute += new EventHandler(AngleZoomSelectCommand_Execute);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the select list from the saved values sorted by ID, but only when the count or
        /// any item differs from the items already shown. Entries with an empty name are not added.
        /// </summary>
        protected void UpdateAngleZoomSelectedCommandItems()
        {
            var forms = commands.AngleCommands.AngleZoomSelectCommand;
            var _formList = new List<AngleZoomValue>();
            _formList.AddRange(appSetting.D3ViewAngle.AngleZoomValues);
            _formList.Sort(new AngleZoomValueComparer());

            bool _updateFlag = false;
            if (_formList.Count == forms.ItemCount)
            {
                for (int i = 0; i < _formList.Count; i++)
                {
                    if (((AngleZoomSelectionItem)forms.GetItem(i)).Value != _formList[i])
                    {
                        _updateFlag = true;
                        break;
                    }
                }
            }
            else
            {
                _updateFlag = true;
            }

            if (_updateFlag)
            {
                forms.ClearItem();
                foreach (var _form in _formList)
                {
                    if (string.IsNullOrEmpty(_form.Name) == false)
                    {
                        var _item = new AngleZoomSelectionItem(_form);
                        forms.AddItem(_item);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the item whose ID equals document.AngleZoomId, but only when its angle X/Y/Z and
        /// zoom exactly equal the current command values. An ID match with any other value gives
        /// -1, and so does a negative ID.
        /// </summary>
        protected void UpdateAngleZoomSelectedCommandIndex()
        {
            var forms = commands.AngleCommands.AngleZoomSelectCommand;
            if (document.AngleZoomId < 0)
            {
                forms.Index = -1;
                return;
            }
            else
            {
                int _selectedIndex = -1;
                for (int i = 0; i < forms.ItemCount; i++)
                {
                    var _item = (AngleZoomSelectionItem)forms.GetItem(i);
                    if (string.IsNullOrEmpty(_item.Value.Name) == false)
                    {
                        if (_item.Value.ID == document.AngleZoomId)
                        {
                            if (_item.Value.AngleX != (double)commands.AngleCommands.AngleXCommand.Value ||
                                _item.Value.AngleY != (double)commands.AngleCommands.AngleYCommand.Value ||
                                _item.Value.AngleZ != (double)commands.AngleCommands.AngleZCommand.Value ||
                                _item.Value.Zoom != (double)commands.AngleCommands.ZoomCommand.Value)
                            {
                                break;
                            }
                            else
                            {
                                _selectedIndex = i;
                                break;
                            }
                        }
                    }
                }
                forms.Index = _selectedIndex;
            }
        }

        /// <summary>
        /// Orders angle/zoom entries by ID, ascending.
        /// </summary>
        private class AngleZoomValueComparer : IComparer<AngleZoomValue>
        {
            #region IComparer<AngleZoomValue>メンバ

            public int Compare(AngleZoomValue x, AngleZoomValue y)
            {
                return x.ID.CompareTo(y.ID);
            }

            #endregion
        }

        /// <summary>
        /// A negative index clears the document's preset ID. Otherwise the entry's rotation and
        /// zoom are applied and the XY translation is optionally reset.
        /// </summary>
        private void AngleZoomSelectCommand_Execute(object sender, EventArgs e)
        {
            var forms = commands.AngleCommands.AngleZoomSelectCommand;
            int index = forms.Index;
            if (index < 0)
            {
                this.document.AngleZoomId = -1;
                return;
            }
            else
            {
                var _d3Control = documentForm.D3ViewerControl;
                var suspendFlag = _d3Control.IsRenderSuspending;
                if (suspendFlag == false)
                {
                    _d3Control.SuspendRender();
                }
                // ModelView_Change is detached while the preset is applied step by step, then
                // called once with the final state, so a half-applied view does not clear the
                // selection in the middle.
                _d3Control.ModelView.Change -= new EventHandler(ModelView_Change);
                try
                {
                    AngleZoomSelectionItem form = (AngleZoomSelectionItem)forms.GetItem(index);
                    document.AngleZoomId = form.Value.ID;

                    double angleX = MathUtility.DegreeToRadian(form.Value.AngleX);
                    double angleY = MathUtility.DegreeToRadian(form.Value.AngleY);
                    double angleZ = MathUtility.DegreeToRadian(form.Value.AngleZ);
                    _d3Control.ModelView.RotateAbsolute(angleX, angleY, angleZ);

                    Zoom(form.Value.Zoom);
                    if (this.ResetTranslateXYWhenAngleZoomSelecting)
                    {
                        this.documentForm.D3ViewerControl.ModelView.ResetTranslateMatrixXY();
                    }
                    ModelView_Change(null, EventArgs.Empty);
                }
                finally
                {
                    _d3Control.ModelView.Change += new EventHandler(ModelView_Change);
                    // Rendering resumes and the form renders only if this call suspended
                    // rendering; an outer suspension stays in effect.
                    if (suspendFlag == false)
                    {
                        _d3Control.ResumeRender();
                        this.documentForm.Render();
                    }
                }
            }
        }
        #endregion
    }
}
