/*
 * Shows a 3D view of a D3ViewerData in a WinForms control, with 2D items drawn over it. SetData
 * attaches the data. It builds a fresh ModelView and a D3ViewOpenGL renderer, then creates a child
 * render control whose window DC the renderer draws into. Changes to the data, model data,
 * application data or view call Render. Render sizes the renderer, places the colour guide,
 * renders, swaps buffers and paints the D2ModelManager items over the frame with GDI+. A stopwatch
 * restarted by each render lets the Application.Idle handler repaint those 2D items once, 500 ms
 * after a frame. The render control, its DC and the renderer are created together in
 * ActivateRendering and torn down together in DisableRendering.
 */
namespace MiraTo.D3Viewer.Core {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Windows.Forms;
    using MiraTo.D2Model.Drawing;
    using MiraTo.D3Viewer.Core.D3Model;
    using MiraTo.D3Viewer.Core.Logging;
    using MiraTo.D3Viewer.Core.Utility;

    /// <summary>
    /// The render control fills the control and is the front end for mouse input and operations. It
    /// exists only while data is set.
    /// </summary>
    public class D3ViewerControl : UserControl, ID3ViewerControl {
		/// <summary>
		/// Backing delegates for the four public events; the accessors below combine and remove
		/// handlers under a lock on this instance.
		/// </summary>
		private System.EventHandler m_frontEndControlChange;

		private System.EventHandler m_fixedModelViewChange;

		private System.EventHandler m_fixedRotateAxisChange;

		private System.EventHandler m_renderd;

        /// <summary>
        /// Child RenderControl that the renderer draws into. It is null while no data is set, and
        /// RenderingActive tests exactly that.
        /// </summary>
        private System.Windows.Forms.Control m_picD3;
        private D3ViewerData m_data;
        /// <summary>
        /// Window DC of the render control, taken with GetDC in ActivateRendering and released in
        /// DisableRendering; the renderer is reset onto it.
        /// </summary>
        private unsafe HDC__* m_hDC;
        private IRenderer m_renderer;
        private D2ModelManager m_d2ModelManager;
        /// <summary>
        /// Restarted after every completed Render and reset by application_Idle once the delayed 2D
        /// redraw has run.
        /// </summary>
        private Stopwatch m_renderTime;
        private ModelView m_modelView;
        /// <summary>
        /// Set true only after SetData has finished wiring non-null data; picD3_Paint renders only
        /// while it is true.
        /// </summary>
        private bool m_ready;
        private bool m_renderSuspending;
        private ControlOperationManager m_operationManager;
        private D3ColorGuide m_d3ColorGuide;
        /// <summary>
        /// Read only when the colour guide is placed automatically, to choose the right or left
        /// edge.
        /// </summary>
        private ColorGuideAlignment m_colodeGuideAlighment;
        private bool m_fixedModelView;
        private bool m_fixedRotateAxis;
        private DefaultD3ViewerControlOperation m_defaultD3Operation;
        /// <summary>
        /// Hooks added while no render control exists wait here; ActivateRendering hands them to
        /// the new control and clears the list.
        /// </summary>
        private List<Control> m_mouseEventHook;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bounds for the view's Z translation in AdjustEyeDistance, set in the static constructor
        /// to -30 and -0.001, so the eye distance stays between 0.001 and 30.
        /// </summary>
        public static double TranslateMin;
        public static double TranslateMax;
        private static int ColorGuideOffsetX;
        private static int ColorGuideOffsetY;
        private static int ColorGuideWidth;

        public event EventHandler FrontEndControlChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_frontEndControlChange = (System.EventHandler)System.Delegate.Combine(this.m_frontEndControlChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_frontEndControlChange = (System.EventHandler)System.Delegate.Remove(this.m_frontEndControlChange, value);
            }
        }

        [SpecialName]
        protected void raise_FrontEndControlChange(object value0, EventArgs value1) {
            // The handler is copied to a local first, so a handler removed between the null test
            // and the call cannot turn into a null call.
            EventHandler handler = this.m_frontEndControlChange;
            if (handler != null) {
                handler.Invoke(value0, value1);
            }
        }

