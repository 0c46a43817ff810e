/*
 * Draws the 3D model classes with immediate-mode OpenGL calls through Module1, using the
 * projection, model view and viewport that are already current. D3ModelBase supplies shared
 * helpers: GetD3Point unprojects a screen pixel onto a plane just in front of the viewer,
 * DrawLabel and FillScreenRectangle use it to build screen-aligned quads, and BeginLines/EndLines
 * wrap a GL_LINES block with lighting off and restore lighting from the light settings afterwards.
 * Surface figures first collect vertex pairs in SetFigureLine and then emit them. Comments,
 * annotations and flags place their labels in screen pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
	// Render() of the 3D models: each draws itself with the current OpenGL context and model view
	// that D3ViewOpenGL.Render has set up. The figures (front and back models) scale the heights
	// by the Z ratio themselves, as the surface is drawn.

	public abstract partial class D3ModelBase
	{
		/// <summary>
		/// Query names passed to glGetDoublev and glGetIntegerv to read the current model view
		/// matrix, projection matrix and viewport.
		/// </summary>
		private const uint GL_MODELVIEW_MATRIX = 0x0BA6;
		private const uint GL_PROJECTION_MATRIX = 0x0BA7;
		private const uint GL_VIEWPORT = 0x0BA2;

		/// <summary>
		/// 画面 (左上原点、ピクセル) の点を、視点のすぐ手前の面にある 3D の座標にします。
		/// 画面に重ねて描く図形 (凡例、注釈) に使います。
		/// </summary>
		protected unsafe Point3D GetD3Point(Point point)
		{
			// The stack buffers avoid a heap allocation on every call. gluUnProject reads 16
			// doubles for each matrix and 4 ints for the viewport.
			double* model = stackalloc double[16];
			double* projection = stackalloc double[16];
			int* viewport = stackalloc int[4];
			Module1.glGetDoublev(GL_MODELVIEW_MATRIX, model);
			Module1.glGetDoublev(GL_PROJECTION_MATRIX, projection);
			Module1.glGetIntegerv(GL_VIEWPORT, viewport);
			double x, y, z;
			// OpenGL window Y grows upwards from the bottom, so the pixel Y is flipped with the
			// viewport height; with a height of 600, Y 10 becomes 590. A window depth of 0.001
			// puts the point just past the near plane.
			Module1.gluUnProject(point.X, viewport[3] - point.Y, 0.001, model, projection, viewport, &x, &y, &z);
			return new Point3D(x, y, z);
		}

		/// <summary>ラベルのテクスチャを、画面の矩形 (左上原点、ピクセル) に貼って描きます。</summary>
		internal void DrawLabel(LabelTextureOpenGL label, Rectangle bounds)
		{
			Size size = bounds.Size;
			// Each corner is unprojected on its own, so the quad stays aligned to the screen
			// pixels whatever the current rotation.
			Point3D topLeft = GetD3Point(bounds.Location);
			Point3D topRight = GetD3Point(new Point(bounds.Right, bounds.Top));
			Point3D bottomRight = GetD3Point(new Point(bounds.Right, bounds.Bottom));
			Point3D bottomLeft = GetD3Point(new Point(bounds.Left, bounds.Bottom));
			// With lighting off and a white color, the label texture is not tinted by the material
			// or the light.
			Module1.glDisable(Module1.GL_LIGHTING);
			Module1.glEnable(Module1.GL_TEXTURE_2D);
			Module1.glColor3d(1.0, 1.0, 1.0);
			label.Activate();
			Module1.glBegin(Module1.GL_QUADS);
			// Texture coordinates are given in label pixels, and each is matched to the same
			// corner of the screen rectangle: (0,0) to the top-left and (Width,Height) to the
			// bottom-right.
			label.SetPoint(new Point(0, 0));
			Module1.glVertex3d(topLeft.X, topLeft.Y, topLeft.Z);
			label.SetPoint(new Point(size.Width, 0));
			Module1.glVertex3d(topRight.X, topRight.Y, topRight.Z);
			label.SetPoint(new Point(size.Width, size.Height));
			Module1.glVertex3d(bottomRight.X, bottomRight.Y, bottomRight.Z);
			label.SetPoint(new Point(0, size.Height));
			Module1.glVertex3d(bottomLeft.X, bottomLeft.Y, bottomLeft.Z);
			Module1.glEnd();
			// Lighting stays disabled when this method returns.
			Module1.glDisable(Module1.GL_TEXTURE_2D);
		}

		/// <summary>照明を切って、線の色と幅を設定します。</summary>
		internal static void BeginLines(IRenderer renderer, Color color, float width)
		{
			// Texturing is also switched off, so a texture left bound by an earlier label does not
			// color the lines.
			Module1.glDisable(Module1.GL_LIGHTING);
			Module1.glDisable(Module1.GL_TEXTURE_2D);
			Module1.glLineWidth(width);
			renderer.SetMaterialColor(color);
			// glBegin is left open. Callers emit vertex pairs and must close the block with
			// EndLines, with no other glBegin in between.
			Module1.glBegin(Module1.GL_LINES);
		}

		/// <summary>線の描画を終え、照明をデータの設定に戻します。</summary>
		internal static void EndLines(D3ViewerData data)
		{
			Module1.glEnd();
			// The width goes back to 1 for later drawing. Lighting is re-enabled only when the
			// light data has it enabled.
			Module1.glLineWidth(1f);
			if (data.ApplicationData.LightData.Enabled)
			{
				Module1.glEnable(Module1.GL_LIGHTING);
			}
		}

		/// <summary>文字列を現在のラスター位置から、フォントのディスプレイ リストで描きます。</summary>
		internal static void CallStringLists(string text)
		{
			for (int index = 0; index < text.Length; index++)
			{
				// Each character code is used directly as a display list name, so the font's lists
				// must be built under those same numbers.
				Module1.glCallList(text[index]);
			}
		}

		/// <summary>行ごとに、画面の位置 (左上) から下へ文字列を描きます。</summary>
		internal void DrawScreenText(IRenderer renderer, string text, Font font, Color color, Point location)
		{
			renderer.SetMaterialColor(color);
			Module1.glDisable(Module1.GL_LIGHTING);
			// Only '\n' splits the lines. A '\r' from CRLF text stays at the end of its line and
			// is drawn through its list like any other character.
			string[] lines = text.Split('\n');
			for (int line = 0; line < lines.Length; line++)
			{
				// Line n (counting from 0) gets its raster position at location.Y + lineHeight ×
				// (n+1), the bottom of that line. For example, a 13.2-pixel font rounds up to 14,
				// so the lines sit at Y+14, Y+28 and so on.
				Point3D position = GetD3Point(new Point(location.X, location.Y + (int)Math.Ceiling(font.GetHeight()) * (line + 1)));
				Module1.glRasterPos3d(position.X, position.Y, position.Z);
				CallStringLists(lines[line]);
			}
		}

		/// <summary>画面の矩形を塗りつぶします。</summary>
		internal void FillScreenRectangle(IRenderer renderer, Color color, Rectangle bounds)
		{
			// Uses the same corner unprojection as DrawLabel, but fills the quad with the material
			// color and no texture.
			renderer.SetMaterialColor(color);
			Point3D topLeft = GetD3Point(new Point(bounds.Left, bounds.Top));
			Point3D topRight = GetD3Point(new Point(bounds.Right, bounds.Top));
			Point3D bottomRight = GetD3Point(new Point(bounds.Right, bounds.Bottom));
			Point3D bottomLeft = GetD3Point(new Point(bounds.Left, bounds.Bottom));
			Module1.glBegin(Module1.GL_QUADS);
			Module1.glVertex3d(topLeft.X, topLeft.Y, topLeft.Z);
			Module1.glVertex3d(topRight.X, topRight.Y, topRight.Z);
			Module1.glVertex3d(bottomRight.X, bottomRight.Y, bottomRight.Z);
			Module1.glVertex3d(bottomLeft.X, bottomLeft.Y, bottomLeft.Z);
			Module1.glEnd();
		}
	}

	public abstract partial class D3FigureBase
	{
		/// <summary>
		/// 図形の線を表面上の頂点の組にして (SetFigureLine)、線分として描きます。
		/// </summary>
		public override void Render()
		{
			// A fresh list is made on every render and SetFigureLine fills it with vertex pairs,
			// so the figure follows the current surface and clipping.
			m_lineVertces = new List<Point3D>();
			this.SetFigureLine(m_renderer);
			BeginLines(m_renderer, m_color, m_width);
			foreach (Point3D vertex in m_lineVertces)
			{
				// LineOffset is added after Z is scaled by the height ratio, so the offset does
				// not grow with the ratio.
				Module1.glVertex3d(vertex.X, vertex.Y, vertex.Z * m_data.ApplicationData.D3RatioZ + LineOffset);
			}
			EndLines(m_data);
		}

		/// <summary>図形を描く範囲です。Unclip ならデータ全体、Clip が空でなければ Clip、他はクリッピング範囲です。</summary>
		protected Rectangle GetFigureBounds(IRenderer renderer)
		{
			// Unclip ignores both the figure's own clip and the view's clipping. An own Clip is
			// still limited to the data bounds; if they do not overlap, Intersect gives an empty
			// rectangle that contains no point, and nothing is drawn.
			if (m_unclip)
			{
				return renderer.GetDataBounds();
			}
			if (!m_clip.IsEmpty)
			{
				return Rectangle.Intersect(m_clip, renderer.GetDataBounds());
			}
			return renderer.GetClippingBounds();
		}
	}

	public partial class D3Line
	{
		public override void SetRoi(IRoi roi)
		{
			// The ROI is stored boxed. SetFigureLine unboxes it as a LineRoi, so only a LineRoi
			// can be passed here; a null value makes SetFigureLine draw nothing.
			m_roi = (ValueType)roi;
		}

		/// <summary>
		/// 線分を LineDivideCount 個に分けて、範囲内の区間を頂点の組にします。点線では 2 区間ごとに描く・描かないを繰り返します。
		/// </summary>
		protected override void SetFigureLine(IRenderer renderer)
		{
			if (m_roi == null)
			{
				return;
			}
			LineRoi line = (LineRoi)m_roi;
			Rectangle bounds = GetFigureBounds(renderer);
			bool dot = true;
			int dotCount = 0;
			Point previous = line.Start;
			// Each point is rounded to whole pixels at index/LineDivideCount of the way. With 4
			// divisions from (0,0) to (10,0), banker's rounding gives (2,0), (5,0), (8,0) and
			// (10,0).
			for (int index = 1; index <= LineDivideCount; index++)
			{
				double ratio = (double)index / LineDivideCount;
				Point current = new Point(
					(int)Math.Round(line.Start.X + (line.End.X - line.Start.X) * ratio),
					(int)Math.Round(line.Start.Y + (line.End.Y - line.Start.Y) * ratio));
				// A segment is kept only when both of its ends lie in bounds, so the piece that
				// straddles an edge is lost entirely. Segments out of bounds do not advance the
				// dot pattern.
				if (bounds.Contains(previous) && bounds.Contains(current))
				{
					if (!Dotted || dot)
					{
						SetLineVertex(previous, current);
					}
					// The counter steps on every in-bounds segment, whether drawn or not, so the
					// dotted pattern is two segments on and two segments off.
					dotCount++;
					if (dotCount >= 2)
					{
						dotCount = 0;
						dot = !dot;
					}
				}
				previous = current;
			}
		}
	}

	public partial class D3FreeRoi
	{
		/// <summary>頂点を順につなぎ (閉じていれば最後と最初も)、範囲内を頂点の組にします。</summary>
		protected override unsafe void SetFigureLine(IRenderer renderer)
		{
			Point[] vertexes = m_roi.GetVertexes();
			Rectangle bounds = GetFigureBounds(renderer);
			int dotCount = 0;
			bool dot = true;
			for (int index = 1; index < vertexes.Length; index++)
			{
				// The counter and phase are passed by pointer, so the dot pattern carries on
				// across vertices instead of restarting at each edge.
				SetLine(vertexes[index - 1], vertexes[index], bounds, &dotCount, &dot);
			}
			// The closing edge needs at least three vertices; with only two it would retrace the
			// single edge.
			if (m_roi.Closed && vertexes.Length > 2)
			{
				SetLine(vertexes[vertexes.Length - 1], vertexes[0], bounds, &dotCount, &dot);
			}
		}
	}

	public partial class D3Line3D
	{
		/// <summary>モデル座標の 2 点を結ぶ線分を描きます。</summary>
		public override void Render()
		{
			// Both ends are converted from model to display coordinates. Z is then scaled by the
			// same ratio as the surface, and no LineOffset is added.
			Point3D start = m_renderer.ModelToD3(m_start, false, false);
			Point3D end = m_renderer.ModelToD3(m_end, false, false);
			double ratioZ = m_data.ApplicationData.D3RatioZ;
			BeginLines(m_renderer, m_color, m_width);
			Module1.glVertex3d(start.X, start.Y, start.Z * ratioZ);
			Module1.glVertex3d(end.X, end.Y, end.Z * ratioZ);
			EndLines(m_data);
		}
	}

	public partial class D3Plus
	{
		/// <summary>位置を中心に、Size の幅の横線と高さの縦線を描きます。</summary>
		public override void Render()
		{
			// Integer halving drops the odd pixel: a Size of 5 gives arms of 2, so each stroke
			// spans 4 pixels.
			int halfWidth = m_size.Width / 2;
			int halfHeight = m_size.Height / 2;
			// The same inner line object is reused: its Roi is replaced and it is rendered once
			// for each stroke.
			m_pLine.Roi = new LineRoi(m_pos.X - halfWidth, m_pos.Y, m_pos.X + halfWidth, m_pos.Y);
			m_pLine.Render();
			m_pLine.Roi = new LineRoi(m_pos.X, m_pos.Y - halfHeight, m_pos.X, m_pos.Y + halfHeight);
			m_pLine.Render();
		}
	}

	public partial class D3Plus3D
	{
		/// <summary>モデル座標の点に、XY 面の十字を描きます。Offset に応じて少し上か下にずらします。</summary>
		public override void Render()
		{
			// Top lifts the cross by LineOffset and Bottom lowers it by the same amount. Any other
			// value leaves the cross on the point.
			double offset = (m_offset == D3Plus3DOffset.Top) ? LineOffset : ((m_offset == D3Plus3DOffset.Bottom) ? -LineOffset : 0.0);
			// The position is rounded to whole model units before the arms are built, so a
			// fractional position snaps to the nearest unit.
			int x = (int)Math.Round(m_pos.X);
			int y = (int)Math.Round(m_pos.Y);
			int z = (int)Math.Round(m_pos.Z);
			int halfWidth = m_size.Width / 2;
			int halfHeight = m_size.Height / 2;
			Point3D left = m_renderer.ModelZRangeToD3(new Point3(x - halfWidth, y, z));
			Point3D right = m_renderer.ModelZRangeToD3(new Point3(x + halfWidth, y, z));
			Point3D top = m_renderer.ModelZRangeToD3(new Point3(x, y - halfHeight, z));
			Point3D bottom = m_renderer.ModelZRangeToD3(new Point3(x, y + halfHeight, z));
			double ratioZ = m_data.ApplicationData.D3RatioZ;
			BeginLines(m_renderer, m_color, m_width);
			// The four vertices form two GL_LINES pairs: left to right, then top to bottom.
			Module1.glVertex3d(left.X, left.Y, left.Z * ratioZ + offset);
			Module1.glVertex3d(right.X, right.Y, right.Z * ratioZ + offset);
			Module1.glVertex3d(top.X, top.Y, top.Z * ratioZ + offset);
			Module1.glVertex3d(bottom.X, bottom.Y, bottom.Z * ratioZ + offset);
			EndLines(m_data);
		}
	}

	public partial class D3Text
	{
		/// <summary>表面上の (Left, Top) の点の少し上に文字列を描きます。</summary>
		public override void Render()
		{
			if (string.IsNullOrEmpty(m_text))
			{
				return;
			}
			Point3D position = m_renderer.Vertices.GetInterpolatedVertex(m_left, m_top);
			if (position.IsEmpty)
			{
				return;
			}
			m_renderer.SetMaterialColor(m_color);
			Module1.glDisable(Module1.GL_LIGHTING);
			// ZOffset is added after scaling by the height ratio, so the text keeps the same small
			// distance above the surface at any ratio.
			Module1.glRasterPos3d(position.X, position.Y, position.Z * m_data.ApplicationData.D3RatioZ + ZOffset);
			CallStringLists(m_text);
		}
	}

	internal partial class ScaleLines
	{
		/// <summary>底面 (Z 最小) に X・Y の目盛り分割ごとの格子線を描きます。</summary>
		public override void Render()
		{
			D3ViewerApplicationData app = m_data.ApplicationData;
			if (!app.D3DispScaleLine)
			{
				return;
			}
			// The grid spans the fixed model bounds rather than the data size, and lies at the
			// lowest model Z.
			double xMin = D3ViewerConstants.ModelXMin, xMax = D3ViewerConstants.ModelXMax;
			double yMin = D3ViewerConstants.ModelYMin, yMax = D3ViewerConstants.ModelYMax;
			double z = D3ViewerConstants.ModelZMin;
			BeginLines(m_openGL, app.ScaleColor, app.ScaleLineWidth);
			// Math.Max prevents a divisor of zero or less. A division count of n draws n+1 lines;
			// for example, 4 gives lines at 0, 1/4, 1/2, 3/4 and the full range.
			int xDivide = Math.Max(1, app.GraduationXDivide);
			for (int index = 0; index <= xDivide; index++)
			{
				double x = xMin + (xMax - xMin) * index / xDivide;
				m_openGL.SetVertex(x, yMin, z);
				m_openGL.SetVertex(x, yMax, z);
			}
			int yDivide = Math.Max(1, app.GraduationYDivide);
			for (int index = 0; index <= yDivide; index++)
			{
				double y = yMin + (yMax - yMin) * index / yDivide;
				m_openGL.SetVertex(xMin, y, z);
				m_openGL.SetVertex(xMax, y, z);
			}
			EndLines(m_data);
		}
	}

	internal partial class ShapeMesh
	{
		/// <summary>表面の上に、X・Y 方向それぞれ MeshDivideCount 本の網目の線を描きます。</summary>
		public override void Render()
		{
			D3ViewerApplicationData app = m_data.ApplicationData;
			if (!app.MeshEnable)
			{
				return;
			}
			// Mesh lines cover only the current clipping bounds, given in model points.
			Rectangle bounds = m_openGL.GetClippingBounds();
			BeginLines(m_openGL, app.MeshColor, 1f);
			int xCount = Math.Max(1, app.MeshDivideCountX);
			for (int line = 0; line <= xCount; line++)
			{
				// Lines are spread from Left to Left+Width−1, the last column inside the bounds.
				// For example, a width of 101 with 4 divisions gives offsets 0, 25, 50, 75 and
				// 100.
				int x = bounds.Left + (bounds.Width - 1) * line / xCount;
				// Each mesh line is built from one-pixel segments, so it follows the surface
				// height at every point instead of cutting straight across.
				for (int y = bounds.Top; y < bounds.Bottom - 1; y++)
				{
					SetLineVertex(new Point(x, y), D3ViewerConstants.MeshOffset);
					SetLineVertex(new Point(x, y + 1), D3ViewerConstants.MeshOffset);
				}
			}
			int yCount = Math.Max(1, app.MeshDivideCountY);
			for (int line = 0; line <= yCount; line++)
			{
				int y = bounds.Top + (bounds.Height - 1) * line / yCount;
				for (int x = bounds.Left; x < bounds.Right - 1; x++)
				{
					SetLineVertex(new Point(x, y), D3ViewerConstants.MeshOffset);
					SetLineVertex(new Point(x + 1, y), D3ViewerConstants.MeshOffset);
				}
			}
			EndLines(m_data);
		}
	}

	partial class ColorGuide
	{
		/// <summary>
		/// 擬似色の凡例: 底面の横に、高さの低い方から高い方へ ColorGuideStep ごとの色の帯を描きます。
		/// </summary>
		public override unsafe void Render()
		{
			D3ViewerApplicationData app = m_data.ApplicationData;
			// The band belongs to the D3 style; the D2 style draws the flat guide (D3ColorGuide), None neither.
			if (app.ColorGuideStyle != ColorGuideStyle.D3)
			{
				return;
			}
			if (app.D3DispMode != DisplayMethods.Surface && app.D3DispMode != DisplayMethods.WireFrame)
			{
				return;
			}
			Module1.glDisable(Module1.GL_LIGHTING);
			Module1.glDisable(Module1.GL_TEXTURE_2D);
			double step = D3ViewerConstants.ColorGuideStep;
			double left = D3ViewerConstants.ColorGuideLeft;
			double right = D3ViewerConstants.ColorGuideRight;
			double y = D3ViewerConstants.ColorGuideY;
			Module1.glBegin(Module1.GL_QUADS);
			// Bands start at 0 and continue while the height is below 1. Math.Min clamps the last
			// band at the top; a step of 0.3 gives bands of about 0–0.3, 0.3–0.6, 0.6–0.9 and
			// 0.9–1.0.
			for (double height = 0.0; height < 1.0; height += step)
			{
				double red, green, blue;
				// Each band is one flat color, taken at its lower end and mapped to the model Z
				// range.
				PseudoColor.GetColor(app.PseudoColor, height, &red, &green, &blue);
				Module1.glColor3d(red, green, blue);
				double z0 = D3ViewerConstants.ModelZMin + (D3ViewerConstants.ModelZMax - D3ViewerConstants.ModelZMin) * height;
				double z1 = D3ViewerConstants.ModelZMin + (D3ViewerConstants.ModelZMax - D3ViewerConstants.ModelZMin) * Math.Min(1.0, height + step);
				m_openGL.SetVertex(left, y, z0);
				m_openGL.SetVertex(right, y, z0);
				m_openGL.SetVertex(right, y, z1);
				m_openGL.SetVertex(left, y, z1);
			}
			Module1.glEnd();
			// Texturing stays off, and lighting returns only if the light settings enable it.
			if (app.LightData.Enabled)
			{
				Module1.glEnable(Module1.GL_LIGHTING);
			}
		}
	}

	internal partial class D3Axes
	{
		/// <summary>X・Y・Z 軸の線と矢印、目盛りの値を描きます。</summary>
		public override unsafe void Render()
		{
			D3ViewerApplicationData app = m_data.ApplicationData;
			if (!app.D3DispAxes)
			{
				return;
			}
			double xAxisY, xAxisZ, yAxisX, yAxisZ, zAxisX, zAxisY;
			// Module1 supplies the other two coordinates of each axis, with AxesNumberAutoMove
			// passed through. The same positions place the lines, the arrows and the labels.
			Module1.GetAxisGraduationPositions(m_openGL, &xAxisY, &xAxisZ, &yAxisX, &yAxisZ, &zAxisX, &zAxisY, app.AxesNumberAutoMove);
			BeginLines(m_openGL, app.ScaleColor, app.ScaleLineWidth);
			m_openGL.SetVertex(D3ViewerConstants.ModelXMin, xAxisY, xAxisZ);
			m_openGL.SetVertex(D3ViewerConstants.AxisXTop, xAxisY, xAxisZ);
			m_openGL.SetVertex(yAxisX, D3ViewerConstants.ModelYMin, yAxisZ);
			m_openGL.SetVertex(yAxisX, D3ViewerConstants.AxisYTop, yAxisZ);
			m_openGL.SetVertex(zAxisX, zAxisY, D3ViewerConstants.ModelZMin);
			m_openGL.SetVertex(zAxisX, zAxisY, D3ViewerConstants.AxisZTop);
			EndLines(m_data);
			if (app.D3DispArrow)
			{
				m_openGL.DrawArrow(D3ViewerConstants.AxisXTop, xAxisY, xAxisZ, Axis.X);
				m_openGL.DrawArrow(yAxisX, D3ViewerConstants.AxisYTop, yAxisZ, Axis.Y);
				m_openGL.DrawArrow(zAxisX, zAxisY, D3ViewerConstants.AxisZTop, Axis.Z);
			}
			if (app.D3AxesHideText)
			{
				return;
			}
			List<LabelDrawingData> labels = new List<LabelDrawingData>();
			// Label values run over the real data size, from 0 to XSize, YSize or ZSize, while
			// their positions span the fixed model range, so each tick shows the physical value at
			// that point.
			AddLabels(labels, Axis.X, Math.Max(1, app.GraduationXDivide), 0.0, m_data.ModelData.XSize, xAxisY, xAxisZ);
			AddLabels(labels, Axis.Y, Math.Max(1, app.GraduationYDivide), 0.0, m_data.ModelData.YSize, yAxisX, yAxisZ);
			AddLabels(labels, Axis.Z, Math.Max(1, app.GraduationZDivide), 0.0, m_data.ModelData.ZSize, zAxisX, zAxisY);
			m_openGL.SetMaterialColor(app.ScaleColor);
			foreach (LabelDrawingData label in labels)
			{
				m_openGL.DrawString(label.AxisLabel.X, label.AxisLabel.Y, label.AxisLabel.Z, D3ViewerConstants.AxisTextOffset, label.Text);
			}
		}

		/// <summary>軸の目盛り位置 (モデルの範囲を divide 等分) ごとに、実寸の値のラベルを加えます。</summary>
		private void AddLabels(List<LabelDrawingData> labels, Axis axis, int divide, double minValue, double maxValue, double a, double b)
		{
			// This produces divide+1 labels, both ends included. For example, a divide of 4 with
			// an XSize of 100 gives 0, 25, 50, 75 and 100.
			for (int index = 0; index <= divide; index++)
			{
				double ratio = (double)index / divide;
				AxisLabel label = new AxisLabel();
				label.Value = minValue + (maxValue - minValue) * ratio;
				switch (axis)
				{
				case Axis.X:
					label.X = D3ViewerConstants.ModelXMin + (D3ViewerConstants.ModelXMax - D3ViewerConstants.ModelXMin) * ratio;
					label.Y = a;
					label.Z = b;
					break;
				case Axis.Y:
					label.X = a;
					label.Y = D3ViewerConstants.ModelYMin + (D3ViewerConstants.ModelYMax - D3ViewerConstants.ModelYMin) * ratio;
					label.Z = b;
					break;
				// The default case covers Axis.Z. Parameters a and b carry the other two
				// coordinates in axis order: y and z for X, x and z for Y, x and y for Z.
				default:
					label.X = a;
					label.Y = b;
					label.Z = D3ViewerConstants.ModelZMin + (D3ViewerConstants.ModelZMax - D3ViewerConstants.ModelZMin) * ratio;
					break;
				}
				labels.Add(new LabelDrawingData { AxisLabel = label, Text = CreateLabelText(label.Value) });
			}
		}
	}

	public partial class D3Comment
	{
		/// <summary>データ名とコメントを、背景色の矩形の上に画面の Location から描きます。</summary>
		public override void Render()
		{
			// The background is filled before the text so the text lands on top of it.
			FillScreenRectangle(m_renderer, m_backColor, new Rectangle(m_location, this.Size));
			DrawScreenText(m_renderer, GetString(), m_font, m_color, m_location);
		}
	}

	public partial class D3OlsInfo
	{
		/// <summary>測定情報を、背景色の矩形の上に画面の Location から描きます。</summary>
		public override void Render()
		{
			FillScreenRectangle(m_renderer, m_backColor, new Rectangle(m_location, this.Size));
			DrawScreenText(m_renderer, GetString(), m_font, m_color, m_location);
		}
	}

	public partial class D3Annotation
	{
		/// <summary>ラベルのテクスチャを、画面の Location から貼った矩形として描きます。</summary>
		public override void Render()
		{
			if (m_label == null)
			{
				return;
			}
			// The rectangle takes the texture's own size, so the label is drawn at one texel per
			// pixel.
			DrawLabel(m_label, new Rectangle(m_location, m_label.LabelSize));
		}
	}

	public partial class D3ColorGuide
	{
		/// <summary>
		/// 画面の凡例: 背景、擬似色の帯、目盛り線と値を描きます。値の目盛りは切りのよい値で GraduationCount 個ほどです。
		/// </summary>
		public override unsafe void Render()
		{
			if (!this.Visible)
			{
				return;
			}
			D3ViewerApplicationData app = m_data.ApplicationData;
			Module1.glDisable(Module1.GL_LIGHTING);
			Module1.glDisable(Module1.GL_TEXTURE_2D);
			// The scale runs from 0 to the data's Z size, and ValueToY maps values in this range
			// to the pixel rows of the band.
			double low = 0.0;
			double high = m_data.ModelData.ZSize;
			List<Graduation> graduations = CreateRoundGraduationList(low, high, app.D2ColorGuideGraduationCount);
			List<Rectangle> stringBounds = new List<Rectangle>();
			int textHeight = (int)Math.Ceiling(app.Font.GetHeight());
			// Text bounds are measured before anything is drawn, so CalculateDrawingBounds can
			// size the background from them.
			foreach (Graduation graduation in graduations)
			{
				if (graduation.IsSubsidiary)
				{
					continue;
				}
				int y = ValueToY(graduation.Value, low, high);
				string text = graduation.Value.ToString(app.ValueFormat);
				int textWidth = System.Windows.Forms.TextRenderer.MeasureText(text, app.Font).Width;
				// Labels start 2 pixels past the end of a full-length scale line and are centered
				// vertically on their tick.
				stringBounds.Add(new Rectangle(m_bounds.Right + m_scaleLineLength + 2, y - textHeight / 2, textWidth, textHeight));
			}
			m_drawingBounds = CalculateDrawingBounds(stringBounds);
			FillRectangle(app.BackgroundColor, m_drawingBounds.X, m_drawingBounds.Y, m_drawingBounds.Width, m_drawingBounds.Height);
			for (int row = 0; row < m_bounds.Height; row++)
			{
				double red, green, blue;
				// Row 0 at the top gets height 1 and the last row gets height 0; Math.Max avoids
				// dividing by zero for a one-row band. With 101 rows, row 50 gets 0.5.
				double height = 1.0 - (double)row / Math.Max(1, m_bounds.Height - 1);
				PseudoColor.GetColor(app.PseudoColor, height, &red, &green, &blue);
				// Each component is multiplied by 255 and truncated, so a component of 1.0 gives
				// 255.
				FillRectangle(Color.FromArgb((int)(red * 255), (int)(green * 255), (int)(blue * 255)), m_bounds.Left, m_bounds.Top + row, m_bounds.Width, 1);
			}
			Module1.glLineWidth(m_scaleLineWidth);
			int index = 0;
			foreach (Graduation graduation in graduations)
			{
				int y = ValueToY(graduation.Value, low, high);
				// Subsidiary ticks get half-length lines and no text.
				int length = graduation.IsSubsidiary ? m_scaleLineLength / 2 : m_scaleLineLength;
				DrawLine(app.ScaleColor, m_bounds.Right, y, m_bounds.Right + length, y);
				if (!graduation.IsSubsidiary)
				{
					// stringBounds holds only the main ticks, in the same order as the first loop,
					// so a separate index walks through it.
					Rectangle bounds = stringBounds[index++];
					DrawString(graduation.Value.ToString(app.ValueFormat), app.ScaleColor, bounds.Left, bounds.Bottom);
				}
			}
			Module1.glLineWidth(1f);
		}

		/// <summary>値を帯の上 (高い値) から下 (低い値) への画面の Y にします。</summary>
		private int ValueToY(double value, double low, double high)
		{
			// A zero range maps every value to the bottom. Otherwise values run linearly from
			// Bottom for low to Top for high; for example, Bottom 300, Height 200 and a ratio of
			// 0.25 give 250.
			double ratio = (high == low) ? 0.0 : (value - low) / (high - low);
			return m_bounds.Bottom - (int)Math.Round(ratio * m_bounds.Height);
		}
	}

	public abstract partial class D3FlagBase
	{
		/// <summary>表面上の位置から先端まで線を引き、先端に文字のラベルを描きます。</summary>
		public override void Render()
		{
			D3ViewOpenGL renderer = (D3ViewOpenGL)m_renderer;
			Point3D basePosition = CalculateBasePosition();
			if (basePosition.IsEmpty)
			{
				return;
			}
			Point3D tip = CalculateTipPosition(basePosition);
			BeginLines(m_renderer, m_foreColor, m_lineWidth);
			// Base and tip are emitted as they are, with no Z ratio applied here.
			Module1.glVertex3d(basePosition.X, basePosition.Y, basePosition.Z);
			Module1.glVertex3d(tip.X, tip.Y, tip.Z);
			EndLines(m_data);
			// The projection and label rectangle repeat CalculateDrawingRectOnDisplay, so the two
			// methods must be changed together.
			m_posOnDisplay = renderer.GetD2Position(tip);
			if (m_label == null)
			{
				return;
			}
			Size size = m_label.LabelSize;
			// The label's bottom-left corner sits at the projected tip, and the label extends
			// upwards by its height.
			m_labelRectOnDisplay = new Rectangle(m_posOnDisplay.X, m_posOnDisplay.Y - size.Height, size.Width, size.Height);
			m_labelDepthOnDisplay = tip.Z;
			DrawLabel(m_label, m_labelRectOnDisplay);
		}
	}

	public partial class OrthgonalSlicerSet
	{
		/// <summary>
		/// 断面の四角形を作り、視点からの奥行きで遠い順に並べて半透明で描きます。
		/// </summary>
		public override void Render()
		{
			List<D3Square> squares = Module1.CreateSlicerSquares(m_openGL, m_baseSlicer, m_orthgonalLength, m_orthgonalSlicers, m_orthgonalCutters);
			AffineMatrix matrix = m_openGL.CurrentModelView.Matrix;
			foreach (D3Square square in squares)
			{
				// Corners are transformed with the current model view. In eye space, a corner's Z
				// is more negative the farther it is from the viewer.
				double[] depth = new double[square.Verteces.Length];
				for (int index = 0; index < square.Verteces.Length; index++)
				{
					depth[index] = matrix.Transform(square.Verteces[index]).Z;
				}
				// Farthest first: CompareByDepth sorts the largest distance (most negative Z) first.
				Array.Sort(depth);
				for (int index = 0; index < depth.Length && index < square.ZDepth.Length; index++)
				{
					// Negated, these values are distances: ZDepth[0] holds the square's farthest
					// corner and the rest follow in decreasing order.
					square.ZDepth[index] = -depth[index];
				}
			}
			// Translucent squares must be drawn back to front, so that nearer squares blend over
			// farther ones already in the frame buffer.
			squares.Sort(Module1.CompareByDepth);
			double ratioZ = m_data.ApplicationData.D3RatioZ;
			Module1.glDisable(Module1.GL_LIGHTING);
			Module1.glEnable(Module1.GL_BLEND);
			// Each square's Alpha weights its color against what has already been drawn.
			Module1.glBlendFunc(Module1.GL_SRC_ALPHA, Module1.GL_ONE_MINUS_SRC_ALPHA);
			foreach (D3Square square in squares)
			{
				Module1.glColor4d(square.Color.R / 255.0, square.Color.G / 255.0, square.Color.B / 255.0, square.Alpha);
				Module1.glBegin(Module1.GL_QUADS);
				foreach (Point3D vertex in square.Verteces)
				{
					Module1.glVertex3d(vertex.X, vertex.Y, vertex.Z * ratioZ);
				}
				Module1.glEnd();
				if (square.Guide != null)
				{
					// Guide lines use the square's own guide color and width, and the width is
					// reset to 1 after each guide.
					Module1.glLineWidth(square.GuideWidth);
					m_openGL.SetMaterialColor(square.GuideColor);
					Module1.glBegin(Module1.GL_LINES);
					foreach (Point3D vertex in square.Guide)
					{
						Module1.glVertex3d(vertex.X, vertex.Y, vertex.Z * ratioZ);
					}
					Module1.glEnd();
					Module1.glLineWidth(1f);
				}
			}
			Module1.glDisable(Module1.GL_BLEND);
			if (m_data.ApplicationData.LightData.Enabled)
			{
				Module1.glEnable(Module1.GL_LIGHTING);
			}
		}
	}
}
