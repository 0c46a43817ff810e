/*
 * Hosts a 3D viewer control and a 2D viewer control in one form. They are shown either side by
 * side in the split container (3D in Panel1, 2D in Panel2) or one at a time docked directly on the
 * form. SetViewerControlVisible moves the two controls between the panels and the form, and keeps
 * the 2D view's centre point on the model across each move. The selected viewer is the one whose
 * parent panel is the splitter's SelectionPanel. It changes on a mouse-down in either viewer, or
 * on a click on the MDI title bar above a viewer, and each change is reported through
 * SelectedViewerChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Drawing = System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.CustomControls;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model;
using Logging;

namespace MiraTo.M3DUI
{
  public class DocumentFormDoubleView : Form, IDocumentFormDoubleView
  {
    /// <summary>
    /// Standard Win32 message and hit-test codes that WndProc inspects to turn a title-bar click
    /// into a viewer selection.
    /// </summary>
    private const int WM_MOUSEACTIVATE = 0x0021;
    private const int WM_NCHITTEST = 0x0084;
    private const int WM_NCLBUTTONDOWN = 0x00A1;
    private const int HTCAPTION = 2;

    /// <summary>
    /// Set on each WM_NCHITTEST to whether the hit test returned HTCAPTION, and read by the
    /// following WM_NCLBUTTONDOWN.
    /// </summary>
    private bool mouseOnTitleBar;
    /// <summary>
    /// Raw LParam of the last caption hit test: packed screen coordinates with x in the low 16
    /// bits.
    /// </summary>
    private int mousePosOnTitleBar;
    /// <summary>
    /// Whether this form was the active MDI child when the last caption hit test arrived.
    /// </summary>
    private bool prevActive;
    /// <summary>
    /// Form bounds captured on WM_MOUSEACTIVATE; WM_NCLBUTTONDOWN compares them with the current
    /// bounds to tell a plain click from a window move.
    /// </summary>
    private Drawing.Rectangle mouseDownBounds;

    public DocumentFormDoubleView() {
      this.InitializeComponent();

      this.cmnDocument.Font = M3DUIScale.AutoFontSize(this.cmnDocument.Font);

			// The viewers are built here rather than in InitializeComponent, so in design mode
			// both fields stay null.
			if(!UIDesignMode.IsDesignMode) {
				ucD3Viewer = new MiraTo.D3Viewer.Core.D3ViewerControl();
				this.ucD3Viewer.BackColor = System.Drawing.Color.Black;
				this.ucD3Viewer.Dock = System.Windows.Forms.DockStyle.Fill;
				this.ucD3Viewer.MouseDown += new MouseEventHandler(this.UcD3Viewer_MouseDown);

				this.ucD2Viewer = new MiraTo.M3DUI.D2View.D2ViewerCtrl();
				this.ucD2Viewer.BackColor = System.Drawing.Color.Black;
				this.ucD2Viewer.Dock = System.Windows.Forms.DockStyle.Fill;
				this.ucD2Viewer.MouseDown += new MouseEventHandler(this.UcD2Viewer_MouseDown);

				// Places the 3D viewer in Panel1 and the 2D viewer in Panel2. SelectionPanel is
				// then set directly rather than through SelectedViewer, so 3D starts selected
				// without raising SelectedViewerChanged.
				this.SetViewerControlVisible(true, true);
				this.splitContainer.SelectionPanel = this.splitContainer.Panel1;
			}
		}
    /// <summary>
    /// Handlers are detached first. A viewer still inside the form's control tree is disposed by
    /// base.Dispose, so the IsDisposed checks skip it. A viewer detached by RemoveD3ViewerControl
    /// is disposed here, but only if its handle was created.
    /// </summary>
    protected override void Dispose(bool disposing) {
			this.ucD3Viewer.MouseDown -= new MouseEventHandler(this.UcD3Viewer_MouseDown);
			this.ucD2Viewer.MouseDown -= new MouseEventHandler(this.UcD2Viewer_MouseDown);
      if (disposing && (this.components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);

      if(ucD3Viewer.IsHandleCreated && !ucD3Viewer.IsDisposed) this.ucD3Viewer.Dispose();
      if(ucD2Viewer.IsHandleCreated && !ucD2Viewer.IsDisposed) this.ucD2Viewer.Dispose();
    }

    /// <summary>
    /// Raised only by the SelectedViewer setter, and only when both viewers are visible and the
    /// selection actually changes.
    /// </summary>
    public event EventHandler SelectedViewerChanged;

    #region プロパティ
    /// <summary>
    /// While true, the SelectedViewer setter ignores every change, including viewer mouse-downs and
    /// title-bar clicks.
    /// </summary>
    public bool LockViewerSelection { get; set; }
    /// <summary>
    /// In side-by-side mode the answer is the viewer whose parent is SelectionPanel; in single mode
    /// it is whichever viewer is visible. Undefined is returned when neither rule matches, for
    /// example when SelectionPanel is null.
    /// </summary>
    public DocumentViewerType SelectedViewer
    {
      get
      {
				if(this.D3ViewerControlVisible && this.D2ViewerControlVisible) {
					if(this.ucD3Viewer.Parent == this.splitContainer.SelectionPanel) return DocumentViewerType.D3;
					else if(this.ucD2Viewer.Parent == this.splitContainer.SelectionPanel) return DocumentViewerType.D2;
				}
				else {
					if(this.D3ViewerControlVisible) return DocumentViewerType.D3;
					else if(this.D2ViewerControlVisible) return DocumentViewerType.D2;
				}
				return DocumentViewerType.Undefined;
      }
      // Has no effect in single-view mode. Example: both viewers are visible and 3D is selected;
      // setting D2 moves SelectionPanel to Panel2 and raises the event once.
      private set
      {
        if (this.LockViewerSelection) return;

        if (this.D3ViewerControlVisible && this.D2ViewerControlVisible)
        {
					if(this.SelectedViewer != value) {
						switch(value) {
							case DocumentViewerType.D3:
								this.splitContainer.SelectionPanel = this.ucD3Viewer.Parent as Panel;
								break;
							case DocumentViewerType.D2:
								this.splitContainer.SelectionPanel = this.ucD2Viewer.Parent as Panel;
								break;
							default:
								// Any other value clears the selection, so no panel is framed.
								this.splitContainer.SelectionPanel = null;
								break;
						}
						if(this.SelectedViewerChanged != null) this.SelectedViewerChanged(this, EventArgs.Empty);
					}
        }
      }
    }
    /// <summary>
    /// Always the whole client area, whatever the current layout.
    /// </summary>
    public System.Drawing.Rectangle ViewerControlBounds {
      get {
        return this.ClientRectangle;
      }
    }
    public Color SplitterColor {
      get {
        return this.splitContainer.SplitterColor;
      }
    }
    /// <summary>
    /// Parent saved by RemoveD3ViewerControl and reused by AddD3ViewerControl; it stays null until
    /// the first removal.
    /// </summary>
    private Control memoryD3ViewerParent = null;
		public D3ViewerControl D3ViewerControl {
			get {
        return this.ucD3Viewer;
			}
		}
		#region 2Dモデルビューア

		public D2ViewerCtrl D2ViewerControl {
			get {
				return this.ucD2Viewer;
			}
		}

		#endregion
		public bool D3ViewerControlVisible {
			get {
        // Guards design mode, where the 3D viewer is never created.
        if(this.ucD3Viewer == null) return false;
				return this.ucD3Viewer.Visible;
      }
      set {
        this.ucD3Viewer.Visible = value;
			}
		}
		public bool D2ViewerControlVisible {
			get {
				return this.ucD2Viewer.Visible;
			}
			set {
				this.ucD2Viewer.Visible = value;
			}
		}
		/// <summary>
		/// The top-left corner is in form client coordinates. When the viewer sits in a panel, its
		/// Location is panel-relative, so the origin is converted through screen coordinates. The
		/// size is the viewer's ImageDrawingSize, not its control size.
		/// </summary>
		public Rectangle D3ViewerImageDrawingBounds {
			get {
				Drawing.Point upperLeft;
				if(this.ucD3Viewer.Parent == this) {
					upperLeft = this.ucD3Viewer.Location;
				}
				else {
					upperLeft = this.ucD3Viewer.PointToScreen(new Drawing.Point(0, 0));
					upperLeft = this.PointToClient(upperLeft);
				}

        Drawing.Size drawingSize = this.ucD3Viewer.ImageDrawingSize;
        Drawing.Rectangle bounds = new Drawing.Rectangle(upperLeft, drawingSize);

        return bounds;
			}
		}
		/// <summary>
		/// Same calculation as D3ViewerImageDrawingBounds, applied to the 2D viewer.
		/// </summary>
		public Rectangle D2ViewerImageDrawingBounds {
			get {
				Drawing.Point upperLeft;
				if(this.ucD2Viewer.Parent == this) {
					upperLeft = this.ucD2Viewer.Location;
				}
				else {
					upperLeft = this.ucD2Viewer.PointToScreen(new Point(0, 0));
					upperLeft = this.PointToClient(upperLeft);
				}

				Drawing.Size drawingSize = this.ucD2Viewer.ImageDrawingSize;
				Drawing.Rectangle bounds = new Drawing.Rectangle(upperLeft, drawingSize);

				return bounds;
			}
		}
		public bool SelectionViewerFrameVisible {
			get {
				return this.splitContainer.SelectionFrameVisible;
			}
			set {
				this.splitContainer.SelectionFrameVisible = value;
			}
		}
		public Color SelectionViewerFrameColor {
			get {
				return this.splitContainer.SelectionFrameColor;
			}
			set {
				this.splitContainer.SelectionFrameColor = value;
			}
		}
		/// <summary>
		/// Delegates to the splitter's relative split distance rather than a pixel offset.
		/// </summary>
		public double SplitPosition {
			get {
				return this.splitContainer.SplitDistanceRel;
			}
			set {
				this.splitContainer.SplitDistanceRel = value;
			}
    }
		#endregion
		/// <summary>
		/// Three cases: both viewers go into the split panels, or one viewer docks directly on the
		/// form while the splitter is hidden. Passing false for both changes nothing.
		/// </summary>
		public void SetViewerControlVisible(bool d3ViewerVisible, bool d2ViewerVisible) {

      var panel1 = this.splitContainer.Panel1;
      var panel2 = this.splitContainer.Panel2;
      
			if(d3ViewerVisible && d2ViewerVisible) {
				// Captured before reparenting. If the 3D viewer was already showing, a re-render
				// is queued after the layout change.
				bool isOriganalVisible = this.ucD3Viewer.Visible;
        // 親pnlにD3ビューアコントロールを移動する
        if(this.ucD3Viewer.Parent != panel1) {
					if(this.ucD3Viewer.Parent == this) this.Controls.Remove(this.ucD3Viewer);
					panel1.Controls.Add(this.ucD3Viewer);
				}
				//原点（中央）位置の座標を取得する
				PointF? CenterPos = null;
				if(this.ucD2Viewer.Parent != panel2) {
					CenterPos = this.ucD2Viewer.CenterViewPointOnModel;
					if( this.ucD2Viewer.Parent == this) this.Controls.Remove(this.ucD2Viewer);
					panel2.Controls.Add(this.ucD2Viewer);
				}

				this.ucD3Viewer.Visible = true;
				if(CenterPos.HasValue) this.ucD2Viewer.ScrollToCenter(CenterPos.Value);
				this.ucD2Viewer.Visible = true;
				this.splitContainer.Visible = true;
				// BeginInvoke needs a window handle, and deferring the call lets the new panel
				// layout apply before Render runs.
				if(isOriganalVisible && this.IsHandleCreated) {
          this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => this.ucD3Viewer.Render()));
				}
			}
			else if(d3ViewerVisible) {
        // Moves the 3D viewer out of Panel1 onto the form; BringToFront puts it above other
        // controls added to the form, such as those added through AddControl.
        if(this.ucD3Viewer.Parent == panel1) {
          panel1.Controls.Remove(this.ucD3Viewer);
					this.Controls.Add(this.ucD3Viewer);
					this.ucD3Viewer.BringToFront();
				}
				this.ucD3Viewer.Visible = true;
				this.ucD2Viewer.Visible = false;
				this.splitContainer.Visible = false;
			}
			else if(d2ViewerVisible) {
				//中央位置を取得する
				PointF? CenterPos = null;
				// Same centre-preserving move as the side-by-side case, but from Panel2 onto the
				// form.
				if(this.ucD2Viewer.Parent == panel2) {
					CenterPos = this.ucD2Viewer.CenterViewPointOnModel;
					panel2.Controls.Remove(this.ucD2Viewer);
					this.Controls.Add(this.ucD2Viewer);
					this.ucD2Viewer.BringToFront();
				}

				if(CenterPos.HasValue) this.ucD2Viewer.ScrollToCenter(CenterPos.Value);

				this.ucD2Viewer.Visible = true;
				this.ucD3Viewer.Visible = false;
				this.splitContainer.Visible = false;
			}
		}
		public void ShowD3() {
			this.SetViewerControlVisible(true, false);
		}
		public void ShowD2() {
			this.SetViewerControlVisible(false, true);
		}
    public void AddControl(Control control) {
      this.Controls.Add(control);
    }
    /// <summary>
    /// Saves the current parent and then detaches the viewer. Any parent other than Panel1 is
    /// treated as the form itself.
    /// </summary>
    public void RemoveD3ViewerControl() {
      this.memoryD3ViewerParent = this.ucD3Viewer.Parent;
      // 親pnlに居たら
      if(this.ucD3Viewer.Parent == this.splitContainer.Panel1) {
				this.splitContainer.Panel1.Controls.Remove(this.ucD3Viewer);
      }
      else {
        this.Controls.Remove(this.ucD3Viewer);
      }
      
    }
    /// <summary>
    /// Does nothing if RemoveD3ViewerControl was never called. When the saved parent is the form,
    /// BringToFront restores the single-view z-order.
    /// </summary>
    public void AddD3ViewerControl() {
      if(this.memoryD3ViewerParent != null) {
        this.memoryD3ViewerParent.Controls.Add(this.ucD3Viewer);
        if(this.memoryD3ViewerParent == this) this.ucD3Viewer.BringToFront();
      }
    }
    public void DrawObjectOnViewerControl(Graphics g) { }
    public void DrawObjectOnViewerControl(Image image, float minimumFontSize) { }
    #region メニューコマンドのバインド
    /// <summary>
    /// Only a DocumentFormCommandSet is bound; any other IDocumentFormCommandSet implementation is
    /// silently ignored.
    /// </summary>
    public virtual void BindCommands(IDocumentFormCommandSet _commands) {
      DocumentFormCommandSet commands = _commands as DocumentFormCommandSet;

      if(commands != null) {
        commands.FileCommands.SaveImageCommand.Add(this.saveImageToolStripMenuItem);
  
        commands.EditCommands.CopyDocumentCommand.Add(this.copyToolStripMenuItem);
        commands.GeometryDocumentMenuCommands.HProfileOnCenterCommand.Add(this.horizontalProfileToolStripMenuItem);
        commands.GeometryDocumentMenuCommands.VProfileOnCenterCommand.Add(this.verticalProfileToolStripMenuItem);
        commands.GeometryDocumentMenuCommands.XYOriginOnCenterCommand.Add(this.xyOriginCenterToolStripMenuItem);
        commands.GeometryDocumentMenuCommands.HProfileOnCenterOfGravityCommand.Add(this.hProfileOnCGracityToolStripMenuItem);
        commands.GeometryDocumentMenuCommands.VProfileOnCenterOfGravityCommand.Add(this.vProfileOnCGracityToolStripMenuItem);
        commands.GeometryDocumentMenuCommands.ProfileOnMinorAxisCommand.Add(this.profileOnMinorToolStripMenuItem);
        commands.GeometryDocumentMenuCommands.ProfileOnMajorAxisCommand.Add(this.profileOnMajorToolStripMenuItem);
        commands.ProfileCommands.ProfileLineLocationCommand.Add(this.profileLineLocationToolStripMenuItem);
        commands.ProfileCommands.ProfileLineHorizontalCommand.Add(this.profileLineToHorizontalToolStripMenuItem);
        commands.ProfileCommands.ProfileLineVerticalCommand.Add(this.profileLineToVerticalToolStripMenuItem);
      }
    }
    #endregion

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
    }

    /// <summary>
    /// base.WndProc runs first so that m.Result already holds the hit-test answer. Handling applies
    /// only to an MDI child showing both viewers. The sequence is: the hit test records the cursor,
    /// WM_MOUSEACTIVATE records the bounds, and WM_NCLBUTTONDOWN picks a viewer if the form has not
    /// moved.
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
      base.WndProc(ref m);
      if(!this.IsMdiChild) return;
      if(!this.D3ViewerControlVisible || !D2ViewerControlVisible) return;
      switch(m.Msg) {
        case WM_NCHITTEST:
          this.mouseOnTitleBar = (m.Result.ToInt32() == HTCAPTION);
          if(this.mouseOnTitleBar) {
            // unchecked keeps the low 32 bits of the 64-bit LParam without an overflow exception.
            this.mousePosOnTitleBar = unchecked((int)m.LParam.ToInt64());
            this.prevActive = (this.MdiParent.ActiveMdiChild == this);
          }
          break;
        case WM_NCLBUTTONDOWN:
          if(this.mouseOnTitleBar) {
            // 移動せずにクリックしてたらアクティブ変更？
            if(this.Bounds == this.mouseDownBounds) {
              // The short cast sign-extends the low word, so screen x positions left of the
              // primary monitor stay negative; for example, 0xFFF6 becomes -10.
              int x = (short)(this.mousePosOnTitleBar & 0xFFFF);
              // 描画エリアを取得する（スクリーン直行矩形である）
              Drawing.Rectangle d3ViewerReact = this.ucD3Viewer.Parent.RectangleToScreen(new Drawing.Rectangle(Point.Empty, this.ucD3Viewer.Parent.Size));
              // Both edges are inclusive, so an x on the shared boundary selects 3D first.
              if( x >= d3ViewerReact.Left && x <= d3ViewerReact.Right) {
                this.SelectedViewer = DocumentViewerType.D3;
              }
              else {
                Drawing.Rectangle d2ViewerReact = this.ucD2Viewer.Parent.RectangleToScreen(new Drawing.Rectangle(Point.Empty, this.ucD2Viewer.Parent.Size));
                if(x >= d2ViewerReact.Left && x <= d2ViewerReact.Right) {
                  this.SelectedViewer = DocumentViewerType.D2;
                }
              }
            }
          }
          break;
        case WM_MOUSEACTIVATE:
          this.mouseDownBounds = this.Bounds;
          break;
      }
    }

    /// <summary>
    /// Selection follows the clicked viewer; the setter drops it in single-view mode or while
    /// LockViewerSelection is set.
    /// </summary>
    private void UcD3Viewer_MouseDown(object sender, MouseEventArgs e) {
      this.SelectedViewer = DocumentViewerType.D3;
    }
    private void UcD2Viewer_MouseDown(object sender, MouseEventArgs e) {
      this.SelectedViewer = DocumentViewerType.D2;
    }
    #region コンポーネント デザイナで生成されたコード
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentFormDoubleView));
      this.cmnDocument = new MiraTo.M3DUI.CustomControls.AutoResizeContextMenuStrip(this.components);
      this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.geometryToProfileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.horizontalProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.verticalProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hProfileOnCGracityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.vProfileOnCGracityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.profileOnMajorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.profileOnMinorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.geometryToProfileToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.xyOriginCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.profileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.profileLineLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.profileLineToHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.profileLineToVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.splitContainer = new MiraTo.M3DUI.DocumentFormDoubleViewSplitterControl();
      this.cmnDocument.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmnDocument
      // 
      resources.ApplyResources(this.cmnDocument, "cmnDocument");
      this.cmnDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.geometryToProfileToolStripSeparator,
            this.horizontalProfileToolStripMenuItem,
            this.verticalProfileToolStripMenuItem,
            this.hProfileOnCGracityToolStripMenuItem,
            this.vProfileOnCGracityToolStripMenuItem,
            this.profileOnMajorToolStripMenuItem,
            this.profileOnMinorToolStripMenuItem,
            this.geometryToProfileToolStripSeparator2,
            this.xyOriginCenterToolStripMenuItem,
            this.profileToolStripSeparator,
            this.profileLineLocationToolStripMenuItem,
            this.profileLineToHorizontalToolStripMenuItem,
            this.profileLineToVerticalToolStripMenuItem});
      this.cmnDocument.Name = "cmnDocument";
      // 
      // copyToolStripMenuItem
      // 
      this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
      resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
      // 
      // saveImageToolStripMenuItem
      // 
      this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
      resources.ApplyResources(this.saveImageToolStripMenuItem, "saveImageToolStripMenuItem");
      // 
      // geometryToProfileToolStripSeparator
      // 
      this.geometryToProfileToolStripSeparator.Name = "geometryToProfileToolStripSeparator";
      resources.ApplyResources(this.geometryToProfileToolStripSeparator, "geometryToProfileToolStripSeparator");
      // 
      // horizontalProfileToolStripMenuItem
      // 
      this.horizontalProfileToolStripMenuItem.Name = "horizontalProfileToolStripMenuItem";
      resources.ApplyResources(this.horizontalProfileToolStripMenuItem, "horizontalProfileToolStripMenuItem");
      // 
      // verticalProfileToolStripMenuItem
      // 
      this.verticalProfileToolStripMenuItem.Name = "verticalProfileToolStripMenuItem";
      resources.ApplyResources(this.verticalProfileToolStripMenuItem, "verticalProfileToolStripMenuItem");
      // 
      // hProfileOnCGracityToolStripMenuItem
      // 
      this.hProfileOnCGracityToolStripMenuItem.Name = "hProfileOnCGracityToolStripMenuItem";
      resources.ApplyResources(this.hProfileOnCGracityToolStripMenuItem, "hProfileOnCGracityToolStripMenuItem");
      // 
      // vProfileOnCGracityToolStripMenuItem
      // 
      this.vProfileOnCGracityToolStripMenuItem.Name = "vProfileOnCGracityToolStripMenuItem";
      resources.ApplyResources(this.vProfileOnCGracityToolStripMenuItem, "vProfileOnCGracityToolStripMenuItem");
      // 
      // profileOnMajorToolStripMenuItem
      // 
      this.profileOnMajorToolStripMenuItem.Name = "profileOnMajorToolStripMenuItem";
      resources.ApplyResources(this.profileOnMajorToolStripMenuItem, "profileOnMajorToolStripMenuItem");
      // 
      // profileOnMinorToolStripMenuItem
      // 
      this.profileOnMinorToolStripMenuItem.Name = "profileOnMinorToolStripMenuItem";
      resources.ApplyResources(this.profileOnMinorToolStripMenuItem, "profileOnMinorToolStripMenuItem");
      // 
      // geometryToProfileToolStripSeparator2
      // 
      this.geometryToProfileToolStripSeparator2.Name = "geometryToProfileToolStripSeparator2";
      resources.ApplyResources(this.geometryToProfileToolStripSeparator2, "geometryToProfileToolStripSeparator2");
      // 
      // xyOriginCenterToolStripMenuItem
      // 
      this.xyOriginCenterToolStripMenuItem.Name = "xyOriginCenterToolStripMenuItem";
      resources.ApplyResources(this.xyOriginCenterToolStripMenuItem, "xyOriginCenterToolStripMenuItem");
      // 
      // profileToolStripSeparator
      // 
      this.profileToolStripSeparator.Name = "profileToolStripSeparator";
      resources.ApplyResources(this.profileToolStripSeparator, "profileToolStripSeparator");
      // 
      // profileLineLocationToolStripMenuItem
      // 
      this.profileLineLocationToolStripMenuItem.Name = "profileLineLocationToolStripMenuItem";
      resources.ApplyResources(this.profileLineLocationToolStripMenuItem, "profileLineLocationToolStripMenuItem");
      // 
      // profileLineToHorizontalToolStripMenuItem
      // 
      this.profileLineToHorizontalToolStripMenuItem.Name = "profileLineToHorizontalToolStripMenuItem";
      resources.ApplyResources(this.profileLineToHorizontalToolStripMenuItem, "profileLineToHorizontalToolStripMenuItem");
      // 
      // profileLineToVerticalToolStripMenuItem
      // 
      this.profileLineToVerticalToolStripMenuItem.Name = "profileLineToVerticalToolStripMenuItem";
      resources.ApplyResources(this.profileLineToVerticalToolStripMenuItem, "profileLineToVerticalToolStripMenuItem");
      // 
      // splitContainer
      // 
      this.splitContainer.BackColor = System.Drawing.Color.Black;
      resources.ApplyResources(this.splitContainer, "splitContainer");
      this.splitContainer.Name = "splitContainer";
      this.splitContainer.SelectionFrameColor = System.Drawing.Color.Red;
      this.splitContainer.SelectionFrameVisible = false;
      this.splitContainer.SelectionPanel = null;
      // 
      // DocumentFormDoubleView
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Black;
      resources.ApplyResources(this, "$this");
      this.ContextMenuStrip = this.cmnDocument;
      this.Controls.Add(this.splitContainer);
      this.Name = "DocumentFormDoubleView";
      this.ShowIcon = false;
      this.cmnDocument.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region コンポーネント

		private System.ComponentModel.IContainer components;
    
    #endregion
    
    #region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent, so it is null in design
		/// mode.
		/// </summary>
		private D3ViewerControl ucD3Viewer;
		private D2ViewerCtrl ucD2Viewer;

		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem horizontalProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem verticalProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator geometryToProfileToolStripSeparator;
		private System.Windows.Forms.ToolStripSeparator profileToolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem xyOriginCenterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem hProfileOnCGracityToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem vProfileOnCGracityToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem profileOnMajorToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem profileOnMinorToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator geometryToProfileToolStripSeparator2;
		protected System.Windows.Forms.ToolStripMenuItem profileLineLocationToolStripMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem profileLineToHorizontalToolStripMenuItem;
		protected System.Windows.Forms.ToolStripMenuItem profileLineToVerticalToolStripMenuItem;

		protected MiraTo.M3DUI.CustomControls.AutoResizeContextMenuStrip cmnDocument;
    /// <summary>
    /// Owns Panel1 and Panel2, the selection frame, and the relative split position.
    /// </summary>
    private DocumentFormDoubleViewSplitterControl splitContainer;
    #endregion
  }
}
