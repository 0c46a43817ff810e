/*
 * Builds and runs the main window of the 3D measurement application and joins its application-wide
 * commands to the open documents. The constructor loads settings and gets the window, palettes and
 * command set from the window controller; Run then wires events and commands in Setup and
 * SpecialSetup before the message loop starts. Each opened file becomes a D3MeasurementDocument
 * with its own window, ControllerSet and DataEditController, all registered in the
 * DocumentManager, whose current document and mode drive UpdateCommands. Closing the main window
 * asks to save each document and writes the settings; Dispose then releases documents and the
 * window, and starts a new process when a restart was requested.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Logging;

using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.App.ProtectKey;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.D3View.OperationDevice;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.Edit;
using MiraTo.M3DApp.Edit.OptoCombCurvedSurfaceCorrection;
using MiraTo.M3DApp.Edit.OptoCombFilter;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.Edit.OptoComb;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 3次元測定部のメインコントローラーです。
	/// </summary>
	/// <remarks>
	/// Creates the main window through the factory set in M3DFactory, and joins every command of
	/// the main window's menus and palettes to the documents, their controllers and the forms
	/// that carry each job out. The per-document view and measurement commands are joined by the
	/// document's IControllerSet; this class joins the application-wide ones.
	/// </remarks>
	public class MainController : IMainController
	{
		#region 定数

		/// <summary>
		/// The protect key is checked again every 10 minutes, and a missing key is an error after
		/// a further 5 minutes.
		/// </summary>
		private const int ProtectKeyAvailableTime = 10 * 60 * 1000;
		/// <summary>
		/// 10 * 60 * 1000 = 600,000 ms and 5 * 60 * 1000 = 300,000 ms; BeginWatchProtectKey passes
		/// both to ProtectKeyWatcher.BeginWatch.
		/// </summary>
		private const int ProtectKeyAvailableExtensionTime = 5 * 60 * 1000;

		#endregion

		#region static

		/// <summary>
		/// アプリケーションビュー(言語・表示倍率)の変更を可能にするか
		/// </summary>
		public static bool ChangeApplicationViewEnable { get; set; } = true;

		/// <summary>
		/// 起動前の準備を行います。
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		public static void PrepareApplication(CommandLineArgs _args)
		{
			// The trace log is written only when /log is given, to the user's local application
			// data folder.
			if (_args.OutputLog)
			{
				// LocalUserAppDataPath is a per-user, per-application folder, so each user gets a
				// separate M3D.log.
				M3DLogInitializer.InitializeFile(Path.Combine(Application.LocalUserAppDataPath, "M3D.log"));
			}
			// Any exception not caught on the UI thread ends here: it is logged and shown, and the
			// message loop keeps running rather than the process ending.
			Application.ThreadException += (sender, e) =>
			{
				TraceLog.WriteExceptionInfo(e.Exception);
				M3DMessageBox.Show(e.Exception.Message, MessageResource.Error);
			};
		}

		#endregion

		#region フィールド

		/// <summary>
		/// Kept for MainForm_Load, which opens the files named on the command line.
		/// </summary>
		private readonly CommandLineArgs args;
		/// <summary>
		/// The start conditions may each be null; AddDocument and CreateD3ViewInitParameter then
		/// keep the document's defaults.
		/// </summary>
		private readonly IDocumentCondition initDocViewCondition;
		private readonly ID3ViewCondition initD3ViewCondition;
		private readonly ID2ViewCondition initD2ViewCondition;

		private readonly IM3DFactory factory;
		/// <summary>
		/// The same object as MainForm below, seen through its interface; MainForm casts it to Form
		/// for the WinForms calls.
		/// </summary>
		private readonly IMainForm mainForm;
		private readonly CommandSet commands;
		private readonly IPaletteSet paletteSet;
		private readonly DocumentManager documentManager;
		/// <summary>
		/// Owns the main window and palettes; also lays out the sub windows and toggles the profile
		/// chart and result list.
		/// </summary>
		private readonly WindowController windowController;
		/// <summary>
		/// Reloaded in the constructor and saved when the main window closes (and after the number
		/// settings), so edits made through the dialogs persist only through those saves.
		/// </summary>
		private readonly ApplicationSetting appSetting;
		private readonly ApplicationState appState;
		/// <summary>
		/// Maps each document window to its entry in the main window's document menu; its Added and
		/// Removed events, hooked in Setup, keep the menu in step.
		/// </summary>
		private readonly DocumentMenuTable documentMenuTable = new DocumentMenuTable();
		// The height distortion correction's setting holds no dialog setting of its own: its place is kept here.
		private readonly DataEditDialogSettings dataEditDialogSettings = new DataEditDialogSettings();

		/// <summary>
		/// Null until InitializeProfileMeasurementConditionController is called, normally by a
		/// derived class in SpecialSetup.
		/// </summary>
		private ProfileMeasurementConditionController profileMeasurementConditionController;
		private ProtectKeyWatcher protectKeyWatcher;
		/// <summary>
		/// Set by Reboote, cleared when a close is cancelled in MainForm_FormClosing, and read by
		/// Dispose to start the new process.
		/// </summary>
		private bool rebooting;
		/// <summary>
		/// Guards Dispose against running twice and tells the document windows' close handlers to
		/// skip their own clean-up while Dispose removes them.
		/// </summary>
		private bool disposed;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_args">コマンドライン引数</param>
		/// <param name="_initDocViewCondition">初期の画面表示状態</param>
		/// <param name="_initD3ViewCondition">3D画面の初期表示パラメータ</param>
		/// <param name="_initD2ViewCondition">2D画面の初期表示パラメータ</param>
		public MainController(CommandLineArgs _args, IDocumentCondition _initDocViewCondition, ID3ViewCondition _initD3ViewCondition, ID2ViewCondition _initD2ViewCondition)
		{
			this.args = _args;
			this.initDocViewCondition = _initDocViewCondition;
			this.initD3ViewCondition = _initD3ViewCondition;
			this.initD2ViewCondition = _initD2ViewCondition;

			// All windows, dialogs and edit controllers come from this factory, so a different
			// factory changes them without touching this class.
			this.factory = M3DFactory.Instance;

			// The application setting is reloaded from storage before anything reads it; the
			// application state comes from the shared settings store below.
			this.appSetting = this.factory.CreateApplicationSetting();
			this.appSetting.Reload();
			this.appState = this.factory.CreateApplicationState();
			// Each use of the settings store creates a new wrapper, reloads it and disposes it, so
			// every reader sees what the last writer saved.
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				this.appState.Read(settings);
				// The decimal digits are made global here before any document opens, so values are
				// formatted with the saved digits from the start.
				MeasurementValueStringMaker.SetDecimalDigits(settings.DecimalDigits);
			}

			// The window controller owns the main window and its palettes, which it builds through
			// the same factory (CreateMainForm, CreatePaletteSet); the other controllers reach them
			// through it as well.
			this.documentManager = new DocumentManager();
			// The window controller must exist before the next three lines, which take the main
			// window, palettes and commands from it.
			this.windowController = this.factory.CreateWindowController(this.documentManager);
			this.mainForm = this.windowController.MainForm;
			this.paletteSet = this.windowController.Palettes;
			// The cast to the concrete CommandSet gives the grouped command sets (file, edit,
			// measure, view, window, help) that the Join methods wire.
			this.commands = (CommandSet)this.mainForm.CommandSet;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// メインフォーム
		/// </summary>
		protected Form MainForm
		{
			// Cast from IMainForm, which assumes the factory's main window is a Form.
			get { return (Form)this.mainForm; }
		}

		/// <summary>
		/// プロファイル測定条件のコントローラー(InitializeProfileMeasurementConditionController の後に有効)
		/// </summary>
		protected ProfileMeasurementConditionController ProfileMeasurementConditionController
		{
			// Returns null before InitializeProfileMeasurementConditionController has run.
			get { return this.profileMeasurementConditionController; }
		}

		#endregion

		#region メソッド

		/// <summary>
		/// メインフォームを表示し、閉じられるまでメッセージループを実行します。
		/// </summary>
		public void Run()
		{
			// Setup and SpecialSetup run before the message loop so every command and event is
			// wired before the window loads; Application.Run returns once the main window has
			// closed.
			this.Setup();
			this.SpecialSetup();
			Application.Run(this.MainForm);
		}

		/// <summary>
		/// 付加機能側の初期化(派生クラスで拡張します)。
		/// </summary>
		protected virtual void SpecialSetup()
		{
		}

		/// <summary>
		/// プロファイル測定条件のコントローラーを生成します。
		/// </summary>
		protected void InitializeProfileMeasurementConditionController()
		{
			// Creating it only once makes repeated calls do nothing, so a second controller is
			// never hooked to the same profile chart commands.
			if (this.profileMeasurementConditionController == null)
			{
				this.profileMeasurementConditionController = new ProfileMeasurementConditionController(this.documentManager, this.commands.ProfileChartCommands);
			}
		}

		/// <summary>
		/// プロテクトキーの監視を開始します。
		/// </summary>
		protected void BeginWatchProtectKey(ProtectKeyWatcher _watcher)
		{
			// Any earlier watcher is unhooked and disposed first, so only one watcher raises
			// events at a time.
			this.EndWatchProtectKey();
			this.protectKeyWatcher = _watcher;
			this.protectKeyWatcher.NoProtectKeyWarning += this.ProtectKeyWatcher_NoProtectKeyWarning;
			this.protectKeyWatcher.NoProtectKeyError += this.ProtectKeyWatcher_NoProtectKeyError;
			// From here the watcher raises NoProtectKeyWarning or NoProtectKeyError, handled in
			// the protect key region below.
			this.protectKeyWatcher.BeginWatch(ProtectKeyAvailableTime, ProtectKeyAvailableExtensionTime);
		}

		/// <summary>
		/// Unhooks and disposes the current watcher; with none, it does nothing, so the close,
		/// error and Dispose paths may each call it.
		/// </summary>
		private void EndWatchProtectKey()
		{
			if (this.protectKeyWatcher != null)
			{
				this.protectKeyWatcher.NoProtectKeyWarning -= this.ProtectKeyWatcher_NoProtectKeyWarning;
				this.protectKeyWatcher.NoProtectKeyError -= this.ProtectKeyWatcher_NoProtectKeyError;
				this.protectKeyWatcher.Dispose();
				this.protectKeyWatcher = null;
			}
		}

		/// <summary>
		/// 言語を切り替えて再起動します(派生クラスで言語の保存先を決めます)。
		/// </summary>
		protected virtual void RebooteForLanguage(LanguageType newLanguage)
		{
			// The base class only restarts; the new language has to be stored by a derived class
			// before it calls this.
			this.Reboote();
		}

		/// <summary>
		/// アプリケーションを再起動します。
		/// </summary>
		protected void Reboote()
		{
			// The main window is closed first so the settings are saved before the new process
			// reads them; the new process is started once the message loop has ended.
			this.rebooting = true;
			// Close runs MainForm_FormClosing, which may be cancelled by the save prompt; that
			// path clears rebooting, so no restart happens.
			this.MainForm.Close();
		}

		/// <summary>
		/// 破棄します。
		/// </summary>
		public virtual void Dispose()
		{
			// Repeat calls return at once, so documents and the window are released only once.
			if (this.disposed)
			{
				return;
			}
			this.disposed = true;

			this.EndWatchProtectKey();
			// Documents are removed here while disposed is already true, so the Closed handlers
			// added in AddDocument do not remove them a second time.
			foreach (IDocumentForm docForm in this.documentManager.DocumentForms)
			{
				this.documentManager.Remove(docForm);
			}
			this.MainForm.Dispose();

			if (this.rebooting)
			{
				// Argument 0 is the executable path, so the join starts at index 1; for example
				// "app.exe /log a.tdv" restarts with "/log a.tdv".
				Process.Start(Application.ExecutablePath, string.Join(" ", Environment.GetCommandLineArgs(), 1, Environment.GetCommandLineArgs().Length - 1));
			}
		}

		#endregion

		#region 起動処理

		/// <summary>
		/// メインフォームとコマンドを結び付けます。
		/// </summary>
		private void Setup()
		{
			Form form = this.MainForm;
			// Title and icon come from the configuration; with no icon configured the form keeps
			// its own.
			form.Text = AppProperties.M3DConfig.ApplicationTitle;
			if (AppProperties.M3DConfig.ApplicationIcon != null)
			{
				form.Icon = AppProperties.M3DConfig.ApplicationIcon;
			}
			// Load restores the saved bounds and opens the command-line files; FormClosing asks to
			// save and writes the settings; FormClosed stops the protect key watch;
			// MdiChildActivate tracks the current document.
			form.Load += this.MainForm_Load;
			form.FormClosing += this.MainForm_FormClosing;
			form.FormClosed += this.MainForm_FormClosed;
			form.MdiChildActivate += this.MainForm_MdiChildActivate;
			// The 3D mouse reads the main window's messages; without a device it stays off.
			D3ViewOperationDeviceManager.Initialize(new MainWrapperWindow(form, Application.ProductName));

			// The palettes bind to the commands before the Join methods, so both the menus and the
			// palettes share the handlers added below.
			this.paletteSet.BindCommands();

			this.JoinMenuCommands();
			this.JoinFileCommands();
			this.JoinEditCommands();
			this.JoinMeasureCommands();
			this.JoinViewCommands();
			this.JoinWindowCommands();
			this.JoinHelpCommands();

			// No document exists yet; documents are added only from MainForm_Load onward, after
			// these handlers are in place.
			this.documentMenuTable.Added += (sender, e) =>
			{
				var ev = (DocumentMenuTable.DocumentMenuTableEventArgs)e;
				this.mainForm.AddDocumentMenu(ev.Value);
			};
			this.documentMenuTable.Removed += (sender, e) =>
			{
				var ev = (DocumentMenuTable.DocumentMenuTableEventArgs)e;
				this.mainForm.RemoveDocumentMenu(ev.Value);
			};
			// A change of current document or of measurement mode re-runs UpdateCommands, so the
			// enabled states follow the active window.
			this.documentManager.CurrentDocumentChanged += (sender, e) => this.UpdateCommands();
			this.documentManager.CurrentModeChanged += (sender, e) => this.UpdateCommands();

			// Fills the recent file menu and sets the first enabled state with no document open.
			this.UpdateRecentFileMenu();
			this.UpdateCommands();
		}

		/// <summary>
		/// メインフォームのロード時の処理です。
		/// </summary>
		protected virtual void MainForm_Load(object sender, EventArgs e)
		{
			// SetDefaultBounds runs first, so the window keeps the default bounds whenever nothing
			// was saved.
			MainForm form = (MainForm)this.mainForm;
			form.SetDefaultBounds();
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				// A saved size of zero means none was saved yet, so the default bounds stay.
				if (!settings.MainFormSize.IsEmpty)
				{
					form.Location = settings.MainFormLocation;
					form.Size = settings.MainFormSize;
				}
				// A saved minimized state is ignored, so the application never starts minimized; a
				// missing state keeps the default.
				if (settings.MainFormWindowState.HasValue && settings.MainFormWindowState.Value != FormWindowState.Minimized)
				{
					form.WindowState = settings.MainFormWindowState.Value;
				}
			}

			// Command-line files open after the bounds are set; each one that fails to load leaves
			// the recent files (OpenDocument).
			foreach (string fileName in this.args.OpenFileNames)
			{
				this.OpenDocument(fileName);
			}
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Every document that needs saving is asked for in turn; Cancel keeps the window open.
			foreach (IDocumentForm docForm in this.documentManager.DocumentForms)
			{
				// ConfirmSave returns false on Cancel or on a failed or cancelled save; the first
				// such document stops the close, and the rest are not asked.
				if (!this.ConfirmSave(docForm))
				{
					e.Cancel = true;
					// A cancelled close also cancels a pending restart, so Dispose later starts no
					// new process.
					this.rebooting = false;
					return;
				}
			}

			Form form = this.MainForm;
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				settings.MainFormWindowState = form.WindowState;
				// When maximized or minimized, RestoreBounds gives the normal size and place, so
				// the next start restores those instead of the maximized size.
				Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
				settings.MainFormLocation = bounds.Location;
				settings.MainFormSize = bounds.Size;
				// The application state and window bounds are saved together in one store, then
				// the application setting in its own store.
				this.appState.Write(settings);
				settings.Save();
			}
			this.appSetting.Save();
		}

		private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The watch ends as soon as the window has closed, so no protect key message appears
			// over a closed window.
			this.EndWatchProtectKey();
		}

		private void MainForm_MdiChildActivate(object sender, EventArgs e)
		{
			// ActiveMdiChild is null when no child is active; it then matches no document form and
			// the current form stays as it was.
			Form child = this.MainForm.ActiveMdiChild;
			foreach (IDocumentForm docForm in this.documentManager.DocumentForms)
			{
				if (docForm.AsForm == child)
				{
					// Setting CurrentForm raises CurrentDocumentChanged, which updates the
					// commands (see Setup).
					this.documentManager.CurrentForm = docForm;
					return;
				}
			}
		}

		#endregion

		#region プロテクトキー

		private void ProtectKeyWatcher_NoProtectKeyWarning(object sender, EventArgs e)
		{
			// The warning only informs; the window stays open until the error arrives.
			M3DMessageBox.Show(this.MainForm, string.Format(MessageResource.HaspCheckError, AppProperties.M3DConfig.ApplicationTitle), MessageResource.Error);
		}

		private void ProtectKeyWatcher_NoProtectKeyError(object sender, EventArgs e)
		{
			// The watcher stays in the error state, so it is ended before the message, which
			// would otherwise be raised again on every idle.
			this.EndWatchProtectKey();
			M3DMessageBox.Show(this.MainForm, string.Format(MessageResource.HaspCheckError, AppProperties.M3DConfig.ApplicationTitle), MessageResource.Error);
			// Closing runs the usual save prompts; if the user cancels one, the window stays open
			// with the watch already ended.
			this.MainForm.Close();
		}

		#endregion

		#region コマンドの結合

		/// <summary>
		/// メニューを開くとき、その項目の有効状態を更新します。
		/// </summary>
		private void JoinMenuCommands()
		{
			// Each top-level menu's Execute runs when it opens, so its items show the current
			// enabled state even if a change raised no event.
			MenuCommandSet menu = this.commands.MenuCommands;
			menu.FileCommand.Execute += (sender, e) => this.UpdateCommands();
			menu.EditCommand.Execute += (sender, e) => this.UpdateCommands();
			menu.DataProcessCommand.Execute += (sender, e) => this.UpdateCommands();
			menu.MeasureCommand.Execute += (sender, e) => this.UpdateCommands();
			menu.ViewCommand.Execute += (sender, e) => this.UpdateCommands();
			menu.WindowCommand.Execute += (sender, e) => this.UpdateCommands();
			menu.HelpCommand.Execute += (sender, e) => this.UpdateCommands();
		}

		private void JoinFileCommands()
		{
			FileCommandSet file = this.commands.FileCommands;
			file.OpenCommand.Execute += this.OpenCommand_Execute;
			// Save reuses the file name when it is a Tdv file; Save As always asks for a name (see
			// SaveDocument).
			file.SaveCommand.Execute += (sender, e) => this.SaveDocument(this.documentManager.CurrentForm, false);
			file.SaveAsCommand.Execute += (sender, e) => this.SaveDocument(this.documentManager.CurrentForm, true);
			// Closing goes through the document window's own FormClosing and Closed handlers,
			// which ask to save and remove the document.
			file.CloseCommand.Execute += (sender, e) => this.CloseDocument(this.documentManager.CurrentForm);
			file.SaveImageCommand.Execute += this.SaveImageCommand_Execute;
			file.InformationCommand.Execute += this.InformationCommand_Execute;
			// Opening the recent files submenu rebuilds it from the application setting.
			file.RecentFilesCommand.Execute += (sender, e) => this.UpdateRecentFileMenu();
			file.ExitCommand.Execute += (sender, e) => this.MainForm.Close();
			// ExportToExcelCommand is joined by each measurement controller that writes a report
			// (PointHeightController, ProfileController, ...), and the result list's SaveCsvCommand
			// and AddCommand by MeasurementResultListController; here only their enabled state is
			// kept (UpdateCommands).
		}

		private void JoinEditCommands()
		{
			EditCommandSet edit = this.commands.EditCommands;
			// Each edit command works on the current document; UpdateCommands enables them only
			// when a document is open and the application is not browse-only.
			edit.BaseHeightCommand.Execute += this.BaseHeightCommand_Execute;
			edit.ZCorrectionCommand.Execute += this.ZCorrectionCommand_Execute;
			edit.LevelCorrectCommand.Execute += (sender, e) =>
			{
				// The level correction takes both its own setting and the measurement result label
				// setting before its form is shown.
				var controller = this.factory.CreateLevelCorrectionController();
				controller.SetSetting(this.appSetting.LevelCorrection, this.appSetting.MeasurementResultLabel);
				this.ShowEditForm((Form)this.factory.CreateLevelCorrectionForm(), controller, this.appSetting.LevelCorrection.DialogSetting);
			};
			// Smoothing and noise cut take no setting; only their dialog settings (placement) come
			// from the application setting.
			edit.SmoothingCommand.Execute += (sender, e) => this.ShowEditForm(
				(Form)this.factory.CreateSmoothingForm(), this.factory.CreateSmoothingController(), this.appSetting.Smoothing.DialogSetting);
			edit.NoiseCutCommand.Execute += (sender, e) => this.ShowEditForm(
				(Form)this.factory.CreateNoiseCutForm(), this.factory.CreateNoiseCutController(), this.appSetting.NoiseCut.DialogSetting);
			edit.HeightDistortionCorrectCommand.Execute += (sender, e) =>
			{
				var controller = this.factory.CreateHeightDistortionCorrectionController();
				controller.SetSetting(this.appSetting.HeightDistortionCorrection);
				this.ShowEditForm((Form)this.factory.CreateHeightDistortionCorrectionForm(), controller, this.dataEditDialogSettings);
			};
			edit.InvertHeightCommand.Execute += this.InvertHeightCommand_Execute;
			// The undo restores the backed-up heights of the current document; it is enabled only
			// when a backup exists.
			edit.UndoCommand.Execute += (sender, e) => this.CurrentDataEditController.UndoEdit(true, true);
			edit.NumberSettingCommand.Execute += this.NumberSettingCommand_Execute;
			// The image of the current document window goes to the clipboard; the command is
			// enabled only with a document.
			edit.CopyDocumentCommand.Execute += (sender, e) => Clipboard.SetImage(this.documentManager.CurrentForm.GetImage());
			// CopyChartCommand is joined by ProfileChartController.
			edit.XYOriginCommand.Execute += this.XYOriginCommand_Execute;
			edit.CSVSavingSettingCommand.Execute += (sender, e) =>
			{
				using (CSVSavingSettingForm form = this.factory.CreateCSVSavingSettingForm())
				{
					// The dialog starts from the current auto-save flag and writes it back only on
					// OK; it is stored with the application setting when that is saved.
					form.AutoSave = this.appSetting.MeasurementResultCsv.AutoSave;
					if (form.ShowDialog(this.MainForm) == DialogResult.OK)
					{
						this.appSetting.MeasurementResultCsv.AutoSave = form.AutoSave;
					}
				}
			};
			edit.TransAppSettingCommand.Execute += (sender, e) =>
			{
				using (TransferApplicationSettingForm form = this.factory.CreateTransferApplicationSettingForm())
				using (SettingsWrapper settings = M3DSettings.CreateNew())
				{
					settings.Reload();
					// The two-dimensional measurement application's path is read fresh from the
					// settings and saved only on OK.
					form.D2MeasurementApplicationPath = settings.D2MeasurementApplication;
					if (form.ShowDialog(this.MainForm) == DialogResult.OK)
					{
						settings.D2MeasurementApplication = form.D2MeasurementApplicationPath;
						settings.Save();
					}
				}
			};
			// The filters for the line-scan data are shown only with their usage rights.
			edit.OptoCombFilterCommand.Visible = OptoCombFilterUsageRights.HasUsageRights;
			// Visible is fixed here at setup; Enabled still changes with the document in
			// UpdateCommands.
			edit.OptoCombCurvedSurfaceCorrectionCommand.Visible = OptoCombFilterUsageRights.HasUsageRights;
			edit.OptoCombFilterCommand.Execute += (sender, e) =>
			{
				// Both line-scan filter controllers are created directly rather than through the
				// factory, with their settings from the application setting.
				OptoCombFilterController controller = new OptoCombFilterController();
				controller.SetSetting(this.appSetting.OptoCombFilterSettings);
				this.ShowEditForm(new OptoCombFilterForm(), controller, this.appSetting.OptoCombFilterSettings.DialogSetting);
			};
			edit.OptoCombCurvedSurfaceCorrectionCommand.Execute += (sender, e) =>
			{
				OptoCombCurvedSurfaceCorrectionController controller = new OptoCombCurvedSurfaceCorrectionController();
				controller.SetSetting(this.appSetting.OptoCombCurvedSurfaceCorrSettings);
				this.ShowEditForm(new OptoCombCurvedSurfaceCorrectionForm(), controller, this.appSetting.OptoCombCurvedSurfaceCorrSettings.DialogSetting);
			};
		}

		private void JoinMeasureCommands()
		{
			MeasureCommandSet measure = this.commands.MeasureCommands;
			// Each measurement mode command switches the current document's mode through SetMode,
			// which ignores the command when no document window is current.
			measure.BrowseCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.Browse);
			measure.ProfileCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.Profile);
			measure.PointHeightCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.PointHeight);
			measure.GeometryCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.Geometry);
			measure.AreaHeightCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.AreaHeight);
			measure.CircleCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.Circle);
			measure.LineIntersectionCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.LineIntersection);
			measure.RelativePointCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.RelativePoint);
			// The standard main form builds no surface roughness item (it passes null).
			if (measure.SurfaceRoughnessCommand != null)
			{
				// Joined only when the main form provides the command, so a form without it needs
				// no special case here.
				measure.SurfaceRoughnessCommand.Execute += (sender, e) => this.SetMode(D3MeasurementMode.SurfaceRoughness);
			}
		}

		private void JoinViewCommands()
		{
			// The rest of the 3D and 2D view commands are joined by each document's
			// D3ViewController and D2ViewController; here only the switches between the views.
			this.commands.D3ViewCommands.D2ViewCommand.Execute += (sender, e) =>
				this.documentManager.SetDocumentFormMode(D3DocumentFormMode.ShowD2);
			this.commands.D2ViewCommands.D3ViewCommand.Execute += (sender, e) =>
				this.documentManager.SetDocumentFormMode(D3DocumentFormMode.ShowD3);
			this.commands.CommonViewCommands.ShowProfileLineCommand.Execute += (sender, e) =>
			{
				D3MeasurementDocument document = this.documentManager.CurrentDocument;
				if (document != null)
				{
					// The checked state is read after the command has toggled it, and becomes the
					// document's flag.
					document.ProfileLineVisible = this.commands.CommonViewCommands.ShowProfileLineCommand.Checked;
					// The profile controller draws the line by the document's flag.
					this.documentManager.CurrentControllers.ProfileController.UpdateProfileLine();
				}
			};
			this.commands.CommonViewCommands.DocumentFormModeCommand.Execute += (sender, e) =>
				this.documentManager.SetDocumentFormMode(this.commands.CommonViewCommands.DocumentFormModeCommand.SelectedValue);

			ApplicationViewCommandSet applicationView = this.commands.ApplicationViewCommands;
			// With the static flag off, language and scale cannot be changed; it must be set
			// before Setup runs to take effect.
			applicationView.LanguageCommand.Enabled = ChangeApplicationViewEnable;
			applicationView.ApplicationScaleCommand.Enabled = ChangeApplicationViewEnable;
			applicationView.LanguageCommand.Execute += (sender, e) =>
			{
				// Only English is matched; any other selection restarts in Japanese.
				LanguageType language = applicationView.LanguageCommand.SelectedValue == LanguageIndex.English
					? LanguageType.English : LanguageType.Japanese;
				this.RebooteForLanguage(language);
			};
			applicationView.ApplicationScaleCommand.Execute += this.ApplicationScaleCommand_Execute;
		}

		private void JoinWindowCommands()
		{
			WindowCommandSet window = this.commands.WindowCommands;
			window.CascadeCommand.Execute += (sender, e) => this.MainForm.LayoutMdi(MdiLayout.Cascade);
			// Tile uses the horizontal layout; the line-up commands use the window controller's
			// own arrangements.
			window.TileCommand.Execute += (sender, e) => this.MainForm.LayoutMdi(MdiLayout.TileHorizontal);
			window.LineUpAllCommand.Execute += (sender, e) => this.windowController.LineUpAll();
			window.LineUpSubCommand.Execute += (sender, e) => this.windowController.LineupSubWindows();
			// Auto line-up, profile chart and result list follow the checked state of their
			// commands.
			window.AutoLineUpCommand.Execute += (sender, e) => this.windowController.AutoLineUp = window.AutoLineUpCommand.Checked;
			window.ProfileChartCommand.Execute += (sender, e) => this.windowController.ProfileChartVisible = window.ProfileChartCommand.Checked;
			window.ResultListCommand.Execute += (sender, e) => this.windowController.ResultListVisible = window.ResultListCommand.Checked;
			window.DisplaySelectionViewerFrameCommand.Execute += (sender, e) =>
			{
				using (SettingsWrapper settings = M3DSettings.CreateNew())
				{
					settings.Reload();
					// The new visibility is saved first, and ApplySelectionViewerFrame then reads
					// it back from the settings to apply it.
					settings.SelectionViewerFrameVisible = window.DisplaySelectionViewerFrameCommand.Checked;
					settings.Save();
				}
				this.ApplySelectionViewerFrame();
			};
			window.SetSelectionViewerFrameColorCommand.Execute += (sender, e) =>
			{
				using (ColorSelectForm form = this.factory.CreateColorSelectForm())
				using (SettingsWrapper settings = M3DSettings.CreateNew())
				{
					settings.Reload();
					// The colour dialog starts with the saved colour; a new colour is saved and
					// applied only on OK.
					form.Color = settings.SelectionViewerFrameColor;
					if (form.ShowDialog(this.MainForm) == DialogResult.OK)
					{
						settings.SelectionViewerFrameColor = form.Color;
						settings.Save();
						this.ApplySelectionViewerFrame();
					}
				}
			};
		}

		/// <summary>
		/// 2画面表示のドキュメントに、選択中のビューアの枠の表示と色を反映します。
		/// </summary>
		private void ApplySelectionViewerFrame()
		{
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				// The command's check mark is set from the saved value, so it matches even when
				// the change came from the colour command.
				this.commands.WindowCommands.DisplaySelectionViewerFrameCommand.Checked = settings.SelectionViewerFrameVisible;
				foreach (IDocumentForm docForm in this.documentManager.DocumentForms)
				{
					// Only document windows showing two views carry the frame; the others are
					// skipped.
					IDocumentFormDoubleView view = docForm.AsForm as IDocumentFormDoubleView;
					if (view != null)
					{
						view.SelectionViewerFrameVisible = settings.SelectionViewerFrameVisible;
						view.SelectionViewerFrameColor = settings.SelectionViewerFrameColor;
					}
				}
			}
		}

		private void JoinHelpCommands()
		{
			HelpCommandSet help = this.commands.HelpCommands;
			help.HelpCommand.Execute += (sender, e) =>
			{
				// The manual is looked for next to the executable; when it is missing the command
				// does nothing.
				string manual = Path.Combine(Application.StartupPath, AppProperties.M3DConfig.ManualFileName);
				if (File.Exists(manual))
				{
					// Starting the manual by its path opens it with the program the shell
					// associates with its type.
					Process.Start(manual);
				}
			};
			help.AboutCommand.Execute += (sender, e) =>
			{
				using (AboutForm form = this.factory.CreateAboutForm())
				{
					form.ApplicationName = AppProperties.M3DConfig.ApplicationVersionInfo.ApplicationName;
					form.Copyright = AppProperties.M3DConfig.ApplicationVersionInfo.Copyright;
					form.ShowDialog(this.MainForm);
				}
			};
		}

		#endregion

		#region コマンドの処理

		private void OpenCommand_Execute(object sender, EventArgs e)
		{
			// The main form's shared open dialog is reused, with several files allowed; each
			// chosen file opens in turn as its own document.
			OpenFileDialog dialog = this.mainForm.OpenFileDialog;
			dialog.Multiselect = true;
			if (dialog.ShowDialog(this.MainForm) == DialogResult.OK)
			{
				foreach (string fileName in dialog.FileNames)
				{
					this.OpenDocument(fileName);
				}
			}
		}

		/// <summary>
		/// ファイルを開き、ドキュメントウィンドウを追加します。
		/// </summary>
		protected bool OpenDocument(string _fileName)
		{
			D3MeasurementDocument document = null;
			try
			{
				// The wait cursor is shown only while the file loads.
				using (new WaitCursor())
				{
					// Load returns null when the file cannot be read; an exception leaves document
					// null as well and passes up after the finally block, reaching the
					// ThreadException handler when raised from a UI event.
					document = D3MeasurementDocument.Load(_fileName, this.appSetting,
						AppProperties.M3DConfig.D2ImageSize, AppProperties.M3DConfig.D3TextureImageSize, this.initD3ViewCondition);
				}
			}
			finally
			{
				// A file that did not open (or threw) leaves the recent files.
				if (document == null)
				{
					this.appSetting.RecentFiles.Remove(_fileName);
					this.UpdateRecentFileMenu();
				}
			}
			if (document == null)
			{
				return false;
			}
			// A loaded file moves into the recent files and the menu is rebuilt before the window
			// is created.
			this.appSetting.RecentFiles.Add(_fileName);
			this.UpdateRecentFileMenu();

			this.AddDocument(document, _fileName);
			return true;
		}

		private void AddDocument(D3MeasurementDocument _document, string _fileName)
		{
			// The factory decides the document window's type; AsForm gives the WinForms view of
			// it.
			IDocumentForm docForm = this.factory.CreateDocumentForm();
			Form form = docForm.AsForm;
			// Closed, hooked before the window becomes an MDI child: Mono disposes a closed MDI child in its own
			// Closed handler (added with MdiParent), before FormClosed runs.
			form.Closed += (sender, e) =>
			{
				// During Dispose the documents are removed there, so this handler does nothing
				// then.
				if (!this.disposed)
				{
					this.documentMenuTable.Remove(docForm);
					this.documentManager.Remove(docForm);
					// The document window left last becomes the active one (Mono's own activation after a close
					// raises no MdiChildActivate), so it is current and the commands follow it.
					IDocumentForm[] rest = this.documentManager.DocumentForms;
					if (rest.Length > 0)
					{
						// The last window in the array is activated and so becomes the current
						// document.
						rest[rest.Length - 1].AsForm.Activate();
					}
					this.UpdateCommands();
				}
			};
			form.MdiParent = this.MainForm;
			form.Text = _document.DisplayName;
			// Without a start condition the window keeps its default display mode.
			if (this.initDocViewCondition != null)
			{
				docForm.Mode = this.initDocViewCondition.DisplayMode;
			}
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				// The document gets the saved decimal digits before SetData hands its data to the
				// window.
				_document.Data.ApplicationData.DecimalDigits = settings.DecimalDigits;
			}
			docForm.SetData(_document.Data);
			// The document window's own menu and context menu share the main window's commands.
			docForm.BindCommands(this.commands.DocumentFormCommands);
			// The 3D view condition is applied by the document when it loads; the 2D one here.
			if (this.initD2ViewCondition != null)
			{
				docForm.D2ViewerControl.Fit = this.initD2ViewCondition.AutoFit;
				// Zoom and position are applied only when auto fit is off, since auto fit sets its
				// own bounds.
				if (!this.initD2ViewCondition.AutoFit)
				{
					docForm.D2ViewerControl.SetDisplayBound(this.initD2ViewCondition.Zoom, this.initD2ViewCondition.DisplayPosition);
				}
			}

			// The ControllerSet joins the per-document view and measurement commands; it and the
			// DataEditController are registered with the document so the manager can return them
			// for this window.
			ControllerSet controllers = new ControllerSet(_document, docForm, this.commands, this.documentManager,
				this.windowController, this.appSetting, this.appState, this.factory);
			DataEditController dataEditController = new DataEditController(AppProperties.M3DConfig.D3ViewConfig, _document, docForm);
			this.documentManager.AddDocument(_document, docForm, controllers, dataEditController);

			ToolStripMenuItem item = new ToolStripMenuItem(_document.DisplayName);
			// The document menu item activates its window, which raises MdiChildActivate and makes
			// it current.
			item.Click += (sender, e) => form.Activate();
			this.documentMenuTable.Add(docForm, item);

			form.FormClosing += (sender, e) =>
			{
				// Only a user close asks here; other close reasons, such as the main window
				// closing, are left to MainForm_FormClosing, which has already asked.
				if (!this.disposed && e.CloseReason == CloseReason.UserClosing && !this.ConfirmSave(docForm))
				{
					e.Cancel = true;
				}
			};

			// The window is shown and made current before ShowInit, so the controllers start on
			// the current document; the selection frame is then applied to every double-view
			// window.
			form.Show();
			this.documentManager.CurrentForm = docForm;
			controllers.ShowInit(this.CreateD3ViewInitParameter());
			this.ApplySelectionViewerFrame();
		}

		/// <summary>
		/// The first 3D view of a document takes the start condition's angles, zoom, Z ratio and
		/// position; without one every value is NaN (the configured defaults).
		/// </summary>
		private D3ViewInitParameter CreateD3ViewInitParameter()
		{
			// A new parameter has every value NaN, as the summary says; only a start condition
			// overwrites them.
			D3ViewInitParameter parameter = new D3ViewInitParameter();
			ID3ViewCondition condition = this.initD3ViewCondition;
			if (condition != null)
			{
				parameter.AngleX = condition.AngleX;
				parameter.AngleY = condition.AngleY;
				parameter.AngleZ = condition.AngleZ;
				parameter.Zoom = condition.Zoom;
				parameter.ZRatio = condition.ZRatio;
				parameter.ZRatioOption = condition.ZRatioOption;
				parameter.PositionX = condition.PositionX;
				parameter.PositionY = condition.PositionY;
				parameter.AngleZoomId = condition.AngleZoomId;
			}
			return parameter;
		}

		private void CloseDocument(IDocumentForm _docForm)
		{
			// A null form is ignored, so Close with no current document does nothing.
			if (_docForm != null)
			{
				_docForm.AsForm.Close();
			}
		}

		/// <summary>
		/// Asks whether to save an edited document. Returns false when the user cancels.
		/// </summary>
		private bool ConfirmSave(IDocumentForm _docForm)
		{
			D3MeasurementDocument document = this.documentManager.GetDocument(_docForm);
			// An unknown form or an unedited document needs no question and lets the close go on.
			if (document == null || !document.IsNeedToSave)
			{
				return true;
			}
			switch (M3DMessageBox.Show(string.Format(MessageResource.ConfirmSaveAs, document.DisplayName),
				MessageResource.ConfirmSaveAsCaption, MessageBoxButtons.YesNoCancel))
			{
				case DialogResult.Yes:
					// Yes always asks for a file name (save as); a cancelled dialog or a failed
					// save returns false, so the close stops.
					return this.SaveDocument(_docForm, true);
				case DialogResult.No:
					return true;
				default:
					return false;
			}
		}

		private bool SaveDocument(IDocumentForm _docForm, bool _saveAs)
		{
			D3MeasurementDocument document = this.documentManager.GetDocument(_docForm);
			if (document == null)
			{
				return false;
			}
			string fileName = document.Data.FileName;
			// The dialog is shown for Save As, for a document with no file name, or for one not of
			// the Tdv type; for example an opened file of another type is always asked for a new
			// name.
			if (_saveAs || string.IsNullOrEmpty(fileName) || !D3FileType.Tdv.Equals(D3FileType.GetByFileName(fileName)))
			{
				SaveFileDialog dialog = this.mainForm.SaveFileDialog;
				// The dialog proposes the display name without its extension.
				dialog.FileName = Path.GetFileNameWithoutExtension(document.DisplayName);
				if (dialog.ShowDialog(this.MainForm) != DialogResult.OK)
				{
					return false;
				}
				fileName = dialog.FileName;
			}
			try
			{
				using (new WaitCursor())
				{
					// The persister is chosen by the file name the user picked, so that name's
					// type decides the format written.
					FilePersisterFactory.GetInstance(fileName).Save(fileName, document.Data);
				}
			}
			catch (Exception ex)
			{
				// A failed save is logged and reported; the document stays unsaved and false goes
				// back to ConfirmSave.
				TraceLog.WriteExceptionInfo(ex);
				M3DMessageBox.Show(MessageResource.SaveFileFailed, MessageResource.Error);
				return false;
			}
			this.appSetting.RecentFiles.Add(fileName);
			this.UpdateRecentFileMenu();
			// The saved file goes to the recent files and the window title is refreshed from the
			// document's display name.
			_docForm.AsForm.Text = document.DisplayName;
			return true;
		}

		private void SaveImageCommand_Execute(object sender, EventArgs e)
		{
			IDocumentForm docForm = this.documentManager.CurrentForm;
			// The command is enabled only with a document, so the current form is set when the
			// dialog is shown.
			SaveFileDialog dialog = this.mainForm.SaveImageDialog;
			if (dialog.ShowDialog(this.MainForm) == DialogResult.OK)
			{
				// The image is disposed once the file has been written.
				using (Image image = docForm.GetImage())
				{
					new Common.FileIO.ImageFile(image).Save(dialog.FileName);
				}
			}
		}

		private void InformationCommand_Execute(object sender, EventArgs e)
		{
			using (InformationForm form = this.factory.CreateInformationForm())
			{
				form.SetData(this.documentManager.CurrentDocument.Data);
				form.ShowDialog(this.MainForm);
			}
		}

		private DataEditController CurrentDataEditController
		{
			// Each document window has its own DataEditController, registered in AddDocument.
			get { return this.documentManager.GetDataEditController(this.documentManager.CurrentForm); }
		}

		/// <summary>
		/// データ処理のフォームをコントローラーと結び付けて表示します。
		/// </summary>
		private void ShowEditForm(Form _form, IEditController _controller, DataEditDialogSettings _dialogSetting)
		{
			DataEditController dataEditController = this.CurrentDataEditController;
			// A controller that follows the document's view mode starts in its own mode.
			IDocumentOperationEditController operationController = _controller as IDocumentOperationEditController;
			// A controller with a startup mode switches the document's display mode before
			// Initialize sees the form.
			if (operationController != null && operationController.StartupMode.HasValue)
			{
				this.documentManager.SetDocumentFormMode(operationController.StartupMode.Value);
			}
			// When Initialize refuses, the form is disposed and no handler is hooked, so nothing
			// is left behind.
			if (!_controller.Initialize(_form, dataEditController))
			{
				_form.Dispose();
				return;
			}
			if (operationController != null)
			{
				// The mode handler is hooked only after a successful Initialize and unhooked when
				// the form closes, so a closed edit form gets no more mode changes.
				this.documentManager.DocumentModeChanged += operationController.DocumentModeChanged;
			}
			_form.FormClosed += (sender, e) =>
			{
				if (operationController != null)
				{
					this.documentManager.DocumentModeChanged -= operationController.DocumentModeChanged;
				}
				// Uninitialize and the command update run on each close of the edit form, modal or
				// modeless.
				_controller.Uninitialize();
				this.UpdateCommands();
			};
			DataEditFormController formController = this.factory.CreateDataEditFormController(_form, this.MainForm, _dialogSetting);
			if (_controller.ModelessDialog)
			{
				// A modeless form returns at once and leaves its work to its FormClosed handler; a
				// modal one returns only when closed.
				formController.ShowFrom();
			}
			else
			{
				formController.ShowModalFrom();
			}
		}

		/// <summary>
		/// 高さを反転します(最低値と最高値の間で折り返し、元に戻せます)。
		/// </summary>
		private void InvertHeightCommand_Execute(object sender, EventArgs e)
		{
			MultipleEditHelper helper = new MultipleEditHelper(this.CurrentDataEditController);
			// The checker takes the height backup the undo restores (it asks for no work memory).
			if (!helper.BeginEdit(Edit.Smoothing.SmoothingExecutor.GetMemorySize(), false, false, false))
			{
				return;
			}
			try
			{
				helper.BeginFilter();
				HeightData heightData = helper.Document.Data.ModelData.HeightData;
				for (int y = 0; y < heightData.ImageHeight; y++)
				{
					for (int x = 0; x < heightData.ImageWidth; x++)
					{
						// Each height is mirrored within the data range: h becomes Max + Min - h.
						// For a range of 0 to 100, 30 becomes 70 and 100 becomes 0, and inverting
						// twice gives the original.
						heightData.SetHeight(HeightData.MaxValue + HeightData.MinValue - heightData.GetHeight(x, y), x, y);
					}
				}
				// The edit is recorded as a height inversion; EndEdit in the finally block ends
				// the edit even if the filter throws.
				helper.EndFilter(new EditingTypeInvertHeight(), null, true);
			}
			finally
			{
				helper.EndEdit();
			}
			this.UpdateCommands();
		}

		private void BaseHeightCommand_Execute(object sender, EventArgs e)
		{
			int digits;
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				// The decimal digits are read fresh, so the base height dialog shows values with
				// the saved digits.
				digits = settings.DecimalDigits;
			}
			D3MeasurementDocument document = this.documentManager.CurrentDocument;
			BaseHeightController controller = new BaseHeightController(document);
			if (controller.Do(digits) == DialogResult.OK)
			{
				// As the point-height base does: the picked raw height becomes the Z calibration's
				// zero, recorded as an edit; the backup goes, so an undo cannot bring the old
				// calibration back.
				document.ClearBackupHeightData();
				// The backup is cleared before the base height changes, so Undo is disabled
				// afterwards (UpdateCommands).
				document.SetBaseHeight(controller.ResultHeight);
				document.EditData(new EditingTypeBaseHeightSetting());
				this.UpdateCommands();
			}
		}

		private void ZCorrectionCommand_Execute(object sender, EventArgs e)
		{
			using (ZCorrectionForm form = this.factory.CreateZCorrectionForm())
			{
				form.Coefficient = this.appSetting.ZCorrectionCoefficient;
				if (form.ShowDialog(this.MainForm) == DialogResult.OK)
				{
					// The coefficient is kept as the new default and applied only to the current
					// document, where it is recorded as an edit.
					this.appSetting.ZCorrectionCoefficient = form.Coefficient;
					this.documentManager.CurrentDocument.CorrectGCalibration(form.Coefficient);
					this.documentManager.CurrentDocument.EditData(new EditingTypeZCalibrationSetting());
				}
			}
		}

		/// <summary>
		/// 既定の単位(XY, Z)と小数点以下の桁数を設定します。
		/// </summary>
		private void NumberSettingCommand_Execute(object sender, EventArgs e)
		{
			CalibrationUnitList unitList = new CalibrationUnitList();
			INumberSettingForm form = this.factory.CreateNumberSettingForm();
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				form.ComboBoxXYUnit.Items.AddRange(unitList.UnitStrings);
				form.ComboBoxZUnit.Items.AddRange(unitList.UnitStrings);
				// No default unit selects nothing (index -1).
				form.ComboBoxXYUnit.SelectedIndex = this.appSetting.XYUnit.HasValue ? Array.IndexOf(unitList.Units, this.appSetting.XYUnit.Value) : -1;
				form.ComboBoxZUnit.SelectedIndex = this.appSetting.ZUnit.HasValue ? Array.IndexOf(unitList.Units, this.appSetting.ZUnit.Value) : -1;
				form.DecimalDigitsCommand.Value = settings.DecimalDigits;
				if (((Form)form).ShowDialog(this.MainForm) == DialogResult.OK)
				{
					// An empty selection keeps the stored unit unchanged.
					if (form.ComboBoxXYUnit.SelectedIndex >= 0)
					{
						this.appSetting.XYUnit = unitList.Units[form.ComboBoxXYUnit.SelectedIndex];
					}
					if (form.ComboBoxZUnit.SelectedIndex >= 0)
					{
						this.appSetting.ZUnit = unitList.Units[form.ComboBoxZUnit.SelectedIndex];
					}
					this.appSetting.Save();
					// The store is reloaded before the digits are written, so other values saved
					// meanwhile are not overwritten.
					settings.Reload();
					settings.DecimalDigits = (int)form.DecimalDigitsCommand.Value;
					settings.Save();
					// The new digits go both to the global string maker and to every open
					// document, so all values are formatted alike.
					MeasurementValueStringMaker.SetDecimalDigits(settings.DecimalDigits);
					foreach (IDocumentForm docForm in this.documentManager.DocumentForms)
					{
						this.documentManager.GetDocument(docForm).Data.ApplicationData.DecimalDigits = settings.DecimalDigits;
					}
				}
			}
			((Form)form).Dispose();
		}

		private void XYOriginCommand_Execute(object sender, EventArgs e)
		{
			D3MeasurementDocument document = this.documentManager.CurrentDocument;
			// The controller returns the document's own coordinate on cancel, which the comparison
			// below treats as no change.
			ImageCoordinateData coordinate = XYOriginController.Do(document, this.appSetting.MeasurementResultLabel);
			// Cancel gives the document's own coordinate back: only a moved origin is an edit.
			if (coordinate != null && !coordinate.ValueEquals(document.XYCoordinate))
			{
				document.XYCoordinate = coordinate;
				document.EditData(new EditingTypeXYOrigiSetting());
			}
		}

		private void ApplicationScaleCommand_Execute(object sender, EventArgs e)
		{
			using (ApplicationScaleForm form = this.factory.CreateApplicationScaleForm())
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				form.ApplicationScale = settings.ApplicationScale;
				// The scale is saved only on OK with a value that differs, so OK with the same
				// scale does not restart.
				if (form.ShowDialog(this.MainForm) == DialogResult.OK && form.ApplicationScale != settings.ApplicationScale)
				{
					// The scale is applied at start, so a change takes effect through a restart.
					settings.ApplicationScale = form.ApplicationScale;
					settings.Save();
					// Reboote closes the main window; if a save prompt is cancelled, the scale
					// stays saved but takes effect only at the next start.
					this.Reboote();
				}
			}
		}

		private void SetMode(D3MeasurementMode _mode)
		{
			if (this.documentManager.CurrentForm != null)
			{
				// The mode is set with a null second argument.
				this.documentManager.SetCurrentMode(_mode, null);
			}
		}

		#endregion

		#region 状態の更新

		private void UpdateRecentFileMenu()
		{
			// Every rebuild makes new items for the whole list.
			string[] files = this.appSetting.RecentFiles.Files;
			ToolStripMenuItem[] items = new ToolStripMenuItem[files.Length];
			for (int i = 0; i < files.Length; i++)
			{
				string fileName = files[i];
				// The ampersand makes the position a mnemonic; for files "a.tdv" and "b.tdv" the
				// items read "&1 a.tdv" and "&2 b.tdv".
				items[i] = new ToolStripMenuItem(string.Format("&{0} {1}", i + 1, fileName));
				// fileName is declared inside the loop, so each item's handler opens its own file.
				items[i].Click += (sender, e) => this.OpenDocument(fileName);
			}
			this.mainForm.SetRecentFileMenu(items);
		}

		/// <summary>
		/// ドキュメントの有無とモードに合わせて、コマンドの有効状態を更新します。
		/// </summary>
		private void UpdateCommands()
		{
			bool hasDocument = this.documentManager.CurrentDocument != null;
			// Browse-only mode leaves viewing open but disables saving and editing.
			bool browseOnly = AppProperties.BrowseModeOnly();
			D3MeasurementDocument document = this.documentManager.CurrentDocument;

			FileCommandSet file = this.commands.FileCommands;
			file.SaveCommand.Enabled = hasDocument && !browseOnly;
			file.SaveAsCommand.Enabled = hasDocument && !browseOnly;
			file.CloseCommand.Enabled = hasDocument;
			file.SaveImageCommand.Enabled = hasDocument;
			// The && stops before CurrentControllers when there is no document; Excel export needs
			// a main measurement controller.
			file.ExportToExcelCommand.Enabled = hasDocument && this.documentManager.CurrentControllers.CurrentController is IMainMeasureController;
			file.InformationCommand.Enabled = hasDocument;

			EditCommandSet edit = this.commands.EditCommands;
			bool editable = hasDocument && !browseOnly;
			edit.BaseHeightCommand.Enabled = editable;
			edit.ZCorrectionCommand.Enabled = editable;
			edit.LevelCorrectCommand.Enabled = editable;
			edit.SmoothingCommand.Enabled = editable;
			edit.NoiseCutCommand.Enabled = editable;
			edit.InvertHeightCommand.Enabled = editable;
			edit.HeightDistortionCorrectCommand.Enabled = editable;
			edit.XYOriginCommand.Enabled = editable;
			edit.OptoCombFilterCommand.Enabled = editable;
			edit.OptoCombCurvedSurfaceCorrectionCommand.Enabled = editable;
			// editable is false whenever document is null, so the backup check runs only with a
			// current document.
			edit.UndoCommand.Enabled = editable && document.HasBackupHeightData;
			edit.CopyDocumentCommand.Enabled = hasDocument;
			// Copy chart is enabled only in profile mode, where the profile chart is shown.
			edit.CopyChartCommand.Enabled = hasDocument && this.documentManager.CurrentMode == D3MeasurementMode.Profile;

			MeasureCommandSet measure = this.commands.MeasureCommands;
			measure.BrowseCommand.Enabled = hasDocument;
			// Each mode needs a document and must be enabled by AppProperties; the browse mode
			// needs only a document.
			measure.ProfileCommand.Enabled = hasDocument && AppProperties.MeasurementModeEnabled(D3MeasurementMode.Profile);
			measure.PointHeightCommand.Enabled = hasDocument && AppProperties.MeasurementModeEnabled(D3MeasurementMode.PointHeight);
			measure.GeometryCommand.Enabled = hasDocument && AppProperties.MeasurementModeEnabled(D3MeasurementMode.Geometry);
			measure.AreaHeightCommand.Enabled = hasDocument && AppProperties.MeasurementModeEnabled(D3MeasurementMode.AreaHeight);
			measure.CircleCommand.Enabled = hasDocument && AppProperties.MeasurementModeEnabled(D3MeasurementMode.Circle);
			measure.LineIntersectionCommand.Enabled = hasDocument && AppProperties.MeasurementModeEnabled(D3MeasurementMode.LineIntersection);
			measure.RelativePointCommand.Enabled = hasDocument && AppProperties.MeasurementModeEnabled(D3MeasurementMode.RelativePoint);

			WindowCommandSet window = this.commands.WindowCommands;
			window.CascadeCommand.Enabled = hasDocument;
			window.TileCommand.Enabled = hasDocument;
			window.LineUpAllCommand.Enabled = hasDocument;
			window.LineUpSubCommand.Enabled = hasDocument;

			this.commands.CommonViewCommands.ShowProfileLineCommand.Enabled = hasDocument;
			if (hasDocument)
			{
				// The check mark follows the current document's own flag, so switching documents
				// shows each one's setting.
				this.commands.CommonViewCommands.ShowProfileLineCommand.Checked = document.ProfileLineVisible;
			}

			// The document menus are always enabled.
			this.mainForm.SetDocumentMenusEnabled(true);
		}

		#endregion

		/// <summary>
		/// The main window as the 3D mouse sees it, tagged with the given property name.
		/// </summary>
		private sealed class MainWrapperWindow : D3MMainWrapperWindow
		{
			/// <summary>
			/// Hands the main window and the property name on to the 3D mouse wrapper base.
			/// </summary>
			public MainWrapperWindow(Form _mainForm, string _propName)
				: base(_mainForm, _propName)
			{
			}
		}
	}
}
