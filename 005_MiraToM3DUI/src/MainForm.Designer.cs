using System.ComponentModel;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.PointHeightEx.Circle;
using MiraTo.M3DUI.PointHeightEx.LineIntersection;
using MiraTo.M3DUI.PointHeightEx.RelativePoint;

namespace MiraTo.M3DUI
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region ファイルメニュー関連

        private MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem fileToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem openToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem saveToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem saveAsToolStripMenuItem;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem closeToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem saveImageToolStripMenuItem;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem exitToolStripMenuItem;

        #endregion

        #region 編集メニュー関連

        private MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem editToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem measureToolStripMenuItem;

        #endregion

        #region ビューメニュー関連

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem viewToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem d3ModeToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem d3TextureToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem d3PseudoColorToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem d3WireframeToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem colorsToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem angleToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem lightingToolStripMenuItem;

        private CustomToolStripMenuItem visibleAxesToolStripMenuItem;

        #endregion

        #region ウィンドウメニュー関連

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem cascadeToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem tileToolStripMenuItem;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem helpToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem aboutToolStripMenuItem;

        #endregion

        /// <summary>
        /// コマンドコンポーネントです。
        /// </summary>
        private CommandComponent cmdFileOpen;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

        private CustomToolStripMenuItem browseToolStripMenuItem;

        private CustomToolStripMenuItem profileToolStripMenuItem;

        private CustomToolStripMenuItem pointHeightToolStripMenuItem;

        private CustomToolStripMenuItem geometryToolStripMenuItem;

        protected OpenFileDialog dlgOpenFile;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem show2DToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem show3DToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem fitToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem magnifyToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem reduceToolStripMenuItem;

        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdViewD3;

        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdViewD2;

        private MiraTo.M3DUI.CommandComponents.CheckedCommandComponent cmdViewFit;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem d2ModeToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem d2TexruteToolStripMenuItem;

        private MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem d2PseudoColorToolStripMenuItem;

        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdMeasureBrowse;

        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdMeasureProfile;

        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdMeasurePointHeight;

        private MiraTo.M3DUI.CommandComponents.CommandComponent cmdMeasureGeometry;

        private CustomToolStripMenuItem informationToolStripMenuItem;

        private CommandComponent cmdFileInformation;

        private CheckedCommandComponent cmdViewAxes;

        private CommandComponent cmdViewReduce;

        private CommandComponent cmdViewMagnify;

        protected System.Windows.Forms.Panel pnlPalettes;

        protected PointHeightControl pointHeightControl;
        protected D3ProfileControl d3ProfileControl;
        protected D2ViewControl d2ViewControl;
        protected D3ViewControl d3ViewControl;
        protected MenuControl menuControl;
        protected D2ProfileControl d2ProfileControl;
        private CustomToolStripMenuItem zRatioToolStripMenuItem;
        protected GeometryControl geometryControl;

        protected SaveFileDialog dlgSaveFile;
        private SaveFileDialog dlgSaveImage;
        private CommandComponent cmdFileSave;
        private CommandComponent cmdFileSaveAs;
        private CommandComponent cmdFileSaveImage;
        private CustomToolStripMenuItem levelCorrectToolStripMenuItem;
        private CustomToolStripMenuItem smoothingToolStripMenuItem;
        private CommandComponent cmdEditLevelCorrect;
        private CommandComponent cmdEditSmoothing;
        private CustomToolStripMenuItem xyClippingToolStripMenuItem;
        private CommandComponent cmdWindowCascade;
        private CommandComponent cmdWindowTile;
        private CommandComponent cmdFileClose;
        private CommandComponent cmdFileExit;
        protected AutoScrollPanel pnlMeasurement;
        private CustomToolStripMenuItem lineUpSubWindowsToolStripMenuItem;
        private CommandComponent cmdWindowLineUpSub;
        private ToolStripSeparator toolStripSeparator5;
        private CustomToolStripMenuItem addToListToolStripMenuItem;
        private CommandComponent cmdMeasureAdd;
        private CustomToolStripMenuItem saveCSVToolStripMenuItem;
        private CommandComponent cmdFileSaveCsv;
        private SaveFileDialog dlgSaveCsv;
        private CustomToolStripMenuItem resetZRatioToolStripMenuItem;
        private CommandComponent cmdViewResetZRatio;
        private CustomToolStripMenuItem profileChartWindowToolStripMenuItem;
        private CustomToolStripMenuItem resultListWindowToolStripMenuItem;
        private CheckedCommandComponent cmdWindowProfileChart;
        private CheckedCommandComponent cmdWindowResultList;
        private ToolStripSeparator toolStripSeparator7;
        private CustomToolStripMenuItem recentFilesToolStripMenuItem;
        private CustomToolStripMenuItem noneToolStripMenuItem;
        private CommandComponent cmdHelpAbout;
        private MenuStrip mnuMain;
        private MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem windowToolStripMenuItem;
        private CheckedCommandComponent cmdWindowAutoLineup;
        private CustomToolStripMenuItem autoLineupToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private CustomToolStripMenuItem copyDocumentImageToolStripMenuItem;
        private CustomToolStripMenuItem copyChartImageToolStripMenuItem;
        private CommandComponent cmdEditCopyDocument;
        private CommandComponent cmdEditCopyChart;
        private CustomToolStripMenuItem saveChartImageToolStripMenuItem;
        private CommandComponent cmdFileSaveChartImage;
        private CustomToolStripMenuItem baseHeightToolStripMenuItem;
        private CommandComponent cmdEditBaseHeight;
        private AutoSeparateToolStripMenuItem helpToolStripMenuItem1;
        private CommandComponent cmdHelp;
        private CustomToolStripMenuItem lineUpAllWindowsToolStripMenuItem;
        private CommandComponent cmdWindowsLineUpAll;
        private CustomToolStripMenuItem noiseCutToolStripMenuItem;
        private CommandComponent cmdEditNoiseCut;
        private CustomToolStripMenuItem invertHeightToolStripMenuItem;
        private CommandComponent cmdEditInvertHeight;
        private CustomToolStripMenuItem resolutionToolStripMenuItem;
        private CustomToolStripMenuItem resolutionHighToolStripMenuItem;
        private CustomToolStripMenuItem resolutionMiddleToolStripMenuItem;
        private CustomToolStripMenuItem resolutionLowToolStripMenuItem;
        private CommandComponent cmdEditNumberSetting;
        private ToolStripSeparator toolStripSeparator9;
        private CustomToolStripMenuItem undoEdittingToolStripMenuItem;
        private CommandComponent cmdEditUndo;
        private CustomToolStripMenuItem numberSettingToolStripMenuItem;
        private CustomToolStripMenuItem exportToExcelToolStripMenuItem;
        private CommandComponent cmdFileExportToExcel;
        private CustomToolStripMenuItem fixAngleToolStripMenuItem;
        private CheckedCommandComponent cmdFixAngle;
        private AutoToolStripSeparetor d3ViewToolStripSeparator;
        private AutoToolStripSeparetor d2ViewToolStripSeparator;
        private AutoToolStripSeparetor d3ExtendToolStripSeparator;
        private CustomToolStripMenuItem xyOriginToolStripMenuItem;
        private CommandComponent cmdEditXYOrigin;
        private CustomToolStripMenuItem heightDistortionCorrectToolStripMenuItem;
        private CommandComponent cmdEditHeightDistortionCorrect;
        private CommandComponent cmdMeasureMenu;
        private CustomToolStripMenuItem transAPPSettingToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private CommandComponent cmdCSVSavingSetting;
        private CommandComponent cmdTransAppSetting;
        private CustomToolStripMenuItem adjustZRatioToolStripMenuItem;
        private CommandComponent cmdViewAdjustZRatio;
        private AutoToolStripSeparetor applicationViewToolStripSeparator;
        private CustomToolStripMenuItem languageToolStripMenuItem;
        private CustomToolStripMenuItem japaneseToolStripMenuItem;
        private CustomToolStripMenuItem englishToolStripMenuItem;
        private CustomToolStripMenuItem csvSavingSettingToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator12;

        private AutoSeparateToolStripMenuItem dataProcessToolStripMenuItem;
        private CustomToolStripMenuItem optoCombFilterToolStripMenuItem;
        private CommandComponent cmbOptoCombFilter;
        private CommandComponent cmdFile;
        private CommandComponent cmdEdit;
        private CommandComponent cmdDataProcess;
        private CommandComponent cmdMeasure;
        private CommandComponent cmdView;
        private CommandComponent cmdWindow;
        private CommandComponent cmdHelpMenu;
        private CommandComponent cmdRecentFiles;
        private CustomToolStripMenuItem areaHeightToolStripMenuItem;
        private CommandComponent cmdMeasurementAreaHeight;
        private AreaHeightControl areaHeightControl;
        private CustomToolStripMenuItem optoCombCurvedSurfaceCorrMenu;
        private CommandComponent cmdOptoCombCurvedSurfaceCorr;
        private CustomToolStripMenuItem circleToolStripMenuItem;
        private CustomToolStripMenuItem lineIntersectionToolStripMenuItem;
        private CustomToolStripMenuItem relativePointToolStripMenuItem;
        private CommandComponent cmdCircle;
        private CommandComponent cmdLineIntersection;
        private CommandComponent cmdRelativePoint;
        private CircleControl circleControl;
        private LineIntersectionControl lineIntersectionControl;
        private RelativePointControl relativePointControl;
        private Panel pnlPaletteInner;
        private CustomToolStripMenuItem scalingToolStripMenuItem;
        private CommandComponent cmdApplicationScale;
        private CustomToolStripMenuItem heightCorrectionToolStripMenuItem;
        private CommandComponent cmdZCorrection;
        private CustomToolStripMenuItem showSelect3D2DToolStripMenuItem;
        private CustomToolStripMenuItem showSelect3DToolStripMenuItem;
        private CustomToolStripMenuItem showSelect2DToolStripMenuItem;
        private ToolStripSeparator d3d2ViewToolStripSeparator;
        private CustomToolStripMenuItem showProfileLineToolStripMenuItem;
        private CheckedCommandComponent cmdShowProfileLineComand;
        private AutoToolStripSeparetor selectionViewerFrameToolStripSeparator;
        private CustomToolStripMenuItem x1ToolStripMenuItem;
        private CommandComponent cmdX1;
        private CustomToolStripMenuItem visibleSelectionViewerFrameStripMenuItem;
        private CustomToolStripMenuItem setSelectionViewerFrameColorStripMenuItem;

        #region メソッド

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem();
            this.openToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.saveToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.saveAsToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.closeToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveImageToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.saveChartImageToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.saveCSVToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.exportToExcelToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.informationToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFilesToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.noneToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.editToolStripMenuItem = new MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem();
            this.undoEdittingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.baseHeightToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.heightCorrectionToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.xyOriginToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.numberSettingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.copyDocumentImageToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.copyChartImageToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.csvSavingSettingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.transAPPSettingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.dataProcessToolStripMenuItem = new MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem();
            this.optoCombFilterToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.optoCombCurvedSurfaceCorrMenu = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.levelCorrectToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.smoothingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.noiseCutToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.invertHeightToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.heightDistortionCorrectToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.measureToolStripMenuItem = new MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem();
            this.browseToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.profileToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.pointHeightToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.geometryToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.areaHeightToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.circleToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.lineIntersectionToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.relativePointToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.addToListToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.viewToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.showSelect3D2DToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.showSelect3DToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.showSelect2DToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.show2DToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d3ModeToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d3TextureToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d3PseudoColorToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d3WireframeToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.show3DToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d2ModeToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d2TexruteToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d2PseudoColorToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.visibleSelectionViewerFrameStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.setSelectionViewerFrameColorStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d3ViewToolStripSeparator = new MiraTo.M3DUI.CustomControls.AutoToolStripSeparetor();
            this.zRatioToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.colorsToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.angleToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.lightingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.xyClippingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d3ExtendToolStripSeparator = new MiraTo.M3DUI.CustomControls.AutoToolStripSeparetor();
            this.adjustZRatioToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.resetZRatioToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.fixAngleToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.resolutionToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.resolutionHighToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.resolutionMiddleToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.resolutionLowToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.visibleAxesToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d2ViewToolStripSeparator = new MiraTo.M3DUI.CustomControls.AutoToolStripSeparetor();
            this.fitToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.magnifyToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.reduceToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.x1ToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.d3d2ViewToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.showProfileLineToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.applicationViewToolStripSeparator = new MiraTo.M3DUI.CustomControls.AutoToolStripSeparetor();
            this.languageToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.japaneseToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.englishToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.scalingToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.windowToolStripMenuItem = new MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem();
            this.cascadeToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.tileToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.lineUpAllWindowsToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.lineUpSubWindowsToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.autoLineupToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.profileChartWindowToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.resultListWindowToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.selectionViewerFrameToolStripSeparator = new MiraTo.M3DUI.CustomControls.AutoToolStripSeparetor();
            this.helpToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.helpToolStripMenuItem1 = new MiraTo.M3DUI.CustomControls.AutoSeparateToolStripMenuItem();
            this.aboutToolStripMenuItem = new MiraTo.M3DUI.CustomControls.CustomToolStripMenuItem();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.pnlPalettes = new System.Windows.Forms.Panel();
            this.pnlPaletteInner = new System.Windows.Forms.Panel();
            this.pnlMeasurement = new MiraTo.M3DUI.CustomControls.AutoScrollPanel();
            this.d3ViewControl = new MiraTo.M3DUI.D3View.D3ViewControl();
            this.d2ProfileControl = new MiraTo.M3DUI.Profile.D2.D2ProfileControl();
            this.relativePointControl = new MiraTo.M3DUI.PointHeightEx.RelativePoint.RelativePointControl();
            this.pointHeightControl = new MiraTo.M3DUI.PointHeight.PointHeightControl();
            this.circleControl = new MiraTo.M3DUI.PointHeightEx.Circle.CircleControl();
            this.lineIntersectionControl = new MiraTo.M3DUI.PointHeightEx.LineIntersection.LineIntersectionControl();
            this.geometryControl = new MiraTo.M3DUI.Geometry.GeometryControl();
            this.d2ViewControl = new MiraTo.M3DUI.D2View.D2ViewControl();
            this.areaHeightControl = new MiraTo.M3DUI.AreaHeight.AreaHeightControl();
            this.d3ProfileControl = new MiraTo.M3DUI.Profile.D3.D3ProfileControl();
            this.menuControl = new MenuControl();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.dlgSaveImage = new System.Windows.Forms.SaveFileDialog();
            this.dlgSaveCsv = new System.Windows.Forms.SaveFileDialog();
            this.cmdFileOpen = new CommandComponent(this.components);
            this.cmdViewD3 = new CommandComponent(this.components);
            this.cmdViewD2 = new CommandComponent(this.components);
            this.cmdViewFit = new CheckedCommandComponent(this.components);
            this.cmdMeasureBrowse = new CommandComponent(this.components);
            this.cmdMeasureProfile = new CommandComponent(this.components);
            this.cmdMeasurePointHeight = new CommandComponent(this.components);
            this.cmdMeasureGeometry = new CommandComponent(this.components);
            this.cmdFileInformation = new CommandComponent(this.components);
            this.cmdViewAxes = new CheckedCommandComponent(this.components);
            this.cmdViewReduce = new CommandComponent(this.components);
            this.cmdViewMagnify = new CommandComponent(this.components);
            this.cmdFileSave = new CommandComponent(this.components);
            this.cmdFileSaveAs = new CommandComponent(this.components);
            this.cmdFileSaveImage = new CommandComponent(this.components);
            this.cmdEditLevelCorrect = new CommandComponent(this.components);
            this.cmdEditSmoothing = new CommandComponent(this.components);
            this.cmdWindowCascade = new CommandComponent(this.components);
            this.cmdWindowTile = new CommandComponent(this.components);
            this.cmdFileClose = new CommandComponent(this.components);
            this.cmdFileExit = new CommandComponent(this.components);
            this.cmdWindowLineUpSub = new CommandComponent(this.components);
            this.cmdMeasureAdd = new CommandComponent(this.components);
            this.cmdFileSaveCsv = new CommandComponent(this.components);
            this.cmdViewResetZRatio = new CommandComponent(this.components);
            this.cmdWindowProfileChart = new CheckedCommandComponent(this.components);
            this.cmdWindowResultList = new CheckedCommandComponent(this.components);
            this.cmdHelpAbout = new CommandComponent(this.components);
            this.cmdWindowAutoLineup = new CheckedCommandComponent(this.components);
            this.cmdEditCopyDocument = new CommandComponent(this.components);
            this.cmdEditCopyChart = new CommandComponent(this.components);
            this.cmdFileSaveChartImage = new CommandComponent(this.components);
            this.cmdEditBaseHeight = new CommandComponent(this.components);
            this.cmdHelp = new CommandComponent(this.components);
            this.cmdWindowsLineUpAll = new CommandComponent(this.components);
            this.cmdEditNoiseCut = new CommandComponent(this.components);
            this.cmdEditInvertHeight = new CommandComponent(this.components);
            this.cmdEditNumberSetting = new CommandComponent(this.components);
            this.cmdEditUndo = new CommandComponent(this.components);
            this.cmdFileExportToExcel = new CommandComponent(this.components);
            this.cmdFixAngle = new CheckedCommandComponent(this.components);
            this.cmdEditXYOrigin = new CommandComponent(this.components);
            this.cmdEditHeightDistortionCorrect = new CommandComponent(this.components);
            this.cmdMeasureMenu = new CommandComponent(this.components);
            this.cmdCSVSavingSetting = new CommandComponent(this.components);
            this.cmdTransAppSetting = new CommandComponent(this.components);
            this.cmdViewAdjustZRatio = new CommandComponent(this.components);
            this.cmbOptoCombFilter = new CommandComponent(this.components);
            this.cmdFile = new CommandComponent(this.components);
            this.cmdEdit = new CommandComponent(this.components);
            this.cmdDataProcess = new CommandComponent(this.components);
            this.cmdMeasure = new CommandComponent(this.components);
            this.cmdView = new CommandComponent(this.components);
            this.cmdWindow = new CommandComponent(this.components);
            this.cmdHelpMenu = new CommandComponent(this.components);
            this.cmdRecentFiles = new CommandComponent(this.components);
            this.cmdMeasurementAreaHeight = new CommandComponent(this.components);
            this.cmdOptoCombCurvedSurfaceCorr = new CommandComponent(this.components);
            this.cmdCircle = new CommandComponent(this.components);
            this.cmdLineIntersection = new CommandComponent(this.components);
            this.cmdRelativePoint = new CommandComponent(this.components);
            this.cmdApplicationScale = new CommandComponent(this.components);
            this.cmdZCorrection = new CommandComponent(this.components);
            this.cmdShowProfileLineComand = new CheckedCommandComponent(this.components);
            this.cmdX1 = new CommandComponent(this.components);
            this.mnuMain.SuspendLayout();
            this.pnlPalettes.SuspendLayout();
            this.pnlPaletteInner.SuspendLayout();
            this.pnlMeasurement.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            resources.ApplyResources(this.mnuMain, "mnuMain");
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.dataProcessToolStripMenuItem,
            this.measureToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.windowToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mnuMain.Name = "mnuMain";
            // 
            // fileToolStripMenuItem
            // 
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveImageToolStripMenuItem,
            this.saveChartImageToolStripMenuItem,
            this.saveCSVToolStripMenuItem,
            this.exportToExcelToolStripMenuItem,
            this.informationToolStripMenuItem,
            this.toolStripSeparator7,
            this.recentFilesToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // openToolStripMenuItem
            // 
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            // 
            // saveAsToolStripMenuItem
            // 
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            // 
            // closeToolStripMenuItem
            // 
            resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // saveImageToolStripMenuItem
            // 
            resources.ApplyResources(this.saveImageToolStripMenuItem, "saveImageToolStripMenuItem");
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            // 
            // saveChartImageToolStripMenuItem
            // 
            resources.ApplyResources(this.saveChartImageToolStripMenuItem, "saveChartImageToolStripMenuItem");
            this.saveChartImageToolStripMenuItem.Name = "saveChartImageToolStripMenuItem";
            // 
            // saveCSVToolStripMenuItem
            // 
            resources.ApplyResources(this.saveCSVToolStripMenuItem, "saveCSVToolStripMenuItem");
            this.saveCSVToolStripMenuItem.Name = "saveCSVToolStripMenuItem";
            // 
            // exportToExcelToolStripMenuItem
            // 
            resources.ApplyResources(this.exportToExcelToolStripMenuItem, "exportToExcelToolStripMenuItem");
            this.exportToExcelToolStripMenuItem.Name = "exportToExcelToolStripMenuItem";
            // 
            // informationToolStripMenuItem
            // 
            resources.ApplyResources(this.informationToolStripMenuItem, "informationToolStripMenuItem");
            this.informationToolStripMenuItem.Name = "informationToolStripMenuItem";
            // 
            // toolStripSeparator7
            // 
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // recentFilesToolStripMenuItem
            // 
            resources.ApplyResources(this.recentFilesToolStripMenuItem, "recentFilesToolStripMenuItem");
            this.recentFilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem});
            this.recentFilesToolStripMenuItem.Name = "recentFilesToolStripMenuItem";
            // 
            // noneToolStripMenuItem
            // 
            resources.ApplyResources(this.noneToolStripMenuItem, "noneToolStripMenuItem");
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // exitToolStripMenuItem
            // 
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            // 
            // editToolStripMenuItem
            // 
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoEdittingToolStripMenuItem,
            this.toolStripSeparator8,
            this.baseHeightToolStripMenuItem,
            this.heightCorrectionToolStripMenuItem,
            this.xyOriginToolStripMenuItem,
            this.numberSettingToolStripMenuItem,
            this.toolStripSeparator3,
            this.copyDocumentImageToolStripMenuItem,
            this.copyChartImageToolStripMenuItem,
            this.toolStripSeparator10,
            this.csvSavingSettingToolStripMenuItem,
            this.toolStripSeparator9,
            this.transAPPSettingToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            // 
            // undoEdittingToolStripMenuItem
            // 
            resources.ApplyResources(this.undoEdittingToolStripMenuItem, "undoEdittingToolStripMenuItem");
            this.undoEdittingToolStripMenuItem.Name = "undoEdittingToolStripMenuItem";
            // 
            // toolStripSeparator8
            // 
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // baseHeightToolStripMenuItem
            // 
            resources.ApplyResources(this.baseHeightToolStripMenuItem, "baseHeightToolStripMenuItem");
            this.baseHeightToolStripMenuItem.Name = "baseHeightToolStripMenuItem";
            // 
            // heightCorrectionToolStripMenuItem
            // 
            resources.ApplyResources(this.heightCorrectionToolStripMenuItem, "heightCorrectionToolStripMenuItem");
            this.heightCorrectionToolStripMenuItem.Name = "heightCorrectionToolStripMenuItem";
            // 
            // xyOriginToolStripMenuItem
            // 
            resources.ApplyResources(this.xyOriginToolStripMenuItem, "xyOriginToolStripMenuItem");
            this.xyOriginToolStripMenuItem.Name = "xyOriginToolStripMenuItem";
            // 
            // numberSettingToolStripMenuItem
            // 
            resources.ApplyResources(this.numberSettingToolStripMenuItem, "numberSettingToolStripMenuItem");
            this.numberSettingToolStripMenuItem.Name = "numberSettingToolStripMenuItem";
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // copyDocumentImageToolStripMenuItem
            // 
            resources.ApplyResources(this.copyDocumentImageToolStripMenuItem, "copyDocumentImageToolStripMenuItem");
            this.copyDocumentImageToolStripMenuItem.Name = "copyDocumentImageToolStripMenuItem";
            // 
            // copyChartImageToolStripMenuItem
            // 
            resources.ApplyResources(this.copyChartImageToolStripMenuItem, "copyChartImageToolStripMenuItem");
            this.copyChartImageToolStripMenuItem.Name = "copyChartImageToolStripMenuItem";
            // 
            // toolStripSeparator10
            // 
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // csvSavingSettingToolStripMenuItem
            // 
            resources.ApplyResources(this.csvSavingSettingToolStripMenuItem, "csvSavingSettingToolStripMenuItem");
            this.csvSavingSettingToolStripMenuItem.Name = "csvSavingSettingToolStripMenuItem";
            // 
            // toolStripSeparator9
            // 
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // transAPPSettingToolStripMenuItem
            // 
            resources.ApplyResources(this.transAPPSettingToolStripMenuItem, "transAPPSettingToolStripMenuItem");
            this.transAPPSettingToolStripMenuItem.Name = "transAPPSettingToolStripMenuItem";
            // 
            // dataProcessToolStripMenuItem
            // 
            resources.ApplyResources(this.dataProcessToolStripMenuItem, "dataProcessToolStripMenuItem");
            this.dataProcessToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optoCombFilterToolStripMenuItem,
            this.optoCombCurvedSurfaceCorrMenu,
            this.toolStripSeparator12,
            this.levelCorrectToolStripMenuItem,
            this.smoothingToolStripMenuItem,
            this.noiseCutToolStripMenuItem,
            this.invertHeightToolStripMenuItem,
            this.heightDistortionCorrectToolStripMenuItem});
            this.dataProcessToolStripMenuItem.Name = "dataProcessToolStripMenuItem";
            // 
            // optoCombFilterToolStripMenuItem
            // 
            resources.ApplyResources(this.optoCombFilterToolStripMenuItem, "optoCombFilterToolStripMenuItem");
            this.optoCombFilterToolStripMenuItem.Name = "optoCombFilterToolStripMenuItem";
            // 
            // optoCombCurvedSurfaceCorrMenu
            // 
            resources.ApplyResources(this.optoCombCurvedSurfaceCorrMenu, "optoCombCurvedSurfaceCorrMenu");
            this.optoCombCurvedSurfaceCorrMenu.Name = "optoCombCurvedSurfaceCorrMenu";
            // 
            // toolStripSeparator12
            // 
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            // 
            // levelCorrectToolStripMenuItem
            // 
            resources.ApplyResources(this.levelCorrectToolStripMenuItem, "levelCorrectToolStripMenuItem");
            this.levelCorrectToolStripMenuItem.Name = "levelCorrectToolStripMenuItem";
            // 
            // smoothingToolStripMenuItem
            // 
            resources.ApplyResources(this.smoothingToolStripMenuItem, "smoothingToolStripMenuItem");
            this.smoothingToolStripMenuItem.Name = "smoothingToolStripMenuItem";
            // 
            // noiseCutToolStripMenuItem
            // 
            resources.ApplyResources(this.noiseCutToolStripMenuItem, "noiseCutToolStripMenuItem");
            this.noiseCutToolStripMenuItem.Name = "noiseCutToolStripMenuItem";
            // 
            // invertHeightToolStripMenuItem
            // 
            resources.ApplyResources(this.invertHeightToolStripMenuItem, "invertHeightToolStripMenuItem");
            this.invertHeightToolStripMenuItem.Name = "invertHeightToolStripMenuItem";
            // 
            // heightDistortionCorrectToolStripMenuItem
            // 
            resources.ApplyResources(this.heightDistortionCorrectToolStripMenuItem, "heightDistortionCorrectToolStripMenuItem");
            this.heightDistortionCorrectToolStripMenuItem.Name = "heightDistortionCorrectToolStripMenuItem";
            // 
            // measureToolStripMenuItem
            // 
            resources.ApplyResources(this.measureToolStripMenuItem, "measureToolStripMenuItem");
            this.measureToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.browseToolStripMenuItem,
            this.profileToolStripMenuItem,
            this.pointHeightToolStripMenuItem,
            this.geometryToolStripMenuItem,
            this.areaHeightToolStripMenuItem,
            this.toolStripSeparator11,
            this.circleToolStripMenuItem,
            this.lineIntersectionToolStripMenuItem,
            this.relativePointToolStripMenuItem,
            this.toolStripSeparator5,
            this.addToListToolStripMenuItem});
            this.measureToolStripMenuItem.Name = "measureToolStripMenuItem";
            // 
            // browseToolStripMenuItem
            // 
            resources.ApplyResources(this.browseToolStripMenuItem, "browseToolStripMenuItem");
            this.browseToolStripMenuItem.Name = "browseToolStripMenuItem";
            // 
            // profileToolStripMenuItem
            // 
            resources.ApplyResources(this.profileToolStripMenuItem, "profileToolStripMenuItem");
            this.profileToolStripMenuItem.Name = "profileToolStripMenuItem";
            // 
            // pointHeightToolStripMenuItem
            // 
            resources.ApplyResources(this.pointHeightToolStripMenuItem, "pointHeightToolStripMenuItem");
            this.pointHeightToolStripMenuItem.Name = "pointHeightToolStripMenuItem";
            // 
            // geometryToolStripMenuItem
            // 
            resources.ApplyResources(this.geometryToolStripMenuItem, "geometryToolStripMenuItem");
            this.geometryToolStripMenuItem.Name = "geometryToolStripMenuItem";
            // 
            // areaHeightToolStripMenuItem
            // 
            resources.ApplyResources(this.areaHeightToolStripMenuItem, "areaHeightToolStripMenuItem");
            this.areaHeightToolStripMenuItem.Name = "areaHeightToolStripMenuItem";
            // 
            // toolStripSeparator11
            // 
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // 
            // circleToolStripMenuItem
            // 
            resources.ApplyResources(this.circleToolStripMenuItem, "circleToolStripMenuItem");
            this.circleToolStripMenuItem.Name = "circleToolStripMenuItem";
            // 
            // lineIntersectionToolStripMenuItem
            // 
            resources.ApplyResources(this.lineIntersectionToolStripMenuItem, "lineIntersectionToolStripMenuItem");
            this.lineIntersectionToolStripMenuItem.Name = "lineIntersectionToolStripMenuItem";
            // 
            // relativePointToolStripMenuItem
            // 
            resources.ApplyResources(this.relativePointToolStripMenuItem, "relativePointToolStripMenuItem");
            this.relativePointToolStripMenuItem.Name = "relativePointToolStripMenuItem";
            // 
            // toolStripSeparator5
            // 
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // addToListToolStripMenuItem
            // 
            resources.ApplyResources(this.addToListToolStripMenuItem, "addToListToolStripMenuItem");
            this.addToListToolStripMenuItem.Name = "addToListToolStripMenuItem";
            // 
            // viewToolStripMenuItem
            // 
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showSelect3D2DToolStripMenuItem,
            this.showSelect3DToolStripMenuItem,
            this.showSelect2DToolStripMenuItem,
            this.show2DToolStripMenuItem,
            this.d3ModeToolStripMenuItem,
            this.show3DToolStripMenuItem,
            this.d2ModeToolStripMenuItem,
            this.visibleSelectionViewerFrameStripMenuItem,
            this.setSelectionViewerFrameColorStripMenuItem,
            this.d3ViewToolStripSeparator,
            this.zRatioToolStripMenuItem,
            this.colorsToolStripMenuItem,
            this.angleToolStripMenuItem,
            this.lightingToolStripMenuItem,
            this.xyClippingToolStripMenuItem,
            this.d3ExtendToolStripSeparator,
            this.adjustZRatioToolStripMenuItem,
            this.resetZRatioToolStripMenuItem,
            this.fixAngleToolStripMenuItem,
            this.resolutionToolStripMenuItem,
            this.visibleAxesToolStripMenuItem,
            this.d2ViewToolStripSeparator,
            this.fitToolStripMenuItem,
            this.x1ToolStripMenuItem,
            this.magnifyToolStripMenuItem,
            this.reduceToolStripMenuItem,
            this.d3d2ViewToolStripSeparator,
            this.showProfileLineToolStripMenuItem,
            this.applicationViewToolStripSeparator,
            this.languageToolStripMenuItem,
            this.scalingToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.DropDownOpened += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpened);
            // 
            // showSelect3D2DToolStripMenuItem
            // 
            resources.ApplyResources(this.showSelect3D2DToolStripMenuItem, "showSelect3D2DToolStripMenuItem");
            this.showSelect3D2DToolStripMenuItem.Name = "showSelect3D2DToolStripMenuItem";
            this.showSelect3D2DToolStripMenuItem.CheckedChanged += new System.EventHandler(this.showSelect3D2DToolStripMenuItem_CheckedChanged);
            // 
            // showSelect3DToolStripMenuItem
            // 
            resources.ApplyResources(this.showSelect3DToolStripMenuItem, "showSelect3DToolStripMenuItem");
            this.showSelect3DToolStripMenuItem.Name = "showSelect3DToolStripMenuItem";
            // 
            // showSelect2DToolStripMenuItem
            // 
            resources.ApplyResources(this.showSelect2DToolStripMenuItem, "showSelect2DToolStripMenuItem");
            this.showSelect2DToolStripMenuItem.Name = "showSelect2DToolStripMenuItem";
            // 
            // show2DToolStripMenuItem
            // 
            resources.ApplyResources(this.show2DToolStripMenuItem, "show2DToolStripMenuItem");
            this.show2DToolStripMenuItem.Name = "show2DToolStripMenuItem";
            // 
            // d3ModeToolStripMenuItem
            // 
            resources.ApplyResources(this.d3ModeToolStripMenuItem, "d3ModeToolStripMenuItem");
            this.d3ModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.d3TextureToolStripMenuItem,
            this.d3PseudoColorToolStripMenuItem,
            this.d3WireframeToolStripMenuItem});
            this.d3ModeToolStripMenuItem.Name = "d3ModeToolStripMenuItem";
            // 
            // d3TextureToolStripMenuItem
            // 
            resources.ApplyResources(this.d3TextureToolStripMenuItem, "d3TextureToolStripMenuItem");
            this.d3TextureToolStripMenuItem.Checked = true;
            this.d3TextureToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.d3TextureToolStripMenuItem.Name = "d3TextureToolStripMenuItem";
            // 
            // d3PseudoColorToolStripMenuItem
            // 
            resources.ApplyResources(this.d3PseudoColorToolStripMenuItem, "d3PseudoColorToolStripMenuItem");
            this.d3PseudoColorToolStripMenuItem.Name = "d3PseudoColorToolStripMenuItem";
            // 
            // d3WireframeToolStripMenuItem
            // 
            resources.ApplyResources(this.d3WireframeToolStripMenuItem, "d3WireframeToolStripMenuItem");
            this.d3WireframeToolStripMenuItem.Name = "d3WireframeToolStripMenuItem";
            // 
            // show3DToolStripMenuItem
            // 
            resources.ApplyResources(this.show3DToolStripMenuItem, "show3DToolStripMenuItem");
            this.show3DToolStripMenuItem.Name = "show3DToolStripMenuItem";
            // 
            // d2ModeToolStripMenuItem
            // 
            resources.ApplyResources(this.d2ModeToolStripMenuItem, "d2ModeToolStripMenuItem");
            this.d2ModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.d2TexruteToolStripMenuItem,
            this.d2PseudoColorToolStripMenuItem});
            this.d2ModeToolStripMenuItem.Name = "d2ModeToolStripMenuItem";
            // 
            // d2TexruteToolStripMenuItem
            // 
            resources.ApplyResources(this.d2TexruteToolStripMenuItem, "d2TexruteToolStripMenuItem");
            this.d2TexruteToolStripMenuItem.Checked = true;
            this.d2TexruteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.d2TexruteToolStripMenuItem.Name = "d2TexruteToolStripMenuItem";
            // 
            // d2PseudoColorToolStripMenuItem
            // 
            resources.ApplyResources(this.d2PseudoColorToolStripMenuItem, "d2PseudoColorToolStripMenuItem");
            this.d2PseudoColorToolStripMenuItem.Name = "d2PseudoColorToolStripMenuItem";
            // 
            // visibleSelectionViewerFrameStripMenuItem
            // 
            resources.ApplyResources(this.visibleSelectionViewerFrameStripMenuItem, "visibleSelectionViewerFrameStripMenuItem");
            this.visibleSelectionViewerFrameStripMenuItem.Name = "visibleSelectionViewerFrameStripMenuItem";
            // 
            // setSelectionViewerFrameColorStripMenuItem
            // 
            resources.ApplyResources(this.setSelectionViewerFrameColorStripMenuItem, "setSelectionViewerFrameColorStripMenuItem");
            this.setSelectionViewerFrameColorStripMenuItem.Name = "setSelectionViewerFrameColorStripMenuItem";
            // 
            // d3ViewToolStripSeparator
            // 
            resources.ApplyResources(this.d3ViewToolStripSeparator, "d3ViewToolStripSeparator");
            this.d3ViewToolStripSeparator.Name = "d3ViewToolStripSeparator";
            this.d3ViewToolStripSeparator.ToolStripItems = new System.Windows.Forms.ToolStripItem[] {
        this.zRatioToolStripMenuItem,
        this.colorsToolStripMenuItem,
        this.angleToolStripMenuItem,
        this.lightingToolStripMenuItem,
        this.xyClippingToolStripMenuItem};
            // 
            // zRatioToolStripMenuItem
            // 
            resources.ApplyResources(this.zRatioToolStripMenuItem, "zRatioToolStripMenuItem");
            this.zRatioToolStripMenuItem.Name = "zRatioToolStripMenuItem";
            // 
            // colorsToolStripMenuItem
            // 
            resources.ApplyResources(this.colorsToolStripMenuItem, "colorsToolStripMenuItem");
            this.colorsToolStripMenuItem.Name = "colorsToolStripMenuItem";
            // 
            // angleToolStripMenuItem
            // 
            resources.ApplyResources(this.angleToolStripMenuItem, "angleToolStripMenuItem");
            this.angleToolStripMenuItem.Name = "angleToolStripMenuItem";
            // 
            // lightingToolStripMenuItem
            // 
            resources.ApplyResources(this.lightingToolStripMenuItem, "lightingToolStripMenuItem");
            this.lightingToolStripMenuItem.Name = "lightingToolStripMenuItem";
            // 
            // xyClippingToolStripMenuItem
            // 
            resources.ApplyResources(this.xyClippingToolStripMenuItem, "xyClippingToolStripMenuItem");
            this.xyClippingToolStripMenuItem.Name = "xyClippingToolStripMenuItem";
            // 
            // d3ExtendToolStripSeparator
            // 
            resources.ApplyResources(this.d3ExtendToolStripSeparator, "d3ExtendToolStripSeparator");
            this.d3ExtendToolStripSeparator.Name = "d3ExtendToolStripSeparator";
            this.d3ExtendToolStripSeparator.ToolStripItems = new System.Windows.Forms.ToolStripItem[] {
        this.adjustZRatioToolStripMenuItem,
        this.resetZRatioToolStripMenuItem,
        this.fixAngleToolStripMenuItem,
        this.resolutionToolStripMenuItem,
        this.visibleAxesToolStripMenuItem};
            // 
            // adjustZRatioToolStripMenuItem
            // 
            resources.ApplyResources(this.adjustZRatioToolStripMenuItem, "adjustZRatioToolStripMenuItem");
            this.adjustZRatioToolStripMenuItem.Name = "adjustZRatioToolStripMenuItem";
            // 
            // resetZRatioToolStripMenuItem
            // 
            resources.ApplyResources(this.resetZRatioToolStripMenuItem, "resetZRatioToolStripMenuItem");
            this.resetZRatioToolStripMenuItem.Name = "resetZRatioToolStripMenuItem";
            // 
            // fixAngleToolStripMenuItem
            // 
            resources.ApplyResources(this.fixAngleToolStripMenuItem, "fixAngleToolStripMenuItem");
            this.fixAngleToolStripMenuItem.Name = "fixAngleToolStripMenuItem";
            // 
            // resolutionToolStripMenuItem
            // 
            resources.ApplyResources(this.resolutionToolStripMenuItem, "resolutionToolStripMenuItem");
            this.resolutionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resolutionHighToolStripMenuItem,
            this.resolutionMiddleToolStripMenuItem,
            this.resolutionLowToolStripMenuItem});
            this.resolutionToolStripMenuItem.Name = "resolutionToolStripMenuItem";
            // 
            // resolutionHighToolStripMenuItem
            // 
            resources.ApplyResources(this.resolutionHighToolStripMenuItem, "resolutionHighToolStripMenuItem");
            this.resolutionHighToolStripMenuItem.Name = "resolutionHighToolStripMenuItem";
            // 
            // resolutionMiddleToolStripMenuItem
            // 
            resources.ApplyResources(this.resolutionMiddleToolStripMenuItem, "resolutionMiddleToolStripMenuItem");
            this.resolutionMiddleToolStripMenuItem.Name = "resolutionMiddleToolStripMenuItem";
            // 
            // resolutionLowToolStripMenuItem
            // 
            resources.ApplyResources(this.resolutionLowToolStripMenuItem, "resolutionLowToolStripMenuItem");
            this.resolutionLowToolStripMenuItem.Name = "resolutionLowToolStripMenuItem";
            // 
            // visibleAxesToolStripMenuItem
            // 
            resources.ApplyResources(this.visibleAxesToolStripMenuItem, "visibleAxesToolStripMenuItem");
            this.visibleAxesToolStripMenuItem.Name = "visibleAxesToolStripMenuItem";
            // 
            // d2ViewToolStripSeparator
            // 
            resources.ApplyResources(this.d2ViewToolStripSeparator, "d2ViewToolStripSeparator");
            this.d2ViewToolStripSeparator.Name = "d2ViewToolStripSeparator";
            this.d2ViewToolStripSeparator.ToolStripItems = new System.Windows.Forms.ToolStripItem[] {
        this.fitToolStripMenuItem,
        this.magnifyToolStripMenuItem,
        this.reduceToolStripMenuItem};
            // 
            // fitToolStripMenuItem
            // 
            resources.ApplyResources(this.fitToolStripMenuItem, "fitToolStripMenuItem");
            this.fitToolStripMenuItem.Checked = true;
            this.fitToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.fitToolStripMenuItem.Name = "fitToolStripMenuItem";
            // 
            // magnifyToolStripMenuItem
            // 
            resources.ApplyResources(this.magnifyToolStripMenuItem, "magnifyToolStripMenuItem");
            this.magnifyToolStripMenuItem.Name = "magnifyToolStripMenuItem";
            // 
            // reduceToolStripMenuItem
            // 
            resources.ApplyResources(this.reduceToolStripMenuItem, "reduceToolStripMenuItem");
            this.reduceToolStripMenuItem.Name = "reduceToolStripMenuItem";
            // 
            // x1ToolStripMenuItem
            // 
            resources.ApplyResources(this.x1ToolStripMenuItem, "x1ToolStripMenuItem");
            this.x1ToolStripMenuItem.Name = "x1ToolStripMenuItem";
            // 
            // d3d2ViewToolStripSeparator
            // 
            resources.ApplyResources(this.d3d2ViewToolStripSeparator, "d3d2ViewToolStripSeparator");
            this.d3d2ViewToolStripSeparator.Name = "d3d2ViewToolStripSeparator";
            // 
            // showProfileLineToolStripMenuItem
            // 
            resources.ApplyResources(this.showProfileLineToolStripMenuItem, "showProfileLineToolStripMenuItem");
            this.showProfileLineToolStripMenuItem.Name = "showProfileLineToolStripMenuItem";
            // 
            // applicationViewToolStripSeparator
            // 
            resources.ApplyResources(this.applicationViewToolStripSeparator, "applicationViewToolStripSeparator");
            this.applicationViewToolStripSeparator.Name = "applicationViewToolStripSeparator";
            this.applicationViewToolStripSeparator.ToolStripItems = new System.Windows.Forms.ToolStripItem[] {
        this.showProfileLineToolStripMenuItem};
            // 
            // languageToolStripMenuItem
            // 
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.japaneseToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            // 
            // japaneseToolStripMenuItem
            // 
            resources.ApplyResources(this.japaneseToolStripMenuItem, "japaneseToolStripMenuItem");
            this.japaneseToolStripMenuItem.Name = "japaneseToolStripMenuItem";
            // 
            // englishToolStripMenuItem
            // 
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            // 
            // scalingToolStripMenuItem
            // 
            resources.ApplyResources(this.scalingToolStripMenuItem, "scalingToolStripMenuItem");
            this.scalingToolStripMenuItem.Name = "scalingToolStripMenuItem";
            // 
            // windowToolStripMenuItem
            // 
            resources.ApplyResources(this.windowToolStripMenuItem, "windowToolStripMenuItem");
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tileToolStripMenuItem,
            this.toolStripSeparator4,
            this.lineUpAllWindowsToolStripMenuItem,
            this.lineUpSubWindowsToolStripMenuItem,
            this.autoLineupToolStripMenuItem,
            this.profileChartWindowToolStripMenuItem,
            this.resultListWindowToolStripMenuItem,
            this.selectionViewerFrameToolStripSeparator});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            // 
            // cascadeToolStripMenuItem
            // 
            resources.ApplyResources(this.cascadeToolStripMenuItem, "cascadeToolStripMenuItem");
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            // 
            // tileToolStripMenuItem
            // 
            resources.ApplyResources(this.tileToolStripMenuItem, "tileToolStripMenuItem");
            this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // lineUpAllWindowsToolStripMenuItem
            // 
            resources.ApplyResources(this.lineUpAllWindowsToolStripMenuItem, "lineUpAllWindowsToolStripMenuItem");
            this.lineUpAllWindowsToolStripMenuItem.Name = "lineUpAllWindowsToolStripMenuItem";
            // 
            // lineUpSubWindowsToolStripMenuItem
            // 
            resources.ApplyResources(this.lineUpSubWindowsToolStripMenuItem, "lineUpSubWindowsToolStripMenuItem");
            this.lineUpSubWindowsToolStripMenuItem.Name = "lineUpSubWindowsToolStripMenuItem";
            // 
            // autoLineupToolStripMenuItem
            // 
            resources.ApplyResources(this.autoLineupToolStripMenuItem, "autoLineupToolStripMenuItem");
            this.autoLineupToolStripMenuItem.Name = "autoLineupToolStripMenuItem";
            // 
            // profileChartWindowToolStripMenuItem
            // 
            resources.ApplyResources(this.profileChartWindowToolStripMenuItem, "profileChartWindowToolStripMenuItem");
            this.profileChartWindowToolStripMenuItem.Name = "profileChartWindowToolStripMenuItem";
            // 
            // resultListWindowToolStripMenuItem
            // 
            resources.ApplyResources(this.resultListWindowToolStripMenuItem, "resultListWindowToolStripMenuItem");
            this.resultListWindowToolStripMenuItem.Name = "resultListWindowToolStripMenuItem";
            // 
            // selectionViewerFrameToolStripSeparator
            // 
            resources.ApplyResources(this.selectionViewerFrameToolStripSeparator, "selectionViewerFrameToolStripSeparator");
            this.selectionViewerFrameToolStripSeparator.Name = "selectionViewerFrameToolStripSeparator";
            this.selectionViewerFrameToolStripSeparator.ToolStripItems = new System.Windows.Forms.ToolStripItem[] {
        };
            // 
            // helpToolStripMenuItem
            // 
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // helpToolStripMenuItem1
            // 
            resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            // 
            // aboutToolStripMenuItem
            // 
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            // 
            // dlgOpenFile
            // 
            resources.ApplyResources(this.dlgOpenFile, "dlgOpenFile");
            // 
            // dlgSaveFile
            // 
            resources.ApplyResources(this.dlgSaveFile, "dlgSaveFile");
            this.dlgSaveFile.OverwritePrompt = false;
            this.dlgSaveFile.SupportMultiDottedExtensions = true;
            // 
            // pnlPalettes
            // 
            resources.ApplyResources(this.pnlPalettes, "pnlPalettes");
            this.pnlPalettes.Controls.Add(this.pnlPaletteInner);
            this.pnlPalettes.Name = "pnlPalettes";
            // 
            // pnlPaletteInner
            // 
            resources.ApplyResources(this.pnlPaletteInner, "pnlPaletteInner");
            this.pnlPaletteInner.Controls.Add(this.pnlMeasurement);
            this.pnlPaletteInner.Controls.Add(this.menuControl);
            this.pnlPaletteInner.Name = "pnlPaletteInner";
            // 
            // pnlMeasurement
            // 
            resources.ApplyResources(this.pnlMeasurement, "pnlMeasurement");
            this.pnlMeasurement.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMeasurement.Controls.Add(this.d3ViewControl);
            this.pnlMeasurement.Controls.Add(this.d2ProfileControl);
            this.pnlMeasurement.Controls.Add(this.relativePointControl);
            this.pnlMeasurement.Controls.Add(this.pointHeightControl);
            this.pnlMeasurement.Controls.Add(this.circleControl);
            this.pnlMeasurement.Controls.Add(this.lineIntersectionControl);
            this.pnlMeasurement.Controls.Add(this.geometryControl);
            this.pnlMeasurement.Controls.Add(this.d2ViewControl);
            this.pnlMeasurement.Controls.Add(this.areaHeightControl);
            this.pnlMeasurement.Controls.Add(this.d3ProfileControl);
            this.pnlMeasurement.Name = "pnlMeasurement";
            // 
            // d3ViewControl
            // 
            resources.ApplyResources(this.d3ViewControl, "d3ViewControl");
            this.d3ViewControl.Name = "d3ViewControl";
            // 
            // d2ProfileControl
            // 
            resources.ApplyResources(this.d2ProfileControl, "d2ProfileControl");
            this.d2ProfileControl.Name = "d2ProfileControl";
            this.d2ProfileControl.RoughnessVisible = true;
            // 
            // relativePointControl
            // 
            resources.ApplyResources(this.relativePointControl, "relativePointControl");
            this.relativePointControl.Name = "relativePointControl";
            // 
            // pointHeightControl
            // 
            resources.ApplyResources(this.pointHeightControl, "pointHeightControl");
            this.pointHeightControl.Name = "pointHeightControl";
            // 
            // circleControl
            // 
            resources.ApplyResources(this.circleControl, "circleControl");
            this.circleControl.Name = "circleControl";
            // 
            // lineIntersectionControl
            // 
            resources.ApplyResources(this.lineIntersectionControl, "lineIntersectionControl");
            this.lineIntersectionControl.Name = "lineIntersectionControl";
            // 
            // geometryControl
            // 
            resources.ApplyResources(this.geometryControl, "geometryControl");
            this.geometryControl.Name = "geometryControl";
            // 
            // d2ViewControl
            // 
            resources.ApplyResources(this.d2ViewControl, "d2ViewControl");
            this.d2ViewControl.Name = "d2ViewControl";
            // 
            // areaHeightControl
            // 
            resources.ApplyResources(this.areaHeightControl, "areaHeightControl");
            this.areaHeightControl.Name = "areaHeightControl";
            // 
            // d3ProfileControl
            // 
            resources.ApplyResources(this.d3ProfileControl, "d3ProfileControl");
            this.d3ProfileControl.Name = "d3ProfileControl";
            this.d3ProfileControl.RoughnessVisible = true;
            // 
            // menuControl
            // 
            resources.ApplyResources(this.menuControl, "menuControl");
            this.menuControl.Name = "menuControl";
            this.menuControl.UseDocFormModeSelectControl = false;
            // 
            // dlgSaveImage
            // 
            resources.ApplyResources(this.dlgSaveImage, "dlgSaveImage");
            // 
            // dlgSaveCsv
            // 
            resources.ApplyResources(this.dlgSaveCsv, "dlgSaveCsv");
            // 
            // cmdFileOpen の CommandComponent コマンドセット
            // 
            this.cmdFileOpen.Components = new System.ComponentModel.Component[] {
        this.openToolStripMenuItem};
            this.cmdFileOpen.Enabled = true;
            this.cmdFileOpen.Visible = true;
            // 
            // cmdViewD3 の CommandComponent コマンドセット
            // 
            this.cmdViewD3.Components = new System.ComponentModel.Component[] {
        this.show3DToolStripMenuItem};
            this.cmdViewD3.Enabled = true;
            this.cmdViewD3.Visible = true;
            // 
            // cmdViewD2 の CommandComponent コマンドセット
            // 
            this.cmdViewD2.Components = new System.ComponentModel.Component[] {
        this.show2DToolStripMenuItem};
            this.cmdViewD2.Enabled = true;
            this.cmdViewD2.Visible = true;
            // 
            // cmdViewFit の CommandComponent コマンドセット
            // 
            this.cmdViewFit.Checked = true;
            this.cmdViewFit.Components = new System.ComponentModel.Component[] {
        this.fitToolStripMenuItem};
            this.cmdViewFit.Enabled = true;
            this.cmdViewFit.Visible = true;
            // 
            // cmdMeasureBrowse の CommandComponent コマンドセット
            // 
            this.cmdMeasureBrowse.Components = new System.ComponentModel.Component[] {
        this.browseToolStripMenuItem};
            this.cmdMeasureBrowse.Enabled = true;
            this.cmdMeasureBrowse.Visible = true;
            // 
            // cmdMeasureProfile の CommandComponent コマンドセット
            // 
            this.cmdMeasureProfile.Components = new System.ComponentModel.Component[] {
        this.profileToolStripMenuItem};
            this.cmdMeasureProfile.Enabled = true;
            this.cmdMeasureProfile.Visible = true;
            // 
            // cmdMeasurePointHeight の CommandComponent コマンドセット
            // 
            this.cmdMeasurePointHeight.Components = new System.ComponentModel.Component[] {
        this.pointHeightToolStripMenuItem};
            this.cmdMeasurePointHeight.Enabled = true;
            this.cmdMeasurePointHeight.Visible = true;
            // 
            // cmdMeasureGeometry の CommandComponent コマンドセット
            // 
            this.cmdMeasureGeometry.Components = new System.ComponentModel.Component[] {
        this.geometryToolStripMenuItem};
            this.cmdMeasureGeometry.Enabled = true;
            this.cmdMeasureGeometry.Visible = true;
            // 
            // cmdFileInformation の CommandComponent コマンドセット
            // 
            this.cmdFileInformation.Components = new System.ComponentModel.Component[] {
        this.informationToolStripMenuItem};
            this.cmdFileInformation.Enabled = true;
            this.cmdFileInformation.Visible = true;
            // 
            // cmdViewAxes の CommandComponent コマンドセット
            // 
            this.cmdViewAxes.Checked = false;
            this.cmdViewAxes.Components = new System.ComponentModel.Component[] {
        this.visibleAxesToolStripMenuItem};
            this.cmdViewAxes.Enabled = true;
            this.cmdViewAxes.Visible = true;
            // 
            // cmdViewReduce の CommandComponent コマンドセット
            // 
            this.cmdViewReduce.Components = new System.ComponentModel.Component[] {
        this.reduceToolStripMenuItem};
            this.cmdViewReduce.Enabled = true;
            this.cmdViewReduce.Visible = true;
            // 
            // cmdViewMagnify の CommandComponent コマンドセット
            // 
            this.cmdViewMagnify.Components = new System.ComponentModel.Component[] {
        this.magnifyToolStripMenuItem};
            this.cmdViewMagnify.Enabled = true;
            this.cmdViewMagnify.Visible = true;
            // 
            // cmdFileSave の CommandComponent コマンドセット
            // 
            this.cmdFileSave.Components = new System.ComponentModel.Component[] {
        this.saveToolStripMenuItem};
            this.cmdFileSave.Enabled = true;
            this.cmdFileSave.Visible = true;
            // 
            // cmdFileSaveAs の CommandComponent コマンドセット
            // 
            this.cmdFileSaveAs.Components = new System.ComponentModel.Component[] {
        this.saveAsToolStripMenuItem};
            this.cmdFileSaveAs.Enabled = true;
            this.cmdFileSaveAs.Visible = true;
            // 
            // cmdFileSaveImage の CommandComponent コマンドセット
            // 
            this.cmdFileSaveImage.Components = new System.ComponentModel.Component[] {
        this.saveImageToolStripMenuItem};
            this.cmdFileSaveImage.Enabled = true;
            this.cmdFileSaveImage.Visible = true;
            // 
            // cmdEditLevelCorrect の CommandComponent コマンドセット
            // 
            this.cmdEditLevelCorrect.Components = new System.ComponentModel.Component[] {
        this.levelCorrectToolStripMenuItem};
            this.cmdEditLevelCorrect.Enabled = true;
            this.cmdEditLevelCorrect.Visible = true;
            // 
            // cmdEditSmoothing の CommandComponent コマンドセット
            // 
            this.cmdEditSmoothing.Components = new System.ComponentModel.Component[] {
        this.smoothingToolStripMenuItem};
            this.cmdEditSmoothing.Enabled = true;
            this.cmdEditSmoothing.Visible = true;
            // 
            // cmdWindowCascade の CommandComponent コマンドセット
            // 
            this.cmdWindowCascade.Components = new System.ComponentModel.Component[] {
        this.cascadeToolStripMenuItem};
            this.cmdWindowCascade.Enabled = true;
            this.cmdWindowCascade.Visible = true;
            // 
            // cmdWindowTile の CommandComponent コマンドセット
            // 
            this.cmdWindowTile.Components = new System.ComponentModel.Component[] {
        this.tileToolStripMenuItem};
            this.cmdWindowTile.Enabled = true;
            this.cmdWindowTile.Visible = true;
            // 
            // cmdFileClose の CommandComponent コマンドセット
            // 
            this.cmdFileClose.Components = new System.ComponentModel.Component[] {
        this.closeToolStripMenuItem};
            this.cmdFileClose.Enabled = true;
            this.cmdFileClose.Visible = true;
            // 
            // cmdFileExit の CommandComponent コマンドセット
            // 
            this.cmdFileExit.Components = new System.ComponentModel.Component[] {
        this.exitToolStripMenuItem};
            this.cmdFileExit.Enabled = true;
            this.cmdFileExit.Visible = true;
            // 
            // cmdWindowLineUpSub の CommandComponent コマンドセット
            // 
            this.cmdWindowLineUpSub.Components = new System.ComponentModel.Component[] {
        this.lineUpSubWindowsToolStripMenuItem};
            this.cmdWindowLineUpSub.Enabled = true;
            this.cmdWindowLineUpSub.Visible = true;
            // 
            // cmdMeasureAdd の CommandComponent コマンドセット
            // 
            this.cmdMeasureAdd.Components = new System.ComponentModel.Component[] {
        this.addToListToolStripMenuItem};
            this.cmdMeasureAdd.Enabled = true;
            this.cmdMeasureAdd.Visible = true;
            // 
            // cmdFileSaveCsv の CommandComponent コマンドセット
            // 
            this.cmdFileSaveCsv.Components = new System.ComponentModel.Component[] {
        this.saveCSVToolStripMenuItem};
            this.cmdFileSaveCsv.Enabled = true;
            this.cmdFileSaveCsv.Visible = true;
            // 
            // cmdViewResetZRatio の CommandComponent コマンドセット
            // 
            this.cmdViewResetZRatio.Components = new System.ComponentModel.Component[] {
        this.resetZRatioToolStripMenuItem};
            this.cmdViewResetZRatio.Enabled = true;
            this.cmdViewResetZRatio.Visible = true;
            // 
            // cmdWindowProfileChart の CommandComponent コマンドセット
            // 
            this.cmdWindowProfileChart.Checked = false;
            this.cmdWindowProfileChart.Components = new System.ComponentModel.Component[] {
        this.profileChartWindowToolStripMenuItem};
            this.cmdWindowProfileChart.Enabled = true;
            this.cmdWindowProfileChart.Visible = true;
            // 
            // cmdWindowResultList の CommandComponent コマンドセット
            // 
            this.cmdWindowResultList.Checked = false;
            this.cmdWindowResultList.Components = new System.ComponentModel.Component[] {
        this.resultListWindowToolStripMenuItem};
            this.cmdWindowResultList.Enabled = true;
            this.cmdWindowResultList.Visible = true;
            // 
            // cmdHelpAbout の CommandComponent コマンドセット
            // 
            this.cmdHelpAbout.Components = new System.ComponentModel.Component[] {
        this.aboutToolStripMenuItem};
            this.cmdHelpAbout.Enabled = true;
            this.cmdHelpAbout.Visible = true;
            // 
            // cmdWindowAutoLineup の CommandComponent コマンドセット
            // 
            this.cmdWindowAutoLineup.Checked = false;
            this.cmdWindowAutoLineup.Components = new System.ComponentModel.Component[] {
        this.autoLineupToolStripMenuItem};
            this.cmdWindowAutoLineup.Enabled = true;
            this.cmdWindowAutoLineup.Visible = true;
            // 
            // cmdEditCopyDocument の CommandComponent コマンドセット
            // 
            this.cmdEditCopyDocument.Components = new System.ComponentModel.Component[] {
        this.copyDocumentImageToolStripMenuItem};
            this.cmdEditCopyDocument.Enabled = true;
            this.cmdEditCopyDocument.Visible = true;
            // 
            // cmdEditCopyChart の CommandComponent コマンドセット
            // 
            this.cmdEditCopyChart.Components = new System.ComponentModel.Component[] {
        this.copyChartImageToolStripMenuItem};
            this.cmdEditCopyChart.Enabled = true;
            this.cmdEditCopyChart.Visible = true;
            // 
            // cmdFileSaveChartImage の CommandComponent コマンドセット
            // 
            this.cmdFileSaveChartImage.Components = new System.ComponentModel.Component[] {
        this.saveChartImageToolStripMenuItem};
            this.cmdFileSaveChartImage.Enabled = true;
            this.cmdFileSaveChartImage.Visible = true;
            // 
            // cmdEditBaseHeight の CommandComponent コマンドセット
            // 
            this.cmdEditBaseHeight.Components = new System.ComponentModel.Component[] {
        this.baseHeightToolStripMenuItem};
            this.cmdEditBaseHeight.Enabled = true;
            this.cmdEditBaseHeight.Visible = true;
            // 
            // cmdHelp の CommandComponent コマンドセット
            // 
            this.cmdHelp.Components = new System.ComponentModel.Component[] {
        this.helpToolStripMenuItem1};
            this.cmdHelp.Enabled = true;
            this.cmdHelp.Visible = true;
            // 
            // cmdWindowsLineUpAll の CommandComponent コマンドセット
            // 
            this.cmdWindowsLineUpAll.Components = new System.ComponentModel.Component[] {
        this.lineUpAllWindowsToolStripMenuItem};
            this.cmdWindowsLineUpAll.Enabled = true;
            this.cmdWindowsLineUpAll.Visible = true;
            // 
            // cmdEditNoiseCut の CommandComponent コマンドセット
            // 
            this.cmdEditNoiseCut.Components = new System.ComponentModel.Component[] {
        this.noiseCutToolStripMenuItem};
            this.cmdEditNoiseCut.Enabled = true;
            this.cmdEditNoiseCut.Visible = true;
            // 
            // cmdEditInvertHeight の CommandComponent コマンドセット
            // 
            this.cmdEditInvertHeight.Components = new System.ComponentModel.Component[] {
        this.invertHeightToolStripMenuItem};
            this.cmdEditInvertHeight.Enabled = true;
            this.cmdEditInvertHeight.Visible = true;
            // 
            // cmdEditNumberSetting の CommandComponent コマンドセット
            // 
            this.cmdEditNumberSetting.Components = new System.ComponentModel.Component[] {
        this.numberSettingToolStripMenuItem};
            this.cmdEditNumberSetting.Enabled = true;
            this.cmdEditNumberSetting.Visible = true;
            // 
            // cmdEditUndo の CommandComponent コマンドセット
            // 
            this.cmdEditUndo.Components = new System.ComponentModel.Component[] {
        this.undoEdittingToolStripMenuItem};
            this.cmdEditUndo.Enabled = false;
            this.cmdEditUndo.Visible = true;
            // 
            // cmdFileExportToExcel の CommandComponent コマンドセット
            // 
            this.cmdFileExportToExcel.Components = new System.ComponentModel.Component[] {
        this.exportToExcelToolStripMenuItem};
            this.cmdFileExportToExcel.Enabled = false;
            this.cmdFileExportToExcel.Visible = true;
            // 
            // cmdFixAngle の CommandComponent コマンドセット
            // 
            this.cmdFixAngle.Checked = false;
            this.cmdFixAngle.Components = new System.ComponentModel.Component[] {
        this.fixAngleToolStripMenuItem};
            this.cmdFixAngle.Enabled = true;
            this.cmdFixAngle.Visible = true;
            // 
            // cmdEditXYOrigin の CommandComponent コマンドセット
            // 
            this.cmdEditXYOrigin.Components = new System.ComponentModel.Component[] {
        this.xyOriginToolStripMenuItem};
            this.cmdEditXYOrigin.Enabled = true;
            this.cmdEditXYOrigin.Visible = true;
            // 
            // cmdEditHeightDistortionCorrect の CommandComponent コマンドセット
            // 
            this.cmdEditHeightDistortionCorrect.Components = new System.ComponentModel.Component[] {
        this.heightDistortionCorrectToolStripMenuItem};
            this.cmdEditHeightDistortionCorrect.Enabled = true;
            this.cmdEditHeightDistortionCorrect.Visible = true;
            // 
            // cmdMeasureMenu の CommandComponent コマンドセット
            // 
            this.cmdMeasureMenu.Components = new System.ComponentModel.Component[] {
        this.measureToolStripMenuItem};
            this.cmdMeasureMenu.Enabled = true;
            this.cmdMeasureMenu.Visible = true;
            // 
            // cmdCSVSavingSetting の CommandComponent コマンドセット
            // 
            this.cmdCSVSavingSetting.Components = new System.ComponentModel.Component[] {
        this.csvSavingSettingToolStripMenuItem};
            this.cmdCSVSavingSetting.Enabled = true;
            this.cmdCSVSavingSetting.Visible = true;
            // 
            // cmdTransAppSetting の CommandComponent コマンドセット
            // 
            this.cmdTransAppSetting.Components = new System.ComponentModel.Component[] {
        this.transAPPSettingToolStripMenuItem};
            this.cmdTransAppSetting.Enabled = true;
            this.cmdTransAppSetting.Visible = true;
            // 
            // cmdViewAdjustZRatio の CommandComponent コマンドセット
            // 
            this.cmdViewAdjustZRatio.Components = new System.ComponentModel.Component[] {
        this.adjustZRatioToolStripMenuItem};
            this.cmdViewAdjustZRatio.Enabled = true;
            this.cmdViewAdjustZRatio.Visible = true;
            // 
            // cmbOptoCombFilter の CommandComponent コマンドセット
            // 
            this.cmbOptoCombFilter.Components = new System.ComponentModel.Component[] {
        this.optoCombFilterToolStripMenuItem};
            this.cmbOptoCombFilter.Enabled = true;
            this.cmbOptoCombFilter.Visible = true;
            // 
            // cmdFile の CommandComponent コマンドセット
            // 
            this.cmdFile.Components = new System.ComponentModel.Component[] {
        this.fileToolStripMenuItem};
            this.cmdFile.Enabled = true;
            this.cmdFile.Visible = true;
            // 
            // cmdEdit の CommandComponent コマンドセット
            // 
            this.cmdEdit.Components = new System.ComponentModel.Component[] {
        this.editToolStripMenuItem};
            this.cmdEdit.Enabled = true;
            this.cmdEdit.Visible = true;
            // 
            // cmdDataProcess の CommandComponent コマンドセット
            // 
            this.cmdDataProcess.Components = new System.ComponentModel.Component[] {
        this.dataProcessToolStripMenuItem};
            this.cmdDataProcess.Enabled = true;
            this.cmdDataProcess.Visible = true;
            // 
            // cmdMeasure の CommandComponent コマンドセット
            // 
            this.cmdMeasure.Components = new System.ComponentModel.Component[] {
        this.measureToolStripMenuItem};
            this.cmdMeasure.Enabled = true;
            this.cmdMeasure.Visible = true;
            // 
            // cmdView の CommandComponent コマンドセット
            // 
            this.cmdView.Components = new System.ComponentModel.Component[] {
        this.viewToolStripMenuItem};
            this.cmdView.Enabled = true;
            this.cmdView.Visible = true;
            // 
            // cmdWindow の CommandComponent コマンドセット
            // 
            this.cmdWindow.Components = new System.ComponentModel.Component[] {
        this.windowToolStripMenuItem};
            this.cmdWindow.Enabled = true;
            this.cmdWindow.Visible = true;
            // 
            // cmdHelpMenu の CommandComponent コマンドセット
            // 
            this.cmdHelpMenu.Components = new System.ComponentModel.Component[] {
        this.helpToolStripMenuItem};
            this.cmdHelpMenu.Enabled = true;
            this.cmdHelpMenu.Visible = true;
            // 
            // cmdRecentFiles の CommandComponent コマンドセット
            // 
            this.cmdRecentFiles.Components = new System.ComponentModel.Component[] {
        this.recentFilesToolStripMenuItem};
            this.cmdRecentFiles.Enabled = true;
            this.cmdRecentFiles.Visible = true;
            // 
            // cmdMeasurementAreaHeight の CommandComponent コマンドセット
            // 
            this.cmdMeasurementAreaHeight.Components = new System.ComponentModel.Component[] {
        this.areaHeightToolStripMenuItem};
            this.cmdMeasurementAreaHeight.Enabled = true;
            this.cmdMeasurementAreaHeight.Visible = true;
            // 
            // cmdOptoCombCurvedSurfaceCorr の CommandComponent コマンドセット
            // 
            this.cmdOptoCombCurvedSurfaceCorr.Components = new System.ComponentModel.Component[] {
        this.optoCombCurvedSurfaceCorrMenu};
            this.cmdOptoCombCurvedSurfaceCorr.Enabled = true;
            this.cmdOptoCombCurvedSurfaceCorr.Visible = true;
            // 
            // cmdCircle の CommandComponent コマンドセット
            // 
            this.cmdCircle.Components = new System.ComponentModel.Component[] {
        this.circleToolStripMenuItem};
            this.cmdCircle.Enabled = true;
            this.cmdCircle.Visible = true;
            // 
            // cmdLineIntersection の CommandComponent コマンドセット
            // 
            this.cmdLineIntersection.Components = new System.ComponentModel.Component[] {
        this.lineIntersectionToolStripMenuItem};
            this.cmdLineIntersection.Enabled = true;
            this.cmdLineIntersection.Visible = true;
            // 
            // cmdRelativePoint の CommandComponent コマンドセット
            // 
            this.cmdRelativePoint.Components = new System.ComponentModel.Component[] {
        this.relativePointToolStripMenuItem};
            this.cmdRelativePoint.Enabled = true;
            this.cmdRelativePoint.Visible = true;
            // 
            // cmdApplicationScale の CommandComponent コマンドセット
            // 
            this.cmdApplicationScale.Components = new System.ComponentModel.Component[] {
        this.scalingToolStripMenuItem};
            this.cmdApplicationScale.Enabled = true;
            this.cmdApplicationScale.Visible = true;
            // 
            // cmdZCorrection の CommandComponent コマンドセット
            // 
            this.cmdZCorrection.Components = new System.ComponentModel.Component[] {
        this.heightCorrectionToolStripMenuItem};
            this.cmdZCorrection.Enabled = true;
            this.cmdZCorrection.Visible = true;
            // 
            // cmdShowProfileLineComand の CommandComponent コマンドセット
            // 
            this.cmdShowProfileLineComand.Checked = false;
            this.cmdShowProfileLineComand.Components = new System.ComponentModel.Component[] {
        this.showProfileLineToolStripMenuItem};
            this.cmdShowProfileLineComand.Enabled = true;
            this.cmdShowProfileLineComand.Visible = true;
            // 
            // cmdX1 の CommandComponent コマンドセット
            // 
            this.cmdX1.Components = new System.ComponentModel.Component[] {
        this.x1ToolStripMenuItem};
            this.cmdX1.Enabled = true;
            this.cmdX1.Visible = true;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlPalettes);
            this.Controls.Add(this.mnuMain);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.mnuMain;
            this.Name = "MainForm";
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.pnlPalettes.ResumeLayout(false);
            this.pnlPaletteInner.ResumeLayout(false);
            this.pnlMeasurement.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
