/*
 * Wraps a document view form and drives its D3 and D2 viewer controls: it forwards form properties
 * and events, chooses which viewers are shown through Mode, and builds images of what is shown.
 * Capturing the D3 view moves the D3 viewer control into an invisible TransparentForm, renders it
 * tile by tile into a bitmap of the requested size, then puts it back in the view. While that
 * happens, Freeze covers the viewers with a PictureBox holding a snapshot. Defreeze removes the
 * snapshot at once, or, when D3 is shown, only after Application.Idle finds DefreezeWaitTime
 * milliseconds have passed. The freeze flag, the stopwatch and the Idle subscription are shared
 * state that GetD3Image, Freeze, Defreeze, Application_Idle and Dispose keep in step.
 */
namespace MiraTo.M3DUI
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DUI.D2View;
    using MiraTo.M3DUI.Edit;
    using MiraTo.M3DUI.Geometry;
    using MiraTo.M3DUI.Profile;

    // 자식 윈도우(문서창) 생성
    public class DocumentForm : IDocumentForm, IDisposable
    {
        // 정지 카메라 후 실행 카메라로 다시 전환하는 시간
        private const int DefreezeWaitTime = 500;

        // D3 색상가이드 표시 위치
        private const int D3ColorGuidViewerMarginLeft = 5;
		private const int D3ColorGuidViewerMarginRight = 0;
        /// <summary>
        /// The top and bottom margins, like the left one, are used only in GetD3Image to push the
        /// rescaled color guide back inside the captured D3 image.
        /// </summary>
        private const int D3ColorGuidViewerMarginTop = 5;
        private const int D3ColorGuidViewerMarginBottom = 2;

        // Fields
        private IDocumentFormView docForm;

        /// <summary>
        /// Taken from the view once in the constructor; GetD3Image detaches this control from the
        /// view during a capture and always adds it back.
        /// </summary>
        private D3ViewerControl ucD3Viewer;

        private D2ViewerCtrl ucD2Viewer;

        /// <summary>
        /// Snapshot shown over the viewers while frozen; it owns the bitmap it displays, which is
        /// disposed when the freeze ends.
        /// </summary>
        private PictureBox picFreeze;

        private D3DocumentFormMode mode;

        /// <summary>
        /// True only while BringToMdiFront is inside its BringToFront call, so code that runs
        /// during that call can see where the activation came from.
        /// </summary>
        private bool isBringingToMdiFront;

        /// <summary>
        /// Set by Freeze; cleared by Defreeze directly when D3 is not shown, otherwise by
        /// Application_Idle after the delay.
        /// </summary>
        private bool freeze;

        /// <summary>
        /// Runs only while a delayed thaw is pending; GetD3Image, Defreeze and Dispose read
        /// IsRunning to find out whether an Idle handler is waiting.
        /// </summary>
        private Stopwatch defreezeTime = new Stopwatch();

        // Methods
        public DocumentForm(IDocumentFormView documentForm)
        {
            // The viewer control references are read here once and used for the lifetime of this
            // wrapper.
            this.docForm = documentForm;
            this.ucD3Viewer = documentForm.D3ViewerControl;
            this.ucD2Viewer = documentForm.D2ViewerControl;

            this.freeze = false;
            // The freeze picture starts hidden and docked to fill, so it covers the whole viewer
            // area once Freeze shows it.
            this.picFreeze = new PictureBox();
            this.picFreeze.BackgroundImage = null;
            this.picFreeze.ImageLocation = null;
            this.picFreeze.TabStop = false;
            this.picFreeze.Dock = DockStyle.Fill;
            this.picFreeze.Visible = false;
            // Layout is suspended while the picture box is added, and resumed without forcing an
            // immediate layout pass.
            this.AsForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFreeze)).BeginInit();
            this.docForm.AddControl(this.picFreeze);
            ((System.ComponentModel.ISupportInitialize)(this.picFreeze)).EndInit();
            this.AsForm.ResumeLayout(false);

            // A double view starts with both viewers shown, a single view with only D3; no handler
            // can be attached yet, so a ModeChanged raised here goes unheard.
            if (this.docForm is IDocumentFormDoubleView)
            {
                this.Mode = D3DocumentFormMode.ShowD3D2;
            }
            else
            {
                this.Mode = D3DocumentFormMode.ShowD3;
            }

            // The form's closing events are re-raised with this wrapper as sender.
            this.AsForm.FormClosing += new FormClosingEventHandler(this.AsForm_FormClosing);
            this.AsForm.FormClosed += new FormClosedEventHandler(this.AsForm_FormClosed);
            if (this.docForm is IDocumentFormDoubleView)
            {
                ((IDocumentFormDoubleView)this.docForm).SelectedViewerChanged += new EventHandler(this.DocumentForm_SelectedViewerChanged);
            }
        }

        public void Dispose()
        {
            // A pending delayed thaw is cancelled first so Application_Idle does not run against a
            // disposed form.
            if (this.defreezeTime.IsRunning)
            {
                this.defreezeTime.Stop();
                Application.Idle -= new EventHandler(this.Application_Idle);
            }

            // docForm is set to null at the end, so a second Dispose skips the form teardown.
            if (this.docForm != null)
            {
                if (this.docForm is IDocumentFormDoubleView)
                {
                    ((IDocumentFormDoubleView)this.docForm).SelectedViewerChanged -= new EventHandler(this.DocumentForm_SelectedViewerChanged);
                }

                // Handlers are detached before the form is disposed so its own closing events no
                // longer reach this wrapper.
                this.AsForm.FormClosing -= new FormClosingEventHandler(this.AsForm_FormClosing);
                this.AsForm.FormClosed -= new FormClosedEventHandler(this.AsForm_FormClosed);
                this.AsForm.Dispose();
                this.docForm = null;
            }
        }

        // Events
        public event EventHandler Defrost;

        /// <summary>
        /// Raised by the Mode setter only when the new value differs from the old one.
        /// </summary>
        public event EventHandler ModeChanged;

        public event FormClosingEventHandler FormClosing;

        public event FormClosedEventHandler FormClosed;

        /// <summary>
        /// Raised by GetD3Image before capturing; AfterGetD3Image follows from its finally block,
        /// so it is raised even when the capture fails.
        /// </summary>
        public event EventHandler BeforeGetD3Image;

        public event EventHandler AfterGetD3Image;

        /// <summary>
        /// Raised around D2 drawing in GetImage, DrawD2DisplayingImage and GetD2Image; only
        /// GetD2Image raises AfterGetD2Image from a finally block, the other two raise it only when
        /// drawing returns normally.
        /// </summary>
        public event EventHandler BeforeGetD2Image;

        public event EventHandler AfterGetD2Image;

        /// <summary>
        /// Only raised when the view is an IDocumentFormDoubleView, since only then is the handler
        /// attached.
        /// </summary>
        public event EventHandler SelectedViewerChanged;

        /// <summary>
        /// Yields null if the view is not a Form; most members below use it without a null check.
        /// </summary>
        public Form AsForm
        {
            get
            {
                return this.docForm as Form;
            }
        }

        public D3DocumentFormMode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                // The old value is kept so visibility is always reapplied but ModeChanged fires
                // only on a real change.
                D3DocumentFormMode oldMode = this.mode;
                this.mode = value;

                // A double view can show both viewers at once; a single view shows exactly one,
                // and D3 wins when the mode has both flags, e.g. ShowD3D2 on a single view calls
                // ShowD3.
                if (this.docForm is IDocumentFormDoubleView)
                {
                    bool showD3 = value.IsShowD3();
                    bool showD2 = value.IsShowD2();
                    ((IDocumentFormDoubleView)this.docForm).SetViewerControlVisible(showD3, showD2);
                }
                else
                {
                    if (value.IsShowD3())
                    {
                        this.docForm.ShowD3();
                    }
                    else
                    {
                        this.docForm.ShowD2();
                    }
                }

                if (oldMode != this.mode)
                {
                    if (this.ModeChanged != null)
                    {
                        this.ModeChanged.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        // DoubleViewer인 경우
        // 조작대상인 Viewer를 얻음
        // DoubleViewer가 아닌 경우
        // Undefined를 반환함
        public DocumentViewerType SelectedViewer
        {
            get
            {
                if (this.docForm is IDocumentFormDoubleView)
                {
                    return ((IDocumentFormDoubleView)this.docForm).SelectedViewer;
                }
                else
                {
                    return DocumentViewerType.Undefined;
                }
            }
        }

        /// <summary>
        /// For the combined mode this is the whole viewer area including the splitter, not the sum
        /// of the two viewers.
        /// </summary>
        public Size ImageDrawingSize
        {
            get
            {
                // The combined test comes first so that a mode showing both viewers is not handled
                // by a single-viewer branch.
                if (this.Mode.IsShowD3AndD2())
                {
                    return this.docForm.ViewerControlBounds.Size;
                }
                else if (this.Mode.IsShowD3())
                {
                    return this.ucD3Viewer.ImageDrawingSize;
                }
                else if (this.Mode.IsShowD2())
                {
                    return this.ucD2Viewer.ImageDrawingSize;
                }
                else
                {
                    return Size.Empty;
                }
            }
        }

        public bool IsBringingToMdiFront
        {
            get
            {
                return this.isBringingToMdiFront;
            }
        }

        /// <summary>
        /// Stays true through the delay after Defreeze until Application_Idle removes the snapshot.
        /// </summary>
        public bool IsFrozen
        {
            get
            {
                return this.freeze;
            }
        }

        public bool ControlBoxVisible
        {
            get
            {
                return this.AsForm.ControlBox;
            }

            set
            {
                this.AsForm.MaximizeBox = false;
                this.AsForm.MinimizeBox = false;
                this.AsForm.ControlBox = false;
            }
        }

        /// <summary>
        /// An MDI child reports its MDI parent; any other form reports its Owner, which may be
        /// null.
        /// </summary>
        public Form OwnerForm
        {
            get
            {
                if (this.AsForm.IsMdiChild)
                {
                    return this.AsForm.MdiParent;
                }
                else
                {
                    return this.AsForm.Owner;
                }
            }
        }

        public Control Parent
        {
            get
            {
                return this.AsForm.Parent;
            }
        }

        public string Text
        {
            get
            {
                return this.AsForm.Text;
            }

            set
            {
                this.AsForm.Text = value;
            }
        }

        public Point Location
        {
            get
            {
                return this.AsForm.Location;
            }

            set
            {
                this.AsForm.Location = value;
            }
        }

        public FormWindowState WindowState
        {
            get
            {
                return this.AsForm.WindowState;
            }

            set
            {
                this.AsForm.WindowState = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.AsForm.Enabled;
            }

            set
            {
                this.AsForm.Enabled = value;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return this.AsForm.Bounds;
            }

            set
            {
                this.AsForm.Bounds = value;
            }
        }

        public Size Size
        {
            get
            {
                return this.AsForm.Size;
            }

            set
            {
                this.AsForm.Size = value;
            }
        }

        /// <summary>
        /// Reading Form.Handle creates the window handle if it does not exist yet.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return this.AsForm.Handle;
            }
        }

        public D3ViewerControl D3ViewerControl
        {
            get
            {
                return this.ucD3Viewer;
            }
        }

        public D2ViewerCtrl D2ViewerControl
        {
            get
            {
                return this.ucD2Viewer;
            }
        }

        /// <summary>
        /// The same data goes to both viewers; the nonSetupData flag is passed only to the D3
        /// viewer.
        /// </summary>
        public void SetData(D3ViewerData _data, bool _nonSetupData)
        {
            this.ucD3Viewer.SetData(_data, _nonSetupData);
            this.ucD2Viewer.InnerControl.SetData(_data);
        }

        public void SetData(D3ViewerData _data)
        {
            this.SetData(_data, false);
        }

        public void Render()
        {
            // Only viewers shown by the current mode are rendered; a hidden viewer keeps its last
            // picture.
            if (this.Mode.IsShowD3())
            {
                this.D3ViewerControl.Render();
            }

            if (this.Mode.IsShowD2())
            {
                this.D2ViewerControl.Render();

                // 클릭 시에 선택되는 후보 인터렉션 정보 얻기 때문에 화면 갱신
                // DoubleView인경우 줌동작 후 뒤늦게 Refresh하면 마지막 프로파일의 일부가 화면에 남는 경우가 있어 Update보다 강제 화면갱신되는 Refresh로 변경
                this.D2ViewerControl.Refresh();
            }
        }

        /// <summary>
        /// Only the D3 viewer has a suspended rendering state; the D2 viewer is not touched here.
        /// </summary>
        public void SuspendRender()
        {
            if (this.Mode.IsShowD3())
            {
                this.D3ViewerControl.SuspendRender();
            }
        }

        public void ResumeRender()
        {
            if (this.Mode.IsShowD3())
            {
                this.D3ViewerControl.ResumeRender();
            }

            // The D2 viewer was never suspended, so it is simply rendered and repainted to catch
            // up.
            if (this.Mode.IsShowD2())
            {
                this.D2ViewerControl.Render();

                // DoubleView인경우 줌동작 후 뒤늦게 Refresh하면 마지막 프로파일의 일부가 화면에 남는 경우가 있어 Update보다 강제 화면갱신되는 Refresh로 변경
                this.D2ViewerControl.Refresh();
            }
        }

        /// <summary>
        /// Draws the current view image centered on the given image; for an 800x600 base and a
        /// 600x400 view image, left and top are both 100. A larger view image gets negative offsets
        /// and is cropped evenly on both sides.
        /// </summary>
        public void DrawImage(Image _baseImage)
        {
            using (Image image = this.GetImage())
            {
                using (Graphics g = Graphics.FromImage(_baseImage))
                {
                    float top = ((float)_baseImage.Height - (float)image.Height) / 2f;
                    float left = ((float)_baseImage.Width - (float)image.Width) / 2f;
                    g.DrawImage(image, new PointF(left, top));
                }
            }
        }

        /// <summary>
        /// Captures the whole form with DrawToBitmap, then paints freshly drawn viewer content,
        /// with overlays, over the area at ViewerControlBounds. The caller owns the returned
        /// bitmap; on any failure it is disposed and the exception rethrown.
        /// </summary>
        public virtual Image GetFormImage()
        {
            Bitmap formImage = new Bitmap(this.AsForm.Width, this.AsForm.Height, PixelFormat.Format24bppRgb);

            try
            {
                this.AsForm.DrawToBitmap(formImage, new Rectangle(0, 0, formImage.Width, formImage.Height));

                Image displayingImage = null;

                try
                {
                    if (this.Mode.IsShowD3AndD2())
                    {
                        displayingImage = this.GetD3AndD2DislayingImage();
                    }
                    else if (this.Mode.IsShowD3())
                    {
                        Size size = this.ucD3Viewer.ImageDrawingSize;
                        // Zero-sized viewers are skipped because a Bitmap cannot be created with a
                        // zero width or height; the form image is then returned without a viewer
                        // overlay.
                        if (size.Width > 0 && size.Height > 0)
                        {
                            displayingImage = this.GetD3Image(size, true);
                        }
                    }
                    else if (this.Mode.IsShowD2())
                    {
                        // The D2 size comes from the view's D2 drawing bounds rather than from the
                        // D2 control's ImageDrawingSize.
                        Size size = this.docForm.D2ViewerImageDrawingBounds.Size;
                        if (size.Width > 0 && size.Height > 0)
                        {
                            displayingImage = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
                            using (Graphics g = Graphics.FromImage(displayingImage))
                            {
                                this.DrawD2DisplayingImage(g, new Rectangle(0, 0, size.Width, size.Height));
                            }
                        }
                    }

                    if (displayingImage != null)
                    {
                        using (Graphics g = Graphics.FromImage(displayingImage))
                        {
                            // Objects the view draws over its viewers are added before the image
                            // is placed into the form capture.
                            this.docForm.DrawObjectOnViewerControl(g);
                        }

                        Rectangle viewerBounds = this.docForm.ViewerControlBounds;
                        using (Graphics g = Graphics.FromImage(formImage))
                        {
                            g.DrawImage(displayingImage, viewerBounds.Location);
                        }
                    }
                }
                finally
                {
                    // The intermediate viewer image is always disposed; only formImage leaves this
                    // method.
                    if (displayingImage != null)
                    {
                        displayingImage.Dispose();
                    }
                }

                return formImage;
            }
            catch
            {
                if (formImage != null)
                {
                    formImage.Dispose();
                }

                throw;
            }
        }

        /// <summary>
        /// Returns a new image of the shown viewers with the view's overlay objects drawn on it,
        /// owned by the caller; returns null, raising no events, when the mode shows no viewer.
        /// </summary>
        public Image GetImage()
        {
            Image image = null;

            try
            {
                if (this.Mode.IsShowD3AndD2())
                {
                    image = this.GetD3AndD2DislayingImage();
                }
                else if (this.Mode.IsShowD3())
                {
                    // The D3 capture freezes and thaws the view itself, since autoFreeze is true.
                    image = this.GetD3Image(this.ucD3Viewer.ImageDrawingSize, true);
                }
                else if (this.Mode.IsShowD2())
                {
                    if (this.BeforeGetD2Image != null)
                    {
                        this.BeforeGetD2Image(this, new EventArgs());
                    }

                    image = this.ucD2Viewer.GetImage();

                    if (this.AfterGetD2Image != null)
                    {
                        this.AfterGetD2Image(this, new EventArgs());
                    }
                }
                else
                {
                    return null;
                }

                // Every image returned from here carries the overlay objects, whichever branch
                // produced it.
                using (Graphics g = Graphics.FromImage(image))
                {
                    this.docForm.DrawObjectOnViewerControl(g);
                }

                return image;
            }
            catch
            {
                if (image != null)
                {
                    image.Dispose();
                }

                throw;
            }
        }

        // IDocumentFormDoubleView여부와 관계없이 동일하게 Image 추출함
        private Image GetD3AndD2DislayingImage()
        {
            // Both viewer rectangles are in view coordinates; they are shifted so the union starts
            // at the origin. Example: D3 (10,20,300,400) and D2 (314,20,200,400) give a union
            // (10,20,504,400), then D3 at (0,0) and D2 at (304,0) in a 504x400 bitmap.
            Rectangle d3Rect = this.docForm.D3ViewerImageDrawingBounds;
            Rectangle d2Rect = this.docForm.D2ViewerImageDrawingBounds;
            Rectangle unionRect = Rectangle.Union(d3Rect, d2Rect);
            if (unionRect.Width <= 0 || unionRect.Height <= 0)
            {
                return null;
            }

            Point unionShift = unionRect.Location;
            unionRect.Offset(-unionShift.X, -unionShift.Y);
            d3Rect.Offset(-unionShift.X, -unionShift.Y);
            d2Rect.Offset(-unionShift.X, -unionShift.Y);

            Image image = new Bitmap(unionRect.Width, unionRect.Height, PixelFormat.Format24bppRgb);

            try
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    // The whole union is first filled with the splitter color, so any gap between
                    // the two viewer rectangles looks like the splitter.
                    Color splitterColor;
                    if (this.AsForm is IDocumentFormDoubleView)
                    {
                        splitterColor = ((IDocumentFormDoubleView)this.AsForm).SplitterColor;
                    }
                    else
                    {
                        splitterColor = this.AsForm.BackColor;
                    }

                    using (Brush brush = new SolidBrush(splitterColor))
                    {
                        g.FillRectangle(brush, unionRect);
                    }

                    // The D3 part is captured at the D3 control's own drawing size with auto
                    // freeze, then placed at its shifted location.
                    using (Image d3Image = this.GetD3Image(this.ucD3Viewer.ImageDrawingSize, true))
                    {
                        g.DrawImage(d3Image, d3Rect.Location);
                    }

                    this.DrawD2DisplayingImage(g, d2Rect);
                }

                return image;
            }
            catch
            {
                if (image != null)
                {
                    image.Dispose();
                }

                throw;
            }
        }

        private void DrawD2DisplayingImage(Graphics g, Rectangle d2Rect)
        {
            if (this.BeforeGetD2Image != null)
            {
                this.BeforeGetD2Image(this, new EventArgs());
            }

            // The background color fills the whole D2 area before the model is drawn, so parts the
            // model does not cover match the viewer.
            using (Brush backBrush = new SolidBrush(this.ucD2Viewer.BackColor))
            {
                g.FillRectangle(backBrush, d2Rect);
            }

            // The clip keeps the model drawing from spilling outside the D2 rectangle, e.g. into
            // the D3 area of a combined image.
            g.SetClip(d2Rect);

            // The model rectangle is relative to the D2 viewer, so it is offset by d2Rect's
            // location; a model at (12,8) in a viewer placed at (304,0) is drawn from (316,8).
            Rectangle d2DrawingRect = this.ucD2Viewer.ModelDrawingRectangle;
            d2DrawingRect.Offset(d2Rect.Location);

            g.TranslateTransform(d2DrawingRect.X, d2DrawingRect.Y);

            this.ucD2Viewer.DrawModelImage(g);
            g.ResetClip();

            if (this.AfterGetD2Image != null)
            {
                this.AfterGetD2Image(this, new EventArgs());
            }
        }

        public Image GetD2Image(Size _size)
        {
            // Requires D2 to be shown, otherwise InvalidOperationException; the after event is
            // raised even if the viewer's GetImage throws.
            if (!this.Mode.IsShowD2())
            {
                throw new InvalidOperationException();
            }

            if (this.BeforeGetD2Image != null)
            {
                this.BeforeGetD2Image(this, new EventArgs());
            }

            try
            {
                return this.ucD2Viewer.GetImage(_size);
            }
            finally
            {
                if (this.AfterGetD2Image != null)
                {
                    this.AfterGetD2Image(this, new EventArgs());
                }
            }
        }

        // 화면을 복사하여 사용
        public Image GetD3Image(Size _size, bool _autoFreeze)
        {
            // Requires D3 to be shown. Returns a new bitmap of the D3 view rendered at _size,
            // owned by the caller.
            if (!this.Mode.IsShowD3())
            {
                throw new InvalidOperationException();
            }

            // With autoFreeze the method freezes the view itself and thaws it in the finally
            // block; without it the caller must already have frozen the view, or
            // InvalidOperationException is thrown.
            if (_autoFreeze)
            {
                // Being frozen is accepted only while a delayed thaw is pending; otherwise the
                // freeze belongs to someone else and the call throws.
                if (this.IsFrozen)
                {
                    // A thaw still waiting in Application_Idle is taken over by this capture.
                    if (!this.defreezeTime.IsRunning)
                    {
                        throw new InvalidOperationException();
                    }

                    // After cancelling the pending thaw the flag is still set, so Freeze below
                    // returns at once and the existing snapshot stays; Defreeze in the finally
                    // block restarts the delay.
                    this.defreezeTime.Stop();
                    Application.Idle -= new EventHandler(this.Application_Idle);
                }

                this.Freeze(false);
            }
            else
            {
                if (!this.IsFrozen)
                {
                    throw new InvalidOperationException();
                }
            }

            if (this.BeforeGetD3Image != null)
            {
                this.BeforeGetD3Image(this, new EventArgs());
            }

            // Backups of the color guide layout; they stay empty or false when the guide is
            // hidden, and are restored only if it is visible at the end.
            Rectangle bak_ColorGuideRect = Rectangle.Empty;
            Rectangle bak_scgr = Rectangle.Empty;
            Size bak_scgs = Size.Empty;
            bool bak_scgal = false;
            bool bak_scgaa = false;
            int cx0 = 0, cy0 = 0;
            int cr = 0, cs = 0;
            try
            {
                if (this.ucD3Viewer.ColorGuide.Visible)
                {
                    bak_ColorGuideRect = this.ucD3Viewer.ColorGuide.Bounds;

                    // 색상가이드바 백업
                    bak_scgr = this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideBarBounds; ;
                    bak_scgs = this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideBarViewingSize;
                    bak_scgal = this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideAutoLocation;
                    bak_scgaa = this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideAutoSize;

                    // Scale from the on-screen viewer to the requested size; a viewer of 800x600
                    // captured at 1600x1200 gives zoomX and zoomY of 2.
                    double zoomX = (double)_size.Width / this.ucD3Viewer.Size.Width;
                    double zoomY = (double)_size.Height / this.ucD3Viewer.Size.Height;

                    // Height always follows zoomY, while width is kept at its original value when
                    // enlarging, halved below a zoom of 0.5, and scaled in between; e.g. a 60
                    // pixel wide guide stays 60 at zoomX 2, becomes 30 at 0.3 and 45 at 0.75.
                    cs = (int)(bak_ColorGuideRect.Height * zoomY);
                    cr = 0;

                    if (zoomX > 1)
                    {
                        cr = bak_ColorGuideRect.Width;
                    }
                    else if (zoomX < 0.5)
                    {
                        cr = (int)(bak_ColorGuideRect.Width * 0.5);
                    }
                    else
                    {
                        cr = (int)(bak_ColorGuideRect.Width * zoomX);
                    }

                    // The guide's position is scaled with the image before being pushed back
                    // inside it.
                    cx0 = (int)(bak_ColorGuideRect.X * zoomX);
                    cy0 = (int)(bak_ColorGuideRect.Y * zoomY);

                    Rectangle drawingBounds = this.ucD3Viewer.ColorGuide.DrawingBounds;
                    Rectangle actualBounds = this.ucD3Viewer.ColorGuide.Bounds;
                    // Distances between the guide's drawn area and its control bounds on the left,
                    // right, top and bottom, so the clamps below act on what is actually drawn.
                    int cyo1 = actualBounds.Left - drawingBounds.Left;
                    int cyo2 = drawingBounds.Right - actualBounds.Right;
                    int cyo3 = actualBounds.Top - drawingBounds.Top;
                    int cyo4 = drawingBounds.Bottom - actualBounds.Bottom;

                    // The right edge is clamped first and the left margin afterwards, so the left
                    // margin wins when both fail. Example: width 1000, cr 60, right offset 4 and
                    // cx0 980 give 1044 > 1000, so cx0 becomes 936.
                    if (cx0 + cr + cyo2 > _size.Width)
                    {
                        cx0 = _size.Width - cr - cyo2;
                    }

                    if (cx0 - cyo1 < D3ColorGuidViewerMarginLeft)
                    {
                        cx0 = D3ColorGuidViewerMarginLeft + cyo1;
                    }

                    // Same order vertically: the bottom margin first, then the top margin, which
                    // wins when the guide does not fit.
                    if (cy0 + cs + cyo4 > _size.Height - D3ColorGuidViewerMarginBottom)
                    {
                        cy0 = _size.Height - D3ColorGuidViewerMarginBottom - cs - cyo4;
                    }

                    if (cy0 - cyo3 < D3ColorGuidViewerMarginTop)
                    {
                        cy0 = D3ColorGuidViewerMarginTop + cyo3;
                    }
                }

                Image displayingImage = null;
                try
                {
                    // Full-size target bitmap; tiles are copied into it at their own positions.
                    displayingImage = new Bitmap(_size.Width, _size.Height, PixelFormat.Format24bppRgb);

                    // The D3 control is moved into a separate invisible form so it can be sized to
                    // _size regardless of the document's layout; the frozen snapshot keeps the
                    // document from showing the empty spot.
                    using (TransparentForm redrawForm = new TransparentForm())
                    {
                        redrawForm.ShowInTaskbar = false;
                        this.docForm.RemoveD3ViewerControl();

                        try
                        {
                            redrawForm.Controls.Add(this.ucD3Viewer);

                            // Opacity 0 keeps the window invisible while it is shown and moved
                            // around; it is set back to 1 before the form is disposed.
                            redrawForm.Opacity = 0;
                            // Pending messages are processed so the reparented control settles;
                            // the current cursor is saved and restored around DoEvents.
                            Cursor bakCusor = Cursor.Current;
                            Application.DoEvents();
                            Cursor.Current = bakCusor;

                            redrawForm.DisplayScreenImage(new Point(0, 0), redrawForm.Bounds);
                            redrawForm.Show();

                            // The form's maximum size is raised when needed so it can be resized
                            // to the full requested size.
                            if (redrawForm.MaximumSize.Width < _size.Width ||
                                redrawForm.MaximumSize.Height < _size.Height)
                            {
                                redrawForm.MaximumSize = new Size(Math.Max(redrawForm.MaximumSize.Width, _size.Width), Math.Max(redrawForm.MaximumSize.Height, _size.Height));
                            }

                            Size planSize;
                            Point planLocation;
                            bool colorGuideUpdated = false;

                            // Tiles are at most the size of the working area of the screen under
                            // the parent. y steps across the width and x down the height;
                            // 3000x1000 on a 1920x1040 area gives tiles (0,0,1920,1000) and
                            // (1920,0,1080,1000).
                            Rectangle workingArea = Screen.GetWorkingArea(this.Parent.Location);
                            planLocation = workingArea.Location;

                            planSize = new Size(Math.Min(workingArea.Width, _size.Width), Math.Min(workingArea.Height, _size.Height));
                            for (int y = 0; y < _size.Width; y += planSize.Width)
                            {
                                for (int x = 0; x < _size.Height; x += planSize.Height)
                                {
                                    redrawForm.DisplayScreenImage(planLocation, new Rectangle(y, x, _size.Width - y, _size.Height - x));
                                    // The window keeps the full requested size but is moved left
                                    // and up by the tile offset, so the tile being captured lies
                                    // at the working area origin.
                                    MoveWindow(redrawForm.Handle, planLocation.X - y, planLocation.Y - x, _size.Width, _size.Height, true);

                                    // The color guide is rewritten only once, before the first
                                    // tile renders: automatic size and location are turned off so
                                    // the viewer keeps the bounds computed above.
                                    if (!colorGuideUpdated)
                                    {
                                        if (this.ucD3Viewer.ColorGuide.Visible)
                                        {
                                            this.ucD3Viewer.SuspendRender();
                                            this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideBarViewingSize = this.ucD3Viewer.Size;
                                            this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideAutoSize = false;
                                            this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideAutoLocation = false;

                                            this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideBarBounds = new Rectangle(cx0, cy0, cr, cs);
                                            this.ucD3Viewer.CancelSuspendRender();
                                        }

                                        colorGuideUpdated = true;
                                    }

                                    this.ucD3Viewer.Render();
                                    // The capture rectangle is cut at the image edges, so the last
                                    // column or row may be narrower than planSize.
                                    Rectangle captureRect = new Rectangle(y, x, Math.Min(planSize.Width, _size.Width - y), Math.Min(planSize.Height, _size.Height - x));
                                    this.ucD3Viewer.DrawImage(displayingImage, captureRect.Location, captureRect);
                                }
                            }

                            // The form is hidden and restored to full opacity before the control
                            // is taken back out of it.
                            redrawForm.Hide();
                            redrawForm.Opacity = 1;

                            redrawForm.Controls.Remove(this.ucD3Viewer);
                        }
                        finally
                        {
                            // Runs even after a failure so the D3 control always returns to the
                            // view; it is hidden while being re-added and the snapshot is raised
                            // above it before it is shown again.
                            this.docForm.D3ViewerControlVisible = false;
                            this.docForm.AddD3ViewerControl();
                            this.picFreeze.BringToFront();
                            this.docForm.D3ViewerControlVisible = true;
                        }
                    }
                }
                catch
                {
                    // On failure the partial bitmap is disposed so only a complete image ever
                    // reaches the caller.
                    if (displayingImage != null)
                    {
                        displayingImage.Dispose();
                        displayingImage = null;
                    }

                    throw;
                }

                return displayingImage;
            }
            finally
            {
                // The guide's control bounds and the application data are put back with rendering
                // suspended, undoing the temporary layout.
                if (this.ucD3Viewer.ColorGuide.Visible)
                {
                    this.ucD3Viewer.SuspendRender();

                    this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideBarViewingSize = bak_scgs;
                    this.ucD3Viewer.ColorGuide.Bounds = bak_ColorGuideRect;
                    this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideBarBounds = bak_scgr;
                    this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideAutoSize = bak_scgaa;
                    this.ucD3Viewer.D3ViewerData.ApplicationData.D2ColorGuideAutoLocation = bak_scgal;
                    this.ucD3Viewer.CancelSuspendRender();
                }

                if (this.AfterGetD3Image != null)
                {
                    this.AfterGetD3Image(this, new EventArgs());
                }

                // Only a freeze made by this call is undone here; a caller-made freeze is left for
                // the caller.
                if (_autoFreeze)
                {
                    this.Defreeze();
                }
            }
        }

        public void BindCommands(IDocumentFormCommandSet _commands)
        {
            this.docForm.BindCommands(_commands);
        }

        public virtual void Freeze(bool d3SuspendRender)
        {
            // Freezing is not nested: a second call returns without a new snapshot and ignores its
            // d3SuspendRender argument.
            if (this.freeze)
            {
                return;
            }

            this.freeze = true;

            Bitmap export = null;
            // The snapshot copies what the viewers show now, in local coordinates of the viewer
            // area.
            if (this.Mode.IsShowD3AndD2())
            {
                Rectangle viewerBounds = this.docForm.ViewerControlBounds;
                if (viewerBounds.Width > 0 && viewerBounds.Height > 0)
                {
                    export = new Bitmap(viewerBounds.Width, viewerBounds.Height, PixelFormat.Format24bppRgb);

                    using (var g = Graphics.FromImage(export))
                    {
                        Color splitterColor;
                        if (this.AsForm is IDocumentFormDoubleView)
                        {
                            splitterColor = ((IDocumentFormDoubleView)this.AsForm).SplitterColor;
                        }
                        else
                        {
                            splitterColor = this.AsForm.BackColor;
                        }

                        g.Clear(splitterColor);
                        // Shift from view coordinates into the snapshot, whose origin is the
                        // top-left of the viewer area.
                        Point shift = new Point(-viewerBounds.X, -viewerBounds.Y);

                        // D3
                        Rectangle d3Bounds = this.docForm.D3ViewerImageDrawingBounds;
                        d3Bounds.Offset(shift);
                        this.ucD3Viewer.DrawImage(export, d3Bounds.Location, new Rectangle(Point.Empty, d3Bounds.Size));

                        // D2
                        Rectangle d2Bounds = this.docForm.D2ViewerImageDrawingBounds;
                        d2Bounds.Offset(shift);
                        using (SolidBrush backBrush = new SolidBrush(this.ucD2Viewer.BackColor))
                        {
                            g.FillRectangle(backBrush, d2Bounds);
                        }

                        // The D2 model is clipped to its own area and drawn from its model origin,
                        // as in DrawD2DisplayingImage.
                        g.SetClip(d2Bounds);

                        Rectangle modelDrawingBounds = this.ucD2Viewer.ModelDrawingRectangle;

                        modelDrawingBounds.Offset(d2Bounds.Location);
                        g.TranslateTransform(modelDrawingBounds.X, modelDrawingBounds.Y);

                        this.ucD2Viewer.DrawModelImage(g);
                    }
                }
            }
            else if (this.Mode.IsShowD3())
            {
                Size imageSize = this.ucD3Viewer.ImageDrawingSize;
                if (imageSize.Width > 0 && imageSize.Height > 0)
                {
                    export = new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format24bppRgb);
                    this.ucD3Viewer.DrawImage(export, new Point(0, 0), new Rectangle(0, 0, imageSize.Width, imageSize.Height));
                }
            }
            else if (this.Mode.IsShowD2())
            {
                // For D2 alone the model is drawn directly into the bitmap at its model origin.
                Size imageSize = this.ucD2Viewer.ImageDrawingSize;
                if (imageSize.Width > 0 && imageSize.Height > 0)
                {
                    export = new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format24bppRgb);
                    Rectangle modelDrawingBounds = this.ucD2Viewer.ModelDrawingRectangle;
                    this.ucD2Viewer.DrawModelImage(export, modelDrawingBounds.Location);
                }
            }

            // Overlay objects are added so the snapshot looks like the live view.
            if (export != null)
            {
                using (Graphics g = Graphics.FromImage(export))
                {
                    this.docForm.DrawObjectOnViewerControl(g);
                }
            }

            // The D3 viewer is suspended only after its picture has been copied into the snapshot.
            if (d3SuspendRender)
            {
                this.ucD3Viewer.SuspendRender();
            }

            // With a zero-sized viewer no snapshot is made; the view still counts as frozen, but
            // nothing covers the viewers.
            if (export != null)
            {
                this.picFreeze.Size = docForm.ViewerControlBounds.Size;
                // The picture box takes over the bitmap; it is disposed when the snapshot is
                // removed.
                this.picFreeze.Image = export;
                this.picFreeze.Visible = true;
                this.picFreeze.BringToFront();

                // 정지카메라 모드에서 화면 반영
                this.picFreeze.Refresh();
            }
        }

        public void Defreeze()
        {
            // Does nothing when not frozen.
            if (!this.freeze)
            {
                return;
            }

            // With D3 shown, the view is re-rendered now while the snapshot stays up;
            // Application_Idle removes it once DefreezeWaitTime has passed.
            if (this.Mode.IsShowD3())
            {
                // A thaw already pending is left running, so Application_Idle is never subscribed
                // twice.
                if (this.defreezeTime.IsRunning)
                {
                    return;
                }

                if (this.ucD3Viewer.IsRenderSuspending)
                {
                    this.ucD3Viewer.ResumeRender();
                }

                this.ucD3Viewer.Render();
                this.defreezeTime.Reset();
                this.defreezeTime.Start();

                Application.Idle += new EventHandler(this.Application_Idle);
            }
            else
            {
                if (this.picFreeze.Image != null)
                {
                    this.picFreeze.Image.Dispose();
                    this.picFreeze.Image = null;
                }

                this.picFreeze.Visible = false;
                this.docForm.D3ViewerControlVisible = false;
                this.docForm.D2ViewerControlVisible = true;

                if (this.ucD3Viewer.IsRenderSuspending)
                {
                    this.ucD3Viewer.ResumeRender();
                }

                this.freeze = false;

                if (Defrost != null)
                {
                    Defrost(this, new EventArgs());
                }
            }
        }

        public void BringToMdiFront()
        {
            // The flag is reset in finally so it cannot stay set if BringToFront throws.
            this.isBringingToMdiFront = true;
            try
            {
                this.AsForm.BringToFront();
            }
            finally
            {
                this.isBringingToMdiFront = false;
            }
        }

        public void Show()
        {
            this.AsForm.Show();
        }

        public void Close()
        {
            this.AsForm.Close();
        }

        public void Refresh()
        {
            this.AsForm.Refresh();
        }

        public void Activate()
        {
            this.AsForm.Activate();
        }

        public void SuspendLayout()
        {
            this.AsForm.SuspendLayout();
        }

        public void ResumeLayout()
        {
            this.AsForm.ResumeLayout();
        }

        public IAsyncResult BeginInvoke(Delegate method)
        {
            return this.AsForm.BeginInvoke(method);
        }

        /// <summary>
        /// Moves and resizes a window in screen coordinates in one call; GetD3Image uses it to
        /// place the capture form beyond the working area limits.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        private static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        /// <summary>
        /// Application.Idle fires each time the message queue empties, so this check runs
        /// repeatedly until the delay is over.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // The stopwatch was stopped elsewhere, by GetD3Image taking over the thaw or by
            // Dispose, so the handler only detaches itself.
            if (!this.defreezeTime.IsRunning)
            {
                Application.Idle -= new EventHandler(this.Application_Idle);
                return;
            }

            // After the delay, e.g. on the first idle at or past 500 ms, the handler detaches
            // first, then disposes the snapshot and restores viewer visibility as the Mode setter
            // does.
            if (this.defreezeTime.ElapsedMilliseconds >= DefreezeWaitTime)
            {
                Application.Idle -= new EventHandler(this.Application_Idle);
                this.defreezeTime.Stop();

                if (this.picFreeze.Image != null)
                {
                    this.picFreeze.Image.Dispose();
                    this.picFreeze.Image = null;
                }

                this.picFreeze.Visible = false;
                if (this.docForm is IDocumentFormDoubleView)
                {
                    ((IDocumentFormDoubleView)this.docForm).SetViewerControlVisible(this.Mode.IsShowD3(), this.Mode.IsShowD2());
                }
                else
                {
                    if (this.Mode.IsShowD3())
                    {
                        this.docForm.ShowD3();
                    }
                    else
                    {
                        this.docForm.ShowD2();
                    }
                }

                // The flag is cleared before Defrost, so handlers see IsFrozen as false.
                this.freeze = false;

                if (Defrost != null)
                {
                    Defrost(this, new EventArgs());
                }
            }
        }

        private void AsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.FormClosed != null)
            {
                this.FormClosed(this, e);
            }
        }

        /// <summary>
        /// The same event args are passed through, so a handler that sets Cancel stops the form
        /// from closing.
        /// </summary>
        private void AsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.FormClosing != null)
            {
                this.FormClosing(this, e);
            }
        }

        /// <summary>
        /// Re-raised with this wrapper as sender, passing the view's event args through.
        /// </summary>
        private void DocumentForm_SelectedViewerChanged(object sender, EventArgs e)
        {
            if (this.SelectedViewerChanged != null)
            {
                this.SelectedViewerChanged(this, e);
            }
        }
    }
}
