/*
 * Builds the application's main window: an MDI container with a main menu and a palette panel
 * whose scrolling measurement area holds the 3D and 2D views, the profile, point-height, geometry
 * and area-height controls, and the circle, line-intersection and relative-point controls. The
 * constructor first runs the designer layout. It then groups the menu CommandComponents into
 * per-menu command sets under one CommandSet, applies fonts and scaling, and trims the View menu
 * to one of two item groups depending on the document-form-mode flag. Other code reaches the
 * dialogs and controls through read-only properties, and keeps the recent-file and window-list
 * entries up to date through the public methods. When the form loads, its minimum height is raised
 * so the 3D view fits, and from then on the palette width follows the measurement panel's vertical
 * scroll bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.PointHeightEx;
using MiraTo.M3DUI.PointHeightEx.Circle;
using MiraTo.M3DUI.PointHeightEx.LineIntersection;
using MiraTo.M3DUI.PointHeightEx.RelativePoint;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// M3DUIのメインフォームです。
    /// </summary>
    public partial class MainForm : Form, IMainForm
    {
        #region メンバ変数

        /// <summary>
        /// コマンドセットです。
        /// </summary>
        private CommandSet commands;

        /// <summary>
        /// 計測パレットの幅のデフォルト値です。
        /// </summary>
        private int pnlPaletteDefaultWidth;

        /// <summary>
        /// 精密比較機能仕様のページフレームと階層バーを使用するかどうか。
        /// </summary>
        private readonly bool useDocFormModeSelectControl;

        /// <summary>
        /// 管理しているウインドウリストのメニュー項目です。
        /// </summary>
        private List<ToolStripMenuItem> documentMenuItems = new List<ToolStripMenuItem>();

        /// <summary>
        /// クライアント領域の最小サイズです。
        /// </summary>
        private static readonly Size ClientMininumSize = new Size(1006, 811);

        #endregion

        #region コンストラクタ

        /// <summary>
        /// MainFormクラスの新しいインスタンスを初期化します。
        /// </summary>
        public MainForm()
            : this(false)
        {
        }

        /// <summary>
        /// MainFormクラスの新しいインスタンスを初期化します。
        /// </summary>
        public MainForm(bool _useDocFormModeSelectControl)
        {
            // The flag is stored first because SetD2ViewMenuItemText, called at the end of this
            // constructor and again on every check change, reads it.
            useDocFormModeSelectControl = _useDocFormModeSelectControl;

            // Every control field is null until this call, so everything below must come after it.
            InitializeComponent();
            // Replaces the title applied from the resources with the product name.
            this.Text = Application.ProductName;

            // Runs before the View menu items are removed below, so the removed items are still
            // handed to their command sets even though they never appear in the menu.
            SetupCommands();
            M3DUIControlFont.SetApplicationFont(this);
            // The menu strip gets its own scaled menu font, set after the application-wide font so
            // that the general font does not replace it.
            this.mnuMain.Font = M3DUIScale.AutoFontSize(M3DUIControlFont.DefautMenuFont);

            // Scaling happens before the height lock below, so the locked heights are the scaled
            // ones.
            M3DUIScale.AutoFormScale(this);
            foreach (Control c in this.pnlMeasurement.Controls)
            {
                // Locks each measurement control's minimum height to its current height, while a
                // width of 0 leaves the width free. For example, a control scaled to 240 pixels
                // tall cannot be squeezed below 240 when the panel lays it out.
                c.MinimumSize = new Size(0, c.Height);
            }

            // Menu trimming and the menuControl flag are applied only at run time, so the designer
            // still shows every item.
            if (UIDesignMode.IsDesignMode == false)
            {
                // menuControl is given the flag passed to the constructor, replacing the false
                // value set by the designer.
                this.menuControl.UseDocFormModeSelectControl = _useDocFormModeSelectControl;

                if (_useDocFormModeSelectControl == true)
                {
                    // With the document-form-mode selector in use, the plain "show 3D/2D" switch
                    // items are taken out of the View menu, leaving the three showSelect items.
                    this.viewToolStripMenuItem.DropDownItems.Remove(this.show3DToolStripMenuItem);
                    this.viewToolStripMenuItem.DropDownItems.Remove(this.show2DToolStripMenuItem);
                }
                else
                {
                    // Without the selector, the three showSelect items are removed instead, so the
                    // View menu shows exactly one of the two groups.
                    this.viewToolStripMenuItem.DropDownItems.Remove(this.showSelect3D2DToolStripMenuItem);
                    this.viewToolStripMenuItem.DropDownItems.Remove(this.showSelect3DToolStripMenuItem);
                    this.viewToolStripMenuItem.DropDownItems.Remove(this.showSelect2DToolStripMenuItem);
                }
                // Brings the " - 2D" suffix on the zoom items in line with the initial check state
                // of the 3D/2D item.
                this.SetD2ViewMenuItemText();
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// MainFormのコマンドセットを取得します。
        /// </summary>
        public ICommandSet CommandSet
        {
            get { return this.commands; }
        }

        /// <summary>
        /// 開くファイルのダイアログを取得します。
        /// </summary>
        public OpenFileDialog OpenFileDialog
        {
            get { return this.dlgOpenFile; }
        }

        /// <summary>
        /// 保存ファイルのダイアログを取得します。
        /// </summary>
        public SaveFileDialog SaveFileDialog
        {
            get { return this.dlgSaveFile; }
        }

        /// <summary>
        /// 保存イメージのダイアログを取得します。
        /// </summary>
        public SaveFileDialog SaveImageDialog
        {
            get { return this.dlgSaveImage; }
        }

        /// <summary>
        /// 保存CSVのダイアログを取得します。
        /// </summary>
        public SaveFileDialog SaveCsvDialog
        {
            get { return this.dlgSaveCsv; }
        }

        /// <summary>
        /// MainFormのmenuControlを取得します。
        /// </summary>
        public MenuControl MenuControl
        {
            get { return menuControl; }
        }

        /// <summary>
        /// MainFormの3DViewを取得します。
        /// </summary>
        public ID3ViewControl D3ViewControl
        {
            get { return d3ViewControl; }
        }

        /// <summary>
        /// MainFormの2DViewControlを取得します。
        /// </summary>
        public D2ViewControl D2ViewControl
        {
            get { return d2ViewControl; }
        }

        /// <summary>
        /// MainFormの面粗さViewを取得します。
        /// </summary>
        public PointHeightControl PointHeightControl
        {
            get { return this.pointHeightControl; }
        }

        /// <summary>
        /// MainFormの断面Viewを取得します。
        /// </summary>
        public D3ProfileControl D3ProfileControl
        {
            get { return d3ProfileControl; }
        }

        /// <summary>
        /// MainFormのD2ProfileControlを取得します。
        /// </summary>
        public D2ProfileControl D2ProfileControl
        {
            get { return d2ProfileControl; }
        }

        /// <summary>
        /// MainFormのGeometryブラウザを取得します。
        /// </summary>
        public GeometryControl GeometryControl
        {
            get { return this.geometryControl; }
        }

        /// <summary>
        /// MainFormのAreaHeightControlを取得します。
        /// </summary>
        public AreaHeightControl AreaHeightControl
        {
            get { return this.areaHeightControl; }
        }

        /// <summary>
        /// MainFormのCircleControlを取得します。
        /// </summary>
        public CircleControl CircleControl
        {
            get { return this.circleControl; }
        }

        /// <summary>
        /// MainFormのLineIntersectionControlを取得します。
        /// </summary>
        public LineIntersectionControl LineIntersectionControl
        {
            get { return this.lineIntersectionControl; }
        }

        /// <summary>
        /// MainFormのRelativePointControlを取得します。
        /// </summary>
        public RelativePointControl RelativePointControl
        {
            get { return this.relativePointControl; }
        }

        /// <summary>
        /// 計測パレットの幅を取得します。
        /// </summary>
        public int PaletteWidth
        {
            // Reports the current width, which includes the extra scroll-bar width added by
            // PnlMeasurement_VScrollBarVisibleChanged while the bar is shown.
            get { return this.pnlPalettes.Width; }
        }

        /// <summary>
        /// 計測パレットの配置位置を取得・設定します。
        /// </summary>
        public DockStyle PalettePosition
        {
            get { return this.pnlPalettes.Dock; }
            // Changing Dock moves the whole palette, menuControl included, to another edge of the
            // form.
            set { this.pnlPalettes.Dock = value; }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// ファイルメニューの履歴を追加・設定します
        /// </summary>
        /// <param name="_items">ファイルメニューの履歴を配列で指定します</param>
        public void SetRecentFileMenu(ToolStripMenuItem[] _items)
        {
            // The submenu is cleared first so that entries from an earlier call never remain. The
            // array must not be null, because its Length is read.
            this.recentFilesToolStripMenuItem.DropDownItems.Clear();
            // An empty array leaves the submenu holding only the placeholder item, so it is never
            // empty. For example, passing 3 items shows those 3 items, and passing 0 items shows
            // only noneToolStripMenuItem.
            if (_items.Length != 0) this.recentFilesToolStripMenuItem.DropDownItems.AddRange(_items);
            else this.recentFilesToolStripMenuItem.DropDownItems.Add(this.noneToolStripMenuItem);
        }

        /// <summary>
        /// 管理できるウインドウリストの一覧を追加します。
        /// </summary>
        public void AddDocumentMenu(ToolStripMenuItem _item)
        {
            // The entry is added after the fixed Window menu items, so document entries always
            // follow the built-in commands.
            int id = this.windowToolStripMenuItem.DropDownItems.Add(_item);
            // The item is also recorded in documentMenuItems, so that SetDocumentMenusEnabled
            // affects only these added entries and leaves the fixed items alone.
            this.documentMenuItems.Add(_item);
        }

        /// <summary>
        /// 管理できるウインドウリストの一覧を削除します。
        /// </summary>
        public void RemoveDocumentMenu(ToolStripMenuItem _item)
        {
            // Removes the item from both the menu and the tracking list, matching AddDocumentMenu.
            // An item that was never added is ignored by both calls.
            this.windowToolStripMenuItem.DropDownItems.Remove(_item);
            this.documentMenuItems.Remove(_item);
        }

        /// <summary>
        /// アプリケーション全体に対して、管理できるウインドウリストの
        /// メニュー操作可否を設定します。
        /// </summary>
        public void SetDocumentMenusEnabled(bool enabled)
        {
            // Only items registered through AddDocumentMenu and not yet removed are changed.
            foreach (ToolStripMenuItem item in documentMenuItems)
            {
                item.Enabled = enabled;
            }
        }

        /// <summary>
        /// アプリケーション起動時のウインドウ状態のデフォルト値を設定です。
        /// </summary>
        public void SetDefaultBounds()
        {
            // The current outer size is saved so that it can be restored after the client size is
            // used temporarily to work out the minimum.
            Size size = this.Size;

            // The fixed minimum client area (1006 x 811) is scaled for the display and applied to
            // the form, so the outer size becomes whatever frame surrounds that area.
            this.ClientSize = M3DUIScale.ScaleControlSize(ClientMininumSize);
            // Corrects the non-client frame, so that the outer Size read on the next line truly
            // wraps the scaled client area.
            M3DUIScale.AdjustNonClientSize(this);

            // The minimum is the outer size of a window whose client area is exactly the scaled
            // minimum.
            this.MinimumSize = this.Size;
            // The saved size is restored. If it is smaller than the new minimum, WinForms enlarges
            // it to the minimum.
            this.Size = size;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// メニュー項目についての設定を行います。
        /// </summary>
        private void SetupCommands()
        {
            // メニュー項目のセット
            MenuCommandSet menu = new MenuCommandSet(
                        this.cmdFile, this.cmdEdit, this.cmdDataProcess, this.cmdMeasure,
                        this.cmdView, this.cmdWindow, this.cmdHelpMenu);

            // Fileメニューのコマンドセット
            FileCommandSet file = new FileCommandSet(
                        this.cmdFileOpen,
                        this.cmdFileSave,
                        this.cmdFileSaveAs,
                        this.cmdFileClose,
                        this.cmdFileSaveImage,
                        this.cmdFileExportToExcel,
                        this.cmdFileInformation,
                        this.cmdRecentFiles,
                        this.cmdFileExit);

            // Editメニューのコマンドセット
            EditCommandSet edit = new EditCommandSet(this.cmdEditBaseHeight, this.cmdZCorrection, this.cmdEditLevelCorrect,
                        this.cmdEditSmoothing, this.cmdEditNoiseCut, this.cmdEditInvertHeight,
                        this.cmdEditNumberSetting, this.cmdEditCopyDocument,
                        this.cmdEditCopyChart, this.cmdEditUndo, this.cmdEditXYOrigin,
                        this.cmdEditHeightDistortionCorrect, this.cmdCSVSavingSetting, this.cmdTransAppSetting,
                        this.cmbOptoCombFilter, this.cmdOptoCombCurvedSurfaceCorr);

            // Measureメニューのコマンドセット
            MeasureCommandSet measure = new MeasureCommandSet(
                        this.cmdMeasureBrowse,
                        this.cmdMeasureProfile,
                        this.cmdMeasurePointHeight,
                        this.cmdMeasureGeometry,
                        this.cmdMeasurementAreaHeight,
                        this.cmdCircle,
                        this.cmdLineIntersection,
                        this.cmdRelativePoint,
                        null);

            // Windowメニューのコマンドセット
            WindowCommandSet window = new WindowCommandSet(
                        this.cmdWindowCascade, this.cmdWindowTile,
                        this.cmdWindowsLineUpAll,
                        this.cmdWindowLineUpSub, this.cmdWindowAutoLineup,
                        this.cmdWindowProfileChart, this.cmdWindowResultList);

            // The selection-viewer frame items are added to the window set's commands as menu
            // items directly, without a CommandComponent of their own.
            window.DisplaySelectionViewerFrameCommand.Add(this.visibleSelectionViewerFrameStripMenuItem);
            // The colour item is handled in the same way as the frame-visibility item above it.
            window.SetSelectionViewerFrameColorCommand.Add(this.setSelectionViewerFrameColorStripMenuItem);

            // Helpメニューのコマンドセット
            HelpCommandSet help = new HelpCommandSet(this.cmdHelp, this.cmdHelpAbout);

            // D3Viewメニューのコマンドセット
            SelectedCommandComponent<D3DispModeIndex> d3Mode = new SelectedCommandComponent<D3DispModeIndex>();
            // The three values follow the order of d3ModeToolStripMenuItem's drop-down items in
            // the designer: texture, pseudo color, wireframe.
            d3Mode.AddControl(this.d3ModeToolStripMenuItem, new D3DispModeIndex[]{
                    D3DispModeIndex.Texture,
                    D3DispModeIndex.Surface,
                    D3DispModeIndex.Wireframe
                });

            // d3Extend pairs five explicit menu items with five values in the same order. The two
            // arrays must keep the same length and order.
            SelectedCommandComponent<D3ExtendControlIndex> d3Extend = new SelectedCommandComponent<D3ExtendControlIndex>();
            // These five items are also listed in d3ViewToolStripSeparator's ToolStripItems in the
            // designer.
            d3Extend.AddControl(
                new ToolStripMenuItem[]{
                    this.zRatioToolStripMenuItem,
                    this.colorsToolStripMenuItem,
                    this.angleToolStripMenuItem,
                    this.lightingToolStripMenuItem,
                    this.xyClippingToolStripMenuItem,
                }, new D3ExtendControlIndex[]{
                    D3ExtendControlIndex.RatioZ,
                    D3ExtendControlIndex.D3Color,
                    D3ExtendControlIndex.Angle,
                    D3ExtendControlIndex.Lighting,
                    D3ExtendControlIndex.XYClipping,
                });

            // The High, Middle and Low values follow the order of the resolution submenu's items
            // in the designer.
            SelectedCommandComponent<ResolutionIndex> d3Resolution = new SelectedCommandComponent<ResolutionIndex>();
            // High, Middle, Low here must stay in step with the resolution submenu's item order.
            d3Resolution.AddControl(this.resolutionToolStripMenuItem, new ResolutionIndex[]{
                    ResolutionIndex.High,
                    ResolutionIndex.Middle,
                    ResolutionIndex.Low,
                });

            // d3Extend is wrapped in its own command set before being passed to the 3D view set.
            D3ViewExtendControlCommandSet d3ViewExtendControl = new D3ViewExtendControlCommandSet(d3Extend);

            // The 3D view set receives cmdViewD2, the command that switches to 2D. The 2D view set
            // below receives cmdViewD3, so each view set holds the command that leaves that view.
            D3ViewCommandSet d3View = new D3ViewCommandSet(
                        this.cmdViewD2, d3Mode, d3ViewExtendControl,
                        this.cmdViewAxes,
                        this.cmdViewResetZRatio,
                        this.cmdViewAdjustZRatio,
                        this.cmdFixAngle,
                        d3Resolution);

            // D2Viewメニューのコマンドセット
            SelectedCommandComponent<D2DispModeIndex> d2Mode = new SelectedCommandComponent<D2DispModeIndex>();
            // Two values, texture and surface, matching the two items under
            // d2ModeToolStripMenuItem in the designer.
            d2Mode.AddControl(this.d2ModeToolStripMenuItem, new D2DispModeIndex[]{
                    D2DispModeIndex.Texture,
                    D2DispModeIndex.Surface,
                });

            // cmdViewFit is a checked command, and the designer sets it to checked, so the 2D view
            // set starts in fit mode.
            D2ViewCommandSet d2View = new D2ViewCommandSet(
                        this.cmdViewD3, d2Mode, this.cmdViewFit,
                        this.cmdViewReduce, this.cmdViewMagnify,
                        this.cmdX1);

            // Commands shared by both views: the profile-line toggle and the document-form-mode
            // selector.
            CommonViewCommandSet commonView = new CommonViewCommandSet();
            // The profile-line command is checked and starts unchecked, as set in the designer.
            commonView.ShowProfileLineCommand.Add(this.cmdShowProfileLineComand);
            // 精密比較機能で作成したプロジェクトの場合。
            SelectedCommandComponent<D3DocumentFormMode> dualMode
                = new SelectedCommandComponent<D3DocumentFormMode>();
            // The three showSelect items are paired with the three display modes in the same
            // order. When the selector is off, the constructor removes these items from the menu
            // after this runs.
            dualMode.AddControl(
                new ToolStripMenuItem[]
                {
                    this.showSelect3D2DToolStripMenuItem,
                    this.showSelect3DToolStripMenuItem,
                    this.showSelect2DToolStripMenuItem,
                },
                new D3DocumentFormMode[]
                {
                    D3DocumentFormMode.ShowD3D2,
                    D3DocumentFormMode.ShowD3,
                    D3DocumentFormMode.ShowD2
                });
            // The mode selector is attached to the shared view commands, not to the 3D or 2D set.
            commonView.DocumentFormModeCommand.AddCommandComponent(dualMode);
            // The language selector is made invisible before its items are attached.
            SelectedCommandComponent<LanguageIndex> language = new SelectedCommandComponent<LanguageIndex>();
            //　メニューに表示するのは実装してなかったので、メニューに表示をするのはやめた
            language.Visible = false;
            // Japanese and English follow the order of the two items under
            // languageToolStripMenuItem.
            language.AddControl(this.languageToolStripMenuItem, new LanguageIndex[] { LanguageIndex.Japanese, LanguageIndex.English });

            // The application view set combines the hidden language selector with the scaling
            // command.
            ApplicationViewCommandSet applicationView = new ApplicationViewCommandSet(language, this.cmdApplicationScale);

            // PointHeightViewのコマンドセット
            PointHeightCommandSet pointHeight = new PointHeightCommandSet();

            // D3Profileのコマンドセット
            D3ProfileCommandSet d3Profile = new D3ProfileCommandSet();

            // D2Profileのコマンドセット
            D2ProfileCommandSet d2Profile = new D2ProfileCommandSet();

            // Profile(共通)のコマンドセット
            ProfileCommandSet profile = new ProfileCommandSet();

            // ProfileChart(標準化プロファイル)のコマンドセット
            ProfileChartCommandSet profileChart = new ProfileChartCommandSet(this.cmdFileSaveChartImage);

            // Geometryのコマンドセット
            GeometryCommandSet geometry = new GeometryCommandSet();

            // AreaHeightのコマンドセット
            AreaHeightCommandSet areaHeight = new AreaHeightCommandSet();

            // ResultListのコマンドセット
            ResultListCommandSet resultList = new ResultListCommandSet(this.cmdMeasureAdd, this.cmdFileSaveCsv);

            // PointHeightEx のコマンドセット
            PointHeightExCommandSet pointHeightEx = new PointHeightExCommandSet();

            // 計測メニュー以下の項目および、項目に対する実行内容をコマンドとして追加。
            this.commands = new CommandSet(menu, file, edit, measure, window,
                        help, d3View, d2View, commonView, applicationView, pointHeight, d3Profile, d2Profile,
                        profileChart, geometry, resultList, profile, areaHeight, pointHeightEx, null);
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// メインフォームがロードされる直前のイベントハンドラです。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad runs first so that Load subscribers have run before the size limits
            // below are computed.
            base.OnLoad(e);

            // DisplayHeight is the bottom edge of the 3D view in pnlPalettes coordinates, plus the
            // palette's top and bottom margins. It is the palette height needed to show the whole
            // 3D view.
            int DisplayHeight = this.CalcYOnPnlPalettes(d3ViewControl.Parent, d3ViewControl.Bottom) +
                    this.pnlPalettes.Margin.Top + this.pnlPalettes.Margin.Bottom;
            // defaultHeight is the part of the form height taken up by everything except the
            // palette (the menu strip, frame and title bar).
            int defaultHeight = this.Height - pnlPalettes.Height;

            // For example, with Height 900 and a palette height of 850, defaultHeight is 50. If
            // DisplayHeight is 700 and MinimumSize.Height is 720, then 720 - 50 = 670 < 700, so
            // the minimum height is raised to 750.
            if (this.MinimumSize.Height - defaultHeight < DisplayHeight)
            {
                this.MinimumSize = new Size(this.MinimumSize.Width, DisplayHeight + defaultHeight);
            }

            // The width is captured after layout. The scroll-bar handler always works from this
            // value, so repeated show and hide events do not add up.
            this.pnlPaletteDefaultWidth = this.pnlPalettes.Width;

            // The handler is attached only after the default width is known, so it never widens
            // from a width of 0.
            pnlMeasurement.VScrollBarVisibleChanged += new EventHandler<AutoScrollPanelVScrollBarEventArgs>(PnlMeasurement_VScrollBarVisibleChanged);
        }

        /// <summary>
        /// どのコントロール上に表示しても、計測パレットのコントロールの位置に座標を変換するメソッド。
        /// </summary>
        /// <param name="parent">親のコントロール</param>
        /// <param name="y">基準にする計測パレット上のY座標</param>
        /// <returns>　どのコントロール上に表示しても、計測パレットのコントロールの位置に座標を変換した数値</returns>
        private int CalcYOnPnlPalettes(Control parent, int y)
        {
            // Adds half of the parent's border thickness, (Height - ClientSize.Height) / 2 with
            // integer division, so y moves from client coordinates into the parent's outer
            // coordinates. For example, a Fixed3D panel 500 tall with a 496 client height adds 2.
            int calcY = y + (parent.Height - parent.ClientSize.Height) / 2;
            // Stops when the parent is pnlPalettes. Otherwise it climbs one level, adding the
            // parent's Top offset. The chain must reach pnlPalettes, because climbing past the top
            // reaches a null Parent.
            if (parent == (Control)pnlPalettes)
                return calcY;
            else return CalcYOnPnlPalettes(parent.Parent, parent.Top + calcY);
        }

        /// <summary>
        /// 計測パレットの幅をセットする。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void PnlMeasurement_VScrollBarVisibleChanged(object sender, AutoScrollPanelVScrollBarEventArgs e)
        {
            // The palette is widened by the scroll bar's width so that the scroll bar does not
            // reduce the space for the measurement controls. For example, a default width of 300
            // with a 17-pixel bar gives 317, and hiding the bar returns it to 300.
            if (pnlMeasurement.VScrollVisible)
            {
                pnlPalettes.Width = pnlPaletteDefaultWidth + pnlMeasurement.VScrollWidth;
            }
            else
            {
                pnlPalettes.Width = pnlPaletteDefaultWidth;
            }
        }

        /// <summary>
        /// ViewメニューのToolStripレベルで定義されているセパレータの表示非表示を切り替える。
        /// </summary>
        /// <param name="sender">イベントの発生元のオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void viewToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // The separator between the view items and the profile-line item is shown only while
            // the combined 3D/2D mode item is visible and checked.
            this.d3d2ViewToolStripSeparator.Visible = this.showSelect3D2DToolStripMenuItem.Visible
                && this.showSelect3D2DToolStripMenuItem.Checked;

            // In combined 3D/2D mode, with both mode submenus visible, the 2D mode submenu is
            // hidden when the menu opens. This handler only hides it and never shows it again.
            if (this.showSelect3D2DToolStripMenuItem.Visible && this.showSelect3D2DToolStripMenuItem.Checked
                && this.d3ModeToolStripMenuItem.Visible && this.d2ModeToolStripMenuItem.Visible)
                this.d2ModeToolStripMenuItem.Visible = false;
        }

        /// <summary>
        /// 表示モードの変更に合わせて2D Modeメニュー内にTopView用メニューを表示する。
        /// </summary>
        /// <param name="sender">イベントの発生元（showSelect3D2DToolStripMenuItem）</param>
        /// <param name="e">イベントデータ</param>
        private void showSelect3D2DToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the zoom item labels in step each time the combined-mode check changes.
            this.SetD2ViewMenuItemText();
        }
        /// <summary>
        /// 2D Modeメニュー内にTopView用メニューを表示する。
        /// </summary>
        private void SetD2ViewMenuItemText()
        {
            // These four items act on the 2D view. In combined mode, the suffix shows that they
            // apply to the 2D half.
            ToolStripItem[] items = { this.fitToolStripMenuItem, this.magnifyToolStripMenuItem, this.reduceToolStripMenuItem, this.x1ToolStripMenuItem };
            foreach (ToolStripItem item in items)
            {
                // The suffix is added only when the selector is in use and combined mode is
                // checked. In every other case any existing suffix is removed.
                if (this.useDocFormModeSelectControl && this.showSelect3D2DToolStripMenuItem.Checked)
                {
                    // The EndsWith check keeps the change idempotent. For example, "Fit" becomes
                    // "Fit - 2D" once, and a repeat call leaves it unchanged.
                    if (!item.Text.EndsWith(" - 2D"))
                        item.Text += " - 2D";
                }
                else
                {
                    // Removes exactly the suffix length, so "Fit - 2D" returns to "Fit". A label
                    // without the suffix is left as it is.
                    if (item.Text.EndsWith(" - 2D"))
                        item.Text = item.Text.Substring(0, item.Text.Length - " - 2D".Length);
                }
            }
        }
        #endregion
    }
}
