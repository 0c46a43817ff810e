/*
 * Hosts an inner D2ViewerControl that draws a model image at a magnification, and keeps that inner
 * control's bounds placed within this control's client area. In fit mode AdjustControlRect scales
 * the inner control so that the whole image, or the ViewBounds clip rectangle when clip display is
 * on, fills the host along its limiting axis and is centred along the other. Outside fit mode,
 * CalculateInnerControlLocation clamps the inner control's location: an image narrower than the
 * host is centred, and a larger one is pinned so that no empty strip shows at an edge. Zoom calls
 * compute new bounds around an anchor point and reject sizes beyond fixed length and area limits.
 * They clear bAdjustLocation while they work, so an ImageClipped notification arriving meanwhile
 * does not re-run layout. GetImage renders the visible part into a bitmap of a requested size, and
 * wheel and mouse-down input is translated into model or host coordinates before being passed on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

using Logging;

using MiraTo.D2Model;

namespace MiraTo.M3DUI.D2View
{
    public class D2ViewerCtrl : UserControl
    {
        /// <summary>
        /// Re-raised from the inner control's FitChanged, with this host as sender and empty
        /// arguments.
        /// </summary>
        public event EventHandler FitChanged;

        /// <summary>
        /// Upper limit, in pixels, on width times height of the inner control at a requested
        /// magnification. For example, 8000 x 7000 = 56,000,000 is rejected even though both sides
        /// are under the per-side limit.
        /// </summary>
        private const int MaxImageArea = 50000000;
        /// <summary>
        /// Upper limit, in pixels, on either side of the inner control at a requested
        /// magnification; both zoom paths reject sizes above it.
        /// </summary>
        private const int MaxImageLength = 35000;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Created in the constructor, added to Controls, and disposed by this host in Dispose.
        /// </summary>
        private D2ViewerControl d2ViewerControl;
        /// <summary>
        /// Kept so that wheel events can be forwarded to it; it stays null until SetOperation is
        /// called, and wheel events are ignored until then.
        /// </summary>
        private ID2ViewerControlOperation operation;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "D2ViewerCtrl";
            this.Size = new System.Drawing.Size(552, 432);
            this.Load += new System.EventHandler(D2ViewerCtrl_Load);
            this.Resize += new System.EventHandler(D2ViewerCtrl_Resize);
            this.SizeChanged += new System.EventHandler(this.D2ViewerCtrl_SizeChanged);
            this.ResumeLayout(false);
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The inner control is disposed and cleared whether or not disposing is true. After
            // this, only CenterViewPointOnModel and ScrollToCenter check it for null.
            if (d2ViewerControl != null)
            {
                d2ViewerControl.Dispose();
                d2ViewerControl = null;
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// When true, the host's BackColor follows every BackColorChanged of the inner control. It
        /// is hidden from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public bool BackColorInSyncWithD2ViewerControl
        { get; set; } = true;

        public D2ViewerCtrl()
        {
            // InitializeComponent runs first, so the Load, Resize and SizeChanged handlers are
            // attached before the inner control exists. Those handlers reach the inner control
            // through AdjustControlRect.
            InitializeComponent();

            // 他にコンパイル不可の為、ここに記述する。（マウスホイールのみ）
            d2ViewerControl = new D2ViewerControl
            {
                Fit = true,
                ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
                IsStopPainting = false,
                Magnification = 1f,
                Name = "d2ViewerControl",
            };
            d2ViewerControl.TabIndex = 0;
            this.Controls.Add(d2ViewerControl);


            // Wheel input is taken from this host through the MouseEventEx wrapper rather than
            // from the inner control, and is routed to D2ViewerCtrl_MouseWheel.
            MouseEventEx mevMouse = new MouseEventEx(this);
            mevMouse.MouseWheel += new MouseEventHandlerEx(this.D2ViewerCtrl_MouseWheel);
            d2ViewerControl.FitChanged += new EventHandler(this.d2ViewerControl_FitChanged);
            d2ViewerControl.ImageClipped += new EventHandler(this.d2ViewerControl_ImageClipped);
            d2ViewerControl.BackColorChanged += new EventHandler(this.D2ViewerControl_BackColorChanged);
            // The inner control's MouseDown is re-raised as this host's MouseDown in host client
            // coordinates, so subscribers to the host see clicks made on the image.
            d2ViewerControl.MouseDown += new MouseEventHandler(D2ViewerControl_MouseDown);

            //背景ちらつき防止
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            //ダブルバッファリングを有効にする
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            //通常のペイント処理は行わない
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        public D2ViewerControl InnerControl
        {
            get
            {
                return d2ViewerControl;
            }
        }

        /// <summary>
        /// This is the inner control's location in host client coordinates. It is negative on an
        /// axis once the image has been scrolled past the host's left or top edge.
        /// </summary>
        public System.Drawing.Point ScrollPosition
        {
            get
            {
                return d2ViewerControl.Location;
            }
        }

        public bool Fit
        {
            get
            {
                return d2ViewerControl.Fit;
            }
            set
            {
                // Setting Fit re-runs layout at once. Turning fit off keeps the current size and
                // only clamps the location.
                d2ViewerControl.Fit = value;
                AdjustControlRect();
            }
        }

        public System.Drawing.Rectangle ModelDrawingRectangle
        {
            get
            {
                // Left and top come from the inner control's location, but the size comes from
                // ImageViewSize rather than from the control's own Width and Height.
                return new Rectangle(d2ViewerControl.Left, d2ViewerControl.Top, d2ViewerControl.ImageViewSize.Width, d2ViewerControl.ImageViewSize.Height);
            }
        }

        public System.Drawing.Size ImageDrawingSize
        {
            get
            {
                // This is the host's client size, which is the viewport that every centring and
                // clamping calculation in this class compares against.
                Size imageSize = this.ClientSize;
                return imageSize;
            }
        }


        public bool IsPainting
        {
            get
            {
                return d2ViewerControl.IsPainting;
            }
        }

        public ID2ViewerControlOperation Operation
        {
            get
            {
                return operation;
            }
        }

        public bool Clipping
        {
            get
            {
                return d2ViewerControl.Clipping;
            }
            set
            {
                d2ViewerControl.Clipping = value;
            }
        }

        /// <summary>
        /// Null when there is no inner control or no viewer data.
        /// </summary>
        public PointF? CenterViewPointOnModel
        {
            get
            {
                if (d2ViewerControl == null || d2ViewerControl.D3ViewerData == null)
                {
                    return null;
                }

                // The host centre is moved into inner-control coordinates by subtracting the inner
                // location, then mapped to the model. Example: host 600x400 with the inner control
                // at (-100,-50) gives (300+100, 200+50) = (400,250) before ScreenToModel.
                int viewWidth = this.Width / 2;
                int viewHeight = this.Height / 2;
                Point screenPoint = this.PointToScreen(new Point(viewWidth, viewHeight));

                int x = viewWidth - d2ViewerControl.Left;
                int y = viewHeight - d2ViewerControl.Top;
                PointF screenDrawingPoint = new PointF(x, y);
                PointF point = d2ViewerControl.ScreenToModel(screenDrawingPoint);
                return point;
            }
        }

        public bool DisplayClipArea
        {
            get;
            set;
        }

        /// <summary>
        /// Shifts the view so that modelPos lands at the host centre, subject to the same edge
        /// clamping as Scroll. It does nothing without viewer data or in fit mode.
        /// </summary>
        public void ScrollToCenter(PointF modelPos)
        {
            if (d2ViewerControl == null || d2ViewerControl.D3ViewerData == null)
            {
                return;
            }

            // Fitの場合は実施しない
            if (Fit)
            {
                return;
            }

            //1) ビューの中心点をモデル上の座標に変更する。
            PointF center = this.CenterViewPointOnModel.Value;

            // Model-space distance from the target to the current centre, later turned into
            // pixels. Example: centre (100,80), target (120,80) and magnification 2 give offset
            // -40, so the inner control moves 40 px left and the target slides to the centre.
            float dstModelOffsetX = center.X - modelPos.X;
            float dstModelOffsetY = center.Y - modelPos.Y;

            // 2)（1）で求めた値をモデル上で移動する量を拡大率を用い、スクリーン上の量を得る。
            // これにより，スクロールバーの移動量(スクリーン上の量) return。
            double offsetX = dstModelOffsetX * InnerControl.Magnification;
            double offsetY = dstModelOffsetY * InnerControl.Magnification;

            // Half-pixel results round away from zero, so 2.5 becomes 3 and -2.5 becomes -3.
            this.Scroll((int)Math.Round(offsetX, MidpointRounding.AwayFromZero), (int)Math.Round(offsetY, MidpointRounding.AwayFromZero));
        }


        /// <summary>
        /// スクロールを行う。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Scroll(int x, int y)
        {
            Control ctrl = InnerControl;

            Rectangle rect = ctrl.Bounds;
            rect.X += x;
            rect.Y += y;

            Point pt = CalculateInnerControlLocation(rect);
            if (pt != ctrl.Location)
            {
                ctrl.Location = pt;
            }
        }


        public void SetOperation(ID2ViewerControlOperation operation)
        {
            this.operation = operation;
            // The operation is stored here for wheel forwarding and is also handed to the inner
            // control.
            d2ViewerControl.SetOperation(this.operation);
        }

        public void SetKeyOperation(IViewerControlKeyOperation operation)
        {
            d2ViewerControl.SetKeyOperation(operation);
        }

        /// <summary>
        /// Changes the magnification while keeping the model point now under the host centre at the
        /// same screen position, unless centring or edge clamping moves it. Whether the change was
        /// accepted is discarded; a rejected magnification leaves bounds and magnification
        /// unchanged.
        /// </summary>
        public void SetMagnificationAbsolute(double dMag)
        {
            int viewWidth = this.Width / 2;
            int viewHeight = this.Height / 2;
            Point screenPoint = this.PointToScreen(new Point(viewWidth, viewHeight));

            int x = viewWidth - d2ViewerControl.Left;
            int y = viewHeight - d2ViewerControl.Top;
            PointF screenDrawingPoint = new PointF(x, y);
            PointF point = d2ViewerControl.ScreenToModel(screenDrawingPoint);

            Point afterBasePointOnScreen;
            this.SetMagnificationAbsolute(dMag, point, screenPoint, out afterBasePointOnScreen);
        }

        /// <summary>
        /// Relative zoom: bExpansion true multiplies the current magnification by dMagnification,
        /// and false divides by it. Example: current 2.0 and factor 1.25 give 2.5 when expanding
        /// and 1.6 when shrinking. The host centre is the anchor.
        /// </summary>
        public void SetMagnification(double dMagnification, bool bExpansion)
        {
            double dMag = d2ViewerControl.Magnification;

            double newMag;
            if (!bExpansion)
            {
                newMag = dMag / dMagnification;
            }
            else
            {
                newMag = dMag * dMagnification;
            }

            SetMagnificationAbsolute(newMag);
        }

        /// <summary>
        /// Same relative step as the overload above, but anchored at a caller-supplied model point
        /// and screen point. Returns false when the new size is rejected or an exception occurs.
        /// </summary>
        public bool SetMagnification(double dMagnification, bool bExpansion, PointF basePointOnModel, Point basePointOnScreen, out Point afterBasePointOnScreen)
        {
            double dMag = d2ViewerControl.Magnification;

            double newMag;
            if (!bExpansion)
            {
                newMag = dMag / dMagnification;
            }
            else
            {
                newMag = dMag * dMagnification;
            }

            return SetMagnificationAbsolute(newMag, basePointOnModel, basePointOnScreen, out afterBasePointOnScreen);
        }

        /// <summary>
        /// The new bounds are derived from the whole image and from the clip rectangle, both scaled
        /// by newMag. On each axis the clip is centred when it fits in the host; otherwise the
        /// scaled anchor is placed under the anchor's client position and then pinned so that no
        /// gap shows. afterBasePointOnScreen reports where the anchor actually ended up.
        /// </summary>
        private bool SetMagnificationAbsolute(double newMag, PointF basePointOnModel, Point basePointOnScreen, out Point afterBasePointOnScreen)
        {
            // Assigned first so that every false return, including the exception path, leaves
            // Point.Empty in the out value.
            afterBasePointOnScreen = Point.Empty;

            try
            {
                // Cleared before any bounds change. The finally block sets it back to true on
                // every exit, including early false returns.
                bAdjustLocation = false;

                //描画の一旦停止
                this.SuspendLayout();
                d2ViewerControl.SuspendLayout();
                d2ViewerControl.IsStopPainting = true;

                // モデルの大きさを取得
                int imagewidth = d2ViewerControl.D3ViewerData.ModelData.ImageWidth;
                int imageheight = d2ViewerControl.D3ViewerData.ModelData.ImageHeight;

                //axustControlRectで取得する値に合わせる。
                Rectangle clipArea;
                if (d2ViewerControl.ClippingDisplay && DisplayClipArea)
                {
                    clipArea = d2ViewerControl.D3ViewerData.ApplicationData.ViewBounds;
                    // The same +1 widening of ViewBounds is applied in AdjustControlRect and
                    // CalculateInnerControlLocation, so all three calculations agree on the clip
                    // size.
                    clipArea.Width = clipArea.Width + 1;
                    clipArea.Height = clipArea.Height + 1;
                }
                else
                {
                    clipArea = new Rectangle(0, 0, imagewidth, imageheight);
                }

                // 画像全体
                double dblImageWidth = imagewidth * newMag;
                double dblImageHeight = imageheight * newMag;
                int width = (int)Math.Round(dblImageWidth, MidpointRounding.AwayFromZero);
                int height = (int)Math.Round(dblImageHeight, MidpointRounding.AwayFromZero);

                // クリップ領域
                double dblClipWidth = clipArea.Width * newMag;
                double dblClipHeight = clipArea.Height * newMag;
                double dblLeft = clipArea.Left * newMag;
                double dblTop = clipArea.Top * newMag;
                Rectangle imageRect = new Rectangle(
                    (int)Math.Round(dblLeft, MidpointRounding.AwayFromZero),
                    (int)Math.Round(dblTop, MidpointRounding.AwayFromZero),
                    (int)Math.Round(dblClipWidth, MidpointRounding.AwayFromZero),
                    (int)Math.Round(dblClipHeight, MidpointRounding.AwayFromZero));

                // クリップエリアが取得できない場合
                if (imageRect.Width < 1 || imageRect.Height < 1)
                {
                    return false;
                }

                // 縮小表示時等で画像キャプチャサイズがサイズを超えた場合
                if (width > MaxImageLength ||
                    height > MaxImageLength ||
                    ((long)(width) * (long)(height) > MaxImageArea))
                {
                    return false;
                }

                // 表示位置
                double dBasePointXonModel = basePointOnModel.X * newMag;
                double dBasePointYonModel = basePointOnModel.Y * newMag;
                int nBasePointXonModel = (int)Math.Round(dBasePointXonModel, MidpointRounding.AwayFromZero);
                int nBasePointYonModel = (int)Math.Round(dBasePointYonModel, MidpointRounding.AwayFromZero);

                Point clientPoint = this.PointToClient(basePointOnScreen);

                int deltaX = 0;
                if (imageRect.Width <= this.Width)
                {
                    // イメージがクライアント領域に収まる
                    deltaX = -(int)(imageRect.Width / 2.0 + imageRect.Left - this.Width / 2.0);
                }
                else
                {
                    // A positive deltaX above -imageRect.X would leave a gap left of the clip, so
                    // the clip's left edge is pinned to the host's left edge. Otherwise, if the
                    // clip's right edge would fall inside the host, it is pinned to the host's
                    // right edge.
                    deltaX = clientPoint.X - nBasePointXonModel;

                    if (deltaX > -imageRect.X)
                    {
                        deltaX = -imageRect.X;
                    }
                    else if (imageRect.Right + deltaX < this.Width)
                    {
                        deltaX = this.Width - imageRect.Right;
                    }
                }

                int deltaY = 0;
                if (imageRect.Height <= this.Height)
                {
                    // イメージがクライアント領域に収まる
                    deltaY = -(int)(imageRect.Height / 2.0 + imageRect.Top - this.Height / 2.0);
                }
                else
                {
                    // Same anchoring and two-sided pinning as for X, applied to the top and bottom
                    // edges.
                    deltaY = clientPoint.Y - nBasePointYonModel;

                    if (deltaY > -imageRect.Y)
                    {
                        deltaY = -imageRect.Y;
                    }
                    else if (imageRect.Bottom + deltaY < this.Height)
                    {
                        deltaY = this.Height - imageRect.Bottom;
                    }
                }

                // The scaled anchor plus the final offset gives the anchor's position in host
                // client coordinates after clamping, which is then reported in screen coordinates.
                int newX = nBasePointXonModel + deltaX;
                int newY = nBasePointYonModel + deltaY;
                afterBasePointOnScreen = PointToScreen(new Point(newX, newY));

                //ちらつき防止の為、ここでビューの表示を外しておく。
                d2ViewerControl.Visible = false;
                // The full-image size, not the clip size, becomes the control size. Bounds are set
                // before Magnification while the control is hidden.
                d2ViewerControl.Bounds = new Rectangle(deltaX, deltaY, width, height);
                d2ViewerControl.Magnification = newMag;
                d2ViewerControl.Visible = true;

                return true;
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
                return false;
            }
            finally
            {
                //描画の再開
                d2ViewerControl.IsStopPainting = false;

                bAdjustLocation = true;

                d2ViewerControl.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Sets the magnification and places the inner control at displayPosition exactly, without
        /// clip-area handling, centring or edge clamping. A size that is too small or too large is
        /// logged and ignored, with no result returned to the caller.
        /// </summary>
        public void SetDisplayBound(double magnification, Point displayPosition)
        {
            try
            {
                bAdjustLocation = false;

                //描画の一旦停止
                this.SuspendLayout();
                d2ViewerControl.SuspendLayout();
                d2ViewerControl.IsStopPainting = true;

                // The control size is the whole model image scaled by the requested magnification.
                Size size = Size.Round(new SizeF((float)(d2ViewerControl.D3ViewerData.ModelData.ImageWidth * magnification), (float)(d2ViewerControl.D3ViewerData.ModelData.ImageHeight * magnification)));
                TraceLog.WriteLine("D2ViewerCtrl.SetMagnification size : {0} area : {1}", size, size.Width * size.Height);
                // スクリーンショットに失敗する場合は以前の描画を行う
                if (size.Width < 1 || size.Height < 1)
                {
                    TraceLog.WriteLine("NG");
                    return;
                }
                // 縮小表示時等で画像キャプチャサイズがサイズを超えた場合
                else if (size.Width * size.Height > MaxImageArea ||
                    size.Width > MaxImageLength ||
                    size.Height > MaxImageLength)
                {
                    TraceLog.WriteLine("NG");
                    return;
                }

                //ちらつき防止の為、ここでビューの表示を外しておく。
                d2ViewerControl.Visible = false;
                d2ViewerControl.Bounds = new Rectangle(displayPosition, size);
                d2ViewerControl.Magnification = magnification;
                d2ViewerControl.Visible = true;

                return;
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
                return;
            }
            finally
            {
                //描画の再開
                d2ViewerControl.IsStopPainting = false;

                bAdjustLocation = true;

                d2ViewerControl.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Draws the inner control's full image onto the given image at point. The temporary image
        /// is disposed afterwards, and the caller keeps ownership of the target.
        /// </summary>
        public void DrawModelImage(Image image, Point point)
        {
            using (Image imgModel = d2ViewerControl.GetImage())
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.DrawImage(imgModel, point);
                }
            }
        }

        public void DrawModelImage(Graphics g)
        {
            using (Image imgModel = d2ViewerControl.GetImage())
            {
                g.DrawImage(imgModel, 0, 0);
            }
        }

        public void Render()
        {
            this.InnerControl.Render();
        }

        public void Render(Rectangle[] rcInvalidate)
        {
            this.InnerControl.Render(rcInvalidate);
        }

        /// <summary>
        /// Renders at the host's client size.
        /// </summary>
        public Image GetImage()
        {
            return GetImage(ImageDrawingSize);
        }
        /// <summary>
        /// Returns a new bitmap of _size that the caller must dispose. It is cleared to the host
        /// BackColor, and then the srcImageRect part of an inner-control render at srcImageSize is
        /// drawn into destImageRect. If one side of _size is not positive, it is first filled in
        /// from the aspect ratio.
        /// </summary>
        public Image GetImage(Size _size)
        {
            Size size = ImageDrawingSize;
            Rectangle modelDrawingRect = ModelDrawingRectangle;
            Size srcImageSize;
            RectangleF srcImageRect;
            RectangleF destImageRect;
            GetDrawingImageBounds(ref _size, out srcImageSize, out srcImageRect, out destImageRect);

            Image imageModel = new Bitmap(_size.Width, _size.Height);
            using (Image orgImage = d2ViewerControl.GetImage(srcImageSize))
            using (Graphics gImage = Graphics.FromImage(imageModel))
            {
                gImage.Clear(BackColor);
                gImage.DrawImage(orgImage, destImageRect, srcImageRect, GraphicsUnit.Pixel);
                gImage.Flush();
            }

            return imageModel;
        }

        /// <summary>
        /// Reports the source render size divided by the current on-screen model size on each axis.
        /// Example: model 800 wide rendered at 400 gives 0.5. The result is NaN when a model
        /// dimension is not positive. _size is completed the same way as in GetImage.
        /// </summary>
        public void GetDrawingImageSizeRatio(ref Size _size, out double _ratioWidth, out double _ratioHeight)
        {
            Size srcImageSize;
            RectangleF srcImageRect;
            RectangleF destImageRect;
            this.GetDrawingImageBounds(ref _size, out srcImageSize, out srcImageRect, out destImageRect);

            Size modelSize = this.ModelDrawingRectangle.Size;
            _ratioWidth = modelSize.Width <= 0 ? double.NaN : (double)srcImageSize.Width / modelSize.Width;
            _ratioHeight = modelSize.Height <= 0 ? double.NaN : (double)srcImageSize.Height / modelSize.Height;
        }

        /// <summary>
        /// Under the WinForms designer convention, returning false keeps Clipping out of
        /// designer-generated code.
        /// </summary>
        private bool ShouldSerializeClipping()
        {
            return false;
        }

        /// <summary>
        /// An exception is thrown only when both sides are non-positive. When one side is
        /// non-positive, it is computed from the other and the aspect ratio and written back
        /// through ref.
        /// </summary>
        private void GetDrawingImageBounds(ref Size _size, out Size _srcImageSize, out RectangleF _srcImageRect, out RectangleF _destImageRect)
        {
            if (_size.Width <= 0 && _size.Height <= 0)
            {
                throw new ArgumentException("_size");
            }
            Size size = ImageDrawingSize;
            Rectangle modelDrawingRect = ModelDrawingRectangle;
            Size srcImageSize;
            RectangleF srcImageRect;
            RectangleF destImageRect;

            // The whole model is visible inside the host, so it is scaled to fit within _size and
            // centred. Example: model 400x300 into 200x200 gives ratio min(0.5, 0.667) = 0.5,
            // source 200x150, placed at (0,25).
            if (modelDrawingRect.Left >= 0 &&
                modelDrawingRect.Top >= 0 &&
                modelDrawingRect.Width <= size.Width &&
                modelDrawingRect.Height <= size.Height)
            {
                double ratio = double.NaN;

                if (_size.Width > 0 && _size.Height > 0)
                {
                    ratio = Math.Min((double)_size.Width / modelDrawingRect.Width, (double)_size.Height / modelDrawingRect.Height);
                }
                else if (_size.Width > 0)
                {
                    ratio = (double)_size.Width / modelDrawingRect.Width;
                    _size.Height = (int)Math.Round(modelDrawingRect.Height * ratio);
                }
                else if (_size.Height > 0)
                {
                    ratio = (double)_size.Height / modelDrawingRect.Height;
                    _size.Width = (int)Math.Round(modelDrawingRect.Width * ratio);
                }

                // Flooring at 1.0 keeps the source render at least one pixel per side.
                srcImageSize = new Size((int)Math.Max(modelDrawingRect.Width * ratio, 1.0),
                                        (int)Math.Max(modelDrawingRect.Height * ratio, 1.0));
                srcImageRect = new RectangleF(0, 0, srcImageSize.Width, srcImageSize.Height);
                destImageRect = new RectangleF((float)(_size.Width - srcImageSize.Width) / 2,
                                               (float)(_size.Height - srcImageSize.Height) / 2,
                                               (float)srcImageSize.Width, (float)srcImageSize.Height);
            }
            else
            {
                // The visible window in inner-control coordinates starts at the scrolled-off
                // amount on each axis, and its size is capped by the host size. Example: inner at
                // (-100,0) with width 1000 in a host 600 wide gives x 100 and width 600.
                Rectangle viewRect = new Rectangle(Math.Max(-d2ViewerControl.Left, 0), Math.Max(-d2ViewerControl.Top, 0),
                                                   Math.Min(d2ViewerControl.Width, size.Width), Math.Min(d2ViewerControl.Height, size.Height));

                double ratio = double.NaN;
                if (_size.Width > 0 && _size.Height > 0)
                {
                    ratio = Math.Min((double)_size.Width / viewRect.Width, (double)_size.Height / viewRect.Height);
                }
                else if (_size.Width > 0)
                {
                    ratio = (double)_size.Width / viewRect.Width;
                    _size.Height = (int)Math.Round(viewRect.Height * ratio);
                }
                else if (_size.Height > 0)
                {
                    ratio = (double)_size.Height / viewRect.Height;
                    _size.Width = (int)Math.Round(viewRect.Width * ratio);
                }

                // The whole model is rendered at the ratio, and srcImageRect then selects the
                // visible window within that render.
                srcImageSize = new Size((int)Math.Max(modelDrawingRect.Width * ratio, 1.0),
                                        (int)Math.Max(modelDrawingRect.Height * ratio, 1.0));
                srcImageRect = new RectangleF((float)(viewRect.Left * ratio), (float)(viewRect.Top * ratio),
                                              (float)(viewRect.Width * ratio), (float)(viewRect.Height * ratio));
                float destImageLeft;
                float destImageWidth;
                // A window narrower than the target is centred; a wider one is cut to the target
                // width. Vertically a strict < is used, but equal heights give the same rectangle
                // in either branch.
                if (srcImageRect.Width <= _size.Width)
                {
                    destImageLeft = (_size.Width - srcImageRect.Width) / 2;
                    destImageWidth = srcImageRect.Width;
                }
                else
                {
                    destImageLeft = 0;
                    destImageWidth = _size.Width;
                }
                float destImageTop;
                float destImageHeight;
                if (srcImageRect.Height < _size.Height)
                {
                    destImageTop = (_size.Height - srcImageRect.Height) / 2;
                    destImageHeight = srcImageRect.Height;
                }
                else
                {
                    destImageTop = 0;
                    destImageHeight = _size.Height;
                }
                destImageRect = new RectangleF(destImageLeft, destImageTop, destImageWidth, destImageHeight);
            }

            _srcImageSize = srcImageSize;
            _srcImageRect = srcImageRect;
            _destImageRect = destImageRect;
        }

        /// <summary>
        /// Layout is recomputed on load, on Resize and on SizeChanged, so a single size change runs
        /// AdjustControlRect twice.
        /// </summary>
        private void D2ViewerCtrl_Load(object sender, EventArgs e)
        {
            AdjustControlRect();
        }

        private void D2ViewerCtrl_Resize(object sender, EventArgs e)
        {
            AdjustControlRect();
        }

        /// <summary>
        /// Any exception during layout is logged and the current bounds are left as they were at
        /// that point.
        /// </summary>
        private void AdjustControlRect()
        {
            try
            {
                Control ctrl = InnerControl;

                if (Fit)
                {
                    Size imageSize = this.ImageDrawingSize;
                    Size size = GetImageSize();
                    Rectangle clipArea;
                    if (d2ViewerControl.ClippingDisplay && DisplayClipArea)
                    {
                        //クリップエリア取得
                        clipArea = d2ViewerControl.D3ViewerData.ApplicationData.ViewBounds;
                        clipArea.Width = clipArea.Width + 1;
                        clipArea.Height = clipArea.Height + 1;
                    }
                    else
                    {
                        clipArea = new Rectangle(0, 0, size.Width, size.Height);
                    }

                    // Comparing host and clip aspect ratios picks the limiting axis. Example: host
                    // 800x400 (2.0) and full image 1000x1000 (1.0) take this first branch: ratio
                    // 0.4, inner 400x400, X1 = 500 * 0.4 = 200, X2 = 400, so nX = 200 and nY = 0,
                    // which centres the image.
                    double asRatio = imageSize.Width * 1.0 / imageSize.Height;
                    double esRatio = (double)clipArea.Width / clipArea.Height;
                    if (asRatio > esRatio)
                    {
                        double dblRatio = (double)imageSize.Height / clipArea.Height;
                        int intNewW = (int)Math.Round(Math.Max(size.Width * dblRatio, 1.0), MidpointRounding.AwayFromZero);
                        int intNewH = (int)Math.Round(Math.Max(size.Height * dblRatio, 1.0), MidpointRounding.AwayFromZero);

                        // Ratios come from the rounded integer size, so the offsets match the
                        // pixels actually drawn.
                        double dblNewWRatio = (double)intNewW / size.Width;
                        double dblNewHRatio = (double)intNewH / size.Height;

                        double dblX1 = (clipArea.Width / 2.0 + clipArea.Left) * dblNewWRatio;
                        double dblX2 = imageSize.Width / 2.0;
                        int nX = -(int)Math.Round(dblX1 - dblX2, MidpointRounding.AwayFromZero);
                        int nY = -(int)Math.Round(clipArea.Y * dblNewHRatio, MidpointRounding.AwayFromZero);
                        ctrl.Bounds = new Rectangle(nX, nY, intNewW, intNewH);
                    }
                    else
                    {
                        // The host is relatively taller, so the clip width fills the host width,
                        // the clip is centred vertically, and the clip's left edge sits at the
                        // host's left edge.
                        double dblRatio = (double)imageSize.Width / clipArea.Width;
                        int intNewW = (int)Math.Round(Math.Max(size.Width * dblRatio, 1.0), MidpointRounding.AwayFromZero);
                        int intNewH = (int)Math.Round(Math.Max(size.Height * dblRatio, 1.0), MidpointRounding.AwayFromZero);

                        double dblNewWRatio = (double)intNewW / size.Width;
                        double dblNewHRatio = (double)intNewH / size.Height;

                        double dblY1 = (clipArea.Height / 2.0 + clipArea.Top) * dblNewHRatio;
                        double dblY2 = imageSize.Height / 2.0;
                        int nX = -(int)Math.Round(clipArea.X * dblNewWRatio, MidpointRounding.AwayFromZero);
                        int nY = -(int)Math.Round(dblY1 - dblY2, MidpointRounding.AwayFromZero);
                        ctrl.Bounds = new Rectangle(nX, nY, intNewW, intNewH);
                    }
                }
                else
                {
                    // 一度更新
                    Point pt = this.CalculateInnerControlLocation(ctrl.Bounds);
                    if (pt != ctrl.Location)
                    {
                        ctrl.Location = pt;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
            }
        }

        /// <summary>
        /// The current magnification on each axis comes from the control size over the model size,
        /// and the clip is scaled into control pixels. On each axis the clip is centred if the host
        /// is larger; otherwise a gap at the far edge is closed first, then a gap at the near edge;
        /// otherwise the location is kept.
        /// </summary>
        private Point CalculateInnerControlLocation(Rectangle ctrlRect)
        {
            Size size = this.ImageDrawingSize;
            Size modelSize = GetImageSize();
            int model_width = modelSize.Width;
            int model_height = modelSize.Height;
            Rectangle clipArea;
            if (d2ViewerControl.ClippingDisplay && DisplayClipArea)
            {
                //クリップエリア取得
                clipArea = d2ViewerControl.D3ViewerData.ApplicationData.ViewBounds;
                clipArea.Width = clipArea.Width + 1;
                clipArea.Height = clipArea.Height + 1;
            }
            else
            {
                clipArea = new Rectangle(0, 0, model_width, model_height);
            }

            double beforeRatioWidth = (double)ctrlRect.Width / model_width;
            double beforeRatioHeight = (double)ctrlRect.Height / model_height;

            double imagestartX = clipArea.Left * beforeRatioWidth;
            double imagestartY = clipArea.Top * beforeRatioHeight;
            double imageWidth = clipArea.Width * beforeRatioWidth;
            double imageHeight = clipArea.Height * beforeRatioHeight;

            double endImageX = imagestartX + imageWidth;
            double endImageY = imagestartY + imageHeight;

            Point loc = ctrlRect.Location;

            // 実画像サイズがコントロールサイズより大幅に小さい場合
            if (size.Width > imageWidth)
            {
                // Example of the pin below: host 600 wide, model 1000 shown 2000 wide, full clip,
                // ctrl left -1500 gives -1500 + 2000 = 500 < 600, so loc.X becomes 600 - 2000 =
                // -1400.
                loc.X = (int)Math.Round(((size.Width - imageWidth) / 2.0) - imagestartX, MidpointRounding.AwayFromZero);
            }
            // 実画像とコントロールの大きさがぴったり一致しない場合
            else if (ctrlRect.Left + endImageX < size.Width)
            {
                loc.X = (int)Math.Round(size.Width - endImageX, MidpointRounding.AwayFromZero);
            }
            else if (ctrlRect.Left + imagestartX > 0.0)
            {
                loc.X = -(int)Math.Round(imagestartX, MidpointRounding.AwayFromZero);
            }

            // 実画像サイズがコントロールサイズより大幅に小さい場合
            if (size.Height > imageHeight)
            {
                loc.Y = (int)Math.Round(((size.Height - imageHeight) / 2.0) - imagestartY, MidpointRounding.AwayFromZero);
            }
            // 実画像とコントロールの大きさがぴったり一致しない場合
            else if (ctrlRect.Top + endImageY < size.Height)
            {
                loc.Y = (int)Math.Round(size.Height - endImageY, MidpointRounding.AwayFromZero);
            }
            else if (ctrlRect.Top + imagestartY > 0.0)
            {
                loc.Y = -(int)Math.Round(imagestartY, MidpointRounding.AwayFromZero);
            }

            return loc;
        }

        /// <summary>
        /// Returns a zero size without viewer data; that zero then feeds the divisions in the
        /// layout methods.
        /// </summary>
        private Size GetImageSize()
        {
            var data = d2ViewerControl.D3ViewerData;
            if (data != null)
            {
                return data.ModelData.ImageSize;
            }
            return new Size(0, 0);
        }

        /// <summary>
        /// Set to false only inside the two zoom methods, so that ImageClipped does not re-run
        /// layout on bounds they are still changing.
        /// </summary>
        private bool bAdjustLocation = true;
        private void D2ViewerCtrl_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {
                AdjustControlRect();
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
            }
        }

        /// <summary>
        /// マウスホイールイベントを操作にわたす
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void D2ViewerCtrl_MouseWheel(object sender, MouseEventArgsEx e)
        {
            try
            {
                if (operation != null)
                {
                    // Wheel coordinates are taken as host client coordinates; subtracting the
                    // inner location gives inner-control coordinates, which are mapped to the
                    // model before being forwarded.
                    Point point = new Point(e.X, e.Y);
                    point.X = point.X - d2ViewerControl.Location.X;
                    point.Y = point.Y - d2ViewerControl.Location.Y;
                    var pointOnModel = d2ViewerControl.ScreenToModel(point);
                    D2MouseEventArgs d2mi = new D2MouseEventArgs(e, pointOnModel.X, pointOnModel.Y);

                    operation.MouseWheelOnModel(this, d2mi);
                }
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
            }
        }

        private void d2ViewerControl_FitChanged(object sender, EventArgs e)
        {
            // Forwards the inner control's fit change as this host's event.
            if (this.FitChanged != null)
            {
                this.FitChanged(this, EventArgs.Empty);
            }
        }

        private void d2ViewerControl_ImageClipped(object sender, EventArgs e)
        {
            // Re-layout runs only when clip display is requested and no zoom is in progress.
            if (!bAdjustLocation || !DisplayClipArea)
            {
                return;
            }
            // クリップを解除して表示する場合など場所調整を行う
            this.AdjustControlRect();
        }

        private void D2ViewerControl_BackColorChanged(object sender, EventArgs e)
        {
            // Sync is skipped when BackColorInSyncWithD2ViewerControl is false, so the host keeps
            // its own color.
            if (this.BackColorInSyncWithD2ViewerControl)
            {
                this.BackColor = d2ViewerControl.BackColor;
            }
        }

        private void D2ViewerControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Converting via screen coordinates turns the inner control's client point into a host
            // client point; button, click count and delta are kept unchanged.
            Point hostScreenPointE = d2ViewerControl.PointToScreen(e.Location);
            Point thisClientPointE = this.PointToClient(hostScreenPointE);
            this.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, thisClientPointE.X, thisClientPointE.Y, e.Delta));
        }
    }
}
