/*
 * Owns the OpenGL side of the 3D view. Setup makes the pixel format and rendering context on the
 * first call and, unless told not to, rebuilds the surface models and surface DIBs; SetupTexture
 * then loads the chosen image into the texture. Render and RenderModel both start with
 * BeginRender, which clears the buffers, sets viewport, projection and view from m_size and the
 * ModelView, sets the light, and saves the Z-scaled model-view, the projection and the viewport.
 * Those saved arrays, together with the depth buffer, are shared state: GetD2PositionD,
 * GetD3Position and GetD3PositionS project and unproject against whatever was last rendered.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// D3ViewOpenGL のコンテキスト作成、描画と座標変換 (モデル・3D・画面) です。
	/// </summary>
	internal partial class D3ViewOpenGL
	{
		/// <summary>
		/// Raw OpenGL enum values passed to the Module1 entry points, which take plain numbers.
		/// </summary>
		private const uint GL_COLOR_BUFFER_BIT = 0x00004000;
		private const uint GL_DEPTH_BUFFER_BIT = 0x00000100;
		private const uint GL_PROJECTION = 0x1701;
		private const uint GL_MODELVIEW = 0x1700;
		private const uint GL_DEPTH_TEST = 0x0B71;
		private const uint GL_LEQUAL = 0x0203;
		private const uint GL_LIGHT0 = 0x4000;
		private const uint GL_POSITION = 0x1203;
		private const uint GL_DIFFUSE = 0x1201;
		private const uint GL_AMBIENT = 0x1200;
		private const uint GL_COLOR_MATERIAL = 0x0B57;
		private const uint GL_AMBIENT_AND_DIFFUSE = 0x1602;
		private const uint GL_MODELVIEW_MATRIX = 0x0BA6;
		private const uint GL_PROJECTION_MATRIX = 0x0BA7;
		private const uint GL_VIEWPORT = 0x0BA2;
		private const uint GL_DEPTH_COMPONENT = 0x1902;
		private const uint GL_FLOAT = 0x1406;
		private const uint GL_BGRA = 0x80E1;
		private const uint GL_UNSIGNED_BYTE = 0x1401;

		/// <summary>描画時の変換 (Render のたびに保存し、座標変換に使います)。</summary>
		private double[] m_modelMatrix = new double[16];
		/// <summary>
		/// Column-major 4x4, as glGetDoublev returns it and as gluProject and gluUnProject expect.
		/// </summary>
		private double[] m_projectionMatrix = new double[16];
		/// <summary>
		/// x, y, width and height; index 3, the height, flips window y between OpenGL's bottom-left
		/// origin and the screen's top-left origin.
		/// </summary>
		private int[] m_viewport = new int[4];

		/// <summary>
		/// サイズを設定し、レンダリング コンテキストを (無ければ) 作ります (投影は描画のたびにサイズから設定します)。
		/// bNonSetupData が 0 のときは頂点・表面形状・色の凡例と表面 DIB も作り直します。
		/// </summary>
		private unsafe void Setup(Size size, int bNonSetupData)
		{
			// BeginRender takes viewport and aspect from m_size on every render, so a new size
			// applies at the next render even when the context already exists.
			m_size = size;
			// Format and context are made only on the first call; later calls just make the
			// existing context current again.
			if (m_hglRenderingContext == IntPtr.Zero)
			{
				tagPIXELFORMATDESCRIPTOR pfd = new tagPIXELFORMATDESCRIPTOR();
				pfd.nSize = (ushort)sizeof(tagPIXELFORMATDESCRIPTOR);
				pfd.nVersion = 1;
				pfd.dwFlags = m_flags;
				pfd.cColorBits = 24;
				// A depth buffer is needed both for GL_DEPTH_TEST and for reading depths back in
				// ReadDepth.
				pfd.cDepthBits = 32;
				int format = Module1.ChoosePixelFormat((HDC__*)m_hDC.ToPointer(), &pfd);
				Module1.SetPixelFormat((HDC__*)m_hDC.ToPointer(), format, &pfd);
				m_hglRenderingContext = Gdi32.wglCreateContext(m_hDC);
			}
			// GL calls act on the context that is current on this thread, so it is made current on
			// every call.
			Gdi32.wglMakeCurrent(m_hDC, m_hglRenderingContext);
			Module1.glEnable(GL_DEPTH_TEST);
			// With LEQUAL, a primitive drawn later at exactly the same depth as an earlier one
			// still passes the test.
			Module1.glDepthFunc(GL_LEQUAL);
			// 1.0 is the far end; GetD3PositionS treats a read depth of 1 as nothing drawn there.
			Module1.glClearDepth(1.0);

			this.SetupFont();

			// With a nonzero value only the context, depth settings and font are set up; models
			// and DIBs stay as they are.
			if (bNonSetupData == 0)
			{
				// The surface, its mesh, the scale lines, the axes and the colour guide are this
				// renderer's own models; they are rebuilt together.
				m_models.Clear(true);
				m_shape = null;
				m_colorGuide = null;
				if (m_vertices != null)
				{
					// m_vertices is not one of m_models, so it is released separately.
					m_vertices.Dispose();
					m_vertices = null;
				}
				// The masked variants leave out the cells the mask excludes, and need the mask.
				if (m_data.ModelData.MaskData != null)
				{
					m_vertices = new ShapeVerticesEx(m_data, this);
					m_shape = new ShapeEx(this, m_data);
				}
				else
				{
					m_vertices = new ShapeVertices(m_data, this);
					m_shape = new Shape(this, m_data);
				}
				// The colour guide is kept in its own field and also added to m_models, so it is
				// rendered with the rest.
				m_colorGuide = new ColorGuide(this, m_data);
				// Add order is the order RenderAll draws in: surface, mesh, scale lines, axes,
				// colour guide.
				m_models.Add(m_shape);
				m_models.Add(new ShapeMesh(this, m_data));
				m_models.Add(new ScaleLines(this, m_data));
				m_models.Add(new D3Axes(this, m_data));
				m_models.Add(m_colorGuide);

				Size imageSize = new Size(m_data.ModelData.ImageWidth, m_data.ModelData.ImageHeight);
				// A DIB is reallocated only when the image size changed; otherwise it is reused.
				if (m_surfaceDib == null || m_surfaceDib.Size != imageSize)
				{
					m_surfaceDib?.Dispose();
					m_surfaceDib = new Dib(imageSize, ImageTypes.RGB24);
				}
				if (m_blendDib == null || m_blendDib.Size != imageSize)
				{
					m_blendDib?.Dispose();
					m_blendDib = new Dib(imageSize, ImageTypes.RGB24);
				}
			}
		}

		/// <summary>
		/// 表面 (または テクスチャ画像) をテクスチャに転送します。輝度合成が有効なときは合成テクスチャも作ります。
		/// </summary>
		private void SetupTexture()
		{
			// Before Setup has created a context there is nothing to upload into.
			if (m_hglRenderingContext == IntPtr.Zero)
			{
				return;
			}
			Gdi32.wglMakeCurrent(m_hDC, m_hglRenderingContext);
			// Texture mode uses the loaded texture image when there is one and falls back to the
			// surface DIB otherwise; blend mode then replaces either with m_blendDib once
			// MakeBlendDib has filled it.
			Dib source = (m_data.ApplicationData.D3DispMode == DisplayMethods.Texture && m_data.ModelData.DibTexture != null)
				? m_data.ModelData.DibTexture
				: m_surfaceDib;
			if (m_data.ApplicationData.D3DispMode == DisplayMethods.TextureSurfaceBlend)
			{
				this.MakeBlendDib();
				source = m_blendDib;
			}
			if (source == null)
			{
				return;
			}
			// The texture object is made once, sized from the first source; later calls only
			// replace its image.
			if (m_texture == null)
			{
				m_texture = new TextureOpenGL(source.Size, false, m_data.D3TextureImageMaxSize);
			}
			// In brightness mode the source chosen above only decides whether anything is
			// uploaded; a temporary colour copy of the brightness image is uploaded and disposed
			// at once.
			if (m_data.ApplicationData.D3DispMode == DisplayMethods.Brightness)
			{
				// The brightness display shows the brightness image.
				using (Dib brightness = m_data.ModelData.DibBrightness.GetColorImage())
				{
					m_texture.SetImage(brightness);
				}
			}
			else
			{
				m_texture.SetImage(source);
			}
			if (m_data.ApplicationData.MixShadingData.Enabled)
			{
				if (m_mixShadingTexture == null)
				{
					m_mixShadingTexture = new MixShadingTexture(m_data);
				}
				// Uses the model view saved by the last BeginRender.
				m_mixShadingTexture.Update(m_currentModelView);
			}
			// m_currentTexture is the one that gets drawn: the mixed shading texture when it is
			// enabled, otherwise the plain texture.
			m_currentTexture = m_data.ApplicationData.MixShadingData.Enabled ? (ITexture)m_mixShadingTexture : m_texture;
		}

		/// <summary>背面モデル、表面形状などのモデル、前面モデルの順に描画します。</summary>
		public virtual void Render(ModelView modelView)
		{
			// Must come first: it clears the frame and saves the matrices the coordinate methods
			// rely on.
			this.BeginRender(modelView);
			RenderAll(m_backModels);
			// The surface, its mesh, the scale lines and the axes are in unscaled heights: the Z ratio
			// is applied to them here (the figures of the front and back models apply it themselves).
			Module1.glPushMatrix();
			Module1.glScaled(1.0, 1.0, m_data.ApplicationData.D3RatioZ);
			RenderAll(m_models);
			// Popped so the front models see the view without the Z ratio.
			Module1.glPopMatrix();
			RenderAll(m_frontModels);
			Module1.glFlush();
		}

		/// <summary>指定のモデルだけを描画します。</summary>
		public virtual void RenderModel(ModelView modelView, ID3Model model)
		{
			// The whole frame is cleared, so afterwards only this model is on screen, and it gets
			// none of the Z-ratio scaling that Render applies to m_models.
			this.BeginRender(modelView);
			if (model.Enabled)
			{
				model.Render();
			}
			Module1.glFlush();
		}

		/// <summary>
		/// Draws in index order and skips disabled models; where depths tie, a later model draws
		/// over an earlier one.
		/// </summary>
		private static void RenderAll(D3ModelManager models)
		{
			for (int index = 0; index < models.ModelCount; index++)
			{
				ID3Model model = models.GetAt(index);
				if (model.Enabled)
				{
					model.Render();
				}
			}
		}

		private unsafe void BeginRender(ModelView modelView)
		{
			// Kept for SetupTexture, which updates the mixed shading with it.
			m_currentModelView = modelView;
			Gdi32.wglMakeCurrent(m_hDC, m_hglRenderingContext);
			Color back = m_data.ApplicationData.BackgroundColor;
			// The 0–255 colour components are scaled to 0–1, for example 128 becomes about 0.502;
			// alpha is 1.
			Module1.glClearColor(back.R / 255f, back.G / 255f, back.B / 255f, 1f);
			Module1.glClear(GL_COLOR_BUFFER_BIT | GL_DEPTH_BUFFER_BIT);
			// The view may have been resized (SetSize) since Setup: viewport and projection follow m_size.
			Module1.glViewport(0, 0, m_size.Width, m_size.Height);
			Module1.glMatrixMode(GL_PROJECTION);
			Module1.glLoadIdentity();
			// A zero height would divide by zero, so aspect falls back to 1; an 800 × 600 view
			// gives 1.333.
			double aspect = (m_size.Height > 0) ? ((double)m_size.Width / m_size.Height) : 1.0;
			if (m_data.ApplicationData.EnablePerspective)
			{
				// PerspectiveAngle is in radians and gluPerspective wants degrees, so π/4 becomes
				// 45; the far plane lies at −2 × TranslateMin.
				Module1.gluPerspective(m_data.ApplicationData.PerspectiveAngle * 180.0 / Math.PI, aspect, D3ViewerConstants.ZNearLimit, -D3ViewerControl.TranslateMin * 2.0);
			}
			else
			{
				// The box spans ±aspect horizontally and ±1 vertically, so pixels stay square.
				Module1.glOrtho(-aspect, aspect, -1.0, 1.0, D3ViewerConstants.ZNearLimit, -D3ViewerControl.TranslateMin * 2.0);
			}
			Module1.glMatrixMode(GL_MODELVIEW);
			Module1.glLoadIdentity();
			// ToColumnMajor gives OpenGL's element order, and the array stays pinned for the
			// duration of the call.
			fixed (double* matrix = modelView.Matrix.ToColumnMajor())
			{
				Module1.glMultMatrixd(matrix);
			}
			// Called after the view matrix is loaded, because OpenGL transforms a light position
			// by the model-view that is current when glLightfv runs.
			this.SetupLight();
			// Kept with the Z ratio, so that model points project onto the surface as it is drawn.
			Module1.glPushMatrix();
			Module1.glScaled(1.0, 1.0, m_data.ApplicationData.D3RatioZ);
			fixed (double* model = m_modelMatrix, projection = m_projectionMatrix)
			fixed (int* viewport = m_viewport)
			{
				// Read while the Z scale is pushed; the pop afterwards leaves the drawing state
				// without it.
				Module1.glGetDoublev(GL_MODELVIEW_MATRIX, model);
				Module1.glGetDoublev(GL_PROJECTION_MATRIX, projection);
				Module1.glGetIntegerv(GL_VIEWPORT, viewport);
			}
			Module1.glPopMatrix();
		}

		private unsafe void SetupLight()
		{
			D3ViewerLightData light = m_data.ApplicationData.LightData;
			if (light.Enabled)
			{
				float brightness = (float)light.Brightness;
				// w = 0 makes this a directional light coming from (X, Y, Z), not a point light.
				float* position = stackalloc float[4] { (float)light.X, (float)light.Y, (float)light.Z, 0f };
				float* diffuse = stackalloc float[4] { brightness, brightness, brightness, 1f };
				Module1.glLightfv(GL_LIGHT0, GL_POSITION, position);
				Module1.glLightfv(GL_LIGHT0, GL_DIFFUSE, diffuse);
				Module1.glEnable(GL_LIGHT0);
				Module1.glEnable(Module1.GL_LIGHTING);
			}
			else
			{
				Module1.glDisable(Module1.GL_LIGHTING);
			}
			// Turned on after every light setup, so glColor sets the ambient and diffuse material.
			this.EnableStrictColorLight(true);
		}

		/// <summary>
		/// 頂点色をそのまま材質色にする (true) か、光源の当たり方を反映させる (false) かを切り替えます。
		/// </summary>
		public virtual void EnableStrictColorLight([MarshalAs(UnmanagedType.U1)] bool value)
		{
			if (value)
			{
				Module1.glColorMaterial(Module1.GL_FRONT_AND_BACK, GL_AMBIENT_AND_DIFFUSE);
				Module1.glEnable(GL_COLOR_MATERIAL);
			}
			else
			{
				Module1.glDisable(GL_COLOR_MATERIAL);
			}
		}

		/// <summary>
		/// 3D の座標をモデル座標 (画素位置と 16 ビットの高さ) に戻します。ModelToD3(Point3) の逆です。
		/// </summary>
		public virtual Point3 D3ToModel(Point3D d3)
		{
			// The ratio is divided out and the result normalized to 0..1 over the model range,
			// then scaled to a pixel index: valueX 0.5 on an image 101 wide gives x = round(0.5 ×
			// 100) = 50.
			double valueX = (d3.X / m_ratioX - D3ViewerConstants.ModelXMin) / (D3ViewerConstants.ModelXMax - D3ViewerConstants.ModelXMin);
			// Measured down from ModelYMax, so the top of the 3D range maps to image row 0.
			double valueY = (D3ViewerConstants.ModelYMax - d3.Y / m_ratioY) / (D3ViewerConstants.ModelYMax - D3ViewerConstants.ModelYMin);
			double minZ = 0;
			double maxZ = 65535;
			// With Z clipping the 0..1 height spans MinZ..MaxZ instead of 0..65535; MinZ 1000,
			// MaxZ 3000 and valueZ 0.5 give 2000.
			if (m_data.ApplicationData.ClippingData.ClipZ)
			{
				minZ = m_data.ApplicationData.ClippingData.MinZ;
				maxZ = m_data.ApplicationData.ClippingData.MaxZ;
			}
			// A zero Z ratio gives valueZ 0, so z comes out as minZ.
			double valueZ = (m_ratioZ == 0.0) ? 0.0 : (d3.Z / m_ratioZ - D3ViewerConstants.ModelZMin) / (D3ViewerConstants.ModelZMax - D3ViewerConstants.ModelZMin);
			int x = (int)Math.Round(valueX * (m_data.ModelData.ImageWidth - 1));
			int y = (int)Math.Round(valueY * (m_data.ModelData.ImageHeight - 1));
			int z = (int)Math.Round(minZ + valueZ * (maxZ - minZ));
			return new Point3(x, y, z);
		}

		/// <summary>3D の座標を画面 (左上原点) の座標にします。</summary>
		public virtual unsafe PointD GetD2PositionD(Point3D point)
		{
			double winX, winY, winZ;
			fixed (double* model = m_modelMatrix, projection = m_projectionMatrix)
			fixed (int* viewport = m_viewport)
			{
				// gluProject counts winY up from the bottom; subtracting it from the viewport
				// height turns it into a top-left screen y.
				Module1.gluProject(point.X, point.Y, point.Z, model, projection, viewport, &winX, &winY, &winZ);
			}
			return new PointD(winX, m_viewport[3] - winY);
		}

		/// <summary>画面の点の奥行き (深度バッファの値) を読みます。</summary>
		private unsafe float ReadDepth(Point point)
		{
			float depth = 1f;
			Gdi32.wglMakeCurrent(m_hDC, m_hglRenderingContext);
			// Screen y is converted to a GL row: on a 600-high viewport, screen y 0 reads row 599.
			Module1.glReadPixels(point.X, m_viewport[3] - point.Y - 1, 1, 1, GL_DEPTH_COMPONENT, GL_FLOAT, &depth);
			return depth;
		}

		/// <summary>描画済みの画面の指定範囲の色を読みます (画面の上の行から順に)。</summary>
		internal unsafe Bitmap ReadImage(Rectangle rect)
		{
			// The caller owns the returned Bitmap.
			Bitmap image = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			System.Drawing.Imaging.BitmapData bits = image.LockBits(new Rectangle(Point.Empty, rect.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, image.PixelFormat);
			try
			{
				Gdi32.wglMakeCurrent(m_hDC, m_hglRenderingContext);
				// OpenGL の行は下から数えるので、画面の行ごとに読みます。
				for (int row = 0; row < rect.Height; row++)
				{
					// GL_BGRA matches the byte order of a Format32bppRgb pixel in memory, so
					// nothing is swapped; with rect.Y 10 on a 600-high view, row 0 reads GL row
					// 589 and is written at Scan0.
					Module1.glReadPixels(rect.X, m_size.Height - rect.Y - row - 1, rect.Width, 1, GL_BGRA, GL_UNSIGNED_BYTE, (byte*)bits.Scan0 + row * bits.Stride);
				}
			}
			finally
			{
				image.UnlockBits(bits);
			}
			return image;
		}

		/// <summary>
		/// Uses the same y flip as ReadDepth and the saved Z-scaled model-view, so results are in
		/// coordinates before the Z ratio is applied.
		/// </summary>
		private unsafe Point3D UnProject(Point point, double depth)
		{
			double x, y, z;
			fixed (double* model = m_modelMatrix, projection = m_projectionMatrix)
			fixed (int* viewport = m_viewport)
			{
				Module1.gluUnProject(point.X, m_viewport[3] - point.Y - 1, depth, model, projection, viewport, &x, &y, &z);
			}
			return new Point3D(x, y, z);
		}

		/// <summary>画面の点に描かれている 3D の座標です (何も描かれていなければ奥の面の座標)。</summary>
		public virtual Point3D GetD3Position(Point point)
		{
			// The depth is used unchecked, so an empty pixel unprojects onto the far plane.
			return this.UnProject(point, this.ReadDepth(point));
		}

		/// <summary>画面の点に描かれている表面形状上の 3D の座標です。表面に当たらなければ空の座標です。</summary>
		public virtual Point3D GetD3PositionS(Point point)
		{
			float depth = this.ReadDepth(point);
			// 1 is the cleared depth, meaning nothing was drawn there; the default Point3D then
			// marks the miss.
			if (depth >= 1f)
			{
				return new Point3D();
			}
			return this.UnProject(point, depth);
		}
	}
}
