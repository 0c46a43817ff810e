/*
 * A WinForms user control that holds the toolbar buttons and check boxes for file, measurement,
 * view and window commands. The designer code builds the layout from resources, and BindCommands
 * later attaches each control to a command from the supplied command sets. Two document-form-mode
 * controls share one panel and both fill it, so the UseDocFormModeSelectControl switch decides
 * which one the user sees. The window group box follows the two window check boxes: it is enabled
 * or visible whenever at least one of them is.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using D3View = MiraTo.M3DUI.D3View;
using D2View = MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI
{
  /// <summary>
  /// メニューコントロール
  /// </summary>
  public class MenuControl : UserControl
  {
    #region デザイナにより生成されるフィールド
    
    private Panel panel1;

    #endregion

    #region コンストラクタ/デストラクタ
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MenuControl()
    {
      // InitializeComponent creates every child control, so it must run before the Dock and
      // Visible settings below, which would otherwise dereference null fields.
      InitializeComponent();

      // This writes the backing field and skips the property setter, so the Visible lines below
      // set the matching state (change control shown, select control hidden) by hand.
      this.useDocFormModeSelectControl = false;

      // Both controls fill the same panel and overlap, so only their Visible flags decide which
      // one appears.
      d3DocFormModeChange.Dock = DockStyle.Fill;
      d3DocFormModeSelect.Dock = DockStyle.Fill;

      d3DocFormModeChange.Visible = true;
      d3DocFormModeSelect.Visible = false;
    }

    /// <summary>
    /// 使用されているリソースに後処理を実行します。
    /// </summary>
    /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
    protected override void Dispose(bool disposing)
    {
      // Components are released only on an explicit Dispose (disposing true), not when called from
      // a finalizer.
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }


    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuControl));
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnBrowse = new System.Windows.Forms.Button();
      this.btnProfile = new System.Windows.Forms.Button();
      this.btnPointHeight = new System.Windows.Forms.Button();
      this.btnGeometry = new System.Windows.Forms.Button();
      this.panel3 = new System.Windows.Forms.Panel();
      this.grpWindow = new System.Windows.Forms.GroupBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.pnlD3DocumentFormMode = new System.Windows.Forms.Panel();
      this.d3DocFormModeSelect = new MiraTo.M3DUI.D3DocumentFormModeSelectControl();
      this.d3DocFormModeChange = new MiraTo.M3DUI.D3DocumentFormModeChangeControl();
      this.btnSave = new MiraTo.M3DUI.CustomControls.CustomImageButton();
      this.btnRelativePoint = new System.Windows.Forms.Button();
      this.btnLineIntersection = new System.Windows.Forms.Button();
      this.btnAreaHeight = new System.Windows.Forms.Button();
      this.chkShowProfileLine = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
      this.btnSaveImage = new MiraTo.M3DUI.CustomControls.CustomImageButton();
      this.btnOpenFile = new MiraTo.M3DUI.CustomControls.CustomImageButton();
      this.panel5 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.btnExportToExcel = new System.Windows.Forms.Button();
      this.btnCircle = new System.Windows.Forms.Button();
      this.chkProfileChartWindow = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
      this.chkResultListWindow = new MiraTo.M3DUI.CustomControls.CustomCheckBox();
      this.panel2.SuspendLayout();
      this.pnlD3DocumentFormMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel1.Name = "panel1";
      // 
      // btnBrowse
      // 
      resources.ApplyResources(this.btnBrowse, "btnBrowse");
      this.btnBrowse.Name = "btnBrowse";
      // 
      // btnProfile
      // 
      resources.ApplyResources(this.btnProfile, "btnProfile");
      this.btnProfile.Name = "btnProfile";
      // 
      // btnPointHeight
      // 
      resources.ApplyResources(this.btnPointHeight, "btnPointHeight");
      this.btnPointHeight.Name = "btnPointHeight";
      // 
      // btnGeometry
      // 
      resources.ApplyResources(this.btnGeometry, "btnGeometry");
      this.btnGeometry.Name = "btnGeometry";
      // 
      // panel3
      // 
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel3.Name = "panel3";
      // 
      // grpWindow
      // 
      resources.ApplyResources(this.grpWindow, "grpWindow");
      this.grpWindow.Name = "grpWindow";
      this.grpWindow.TabStop = false;
      // 
      // panel2
      // 
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel2.Controls.Add(this.pnlD3DocumentFormMode);
      this.panel2.Controls.Add(this.btnSave);
      this.panel2.Controls.Add(this.btnGeometry);
      this.panel2.Controls.Add(this.btnRelativePoint);
      this.panel2.Controls.Add(this.btnLineIntersection);
      this.panel2.Controls.Add(this.btnPointHeight);
      this.panel2.Controls.Add(this.btnAreaHeight);
      this.panel2.Controls.Add(this.btnProfile);
      this.panel2.Controls.Add(this.chkShowProfileLine);
      this.panel2.Controls.Add(this.panel3);
      this.panel2.Controls.Add(this.btnSaveImage);
      this.panel2.Controls.Add(this.btnOpenFile);
      this.panel2.Controls.Add(this.panel5);
      this.panel2.Controls.Add(this.panel4);
      this.panel2.Controls.Add(this.panel1);
      this.panel2.Controls.Add(this.btnExportToExcel);
      this.panel2.Controls.Add(this.btnCircle);
      this.panel2.Controls.Add(this.btnBrowse);
      this.panel2.Name = "panel2";
      // 
      // pnlD3DocumentFormMode
      // 
      this.pnlD3DocumentFormMode.Controls.Add(this.d3DocFormModeSelect);
      this.pnlD3DocumentFormMode.Controls.Add(this.d3DocFormModeChange);
      resources.ApplyResources(this.pnlD3DocumentFormMode, "pnlD3DocumentFormMode");
      this.pnlD3DocumentFormMode.Name = "pnlD3DocumentFormMode";
            // 
            // d3DocFormModeSelect
            // 
      resources.ApplyResources(this.d3DocFormModeSelect, "d3DocFormModeSelect");
            this.d3DocFormModeSelect.Name = "d3DocFormModeSelect";
            // 
            // d3DocFormModeChange
            // 
      resources.ApplyResources(this.d3DocFormModeChange, "d3DocFormModeChange");
            this.d3DocFormModeChange.Name = "d3DocFormModeChange";
      // 
      // btnSave
      // 
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.Name = "btnSave";
      // 
      // btnRelativePoint
      // 
      resources.ApplyResources(this.btnRelativePoint, "btnRelativePoint");
      this.btnRelativePoint.Name = "btnRelativePoint";
      // 
      // btnLineIntersection
      // 
      resources.ApplyResources(this.btnLineIntersection, "btnLineIntersection");
      this.btnLineIntersection.Name = "btnLineIntersection";
      // 
      // btnAreaHeight
      // 
      resources.ApplyResources(this.btnAreaHeight, "btnAreaHeight");
      this.btnAreaHeight.Name = "btnAreaHeight";
      // 
      // chkShowProfileLine
      // 
      resources.ApplyResources(this.chkShowProfileLine, "chkShowProfileLine");
      this.chkShowProfileLine.Name = "chkShowProfileLine";
      this.chkShowProfileLine.UseVisualStyleBackColor = true;
      // 
      // btnSaveImage
      // 
      resources.ApplyResources(this.btnSaveImage, "btnSaveImage");
      this.btnSaveImage.Name = "btnSaveImage";
      // 
      // btnOpenFile
      // 
      resources.ApplyResources(this.btnOpenFile, "btnOpenFile");
      this.btnOpenFile.Name = "btnOpenFile";
      // 
      // panel5
      // 
      resources.ApplyResources(this.panel5, "panel5");
      this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel5.Name = "panel5";
      // 
      // panel4
      // 
      resources.ApplyResources(this.panel4, "panel4");
      this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel4.Name = "panel4";
      // 
      // btnExportToExcel
      // 
      resources.ApplyResources(this.btnExportToExcel, "btnExportToExcel");
      this.btnExportToExcel.Name = "btnExportToExcel";
      // 
      // btnCircle
      // 
      resources.ApplyResources(this.btnCircle, "btnCircle");
      this.btnCircle.Name = "btnCircle";
      // 
      // chkProfileChartWindow
      // 
      resources.ApplyResources(this.chkProfileChartWindow, "chkProfileChartWindow");
      this.chkProfileChartWindow.Name = "chkProfileChartWindow";
      this.chkProfileChartWindow.UseVisualStyleBackColor = true;
      this.chkProfileChartWindow.EnabledChanged += new System.EventHandler(this.chkWindow_EnabledChanged);
      this.chkProfileChartWindow.VisibleChanged += new System.EventHandler(this.chkWindow_VisibleChanged);
      // 
      // chkResultListWindow
      // 
      resources.ApplyResources(this.chkResultListWindow, "chkResultListWindow");
      this.chkResultListWindow.Name = "chkResultListWindow";
      this.chkResultListWindow.UseVisualStyleBackColor = true;
      this.chkResultListWindow.EnabledChanged += new System.EventHandler(this.chkWindow_EnabledChanged);
      this.chkResultListWindow.VisibleChanged += new System.EventHandler(this.chkWindow_VisibleChanged);
      // 
      // MenuControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.chkProfileChartWindow);
      this.Controls.Add(this.chkResultListWindow);
      this.Controls.Add(this.grpWindow);
      this.Name = "MenuControl";
      resources.ApplyResources(this, "$this");
      this.panel2.ResumeLayout(false);
      this.pnlD3DocumentFormMode.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region コンポーネント定義
    
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private MiraTo.M3DUI.CustomControls.CustomImageButton btnSave;
    private MiraTo.M3DUI.CustomControls.CustomImageButton btnSaveImage;
    private MiraTo.M3DUI.CustomControls.CustomImageButton btnOpenFile;
    private Button btnBrowse;
    private Button btnProfile;
    private Button btnPointHeight;
    private Button btnGeometry;
    private Panel panel3;
    private MiraTo.M3DUI.CustomControls.CustomCheckBox chkShowProfileLine;
    private CustomCheckBox chkProfileChartWindow;
    private CustomCheckBox chkResultListWindow;
    private GroupBox grpWindow;
    private Panel panel2;
    private Button btnExportToExcel;
    private Button btnAreaHeight;
    private Button btnRelativePoint;
    private Button btnLineIntersection;
    private Panel panel4;
    private Button btnCircle;
    private Panel panel5;
    private Panel pnlD3DocumentFormMode;
    private D3DocumentFormModeSelectControl d3DocFormModeSelect;
    private D3DocumentFormModeChangeControl d3DocFormModeChange;
    private System.ComponentModel.Container components = null; // デザイナ が使用する場合があります。

    #endregion

    #region public プロパティ
    /// <summary>
    /// The backing field for UseDocFormModeSelectControl; writing it directly does not update the
    /// two controls' visibility.
    /// </summary>
    bool useDocFormModeSelectControl;
    /// <summary>
    /// 文書化形式の変更用のコントロール切り替え用のスイッチ
    /// </summary>
    public bool UseDocFormModeSelectControl
    {
      // The setter keeps the two controls' Visible flags opposite. For example, true shows
      // d3DocFormModeSelect and hides d3DocFormModeChange.
      set
      {
        useDocFormModeSelectControl = value;

        d3DocFormModeChange.Visible = !useDocFormModeSelectControl;
        d3DocFormModeSelect.Visible = useDocFormModeSelectControl;
      }
      get
      {
        return useDocFormModeSelectControl;
      }
    }
    #endregion
    
    #region public メソッド
    /// <summary>
    /// コマンドをバインドします。
    /// </summary>
    /// <param name="_fileCommands">ファイルのコマンドセット</param>
    /// <param name="_measureCommands">計測のコマンドセット</param>
    /// <param name="_d3ViewCommands">3D表示のコマンドセット</param>
    /// <param name="_d2ViewCommands">2D表示のコマンドセット</param>
    /// <param name="_commonViewCommands">共通表示のコマンドセット</param>
    /// <param name="_windowCommands">ウィンドウのコマンドセット</param>
    internal void BindCommands(
      FileCommandSet _fileCommands,
      MeasureCommandSet _measureCommands,
      D3View.D3ViewCommandSet _d3ViewCommands,
      D2View.D2ViewCommandSet _d2ViewCommands,
      CommonViewCommandSet _commonViewCommands,
      WindowCommandSet _windowCommands
      )
    {
      // Every Add call registers a control with a command, so this method must run after the
      // constructor has created the controls.
      _fileCommands.OpenCommand.Add( btnOpenFile );
      _fileCommands.SaveAsCommand.Add( btnSave );
      _fileCommands.SaveImageCommand.Add( btnSaveImage );
      _fileCommands.ExportToExcelCommand.Add( btnExportToExcel );
      _measureCommands.BrowseCommand.Add( btnBrowse );
      _measureCommands.ProfileCommand.Add( btnProfile );
      _measureCommands.PointHeightCommand.Add( btnPointHeight );
      _measureCommands.GeometryCommand.Add( btnGeometry );
      _measureCommands.AreaHeightCommand.Add(btnAreaHeight);
      _measureCommands.CircleCommand.Add(btnCircle);
      _measureCommands.LineIntersectionCommand.Add(btnLineIntersection);
      _measureCommands.RelativePointCommand.Add(btnRelativePoint);

      // The change control receives the D3ViewCommand from the 2D view command set and the
      // D2ViewCommand from the 3D view command set.
      d3DocFormModeChange.BindCommands(_d2ViewCommands.D3ViewCommand, _d3ViewCommands.D2ViewCommand);
      // Here the select control supplies its own Command object to the shared command, rather than
      // being added as a control.
      _commonViewCommands.DocumentFormModeCommand.AddCommandComponent(d3DocFormModeSelect.Command);

      _commonViewCommands.ShowProfileLineCommand.Add( chkShowProfileLine );
      _windowCommands.ProfileChartCommand.Add( chkProfileChartWindow );
      _windowCommands.ResultListCommand.Add( chkResultListWindow );
    }
    #endregion

    #region private メソッド
    /// <summary>
    /// Both window check boxes share this handler. The group is disabled only when both boxes are
    /// disabled.
    /// </summary>
    private void chkWindow_EnabledChanged( object sender, EventArgs e )
    {
      grpWindow.Enabled = chkProfileChartWindow.Enabled || chkResultListWindow.Enabled;
    }
    /// <summary>
    /// The group is hidden only when both window check boxes are hidden.
    /// </summary>
    private void chkWindow_VisibleChanged( object sender, EventArgs e )
    {
      grpWindow.Visible = chkProfileChartWindow.Visible || chkResultListWindow.Visible;
    }
    #endregion
  }
}
