/*
 * Renders a height-map model with OpenGL on a Windows device context, turning image pixel
 * positions and 16-bit height values into scaled 3D coordinates. SetupRatio divides the X, Y and
 * clipped Z physical sizes by the largest of them. CreateLookupTables bakes those ratios into
 * per-column, per-row and per-height tables that ModelToD3(Point3) reads, while the other
 * conversion and drawing methods apply the same ratios on the fly. Change events from the viewer,
 * model and application data rerun subsets of ratio, tables, Setup, surface DIB and texture
 * rebuild, keeping that order; the model and application handlers act only once a rendering
 * context exists. Reset and NonFinalizeDispose make the context current before freeing models,
 * textures, DIBs and vertices, then detach and delete it. Text drawing depends on the
 * per-character display lists that SetupFont builds and DisposeFont frees.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// OpenGLのビュー
	/// </summary>
	internal partial class D3ViewOpenGL : IRenderer
	{
		/// <summary>
		/// データ
		/// </summary>
		private D3ViewerData m_data;

		/// <summary>
		/// 現在の表面の描画に使用しているテクスチャ
		/// </summary>
		private ITexture m_currentTexture;

		/// <summary>
		/// 通常の表面の描画に使用しているテクスチャ
		/// </summary>
		private TextureOpenGL m_texture;

		/// <summary>
		/// 表面の描画に使用しているDIB
		/// </summary>
		private Dib m_surfaceDib;

		/// <summary>
		/// テクスチャ＋輝度合成表面の描画に使用しているDIB
		/// </summary>
		private Dib m_blendDib;

		/// <summary>
		/// 輝度合成テクスチャ
		/// </summary>
		private MixShadingTexture m_mixShadingTexture;

		/// <summary>
		/// 描画するデバイスコンテキストのハンドル
		/// </summary>
		private IntPtr m_hDC;

		/// <summary>
		/// 描画オプション
		/// </summary>
		private uint m_flags;

		/// <summary>
		/// OpenGLのハンドル
		/// </summary>
		private IntPtr m_hglRenderingContext;

		/// <summary>
		/// サイズ
		/// </summary>
		private Size m_size;

		/// <summary>
		/// テクスチャの水平方向のサイズ
		/// </summary>
		private int m_textureWidth;

		/// <summary>
		/// テクスチャの垂直方向のサイズ
		/// </summary>
		private int m_textureHeight;

		/// <summary>
		/// 形状の表示モードや色の変更やプラグインによるモデルの編集の際に使用するモデル
		/// </summary>
		private D3ModelManager m_models;

		/// <summary>
		/// 前側で表示する形状のマネージャ
		/// </summary>
		private D3ModelManager m_frontModels;

		/// <summary>
		/// 後ろ側で表示する形状のマネージャ
		/// </summary>
		private D3ModelManager m_backModels;

		/// <summary>
		/// 描画に使用する頂点情報
		/// </summary>
		private ShapeVerticesBase m_vertices;

		/// <summary>
		/// 描画する最大の高さ
		/// </summary>
		private int m_maxHeight;

		/// <summary>
		/// X座標情報を格納するテーブル
		/// </summary>
		private double[] m_xTable;

		/// <summary>
		/// Y座標情報を格納するテーブル
		/// </summary>
		private double[] m_yTable;

		/// <summary>
		/// Z座標情報を格納するテーブル
		/// </summary>
		private double[] m_zTable;

		/// <summary>
		/// X方向の倍率
		/// </summary>
		private double m_ratioX;

		/// <summary>
		/// Y方向の倍率
		/// </summary>
		private double m_ratioY;

		/// <summary>
		/// Z方向の倍率
		/// </summary>
		private double m_ratioZ;

		/// <summary>
		/// 前回初期化処理を行った際のモデルビュー
		/// </summary>
		private ModelView m_currentModelView;

		/// <summary>
		/// テクスチャプラグイン
		/// </summary>
		private ITexturePlugin m_texturePlugin;

		/// <summary>
		/// 前面の形状
		/// </summary>
		private ID3Model m_shape;

		/// <summary>
		/// 色の凡例の形状
		/// </summary>
		private ID3Model m_colorGuide;

		/// <summary>
		/// 初期化されたフォントの文字
		/// </summary>
		private List<char> m_setupChars;

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">データ</param>
		/// <param name="hDC">デバイスコンテキストのハンドル</param>
		/// <param name="flags">描画オプション</param>
		public D3ViewOpenGL(D3ViewerData data, IntPtr hDC, uint flags)
		{
			//描画情報の登録
			m_data = data;
			m_hDC = hDC;
			m_flags = flags;
			// A zero rendering context makes ModelData_Change and ApplicationData_Change do
			// nothing, and makes Reset skip its release block, until a context handle is stored in
			// this field.
			m_hglRenderingContext = (IntPtr)0;
			m_models = new D3ModelManager();
			m_frontModels = new D3ModelManager();
			m_backModels = new D3ModelManager();
			m_shape = null;
			m_colorGuide = null;
			// Records every character for which SetupFont built a display list, so DisposeFont
			// deletes exactly those lists.
			m_setupChars = new List<char>();

			//比率の設定
			this.SetupRatio();

			//表示テーブルの作成
			m_xTable = new double[m_data.ModelData.ImageWidth];
			// The X and Y tables get one entry per image column and row, and the Z table one entry
			// per 16-bit height value (0 to 65535). SetupRatio must already have run, because
			// CreateLookupTables multiplies every entry by the current ratios.
			m_yTable = new double[m_data.ModelData.ImageHeight];
			m_zTable = new double[65536];
			this.CreateLookupTables();

			//データの変更に伴うイベントの設定
			m_data.Change += new EventHandler(this.Data_Change);
			// These handlers are removed in NonFinalizeDispose by building equal delegates, which
			// C# matches on target and method.
			m_data.ModelData.Change += new D3ViewerModelDataChangedEventHandler(this.ModelData_Change);
			m_data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(this.ApplicationData_Change);
		}
		#endregion

		#region 破棄処理
		/// <summary>
		/// 破棄処理
		/// </summary>
		/// <param name="disposing">Disposeメソッドからの呼び出しかどうか</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path releases anything; Dispose(false) does no work.
			if (disposing)
			{
				this.NonFinalizeDispose();
			}
		}
		#endregion

		#region IDisposable メンバ
		/// <summary>
		/// IDisposable の破棄処理
		/// </summary>
		public void Dispose()
		{
			// Releases the OpenGL resources and event subscriptions, then tells the GC that no
			// finalization is needed.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region IRenderer メンバ
		/// <summary>
		/// 現在のモデルビュー
		/// </summary>
		public virtual ModelView CurrentModelView
		{
			get
			{
				return m_currentModelView;
			}
		}

		/// <summary>
		/// 前側で表示する形状のマネージャ
		/// </summary>
		public virtual ID3ModelManager FrontModels
		{
			get
			{
				return m_frontModels;
			}
		}

		/// <summary>
		/// 後ろ側で表示する形状のマネージャ
		/// </summary>
		public virtual ID3ModelManager BackModels
		{
			get
			{
				return m_backModels;
			}
		}

		/// <summary>
		/// サイズ
		/// </summary>
		public virtual Size Size
		{
			get
			{
				return m_size;
			}
		}

		/// <summary>
		/// 描画に使用する頂点情報
		/// </summary>
		public ShapeVerticesBase Vertices
		{
			get
			{
				return m_vertices;
			}
		}

		/// <summary>
		/// 描画するデバイスコンテキストのハンドル
		/// </summary>
		internal IntPtr HandleDC
		{
			get
			{
				return m_hDC;
			}
		}

		/// <summary>
		/// 描画オプション
		/// </summary>
		internal uint Flags
		{
			get
			{
				return m_flags;
			}
		}

		/// <summary>
		/// サイズを設定する
		/// </summary>
		/// <param name="size">サイズ</param>
		public virtual void Setup(Size size)
		{
			// Passes 0 as the data flag, the same value Reset uses when it asks for a full data
			// setup.
			this.Setup(size, 0);
		}

		/// <summary>
		/// リソースを再設定する
		/// </summary>
		/// <param name="size">サイズ</param>
		/// <param name="hDC">デバイスコンテキストのハンドル</param>
		/// <param name="flags">描画オプション</param>
		/// <param name="bNonSetupData">データを再設定する必要が無い場合は0、でない場合は0以外の値</param>
		public void Reset(Size size, IntPtr hDC, uint flags, int bNonSetupData)
		{
			//リソースを開放する
			if (m_hglRenderingContext != (IntPtr)0)
			{
				//OpenGLの位置のセット
				Gdi32.wglMakeCurrent(m_hDC, m_hglRenderingContext);

				//表面ディスプレイリストの開放
				m_models.Clear(true);
				m_shape = null;
				m_colorGuide = null;

				//テクスチャの開放
				if (m_texture != null)
				{
					// The context was made current just above, so the GL objects owned by the
					// models and textures are freed in this renderer's context and not in
					// whichever context was current before.
					m_texture.Dispose();
					m_texture = null;
				}
				if (m_mixShadingTexture != null)
				{
					m_mixShadingTexture.Dispose();
					m_mixShadingTexture = null;
				}

				//表面ディスプレイリストを作成するDIBを開放
				if (m_surfaceDib != null)
				{
					m_surfaceDib.Dispose();
					m_surfaceDib = null;
				}
				if (m_blendDib != null)
				{
					m_blendDib.Dispose();
					m_blendDib = null;
				}
				// m_currentTexture pointed at one of the textures just disposed, so it is cleared;
				// the next SelectTexture chooses again.
				m_currentTexture = null;

				//頂点情報を初期化
				if (m_vertices != null)
				{
					m_vertices.Dispose();
					m_vertices = null;
					// A full collection is forced right after the vertex data is released.
					GC.Collect();
				}

				//OpenGLの位置のリセット
				Gdi32.wglMakeCurrent(IntPtr.Zero, IntPtr.Zero);

				//OpenGLのレンダリングコンテキストの削除
				Gdi32.wglDeleteContext(m_hglRenderingContext);
				// Zeroing the handle means a second Reset skips this block, and the data handlers
				// stay idle until a new context is stored.
				m_hglRenderingContext = (IntPtr)0;
			}

			//パラメータの設定
			m_hDC = hDC;
			// The new DC and flags are stored before the ratios and tables are rebuilt, so later
			// setup works against the new target.
			m_flags = flags;

			//比率の再設定
			this.SetupRatio();

			//表示テーブルの作成
			m_xTable = new double[m_data.ModelData.ImageWidth];
			m_yTable = new double[m_data.ModelData.ImageHeight];
			// Fresh arrays are sized from the current image dimensions, so a changed image size is
			// picked up before CreateLookupTables fills them.
			m_zTable = new double[65536];
			this.CreateLookupTables();

			//サイズの設定
			this.Setup(size, bNonSetupData);
			// A nonzero bNonSetupData is passed on to Setup and also skips rebuilding the surface
			// DIB and the texture here.
			if (bNonSetupData == 0)
			{
				//表面ディスプレイリストを作成するDIBを作成
				this.MakeSurfaceDib();

				//テクスチャの設定
				this.SetupTexture();
			}
		}

		/// <summary>
		/// リソースを再設定する
		/// </summary>
		/// <param name="size">サイズ</param>
		/// <param name="hDC">デバイスコンテキストのハンドル</param>
		public void Reset(Size size, IntPtr hDC)
		{
			// Keeps the current flags and requests a full data setup (flag 0).
			this.Reset(size, hDC, m_flags, 0);
		}

		/// <summary>
		/// サイズを設定する
		/// </summary>
		/// <param name="size">サイズ</param>
		public virtual void SetSize(Size size)
		{
			//サイズの設定
			m_size = size;
		}

		/// <summary>
		/// 2重バッファの表示を切り替える
		/// </summary>
		public virtual void SwapBuffers()
		{
			//OpenGLの２重バッファ処理
			Gdi32.SwapBuffers(m_hDC);
		}

		/// <summary>
		/// 頂点のセットを行う
		/// </summary>
		/// <param name="point">モデルの座標</param>
		public virtual void SetVertex(Point3D point)
		{
			//頂点のセット
			Gdi32.glVertex3d(point.X, point.Y, point.Z);
		}

		/// <summary>
		/// モデルの座標を指定してその座標への頂点のセットを行う
		/// </summary>
		/// <param name="x">X軸の位置</param>
		/// <param name="y">Y軸の位置</param>
		/// <param name="z">Z軸の位置</param>
		/// <param name="offsetZ">Z軸方向のオフセット</param>
		public void SetVertex(double x, double y, double z, double offsetZ)
		{
			//比率をかける
			x = m_ratioX * x;
			// Model units are scaled per axis. For example, with m_ratioZ 0.2, z 10 becomes 2.
			y = m_ratioY * y;
			z = m_ratioZ * z;
			// The offset is added after scaling, so it is in scaled units. With the example above,
			// offsetZ 1 gives a final z of 3.
			z += offsetZ;

			//頂点のセット
			Gdi32.glVertex3d(x, y, z);
		}

		/// <summary>
		/// モデルの座標を指定してその座標への頂点のセットを行う
		/// </summary>
		/// <param name="x">X軸の位置</param>
		/// <param name="y">Y軸の位置</param>
		/// <param name="z">Z軸の位置</param>
		public void SetVertex(double x, double y, double z)
		{
			// Same as the four-argument overload with no Z offset.
			this.SetVertex(x, y, z, 0);
		}

		/// <summary>
		/// 同心円の矢印を描画する
		/// </summary>
		/// <param name="x">X軸の位置</param>
		/// <param name="y">Y軸の位置</param>
		/// <param name="z">Z軸の位置</param>
		/// <param name="axis">矢印の方向を表す軸</param>
		[HandleProcessCorruptedStateExceptions]
		public void DrawArrow(double x, double y, double z, Axis axis)
		{
			//比率をかける
			x = m_ratioX * x;
			// Only the arrow position is scaled; ArrowWidth and ArrowLength are used unscaled, so
			// the arrowhead keeps the same size on every axis ratio.
			y = m_ratioY * y;
			z = m_ratioZ * z;

			//矢印の幅
			double width = D3ViewerConstants.ArrowWidth;

			//矢印の幅として１度だけ計算
			double cos120 = Math.Cos(2 * Math.PI / 3) * D3ViewerConstants.ArrowWidth;
			// cos(2π/3) is -0.5 and sin(2π/3) is about 0.866. Multiplied by the arrow width, they
			// give the offsets of the second and third base points, 120° and 240° around a circle
			// of radius ArrowWidth.
			double sin120 = Math.Sin(2 * Math.PI / 3) * D3ViewerConstants.ArrowWidth;

			//矢印を描画する
			Gdi32.glBegin(4u); // GL_TRIANGLES
			// Mode 4 is GL_TRIANGLES, so each group of three glVertex3d calls forms one triangle.
			// The finally block keeps glBegin and glEnd paired even if a call throws.
			try
			{
				//色をセット
				Gdi32.glColor3d(1.0, 1.0, 1.0);
				// In every case the three triangles share an apex at ArrowLength along the chosen
				// axis and take the three base points in pairs. This builds the sides of a
				// three-sided pyramid; no base face is drawn. With width 1 on the X axis, the base
				// points are (y+1, z), (y-0.5, z+0.866) and (y-0.5, z-0.866).
				switch (axis)
				{
					case Axis.X:

						//点のセット
						Gdi32.glVertex3d(D3ViewerConstants.ArrowLength + x, y, z);
						// X arrow: the base lies in the YZ plane at x. Despite its name, x1 holds
						// the Y coordinate of the first base point.
						double x1 = width + y;
						Gdi32.glVertex3d(x, x1, z);
						double z1 = z1 = sin120 + z;
						double y1 = y1 = cos120 + y;
						Gdi32.glVertex3d(x, y1, z1);

						//点のセット
						Gdi32.glVertex3d(D3ViewerConstants.ArrowLength + x, y, z);
						Gdi32.glVertex3d(x, x1, z);
						// z2 mirrors z1 across z to give the 240° base point.
						double z2 = z2 = z - sin120;
						Gdi32.glVertex3d(x, y1, z2);

						//点のセット
						Gdi32.glVertex3d(D3ViewerConstants.ArrowLength + x, y, z);
						Gdi32.glVertex3d(x, y1, z1);
						Gdi32.glVertex3d(x, y1, z2);
						break;

					case Axis.Y:

						//点のセット
						Gdi32.glVertex3d(x, D3ViewerConstants.ArrowLength + y, z);
						// Y arrow: the base lies in the XZ plane at y. y2 holds the X coordinate
						// of the first base point.
						double y2 = width + x;
						Gdi32.glVertex3d(y2, y, z);
						z1 = z1 = sin120 + z;
						x1 = x1 = cos120 + x;
						Gdi32.glVertex3d(x1, y, z1);

						//点のセット
						Gdi32.glVertex3d(x, D3ViewerConstants.ArrowLength + y, z);
						Gdi32.glVertex3d(y2, y, z);
						z2 = z2 = z - sin120;
						Gdi32.glVertex3d(x1, y, z2);

						//点のセット
						Gdi32.glVertex3d(x, D3ViewerConstants.ArrowLength + y, z);
						Gdi32.glVertex3d(x1, y, z1);
						Gdi32.glVertex3d(x1, y, z2);
						break;

					case Axis.Z:

						//点のセット
						Gdi32.glVertex3d(x, y, D3ViewerConstants.ArrowLength + z);
						// Z arrow: the base lies in the XY plane at z, and y3 mirrors y1 across y
						// for the 240° point.
						y2 = width + x;
						Gdi32.glVertex3d(y2, y, z);
						x1 = x1 = cos120 + x;
						y1 = y1 = sin120 + y;
						Gdi32.glVertex3d(x1, y1, z);

						//点のセット
						Gdi32.glVertex3d(x, y, D3ViewerConstants.ArrowLength + z);
						Gdi32.glVertex3d(y2, y, z);
						double y3 = y3 = y - sin120;
						Gdi32.glVertex3d(x1, y3, z);

						//点のセット
						Gdi32.glVertex3d(x, y, D3ViewerConstants.ArrowLength + z);
						Gdi32.glVertex3d(x1, y1, z);
						Gdi32.glVertex3d(x1, y3, z);
						break;
				}
			}
			finally
			{
				Gdi32.glEnd();
			}
		}

		/// <summary>
		/// 文字列を描画する
		/// </summary>
		/// <param name="x">X軸の位置</param>
		/// <param name="y">Y軸の位置</param>
		/// <param name="z">Z軸の位置</param>
		/// <param name="offsetZ">Z軸方向のオフセット</param>
		/// <param name="text">文字列</param>
		public void DrawString(double x, double y, double z, double offsetZ, string text)
		{
			//各数値の変更倍率
			x = m_ratioX * x;
			y = m_ratioY * y;
			z = m_ratioZ * z;
			// The raster position set next anchors the bitmap glyphs; each glyph list advances it
			// for the following character.
			z += offsetZ;

			//座標の指定
			Gdi32.glRasterPos3d(x, y, z);

			//1文字ずつ送る
			int index;
			// Each character is drawn by calling the display list whose number equals its char
			// code, which is how SetupFont numbered them. A character SetupFont never set up names
			// an undefined list, and OpenGL ignores that call.
			for (index = 0; index < text.Length; index++)
			{
				//文字列の描画
				Gdi32.glCallList(text[index]);
			}
		}

		/// <summary>
		/// 文字列を描画する
		/// </summary>
		/// <param name="x">X軸の位置</param>
		/// <param name="y">Y軸の位置</param>
		/// <param name="z">Z軸の位置</param>
		/// <param name="text">文字列</param>
		public void DrawString(double x, double y, double z, string text)
		{
			//各数値の変更倍率
			x = m_ratioX * x;
			y = m_ratioY * y;
			z = m_ratioZ * z;

			//座標の指定
			Gdi32.glRasterPos3d(x, y, z);

			//1文字ずつ送る
			int index;
			// Same per-character list lookup as the overload with an offset, but without a Z
			// offset.
			for (index = 0; index < text.Length; index++)
			{
				//文字列の描画
				Gdi32.glCallList(text[index]);
			}
		}

		/// <summary>
		/// 色を設定する
		/// </summary>
		/// <param name="color">色</param>
		public virtual void SetMaterialColor(Color color)
		{
			//色の変更
			Gdi32.glColor3ub(color.R, color.G, color.B);
		}

		/// <summary>
		/// テクスチャを変更する
		/// </summary>
		/// <param name="type">テクスチャの種類</param>
		public virtual void SelectTexture(RenderingTextureType type)
		{
			//今までのテクスチャを保管
			ITexture oldTexture = m_currentTexture;

			//変更するテクスチャを選択
			switch (type)
			{
				case RenderingTextureType.D3:
					// The D3 type selects the plain surface texture, and MixShading selects the
					// brightness-blend texture. Any other type leaves the current texture as it
					// was.
					m_currentTexture = m_texture;
					break;

				case RenderingTextureType.MixShading:
					m_currentTexture = m_mixShadingTexture;
					break;
			}

			//有効にする
			if (m_currentTexture != null)
			{
				// Activate runs on every call, even when the selection did not change.
				m_currentTexture.Activate();
			}

			//プラグインを設定
			if (m_currentTexture != oldTexture)
			{
				// The plugin is moved only when the texture actually changes: the old texture is
				// detached, then the new one receives the stored plugin.
				if (oldTexture != null)
				{
					oldTexture.SetPlugin(null);
				}
				if (m_currentTexture != null)
				{
					m_currentTexture.SetPlugin(m_texturePlugin);
				}
			}
		}

		/// <summary>
		/// テクスチャの参照する点を登録する
		/// </summary>
		/// <param name="point">参照する点（パーセント単位）</param>
		public virtual void SetTexturePoint(Point point)
		{
			//登録
			if (m_currentTexture != null)
			{
				// The point is in percent units. It is dropped silently when no texture is
				// selected.
				m_currentTexture.SetPoint(point);
			}
		}

		/// <summary>
		/// クリッピングのX軸とY軸の範囲を返す
		/// </summary>
		/// <returns>クリッピングのX軸とY軸の範囲</returns>
		public virtual Rectangle GetClippingBounds()
		{
			//モデルの範囲(Z範囲を表す多角形は取り除いた分)
			int minX = 0;
			// Without clipping, the bounds are the whole image, with inclusive maxima of width-1
			// and height-1.
			int maxX = m_data.ModelData.ImageWidth - 1;
			if (m_data.ApplicationData.ClippingData.ClipX)
			{
				minX = m_data.ApplicationData.ClippingData.MinX;
				maxX = m_data.ApplicationData.ClippingData.MaxX;
			}

			int minY = 0;
			int maxY = m_data.ModelData.ImageHeight - 1;
			if (m_data.ApplicationData.ClippingData.ClipY)
			{
				minY = m_data.ApplicationData.ClippingData.MinY;
				maxY = m_data.ApplicationData.ClippingData.MaxY;
			}

			//モデルの範囲を作成
			Rectangle rectangle = new Rectangle(minX, minY, (maxX - minX) + 1, (maxY - minY) + 1);
			// The inclusive min/max pair becomes a width and height by adding 1. For example, MinX
			// 10 and MaxX 99 give X 10 and width 90.
			return rectangle;
		}

		/// <summary>
		/// データの範囲を返す
		/// </summary>
		/// <returns>データの範囲</returns>
		public virtual Rectangle GetDataBounds()
		{
			//画像全体
			Rectangle rectangle = new Rectangle(0, 0, m_data.ModelData.ImageWidth, m_data.ModelData.ImageHeight);
			// Unlike GetClippingBounds, this always covers the full image and ignores the clipping
			// settings.
			return rectangle;
		}

		/// <summary>
		/// モデルの座標をD3上の座標で返す
		/// </summary>
		/// <param name="model">モデルの頂点</param>
		/// <param name="bClipXY">xyをクリッピングするかどうか</param>
		/// <param name="bClipZ">zをクリッピングするかどうか</param>
		/// <returns>モデルのD3上の座標</returns>
		public virtual Point3D ModelToD3(Point3D model, [MarshalAs(UnmanagedType.U1)] bool bClipXY,
										 [MarshalAs(UnmanagedType.U1)] bool bClipZ)
		{
			//各変数
			double x;
			double y;
			double z;
			double minZ;
			double maxZ;
			Point3D point3DD;
			double diffX;
			double diffY;
			double diffZ;
			double valueX;
			double valueY;
			double valueZ;

			//x方向の変更倍率
			valueX = model.X / (m_data.ModelData.ImageWidth - 1);
			diffX = (D3ViewerConstants.ModelXMax - D3ViewerConstants.ModelXMin) * valueX;
			// X maps linearly from pixel 0..ImageWidth-1 onto ModelXMin..ModelXMax. For example,
			// with ImageWidth 513, X 256 gives valueX 0.5, so x lands midway between the two
			// limits.
			x = D3ViewerConstants.ModelXMin + diffX;
			if (bClipXY == true)
			{
				x = Math.Min(x, D3ViewerConstants.ModelXMax);
				x = Math.Max(x, D3ViewerConstants.ModelXMin);
			}

			//y方向の変更倍率
			valueY = model.Y / (m_data.ModelData.ImageHeight - 1);
			diffY = (D3ViewerConstants.ModelYMin - D3ViewerConstants.ModelYMax) * valueY;
			// Y is reversed: pixel row 0 maps to ModelYMax and the last row maps to ModelYMin.
			y = D3ViewerConstants.ModelYMax + diffY;
			if (bClipXY == true)
			{
				y = Math.Min(y, D3ViewerConstants.ModelYMax);
				// XY limits are enforced only when bClipXY is true, so positions outside the image
				// can map outside the model box.
				y = Math.Max(y, D3ViewerConstants.ModelYMin);
			}

			//zクリッピングを行う場合
			if (m_data.ApplicationData.ClippingData.ClipZ)
			{
				minZ = m_data.ApplicationData.ClippingData.MinZ;
				maxZ = m_data.ApplicationData.ClippingData.MaxZ;
			}
			else
			{
				//zクリッピングを行わない場合は0〜65535
				minZ = 0;
				// Without Z clipping, the whole 16-bit height range spans ModelZMin..ModelZMax.
				maxZ = 65535;
			}

			//z方向の変更倍率
			if (maxZ - minZ == 0)
			{
				//0で割らないように
				z = 0;
			}
			else
			{
				// Example: with minZ 1000 and maxZ 3000, a height of 2000 gives valueZ 0.5 and
				// lands midway in the model Z range. A height of 500 gives -0.25 and lies below
				// ModelZMin.
				valueZ = (model.Z - minZ) / (maxZ - minZ);
				diffZ = (D3ViewerConstants.ModelZMax - D3ViewerConstants.ModelZMin) * valueZ;
				z = D3ViewerConstants.ModelZMin + diffZ;
			}

			if (bClipZ == true)
			{
				// Only with bClipZ are heights outside the clip range pulled back to the model Z
				// limits.
				z = Math.Min(z, D3ViewerConstants.ModelZMax);
				z = Math.Max(z, D3ViewerConstants.ModelZMin);
			}

			//変更した比率にかける
			x = m_ratioX * x;
			// The ratios are applied last, the same way CreateLookupTables bakes them into its
			// entries.
			y = m_ratioY * y;
			z = m_ratioZ * z;

			//作成した値から頂点を作成
			point3DD = new Point3D(x, y, z);
			return point3DD;
		}

		/// <summary>
		/// モデルの座標をD3上の座標で返す
		/// </summary>
		/// <param name="model">モデルの頂点</param>
		/// <returns>モデルのD3上の座標</returns>
		public virtual Point3D ModelToD3(Point3 model)
		{
			//範囲外だった場合の対応
			int x = model.X;
			x = Math.Max(x, 0);
			// Clamping keeps the table indices in bounds. For example, X -3 reads m_xTable[0], and
			// X equal to ImageWidth reads the last entry.
			x = Math.Min(x, m_data.ModelData.ImageWidth - 1);
			int y = model.Y;
			y = Math.Max(y, 0);
			y = Math.Min(y, m_data.ModelData.ImageHeight - 1);
			int z = model.Z;
			z = Math.Max(z, 0);
			// The height is clamped to the Z table's 0..65535 range before lookup.
			z = Math.Min(z, 65535);

			//モデルの座標のD3上の座標を取得
			//モデルの座標を3次元座標に直す
			Point3D point3 = new Point3D(m_xTable[x], m_yTable[y], m_zTable[z]);
			return point3;
		}

		/// <summary>
		/// モデルの座標をD3上の座標で返す (2次元表示モード用)Ｚ値に限らず±３組枠より上の位置までを表示する（０〜６５５３５から直接決定する）
		/// </summary>
		/// <param name="model">モデルの頂点</param>
		/// <returns>モデルのD3上の座標</returns>
		public virtual Point3D ModelZRangeToD3(Point3 model)
		{
			//範囲外だった場合の対応
			int x = model.X;
			x = Math.Max(x, 0);
			x = Math.Min(x, m_data.ModelData.ImageWidth - 1);
			int y = model.Y;
			y = Math.Max(y, 0);
			y = Math.Min(y, m_data.ModelData.ImageHeight - 1);
			// The height is not clamped or looked up in a table here; it is mapped directly, so
			// values outside 0..65535 are still accepted.
			int z = model.Z;

			//モデルの座標のD3上の座標を取得
			//モデルの座標を3次元座標に直す
			double X = m_xTable[x];
			double Y = m_yTable[y];

			double minZ;
			double maxZ;
			//zクリッピングを行う場合

			if (m_data.ApplicationData.ClippingData.ClipZ)
			{
				minZ = m_data.ApplicationData.ClippingData.MinZ;
				maxZ = m_data.ApplicationData.ClippingData.MaxZ;
			}
			else
			{
				//zクリッピングを行わない場合は0〜65535
				minZ = 0;
				maxZ = 65535;
			}

			//z方向の変更倍率
			double Z;

			if (maxZ - minZ == 0)
			{
				//0で割らないように
				Z = 0;
			}
			else
			{
				// Because minZ is a double, the integer z is promoted and the division is
				// fractional.
				double valueZ = (z - minZ) / (maxZ - minZ);
				double diffZ = (D3ViewerConstants.ModelZMax - D3ViewerConstants.ModelZMin) * valueZ;
				Z = D3ViewerConstants.ModelZMin + diffZ;
			}

			// The result is always limited to the model Z range, whatever bClipZ-style option a
			// caller might want.
			Z = Math.Min(Z, D3ViewerConstants.ModelZMax);
			Z = Math.Max(Z, D3ViewerConstants.ModelZMin);

			Z = m_ratioZ * Z;

			Point3D point3 = new Point3D(X, Y, Z);
			return point3;
		}


		/// <summary>
		/// このメソッドはModelZRangeToD3になったので使用しないでください
		/// 　モデルの座標をD3上の座標で返す (2次元表示モード用)Ｚ値に限らず±３組枠より上の位置までを表示する（０〜６５５３５から直接決定する）
		/// </summary>
		/// <param name="model">モデルの頂点</param>
		/// <returns>モデルのD3上の座標</returns>
		[Obsolete("メソッド名をModelZRangeToD3に変えたが、D3ViewerModuleでこのメソッドを使用していたため残す")]
		public virtual Point3D UnlimitedModelToD3(Point3 model)
		{
			// Forwards unchanged to ModelZRangeToD3.
			return ModelZRangeToD3(model);
		}

		/// <summary>
		/// 3D内の座標からD2上の座標を取得
		/// </summary>
		/// <param name="point">3D内の座標</param>
		/// <returns>D2上の座標</returns>
		public virtual Point GetD2Position(Point3D point)
		{
			//D2上の座標を取得
			PointD pointD = this.GetD2PositionD(point);
			// The cast truncates toward zero: 12.9 becomes 12 and -0.5 becomes 0.
			Point point2 = new Point((int)pointD.X, (int)pointD.Y);
			return point2;
		}

		/// <summary>
		/// カレントの変換マトリックスに対して軸比率を適用する
		/// </summary>
		/// <param name="pX">X軸の座標（NULLの場合は処理しない）</param>
		/// <param name="pY">Y軸の座標（NULLの場合は処理しない）</param>
		/// <param name="pZ">Z軸の座標（NULLの場合は処理しない）</param>
		public unsafe void OptimizeAxisRange(double* pX, double* pY, double* pZ)
		{
			// A null pointer skips that axis; the others are scaled in place by their ratios.
			if (pX != null)
			{
				*pX = m_ratioX * (*pX);
			}
			if (pY != null)
			{
				*pY = m_ratioY * (*pY);
			}
			if (pZ != null)
			{
				*pZ = m_ratioZ * (*pZ);
			}
		}

		/// <summary>
		/// カレントの変換マトリックスに対して比を画像情報に戻す
		/// </summary>
		/// <param name="pX">X軸の座標（NULLの場合は処理しない）</param>
		/// <param name="pY">Y軸の座標（NULLの場合は処理しない）</param>
		/// <param name="pZ">Z軸の座標（NULLの場合は処理しない）</param>
		public unsafe void UniformAxisRange(double* pX, double* pY, double* pZ)
		{
			if (pX != null)
			{
				*pX /= m_ratioX;
			}
			if (pY != null)
			{
				*pY /= m_ratioY;
			}
			// Z is divided by the product of the application D3RatioZ and m_ratioZ, while X and Y
			// are divided only by their own ratios.
			if (pZ != null)
			{
				//Ｚ軸単独で処理しないように確認
				double cal = m_data.ApplicationData.D3RatioZ * m_ratioZ;
				*pZ /= cal;
			}
		}

		/// <summary>
		/// テクスチャのプラグインを設定する
		/// </summary>
		/// <param name="plugin">プラグイン</param>
		public virtual void SetTexturePlugin(ITexturePlugin plugin)
		{
			//情報の保存
			m_texturePlugin = plugin;

			//プラグインの設定
			if (m_currentTexture != null)
			{
				// The plugin is stored even when no texture is selected, so SelectTexture can hand
				// it over later.
				m_currentTexture.SetPlugin(plugin);
			}
		}

		/// <summary>
		/// シェイプの最長の長さを返す
		/// </summary>
		/// <returns>シェイプの最長の長さ</returns>
		public virtual double GetShapeLength()
		{
			//x,y方向は短くせず、Z方向は短くして長さを取得
			Point3D point = new Point3D(m_ratioX, m_ratioY, m_data.ApplicationData.D3RatioZ * m_ratioZ);
			// The vector uses the raw X and Y ratios and the Z ratio times D3RatioZ; the method
			// returns twice its Length.
			return (point.Length * 2);
		}

		#endregion

		#region プライベートメソッド
		#region 内訳メソッド
		/// <summary>
		/// 終了処理(フィナライザー以外の処理)を行う
		/// </summary>
		private void NonFinalizeDispose()
		{
			//OpenGLの位置のセット
			Gdi32.wglMakeCurrent(m_hDC, m_hglRenderingContext);

			//OpenGLが終了するということを通知してから少しだけ時間をおく
			Gdi32.Sleep(100);

			//前面の形状の終了
			if (m_shape != null)
			{
				// Each shape is removed from m_models before it is disposed, so the Clear below no
				// longer sees it.
				m_models.Remove(m_shape);
				IDisposable shapeDisposable = m_shape as IDisposable;
				if (shapeDisposable != null)
				{
					shapeDisposable.Dispose();
				}
				m_shape = null;
			}

			//色の凡例の形状の終了
			if (m_colorGuide != null)
			{
				m_models.Remove(m_colorGuide);
				IDisposable colorGuideDisposable = m_colorGuide as IDisposable;
				if (colorGuideDisposable != null)
				{
					colorGuideDisposable.Dispose();
				}
				m_colorGuide = null;
			}

			//表面ディスプレイリストの終了
			m_models.Clear(true);
			// m_models is cleared with true, while the front and back managers are cleared with
			// false.
			m_frontModels.Clear(false);
			m_backModels.Clear(false);

			//テクスチャの終了
			if (m_texture != null)
			{
				m_texture.Dispose();
				m_texture = null;
			}
			if (m_mixShadingTexture != null)
			{
				m_mixShadingTexture.Dispose();
				m_mixShadingTexture = null;
			}

			//表面ディスプレイリストを作成するDIBの終了
			if (m_surfaceDib != null)
			{
				m_surfaceDib.Dispose();
				m_surfaceDib = null;
			}
			if (m_blendDib != null)
			{
				m_blendDib.Dispose();
				m_blendDib = null;
			}
			// The current texture referenced one of the disposed textures, so it is cleared with
			// them.
			m_currentTexture = null;

			//頂点情報を初期化
			if (m_vertices != null)
			{
				m_vertices.Dispose();
				m_vertices = null;
			}

			//OpenGLの位置のリセット
			Gdi32.wglMakeCurrent(IntPtr.Zero, IntPtr.Zero);

			//OpenGLのレンダリングコンテキストの削除
			Gdi32.wglDeleteContext(m_hglRenderingContext);
			// Deleting the context comes after wglMakeCurrent(Zero, Zero) has detached it from
			// this thread.
			m_hglRenderingContext = (IntPtr)0;

			//データの変更に伴うイベントの解除
			m_data.Change -= new EventHandler(this.Data_Change);
			// The subscriptions are removed before m_data is cleared, while the data objects are
			// still reachable.
			m_data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(this.ModelData_Change);
			m_data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(this.ApplicationData_Change);

			//データの削除
			m_data = null;
			// After this point, m_data and the tables are null, so the instance is not meant to be
			// used again.
			m_xTable = null;
			m_yTable = null;
			m_zTable = null;
		}

		/// <summary>
		/// フォントを設定する
		/// </summary>
		/// <remarks>
		/// OpenGLの初期化も行うのでもう１度SetupSizeを行う必要がある
		/// </remarks>
		[HandleProcessCorruptedStateExceptions]
		private void SetupFont()
		{
			//一度解除する
			this.DisposeFont();

			//フォントに描画する文字列の整理
			List<string> stringsList = new List<string>();
			// "0" also appears in "0123456789", so '0' is set up twice and recorded twice in
			// m_setupChars; DisposeFont then deletes its list twice.
			stringsList.Add("0");
			stringsList.Add("0123456789");
			stringsList.Add("+-.");
			stringsList.Add("xyz");
			stringsList.Add(" ");

			//publicな単位を入れる
			string unit = m_data.ModelData.CalibrationUnitDisp;
			// The display unit is always added, and the gauge unit only when it differs, so each
			// unit string's characters also get glyph lists.
			stringsList.Add(unit);

			//privateな単位を入れる
			string gaugeUnit = m_data.ModelData.GCalibrationUnitDisp;
			if (unit != gaugeUnit) stringsList.Add(gaugeUnit);

			//フォントの作成
			IntPtr hFont = (IntPtr)0;
			IntPtr oldhFont = (IntPtr)0;
			try
			{
				//フォントデータの設定
				if (m_data.ApplicationData.Font != null)
				{
					//フォントハンドルの取得とデバイスコンテキストへの設定
					hFont = m_data.ApplicationData.Font.ToHfont();
					// SelectObject returns the previously selected font, which the finally block
					// puts back.
					oldhFont = Gdi32.SelectObject(m_hDC, hFont);
				}

				//一度に使う文字の配列
				char[] oneChars = new char[1];

				//Unicodeのバイト列への変換
				Encoding encoding = Encoding.Unicode;

				//各フォント情報を設定
				foreach (string strings in stringsList)
				{
					int index;
					for (index = 0; index < strings.Length; index++)
					{
						//文字コードを取得
						char chara = strings[index];
						oneChars[0] = chara;
						// Encoding.Unicode yields UTF-16 little-endian, so jis[0] is the low byte
						// and jis[1] the high byte of the char code.
						byte[] jis = encoding.GetBytes(new string(oneChars));

						//文字コードによる初期化
						uint uChar = (uint)(jis[1] * 0x100) + jis[0];
						// Rebuilding the code from the two bytes gives back the char value. For
						// example, 'x' gives bytes 0x78, 0x00, so uChar is 0x78, and its glyph is
						// stored in list number 0x78, which DrawString later calls.
						Gdi32.wglUseFontBitmapsW(m_hDC, uChar, 1, (uint)chara);

						//データの保存
						m_setupChars.Add(chara);
					}
				}
			}
			finally
			{
				//フォントの終了
				if (hFont != (IntPtr)0)
				{
					//デバイスコンテキストの解除
					Gdi32.SelectObject(m_hDC, oldhFont);
					// The old font is restored before the created handle is deleted, because a
					// font that is still selected into a DC cannot be deleted; ToHfont handles
					// must be freed with DeleteObject.
					Gdi32.DeleteObject(hFont);
				}
			}
		}

		/// <summary>
		/// フォントを開放する
		/// </summary>
		private void DisposeFont()
		{
			//一度に使う文字の配列
			char[] oneChars = new char[1];

			//Unicodeのバイト列への変換
			Encoding encoding = Encoding.Unicode;

			//フォントディスプレイリストの開放
			foreach (char chara in m_setupChars)
			{
				//文字コードを取得
				oneChars[0] = chara;
				byte[] jis = encoding.GetBytes(new string(oneChars));

				//文字コードによるディスプレイリストの開放
				Gdi32.glDeleteLists(((uint)jis[1] << 8) + jis[0], 1);
			}

			//初期化された文字の情報を開放
			m_setupChars.Clear();
		}

		/// <summary>
		/// テーブルを作成する
		/// </summary>
		private void CreateLookupTables()
		{
			//各数値
			double z;
			int index;
			int x;
			double xValue;
			double yValue;
			double maxZ;
			double minZ;
			double diffX;
			double diffY;
			double diffZ;
			double valueX;
			double valueY;
			double valueZ;

			//X座標情報を保存するテーブルの作成
			for (x = 0; x < m_data.ModelData.ImageWidth; x++)
			{
				//x方向の変更倍率
				valueX = (double)x / (m_data.ModelData.ImageWidth - 1);
				// Column x maps to ModelXMin plus x/(ImageWidth-1) of the X span. For example,
				// with ImageWidth 5, columns 0 to 4 land at 0, 25, 50, 75 and 100 percent of the
				// span, then are scaled by m_ratioX.
				diffX = (D3ViewerConstants.ModelXMax - D3ViewerConstants.ModelXMin) * valueX;
				xValue = D3ViewerConstants.ModelXMin + diffX;
				xValue *= m_ratioX;
				m_xTable[x] = xValue;
			}

			//Y座標情報を保存するテーブルの作成
			for (index = 0; index < m_data.ModelData.ImageHeight; index++)
			{
				//y方向の変更倍率
				valueY = (double)index / (m_data.ModelData.ImageHeight - 1);
				// Rows run reversed, from ModelYMax at row 0 down to ModelYMin at the last row.
				diffY = (D3ViewerConstants.ModelYMin - D3ViewerConstants.ModelYMax) * valueY;
				yValue = D3ViewerConstants.ModelYMax + diffY;
				yValue *= m_ratioY;
				m_yTable[index] = yValue;
			}

			//zクリッピングを行う場合
			if (m_data.ApplicationData.ClippingData.ClipZ)
			{
				minZ = m_data.ApplicationData.ClippingData.MinZ;
				maxZ = m_data.ApplicationData.ClippingData.MaxZ;
			}
			else
			{
				//zクリッピングを行わない場合は0〜65535
				minZ = 0;
				// Without Z clipping, the table spans every 16-bit height evenly.
				maxZ = 65535;
			}

			//z方向のテーブルの作成
			for (index = 0; index <= 65535; index++)
			{
				// Every height index 0..65535 is filled. When the clip range collapses to a single
				// value, all entries are 0 before scaling.
				if (maxZ - minZ == 0)
				{
					//0で割らないように
					z = 0;
				}
				else
				{
					//z方向の変更倍率
					valueZ = (index - minZ) / (maxZ - minZ);
					diffZ = (D3ViewerConstants.ModelZMax - D3ViewerConstants.ModelZMin) * valueZ;
					z = D3ViewerConstants.ModelZMin + diffZ;
				}
				// Heights outside the clip range are pinned to the model Z limits. For example,
				// with minZ 1000, every index below 1000 gets ModelZMin times m_ratioZ.
				z = Math.Min(z, D3ViewerConstants.ModelZMax);
				z = Math.Max(z, D3ViewerConstants.ModelZMin);

				//縦横の長さに比をかける
				z *= m_ratioZ;

				//表示テーブルに書き込み
				m_zTable[index] = z;
			}
		}

		/// <summary>
		/// 比率を設定
		/// </summary>
		private void SetupRatio()
		{
			//比較用に初期値を設定
			double setMaxSize = Math.Max(0.0, m_data.ModelData.XSizeNM);
			setMaxSize = Math.Max(setMaxSize, m_data.ModelData.YSizeNM);
			// The largest of the X size, Y size and clipped Z size, starting from 0, becomes the
			// divisor. If all three are zero or negative, setMaxSize stays 0 and the divisions
			// below give NaN or infinity.
			setMaxSize = Math.Max(setMaxSize, m_data.ClippedZSizeNM);

			//最大値で各々の割ったものを比率にする
			m_ratioX = m_data.ModelData.XSizeNM / setMaxSize;
			m_ratioY = m_data.ModelData.YSizeNM / setMaxSize;
			// Example: sizes 100, 50 and 20 give ratios 1, 0.5 and 0.2, so the longest axis always
			// has ratio 1.
			m_ratioZ = m_data.ClippedZSizeNM / setMaxSize;
		}

		/// <summary>
		/// データの変更に伴ったイベント
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">e</param>
		private void Data_Change(object sender, EventArgs e)
		{
			//比率の再設定
			this.SetupRatio();

			//表示テーブルの作成
			this.CreateLookupTables();

			//サイズの設定
			this.Setup(m_size);

			//表面ディスプレイリストを作成するDIBを作成
			this.MakeSurfaceDib();

			//テクスチャの設定
			this.SetupTexture();
		}

		/// <summary>
		/// モデルデータの変更に伴ったイベント
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">e</param>
		private void ModelData_Change(object sender, D3ViewerModelDataChangedEventArgs e)
		{
			// Nothing is rebuilt before a rendering context exists.
			if (m_hglRenderingContext != IntPtr.Zero)
			{
				switch (e.ChangedData)
				{
					// Size, calibration, mask, offset and height changes rebuild everything,
					// starting with the ratios and tables that depend on the physical sizes.
					case D3ViewerModelChangedData.RealSizePerPixX:
					case D3ViewerModelChangedData.RealSizePerPixY:
					case D3ViewerModelChangedData.Calibration:
					case D3ViewerModelChangedData.MaskData:
					case D3ViewerModelChangedData.Offset:
					case D3ViewerModelChangedData.HeightData:

						//比率の再設定
						this.SetupRatio();

						//表示テーブルの作成
						this.CreateLookupTables();

						//サイズの設定
						this.Setup(m_size);

						//表面ディスプレイリストを作成するDIBを作成
						this.MakeSurfaceDib();

						//テクスチャの設定
						this.SetupTexture();
						break;

					// A change to the texture or brightness DIB only needs the texture rebuilt.
					case D3ViewerModelChangedData.DibTexture:
					case D3ViewerModelChangedData.DibBrightness:

						//テクスチャの設定
						this.SetupTexture();
						break;

					// Any other model change falls back to the full rebuild.
					default:

						//比率の再設定
						this.SetupRatio();

						//表示テーブルの作成
						this.CreateLookupTables();

						//サイズの設定
						this.Setup(m_size);

						//表面ディスプレイリストを作成するDIBを作成
						this.MakeSurfaceDib();

						//テクスチャの設定
						this.SetupTexture();
						break;
				}
			}
		}

		/// <summary>
		/// アプリケーションデータの変更に伴ったイベント
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">e</param>
		private void ApplicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e)
		{
			// As in ModelData_Change, nothing is rebuilt without a rendering context, and change
			// kinds not listed below are ignored.
			if (m_hglRenderingContext != IntPtr.Zero)
			{
				switch (e.ChangedData)
				{
					// General updates and clipping changes alter the Z range and the sizes used by
					// SetupRatio, so everything is rebuilt.
					case D3ViewerApplicationChangedData.Update:
					case D3ViewerApplicationChangedData.XYClippingData:
					case D3ViewerApplicationChangedData.ZClippingData:

						//比率の再設定
						this.SetupRatio();

						//表示テーブルの作成
						this.CreateLookupTables();

						//サイズの設定
						this.Setup(m_size);

						//表面ディスプレイリストを作成するDIBを作成
						this.MakeSurfaceDib();

						//テクスチャを再設定
						this.SetupTexture();
						break;

					// These settings only need Setup; the ratios, tables, surface DIB and texture
					// stay as they are.
					case D3ViewerApplicationChangedData.AxesNumberAutoMove:			// 軸の数値の自動移動
					case D3ViewerApplicationChangedData.D3RatioZ:					// 画像Ｚ軸比率
					case D3ViewerApplicationChangedData.DivideCount:				// グラフの分割数
					case D3ViewerApplicationChangedData.InvertZ:					// Ｚを反転して表示
					case D3ViewerApplicationChangedData.EnablePerspective:			// 透視投影の有効
					case D3ViewerApplicationChangedData.WireframeData:				// ワイヤーラインデータ
					case D3ViewerApplicationChangedData.Font:						// フォント
						//サイズの設定
						this.Setup(m_size);
						break;

					// Display mode, smoothing and color settings change the surface image, so the
					// DIB and texture are rebuilt but the ratios and tables are kept.
					case D3ViewerApplicationChangedData.D3DispMode:					// ３Ｄの表示方法
					case D3ViewerApplicationChangedData.Smoothing:					// データのスムージングの種類
					case D3ViewerApplicationChangedData.SmoothingMethod:			// データのスムージング法の種類
					case D3ViewerApplicationChangedData.SmoothingPoint:				// データのスムージングの点の数
					case D3ViewerApplicationChangedData.PseudoColor:				// 擬似色の表示設定
					case D3ViewerApplicationChangedData.PseudoPalette:				// 擬似色のパレット設定
					case D3ViewerApplicationChangedData.SurfaceDrawingMethod:		// 表面形状の描画方法
						//サイズの設定
						this.Setup(m_size);

						//表面ディスプレイリストを作成するDIBを作成
						this.MakeSurfaceDib();

						//テクスチャを再設定
						this.SetupTexture();
						break;

					// Light changes matter only for the brightness-blend texture, so they are
					// skipped while mix shading is disabled.
					case D3ViewerApplicationChangedData.LightData:						// ライトのデータ
						//輝度合成データの有効無効フラグによって、更新するか決定
						if (m_data.ApplicationData.MixShadingData.Enabled)
						{
							//サイズの設定
							this.Setup(m_size);

							//テクスチャを再設定
							this.SetupTexture();
						}
						break;

					// Mix-shading and blend-ratio changes rebuild the texture without touching the
					// surface DIB.
					case D3ViewerApplicationChangedData.MixShadingData:					// テクスチャ＋輝度合成データ
					case D3ViewerApplicationChangedData.TextureSurfaceBlendRatio:		// テクスチャ、表面のブレンド比率

						//サイズの設定
						this.Setup(m_size);

						//テクスチャを再設定
						this.SetupTexture();
						break;

					// Brightness clipping and height expansion affect the ratios and tables, but
					// not the surface DIB.
					case D3ViewerApplicationChangedData.BrightnessClippingData:			// 輝度クリッピングデータ
					case D3ViewerApplicationChangedData.ExpandHeightRange:				// 高さ方向拡大領域

						//比率の再設定
						this.SetupRatio();

						//表示テーブルの作成
						this.CreateLookupTables();

						//サイズの設定
						this.Setup(m_size);

						//テクスチャを再設定
						this.SetupTexture();
						break;
				}
			}
		}

		/// <summary>
		/// 表面ディスプレイリストを作成するDIBを作成
		/// </summary>
		private void MakeSurfaceDib()
		{
			// The surface DIB is filled only in the Surface and TextureSurfaceBlend display modes;
			// in any other mode it is left untouched.
			if (m_data.ApplicationData.D3DispMode == DisplayMethods.Surface ||
				m_data.ApplicationData.D3DispMode == DisplayMethods.TextureSurfaceBlend)
			{
				Debug.WriteLine("D3ViewOpenGL::MakeSurfaceDib()実行．．．");
				//画像の表面形状を作成するクラスの作成
				SurfaceImage surface = new SurfaceImage(m_data.ApplicationData, m_data.ModelData, false);

				//表面形状情報を作成するクラスの作成と表面形状情報の作成とスムーズフィルタ処理と輝度クリッピング処理
				DibRgbStream dibRgbStream = new DibRgbStream(m_surfaceDib);
				// MakeSurface writes its RGB output through the stream into the existing
				// m_surfaceDib instead of allocating a new one.
				surface.MakeSurface(dibRgbStream);
			}
		}

		/// <summary>
		/// テクスチャ＋輝度合成表面を作成するDIBを作成
		/// </summary>
		private void MakeBlendDib()
		{
			//画像の表面形状を作成するクラスの作成
			SurfaceImage surface = new SurfaceImage(m_data.ApplicationData, m_data.ModelData, false);

			//テクスチャ＋輝度合成表面のRGBのストリーム
			DibRgbStream dibRgbStream = new DibRgbStream(m_blendDib);

			//表面形状情報を作成するクラスの作成と表面形状情報の作成とスムーズフィルタ処理と輝度クリッピング処理
			surface.MakeTextureSurfaceBlend(dibRgbStream);
		}
		#endregion
		#endregion
	}
}
