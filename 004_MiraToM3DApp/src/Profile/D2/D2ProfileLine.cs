/*
 * Builds and paints the overlay for one profile measurement line on a 2D image view. It draws the
 * section line, or for several sections an outline around the first and last of them, plus a
 * circle at the start, a square at the end, an optional arrow head, the averaged height curve laid
 * along the line, dashed base lines and vertical cursor lines. Setting Roi or LineCount rebuilds
 * the section list through ProfileUtility.GetMultiLineRoi. SetProfileLines turns the result's
 * height list into a curve in a local frame, stretches and rotates it onto the line, and stores
 * the same transform in a VerticalLineRoiCalculator so cursors land on the curve. Draw recomputes
 * the end figures each call and otherwise paints cached geometry, and Dispose must run to drop the
 * static scale subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.ProfileLineCursors;

namespace MiraTo.M3DApp.Profile.D2
{
	internal class D2ProfileLine : ID2ProfileResultModel, ID2ModelEx, ID2Model, IDisposable
	{
		#region メンバ変数

		public event EventHandler EnabledChagned;
		public event EventHandler SelectChanged;

		public const DashStyle CursorLineDashStyle = DashStyle.Solid;
		public static readonly float[] CursorDashPattern = new[] { 4f, 4f };
		private static readonly Size StartFigureSize = new Size(10, 10);
		private static readonly Size EndFigureSize = new Size(10, 10);
		private const int MinRangeHeight = 100;
		private const double RangeHeightRatio = 0.08333333333333333;

		private readonly IProfileLineCursorCollection profileLineCursors;

		// Attribute
		private ProfileResult result = null;
		private ResultCollection resultCollection;
		private MiraTo.D2Model.Drawing.D2Ellipse startFig;
		private MiraTo.D2Model.Drawing.D2Rectangle endFig;
		private MiraTo.D2Model.Drawing.D2ArrowHead endArrowHead;
		private MiraTo.D2Model.Drawing.D2Text text;
		private MiraTo.D2Model.Drawing.D2LineF maxLine;
		private MiraTo.D2Model.Drawing.D2LineF leftLine;
		private MiraTo.D2Model.Drawing.D2LineF rightLine;
		private MiraTo.D2Model.Drawing.D2LineF vCursorLine;
		private VerticalLineRoiCalculator verticalLineRoiCalculator;
		private MiraTo.D2Model.Drawing.D2LineF baseLine1;
		private MiraTo.D2Model.Drawing.D2LineF baseLine2;
		private MiraTo.D2Model.Drawing.D2PolyLineF profLines;
		private bool bEnabled = true;
		private bool bSelect = false;
		private bool bVisibleProflie = false;
		private bool bVisibleCursor = true;
		/// <summary>
		/// Location of the measured line; SetProfileLines lays the curve out from it,
		/// SetTerminalRoi places the end figures on it, and SetLineRoi splits it into sections.
		/// </summary>
		private ProfileLineRoi roiProf = ProfileLineRoi.Empty;
		private Color color = Color.Red;
		private Color selectedColor = Color.Blue;
		private Color profileColor = Color.Aqua;
		private int iLineWidthSrc = 1;
		private int iLineCount = 1;
		private bool bCanMove = false;
		private bool bXDirection = false;
		/// <summary>
		/// When true, colour changes from Select, Color, SelectedColor and DirectProfileColor are
		/// not pushed into the figures, and Draw and the ProfileResult setter skip recomputing the
		/// end figures and the curve.
		/// </summary>
		private bool bInternalData = false;
		private readonly Size imageSize;

		private bool isParallelLines;
		private readonly int rangeHeight;

		private bool unclip;
		#endregion メンバ変数

		#region コンストラクタ/デストラクタ
		/// <summary>
		/// Takes its geometry from the result after chaining to the base constructor, but leaves
		/// bCanMove false, so later assignments to Roi are ignored for this instance.
		/// SetProfileLines runs first so the curve sits on the result's location, then LineCount
		/// builds one section line per section data entry.
		/// </summary>
		public D2ProfileLine(ProfileResult _result, ResultCollection resultCollection, bool _isParallelLines, Size imageSize, IProfileLineCursorCollection _profileLineCursors)
			: this(_isParallelLines, imageSize, _profileLineCursors)
		{
			this.result = _result;
			this.resultCollection = resultCollection;
			this.imageSize = imageSize;
			this.verticalLineRoiCalculator.ImageSize = this.imageSize;
			this.bCanMove = false;
			this.roiProf = result.ProfileLine.Location;
			SetProfileLines();
			LineCount = _result.SectionDatas.Length;
		}
		/// <summary>
		/// The base constructor leaves bCanMove true, so Roi assignments take effect for this
		/// instance.
		/// </summary>
		public D2ProfileLine(bool bInternal, bool _isParallelLines, Size imageSize, ProfileLineCursorController _profileLineCursors)
			: this(_isParallelLines, imageSize, _profileLineCursors)
		{
			bInternalData = bInternal;
		}
		public D2ProfileLine(bool _isParallelLines, Size imageSize, IProfileLineCursorCollection _profileLineCursors)
		{
			// A null cursor collection is replaced by a controller built with null, so Draw always
			// has a VerticalCursors collection to enumerate.
			this.profileLineCursors = _profileLineCursors ?? new ProfileLineCursorController(null);

			// Curve frame height is one twelfth of the smaller image side, never below 100; e.g.
			// 1920x1080 gives round(90) = 90, raised to 100, and 3000x2400 gives 200.
			var minDimension = Math.Min(imageSize.Width, imageSize.Height);
			this.rangeHeight = (int)Math.Round(minDimension * RangeHeightRatio);
			this.rangeHeight = Math.Max(this.rangeHeight, MinRangeHeight);

			startFig = new D2Ellipse { IsDrawSizeFixed = true };
			endFig = new D2Rectangle { IsDrawSizeFixed = true };
			endArrowHead = new D2ArrowHead() { Enabled = false };
			text = new D2Text();
			maxLine = new D2LineF();
			leftLine = new D2LineF();
			rightLine = new D2LineF();
			profLines = new D2PolyLineF();
			vCursorLine = new D2LineF();
			verticalLineRoiCalculator = new VerticalLineRoiCalculator();
			verticalLineRoiCalculator.RangeHeight = this.rangeHeight;
			this.imageSize = imageSize;
			verticalLineRoiCalculator.ImageSize = imageSize;
			baseLine1 = new D2LineF();
			baseLine2 = new D2LineF();
			text.DispSizeFixed = true;
			maxLine.DashStyle = DashStyle.Solid;
			leftLine.DashStyle = DashStyle.Solid;
			rightLine.DashStyle = DashStyle.Solid;
			vCursorLine.DashStyle = DashStyle.Solid;
			vCursorLine.DashPattern = CursorDashPattern;
			baseLine1.DashStyle = DashStyle.Dash;
			baseLine2.DashStyle = DashStyle.Dash;

			// Widths depend on the application scale, so they are set here and again each time
			// M3DApplicationScale.Changed fires.
			SetFixedFigureSize();

			SetRoiColor(color);
			baseLine1.Color = color;
			baseLine2.Color = color;
			SetProfileColor();
			bCanMove = true;
			isParallelLines = _isParallelLines;
			this.verticalLineRoiCalculator.IsParallelLines = _isParallelLines;

			// The static event keeps a reference to this instance until Dispose removes the
			// handler.
			M3DApplicationScale.Changed += AutoFontSize_Changed;
		}

		public void Dispose()
		{
			M3DApplicationScale.Changed -= AutoFontSize_Changed;
		}
		#endregion コンストラクタ/デストラクタ

		#region プロパティー
		public bool Enabled
		{
			set
			{
				// The event fires only when the value actually changes.
				if (this.bEnabled != value)
				{
					this.bEnabled = value;
					if (this.EnabledChagned != null)
					{
						this.EnabledChagned(this, EventArgs.Empty);
					}
				}
			}
			get
			{
				return this.bEnabled;
			}
		}
		/// <summary>
		/// Section lines built by SetLineRoi; Draw uses the count to choose between one line and an
		/// outline, and draws nothing while the list is empty.
		/// </summary>
		List<ProfileLineRoi> lineList = new List<ProfileLineRoi>();
		#endregion プロパティー

		#region メソッド
		public bool Select
		{
			get
			{
				return this.bSelect;
			}
			set
			{
				// Selection swaps the colour of the text, end figures and arrow head; the section
				// lines pick their colour in Draw from bSelect.
				if (this.bSelect != value)
				{
					this.bSelect = value;
					if (!bInternalData)
					{
						if (!this.bSelect)
						{
							SetRoiColor(this.color);
						}
						else
						{
							SetRoiColor(this.selectedColor);
						}
					}
					if (this.SelectChanged != null)
					{
						this.SelectChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		public bool VisibleProfile
		{
			set
			{
				this.bVisibleProflie = value;
			}
			get
			{
				return this.bVisibleProflie;
			}
		}

		public bool VisibleCursor
		{
			set
			{
				this.bVisibleCursor = value;
			}
			get
			{
				return this.bVisibleCursor;
			}
		}

		public bool NumberVisible
		{
			set
			{
				this.text.Enabled = value;
			}
			get
			{
				return this.text.Enabled;
			}
		}

		public Color Color
		{
			set
			{
				this.color = value;
				// Base lines always take the normal colour, even while selected; the figures take
				// it only when not selected.
				if (!bInternalData)
				{
					if (!this.bSelect)
					{
						SetRoiColor(this.color);
					}
					this.baseLine1.Color = this.color;
					this.baseLine2.Color = this.color;
				}
			}
			get
			{
				return this.color;
			}
		}

		public Color SelectedColor
		{
			set
			{
				this.selectedColor = value;
				if (!bInternalData)
				{
					if ((this.bSelect))
					{
						SetRoiColor(this.selectedColor);
					}
				}
			}
			get
			{
				return this.selectedColor;
			}
		}

		public Color DirectProfileColor
		{
			set
			{
				this.profileColor = value;
				if (!bInternalData)
				{
					SetProfileColor();
				}
			}
			get
			{
				return this.profileColor;
			}
		}

		public ProfileResult ProfileResult
		{
			get
			{
				return result;
			}
			set
			{
				this.result = value;
				// SetProfileLines reads roiProf after Roi is replaced, so the curve is placed on
				// the new ROI. LineCount is set before Roi, so the list is built twice.
				LineCount = result.SectionDatas.Length;
				Roi = result.ProfileLine.Location;
				if (!bInternalData)
				{
					SetProfileLines();
				}
			}
		}


		public ProfileLineRoi Roi
		{
			set
			{
				// Assignments are ignored while bCanMove is false, which is the state after the
				// result-based constructor.
				if (bCanMove)
				{
					this.roiProf = value;
					SetLineRoi();
				}
			}
			get
			{
				return this.roiProf;
			}
		}
		public ProfileLineRoi[] Rois
		{
			get
			{
				return this.lineList.ToArray();
			}
		}

		public int LineCount
		{
			set
			{
				// Setting the count rebuilds the section list immediately from the current Roi.
				this.iLineCount = value;
				SetLineRoi();
			}
			get
			{
				return this.iLineCount;
			}
		}

		public int LineWidth
		{
			set
			{
				this.iLineWidthSrc = value;
			}
			get
			{
				return this.iLineWidthSrc;
			}
		}

		public bool IsXDirection
		{
			get
			{
				return this.bXDirection;
			}
		}

		public Font Font
		{
			set
			{
				text.Font = value;
			}
		}

		public bool LineEndArrowHeadEnabled
		{
			set
			{
				this.endArrowHead.Enabled = value;
			}
			get
			{
				return this.endArrowHead.Enabled;
			}
		}
		public bool Unclip
		{
			get
			{
				return unclip;
			}

			set
			{
				unclip = value;
			}
		}

		public void Draw(Graphics g,Rectangle clipRect)
		{
			// Draw
			if (!bInternalData)
			{
				// Elements[0] and Elements[3] of the view transform are its horizontal and
				// vertical scale factors.
				SetTerminalRoi(this.roiProf, g.Transform.Elements[0], g.Transform.Elements[3]);
			}
			// Any exception while painting ends drawing for this call and is discarded, so figures
			// later in the order can be missing from that frame.
			try
			{
				// The section line width comes from LineWidth on every draw, while the other
				// overlay widths come from SetFixedFigureSize.
				float lw = M3DApplicationScale.GetLineDrawingWidthF(iLineWidthSrc);

				text.Enabled = false;
				if (this.bEnabled && lineList.Count > 0)
				{
					// Results of one group share their base lines, so only the group's first
					// member draws them.
					if (this.isParallelLines && this.resultCollection?.GetSameGroup(this.result)?.FirstOrDefault() == this.result)
					{
						baseLine1.Draw(g,clipRect);
						baseLine2.Draw(g,clipRect);
					}

					Color lineColor = this.bSelect ? this.selectedColor : this.color;

					LineRoi l1 = LineRoi.Empty;
					LineRoi l2 = LineRoi.Empty;
					if( lineList.Count == 1)
					{
						var line = new D2Line() { Unclip=unclip, Roi = lineList[0].Line, Color = lineColor, Width = lw };
						line.Draw(g,clipRect);
					}
					else
					{
						// The outline runs along the first line, across to the last line's end,
						// back along it and home to the first start, enclosing all sections in
						// between.
						l1 = lineList[0].Line;
						l2 = lineList[lineList.Count - 1].Line;
						D2PolyLine roi = new D2PolyLine();
						roi.Points = new[] { l1.Start, l1.End,
					 	                     l2.End, l2.Start,
					 	                     l1.Start };
						roi.Color = lineColor;
						roi.Width = lw;
						roi.Unclip = this.unclip;
						roi.Draw(g, clipRect);
					}

					this.startFig.Unclip = unclip;
					this.startFig.Draw(g,clipRect);
					this.endFig.Unclip = unclip;
					this.endFig.Draw(g,clipRect);
					if (this.endArrowHead.Enabled)
					{
						this.endArrowHead.Width = lw;
						this.endArrowHead.Draw(g,clipRect);
					}

					if (this.bVisibleProflie)
					{
						this.maxLine.Unclip = unclip;
						this.maxLine.Draw(g,clipRect);
						this.leftLine.Unclip = unclip;
						this.leftLine.Draw(g,clipRect);
						this.rightLine.Unclip = unclip;
						this.rightLine.Draw(g,clipRect);
						this.profLines.Unclip = unclip;
						this.profLines.Draw(g,clipRect);
					}

					if (this.bVisibleCursor)
					{
						if (this.bSelect)
						{
							LineRoi line = lineList[0].Line;
							// Cursors appear only on the selected line and only when its first
							// section has nonzero length.
							if (line.Start != line.End)
							{
								foreach (var item in this.profileLineCursors.VerticalCursors)
								{
									if (!item.Visible) continue;

									var verticalLinePos = item.Position;
									// A cursor position is a sample index, which the calculator
									// maps with the transform stored by SetProfileLines.
									this.vCursorLine.Roi = this.verticalLineRoiCalculator.Calculate(verticalLinePos);
									this.vCursorLine.Color = item.Color;
									this.vCursorLine.Unclip = this.unclip;
									this.vCursorLine.Draw(g,clipRect);
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// 処理なし
			}

		}
		#endregion メソッド

		#region privateメソッド
		/// <summary>
		/// Lays out the curve and frame lines in a local frame where x is the sample index and y
		/// runs from 0 at the largest height to rangeHeight at zero. It then stretches x, rotates
		/// about (0, rangeHeight) and shifts that point onto the line start. With a null result or
		/// height list, the five frame lines become zero length and the curve points stay as they
		/// were.
		/// </summary>
		private void SetProfileLines()
		{
			LineRoiF maxLine = new LineRoiF(0, 0, 0, 0);
			LineRoiF LeftLine = new LineRoiF(0, 0, 0, 0);
			LineRoiF RightLine = new LineRoiF(0, 0, 0, 0);
			LineRoiF base1Line = new LineRoiF(0, 0, 0, 0);
			LineRoiF base2Line = new LineRoiF(0, 0, 0, 0);
			if (result != null)
			{
				double[] dists = result.AveHeightList;
				if (dists != null)
				{
					PointF[] profPoints = new PointF[dists.Length];
					double heightMax = double.MinValue;
					foreach (var dist in dists)
					{
						if (dist > heightMax)
						{
							heightMax = dist;
						}
					}
					for (int i = 0; i < profPoints.Length; i++)
					{
						// Example with rangeHeight 100 and heights {2, 5, 10}: heightMax is 10, y
						// becomes 20, 50 and 100, giving points (0,80), (1,50) and (2,0).
						float y = (float)(rangeHeight * dists[i] / heightMax);
						profPoints[i] = new PointF(i, rangeHeight - y);
					}
					maxLine = new LineRoiF(0, 0, dists.Length, 0);
					LeftLine = new LineRoiF(0, 0, 0, rangeHeight);
					RightLine = new LineRoiF(dists.Length, 0, dists.Length, rangeHeight);

					if (isParallelLines)
					{
						// Base lines reach twice rangeHeight, one frame height past the curve's
						// zero line.
						base1Line = new LineRoiF(0, 0, 0, rangeHeight * 2);
						base2Line = new LineRoiF(dists.Length, 0, dists.Length, rangeHeight * 2);
					}

					///////////////////////////////////////
					// XY座標系回転
					var rl2 = roiProf;
					ProfileUtility.AdjustStartEnd(ref rl2);
					int transx = rl2.Start.X;
					int transy = rl2.Start.Y;
					int ex = rl2.End.X;
					int ey = rl2.End.Y;
					// A line whose start and end share Y is treated as horizontal: nothing is
					// stretched or rotated, so the curve keeps one pixel per sample, and NaN tells
					// the calculator to skip the same steps.
					if (transy != ey)
					{
						// Example: start (100,200), end (400,600) and 250 samples give a length of
						// 500, a ratio of 2 and an angle of atan2(400, 300), about 0.93 rad.
						double ratio = Math.Sqrt(Math.Pow(ex - transx, 2) + Math.Pow(ey - transy, 2)) / profPoints.Length;
						// ではクリックマウス位置の直線角を求める場合
						double angle = Math.Atan2(ey - transy, ex - transx);
						PointF ptOrg = new PointF(0, rangeHeight);
						this.verticalLineRoiCalculator.Ratio = ratio;
						this.verticalLineRoiCalculator.Rotation = angle;
						this.verticalLineRoiCalculator.PtOrg = ptOrg;
						for (int i = 0; i < profPoints.Length; i++)
						{
							PointF p = profPoints[i];
							p.X = (float)(p.X * ratio);
							profPoints[i] = PointUtility.Rotate(p, ptOrg, angle);
						}
						// XY座標の大きさを回転した時に同じ大さにする為に倍率を掛けて、回転する。
						maxLine.End = new PointF((float)(maxLine.End.X * ratio), maxLine.End.Y);
						// RightLine follows the stretched end of maxLine; LeftLine sits at x 0 and
						// needs no stretching.
						RightLine.Start = new PointF(maxLine.End.X, RightLine.Start.Y);
						RightLine.End = new PointF(maxLine.End.X, RightLine.End.Y);

						maxLine.Rotate(ptOrg, angle);
						LeftLine.Rotate(ptOrg, angle);
						RightLine.Rotate(ptOrg, angle);

						if (isParallelLines)
						{
							base1Line = Adjust(base1Line, ratio);
							base2Line = Adjust(base2Line, ratio);
							base1Line.Rotate(ptOrg, angle);
							base2Line.Rotate(ptOrg, angle);
						}
					}
					else
					{
						this.verticalLineRoiCalculator.Rotation = double.NaN;
					}
					///////////////////////////////////////
					// 移動
					int dx = transx;
					// Rotation keeps ptOrg fixed, and this shift moves ptOrg (0, rangeHeight) to
					// (transx, transy), the adjusted line start.
					int dy = transy - rangeHeight;
					this.verticalLineRoiCalculator.TransX = dx;
					this.verticalLineRoiCalculator.TransY = dy;

					maxLine.Translate(dx, dy);
					LeftLine.Translate(dx, dy);
					RightLine.Translate(dx, dy);

					if (isParallelLines)
					{
						base1Line.Translate(dx, dy);
						base2Line.Translate(dx, dy);

						// The placed base lines go through ProfileUtility.ExtendToEdge with the
						// image size, as the calculator does for cursor lines.
						base1Line = ProfileUtility.ExtendToEdge(base1Line,imageSize);
						base2Line = ProfileUtility.ExtendToEdge(base2Line,imageSize);
					}

					for (int i = 0; i < profPoints.Length; i++)
					{
						profPoints[i] = PointUtility.Translate(profPoints[i], dx, dy);
					}
					profLines.Points = profPoints;
				}
			}
			this.maxLine.Roi = maxLine;
			this.leftLine.Roi = LeftLine;
			this.rightLine.Roi = RightLine;
			this.baseLine1.Roi = base1Line;
			this.baseLine2.Roi = base2Line;


		}



		/// <summary>
		/// Fills as well as outlines the end figures with the given colour.
		/// </summary>
		private void SetRoiColor(Color c)
		{
			text.Color = c;
			startFig.Color = c;
			startFig.BackColor = c;
			endFig.Color = c;
			endFig.BackColor = c;
			endArrowHead.Color = c;
		}

		private void SetProfileColor()
		{
			maxLine.Color = this.profileColor;
			leftLine.Color = this.profileColor;
			rightLine.Color = this.profileColor;
			profLines.Color = this.profileColor;
		}

		/// <summary>
		/// Centres the start ellipse and end rectangle on the adjusted endpoints at the scaled
		/// figure size, e.g. a scaled size of 15 gives an offset of 15 / 2 = 7 by integer division,
		/// and aims the arrow head shaft from start to end.
		/// </summary>
		private void SetTerminalRoi(ProfileLineRoi roi, double _hMag, double _vMag)
		{
			ProfileUtility.AdjustStartEnd(ref roi);

			Point line_start = roi.Start;
			Point line_end = roi.End;

			Size termS = M3DApplicationScale.GetFigureDrawingSize(StartFigureSize);
			Size termE = M3DApplicationScale.GetFigureDrawingSize(EndFigureSize);

			startFig.Roi = new EllipseRoi(new Rectangle(line_start.X - termS.Width / 2, line_start.Y - termS.Height / 2,
				termS.Width, termS.Height));
			endFig.Roi = new RectangleRoi(line_end.X - termE.Width / 2, line_end.Y - termE.Height / 2, termE.Width, termE.Height);

			endArrowHead.Shaft = new LineRoi(line_start, line_end);
		}

		/// <summary>
		/// Refills the list with entries for indices 0 to iLineCount - 1; a count of zero or less
		/// leaves it empty.
		/// </summary>
		private void SetLineRoi()
		{
			lineList.Clear();
			for (int i = 0; i < iLineCount; i++)
			{
				var line = ProfileUtility.GetMultiLineRoi(iLineCount, Roi, i);
				lineList.Add(line);
			}
		}

		/// <summary>
		/// Stretches only x, matching how the curve points are stretched along the line before
		/// rotation.
		/// </summary>
		private LineRoiF Adjust(LineRoiF roi, double dRatio)
		{
			roi.Start = new PointF((float)(roi.Start.X * dRatio), roi.Start.Y);
			roi.End = new PointF((float)(roi.End.X * dRatio), roi.End.Y);
			return roi;
		}

		/// <summary>
		/// The arrow head size and every overlay line width except the section line follow the
		/// current application scale.
		/// </summary>
		private void SetFixedFigureSize()
		{
			this.endArrowHead.Size = M3DApplicationScale.GetFigureDrawingSizeF(30);

			float lw = M3DApplicationScale.GetLineDrawingWidthF(1);

			this.maxLine.Width = lw;
			this.leftLine.Width = lw;
			this.rightLine.Width = lw;
			this.profLines.Width = lw;
			this.vCursorLine.Width = lw;
			this.baseLine1.Width = lw;
			this.baseLine2.Width = lw;
		}

		private void AutoFontSize_Changed(object sender, EventArgs e)
		{
			SetFixedFigureSize();
		}
		#endregion privateメソッド

		/// <summary>
		/// Holds the transform last written by SetProfileLines. Rotation is NaN by default and
		/// after each horizontal layout, and Ratio, PtOrg and the shift must be set before
		/// Calculate places cursors correctly.
		/// </summary>
		private class VerticalLineRoiCalculator
		{
			public double Rotation { get; set; } = double.NaN;

			public Size ImageSize { get; set; }
			public int RangeHeight { get; set; }
			public double Ratio { get; set; }
			public PointF PtOrg { get; set; }
			public int TransX { get; set; }
			public int TransY { get; set; }
			public bool IsParallelLines { get; set; }

			public LineRoiF Calculate(int pos)
			{
				// A cursor spans the same height as the base lines, twice RangeHeight. Example:
				// pos 50 with Ratio 2 becomes x 100 before rotation about PtOrg and the shift by
				// TransX and TransY.
				var bPosX = new LineRoiF(pos, 0, pos, RangeHeight * 2);
				if (!Double.IsNaN(this.Rotation))
				{
					bPosX.Start = new PointF((float)(bPosX.Start.X * this.Ratio), bPosX.Start.Y);
					bPosX.End = new PointF((float)(bPosX.End.X * this.Ratio), bPosX.End.Y);
					bPosX.Rotate(this.PtOrg, this.Rotation);
				}
				bPosX.Translate(this.TransX, this.TransY);

				if (this.IsParallelLines)
				{
					bPosX = ProfileUtility.ExtendToEdge(bPosX, this.ImageSize);
				}


				return bPosX;

			}
		}
	}
}