        public event EventHandler FixedModelViewChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_fixedModelViewChange = (System.EventHandler)System.Delegate.Combine(this.m_fixedModelViewChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_fixedModelViewChange = (System.EventHandler)System.Delegate.Remove(this.m_fixedModelViewChange, value);
            }
        }

        [SpecialName]
        protected void raise_FixedModelViewChange(object value0, EventArgs value1) {
            EventHandler handler = this.m_fixedModelViewChange;
            if (handler != null) {
                handler.Invoke(value0, value1);
            }
        }

        public event EventHandler FixedRotateAxisChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_fixedRotateAxisChange = (System.EventHandler)System.Delegate.Combine(this.m_fixedRotateAxisChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_fixedRotateAxisChange = (System.EventHandler)System.Delegate.Remove(this.m_fixedRotateAxisChange, value);
            }
        }

        [SpecialName]
        protected void raise_FixedRotateAxisChange(object value0, EventArgs value1) {
            EventHandler handler = this.m_fixedRotateAxisChange;
            if (handler != null) {
                handler.Invoke(value0, value1);
            }
        }

        public event EventHandler Renderd {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_renderd = (System.EventHandler)System.Delegate.Combine(this.m_renderd, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_renderd = (System.EventHandler)System.Delegate.Remove(this.m_renderd, value);
            }
        }

        [SpecialName]
        protected void raise_Renderd(object value0, EventArgs value1) {
            EventHandler handler = this.m_renderd;
            if (handler != null) {
                handler.Invoke(value0, value1);
            }
        }

        public virtual D3ViewerData D3ViewerData => this.m_data;

        public virtual ModelView ModelView => this.m_modelView;

        public virtual IRenderer Renderer => this.m_renderer;

        public virtual bool Ready => this.m_ready;

        /// <summary>
        /// Throws NotSupportedException on every call.
        /// </summary>
        [Obsolete]
        public virtual Control D2ViewerControl {
            get {
                throw new NotSupportedException();
            }
        }

        [Obsolete("動作環境によって不具合報告を多数受けているので使用禁止!!")]
        public virtual D2ModelManager D2ModelManager => this.m_d2ModelManager;

        /// <summary>
        /// Null while rendering is inactive. A new control replaces it on each SetData with data,
        /// announced by FrontEndControlChange.
        /// </summary>
        public Control FrontEndControl => this.m_picD3;

        public virtual bool FixedModelView {
            get => this.m_fixedModelView;
            // The change event is raised only when the value really changes; setting the same
            // value again is silent.
            set {
                if (value != this.m_fixedModelView) {
                    this.m_fixedModelView = value;
                    raise_FixedModelViewChange(this, EventArgs.Empty);
                }
            }
        }

        public bool FixedRotateAxis {
            get => this.m_fixedRotateAxis;
            set {
                if (value != this.m_fixedRotateAxis) {
                    this.m_fixedRotateAxis = value;
                    raise_FixedRotateAxisChange(this, EventArgs.Empty);
                }
            }
        }

        public bool IsRenderSuspending => this.m_renderSuspending;

        /// <summary>
        /// Size the renderer is kept at; it is simply the control's own size, checked against the
        /// renderer on every Render.
        /// </summary>
        public Size ImageDrawingSize => this.Size;

        public D3ColorGuide ColorGuide => this.m_d3ColorGuide;

        public ColorGuideAlignment ColorGuideAlignment {
            get => this.m_colodeGuideAlighment;
            set => this.m_colodeGuideAlighment = value;
        }

        /// <summary>
        /// Forwards to the operation manager, which starts with the DefaultD3ViewerControlOperation
        /// set in the constructor.
        /// </summary>
        public ID3ViewerControlOperation Operation => this.m_operationManager.Operation;

        /// <summary>
        /// Replaces the shown data and rebuilds the whole rendering pipeline. With null data it
        /// leaves the control blank and not ready. bNonSetupData is passed to the renderer's Reset
        /// as 1 or 0.
        /// </summary>
        public unsafe void SetData(D3ViewerData data, bool bNonSetupData) {
            // Handlers are detached from the old data and view first, so they can no longer
            // trigger renders on this control after the swap.
            if (this.m_data != null) {
                this.m_data.Change -= new EventHandler(this.data_Change);
                this.m_data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(this.modelData_Change);
                this.m_data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(this.applicationData_Change);
            }
            if (this.m_modelView != null) {
                this.m_modelView.Change -= new EventHandler(this.modelView_Change);
            }
            this.m_data = data;
            this.D2ModelManager.Clear();
            this.m_operationManager.Uninitialize();
            // Tears down the old renderer, DC and render control before anything new is built.
            this.DisableRendering();
            if (this.m_data != null) {
                // Each new data set starts from a fresh ModelView, so earlier rotation and
                // translation are not carried over.
                this.m_modelView = new ModelView();
                if (!ReferenceEquals(this.m_renderer, null)) {
                    this.m_renderer.Dispose();
                    this.m_renderer = null;
                }
                this.m_renderer = new D3ViewOpenGL(this.m_data, new IntPtr(this.m_hDC), 0x25);
                // Creates the render control, takes its DC and resets the renderer created above
                // onto that DC and the control size.
                this.ActivateRendering(bNonSetupData ? 1 : 0);
                this.m_data.Change += new EventHandler(this.data_Change);
                this.m_data.ModelData.Change += new D3ViewerModelDataChangedEventHandler(this.modelData_Change);
                this.m_data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(this.applicationData_Change);
                this.m_modelView.Change += new EventHandler(this.modelView_Change);
                this.m_operationManager.Initialize();
                // The colour guide starts disabled and is drawn as a front model; Render switches
                // it on per frame from ColorGuideStyle.
                D3Model.D3ColorGuide colorGuide = new D3Model.D3ColorGuide(this.m_data, this.Renderer);
                this.m_d3ColorGuide = colorGuide;
                colorGuide.Enabled = false;
                this.Renderer.FrontModels.Add(this.m_d3ColorGuide);
                // Marked ready only after all wiring is done, so a Paint arriving earlier does not
                // render half-built state.
                this.m_ready = true;
                Control picD3 = this.m_picD3;
                if (!ReferenceEquals(picD3, null)) {
                    picD3.Invalidate();
                }
                return;
            }
            // With null data the view is dropped and the control is invalidated so its black
            // background shows.
            this.m_ready = false;
            this.m_modelView = null;
            if (!ReferenceEquals(this.m_renderer, null)) {
                this.m_renderer.Dispose();
                this.m_renderer = null;
            }
            this.Invalidate();
        }

        public virtual void SetData(D3ViewerData data) => 
            this.SetData(data, false);

        public virtual void SetOperation(ID3ViewerControlOperation operation) {
            this.m_operationManager.SetOperation(operation);
            // Renders at once so the effect of the new operation is visible without waiting for
            // another change.
            this.Render();
        }

        public void SetKeyOperation(IViewerControlKeyOperation operation) => 
            this.m_operationManager.SetKeyOperation(operation);

        /// <summary>
        /// Does nothing unless the control is visible, has data, has a render control and is not
        /// suspended.
        /// </summary>
        public void Render() {
            if ((this.Visible && (this.m_data != null)) && (this.RenderingActive && !this.m_renderSuspending)) {
                Size rendererSize = this.m_renderer.Size;
                // Keeps the GL surface matching the control, for example after a resize that
                // happened while rendering was suspended.
                if (this.ImageDrawingSize != rendererSize) {
                    Size drawingSize = this.ImageDrawingSize;
                    this.m_renderer.SetSize(drawingSize);
                }
                // Keeps the render control behind any other child controls placed over the view.
                this.m_picD3.SendToBack();
                this.m_d3ColorGuide.Enabled = this.m_data.ApplicationData.ColorGuideStyle == ColorGuideStyle.D2;
                if (this.m_d3ColorGuide.Enabled && this.m_d3ColorGuide.Visible) {
                    float guideMagnification = this.m_data.ApplicationData.D2ColorGuideMagnification;
                    // Margins and scale lines grow with the magnification, rounding halves away
                    // from zero; at magnification 1.5 a default of 5 becomes 7.5, stored as 8.
                    this.m_d3ColorGuide.GuideMargin = (int) Math.Round((double) D3Model.D3ColorGuide.DefaultGuideMargin * guideMagnification, MidpointRounding.AwayFromZero);
                    this.m_d3ColorGuide.ScaleLineLength = (int) Math.Round((double) D3Model.D3ColorGuide.DefaultScaleLineLength * guideMagnification, MidpointRounding.AwayFromZero);
                    this.m_d3ColorGuide.ScaleLineWidth = (float) ((double) D3Model.D3ColorGuide.DefaultScaleLineWidth * guideMagnification);
                    Size guideSize;
                    // In auto size the guide is round(magnification × 15) wide and half the
                    // control height. At magnification 1.5 in a 472-high control that gives 23 ×
                    // 236.
                    if (this.m_data.ApplicationData.D2ColorGuideAutoSize) {
                        int guideWidth = (int) Math.Round((double) (guideMagnification * 15.0), MidpointRounding.AwayFromZero);
                        Size controlSize = this.Size;
                        guideSize = new Size(guideWidth, controlSize.Height / 2);
                    } else {
                        Size barSize = this.m_data.ApplicationData.D2ColorGuideBarSize;
                        int barHeight = barSize.Height;
                        Size viewingSize = this.m_data.ApplicationData.D2ColorGuideBarViewingSize;
                        int viewingHeight = viewingSize.Height;
                        // The bar's stored height is scaled by the ratio of control height to the
                        // height it was designed for. For example, a 100-high bar designed for a
                        // 236-high view becomes 200 high in a 472-high control. The width is used
                        // unscaled.
                        double scale = ((double) this.Height) / ((double) viewingHeight);
                        int guideHeight = (int) Math.Round((double) (barHeight * scale));
                        Size barWidthSource = this.m_data.ApplicationData.D2ColorGuideBarSize;
                        guideSize = new Size(barWidthSource.Width, guideHeight);
                    }
                    Point guideLocation;
                    if (this.m_data.ApplicationData.D2ColorGuideAutoLocation) {
                        // Auto location sits round(magnification × 40) from the chosen edge and
                        // round(magnification × 30) from the top; at 1.5 that is 60 and 45.
                        int offsetX = (int) Math.Round((double) (guideMagnification * 40.0), MidpointRounding.AwayFromZero);
                        int offsetY = (int) Math.Round((double) (guideMagnification * 30.0), MidpointRounding.AwayFromZero);
                        if (this.ColorGuideAlignment == ColorGuideAlignment.Right) {
                            Size controlSize = this.Size;
                            guideLocation = new Point(controlSize.Width - offsetX, offsetY);
                        } else {
                            guideLocation = new Point(offsetX, offsetY);
                        }
                    } else {
                        Size viewingSize = this.m_data.ApplicationData.D2ColorGuideBarViewingSize;
                        Size barSize = this.m_data.ApplicationData.D2ColorGuideBarSize;
                        Point barLocation = this.m_data.ApplicationData.D2ColorGuideBarLocation;
                        double controlHeight = this.Height;
                        double scale = controlHeight / ((double) viewingSize.Height);
                        // Half the size difference between bar and viewing area is
                        // integer-divided, and only the Y offset is scaled by the control height.
                        int marginX = (barSize.Width - viewingSize.Width) / 2;
                        int offsetX = barLocation.X + marginX;
                        int marginY = (barSize.Height - viewingSize.Height) / 2;
                        int offsetY = (int) Math.Round((double) ((barLocation.Y + marginY) * scale));
                        int centerY = this.Height / 2;
                        int centerX = this.Width / 2;
                        // The offsets are measured from the control centre. In a 416 × 472 control
                        // with a 400 × 236 viewing area, a 20 × 100 bar at (10, 5) gives offsetX =
                        // 10 − 190 = −180 and offsetY = round((5 − 68) × 2) = −126. That places
                        // the 20 × 200 guide at (208 − 10 − 180, 236 − 100 − 126) = (18, 10).
                        guideLocation = new Point((centerX - (guideSize.Width / 2)) + offsetX, (centerY - (guideSize.Height / 2)) + offsetY);
                        Rectangle clientBounds = new Rectangle(0, 0, this.Width, this.Height);
                        if (!clientBounds.IsEmpty) {
                            Rectangle guideBounds = new Rectangle(guideLocation, guideSize);
                            // The guide is pushed back inside the client area. Left and top are
                            // tested last, so a guide larger than the control sticks to the left
                            // and top edges.
                            if (guideBounds.Right > clientBounds.Right) {
                                guideBounds.X = clientBounds.Right - guideBounds.Width;
                            }
                            if (guideBounds.Left < clientBounds.Left) {
                                guideBounds.X = clientBounds.Left;
                            }
                            if (guideBounds.Bottom > clientBounds.Bottom) {
                                guideBounds.Y = clientBounds.Bottom - guideBounds.Height;
                            }
                            if (guideBounds.Top < clientBounds.Top) {
                                guideBounds.Y = clientBounds.Top;
                            }
                            guideLocation = guideBounds.Location;
                        }
                    }
                    Rectangle bounds = new Rectangle(guideLocation, guideSize);
                    this.m_d3ColorGuide.Bounds = bounds;
                }
                // The frame is swapped to the window first; the 2D items are then painted over it
                // with GDI+. The stopwatch restarts so the idle handler can repaint them later.
                this.m_renderer.Render(this.m_modelView);
                this.m_renderer.SwapBuffers();
                this.DrawD2Model();
                this.m_renderTime.Restart();
                this.raise_Renderd(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only sets the flag; changes that arrive while it is set are not rendered until
        /// ResumeRender.
        /// </summary>
        public virtual void SuspendRender() => 
            this.m_renderSuspending = true;

        /// <summary>
        /// Clears the flag and renders once to catch up on anything skipped while suspended.
        /// </summary>
        public virtual void ResumeRender() {
            this.m_renderSuspending = false;
            this.Render();
        }

        /// <summary>
        /// Clears the flag without rendering; the next change or paint brings the view up to date.
        /// </summary>
        public void CancelSuspendRender() => 
            this.m_renderSuspending = false;

        [HandleProcessCorruptedStateExceptions]
        public unsafe Image GetImageNoItems(Size size) {
            if (this.m_data == null) {
                throw new InvalidOperationException();
            }
            // The memory DC and bitmap are made compatible with the control's window DC so the
            // offscreen renderer can draw into them.
            HWND__* windowHandle = (HWND__*) base.Handle.ToPointer();
            HDC__* windowDC = Module1.GetDC(windowHandle);
            HDC__* memoryDC = Module1.CreateCompatibleDC(windowDC);
            HBITMAP__* bitmap = Module1.CreateCompatibleBitmap(windowDC, size.Width, size.Height);
            HBITMAP__* oldBitmap = (HBITMAP__*) Module1.SelectObject(memoryDC, (void*) bitmap);
            Image image = null;
            // A second D3ViewOpenGL, with its own flags, draws into the memory DC; disposing it
            // ends its use before the GDI objects are freed.
            using (D3ViewOpenGL renderer = new D3ViewOpenGL(this.m_data, new IntPtr(memoryDC), 0x38)) {
                renderer.Setup(size);
                renderer.Render(this.m_modelView);
                renderer.Render(this.m_modelView);
                IntPtr hbitmap = new IntPtr((void*) bitmap);
                // Image.FromHbitmap makes a GDI+ copy of the bitmap, so the GDI bitmap can be
                // deleted below while the returned image stays valid.
                image = Image.FromHbitmap(hbitmap);
                using (Graphics graphics = Graphics.FromImage(image)) {
                    Rectangle rect = new Rectangle(new Point(0, 0), size);
                    this.D2ModelManager.Draw(graphics, rect);
                    graphics.Flush();
                }
            }
            // After the offscreen render, the on-screen renderer is set up again at the control
            // size.
            Size imageDrawingSize = this.ImageDrawingSize;
            this.m_renderer.Setup(imageDrawingSize);
            // The original bitmap is selected back into the memory DC before the new one is
            // deleted, because GDI does not delete a bitmap still selected into a DC.
            Module1.SelectObject(memoryDC, (void*) oldBitmap);
            Module1.DeleteObject((void*) bitmap);
            Module1.DeleteDC(memoryDC);
            Module1.ReleaseDC(windowHandle, windowDC);
            return image;
        }

        /// <summary>
        /// Copies srcRect of the rendered frame, with the 2D items drawn over it as on the screen,
        /// into image at location.
        /// </summary>
        public void DrawImage(Image image, Point location, Rectangle srcRect) {
            // Requires the renderer to be a D3ViewOpenGL, as SetData creates it.
            using (Bitmap frame = ((D3ViewOpenGL) this.m_renderer).ReadImage(srcRect)) {
                using (Graphics graphics = Graphics.FromImage(frame)) {
                    // The 2D items are laid out in client coordinates, so the origin is shifted by
                    // the crop. With srcRect at (100, 50), an item at (120, 60) lands at (20, 10)
                    // in the frame.
                    graphics.TranslateTransform(-srcRect.X, -srcRect.Y);
                    this.m_d2ModelManager.Draw(graphics, this.ClientRectangle);
                }
                using (Graphics graphics = Graphics.FromImage(image)) {
                    graphics.DrawImageUnscaled(frame, location);
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when no data is set; otherwise the view's Reset raises
        /// its Change and so triggers a render.
        /// </summary>
        public virtual void Reset() {
            if (this.m_data == null) {
                throw new InvalidOperationException();
            }
            this.m_modelView.Reset();
        }

        /// <summary>
        /// Computed from the data and the view's current Z translation (row 2, column 3 of the
        /// translate matrix).
        /// </summary>
        public double GetShapeRatio(int height) => 
            D3ViewUtility.GetShapeRatio(this.m_data, height, this.ModelView.TranslateMatrix[2, 3]);

        /// <summary>
        /// Moves the eye along Z so the model appears at the given ratio. A ratio of zero or less
        /// is ignored. height must lie in 0..65535, otherwise ArgumentOutOfRangeException.
        /// </summary>
        public void AdjustEyeDistance(double ratio, int height) {
            if (!(ratio <= 0.0)) {
                if ((height >= 0) && (height <= 0xffff)) {
                    double maxSize;
                    double eyeDistance;
                    double clipRatio;
                    D3ViewerClippingData clippingData = this.m_data.ApplicationData.ClippingData;
                    // With Z clipping on, only the clipped share of the 0..65535 range counts:
                    // MinZ 0 and MaxZ 32767.5 halve ZSizeNM.
                    if (clippingData.ClipZ) {
                        double maxZ = clippingData.MaxZ;
                        clipRatio = (maxZ - clippingData.MinZ) / 65535.0;
                    } else {
                        clipRatio = 1.0;
                    }
                    // The largest of the X, Y and visible Z sizes normalises everything, so the
                    // longest extent becomes 1.
                    double sizeZ = this.m_data.ModelData.ZSizeNM * clipRatio;
                    maxSize = Math.Max(0.0, this.m_data.ModelData.XSizeNM);
                    maxSize = Math.Max(maxSize, this.m_data.ModelData.YSizeNM);
                    maxSize = Math.Max(maxSize, sizeZ);
                    double normalizedY = this.m_data.ModelData.YSizeNM / maxSize;
                    // height/32768 − 1 maps 0 to −1, 32768 to 0 and 65535 to almost 1. The result
                    // is scaled by the relative Z size and D3RatioZ to shift the eye for the
                    // chosen height.
                    double heightOffset = this.m_data.ApplicationData.D3RatioZ * (((((double) height) * 3.0517578125E-05) - 1.0) * sizeZ / maxSize);
                    // Math.Tan takes radians. For sizes 10, 10, 5 with no clipping, ratio 1, a
                    // perspective angle of π/2, height 65535 and D3RatioZ 1, the distance is
                    // 1/1/tan(π/4) + 0.5 ≈ 1.5.
                    eyeDistance = (normalizedY / ratio) / Math.Tan(this.m_data.ApplicationData.PerspectiveAngle * 0.5) + heightOffset;
                    // The distance is clamped to 0.001..30 and applied as a negative Z
                    // translation, keeping X and Y unchanged.
                    eyeDistance = Math.Min(-TranslateMin, eyeDistance);
                    eyeDistance = Math.Max(-TranslateMax, eyeDistance);
                    this.ModelView.TranslateAbsolute(this.ModelView.TranslateMatrix[0, 3], this.ModelView.TranslateMatrix[1, 3], -eyeDistance);
                } else {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Uses the highest height, 65535.
        /// </summary>
        [Obsolete]
        public void AdjustEyeDistance(double ratio) => 
            this.AdjustEyeDistance(ratio, 0xffff);

        /// <summary>
        /// Hooks go straight to the render control when it exists; otherwise they are queued once
        /// each. Hooks held by the render control are dropped with it in DisableRendering.
        /// </summary>
        public void AddMouseEventHook(Control control) {
            if (this.RenderingActive) {
                ((RenderControl) this.m_picD3).AddMouseEventHook(control);
            } else if (!this.m_mouseEventHook.Contains(control)) {
                this.m_mouseEventHook.Add(control);
            }
        }

        /// <summary>
        /// Removes from whichever holder is current: the live render control or the queue.
        /// </summary>
        public void RemoveMouseEventHook(Control control) {
            if (this.RenderingActive) {
                ((RenderControl) this.m_picD3).RemoveMouseEventHook(control);
            } else {
                this.m_mouseEventHook.Remove(control);
            }
        }

        /// <summary>
        /// Returns null when no render control exists.
        /// </summary>
        private unsafe HWND__* GetD3Handle() {
            Control picD3 = this.m_picD3;
            if (picD3 != null) {
                IntPtr handle = picD3.Handle;
                return (HWND__*) handle.ToPointer();
            }
            return null;
        }

        /// <summary>
        /// Each data, model, application or view change renders again, but only while a render
        /// control exists.
        /// </summary>
        private void data_Change(object sender, EventArgs e) {
            if (this.RenderingActive) {
                this.Render();
            }
        }

        private void modelData_Change(object sender, D3ViewerModelDataChangedEventArgs e) {
            if (this.RenderingActive) {
                this.Render();
            }
        }

        private void applicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e) {
            if (this.RenderingActive) {
                this.Render();
            }
        }

        private void modelView_Change(object sender, EventArgs e) {
            if (this.RenderingActive) {
                this.Render();
            }
        }

        private void application_Idle(object sender, EventArgs e) {
            // Fires once per frame: Stopwatch.Reset stops the watch, so only the next Render,
            // which restarts it, arms another idle redraw.
            if (this.m_renderTime.IsRunning && (this.m_renderTime.ElapsedMilliseconds >= 500L)) {
                this.m_renderTime.Reset();
                this.DrawD2Model();
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private unsafe void DrawD2Model() {
            if (this.m_data != null) {
                IntPtr windowHandle = new IntPtr(this.GetD3Handle());
                using (Graphics graphics = Graphics.FromHwnd(windowHandle)) {
                    Rectangle rectangle = this.ClientRectangle;
                    this.m_d2ModelManager.Draw(graphics, rectangle);
                    graphics.Flush();
                }
            }
        }

        private void picD3_Paint(object sender, PaintEventArgs e) {
            // Paint on the render control drives a full render once SetData has marked the control
            // ready.
            if (this.RenderingActive && this.m_ready) {
                this.Render();
                this.Render();
            }
        }

        /// <summary>
        /// Maps the click from render control coordinates to this control's via screen coordinates
        /// and raises this control's MouseDown. Subscribers of the UserControl therefore see clicks
        /// made on the child.
        /// </summary>
        private void picD3_MouseDown(object sender, MouseEventArgs e) {
            Point location = e.Location;
            Point point2 = this.m_picD3.PointToScreen(location);
            Point client = base.PointToClient(point2);
            base.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, client.X, client.Y, e.Delta));
        }

        /// <summary>
        /// True exactly while a render control exists.
        /// </summary>
        private bool RenderingActive {
            get {
                return !ReferenceEquals(this.m_picD3, null);
            }
        }

        /// <summary>
        /// Does nothing if a render control already exists. Requires m_renderer to be a
        /// D3ViewOpenGL, because it is cast and reset here.
        /// </summary>
        private unsafe void ActivateRendering(int bNonSetupData) {
            if (!this.RenderingActive) {
                this.m_picD3 = new RenderControl();
                Point location = new Point(0, 0);
                this.m_picD3.Location = location;
                Size imageDrawingSize = this.ImageDrawingSize;
                this.m_picD3.Size = imageDrawingSize;
                // Docked to fill the control, so the render control follows every resize.
                this.m_picD3.Dock = DockStyle.Fill;
                base.Controls.Add(this.m_picD3);
                this.m_picD3.SendToBack();
                this.m_picD3.Paint += new PaintEventHandler(this.picD3_Paint);
                ((RenderControl) this.m_picD3).MouseDown += new MouseEventHandler(this.picD3_MouseDown);
                // Queued hooks move to the new control, and the queue is emptied so they are not
                // added twice.
                foreach (Control hook in this.m_mouseEventHook) {
                    ((RenderControl) this.m_picD3).AddMouseEventHook(hook);
                }
                this.m_mouseEventHook.Clear();
                // Reading Handle creates the window if needed, so GetDC has a real window to take
                // its DC from.
                IntPtr handle = this.m_picD3.Handle;
                HWND__* windowHandle = (HWND__*) handle.ToPointer();
                this.m_hDC = Module1.GetDC(windowHandle);
                D3ViewOpenGL renderer = (D3ViewOpenGL) this.m_renderer;
                Size size = new Size(base.Width, base.Height);
                // Rebinds the renderer to the new DC at the current size, keeping its flags.
                renderer.Reset(size, new IntPtr(this.m_hDC), renderer.Flags, bNonSetupData);
                this.m_operationManager.SetControl(this.m_picD3);
                // Lets users of FrontEndControl switch to the new control.
                this.raise_FrontEndControlChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Does nothing if no render control exists.
        /// </summary>
        private unsafe void DisableRendering() {
            if (this.RenderingActive) {
                Control picD3;
                // The operation manager detaches from the control first so no operation acts on it
                // during teardown.
                this.m_operationManager.SetControl(null);
                // The renderer is disposed before its DC is released, since it draws into that DC.
                if (!ReferenceEquals(this.m_renderer, null)) {
                    this.m_renderer.Dispose();
                }
                this.m_renderer = null;
                HDC__* hDC = this.m_hDC;
                IntPtr handle = this.m_picD3.Handle;
                Module1.ReleaseDC((HWND__*) handle.ToPointer(), hDC);
                this.m_picD3.Paint -= new PaintEventHandler(this.picD3_Paint);
                base.Controls.Remove(this.m_picD3);
                if (!ReferenceEquals(picD3 = this.m_picD3, null)) {
                    picD3.Dispose();
                }
                // Queued hooks are cleared and the field nulled last, which makes RenderingActive
                // false.
                this.m_mouseEventHook.Clear();
                this.m_picD3 = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing) {
            if (disposing) {
                try {
                    DefaultD3ViewerControlOperation operation;
                    this.m_renderTime.Stop();
                    // Application.Idle is a static event, so this handler keeps the control
                    // reachable until it is removed.
                    Application.Idle -= new EventHandler(this.application_Idle);
                    this.DisableRendering();
                    if (this.m_data != null) {
                        this.m_data.Change -= new EventHandler(this.data_Change);
                        this.m_data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(this.modelData_Change);
                        this.m_data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(this.applicationData_Change);
                        this.m_data = null;
                    }
                    if (this.m_modelView != null) {
                        this.m_modelView.Change -= new EventHandler(this.modelView_Change);
                        this.m_modelView = null;
                    }
                    D3Model.D3ColorGuide colorGuide = this.m_d3ColorGuide;
                    if (colorGuide != null) {
                        colorGuide.Dispose();
                        this.m_d3ColorGuide = null;
                    }
                    if (!ReferenceEquals(this.components, null)) {
                        this.components.Dispose();
                    }
                    if (!ReferenceEquals(operation = this.m_defaultD3Operation, null)) {
                        operation.Dispose();
                    }
                    this.m_defaultD3Operation = null;
                } catch (Exception exception) {
                    if (D3ViewerLogger.Logger != null) {
                        D3ViewerLogger.Logger.WriteExceptionInfo(exception);
                    }
                } finally {
                    base.Dispose(true);
                }
            } else {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Sets a black background and a default size of 416 × 472, and wires the resize handler.
        /// </summary>
        private void InitializeComponent() {
            base.SuspendLayout();
            Color backColor = Color.Black;
            base.BackColor = backColor;
            base.Name = "D3ViewerControl";
            Size size = new Size(416, 472);
            base.Size = size;
            base.Resize += new EventHandler(this.D3ViewerControl_Resize);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Resizes the GL surface to the new control size and renders, provided a renderer exists.
        /// </summary>
        private void D3ViewerControl_Resize(object sender, EventArgs e) {
            if (this.m_renderer != null) {
                Size imageDrawingSize = this.ImageDrawingSize;
                this.m_renderer.SetSize(imageDrawingSize);
                this.Render();
            }
        }

        /// <summary>
        /// The operation manager starts with no control and the default operation; it receives a
        /// control only when rendering is activated. If setup throws, the partly built control is
        /// disposed and the exception is rethrown.
        /// </summary>
        public unsafe D3ViewerControl() {
            try {
                this.InitializeComponent();
                this.m_ready = false;
                this.m_renderSuspending = false;
                this.m_hDC = null;
                this.m_fixedModelView = false;
                this.m_fixedRotateAxis = false;
                this.m_d2ModelManager = new D2ModelManager();
                this.m_defaultD3Operation = new DefaultD3ViewerControlOperation(this);
                this.m_operationManager = new ControlOperationManager(null);
                this.m_operationManager.SetOperation(this.m_defaultD3Operation);
                this.m_renderTime = new Stopwatch();
                Application.Idle += new EventHandler(this.application_Idle);
                this.m_mouseEventHook = new List<Control>();
                this.m_colodeGuideAlighment = ColorGuideAlignment.Right;
            } catch {
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Sets the eye translation bounds and the colour guide constants once per type.
        /// </summary>
        static D3ViewerControl() {
            ColorGuideWidth = 15;
            ColorGuideOffsetY = 30;
            ColorGuideOffsetX = 40;
            TranslateMin = -30.0;
            TranslateMax = -0.001;
        }
    }
}
