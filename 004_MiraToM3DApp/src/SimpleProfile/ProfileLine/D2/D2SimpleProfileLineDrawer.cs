/*
 * Draws a profile line overlay on a 2D image. It draws the section outline, a circle mark at the
 * start, a square mark at the end, an optional height plot above the line, and vertical cursors.
 * Draw reads ProfileLine's Location and SectionData on each call, places the reusable figure
 * objects, then draws them in a fixed order. SetDirectProfile and the cursor methods share
 * rangeHeight and the same rotation rule, taken from the adjusted start and end points. Each
 * cursor's computed segment is written back to its DrawingRoi. The public cursor ROI method reads
 * ProfileLine.Location without a null check, so ProfileLine must be set first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D2
{
	internal class D2SimpleProfileLineDrawer : MiraTo.D2Model.Drawing.ID2ModelEx
	{
		/// <summary>
		/// Draw returns without drawing anything while this is null.
		/// </summary>
		private SimpleProfileLine profileLine;

		/// <summary>
		/// These figure objects are reused on every Draw; their Roi or Points are overwritten each
		/// time before drawing.
		/// </summary>
		private D2PolyLine multiLine;
		private D2Line sigleLine;
		private D2Ellipse startFig;	
		private D2Rectangle endFig;

		/// <summary>
		/// Serves both as the half-height of each vertical cursor and as the full height of the
		/// height plot band. It is fixed at construction from the image size.
		/// </summary>
		private readonly int rangeHeight;//範囲の高さ（垂直カーソルの高さの半分）

		//入力された水平高さプロファイルの範囲
		private D2LineF directProfileLeftLine;
		private D2LineF directProfileRightLine;
		private D2LineF directProfileMaxLine;

		/// <summary>
		/// Holds one point per height sample, already scaled, rotated and moved into image
		/// coordinates by SetDirectProfile.
		/// </summary>
		private D2PolyLineF directProfile;


		//とりあえず点線の感覚は決め打ち
		public static readonly float[] CursorDashPattern = new float[]{4F,4F};

		public const DashStyle CursorLineDashStyle = DashStyle.Solid;
		private const int MinRangeHeight = 100;			//垂直カーソルの高さの半分（最小値）
		/// <summary>
		/// For example, a 1200x900 image gives 900 / 12 = 75, which MinRangeHeight raises to 100. A
		/// 2400x1800 image gives 150.
		/// </summary>
		private const double RangeHeightRatio = 1d / 12;//↑の比率。短辺 / ratio ＝ 垂直カーソル線の高さ

		private D2LineF verticalCursorLine;
		private SimpleProfileLineVerticalCursorCollection verticalCursors;


		/// <summary>
		/// Width and height in pixels of the start and end marks, which are centred on their point.
		/// </summary>
		public int ProfileMarkSize {get;set;}	= 10;



		/// <summary>
		/// コンストラクタ
		/// </summary>
		public D2SimpleProfileLineDrawer(Size imageSize,SimpleProfileLineVerticalCursorCollection verticalCursors)
		{
			this.verticalCursors = verticalCursors;


			// Only the shorter side counts, so the cursor size follows the smaller image
			// dimension.
			int minSize = Math.Min(imageSize.Width,imageSize.Height);
			this.rangeHeight = (int)Math.Round(minSize * RangeHeightRatio);
			this.rangeHeight = Math.Max(this.rangeHeight,MinRangeHeight);

			this.multiLine = new D2PolyLine();
			this.sigleLine = new D2Line();
			this.startFig = new D2Ellipse();
			this.startFig.IsDrawSizeFixed = true;
			this.endFig = new D2Rectangle();
			this.endFig.IsDrawSizeFixed = true;

			this.directProfileMaxLine = new D2LineF();
			this.directProfileLeftLine = new D2LineF();
			this.directProfileRightLine = new D2LineF();
			this.directProfile = new D2PolyLineF();
			this.verticalCursorLine = new D2LineF();

			this.directProfileMaxLine.DashStyle = DashStyle.Solid;
			this.directProfileLeftLine.DashStyle = DashStyle.Solid;
			this.directProfileRightLine.DashStyle = DashStyle.Solid;

			this.verticalCursorLine.DashStyle = DashStyle.Solid;
			this.verticalCursorLine.Width  =1;

			// Going through the properties applies each colour to every figure that shares it.
			this.Color = Color.Red;
			this.DirectProfileColor = Color.Aqua;
		}

		/// <summary>
		/// 対象の線
		/// </summary>
		public SimpleProfileLine ProfileLine
		{
			get{ return this.profileLine;}
			set{ this.profileLine = value;}
		}

		/// <summary>
		/// 表示中か
		/// </summary>
		public Boolean Enabled
		{
			get;
			set;
		}

		/// <summary>
		/// プロファイル直線表示
		/// </summary>
		public Boolean DirectProfileVisible
		{
			get;
			set;
		}

		/// <summary>
		/// 線の色
		/// </summary>
		public Color Color
		{
			get
			{
				// The getter reports only multiLine's colour; the setter keeps the outline lines
				// and both marks (outline and fill) in step.
				return this.multiLine.Color;
			}
			set
			{
				this.multiLine.Color = value;
				this.sigleLine.Color = value;
				this.startFig.Color = value;
				this.startFig.BackColor = value;
				this.endFig.Color = value;
				this.endFig.BackColor = value;
			}
		}
		/// <summary>
		/// プロファイル水平高さ線の色
		/// </summary>
		public Color DirectProfileColor
		{
			get
			{
				return this.directProfile.Color;
			}
			set
			{
				this.directProfile.Color = value;
				this.directProfileLeftLine.Color = value;
				this.directProfileRightLine.Color = value;
				this.directProfileMaxLine.Color = value;
			}
		}

		/// <summary>
		/// 線の太さ
		/// </summary>
		public int LineWidth
		{
			get
			{
				// The float width is truncated to int on read.
				return (int)this.multiLine.Width;
			}
			set
			{
				float sizeF = (float)value;
				this.multiLine.Width = sizeF;
				this.sigleLine.Width = sizeF;
			}
		}

		/// <summary>
		/// 表示領域に限定せず表示するかどうか
		/// trueの場合は描画範囲を拡張して描画する/画面がちらつくため非推奨です
		/// </summary>
		public Boolean Unclip
		{
			get
			{
				// The getter reads sigleLine only; the setter applies the flag to every figure,
				// including the cursor line.
				return this.sigleLine.Unclip;
			}
			set
			{
				this.sigleLine.Unclip = value;
				this.multiLine.Unclip = value;
				this.startFig.Unclip = value;
				this.endFig.Unclip = value;

				this.directProfileLeftLine.Unclip = value;
				this.directProfileRightLine.Unclip = value;
				this.directProfileMaxLine.Unclip = value;
				this.directProfile.Unclip = value;

				this.verticalCursorLine.Unclip = value;
			}
		}

		/// <summary>
		/// 垂直カーソルの幅
		/// </summary>
		public float VerticalCursorLineWidth
		{
			// This is read-only and set to 1 in the constructor.
			get	{ return this.verticalCursorLine.Width; }
		}



		/// <summary>
		/// 始点部分の図形の境界を取得する
		/// </summary>
		/// <param name="point">Pointの座標を測る位置の中心座標([ここを中心に四角をはかる])</param>
		public RectangleF CalculateStartMarkDrawingBounds(Graphics g, Point point)
		{
			// Saves the mark's current Roi so that the temporary placement does not disturb what
			// Draw set. The finally block restores it even if the bounds calculation throws.
			EllipseRoi roi = this.startFig.Roi;
			try
			{
				int width = ProfileMarkSize;
				int height = ProfileMarkSize;
				// For example, point (50,40) with size 10 gives the rectangle (45,35,10,10); with
				// size 11, integer division still offsets by 5.
				this.startFig.Roi = new EllipseRoi(
					new Rectangle( point.X - width/2 , point.Y - height/2
						, width, height)
				);
				return this.startFig.CalculateDrawingBounds(g);
			}
			finally
			{
				this.startFig.Roi = roi;
			}
		}

		/// <summary>
		/// 終点部分の図形の境界を取得する
		/// </summary>
		/// <param name="point">Pointの座標を測る位置の中心座標([ここを中心に四角をはかる])</param>
		public RectangleF CalculateEndMarkDrawingBounds(Graphics g, Point point)
		{
			// Uses the same save, place, measure and restore pattern as the start mark, but for
			// the square end mark.
			RectangleRoi roi = this.endFig.Roi;
			try
			{
				int width = ProfileMarkSize;
				int height = ProfileMarkSize;
				this.endFig.Roi = new RectangleRoi(
					(int)point.X - width/2 , (int)point.Y - height/2
					, width , height
				);
				return this.endFig.CalculateDrawingBounds(g);
			}
			finally
			{
				this.endFig.Roi = roi;
			}
		}


		/// <summary>
		/// 垂直カーソルのRoiを取得する
		/// </summary>
		/// <param name="cursor">垂直カーソル</param>
		public LineRoiF CalculateVerticalCursorRoi(SimpleProfileLineVerticalCursor cursor)
		{
			// Recomputes the rotation from the current ProfileLine on each call, so it always
			// matches what DrawVerticalCursor would use.
			return this.CalculateVerticalCursorRoi(cursor, this.CalculateVerticalCursorRotate());
		}




		/// <summary>
		/// 描画
		/// </summary>
		public void Draw(Graphics g, Rectangle clipRect)
		{
			// Nothing is drawn when the drawer is disabled or there is no section data to outline.
			if (!this.Enabled || this.profileLine == null
					|| this.profileLine.SectionData == null || this.profileLine.SectionData.Length == 0)
			{
				return;
			}

			try
			{
				//基準の線
				ProfileLineRoi lineRoi = this.profileLine.Location;
				// The start and end are adjusted through ProfileUtility before use.
				// SetDirectProfile and CalculateVerticalCursorRotate apply the same adjustment, so
				// the marks, plot and cursors agree.
				ProfileUtility.AdjustStartEnd(ref lineRoi);
				Point start = lineRoi.Start;
				Point end = lineRoi.End;
				int startMarkWidth = ProfileMarkSize; int startMarkHeight = ProfileMarkSize;
				int endMarkWidth = ProfileMarkSize;   int endMarkHeight = ProfileMarkSize;
				this.startFig.Roi
					= new EllipseRoi(
							new Rectangle(start.X - startMarkWidth/2
											, start.Y - startMarkHeight/2
									, startMarkWidth, startMarkHeight)
						);
				this.endFig.Roi
					= new RectangleRoi(
							(int)end.X - endMarkWidth/2
							, (int)end.Y - endMarkHeight/2
							, endMarkWidth, endMarkHeight
						);


				// The first and last sections bound the outline. Each section's first and last
				// samples give its left and right edge points.
				SectionData startSectionData = this.profileLine.SectionData[0];
				SectionData endSectionData = this.profileLine.SectionData[this.profileLine.SectionData.Length - 1];

				Point startLeftPoint = new Point(startSectionData.XAxis[0],startSectionData.YAxis[0]);
				Point startRightPoint = new Point(startSectionData.XAxis[startSectionData.Count - 1],startSectionData.YAxis[startSectionData.Count - 1]);

				Point endLeftPoint = new Point(endSectionData.XAxis[0],endSectionData.YAxis[0]);
				Point endRightPoint = new Point(endSectionData.XAxis[startSectionData.Count - 1],endSectionData.YAxis[startSectionData.Count - 1]);

				Boolean isSigleLine;
				// If the first and last sections share both edge points, the outline is a single
				// segment. Otherwise it is a closed five-point polygon that ends back at
				// startLeftPoint.
				if((startLeftPoint == endLeftPoint)
					&& startRightPoint == endRightPoint)
				{
					isSigleLine = true;
					this.sigleLine.Roi
						= new LineRoi(startLeftPoint,startRightPoint);
				}
				else
				{
					isSigleLine = false;
					this.multiLine.Points = new Point[]
					{
						startLeftPoint,startRightPoint,
						endRightPoint,endLeftPoint,startLeftPoint
					};
				}

				//高さプロファイル
				if(this.DirectProfileVisible)
				{
					// The plot geometry is rebuilt before each draw so that it follows the current
					// line and data.
					this.SetDirectProfile();
				}

				if(isSigleLine)
				{
					this.sigleLine.Draw(g, clipRect);
				}
				else
				{
					this.multiLine.Draw(g, clipRect);
				}

				// The marks are drawn after the outline so they appear on top of it.
				this.startFig.Draw(g, clipRect);
				this.endFig.Draw(g, clipRect);

				//プロファイルライン
				if(this.DirectProfileVisible)
				{
					this.directProfileMaxLine.Draw(g,clipRect);
					this.directProfileLeftLine.Draw(g,clipRect);
					this.directProfileRightLine.Draw(g,clipRect);
					this.directProfile.Draw(g,clipRect);
				}


				// Cursors are drawn last, above everything else.
				if (this.verticalCursors != null)
				{
					this.DrawVerticalCursor(g, clipRect);
				}


			}
			catch(System.Exception)
			{
			}
		}


		/// <summary>
		/// プロファイルラインの高さを設定する
		/// </summary>
		private void SetDirectProfile()
		{
			// These zero-length defaults are what the frame lines get when YArray is null. In that
			// case directProfile keeps its previous points.
			LineRoiF lineMax = new LineRoiF(0,0,0,0);
			LineRoiF lineLeft = new LineRoiF(0,0,0,0);
			LineRoiF lineRight = new LineRoiF(0,0,0,0);

			double[] yArres = this.profileLine.SectionDataNm.YArray;

			if(yArres != null)
			{
				PointF[] pointArray = new PointF[yArres.Length];

				double max = Double.MinValue;
				double min = Double.MaxValue;
				foreach(double y in yArres)
				{
					if(y > max)max = y;
					if(y < min)min = y;
				}

				double range = Math.Abs(max - min);

				for(int i = 0 ; i < pointArray.Length ; i++)
				{
					double y = yArres[i];
					y -= min;

					// Scales each sample into 0..rangeHeight and flips it so higher values sit
					// nearer the top. For example, with min 2, max 6 and rangeHeight 100, y = 3
					// gives newY 25 and a point y of 75; max maps to 0 and min to 100.
					float newY = (float)(this.rangeHeight * y / range);

					// X is the sample index, so before scaling the plot is one pixel per sample.
					pointArray[i] = new PointF(i,this.rangeHeight - newY);

				}

				// These form the plot frame: a top line across all samples, plus left and right
				// verticals of height rangeHeight.
				lineMax = new LineRoiF(0,0,yArres.Length,0);
				lineLeft = new LineRoiF(0,0,0,this.rangeHeight);
				lineRight = new LineRoiF(yArres.Length,0,yArres.Length,this.rangeHeight);


				ProfileLineRoi line = this.profileLine.Location;
				ProfileUtility.AdjustStartEnd(ref line);

				int startX = line.Start.X;
				int startY = line.Start.Y;
				int endX = line.End.X;
				int endY = line.End.Y;

				// The plot is stretched and rotated unless the line runs horizontally left to
				// right. For example, start (0,0), end (300,400) and 250 samples give length 500,
				// a stretch factor of 2 and theta = atan2(400,300) ≈ 0.927 rad.
				if((startY != endY
					|| (startY == endY && endX < startX)))
				{
					//平行にする
					double combinationValue = Math.Sqrt(Math.Pow(endX - startX,2) + Math.Pow(endY - startY,2)) / pointArray.Length;
					//回転角
					double theta = System.Math.Atan2((endY - startY) , (endX - startX));

					// The pivot is the bottom-left of the plot band. After the translation below
					// it lands on the start point, so the plot turns around the line's start.
					PointF originPoint = new PointF(0,(float)this.rangeHeight);
					for(int i = 0 ; i < pointArray.Length ; i++)
					{
						PointF point = pointArray[i];
						point.X = (float)(point.X * combinationValue);
						pointArray[i] = MiraTo.D2Model.PointUtility.Rotate(point,originPoint,theta);
					}


					// The top line is stretched by the same factor as the samples, and the right
					// vertical is moved to its new end before all three lines are rotated.
					lineMax.End = new PointF((float)(lineMax.End.X* combinationValue),lineMax.End.Y);

					lineRight.Start = new PointF(lineMax.End.X,lineRight.Start.Y);
					lineRight.End = new PointF(lineMax.End.X,lineRight.End.Y);

					lineMax.Rotate(originPoint, theta);
					lineLeft.Rotate(originPoint, theta);
					lineRight.Rotate(originPoint, theta);
				}

				//表示用領域
				int lineDsiplayX = startX;
				// Shifting by (startX, startY - rangeHeight) puts the band's bottom-left (0,
				// rangeHeight) on the start point, so the plot sits above the line.
				int lineDsiplayY = startY - this.rangeHeight;

				lineMax.Translate(lineDsiplayX, lineDsiplayY);
				lineLeft.Translate(lineDsiplayX, lineDsiplayY);
				lineRight.Translate(lineDsiplayX, lineDsiplayY);

				for(int i = 0 ; i <  pointArray.Length ; i++)
				{
					pointArray[i] = MiraTo.D2Model.PointUtility.Translate(pointArray[i],lineDsiplayX,lineDsiplayY);
				}

				this.directProfile.Points = pointArray;
			}

			// The frame lines are assigned even when there is no data, so stale frames are
			// replaced by zero-length ones.
			this.directProfileMaxLine.Roi = lineMax;
			this.directProfileLeftLine.Roi = lineLeft;
			this.directProfileRightLine.Roi = lineRight;

		}

		/// <summary>
		/// 垂直カーソルを描画
		/// </summary>
		private void DrawVerticalCursor(Graphics g, Rectangle clipRect)
		{
			// An empty collection draws nothing and leaves every DrawingRoi as it was.
			if (this.verticalCursors.Count <= 0) return;


			// The rotation is computed once and shared by all cursors.
			double rotate = this.CalculateVerticalCursorRotate();

			foreach (SimpleProfileLineVerticalCursor cursor in verticalCursors)
			{
				LineRoiF roi = this.CalculateVerticalCursorRoi(cursor, rotate);

				// A single line figure is re-coloured and re-placed for each cursor in turn.
				this.verticalCursorLine.Color = cursor.Color;
				this.verticalCursorLine.Roi = roi;

				this.verticalCursorLine.Draw(g, clipRect);


				//再計算用にRoi座標を保存
				cursor.DrawingRoi = roi;
			}
		}

		/// <summary>
		/// 垂直カーソルの回転角度を計算する
		/// </summary>
		private double CalculateVerticalCursorRotate()
		{
			//回転設定
			double rotate = double.NaN;
			{
				// ProfileLine must be non-null here.
				ProfileLineRoi line = this.ProfileLine.Location;
				ProfileUtility.AdjustStartEnd(ref line);

				int startX = line.Start.X;
				int startY = line.Start.Y;
				int endX = line.End.X;
				int endY = line.End.Y;

				// NaN is returned to mean "no rotation" for a horizontal left-to-right line. Every
				// other direction gets its atan2 angle.
				if ((startY != endY || (startY == endY && endX < startX)))
				{
					//回転角
					rotate = Math.Atan2((endY - startY) , (endX - startX));
				}
			}

			return rotate;
		}

		/// <summary>
		/// 垂直カーソルの座標を計算
		/// </summary>
		private LineRoiF CalculateVerticalCursorRoi(SimpleProfileLineVerticalCursor cursor, double rotate)
		{
			Point point = cursor.LocationOnImage;
			// Builds a vertical segment of length 2 × rangeHeight centred on the cursor. Rotating
			// it about the cursor by the line's angle keeps it perpendicular to the profile line.
			LineRoiF roi = new LineRoiF(point.X, point.Y - this.rangeHeight, point.X, point.Y + this.rangeHeight);				
			if (!double.IsNaN(rotate))
				roi.Rotate(point, rotate);
			return roi;
		}
	}
}
