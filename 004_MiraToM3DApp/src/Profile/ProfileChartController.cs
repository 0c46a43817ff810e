/*
 * Drives the profile chart. It keeps the profile series on the chart and passes the current
 * ProfileResult to the cursor controller, the chart operator, the line cursor controller, both
 * figure controllers and every mode sub-controller. It also turns command executions, setting
 * changes and chart events into chart updates. The constructor builds one shared
 * ProfileChartOperator and the per-mode sub-controllers; Initialize must run before use to add the
 * main series and attach handlers, and Uninitialize detaches them before Dispose releases the
 * series. SetValue is the data entry point: it clears the chart, picks a current result, fills one
 * series per result and adds comparison, roughness and waviness series. In Basic and Comparison
 * modes activeSubController is null and drawing is done here, while the other modes delegate to
 * the sub-controller stored for them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Angle;
using MiraTo.M3DApp.Profile.BasicProfile;
using MiraTo.M3DApp.Profile.ComparisonProfile;
using MiraTo.M3DApp.Profile.Csv;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DApp.Profile.Radius;
using MiraTo.M3DApp.Profile.StepHigh;
using MiraTo.M3DApp.Profile.Width;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.M3DProperties;
using Logging;
using BaseLine = Steema.TeeChart.Styles.BaseLine;
using ChartFont = Steema.TeeChart.Drawing.ChartFont;
using PaintChartEventHandler = Steema.TeeChart.PaintChartEventHandler;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// Implements IMeasurementConditionMemory so that the display mode, the aspect lock, both
    /// magnifications and the active sub-controller's own condition are captured and restored
    /// together as one nested MeasurementCondition.
    /// </summary>
    public class ProfileChartController : IDisposable, IMeasurementConditionMemory
    {
        #region constant value
        /// <summary>
        /// Zoom factor for one Magnify step. ReduceRatio is its reciprocal (about 0.8333), so one
        /// magnify followed by one reduce returns to the starting scale, up to floating-point
        /// rounding.
        /// </summary>
        public const double MagnifyRatio = 1.2;
        public const double ReduceRatio = 1.0 / 1.2;
        #endregion

        #region field



        /// <summary>
        /// Set first thing in Dispose. Every action posted with BeginInvoke in ChangeMode,
        /// TChart_Zoomed, TChart_UndoneZoomed, Chart_Zoomed and
        /// comparisonAdjustmentController_EndAdjustment checks it when it runs and returns at once
        /// if it is true.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Controller of the two vertical and two horizontal cursors. It receives the current
        /// result in SetCurrentProfileResult, and its VCursorWidthFixed flag decides whether a
        /// fixed width is stamped onto that result.
        /// </summary>
        private ProfileChartCursorController chartCursors;
        protected readonly D3MeasurementDocument document;

        /// <summary>
        /// Profile chart commands. Their Execute handlers are attached in Initialize and detached
        /// in Uninitialize, and ModeCommand.SelectedValue is read throughout to decide how to draw
        /// and which sub-controller is active.
        /// </summary>
        protected readonly ProfileChartCommandSet commands;
        private readonly EditCommandSet editCommands;
        private readonly D2ProfileCommandSet d2ProfileCommands;
        private readonly ChartControlSet chartControl;

        /// <summary>
        /// モード毎のサブコントローラ
        /// </summary>
        private readonly Dictionary<ProfileChartModeIndex, ISubProfileController> subControllers;
        /// <summary>
        /// 現在のモードのサブコントローラ(null:プロフィールOFFモード or 拡張モード）
        /// </summary>
        private ISubProfileController activeSubController;

        /// <summary>
        /// プロフィールOFFモードの直前に実行していたサブコントローラ(null:特になし(起動直後)）
        /// </summary>
        private ISubProfileController beforeSubController;

        /// <summary>
        /// Result list controller. Update is called after every mode change so that the list
        /// reflects the newly selected mode.
        /// </summary>
        private readonly IMeasurementResultListController resultController;

        /// <summary>
        /// チャートへの操作
        /// </summary>
        private ProfileChartOperator chartOperator;

        /// <summary>
        /// Supplies the profile chart control, the 2D and 3D palettes whose value controls are
        /// switched when comparison mode starts and ends, and the main form's save dialogs.
        /// </summary>
        protected readonly WindowController windowController;
        protected readonly IProfileChartControl profileChartControl;
        /// <summary>
        /// Optional roughness and waviness series. They are created only when a result carries the
        /// matching curve data, and EmptyChart, Uninitialize and Dispose dispose them and set them
        /// back to null.
        /// </summary>
        private BaseLine roughnessCurve;
        private BaseLine wavinessCurve;

        /// <summary>
        /// プロファイル状態
        /// </summary>
        private readonly ProfileState state;

        /// <summary>
        /// 各種設定
        /// </summary>
        private readonly ApplicationSetting appSetting;

        /// <summary>
        /// 操作マネージャ
        /// </summary>
        private readonly M3DControlOperationManager operationManager;

        /// <summary>
        /// コンテキストメニュー表示のマウスダウンを破棄する操作
        /// </summary>
        private readonly CancelContextMenuMouseOperation contextMenuOperation;

        /// <summary>
        /// 表示しているプロファイル
        /// </summary>
        protected ProfileResult currentResult;

        /// <summary>
        /// プロファイル線。
        /// </summary>
        private BaseLine line;

        /// <summary>
        /// 比較プロファイル
        /// </summary>
        private BaseLine resultComparisonLine;

        /// <summary>
        /// プロファイル線を書き換え中か
        /// TeeChartの書き換え中の抑制オブジェクトは描画とかで使うイベントで、それで書き換え抑制をすると
        /// 余計なタイミングで描画イベントが動いて、書き換え速度を阻害してしまっていたので
        /// 独自の抑制を用意した。
        /// </summary>
        private bool profileLineChanging;

        /// <summary>
        /// 比較プロファイル
        /// </summary>
        private readonly ProfileComparisonAdjustmentController comparisonAdjustmentController;

        /// <summary>
        /// 比較プロファイル線
        /// </summary>
        private BaseLine comparisonLine;

        /// <summary>
        /// 比較プロファイルモードか
        /// </summary>
        private bool isComparisonMode;

        /// <summary>
        /// 選択中のインデックス
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// 基本計測モードのプロファイルの描画コントローラ
        /// </summary>
        private BasicProfileResultFigureController basicProfileFigure;

        /// <summary>
        /// 比較計測モードのプロファイルの描画コントローラ
        /// </summary>
        private ProfileComparisonFigureController comparisonFigure;

        /// <summary>
        /// 計測Figureの描画情報
        /// </summary>
        private readonly MeasurementResultDrawingData measurementResultDrawing;

        /// <summary>
        /// ProfileLineCursorController
        /// </summary>
        private ProfileLineCursorController profileLineCursorController;

        /// <summary>
        /// 表示領域のメモリク
        /// </summary>
        private RectangleF memoryDisplayBounds = RectangleF.Empty;

        #endregion

        #region constructor


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">ドキュメント</param>
        /// <param name="_commands">コマンド一覧</param>
        /// <param name="_measurementController">計測コントローラ</param>
        /// <param name="_resultController">計測結果リストコントローラ</param>
        /// <param name="_resultCountManager">表示中結果数管理</param>
        /// <param name="_windowController">ウィンドウ管理</param>
        /// <param name="_profileLineCursorController">ProfileLineCursorController</param>
        /// <param name="_state">Profile の状態</param>
        /// <param name="_setting">各種設定</param>
        /// <param name="_measurementResultDrawing">計測Figureの描画情報</param>
        public ProfileChartController(
            D3MeasurementDocument _document,
            ICommandSet _commands,
            MeasurementController _measurementController,
            IMeasurementResultListController _resultController,
            MiraTo.M3DApp.Common.MeasurementResult.ResultCountManager _resultCountManager,
            WindowController _windowController,
            ProfileLineCursorController _profileLineCursorController,
            ProfileState _state,
            ApplicationSetting _setting,
            MeasurementResultDrawingData _measurementResultDrawing)
        {
            // The constructor only stores references and builds helpers. Nothing is attached to
            // chart, command or setting events until Initialize runs.
            this.document = _document;
            this.commands = _commands.ProfileChartCommands;
            this.editCommands = _commands.EditCommands;
            this.d2ProfileCommands = _commands.D2ProfileCommands;
            this.resultController = _resultController;
            this.windowController = _windowController;
            // Every chart access in this class goes through profileChartControl or the
            // chartControl set taken from it here.
            this.profileChartControl = _windowController.ProfileChartControl;
            this.chartControl = this.profileChartControl.ChartControls;
            this.state = _state;
            this.appSetting = _setting;
            this.measurementResultDrawing = _measurementResultDrawing;

            // One operator is shared by this controller, the cursor controller, the comparison
            // adjustment controller and all sub-controllers. Axis range and magnification changes
            // made through any of them are therefore seen by all.
            chartOperator = new ProfileChartOperator(document, chartControl.Chart);
            this.profileLineCursorController = _profileLineCursorController;

            // Holds one sub-controller per mode except Basic and Comparison, which have no entry.
            // InitializeSubController handles those two itself and looks up every other mode here,
            // so a selectable mode without an entry would make the dictionary lookup throw.
            this.subControllers = new Dictionary<ProfileChartModeIndex, ISubProfileController>();
            // The angle, radius, step height and width controllers take the same core arguments:
            // the document, command sets, result count manager, shared operator, chart and palette
            // controls, and drawing settings. Step height also gets the line cursor controller,
            // and width gets the state.
            ISubProfileController angleController = new ProfileAngleController(
                _document,
                _commands.ProfileChartCommands,
                _commands.D2ProfileCommands,
                _commands.ResultListCommands,
                _resultCountManager,
                chartOperator,
                _windowController.ProfileChartControl,
                _windowController.Palettes.D2ProfileControl,
                _windowController.Palettes.D3ProfileControl,
                appSetting.ProfileChart.DrawingSetting);

            ISubProfileController radiusController = new ProfileRadiusController(
                _document,
                _commands.ProfileChartCommands,
                _commands.D2ProfileCommands,
                 _commands.ResultListCommands,
                 _resultCountManager,
                chartOperator,
                _windowController.ProfileChartControl,
                _windowController.Palettes.D2ProfileControl,
                _windowController.Palettes.D3ProfileControl,
                appSetting.ProfileChart.DrawingSetting);

            ISubProfileController stepHighController = new ProfileStepHighController(
                _document,
                _commands.ProfileChartCommands,
                _commands.D2ProfileCommands,
                _commands.ResultListCommands,
                _resultCountManager,
                chartOperator,
                _windowController.ProfileChartControl,
                _windowController.Palettes.D2ProfileControl,
                _windowController.Palettes.D3ProfileControl,
                appSetting.ProfileChart.DrawingSetting,
                profileLineCursorController);

            // The extend controller differs from the others: it takes the measurement and result
            // list controllers and the extend setting instead of the palettes and drawing
            // settings.
            ISubProfileController extendController = new ExtendProfileController(
                _document,
                _commands.ProfileChartCommands,
                _commands.D2ProfileCommands,
                _measurementController,
                _resultController,
                chartOperator,
                _windowController.ProfileChartControl,
                _setting.ExtendProfile);


            ISubProfileController widthController = new ProfileWidthController(
                _document,
                _commands.ProfileChartCommands,
                _commands.D2ProfileCommands,
                _commands.ResultListCommands,
                _resultCountManager,
                chartOperator,
                _windowController.ProfileChartControl.ChartControls,
                _windowController.ProfileChartControl.ProfileMeasurementControls,
                _windowController.Palettes.D2ProfileControl,
                _windowController.Palettes.D3ProfileControl,
                appSetting.ProfileChart.DrawingSetting,
                _state);

            // Dictionary.Add throws on a duplicate key, so each mode may be registered only once.
            subControllers.Add(ProfileChartModeIndex.Angle, angleController);
            subControllers.Add(ProfileChartModeIndex.Radius, radiusController);
            subControllers.Add(ProfileChartModeIndex.StepHigh, stepHighController);
            subControllers.Add(ProfileChartModeIndex.Width, widthController);
            subControllers.Add(ProfileChartModeIndex.Extend, extendController);

            // Mouse operation manager for the chart. Initialize installs contextMenuOperation into
            // it, and Uninitialize removes it by setting null.
            this.operationManager = new M3DControlOperationManager(profileChartControl.ChartControls.Chart);
            this.contextMenuOperation = new CancelContextMenuMouseOperation(profileChartControl.ChartControls.Chart); ;

            // The main profile series is created here but only added to the chart in Initialize.
            // It gets the first palette colour, matching the index 0 it takes in SetValue's
            // colouring.
            line = CreateChartLine();
            line.LinePen.Color = GetLineColor(0);

            // The cursor controller is given all four cursors, the chart, the horizontal cursor
            // and fixed-width commands, the shared operator and the state, which holds the fixed
            // width it applies.
            chartCursors = new ProfileChartCursorController(
                chartControl.VCursor1,
                chartControl.VCursor2,
                chartControl.HCursor1,
                chartControl.HCursor2,
                chartControl.Chart,
                commands.HorizontalCursorCommands,
                commands.VCursorFixedWidthCommand,
                chartOperator,
                state);

            // Handles interactive shifting of the comparison basis. Initialize prepares it and
            // attaches its EndAdjustment event.
            comparisonAdjustmentController = new ProfileComparisonAdjustmentController(
                profileChartControl.ChartControls,
                chartOperator);

            // Figure controllers for Basic and Comparison modes. Chart_AfterDraw makes both draw
            // on the chart, using the document's result collection and the drawing settings.
            this.basicProfileFigure = new BasicProfileResultFigureController(this.chartControl, document.Results, appSetting.ProfileChart.DrawingSetting);
            this.comparisonFigure = new ProfileComparisonFigureController(this.chartControl, document.Results, appSetting.ProfileChart.DrawingSetting);

        }

        #endregion

        /// <summary>
        /// Disposed
        /// </summary>
        public virtual void Dispose()
        {
            // isDisposed is set before anything is released so that any action already posted with
            // BeginInvoke sees it and exits instead of using the operator or cursors released
            // below.
            isDisposed = true;
            chartOperator.Dispose();
            chartOperator = null;
            chartCursors.Dispose();
            chartCursors = null;
            // Clears all VisibleChanged subscribers so that no further notifications reach them.
            VisibleChanged = null;
            line.Dispose();
            line = null;
            // The four optional series exist only when their data or mode required them, so each
            // one is disposed only if present.
            if (resultComparisonLine != null)
            {
                resultComparisonLine.Dispose();
                resultComparisonLine = null;
            }
            if (roughnessCurve != null)
            {
                roughnessCurve.Dispose();
                roughnessCurve = null;
            }
            if (wavinessCurve != null)
            {
                wavinessCurve.Dispose();
                wavinessCurve = null;
            }
            if (comparisonLine != null)
            {
                comparisonLine.Dispose();
                comparisonLine = null;
            }
        }

        /// <summary>
        /// 設定可能なプロファイル線の色を変更します。
        /// </summary>
        /// <param name="_lineColors">色一覧</param>
        public static void ChangeChartColor(Color[] _lineColors)
        {
            // Replaces the palette for every instance, because the array is static. GetLineColor
            // divides by its length, so the array must not be empty.
            ProfileChartController.lineColors = _lineColors;
        }

        #region event
        /// <summary>
        /// 表示状態変化通知
        /// </summary>
        public event EventHandler VisibleChanged;

        /// <summary>
        /// 比較プロファイルへの変更通知レスポンス
        /// </summary>
        public event EventHandler ComparisonProfileChanged;

        /// <summary>
        /// プロファイル履歴の表示状態変更通知レスポンス
        /// </summary>
        public event EventHandler ProfileHistoryDisplayChanged;
        #endregion

        #region property

        /// <summary>
        /// 破棄済みかどうか
        /// </summary>
        protected bool IsDisposed
        {
            get
            {
                return isDisposed;
            }
        }

        /// <summary>
        /// プロファイル線の色の一覧
        /// </summary>
        private static Color[] LineColors
        {
            get
            {
                return ProfileChartController.lineColors;
            }
        }


        /// <summary>
        /// プロファイル線のハイライト色
        /// </summary>
        private static Color LineHighlightColor
        {
            get
            {
                return ProfileChartController.lineHighlightColor;
            }
        }

        /// <summary>
        /// プロファイル線の書換認可状態
        /// </summary>
        public bool ProfileLineChanging
        {
            // Passes the flag to the cursor controller and to the active sub-controller only.
            // Inactive sub-controllers are not updated, and in Basic or Comparison mode only the
            // cursors receive it.
            set
            {
                profileLineChanging = value;
                chartCursors.ProfileLineChanging = value;
                if (activeSubController != null)
                {
                    activeSubController.ProfileLineChanging = value;
                }
            }
        }

        /// <summary>
        /// 表示状態取得
        /// </summary>
        public bool IsVisible
        {
            get
            {
                Control chart = profileChartControl.ChartControls.Chart;
                // A chart whose window handle does not exist yet is reported as not visible, even
                // if its Visible property is true.
                if (!chart.IsHandleCreated)
                {
                    return false;
                }

                return chart.Visible;
            }
        }

        /// <summary>
        /// CSVを保存できるか
        /// </summary>
        public bool CanSaveCsv
        {
            get
            {
                // Needs both the configuration switch for data output and a displayed result.
                // UpdateCsvEnabled copies this value into SaveProfileCsvCommand.Enabled.
                return AppProperties.M3DConfig.OutputDataEnable && currentResult != null;
            }
        }

        public ProfileChartCursorController ChartCursors
        {
            get
            {
                return chartCursors;
            }
        }

        public ProfileRadiusController RadiusController
        {
            get
            {
                // The cast relies on the constructor having stored a ProfileRadiusController under
                // this key. The width and step height accessors rely on the same.
                return (ProfileRadiusController)subControllers[ProfileChartModeIndex.Radius];
            }
        }

        public ProfileWidthController WidthController
        {
            get
            {
                return (ProfileWidthController)subControllers[ProfileChartModeIndex.Width];
            }
        }

        /// <summary>
        /// 段差モードのサブコントローラの取得。
        /// </summary>
        private ProfileStepHighController StepHighController
        {
            get
            {
                return (ProfileStepHighController)subControllers[ProfileChartModeIndex.StepHigh];
            }
        }

        /// <summary>
        /// カーソルのドラッグ可能状態設定
        /// </summary>
        public bool AllowCursorsDrag
        {
            set
            {
                // All four cursors always share one drag permission.
                chartControl.VCursor1.AllowDrag = value;
                chartControl.VCursor2.AllowDrag = value;
                chartControl.HCursor1.AllowDrag = value;
                chartControl.HCursor2.AllowDrag = value;
            }
        }


        /// <summary>
        /// 凡例の表示状態
        /// </summary>
        public bool ShowLegend
        {
            get
            {
                // The setter is private: SetValue, EmptyChart, Initialize and
                // UninitializeComparisonMode decide when the legend shows.
                return profileChartControl.ChartControls.Chart.Legend.Visible;
            }
            private set
            {
                profileChartControl.ChartControls.Chart.Legend.Visible = value;
            }
        }

        /// <summary>
        /// 計測条件保持状態を設定します。
        /// </summary>
        public bool IsMeasurementConditionHolding
        {
            set
            {
                // Sent to every sub-controller, active or not, so a later mode switch finds the
                // same holding state already set.
                foreach (ISubProfileController subController in subControllers.Values)
                {
                    subController.IsMeasurementConditionHolding = value;
                }
            }
        }

        /// <summary>
        /// 固定幅
        /// </summary>
        private double FixedWidth
        {
            // Comes from the shared state. NaN stands for no fixed width, as ConvertFixedWidth and
            // SetCurrentProfileResult treat it.
            get { return state.ProfileFixedWidth; }
        }

        /// <summary>
        /// 固定幅単位
        /// </summary>
        private CalibrationUnit FixedWidthUnit
        {
            get { return state.ProfileFixedWidthUnit; }
        }
        #endregion



        #region public method

        /// <summary>
        /// 初期化します。
        /// </summary>
        public void Initialize()
        {
            // If the chart control is already disposed, nothing is attached. Uninitialize makes
            // the same check before detaching.
            if (profileChartControl.AsControl.IsDisposed)
            {
                return;
            }

            if (commands.ModeCommand.SelectedValue == ProfileChartModeIndex.Basic
                && commands.ShowHistoryCommand.Checked
                && !new ProfileResultHistoryHelper().CanDisplayProfileHistory(document.Results))
            {
                // ヒストリ表示ON状態でプロファイル履歴のProfileResultがない場合はOFF
                commands.ShowHistoryCommand.Checked = false;
                // The stored setting is cleared as well, because later in this method the command
                // is reloaded from appSetting.ProfileChart.ShowHistory and would otherwise be
                // switched back on.
                appSetting.ProfileChart.ShowHistory = false;
            }

            // The main line is added before any setting is applied, because ApplyChartSetting
            // walks the chart's series to set line widths.
            chartControl.Chart.Series.Add(line);
            // Axis range is set first (fitted, or the locked bounds), then the bounds from the
            // chart settings are shown, then line widths and fonts, then cursor and measurement
            // colours.
            UpdateAxesRange();
            ApplyChartRangeSetting();
            ApplyChartSetting();
            ApplyCursorSetting();
            chartCursors.Initialize();
            ShowLegend = false;

            // Every handler attached here is removed in Uninitialize by a newly created but equal
            // delegate. This works because delegates compare equal when their target and method
            // match.
            commands.ModeCommand.Execute += new EventHandler(ModeCommand_Execute);

            commands.MagnifyCommand.Execute += new EventHandler(MagnifyCommand_Execute);
            commands.ReduceCommand.Execute += new EventHandler(ReduceCommand_Execute);
            commands.OptimizeCommand.Execute += new EventHandler(OptimizeCommand_Execute);
            commands.OriginalRatioCommand.Execute += new EventHandler(OriginalRatioCommand_Execute);
            commands.HorizontalMagnificationCommand.Execute += new EventHandler(HorizontalMagnificationCommand_Execute);
            commands.VerticalMagnificationCommand.Execute += new EventHandler(VerticalMagnificationCommand_Execute);

            commands.ShowRoughnessCurveCommand.Execute += new EventHandler(ShowRoughnessCurveCommand_Execute);
            commands.ShowWavinessCurveCommand.Execute += new EventHandler(ShowWavinessCurveCommand_Execute);
            commands.ShowMeasureFigureCommand.Execute += new EventHandler(ShowMeasureFigureCommand_Execute);
            
            commands.ShowHistoryCommand.Execute += ShowHistoryCommand_Execute;
            // (履歴が見つからない場合のMode更新についてはInitializeの最初で対応済み)

            commands.ProfileComparisonCommands.RegisterBasisCommand.Execute +=
                new System.EventHandler(RegisterComparisonBasisCommand_Execute);

            commands.ProfileComparisonCommands.LockBasisCommand.Execute +=
                new System.EventHandler(LockComparisonBasisCommand_Execute);

            commands.ProfileComparisonCommands.AdjustBasisPosition.Execute +=
                new System.EventHandler(AdjustComparisonPosition_Execute);

            commands.ProfileComparisonCommands.ResetBasisPositionCommand.Execute +=
                new System.EventHandler(ResetBasisPositionCommand_Execute);

            commands.ProfileComparisonCommands.SetBasisPositionCommand.Execute +=
                new System.EventHandler(SetBasisPositionCommand_Execute);

            commands.SaveChartImageCommand.Execute += new EventHandler(SaveChartImageCommand_Execute);
            commands.SaveProfileCsvCommand.Execute += SaveProfileCsvCommand_Execute;
            commands.SettingCommand.Execute += new EventHandler(SettingCommand_Execute);

            editCommands.CopyChartCommand.Execute += new EventHandler(CopyChartCommand_Execute);

            // Chart_AfterDraw paints the comparison area bands, mode figures and corner markers on
            // top of each finished chart drawing.
            profileChartControl.ChartControls.Chart.M3DChartAfterDraw +=
                new PaintChartEventHandler(Chart_AfterDraw);

            profileChartControl.ChartControls.Chart.Resize += new EventHandler(chartControl_Resize);
            profileChartControl.ChartControls.Chart.Zoomed += new EventHandler(TChart_Zoomed);
            profileChartControl.ChartControls.Chart.UndoneZoom += new EventHandler(TChart_UndoneZoomed);
            // Zooms can come from the chart itself (Zoomed, UndoneZoom) or through the shared
            // operator (Zoomed), and each source has its own handler.
            chartOperator.Zoomed += new EventHandler(Chart_Zoomed);
            profileChartControl.ChartControls.Chart.VisibleChanged += new EventHandler(TChart_VisibleChanged);

            // Changes to chart, range, cursor and decimal-digit settings are applied as they
            // happen.
            appSetting.ProfileChart.ValueChanged += new EventHandler(ProfileChartSetting_ValueChanged);
            appSetting.ProfileChart.RangeValueChanged += new EventHandler(ProfileRangeSetting_ValueChanged);
            appSetting.ProfileCursor.PropertyChanged += new SettingPropertyChangedEventHandler(ProfileCursor_PropertyChanged);
            appSetting.Preferences.NumberOfDecimalDigitsChanged += new EventHandler(preferences_NumberOfDecimalDigitsChanged);

            // 設定を反映
            commands.ShowMeasureFigureCommand.Checked = appSetting.ProfileChart.ShowMeasureFigure;
            // Command states are loaded from the stored settings only after their Execute handlers
            // are attached.
            commands.ShowHistoryCommand.Checked = appSetting.ProfileChart.ShowHistory;
            commands.CutoffCommand.SelectedValue = appSetting.ProfileChart.Cutoff;

            // Installs the operation that discards the mouse-down used to open the context menu.
            operationManager.SetOperation(contextMenuOperation);

            // The adjustment controller is initialized and its EndAdjustment event attached before
            // any comparison mode can start in InitializeSubController below.
            comparisonAdjustmentController.Initialize();
            comparisonAdjustmentController.EndAdjustment += new EventHandler(comparisonAdjustmentController_EndAdjustment);

            // Runs last, so the sub-controller for the selected mode starts with the series,
            // handlers and settings already in place.
            InitializeSubController();
        }

        /// <summary>
        /// 終了化します。
        /// </summary>
        public void Uninitialize()
        {
            // The two chart-setting handlers are detached, and the command states written back to
            // the settings, before the disposed check below. Both steps therefore happen even when
            // the chart control is already gone.
            appSetting.ProfileChart.RangeValueChanged -= new System.EventHandler(ProfileRangeSetting_ValueChanged);
            appSetting.ProfileChart.ValueChanged -= new System.EventHandler(ProfileChartSetting_ValueChanged);

            //設定に保持
            appSetting.ProfileChart.ShowMeasureFigure = commands.ShowMeasureFigureCommand.Checked;
            appSetting.ProfileChart.ShowHistory = commands.ShowHistoryCommand.Checked;
            appSetting.ProfileChart.Cutoff = commands.CutoffCommand.SelectedValue;


            //チャート操作始まっていなければその場で帰る
            if (profileChartControl.AsControl.IsDisposed)
            {
                return;
            }
            // A running adjustment is ended while its EndAdjustment handler is still attached, so
            // that handler runs one last time.
            if (comparisonAdjustmentController.IsUnderAdjustment)
            {
                comparisonAdjustmentController.End();
            }

            chartCursors.Uninitialize();

            commands.ModeCommand.Execute -= new EventHandler(ModeCommand_Execute);

            commands.MagnifyCommand.Execute -= new EventHandler(MagnifyCommand_Execute);
            commands.ReduceCommand.Execute -= new EventHandler(ReduceCommand_Execute);
            commands.OptimizeCommand.Execute -= new EventHandler(OptimizeCommand_Execute);
            commands.OriginalRatioCommand.Execute -= new EventHandler(OriginalRatioCommand_Execute);
            commands.HorizontalMagnificationCommand.Execute -= new EventHandler(HorizontalMagnificationCommand_Execute);
            commands.VerticalMagnificationCommand.Execute -= new EventHandler(VerticalMagnificationCommand_Execute);

            commands.ShowRoughnessCurveCommand.Execute -= new EventHandler(ShowRoughnessCurveCommand_Execute);
            commands.ShowWavinessCurveCommand.Execute -= new EventHandler(ShowWavinessCurveCommand_Execute);
            commands.ShowMeasureFigureCommand.Execute -= new EventHandler(ShowMeasureFigureCommand_Execute);

            commands.ShowHistoryCommand.Execute -= ShowHistoryCommand_Execute;


            commands.SaveChartImageCommand.Execute -= new EventHandler(SaveChartImageCommand_Execute);
            commands.SaveProfileCsvCommand.Execute -= SaveProfileCsvCommand_Execute;
            commands.SettingCommand.Execute -= new EventHandler(SettingCommand_Execute);

            commands.ProfileComparisonCommands.RegisterBasisCommand.Execute -=
                new System.EventHandler(RegisterComparisonBasisCommand_Execute);

            commands.ProfileComparisonCommands.LockBasisCommand.Execute -=
                new System.EventHandler(LockComparisonBasisCommand_Execute);

            commands.ProfileComparisonCommands.AdjustBasisPosition.Execute -=
                new System.EventHandler(AdjustComparisonPosition_Execute);

            commands.ProfileComparisonCommands.ResetBasisPositionCommand.Execute -=
                new System.EventHandler(ResetBasisPositionCommand_Execute);

            commands.ProfileComparisonCommands.SetBasisPositionCommand.Execute -=
                new System.EventHandler(SetBasisPositionCommand_Execute);

            editCommands.CopyChartCommand.Execute -= new EventHandler(CopyChartCommand_Execute);

            profileChartControl.ChartControls.Chart.M3DChartAfterDraw -=
                new PaintChartEventHandler(Chart_AfterDraw);


            profileChartControl.ChartControls.Chart.Resize -= new EventHandler(chartControl_Resize);
            profileChartControl.ChartControls.Chart.Zoomed -= new EventHandler(TChart_Zoomed);
            profileChartControl.ChartControls.Chart.UndoneZoom -= new EventHandler(TChart_UndoneZoomed);
            chartOperator.Zoomed -= new EventHandler(Chart_Zoomed);
            profileChartControl.ChartControls.Chart.VisibleChanged -= new EventHandler(TChart_VisibleChanged);


            appSetting.ProfileCursor.PropertyChanged -= new SettingPropertyChangedEventHandler(ProfileCursor_PropertyChanged);
            appSetting.Preferences.NumberOfDecimalDigitsChanged -= new EventHandler(preferences_NumberOfDecimalDigitsChanged);

            // The current mode is torn down the same way as in InitializeSubController: through
            // the sub-controller if there is one, otherwise through comparison mode or the basic
            // figure.
            if (activeSubController != null)
            {
                activeSubController.Uninitialize();
            }
            else
            {
                // プロフィールOFFモード計測OFF状態ではcurrentSubControllerがnullになっているが、
                // 比較プロファイルモードでは
                if (isComparisonMode)
                {
                    UninitializeComparisonMode();
                }
                else
                {
                    basicProfileFigure.Uninitialize();
                }
            }
            operationManager.SetOperation(null);

            comparisonAdjustmentController.Uninitialize();
            comparisonAdjustmentController.EndAdjustment -= new EventHandler(comparisonAdjustmentController_EndAdjustment);

            // Removes every series, including the main line. Initialize adds the main line back.
            profileChartControl.ChartControls.Chart.Series.Clear();

            // The optional series are disposed here, while the main line is kept for reuse and
            // disposed only in Dispose.
            if (resultComparisonLine != null)
            {
                resultComparisonLine.Dispose();
                resultComparisonLine = null;
            }

            if (roughnessCurve != null)
            {
                roughnessCurve.Dispose();
                roughnessCurve = null;
            }


            if (wavinessCurve != null)
            {
                wavinessCurve.Dispose();
                wavinessCurve = null;
            }

            if (comparisonLine != null)
            {
                comparisonLine.Dispose();
                comparisonLine = null;
            }
        }

        /// <summary>
        /// データを更新して、チャートを描画し直します。
        /// </summary>
        public void RefreshChart()
        {
            // Delegates entirely to the shared chart operator.
            chartOperator.Refresh();
        }

        /// <summary>
        /// チャートビューを初期化して、プロファイルチャートを初期全画面設定にします。
        /// </summary>
        public void InitializeChartView()
        {
            // The order matters: refresh, then reset the axis range, then sync the magnification
            // commands from that range. Sub-controllers are notified last so they see the final
            // view.
            chartOperator.Refresh();
            UpdateAxesRange();
            UpdateMagnification();

            // 初期化してからではなく、カレント計測結果を設定する前に
            // 実体を初期化しておき、EndUpdateCurrentProfileResult()の通知で
            // 計測結果表示範囲を更新するように修正。
            foreach (ISubProfileController subController in subControllers.Values)
            {
                subController.ChartViewInitialized();
            }
        }

        /// <summary>
        /// 現在のプロファイル計測結果が変更中であることを、サブコントローラーに通知します。
        /// </summary>
        private void BeginUpdateCurrentProfileResult()
        {
            // Paired with EndUpdateCurrentProfileResult inside SetValue. Each sub-controller
            // receives Begin, then the new CurrentProfileResult through SetCurrentProfileResult,
            // then End.
            foreach (ISubProfileController subController in subControllers.Values)
            {
                subController.BeginUpdateCurrentProfileResult();
            }
        }

        /// <summary>
        /// 現在のプロファイル計測結果が終了したことを、サブコントローラーに通知します。
        /// </summary>
        private void EndUpdateCurrentProfileResult()
        {
            foreach (ISubProfileController subController in subControllers.Values)
            {
                subController.EndUpdateCurrentProfileResult();
            }
        }

        /// <summary>
        /// プロフィールチャートにプロファイルを設定します。
        /// </summary>
        /// <param name="_results">計測された結果の配列</param>
        /// <param name="_initializeAxes">計測軸を初期化するかどうか</param>
        /// <param name="_selected">選択されている結果</param>
        public void SetValue(ProfileResult[] _results, bool _initializeAxes, ProfileResult _selected)
        {
            try
            {
                // Sub controllers are told the update is starting. The matching End call comes
                // after the new current result and the sub-results are set, or before the early
                // return for empty input. It is skipped if anything between them throws.
                BeginUpdateCurrentProfileResult();

                // EmptyChart sets the current result to null, so sub-controllers briefly see null
                // between Begin and End before the real result arrives. It also leaves at most one
                // series on the chart.
                EmptyChart();

                // With no results the chart stays cleared. The finally block still runs
                // UpdateCsvEnabled, which disables CSV output because there is no current result.
                if (_results.Length == 0)
                {
                    EndUpdateCurrentProfileResult();
                    return;
                }
                // 凡例
                bool isComparisonProfileMode = false;
                bool isDeleteComparisonMode = false;
                // Comparison drawing is considered only for a single result in Comparison mode
                // that carries its own comparison profile. With two or more results, both flags
                // stay false.
                if (commands.ModeCommand.SelectedValue == ProfileChartModeIndex.Comparison
                    && _results.Length == 1 && _results[0].ComparisonProfile != null)
                {
                    // 比較モードかつ、比較プロファイルがある、かつプロファイルが1つ
                    if (this.document.Results.SelectedResult == _results[0])
                    {
                        // かつ選択中のプロファイルを表示中   ......選択中に比較登録からのスケール操作
                        isComparisonProfileMode = true;
                    }
                    else
                    {
                        isDeleteComparisonMode = true;
                    }
                }
                // The legend is shown for two or more results or for the base/subject pair. For
                // example, one result in Basic mode gives no legend.
                bool showLegend = _results.Length >= 2 || isComparisonProfileMode;

                // The selected result becomes current when one is given; otherwise the first
                // result does.
                if (_selected != null)
                {
                    SetCurrentProfileResult(_selected);
                }
                else if (_results.Length != 0)
                {
                    SetCurrentProfileResult(_results[0]);
                }
                else
                {
                    SetCurrentProfileResult(null);
                }


                // The operator receives every result, not just the current one.
                chartOperator.SetSubProfileResults(_results);

                EndUpdateCurrentProfileResult();


                // Zoom animation is turned off only for the axis update, and the finally block
                // turns it back on even if the update throws.
                if (_initializeAxes)
                {
                    chartControl.Chart.Zoom.Animated = false;
                    try
                    {
                        chartOperator.UpdateAxesOnProfileMove(commands.OriginalRatioCommand.Checked);
                    }
                    finally
                    {
                        chartControl.Chart.Zoom.Animated = true;
                    }
                }

                // 結果の数だけ線を用意する
                while (chartControl.Chart.Series.Count < _results.Length)
                {
                    // After EmptyChart at most one series is left, so this loop makes the series
                    // count equal the number of results. For example, three results with one kept
                    // series adds two new lines.
                    BaseLine add = CreateChartLine();
                    chartControl.Chart.Series.Add(add);
                }

                // Titles are taken from the document's result numbers so the legend matches the
                // result list; results the document does not contain get an empty title. Colours
                // are assigned by position through GetLineColor.
                for (int i = 0; i < chartControl.Chart.Series.Count; i++)
                {
                    BaseLine series = (BaseLine)chartControl.Chart.Series[i];

                    if (document.Results.Contains(_results[i]))
                    {
                        series.Title = document.Results.GetNumber(_results[i]).ToString();
                    }
                    else
                    {
                        series.Title = "";
                    }

                    series.LinePen.Color = GetLineColor(i);
                }

                // 計測結果を複数表示・履歴表示で描画するとき、色を設定する
                measurementResultDrawing.Clear();
                // measurementResultDrawing was cleared just above, so per-result colours are set
                // again only in Basic mode with two or more results or with history shown. Each
                // result's figures get its own series colour.
                if (commands.ModeCommand.SelectedValue == MiraTo.M3DUI.Profile.ProfileChartModeIndex.Basic)
                {
                    if(_results.Length>=2 || commands.ShowHistoryCommand.Checked)
                    {
                        // 2つ以上選択時または履歴表示時（BasicProfileResultFigureController.Instance.Initialize）、計測図形の色設定をする
                        for (int i = 0; i < _results.Length; i++)
                        {
                            ProfileResult result = _results[i];
                            BaseLine series = (BaseLine)chartControl.Chart.Series[i];
                            this.measurementResultDrawing.SetColor(result, series.LinePen.Color);
                        }
                    }
                }

                // Fills each series and draws the one holding _selected in bold. selectedIndex
                // remembers that position so ApplyChartSetting can apply the bold width again
                // later. If _selected is null or not in the array, no line is bold and
                // selectedIndex stays -1 from EmptyChart.
                for (int i = 0; i < _results.Length; i++)
                {

                    bool selected = (_results[i] == _selected);
                    SetLineValue(_results[i], (BaseLine)chartControl.Chart.Series[i], selected);
                    if (selected)
                    {
                        selectedIndex = i;
                    }
                }

                // The overlay is added after the profile lines, so it takes the next series index.
                // isComparisonProfileMode draws the result's own comparison profile;
                // isDeleteComparisonMode draws the profile registered in state.
                if (isComparisonProfileMode)
                {
                    SetResultComparisonLine(_results[0]);
                }
                else if (isDeleteComparisonMode)
                {
                    SetComparisonLine(_results[0]);
                }


                ShowLegend = showLegend;

                // The roughness and waviness curves come from the same result that became current:
                // _selected if given, otherwise the first result.
                ProfileResult midValueTerget = null;
                if (_selected != null)
                {
                    midValueTerget = _selected;
                }
                else if (_results.Length != 0)
                {
                    midValueTerget = _results[0];
                }

                if (midValueTerget != null)
                {
                    SetRoughnessCurve(midValueTerget);
                    SetWavinessCurve(midValueTerget);
                }
            }
            finally
            {
                // Runs on every path, including the early return and any exception, so the CSV
                // command always matches the current result.
                UpdateCsvEnabled();
            }
        }

        /// <summary>
        /// 計測軸の表示範囲を更新する
        /// </summary>
        private void UpdateAxesRange()
        {

            // 計測範囲がロック中であれば100/100表示で設定した計測範囲が表示されます。
            if (appSetting.ProfileChart.LockRange)
            {
                // With the range locked, the bounds stored in the chart settings are shown;
                // otherwise the axes are fitted to the data. Both keep the aspect lock given by
                // OriginalRatioCommand.
                chartOperator.ShowBounds(appSetting.ProfileChart, commands.OriginalRatioCommand.Checked);
            }
            else
            {
                chartOperator.InitializeAxesRange(commands.OriginalRatioCommand.Checked);
            }
        }

        /// <summary>
        /// プロフィールチャートをクリアします。
        /// </summary>
        public void EmptyChart()
        {
            // Setting the current result to null first also ends any comparison adjustment and
            // clears the result from every consumer, including the sub-controllers.
            SetCurrentProfileResult(null);
            ShowLegend = false;

            // Series 0 is kept but emptied. Every other series, including comparison, roughness
            // and waviness lines, is removed from the chart before the optional ones are disposed
            // below.
            if (chartControl.Chart.Series.Count > 0)
            {
                while (chartControl.Chart.Series.Count > 1)
                {
                    chartControl.Chart.Series.RemoveAt(1);
                }

                chartControl.Chart.Series[0].Clear();
            }
            // -1 means no line is bold, so ApplyChartSetting gives every series the normal width.
            selectedIndex = -1;

            // 計測結果を色分け表示するための描画情報をリフレッシュする
            measurementResultDrawing.Clear();

            if (roughnessCurve != null)
            {
                roughnessCurve.Dispose();
                roughnessCurve = null;
            }

            if (wavinessCurve != null)
            {
                wavinessCurve.Dispose();
                wavinessCurve = null;
            }

            if (comparisonLine != null)
            {
                comparisonLine.Dispose();
                comparisonLine = null;
            }

            if (resultComparisonLine != null)
            {
                resultComparisonLine.Dispose();
                resultComparisonLine = null;
            }

            // One repaint after all removals, instead of one per series.
            chartOperator.Invalidate();

            UpdateCsvEnabled();
        }

        /// <summary>
        /// メモリ内部にて、プロファイルチャートの描画領域を保持します。
        /// </summary>
        public void MemoryDisplayBounds()
        {
            // Without a current result there is no calibration to convert through, so any stored
            // bounds are cleared instead.
            if (currentResult == null)
            {
                memoryDisplayBounds = RectangleF.Empty;
                return;
            }

            // The displayed range is converted from calibrated values back to raw integer values
            // with the current result's XY and Z calibrations. RestoreDisplayBounds can then map
            // it through whichever result is current at that time. Values are kept as whole raw
            // units.
            RectangleF bounds = chartControl.DisplayBoundsValue;
            int left = currentResult.XYCalibration.CalcOriginalValue(bounds.Left);
            int right = currentResult.XYCalibration.CalcOriginalValue(bounds.Right);
            int top = currentResult.ZCalibration.CalcOriginalValue(bounds.Top);
            int bottom = currentResult.ZCalibration.CalcOriginalValue(bounds.Bottom);
            memoryDisplayBounds = new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// プロファイルチャートの描画領域を復元します。
        /// </summary>
        public void RestoreDisplayBounds()
        {
            // An empty stored rectangle means there is nothing to restore, which is also the state
            // after ClearDisplayBoundsMemory.
            if (memoryDisplayBounds.IsEmpty)
            {
                return;
            }

            // The stored raw values are mapped back through the current result's calibrations, so
            // the same raw span is shown in whatever unit that result uses.
            double left = currentResult.XYCalibration.GetCalibValue(memoryDisplayBounds.Left);
            double right = currentResult.XYCalibration.GetCalibValue(memoryDisplayBounds.Right);
            double top = currentResult.ZCalibration.GetCalibValue(memoryDisplayBounds.Top);
            double bottom = currentResult.ZCalibration.GetCalibValue(memoryDisplayBounds.Bottom);

            RectangleF displayBounds = new RectangleF((float)left, (float)top, (float)(right - left), (float)(bottom - top));
            chartOperator.ShowBounds(displayBounds, commands.OriginalRatioCommand.Checked);
        }


        /// <summary>
        /// 現在の計測モードで表示している製品図を保持します。
        /// </summary>
        public void MemoryCurrentProfile()
        {
            // Only a mode sub-controller can store its state. In Basic and Comparison modes
            // nothing is stored, and ResotreProfile likewise does nothing there.
            if (activeSubController != null)
            {
                activeSubController.Memory();
            }
        }

        /// <summary>
        /// 保持した計測モードを元に戻す
        /// </summary>
        public void ResotreProfile()
        {
            if (activeSubController != null)
            {
                activeSubController.Restore();
            }
        }

        /// <summary>
        /// 保持している表示領域を解除します。
        /// </summary>
        public void ClearDisplayBoundsMemory()
        {
            memoryDisplayBounds = RectangleF.Empty;
        }

        /// <summary>
        /// 計測モードを指定して、プロフィールチャートを表示します。
        /// プロフィールチャートの非表示操作自体は、ここでは行いません。
        /// </summary>
        /// <param name="_mode">変更するプロフィールチャートモード</param>
        public virtual void ChangeMode(MiraTo.M3DUI.Profile.ProfileChartModeIndex _mode)
        {
            // Same as the two-argument overload, with no follow-up action.
            ChangeMode(_mode, null);
        }

        /// <summary>
        /// モードを変更する
        /// </summary>
        /// <param name="_mode">変更するプロフィールチャートモード</param>
        /// <param name="_afterProc">変更後の実行メソッド（変更しても変わらなくてもここが動きます。）</param>
        public virtual void ChangeMode(MiraTo.M3DUI.Profile.ProfileChartModeIndex _mode, System.Delegate _afterProc)
        {
            // プロフィールチャートのメニューが動いてしまうと、変更不可にしても早いイベントが動くことになる。
            // それを避ける

            profileChartControl.AsControl.BeginInvoke(new MethodInvoker(() =>
            {
                // The posted action runs later on the chart control's UI thread and may arrive
                // after Dispose, so it checks isDisposed first.
                if (isDisposed)
                {
                    return;
                }

                commands.ModeCommand.PerformChangeSelectedValue(_mode);
                
                // 変更に成功しても失敗しても、ここには必ず来ます。
                if (_afterProc != null)
                {
                    // DynamicInvoke with a null argument array requires _afterProc to take no
                    // parameters. It runs whether or not the mode actually changed.
                    _afterProc.DynamicInvoke((object[])null);
                }
            }));

        }

        /// <summary>
        /// チャートの画像を取得します。
        /// </summary>
        /// <returns>チャートの画像</returns>
        public Image GetImage()
        {
            // The bitmap has the chart's current pixel size and is returned without being
            // disposed. The caller owns it, as SaveChartImageCommand_Execute shows with its using
            // block.
            Bitmap bmp = new Bitmap(profileChartControl.ChartControls.Chart.Width, profileChartControl.ChartControls.Chart.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                profileChartControl.ChartControls.Chart.DrawChartImage(g);
            }
            return bmp;
        }

        /// <summary>
        /// 指定した単位に換算した固定幅を取得します。
        /// </summary>
        /// <param name="targetUnit">換算先単位</param>
        /// <returns>固定幅</returns>
        public double ConvertFixedWidth(CalibrationUnit targetUnit)
        {
            // NaN means no fixed width and is returned unchanged rather than converted.
            if (double.IsNaN(FixedWidth))
            {
                return double.NaN;
            }

            return Calibration.Convert(FixedWidth, FixedWidthUnit, targetUnit);
        }

        /// <summary>
        /// 渡されたプロファイル取得結果が、固定幅と等しいかどうかを取得します。
        /// </summary>
        /// <param name="result">プロファイル取得結果</param>
        /// <returns>渡されたプロファイル取得結果が、固定幅と等しいかどうか</returns>
        public bool EqualsFixedWidth(ProfileResult result)
        {
            // A result stamped with NaN, because the width was not fixed when it became current,
            // never matches.
            if (double.IsNaN(result.FixedWidth))
            {
                return false;
            }

            // The controller's width is converted into the result's unit and compared with exact
            // equality, so any rounding difference from the conversion counts as not equal.
            double fixedWidth = Calibration.Convert(FixedWidth, FixedWidthUnit, result.FixedWidthUnit);
            return result.FixedWidth == fixedWidth;
        }


        #region IMeasurementConditionMemory メンバ

        /// <summary>
        /// 計測条件を取得します。<br/>
        /// サブコントローラごとに保持する必要がないコマンドの状態を取得するための内部クラスとして使います。<br/>
        /// 戻り値をMeasurementConditionRestoreArgsでMainWindowControlerに登録すればいい。
        /// MeasurementController.MeasurementStateRestoredは使わない。
        /// </summary>
        /// <returns>計測条件</returns>
        public IMeasurementCondition GetMeasurementCondition()
        {
            // Captures only mode-independent chart state. The active sub-controller adds its own
            // nested condition below.
            MeasurementCondition condition = new MeasurementCondition();

            // 表示モード
            condition.MeasurementMode = commands.ModeCommand.SelectedValue;
            // 表示比
            condition.OriginalRatio = commands.OriginalRatioCommand.Checked;

            condition.HorizontalMagnification = commands.HorizontalMagnificationCommand.Value;
            condition.VerticalMagnification = commands.VerticalMagnificationCommand.Value;

            // Only a sub-controller that itself implements IMeasurementConditionMemory contributes
            // a nested condition. Otherwise SubControllerMeasurementCondition stays null and
            // Serialize writes no sub-condition keys.
            if (activeSubController is IMeasurementConditionMemory)
            {
                condition.SubControllerMeasurementCondition = ((IMeasurementConditionMemory)activeSubController).GetMeasurementCondition();
            }

            return condition;
        }

        /// <summary>
        /// 計測条件を復元します。<br/>
        /// args.EndRestore()を読んでいるうちは、計測が開始されないので注意が必要です。<br/>
        /// （誰かがMainWindowControler.Restore()を読んでれば、必ずよまれるはずなので）<br/>
        /// ここから先の操作がすべて、モードに依存しないんじゃん？という発見により出来たS側と互換性のないメソッドです。<br/>
        /// サブコントローラはそれぞれの計測条件の復元方法は知らなくても、基底の計測条件プロフィールチャートについては知っています、という実装は
        /// 下位コントローラの計測条件クラスの保持と深く結び付きすぎる為、今回は作りません。
        /// </summary>
        /// <param name="condition">計測条件</param>
        /// <param name="args"></param>
        public void RestoreMeasurementCondition(IMeasurementCondition condition, MeasurementConditionRestoreArgs args)
        {
            // A condition of any other type is ignored, and args is left untouched.
            MeasurementCondition myCondition = condition as MeasurementCondition;

            if (myCondition == null)
            {
                return;
            }

            //commands.*Commmand.CheckStateによって計測が開始されてしまうので、
            //復元処理中のフラグに基づいてイベントを抑制する必要があります。
            //ここにたくさんフラグ作ると汚いので、勝手に親クラスに自動的に行わせます。

            if (commands.ModeCommand.SelectedValue != myCondition.MeasurementMode)
            {
                commands.ModeCommand.PerformChangeSelectedValue(myCondition.MeasurementMode);
            }

            // The differences are computed before anything changes, because restoreCheckStateProc
            // changes these same command values.
            bool originalRatioChanged = commands.OriginalRatioCommand.Checked != myCondition.OriginalRatio;
            bool horizontalMagChanged = commands.HorizontalMagnificationCommand.Value != myCondition.HorizontalMagnification;
            bool verticalMagChanged = commands.VerticalMagnificationCommand.Value != myCondition.VerticalMagnification;

            // The order inside matters. Unchecking the aspect lock first lets both magnifications
            // be written separately; restoring the lock last means any aspect locking it triggers
            // starts from the restored values.
            MethodInvoker restoreCheckStateProc = new MethodInvoker(() =>
            {
                // チェックを入れる時に倍率が変更されても元に戻したいので、チェックを外すのが１番最初
                if (commands.OriginalRatioCommand.Checked && !myCondition.OriginalRatio)
                {
                    commands.OriginalRatioCommand.Checked = false;
                }
                // Written only when different, so unchanged magnifications are not written back to
                // the commands.
                if (horizontalMagChanged)
                {
                    commands.HorizontalMagnificationCommand.Value = myCondition.HorizontalMagnification;
                }
                if (verticalMagChanged)
                {
                    commands.VerticalMagnificationCommand.Value = myCondition.VerticalMagnification;
                }
                if (commands.OriginalRatioCommand.Checked != myCondition.OriginalRatio)
                {
                    commands.OriginalRatioCommand.Checked = myCondition.OriginalRatio;
                }

                // The nested condition goes to whichever sub-controller is active when this runs,
                // and it gets the same args.
                if (activeSubController is IMeasurementConditionMemory)
                {
                    ((IMeasurementConditionMemory)activeSubController).RestoreMeasurementCondition(myCondition.SubControllerMeasurementCondition, args);
                }

                // When the restore was held open (Wait above) and no sub controller finished it,
                // it finishes here; a failed or finished restore is left as it is.
                if (args.Status == MeasurementConditionRestoreArgs.Statuses.Waiting)
                {
                    args.Success();
                }
            });

            // Any aspect or magnification change makes the restore asynchronous: args.Wait marks
            // it pending and the proc is posted to the UI thread, where it finishes the restore.
            // With no change the proc runs immediately on this call.
            if (originalRatioChanged | horizontalMagChanged | verticalMagChanged)
            {
                //先にplay出来ると、ちゃんと取り出される前に実行されることに
                args.Wait();
                //チェック状態復元
                profileChartControl.AsControl.BeginInvoke(restoreCheckStateProc);
            }
            else
            {
                restoreCheckStateProc.Invoke();
            }
        }
        #region プロフィールチャートモードが保持するメモの為のクラス

        /// <summary>
        /// Plain container that round-trips through IM3DDataSerializer. A nested sub-controller
        /// condition is stored with its TypeMappingName so that Deserialize can find its type again
        /// through the type map.
        /// </summary>
        public class MeasurementCondition : IMeasurementCondition
        {
            private ProfileChartModeIndex measurementMode;
            private bool originalRatio;
            private double horizontalMagnification;
            private double verticalMagnification;
            private IMeasurementCondition subControllerMeasurementCondition;

            public MeasurementCondition()
            {
            }
            #region IM3DDataSerializable メンバ

            public string TypeMappingName
            {
                // This name is what a parent serializer writes as the type key for this condition,
                // so it must match the key the type map resolves.
                get { return "ProfileChartController.MeasurementCondition"; }
            }

            public ProfileChartModeIndex MeasurementMode
            {
                get { return measurementMode; }
                set { measurementMode = value; }
            }

            public bool OriginalRatio
            {
                get { return originalRatio; }
                set { originalRatio = value; }
            }

            public double HorizontalMagnification
            {
                get { return horizontalMagnification; }
                set { horizontalMagnification = value; }
            }

            public double VerticalMagnification
            {
                get { return verticalMagnification; }
                set { verticalMagnification = value; }
            }

            public IMeasurementCondition SubControllerMeasurementCondition
            {
                get { return subControllerMeasurementCondition; }
                set { subControllerMeasurementCondition = value; }
            }

            public void Serialize(MiraTo.M3DApp.Common.DataSerialization.IM3DDataSerializer serializer)
            {
                // The mode and flag are written with enum and bool ToString and read back with
                // Enum.Parse and bool.Parse. The magnifications are written through
                // DataParser.ParseString and read with double.Parse.
                serializer.Serialize("MeasurementMode", MeasurementMode.ToString());
                serializer.Serialize("OriginalRatio", OriginalRatio.ToString());
                serializer.Serialize("VerticalMagnification", DataParser.ParseString(VerticalMagnification));
                serializer.Serialize("HorizontalMagnification", DataParser.ParseString(HorizontalMagnification));

                // The nested condition is written as a type name plus a child node. Without a
                // sub-condition neither key is written.
                if (SubControllerMeasurementCondition != null)
                {
                    serializer.Serialize("SubControllerConditionType", SubControllerMeasurementCondition.TypeMappingName);
                    MiraTo.M3DApp.Common.DataSerialization.IM3DDataSerializer childSerializer = serializer.SerializeChild("SubControllerCondition");

                    SubControllerMeasurementCondition.Serialize(childSerializer);
                }
            }

            public void Deserialize(MiraTo.M3DApp.Common.DataSerialization.IM3DDataSerializer serializer, MeasurementConditionTypeMap typeMap)
            {
                // Text that does not parse makes these calls throw; no default values are applied.
                MeasurementMode = (ProfileChartModeIndex)Enum.Parse(typeof(ProfileChartModeIndex), serializer.Deserialize("MeasurementMode"));
                OriginalRatio = bool.Parse(serializer.Deserialize("OriginalRatio"));
                VerticalMagnification = double.Parse(serializer.Deserialize("VerticalMagnification"));
                HorizontalMagnification = double.Parse(serializer.Deserialize("HorizontalMagnification"));

                // An empty or missing type name means there is no nested condition, and
                // SubControllerMeasurementCondition keeps its current value.
                string subControllerConditionType = serializer.Deserialize("SubControllerConditionType");
                if (!string.IsNullOrEmpty(subControllerConditionType))
                {
                    Type controllerConditionType = typeMap.GetType(subControllerConditionType);
                    // Activator.CreateInstance needs the mapped type to have a public
                    // parameterless constructor.
                    SubControllerMeasurementCondition = (IMeasurementCondition)Activator.CreateInstance(controllerConditionType);

                    MiraTo.M3DApp.Common.DataSerialization.IM3DDataSerializer childSerializer = serializer.DeserializeChild("SubControllerCondition");
                    SubControllerMeasurementCondition.Deserialize(childSerializer, typeMap);
                }
            }
            #endregion
        }
        #endregion
        #endregion
        #endregion

        #region private method

        /// <summary>
        /// 指定したインデックスのプロファイル線の色を取得します。
        /// </summary>
        /// <param name="_index">インデックス</param>
        /// <returns>プロファイル線の色</returns>
        private static Color GetLineColor(int _index)
        {
            // The index wraps around the palette. With the default ten colours, index 12 gives 12
            // % 10 = 2, which is Color.Green.
            int index = _index % LineColors.Length;
            return LineColors[index];
        }

        /// <summary>
        /// プロフィールチャートの各線を設定します。
        /// </summary>
        /// <param name="_result">取得結果</param>
        /// <param name="_line">プロフィールチャートの線</param>
        /// <param name="_bold">太字の設定状態</param>
        private void SetLineValue(ProfileResult _result, BaseLine _line, bool _bold)
        {
            // BeginUpdate and EndUpdate bracket the full refill, and EndUpdate runs in finally
            // even if filling throws.
            _line.BeginUpdate();
            _line.Clear();
            try
            {
                // The loop runs over HeightList's length but takes Y from AveHeightList, so
                // AveHeightList must be at least as long. X comes from IndexToX.
                for (int i = 0; i < _result.HeightList.Length; i++)
                {
                    _line.Add(_result.IndexToX(i), _result.AveHeightList[i]);
                }
                // The bold or normal width from the settings is scaled by M3DApplicationScale, the
                // same way ApplyChartSetting does it.
                if (_bold)
                {
                    _line.LinePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(appSetting.ProfileChart.BoldLineWidth);
                }
                else
                {
                    _line.LinePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(appSetting.ProfileChart.LineWidth);
                }
            }
            finally
            {
                _line.EndUpdate();
            }
            chartOperator.Invalidate();
        }

        /// <summary>
        /// 比較プロファイルを本来の計測対象プロファイルの上に描画する
        /// ※メソッド名は歴史の経緯でそうなっていますが、計測結果プロファイルを比較プロファイルにて上書きする、という描画です。
        /// </summary>
        /// <param name="_result"></param>
        private void SetResultComparisonLine(ProfileResult _result)
        {
            // Any previous overlay is disposed before a new one is made.
            if (resultComparisonLine != null)
            {
                resultComparisonLine.Dispose();
                resultComparisonLine = null;
            }

            // The series is added to the chart before its colour is chosen, so Series.Count - 1 in
            // the finally block is its own index. For example, with one profile line it is index
            // 1, Fuchsia in the default palette.
            resultComparisonLine = CreateChartLine();
            chartControl.Chart.Series.Add(resultComparisonLine);

            // The main line (series 0) is retitled as the base profile and the overlay as the
            // subject; SetValue shows the legend in this case so the titles are visible.
            line.Title = MessageResource.BaseProfile;
            resultComparisonLine.Title = MessageResource.SubjectProfile;

            resultComparisonLine.BeginUpdate();
            try
            {
                ProfileResult comparisonProfile = _result.ComparisonProfile;

                for (int i = 0; i < comparisonProfile.HeightList.Length; i++)
                {
                    // X is shifted by the result's own ComparisonProfileShiftX, and Y is used
                    // unchanged.
                    resultComparisonLine.Add(comparisonProfile.IndexToX(i) + _result.ComparisonProfileShiftX,
                        comparisonProfile.AveHeightList[i]);
                }
            }
            finally
            {
                // 比較プロファイル「が」の色にして、比較用プロファイル「を」はチャートの色のlastになるようにして
                // レジェンドを揃えてみる（その時はlegendを表示するコマンドも必要かな
                resultComparisonLine.LinePen.Color = GetLineColor(chartControl.Chart.Series.Count - 1);
                // Ends the batched update even if filling failed; the colour above is likewise set
                // in the finally block.
                resultComparisonLine.EndUpdate();
            }
            chartOperator.Invalidate();
        }

        /// <summary>
        /// プロファイルチャートに比較プロファイルを設定します。
        /// </summary>
        /// <param name="_result">取得結果</param>
        private void SetComparisonLine(ProfileResult _result)
        {
            if (comparisonLine != null)
            {
                comparisonLine.Dispose();
                comparisonLine = null;
            }

            // A new series replaces the previous one every time. It is added to the chart only
            // after it is filled.
            comparisonLine = CreateChartLine();

            // TeeChart 7.0ではなぜか、VisibleをTrueにしないとRemoveAt以外行うとエラーになるようになっていた。
            comparisonLine.Visible = true;

            comparisonLine.BeginUpdate();
            try
            {
                // The registered profile is cloned and given cloned calibrations converted to the
                // displayed result's units, so its points line up with the current result's axes.
                ProfileResult result = (ProfileResult)state.ComparisonProfile.Clone();

                // 単位を合わせる
                Calibration xyCalibration = result.XYCalibration.Clone();
                Calibration zCalibration = result.ZCalibration.Clone();

                xyCalibration.Convert(_result.XYCalibration.Unit);
                zCalibration.Convert(_result.ZCalibration.Unit);
                result.SetCalibration(xyCalibration, zCalibration);

                // X軸方向のシフト値
                double shiftX = Calibration.Convert(state.ComparisonProfileShiftX, state.ComparisonProfile.XYCalibration.Unit, _result.XYCalibration.Unit);
                // The X shift is limited to the range from minus the comparison's length up to the
                // displayed result's length. For example, lengths 100 and 80 turn a shift of 120
                // into 80 and -150 into -100, so the shifted line never lies wholly beyond either
                // end.
                shiftX = Math.Min(Math.Max(-result.Length, shiftX), _result.Length);

                // Y軸方向のシフト値
                double shiftY = Calibration.Convert(state.ComparisonProfileShiftY, state.ComparisonProfile.ZCalibration.Unit, _result.ZCalibration.Unit);

                for (int i = 0; i < result.HeightList.Length; i++)
                {
                    // Each point gets both the X shift and the Y shift converted into the
                    // displayed result's units.
                    comparisonLine.Add(result.IndexToX(i) + shiftX, result.AveHeightList[i] + shiftY);

                }
            }
            finally
            {
                comparisonLine.EndUpdate();
            }

            // Added after filling, with a fixed Olive colour rather than a palette colour.
            chartControl.Chart.Series.Add(comparisonLine);
            comparisonLine.LinePen.Color = Color.Olive;
        }

        /// <summary>
        /// プロフィールチャートに粗さ曲線を設定する。
        /// </summary>
        /// <param name="_result">取得結果</param>
        private void SetRoughnessCurve(ProfileResult _result)
        {
            // A result without roughness data adds no roughness series.
            if (_result.RoughnessCurve == null)
            {
                return;
            }

            // The raw minimum and maximum give a midpoint that is subtracted from every sample.
            // For example, values from 3 to 11 give mid (3 + 11) / 2 = 7, so a sample of 11
            // becomes 4. Integer division truncates.
            int min = _result.RoughnessCurve[0];
            int max = _result.RoughnessCurve[0];

            foreach (int item in _result.RoughnessCurve)
            {
                min = Math.Min(min, item);
                max = Math.Max(max, item);
            }

            int mid = (max + min) / 2;

            if (roughnessCurve != null)
            {
                roughnessCurve.Dispose();
                roughnessCurve = null;
            }

            roughnessCurve = CreateChartLine();

            // The curve is visible only when both the show command and roughness measurement are
            // checked.
            roughnessCurve.Visible = commands.ShowRoughnessCurveCommand.Checked && commands.RoughnessMeasurementEnableCommand.Checked;

            roughnessCurve.Title = MessageResource.Roughness;
            roughnessCurve.BeginUpdate();
            try
            {
                // baseValue is the middle of the averaged height range minus the calibrated value
                // of raw 0. For example, averages from 10 to 20 centre the curve at 15, so it is
                // drawn across the middle of the profile.
                double baseValue = (_result.MaxAverageHeight + _result.MinAverageHeight) / 2.0 - _result.ZCalibration.GetCalibValue(0);
                double[] xs = new double[_result.RoughnessCurve.Length];
                double[] ys = new double[_result.RoughnessCurve.Length];
                for (int i = 0; i < _result.RoughnessCurve.Length; i++)
                {
                    int value = _result.RoughnessCurve[i] - mid;
                    xs[i] = _result.IndexToX(i);
                    ys[i] = _result.ZCalibration.GetCalibValue(value) + baseValue;
                }
                // All points are added in one call from the prepared arrays.
                roughnessCurve.Add(xs, ys);
            }
            finally
            {
                roughnessCurve.EndUpdate();
            }

            chartControl.Chart.Series.Add(roughnessCurve);

            // Every series except the one just added is scanned. If none is green, the roughness
            // curve becomes red; otherwise it keeps the colour CreateChartLine gave it.
            bool containsGreen = false;
            for (int i = 0; i < chartControl.Chart.Series.Count - 1; i++)
            {
                if (((BaseLine)chartControl.Chart.Series[i]).LinePen.Color == Color.Green)
                {
                    containsGreen = true;
                    break;
                }
            }

            if (!containsGreen)
            {
                roughnessCurve.LinePen.Color = Color.Red;
            }
        }

        /// <summary>
        /// プロフィールチャートにうねり曲線を設定する。
        /// </summary>
        /// <param name="_result">取得結果</param>
        private void SetWavinessCurve(ProfileResult _result)
        {
            if (_result.WavinessCurve == null)
            {
                return;
            }

            if (wavinessCurve != null)
            {
                wavinessCurve.Dispose();
                wavinessCurve = null;
            }

            wavinessCurve = CreateChartLine();

            // Needs both its show command and roughness measurement enabled, like the roughness
            // curve.
            wavinessCurve.Visible = commands.ShowWavinessCurveCommand.Checked && commands.RoughnessMeasurementEnableCommand.Checked;
            wavinessCurve.Title = MessageResource.Waviness;
            wavinessCurve.BeginUpdate();
            try
            {
                double[] xs = new double[_result.WavinessCurve.Length];
                double[] ys = new double[_result.WavinessCurve.Length];
                for (int i = 0; i < _result.WavinessCurve.Length; i++)
                {
                    xs[i] = _result.IndexToX(i);
                    // Waviness samples are calibrated directly, without the centring applied to
                    // roughness.
                    ys[i] = _result.ZCalibration.GetCalibValue(_result.WavinessCurve[i]);
                }
                wavinessCurve.Add(xs, ys);
            }
            finally
            {
                wavinessCurve.EndUpdate();
            }

            chartControl.Chart.Series.Add(wavinessCurve);

            // Same scan as for roughness. If no earlier series, including a red roughness curve,
            // is green, waviness takes green; otherwise it keeps its default colour.
            bool containsGreen = false;
            for (int i = 0; i < chartControl.Chart.Series.Count - 1; i++)
            {
                if (((BaseLine)chartControl.Chart.Series[i]).LinePen.Color == Color.Green)
                {
                    containsGreen = true;
                    break;
                }
            }

            if (!containsGreen)
            {
                wavinessCurve.LinePen.Color = Color.Green;
            }
        }

        /// <summary>
        /// 現在のプロファイル取得結果を設定します。
        /// </summary>
        /// <param name="_currentResult">プロファイル取得結果</param>
        private void SetCurrentProfileResult(ProfileResult _currentResult)
        {
            // Any comparison adjustment is ended before the current result changes.
            if (comparisonAdjustmentController.IsUnderAdjustment)
            {
                comparisonAdjustmentController.End();
            }

            if (_currentResult != null)
            {

                // The fixed cursor width is stamped onto the incoming result in the controller's
                // unit, or NaN when the width is not fixed. EqualsFixedWidth reads these fields
                // later.
                if (chartCursors.VCursorWidthFixed)
                {
                    _currentResult.FixedWidth = FixedWidth;
                    _currentResult.FixedWidthUnit = FixedWidthUnit;
                }
                else
                {
                    _currentResult.FixedWidth = double.NaN;
                }
            }
            // Every consumer receives the same result, possibly null: this controller, the
            // cursors, the operator, the line cursors, all sub-controllers and both figure
            // controllers.
            currentResult = _currentResult;
            chartCursors.CurrentProfileResult = _currentResult;

            chartOperator.CurrentProfileResult = _currentResult;

            this.profileLineCursorController.CurrentProfileResult = _currentResult;

            foreach (ISubProfileController subController in subControllers.Values)
            {
                subController.CurrentProfileResult = currentResult;
            }
            this.basicProfileFigure.CurrentProfileResult = this.currentResult;
            this.comparisonFigure.CurrentProfileResult = this.currentResult;

            // Syncs the magnification commands to the chart. UpdateMagnification returns
            // immediately while the chart is hidden.
            UpdateMagnification();
        }


        #region Command Excuted

        /// <summary>
        /// 測定図形表示の変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowMeasureFigureCommand_Execute(object sender, EventArgs e)
        {
            // The measure-figure toggle only affects the previous sub-controller's figure, which
            // Chart_AfterDraw draws in Basic mode. With no previous sub-controller there is
            // nothing to redraw.
            if (beforeSubController == null)
            {
                return;
            }

            chartOperator.Invalidate();
        }

        /// <summary>
        /// 履歴表示の変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowHistoryCommand_Execute(object sender, EventArgs e)
        {
            if (commands.ShowHistoryCommand.Checked)
            {
                // Switching history on when there is no displayable history undoes the check. The
                // handler is detached around the assignment so this reset does not call it again,
                // and ProfileHistoryDisplayChanged is not raised.
                if (!new ProfileResultHistoryHelper().CanDisplayProfileHistory(document.Results))
                {
                    // ボタンがOFF→ONで、プロファイル履歴のProfileResultがない場合は動かない
                    //Check:ON→OFF→ONが遠いのでCanExecuteからここに移した。
                    commands.ShowHistoryCommand.Execute -= new EventHandler(ShowHistoryCommand_Execute);
                    try
                    {
                        commands.ShowHistoryCommand.Checked = false;
                    }
                    finally
                    {
                        commands.ShowHistoryCommand.Execute += new EventHandler(ShowHistoryCommand_Execute);
                    }

                    return;
                }
            }

            // Raised for every other change, both on and off.
            if (ProfileHistoryDisplayChanged != null)
            {
                ProfileHistoryDisplayChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// モードの変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModeCommand_Execute(object sender, EventArgs e)
        {
            // The mode command has already changed SelectedValue, and InitializeSubController
            // reads it.
            InitializeSubController();
            resultController.Update();  // 結果リストの側にも反映させる
        }

        #endregion


        /// <summary>
        /// サブコントローラの初期化処理。起動時とモード切り替えの瞬間から始まる。
        /// また、プロフィールチャートモード選択コマンドが反応できないようにして、
        /// 複数のサブコントローラが初期化処理しないようにしている。
        /// </summary>
        private void InitializeSubController()
        {
            // The disposable from BeginUpdate covers both teardown and setup, so the line cursor
            // controller sees the whole mode switch as one update.
            using (profileLineCursorController.BeginUpdate())
            {
                // True when leaving Basic mode, meaning no active sub-controller and not in
                // comparison mode. Only then do Comparison and the other modes raise
                // ProfileHistoryDisplayChanged below.
                bool applyActivatedSubController = activeSubController == null && !isComparisonMode;

                // 履歴表示可能かチェック（現在をプロフィールOFFモードから切り替えて比較プロフィールモードにする可能性もあるためここで＆InvokeLater前にチェック）
                if (commands.ModeCommand.SelectedValue == ProfileChartModeIndex.Basic
                    && commands.ShowHistoryCommand.Checked
                    && !new ProfileResultHistoryHelper().CanDisplayProfileHistory(document.Results))
                {
                    // ヒストリ表示ON状態でプロファイル履歴のProfileResultがない場合はOFF
                    commands.ShowHistoryCommand.Execute -= new EventHandler(ShowHistoryCommand_Execute);
                    try
                    {
                        commands.ShowHistoryCommand.Checked = false;
                    }
                    finally
                    {
                        commands.ShowHistoryCommand.Execute += new EventHandler(ShowHistoryCommand_Execute);
                    }
                }

                // Remembers the outgoing sub-controller. Chart_AfterDraw draws its figure in Basic
                // mode when the measure figure is shown.
                if (activeSubController != null)
                {
                    beforeSubController = activeSubController;
                }
                // The outgoing mode is torn down the same way as in Uninitialize.
                if (activeSubController != null)
                {
                    activeSubController.Uninitialize();
                }
                else
                {
                    // プロフィールOFFモード計測OFF状態ではcurrentSubControllerがnullになっているが、
                    // 比較プロファイルモードではnullにしないように
                    if (isComparisonMode)
                    {
                        UninitializeComparisonMode();
                    }
                    else
                    {
                        basicProfileFigure.Uninitialize();
                    }
                }
                switch (commands.ModeCommand.SelectedValue)
                {
                    // Basic mode: at this point activeSubController is still the outgoing one and
                    // equals beforeSubController, whose work data is cleared. beforeSubController
                    // itself is kept so its figure can still be drawn.
                    case ProfileChartModeIndex.Basic:
                        // 今、こっちより先にモード切り替えコマンド自身の処理が走って、モードの書き換えに支障が出ている。

                        if (activeSubController != null)
                        {
                            beforeSubController.ClearWorkData();
                        }
                        activeSubController = null;
                        // Clearing the document selection means no result stays selected across
                        // the mode change.
                        document.Results.SelectedResult = null;

                        if (commands.ShowHistoryCommand.Checked && ProfileHistoryDisplayChanged != null)
                        {
                            ProfileHistoryDisplayChanged(this, EventArgs.Empty);
                        }

                        // BasicProfileResultFigureController.Instanceの初期化
                        basicProfileFigure.Initialize();

                        break;
                    // Comparison mode also drops beforeSubController, so Chart_AfterDraw draws no
                    // leftover figure from the previous mode.
                    case ProfileChartModeIndex.Comparison:
                        if (activeSubController != null)
                        {
                            beforeSubController.ClearWorkData();
                        }
                        beforeSubController = null;
                        activeSubController = null;
                        document.Results.SelectedResult = null;

                        if (applyActivatedSubController && commands.ShowHistoryCommand.Checked && ProfileHistoryDisplayChanged != null)
                        {
                            //「プロフィールOFF（計測OFF状態）
                            ProfileHistoryDisplayChanged(this, EventArgs.Empty);
                        }
                        // Sets isComparisonMode, which the next switch uses to choose
                        // UninitializeComparisonMode for teardown.
                        InitializeComparisonMode();

                        //比較プロファイルモード
                        break;
                    default:
                        //上記以外のモード
                        if (applyActivatedSubController && commands.ShowHistoryCommand.Checked && ProfileHistoryDisplayChanged != null)
                        {
                            //「プロフィールOFF（計測OFF状態）
                            ProfileHistoryDisplayChanged(this, EventArgs.Empty);
                        }
                        // Any other mode looks up its sub-controller by key. Only this branch
                        // leaves activeSubController non-null, so only it gets Initialize below.
                        activeSubController = subControllers[commands.ModeCommand.SelectedValue];
                        break;
                }

                if (activeSubController != null)
                {
                    activeSubController.Initialize(null);
                }
                // The CSV state and result list are refreshed after every mode switch.
                UpdateCsvEnabled();
                resultController.Update();  // 結果リストの側にも反映させる
            }
        }

        /// <summary>
        /// プロフィール計測条件復元時に呼ばれるメソッドです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ProfileChartController_MeasurementStateRestored(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// プロフィール計測条件の記憶時に呼ばれるメソッドです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ProfileChartController_MeasurementStateMemorized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// チャート表示サイズ変更
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected void chartControl_Resize(object sender, EventArgs e)
        {
            // After the refresh, the magnifications held by the commands are applied again.
            chartOperator.Refresh();
            chartOperator.SetHorizontalMagnification(commands.HorizontalMagnificationCommand.Value);
            chartOperator.SetVerticalMagnification(commands.VerticalMagnificationCommand.Value);
        }

        /// <summary>
        /// チャート表示領域拡大時
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void TChart_Zoomed(object sender, EventArgs e)
        {
            // The posted part runs after this handler returns, so the commands are refreshed from
            // the magnification as clamped below.
            profileChartControl.ChartControls.Chart.BeginInvoke(new MethodInvoker(() =>
            {
                if (isDisposed)
                {
                    return;
                }

                UpdateMagnification();
                chartOperator.Refresh();
                commands.HorizontalMagnificationCommand.Refresh();
                commands.VerticalMagnificationCommand.Refresh();
            }));

            // A zoom beyond a command's limits is pulled back to that limit. For example, a
            // maximum of 100 with a zoomed magnification of 150 sets it back to 100.
            double srcHorizontalMag = chartOperator.GetHorizontalMagnification();
            if (srcHorizontalMag < commands.HorizontalMagnificationCommand.Minimum)
            {
                chartOperator.SetHorizontalMagnification(commands.HorizontalMagnificationCommand.Minimum);
            }
            else if (srcHorizontalMag > commands.HorizontalMagnificationCommand.Maximum)
            {
                chartOperator.SetHorizontalMagnification(commands.HorizontalMagnificationCommand.Maximum);
            }

            double srcVerticalMag = chartOperator.GetVerticalMagnification();
            if (srcVerticalMag < commands.VerticalMagnificationCommand.Minimum)
            {
                chartOperator.SetVerticalMagnification(commands.VerticalMagnificationCommand.Minimum);
            }
            else if (srcVerticalMag > commands.VerticalMagnificationCommand.Maximum)
            {
                chartOperator.SetVerticalMagnification(commands.VerticalMagnificationCommand.Maximum);
            }

            // With the aspect lock on, the axes are locked again after a free zoom.
            if (commands.OriginalRatioCommand.Checked)
            {
                chartOperator.LockAspectRatio();
            }
        }

        /// <summary>
        /// チャート表示領域拡大解除時
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void TChart_UndoneZoomed(object sender, EventArgs e)
        {
            // プロフィールチャートのビューを初めてアクティブにしたときやマクロによる復帰時に
            // コントロールにレイアウトが行われておらず、チャートの表示範囲拡大解除ボタンを押下したときに
            // BeginInvokeが機能しないことがあるので対策しました。
            profileChartControl.ChartControls.Chart.BeginInvoke(new MethodInvoker(() =>
            {
                if (isDisposed)
                {
                    return;
                }
                // Undoing a zoom is answered by performing the optimize command, posted so it runs
                // after the chart has finished its own handling.
                commands.OptimizeCommand.PerformClick();
            }));
        }

        /// <summary>
        /// プロフィールチャート表示領域変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Chart_Zoomed(object sender, EventArgs e)
        {
            // The same deferred refresh as in TChart_Zoomed, for zooms done through the chart
            // operator, but without the clamping.
            profileChartControl.ChartControls.Chart.BeginInvoke(new MethodInvoker(() =>
            {
                if (isDisposed)
                {
                    return;
                }
                UpdateMagnification();
                chartOperator.Refresh();
                commands.HorizontalMagnificationCommand.Refresh();
                commands.VerticalMagnificationCommand.Refresh();
            }));
        }

        /// <summary>
        /// チャート表示状態変更時
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void TChart_VisibleChanged(object sender, EventArgs e)
        {
            // Re-raised with this controller as the sender, so subscribers never see the chart
            // itself.
            if (VisibleChanged != null)
            {
                VisibleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// チャート表示直後
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="g">g</param>
        private void Chart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            // Plot-area bounds in pixels; the corner markers below are placed at its left and
            // right bottom corners.
            Rectangle bounds = profileChartControl.ChartControls.ChartBounds;
            int left = bounds.Left;
            int right = bounds.Right;
            int bottom = bounds.Bottom;


            // 比較縦範囲の上下範囲、表示中
            if (!comparisonAdjustmentController.IsUnderAdjustment
                && appSetting.ProfileChart.PaintComparisonAreaBounds
                && currentResult != null
                && currentResult.ComparisonProfile != null)
            {
                // The settings hold transparency in percent, while Color.FromArgb takes opacity
                // from 0 to 255. For example, 25 gives (int)(255 × 0.75) = 191.
                Color upperColor = Color.FromArgb((int)(255 * (1.0 - appSetting.ProfileChart.ComparisonUpperAreaAlpha / 100.0)), appSetting.ProfileChart.ComparisonUpperAreaColor);
                Color lowerColor = Color.FromArgb((int)(255 * (1.0 - appSetting.ProfileChart.ComparisonLowerAreaAlpha / 100.0)), appSetting.ProfileChart.ComparisonLowerAreaColor);

                // The bands are drawn between the two vertical cursor values. They are skipped
                // during an adjustment.
                ProfileComparisonChartDrawer.DrawArea(
                    g,
                    bounds,
                    chartControl.HorizontalAxis,
                    chartControl.VerticalAxis,
                    upperColor,
                    lowerColor,
                    currentResult,
                    currentResult.ComparisonProfile,
                    currentResult.ComparisonProfileShiftX,
                    chartCursors.VCursorLValue,
                    chartCursors.VCursorRValue);
            }

            // 基本プロフィールモードの計測図形の描画
            if (currentResult != null)
            {
                // Basic mode draws the basic figure on every paint. Comparison mode passes the
                // result to the comparison figure only while the subject overlay is visible: it
                // initializes the figure when first needed and uninitializes it once the overlay
                // is gone.
                switch (commands.ModeCommand.SelectedValue)
                {
                    case ProfileChartModeIndex.Basic:
                        this.basicProfileFigure.DrawChart(g, this.currentResult.XYCalibration.Unit, this.currentResult.ZCalibration.Unit);
                        break;
                    case ProfileChartModeIndex.Comparison:
                        // 比較線
                        if (resultComparisonLine != null && resultComparisonLine.Visible)
                        {
                            if (comparisonFigure.Initialized == false)
                            {
                                comparisonFigure.Initialize();
                            }
                            this.comparisonFigure.DrawChart(g, this.currentResult.XYCalibration.Unit, this.currentResult.ZCalibration.Unit, currentResult);
                        }
                        else
                        {
                            this.comparisonFigure.DrawChart(g, this.currentResult.XYCalibration.Unit, this.currentResult.ZCalibration.Unit, null);
                            if (comparisonFigure.Initialized == true)
                            {
                                comparisonFigure.Uninitialize();
                            }

                        }
                        break;
                }
            }

            // 水平カーソルの色で、チャート領域の左下と右下に目印を描く
            Size markerSize = M3DApplicationScale.GetProfileChartFigureDrawingSize(ProfileChartController.MarkSize);
            // The scaled marker size is halved so each marker is centred on its corner. For
            // example, with a scaled size of 10 × 10 it is drawn from 5 pixels left of and above
            // the corner.
            int xSize = markerSize.Width / 2;
            int ySize = markerSize.Height / 2;
            using (Brush brush = new SolidBrush(chartControl.HCursor1.Color))
            {
                var leftCenterDot = new Rectangle(left - xSize, bottom - ySize, markerSize.Width, markerSize.Height);
                // The left corner gets a filled circle and the right corner a filled square, both
                // in the first horizontal cursor's colour.
                g.GDIplusCanvas.FillEllipse(brush, leftCenterDot);
                g.FillRectangle(brush, right - xSize, bottom - ySize, markerSize.Width, markerSize.Height);

            }

            // プロフィールOFFモードの場合はサブコントローラの図形を無理やり出す
            if (commands.ShowMeasureFigureCommand.Checked &&
                commands.ModeCommand.SelectedValue == ProfileChartModeIndex.Basic && beforeSubController != null)
            {
                // The previous sub-controller's figure is drawn on top in Basic mode while the
                // measure figure is on.
                beforeSubController.DrawChart(g);
            }
        }

        /// <summary>
        /// 拡大
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void MagnifyCommand_Execute(object sender, EventArgs e)
        {
            // After magnifying, the view is moved to follow the profile line.
            chartOperator.Magnify(MagnifyRatio);
            // プロフィール表示位置に合わせて最適化を適用する
            chartOperator.ChaseProfileLine();
        }

        /// <summary>
        /// 縮小
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ReduceCommand_Execute(object sender, EventArgs e)
        {
            // Unlike Magnify, Reduce does not move the view to follow the profile line.
            chartOperator.Magnify(ReduceRatio);
        }

        /// <summary>
        /// 最適化
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OptimizeCommand_Execute(object sender, EventArgs e)
        {
            chartOperator.InitializeAxesRange(commands.OriginalRatioCommand.Checked);
        }

        /// <summary>
        /// 縦横比1:1
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OriginalRatioCommand_Execute(object sender, EventArgs e)
        {
            // 縦倍率を横倍率にそろえる（倍率は独立していませんが、ここだけ独立しているようにかけ、という仕様になっています）
            if (commands.OriginalRatioCommand.Checked)
            {
                // Turning the aspect lock on locks the axes immediately; turning it off leaves the
                // current axes as they are.
                chartOperator.LockAspectRatio();
            }

            // While the lock is on, the vertical magnification command is disabled, because the
            // vertical value follows the horizontal one.
            if (commands.OriginalRatioCommand.Checked)
            {
                commands.VerticalMagnificationCommand.Enabled = false;
            }
            else
            {
                commands.VerticalMagnificationCommand.Enabled = true;
            }
        }

        /// <summary>
        /// 横方向倍率
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void HorizontalMagnificationCommand_Execute(object sender, EventArgs e)
        {
            // With the aspect lock on, the vertical magnification is set to the same value, and
            // the view then follows the profile line.
            chartOperator.SetHorizontalMagnification(commands.HorizontalMagnificationCommand.Value);
            if (commands.OriginalRatioCommand.Checked)
            {
                chartOperator.SetVerticalMagnification(commands.HorizontalMagnificationCommand.Value);
                // プロフィール表示位置に合わせて最適化を適用する
                chartOperator.ChaseProfileLine();
            }
        }

        /// <summary>
        /// 縦方向倍率
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void VerticalMagnificationCommand_Execute(object sender, EventArgs e)
        {
            // Any vertical change moves the view to follow the profile line.
            chartOperator.SetVerticalMagnification(commands.VerticalMagnificationCommand.Value);
            // プロフィール表示位置に合わせて最適化を適用する
            chartOperator.ChaseProfileLine();
        }

        /// <summary>
        /// 表示倍率更新処理
        /// </summary>
        private void UpdateMagnification()
        {
            // Returns without touching the commands while the chart is hidden.
            if (!profileChartControl.ChartControls.Chart.Visible)
            {
                return;
            }

            // The handler is detached while the chart's value is written into the command, so the
            // write does not call back into SetHorizontalMagnification. The finally block
            // reattaches it even on failure.
            commands.HorizontalMagnificationCommand.Execute -= new EventHandler(HorizontalMagnificationCommand_Execute);
            try
            {
                commands.HorizontalMagnificationCommand.Value = chartOperator.GetHorizontalMagnification();
            }
            finally
            {
                commands.HorizontalMagnificationCommand.Execute += new EventHandler(HorizontalMagnificationCommand_Execute);
            }

            commands.VerticalMagnificationCommand.Execute -= new EventHandler(VerticalMagnificationCommand_Execute);
            try
            {
                double magnification;
                // With the aspect lock on, the vertical command shows the horizontal
                // magnification.
                if (commands.OriginalRatioCommand.Checked)
                {
                    magnification = chartOperator.GetHorizontalMagnification();
                }
                else
                {
                    magnification = chartOperator.GetVerticalMagnification();
                }
                commands.VerticalMagnificationCommand.Value = magnification;
            }
            finally
            {
                commands.VerticalMagnificationCommand.Execute += new EventHandler(VerticalMagnificationCommand_Execute);
            }
        }

        /// <summary>
        /// 粗さ曲線
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ShowRoughnessCurveCommand_Execute(object sender, EventArgs e)
        {
            // Only the show command is checked here, while SetRoughnessCurve also requires
            // RoughnessMeasurementEnableCommand. The next SetValue applies both conditions again.
            if (roughnessCurve != null)
            {
                roughnessCurve.Visible = commands.ShowRoughnessCurveCommand.Checked;
            }
        }

        /// <summary>
        /// うねり曲線
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ShowWavinessCurveCommand_Execute(object sender, EventArgs e)
        {
            // Same as for roughness: only the show command is checked here.
            if (wavinessCurve != null)
            {
                wavinessCurve.Visible = commands.ShowWavinessCurveCommand.Checked;
            }
        }

        /// <summary>
        /// 設定
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void SettingCommand_Execute(object sender, EventArgs e)
        {
            // Opens the settings for chart, cursor and extend profile. Changes come back through
            // the setting events attached in Initialize.
            ProfileChartSettingCtrler win = new ProfileChartSettingCtrler(AppProperties.M3DConfig.ProfileConfig.ExtendProfileMode);
            win.DoSetup(appSetting.ProfileChart, appSetting.ProfileCursor, appSetting.ExtendProfile, document);
        }

        /// <summary>
        /// プロフィールチャート機能設定通知に反映
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProfileRangeSetting_ValueChanged(object sender, EventArgs e)
        {
            ApplyChartRangeSetting();
        }

        /// <summary>
        /// プロフィールチャート設定を反映
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ProfileChartSetting_ValueChanged(object sender, EventArgs e)
        {
            ApplyChartSetting();
        }

        /// <summary>
        /// プロフィールカーソル設定を反映
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ProfileCursor_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            ApplyCursorSetting();
        }
        /// <summary>
        /// プロファイルチャートの範囲設定を適用する
        /// </summary>
        private void ApplyChartRangeSetting()
        {
            // Always shows the bounds stored in the chart settings, whether or not LockRange is
            // set.
            chartOperator.ShowBounds(appSetting.ProfileChart, commands.OriginalRatioCommand.Checked);
        }

        /// <summary>
        /// プロフィールチャート設定を反映
        /// </summary>
        private void ApplyChartSetting()
        {
            // The series at selectedIndex gets the bold width and all others the normal width.
            // With -1, every series is normal.
            for (int i = 0; i < chartControl.Chart.Series.Count; i++)
            {
                BaseLine line = (BaseLine)chartControl.Chart.Series[i];
                if (i == selectedIndex)
                {
                    line.LinePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(appSetting.ProfileChart.BoldLineWidth);
                }
                else
                {
                    line.LinePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(appSetting.ProfileChart.LineWidth);
                }
            }

            // One scaled font is applied to both axis label fonts and the legend.
            Font font = M3DApplicationScale.ScaleFont(appSetting.ProfileChart.Font);
            SetChartFont(profileChartControl.ChartControls.VerticalAxis.Labels.Font, font);
            SetChartFont(profileChartControl.ChartControls.HorizontalAxis.Labels.Font, font);
            SetChartFont(profileChartControl.ChartControls.Chart.Legend.Font, font);
        }

        /// <summary>
        /// プロフィールカーソル設定を反映
        /// </summary>
        private void ApplyCursorSetting()
        {
            // Vertical cursors share one colour and horizontal cursors another.
            ProfileCursorSetting cursorSetting = appSetting.ProfileCursor;
            chartControl.VCursor1.Color = cursorSetting.VerticalColor;
            chartControl.VCursor2.Color = cursorSetting.VerticalColor;
            chartControl.HCursor1.Color = cursorSetting.HorizontalColor;
            chartControl.HCursor2.Color = cursorSetting.HorizontalColor;

            // Width and step height colours go straight to their sub-controllers, whether or not
            // those modes are active.
            WidthController.Width1Color = cursorSetting.Width1Color;
            WidthController.Width2Color = cursorSetting.Width2Color;
            StepHighController.SetColor(cursorSetting.StepHighBaseColor, cursorSetting.StepHighMeasureColor);
        }

        /// <summary>
        /// チャートフォント
        /// </summary>
        /// <param name="_chartFont">チャートフォント</param>
        /// <param name="_font">フォント</param>
        private static void SetChartFont(ChartFont _chartFont, Font _font)
        {
            _chartFont.Name = _font.Name;
            // The cast truncates the size, so 9.75 pt becomes 9.
            _chartFont.Size = (int)_font.Size;
        }

        /// <summary>
        /// 表示桁数が変更された場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void preferences_NumberOfDecimalDigitsChanged(object sender, EventArgs e)
        {
            // Only an active sub-controller recalculates its displayed result. Basic and
            // Comparison modes do nothing here.
            if (activeSubController != null)
            {
                activeSubController.UpdateResult();
                chartOperator.Refresh();
            }
        }

        /// <summary>
        /// 比較プロファイルモードの初期化を行います。
        /// </summary>
        private void InitializeComparisonMode()
        {
            try
            {
                // Cursor captions are shown only when the auto-follow horizontal cursor mode is
                // visible.
                if (commands.HorizontalCursorCommands.AutoFollowModeVisible)
                {
                    chartCursors.CursorCaptionVisible = true;
                }

                // 表示する
                windowController.Palettes.D2ProfileControl.ShowValueControl(ProfileChartModeIndex.Comparison);
                windowController.Palettes.D3ProfileControl.ShowValueControl(ProfileChartModeIndex.Comparison);

                // The parallel-lines and new-baseline commands stay disabled for the whole of
                // comparison mode and are enabled again in UninitializeComparisonMode.
                d2ProfileCommands.ParallelLinesCommand.Enabled = false;
                d2ProfileCommands.SetNewBaseLineCommand.Enabled = false;

                // Command enabling is set before any notification, based on whether a comparison
                // profile is registered.
                UpdateComparisionControlEnable();

                
                // ComparisonProfileChanged is raised when there is a current result and either a
                // registered comparison profile or no comparison profile on the result itself.
                // With no current result nothing is raised.
                if (currentResult != null && state.ComparisonProfile != null)
                {
                    if (ComparisonProfileChanged != null)
                    {
                        ComparisonProfileChanged(this, EventArgs.Empty);
                    }
                }
                else if (currentResult != null && currentResult.ComparisonProfile == null)
                {
                    if (ComparisonProfileChanged != null)
                    {
                        ComparisonProfileChanged(this, EventArgs.Empty);
                    }
                }

                // The horizontal cursor settings saved when comparison mode was last left are
                // restored, but the cursor mode currently chosen is kept.
                HorizontalCursorModeInfo info = state.ComparisonProfileHCursorModeInfo;
                info.Mode = chartCursors.HCursorModeInfo.Mode;
                chartCursors.HCursorModeInfo = info;

                // ガイドメッセージ
                UpdateComparisonGuideMessage();
            }
            finally
            {
                // Set in finally so the flag marks comparison mode even if a step above throws.
                // The next switch then still runs UninitializeComparisonMode.
                isComparisonMode = true;
            }
        }

        /// <summary>
        /// 比較プロファイルモードの後始末を行います。
        /// </summary>
        private void UninitializeComparisonMode()
        {
            // The flag is cleared first, before any event raised below can read it.
            isComparisonMode = false;

            if (comparisonAdjustmentController.IsUnderAdjustment)
            {
                comparisonAdjustmentController.End();
            }
            

            // The subject overlay is removed from the chart and disposed, and the legend hidden,
            // only when one exists.
            if (resultComparisonLine != null)
            {
                chartControl.Chart.Series.Remove(resultComparisonLine);

                resultComparisonLine.Dispose();
                resultComparisonLine = null;

                ShowLegend = false;
                chartOperator.Invalidate();
            }

            chartCursors.CursorCaptionVisible = false;

            // 非表示に戻す
            windowController.Palettes.D2ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);
            windowController.Palettes.D3ProfileControl.ShowValueControl(ProfileChartModeIndex.Basic);

            d2ProfileCommands.ParallelLinesCommand.Enabled = true;
            // New baseline is enabled only while parallel lines is checked.
            d2ProfileCommands.SetNewBaseLineCommand.Enabled = d2ProfileCommands.ParallelLinesCommand.Checked;

            // Raised when there is a current result with either a registered comparison profile or
            // a comparison profile of its own.
            if (currentResult != null && state.ComparisonProfile != null)
            {
                if (ComparisonProfileChanged != null)
                {
                    ComparisonProfileChanged(this, EventArgs.Empty);
                }
            }
            else if (currentResult != null && currentResult.ComparisonProfile != null)
            {
                if (ComparisonProfileChanged != null)
                {
                    ComparisonProfileChanged(this, EventArgs.Empty);
                }
            }
            

            // Comparison-mode cursor settings are saved into state for the next
            // InitializeComparisonMode. The cursors then go back to the default info for their
            // mode; modes other than MaxMin and AutoFollow become Free.
            state.ComparisonProfileHCursorModeInfo = chartCursors.HCursorModeInfo;
            switch (chartCursors.HCursorModeInfo.Mode)
            {
                case HorizontalCursorMode.MaxMin:
                    chartCursors.HCursorModeInfo = HorizontalCursorModeInfo.DefaultMaxMin;
                    break;
                case HorizontalCursorMode.AutoFollow:
                    chartCursors.HCursorModeInfo = HorizontalCursorModeInfo.DefaultAutoFollow;
                    break;
                default:
                    chartCursors.HCursorModeInfo = HorizontalCursorModeInfo.Free;
                    break;
            }

            // The comparison figure is always uninitialized when leaving comparison mode.
            comparisonFigure.Uninitialize();
        }

        /// <summary>
        /// 比較プロファイルガイドのメッセージを更新します。
        /// </summary>
        private void UpdateComparisonGuideMessage()
        {
            // The message follows the comparison workflow: no registered profile, adjusting the
            // basis, or finished.
            string message = "";
            if (state.ComparisonProfile == null)
            {
                message = MessageResource.ProfileComparisonFirstStep;
            }
            else if (commands.ProfileComparisonCommands.AdjustBasisPosition.Checked)
            {
                message = MessageResource.ProfileComparisonAdjustBasisStep;
            }
            else
            {
                message = MessageResource.ProfileComparisonLastStep;
            }
            this.profileChartControl.ProfileMeasurementControls.ShowComparisonMessage(message);
        }

        /// <summary>
        /// 比較プロファイルモードのコマンドの制御を更新します。
        /// </summary>
        private void UpdateComparisionControlEnable()
        {
            // During an adjustment the register, lock, fixed-width and horizontal cursor commands
            // are disabled, while AdjustBasisPosition keeps its state.
            if (comparisonAdjustmentController.IsUnderAdjustment)
            {
                commands.ProfileComparisonCommands.RegisterBasisCommand.Enabled = false;
                commands.ProfileComparisonCommands.LockBasisCommand.Enabled = false;
                commands.VCursorFixedWidthCommand.Enabled = false;
                commands.HorizontalCursorCommands.Enabled = false;
            }
            else
            {
                // Register is allowed only while the basis is unlocked. Lock and adjust need a
                // registered comparison profile.
                commands.ProfileComparisonCommands.RegisterBasisCommand.Enabled = !commands.ProfileComparisonCommands.LockBasisCommand.Checked;
                commands.ProfileComparisonCommands.LockBasisCommand.Enabled = state.ComparisonProfile != null;
                commands.ProfileComparisonCommands.AdjustBasisPosition.Enabled = state.ComparisonProfile != null;
                commands.VCursorFixedWidthCommand.Enabled = true;
                commands.HorizontalCursorCommands.Enabled = true;
                chartCursors.UpdateHCursorControls();
            }
        }

        #region command execute
        /// <summary>
        /// 比較プロファイルに設定します。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void RegisterComparisonBasisCommand_Execute(object sender, EventArgs e)
        {
            // The current result becomes the basis with zero shift. With no current result this
            // registers null, which disables lock and adjust.
            state.ComparisonProfile = currentResult;
            state.ComparisonProfileShiftX = 0.0;
            state.ComparisonProfileShiftY = 0.0;

            UpdateComparisionControlEnable();

            if (ComparisonProfileChanged != null)
            {
                ComparisonProfileChanged(this, EventArgs.Empty);
            }

            UpdateComparisonGuideMessage();
        }

        /// <summary>
        /// 比較プロファイルの比較位置をロックします。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void LockComparisonBasisCommand_Execute(object sender, System.EventArgs e)
        {
            // While the basis is locked, the register command cannot replace it.
            commands.ProfileComparisonCommands.RegisterBasisCommand.Enabled =
                !commands.ProfileComparisonCommands.LockBasisCommand.Checked;
        }


        /// <summary>
        /// 比較位置調整開始
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void AdjustComparisonPosition_Execute(object sender, EventArgs e)
        {
            // Checking the command starts an adjustment of the current result against the
            // registered basis and its stored shifts. The chart takes focus, presumably for
            // keyboard input during the adjustment.
            if (commands.ProfileComparisonCommands.AdjustBasisPosition.Checked)
            {
                if (ComparisonProfileChanged != null)
                {
                    ComparisonProfileChanged(this, EventArgs.Empty);
                }
                // The shifts passed in are in the comparison profile's units, as
                // SetBasisPositionCommand_Execute stores them.
                comparisonAdjustmentController.Begin(
                    currentResult,
                    state.ComparisonProfile,
                    state.ComparisonProfileShiftX,
                    state.ComparisonProfileShiftY);

                UpdateComparisionControlEnable();
                chartControl.Chart.Focus();

            }
            else
            {
                // Unchecking the command without an adjustment running changes nothing, and the
                // guide message is not updated.
                if (!comparisonAdjustmentController.IsUnderAdjustment)
                {
                    return;
                }

                comparisonAdjustmentController.End();
            }

            UpdateComparisonGuideMessage();
        }

        /// <summary>
        /// 比較プロファイルの位置設定する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void SetBasisPositionCommand_Execute(object sender, EventArgs e)
        {
            // AdjustBasisPosition is unchecked whether or not Set succeeded; the shifts are stored
            // only on success.
            bool success = comparisonAdjustmentController.Set();
            commands.ProfileComparisonCommands.AdjustBasisPosition.Checked = false;

            if (success)
            {
                // The shifts are stored in the comparison profile's own units. SetComparisonLine
                // converts them into the displayed result's units when drawing.
                double shiftX = Calibration.Convert(
                    comparisonAdjustmentController.ShiftX,
                    comparisonAdjustmentController.XCalibration.Unit,
                    state.ComparisonProfile.XYCalibration.Unit);

                state.ComparisonProfileShiftX = shiftX;

                double shiftY = Calibration.Convert(
                    comparisonAdjustmentController.ShiftY,
                    comparisonAdjustmentController.YCalibration.Unit,
                    state.ComparisonProfile.ZCalibration.Unit);

                state.ComparisonProfileShiftY = shiftY;
            }
        }


        /// <summary>
        /// 比較プロファイルの位置をリセットする
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ResetBasisPositionCommand_Execute(object sender, EventArgs e)
        {
            // Resets the position inside the adjustment; nothing is written to state until Set
            // succeeds.
            comparisonAdjustmentController.Reset();
        }

        /// <summary>
        /// 比較プロファイルの位置の設定モードを終了する時の処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void comparisonAdjustmentController_EndAdjustment(object sender, EventArgs e)
        {
            // Unchecks the adjust command if the adjustment ended some other way, for example
            // through SetCurrentProfileResult.
            if (commands.ProfileComparisonCommands.AdjustBasisPosition.Checked)
            {
                commands.ProfileComparisonCommands.AdjustBasisPosition.Checked = false;
            }

            if (isComparisonMode)
            {
                // AdjustBasisPosition.Checked = falseになると必ずAdjustComparisonPosition_Executeが呼ばれて
                // その時にisComparisonModeは本来のタイミングでfalseになって、一番下のelseに入るはずだが
                // falseにならないうちにComparisonProfileChangedイベントを発生させて描画させなければならない
                chartControl.Chart.BeginInvoke((MethodInvoker)(() =>
                {
                    // The posted action is skipped if the controller was disposed before it ran.
                    if (this.IsDisposed) return;

                    if (ComparisonProfileChanged != null)
                    {
                        ComparisonProfileChanged(this, EventArgs.Empty);
                    }

                    UpdateComparisionControlEnable();

                }));
            }
            else
            {
                // Outside comparison mode only the command enabling is updated, immediately.
                UpdateComparisionControlEnable();
            }
        }

        #endregion

        /// <summary>
        /// プロファイル線を新規作成します
        /// </summary>
        /// <returns>プロファイル線</returns>
        private BaseLine CreateChartLine()
        {
            // Every series comes from the configured line style, so profile, comparison, roughness
            // and waviness lines all share it.
            return AppProperties.M3DConfig.ProfileConfig.ChartLineStyle.CreateLine();
        }

        #endregion


        #region プロフィールCSVの入出力

        /// <summary>
        /// CSV保存可否を更新します。
        /// </summary>
        protected void UpdateCsvEnabled()
        {
            // Called after every change of the current result and mode, so the command follows
            // CanSaveCsv.
            commands.SaveProfileCsvCommand.Enabled = CanSaveCsv;
        }

        /// <summary>
        /// プロフィールチャートをCSVへ保存します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">オプション引数</param>
        protected virtual void SaveProfileCsvCommand_Execute(object sender, EventArgs e)
        {
            // The setting controller is disposed before the file dialog opens. A false result from
            // SetCondition ends the save without writing anything.
            using (ProfileCsvSettingController csvSettingController = new ProfileCsvSettingController(
                document,
                appSetting.ProfileCsv,
                appSetting.ProfileChart,
                appSetting.Preferences.NumberOfDecimalDigits))
            {
                if (!csvSettingController.SetCondition(currentResult))
                {
                    return;
                }
            }

            using (ProfileCsvOutputter outputter = new ProfileCsvOutputter(appSetting.ProfileCsv))
            {
                // The shared dialog's file name is cleared so the previous name is not offered
                // again.
                SaveFileDialog dialog = windowController.MainForm.SaveCsvDialog;
                dialog.FileName = string.Empty;
                if (MiraTo.M3DUI.ShowFileDialogInvoker.ShowDialog(dialog) == DialogResult.OK)
                {
                    try
                    {
                        outputter.SaveCsv(dialog.FileName, document, currentResult);
                    }
                    catch (Exception exception)
                    {
                        // Write failures are logged and reported to the user, not rethrown.
                        TraceLog.WriteExceptionInfo(exception);
                        M3DMessageBox.Show(MessageResource.SaveFileFailed, MessageResource.Error);
                    }
                }
            }
        }

        /// <summary>
        /// ファイル出力の実行イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SaveChartImageCommand_Execute(object sender, EventArgs e)
        {
            // Uses the main form's shared image dialog, with its file name cleared first.
            SaveFileDialog dialog = windowController.MainForm.SaveImageDialog;
            dialog.FileName = string.Empty;
            if (MiraTo.M3DUI.ShowFileDialogInvoker.ShowDialog(dialog, (Form)windowController.MainForm) == DialogResult.OK)
            {
                // The wait cursor is set back to the default in finally, even if the save fails.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The image from GetImage is disposed once it has been saved.
                    using (Image image = GetImage())
                    {
                        try
                        {
                            ImageFile file = new ImageFile(image);
                            file.Save(dialog.FileName);
                        }
                        catch (Exception exception)
                        {
                            TraceLog.WriteExceptionInfo(exception);
                            M3DMessageBox.Show(MessageResource.SaveFileFailed, MessageResource.Error);
                        }
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// プロフィールチャートのコピー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyChartCommand_Execute(object sender, EventArgs e)
        {
            try
            {
                // A clipboard failure is only logged; no message is shown.
                Clipboard.SetDataObject(GetImage());
            }
            catch (Exception exception)
            {
                TraceLog.WriteExceptionInfo(exception);
            }
        }
        #endregion
        

        #region field

        /// <summary>
        /// チャートプロファイル線マーカのサイズ
        /// </summary>
        private static readonly Size MarkSize = new Size(10, 10);

        /// <summary>
        /// チャートプロファイル線の色
        /// </summary>
        private static Color[] lineColors =
            { Color.Navy, Color.Fuchsia, Color.Green, Color.Blue, Color.Red, Color.Lime, Color.Teal, Color.Olive, Color.Purple, Color.Aqua };

        /// <summary>
        /// チャートプロファイル線のハイライトの色
        /// </summary>
        private static Color lineHighlightColor = Color.Orange;
        #endregion

        


    }
}
