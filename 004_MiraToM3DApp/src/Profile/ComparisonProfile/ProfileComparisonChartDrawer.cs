/*
 * Fills the regions between a current profile and a comparison profile shifted along X, using one
 * colour where the comparison lies above and another where it lies below. DrawArea limits drawing
 * to the span shared by both vertical cursors, both profiles and the chart, then walks both
 * polylines from their first points. FirstIntersection finds the next crossing; DrawArea turns the
 * stretch up to it into a polygon and restarts from the crossing point. When no crossing remains,
 * the rest is filled as one polygon. Brushes are created per call, and the clip is removed on
 * every exit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.ComparisonProfile {
	/// <summary>
	/// プロファイル比較の面積部分の描画を実行するクラスを提供します。
	/// </summary>
	internal class ProfileComparisonChartDrawer {
		/// <summary>
		/// <paramref name="g"/> に プロファイル比較エリアを描画します。
		/// </summary>
		/// <param name="g">描画対象のグラフィックスを表す、<see cref="Graphics3D"/>。</param>
		/// <param name="chartBounds">プロファイルチャートを表す矩形。</param>
		/// <param name="horizontalAxis">プロファイルチャートの水平軸データを表す、<see cref="Axis"/>。</param>
		/// <param name="verticalAxis">プロファイルチャートの垂直軸データを表す、<see cref="Axis"/>。</param>
		/// <param name="upperAreaColor">比較プロファイルが上にある範囲を塗りつぶす色。</param>
		/// <param name="lowerAreaColor">比較プロファイルが下にある範囲を塗りつぶす色。</param>
		/// <param name="currentProfile">現在のプロファイルを表す、<see cref="ProfileResult"/>。</param>
		/// <param name="comparisonProfile">比較対象プロファイルを表す、<see cref="ProfileResult"/>。</param>
		/// <param name="comparisonProfileShiftX">比較対象プロファイルの、X方向のシフト量。</param>
		/// <param name="vCursorLValue">左側垂直カーソルの座標。</param>
		/// <param name="vChrsorRValue">右側垂直カーソルの座標。</param>
		public static void DrawArea(Graphics3D g, Rectangle chartBounds, Axis horizontalAxis, Axis verticalAxis,
			Color upperAreaColor, Color lowerAreaColor, ProfileResult currentProfile, ProfileResult comparisonProfile,
			double comparisonProfileShiftX, double vCursorLValue, double vChrsorRValue) {
			ChartBrush upperBrush = null;
			ChartBrush lowerBrush = null;
			// The finally block disposes only the brushes that were created, so a failure while
			// creating the second brush still releases the first.
			try {
				upperBrush = new ChartBrush(g.Chart, upperAreaColor);
				lowerBrush = new ChartBrush(g.Chart, lowerAreaColor);

				// 垂直カーソルの位置にかかわらず、比較するプロファイルが重なる部分をすべて塗りつぶすと面積が目で見た感覚より大きくなってしまうので、
				// 垂直カーソルの間のみ比較部分を塗りつぶすようにクリップ領域を設定する。
				int vertL = horizontalAxis.CalcPosValue(vCursorLValue);
				int vertR = horizontalAxis.CalcPosValue(vChrsorRValue);
				int profileLeft = horizontalAxis.CalcPosValue(0);
				int comparisonLeft = horizontalAxis.CalcPosValue(comparisonProfileShiftX);
				int profileRight = horizontalAxis.CalcPosValue(currentProfile.Length);
				int comparisonRight = horizontalAxis.CalcPosValue(comparisonProfile.Length + comparisonProfileShiftX);
				// The clip is the tightest of four left and four right limits. For example, vertL
				// 120, profileLeft 100, comparisonLeft 140 and a chart left edge of 90 give
				// clipLeft 140.
				int clipLeft = Math.Max(Math.Max(Math.Max(vertL, profileLeft), comparisonLeft), chartBounds.Left);
				int clipRight = Math.Min(Math.Min(Math.Min(vertR, profileRight), comparisonRight), chartBounds.Right);
				// If the ranges do not overlap, an empty clip is set, so the polygons below still
				// run but paint nothing.
				if (clipRight <= clipLeft) {
					g.ClipRectangle(Rectangle.Empty);
				} else {
					g.ClipRectangle(new Rectangle(clipLeft, chartBounds.Top, clipRight - clipLeft, chartBounds.Height));
				}

				// 現在プロファイルと比較プロファイルの始点を基点とする。
				int profileIndex = 0;
				// Both walks start at index 0, and their pixel points become the first vertices of
				// the first polygon.
				double profileValue = currentProfile.IndexToX(profileIndex);
				double profileHeight = currentProfile.AveHeightList[profileIndex];
				Point lastProfilePoint = new Point(horizontalAxis.CalcPosValue(profileValue), verticalAxis.CalcPosValue(profileHeight));
				int comparisonIndex = 0;
				double comparisonValue = comparisonProfile.IndexToX(comparisonIndex);
				double comparisonHeight = comparisonProfile.AveHeightList[comparisonIndex];
				Point lastComparisonPoint = new Point(horizontalAxis.CalcPosValue(comparisonValue), verticalAxis.CalcPosValue(comparisonHeight));

				while (true) {
					// 最後の1インデックスは補間するデータがないので、比較終了
					if (profileIndex >= currentProfile.AveHeightList.Length - 1) { break; }
					// Here the method returns instead of breaking out of the loop, but the finally
					// block below still disposes the brushes and removes the clip.
					if (comparisonIndex >= comparisonProfile.AveHeightList.Length - 1) { return; }

					int profileIntersectionIndex, comparisonIntersectionIndex;
					double intersectionX, intersectionY;

					// プロファイル線の交点を探す
					if (!FirstIntersection(currentProfile, comparisonProfile, comparisonProfileShiftX, profileIndex, comparisonIndex,
						out intersectionX, out intersectionY, out profileIntersectionIndex, out comparisonIntersectionIndex)) {

						// 交点がなければ残りの範囲を塗りつぶす
						// 現在のプロファイル → 比較プロファイルの順の点で多角形を作成する。
						List<Point> belowPoints = new List<Point>();
						// Each polygon goes forward along the current profile from the last start
						// point, then backward along the comparison profile, which closes the
						// outline between the two lines.
						belowPoints.Add(lastProfilePoint);

						// 比較現在プロファイルの終点まで
						for (int i = profileIndex; i < currentProfile.AveHeightList.Length; i++) {
							double value = currentProfile.IndexToX(i);
							int x = horizontalAxis.CalcPosValue(value);
							// Only points strictly right of the start point in pixels are added,
							// so the outline does not fold back over the start point.
							if (x > lastProfilePoint.X) {
								belowPoints.Add(new Point(x, verticalAxis.CalcPosValue(currentProfile.AveHeightList[i])));
							}
						}

						// 比較プロファイルの終点から始点まで
						for (int i = comparisonProfile.AveHeightList.Length - 1; i >= comparisonIndex; i--) {
							double value = comparisonProfile.IndexToX(i) + comparisonProfileShiftX;
							int x = horizontalAxis.CalcPosValue(value);
							// Walking backward, the comparison side stops once it reaches the
							// pixel column of its start point.
							if (x <= lastComparisonPoint.X) { break; }
							belowPoints.Add(new Point(x, verticalAxis.CalcPosValue(comparisonProfile.AveHeightList[i])));
						}


						bool profileIsUpper;   // 比較プロファイルが上に存在するときは true。比較プロファイルが下に存在するとき false。

						// When no crossing exists from the very first points, the colour comes
						// from the stored area comparison: upper wins when UpperArea is greater
						// than or equal to LowerArea.
						if (profileIndex == 0 && comparisonIndex == 0) {
							// 最初の座標同士から比較している場合は、面積の比較結果で判定
							profileIsUpper = currentProfile.ComparisonResult.UpperArea.Value >= currentProfile.ComparisonResult.LowerArea.Value;
						} else {
							// 2つの現在ProfileIndex間の座標 {p1(profileIndex, profileIndex + 1), p2(comparisonIndex, comparisonIndex + 1)}
							double p1X1 = currentProfile.IndexToX(profileIndex);
							double p1X2 = currentProfile.IndexToX(profileIndex + 1);
							double p2X1 = comparisonProfile.IndexToX(comparisonIndex) + comparisonProfileShiftX;
							double p2X2 = comparisonProfile.IndexToX(comparisonIndex + 1) + comparisonProfileShiftX;

							// The segment that ends first is chosen, and its end height is tested
							// against the other segment's line at that X. For example, a current
							// end height of 2 against a comparison line value of 3 gives 2 <= 3,
							// so the comparison is upper.
							if (p1X2 < p2X2) {  // p1 の区間終端が p2 の区間終端より左に存在するとき
								// p1 の区間終端が、p2 の直線より上下どちらにあるか
								double p2Y1 = comparisonProfile.AveHeightList[comparisonIndex];
								double p2Y2 = comparisonProfile.AveHeightList[comparisonIndex + 1];
								double p1OnP2LineHeight = new LinearFunctionD(new PointD(p2X1, p2Y1), new PointD(p2X2, p2Y2)).Calc(p1X2);
								profileIsUpper = currentProfile.AveHeightList[profileIndex + 1] <= p1OnP2LineHeight;

							} else {      // p1 の区間終端が p2 の区間終端より右に存在するまたは等しい位置に存在するとき
								// p2 の区間終端が、p1 の直線より上下どちらにあるか
								double p1Y1 = currentProfile.AveHeightList[profileIndex];
								double p1Y2 = currentProfile.AveHeightList[profileIndex + 1];
								double p2OnP1LineHeight = new LinearFunctionD(new PointD(p1X1, p1Y1), new PointD(p1X2, p1Y2)).Calc(p2X2);
								profileIsUpper = p2OnP1LineHeight <= comparisonProfile.AveHeightList[comparisonIndex + 1];
							}
						}

						// The graphics brush is restored after filling, so later drawing on g
						// keeps the caller's brush.
						ChartBrush origBrush = g.Brush;
						try {
							g.Brush = profileIsUpper ? upperBrush : lowerBrush;
							g.Polygon(belowPoints.ToArray());
						} finally { g.Brush = origBrush; }

						// No crossing is left, so this remainder polygon ends the drawing.
						break;
					}

					// 交点の描画座標を求める
					Point intersectionPoint = new Point(horizontalAxis.CalcPosValue(intersectionX), verticalAxis.CalcPosValue(intersectionY));

					// 始点同士から比較しているかを表す値
					bool onPointIntersects = profileIndex == 0 && comparisonIndex == 0;

					// 上記と同様に、交点までの多角形の頂点を作成する
					List<Point> areaPoints = new List<Point>();
					areaPoints.Add(lastProfilePoint);

					// 交点プロファイルインデックス以前の現在プロファイルをすべて基点にする。
					for (int i = profileIndex; i <= profileIntersectionIndex; i++) {
						double value = currentProfile.IndexToX(i);
						int x = horizontalAxis.CalcPosValue(value);
						// When the walk starts from both first points, onPointIntersects skips the
						// pixel filter and every current point up to the crossing segment is kept.
						if (onPointIntersects || x > lastProfilePoint.X) {
							areaPoints.Add(new Point(x, verticalAxis.CalcPosValue(currentProfile.AveHeightList[i])));
						}
					}

					// 交点プロファイルポイントを追加
					areaPoints.Add(intersectionPoint);

					// 比較対象 比較開始プロファイル以後の比較プロファイルを逆順に基点にする。
					for (int i = comparisonIntersectionIndex; i >= comparisonIndex; i--) {
						double value = comparisonProfile.IndexToX(i) + comparisonProfileShiftX;
						int x = horizontalAxis.CalcPosValue(value);
						// Outside the first stretch, the backward comparison walk stops at the
						// previous crossing's pixel column, so only the new stretch is outlined.
						if (!onPointIntersects && x <= lastComparisonPoint.X) { break; }
						areaPoints.Add(new Point(x, verticalAxis.CalcPosValue(comparisonProfile.AveHeightList[i])));
					}

					bool areaProfileIsUpper;   // 比較プロファイルが上に存在するとき true。比較プロファイルが下に存在するとき false。

					{
						// 2つの交点 p1(現在の交点)と p2(比較対象の交点) で想定される直線のうち、
						// より交点のX座標が小さいほうから比較する

						double p1X = currentProfile.IndexToX(profileIntersectionIndex);
						double p1Y = currentProfile.AveHeightList[profileIntersectionIndex];

						double p2X = comparisonProfile.IndexToX(comparisonIntersectionIndex) + comparisonProfileShiftX;
						double p2Y = comparisonProfile.AveHeightList[comparisonIntersectionIndex];

						// The side is decided from whichever crossing segment starts further left.
						// That segment's line is evaluated at the other segment's start X and
						// compared with the other segment's start height.
						if (p1X < p2X) {        // 現在の交点が、比較対象の交点より左に存在するとき
							double nextP1X = currentProfile.IndexToX(profileIntersectionIndex + 1);
							double nextP1Y = currentProfile.AveHeightList[profileIntersectionIndex + 1];
							areaProfileIsUpper = new LinearFunctionD(new PointD(p1X, p1Y), new PointD(nextP1X, nextP1Y)).Calc(p2X) < p2Y;
						} else {
							double nextP2X = comparisonProfile.IndexToX(comparisonIntersectionIndex + 1) + comparisonProfileShiftX;
							double nextP2Y = comparisonProfile.AveHeightList[comparisonIntersectionIndex + 1];
							areaProfileIsUpper = new LinearFunctionD(new PointD(p2X, p2Y), new PointD(nextP2X, nextP2Y)).Calc(p1X) >= p1Y;
						}
					}

					ChartBrush origBrush2 = g.Brush;
					try {
						g.Brush = areaProfileIsUpper ? upperBrush : lowerBrush;
						g.Polygon(areaPoints.ToArray());
					} finally { g.Brush = origBrush2; }

					// 次の基点へ移動する

					lastProfilePoint = intersectionPoint;
					// Both walks restart from the same crossing point, so the next polygon begins
					// exactly where this one closed.
					lastComparisonPoint = intersectionPoint;

					profileIndex = profileIntersectionIndex;
					comparisonIndex = comparisonIntersectionIndex;

					// 交点以降で区間終端が左にある線は基点を1つ先に移動する
					double nextProfileX = currentProfile.IndexToX(profileIntersectionIndex + 1);
					double nextComparisonX = comparisonProfile.IndexToX(comparisonIntersectionIndex + 1) + comparisonProfileShiftX;

					// The index of the segment whose right end comes first after the crossing is
					// advanced, or both when the ends coincide, so the next search starts past
					// that segment on that side.
					if (nextProfileX < nextComparisonX) {  // 交点以降のプロファイル p1 の区間終端が、比較プロファイル p2 の区間終端より左側に存在するとき
						++profileIndex;
					} else if (nextComparisonX < nextProfileX) {
						++comparisonIndex;
					} else {
						++profileIndex;
						++comparisonIndex;
					}

				}
			} finally {
				// This runs on a normal end, on the early return and on an exception alike.
				if (upperBrush != null) { upperBrush.Dispose(); }
				if (lowerBrush != null) { lowerBrush.Dispose(); }
				g.UnClip();
			}
		}

		/// <summary>
		/// <paramref name="profile1"/>上、<paramref name="profile2"/> 上の線が最初に交差する位置近くのプロファイルインデックスおよび交点座標を取得します。
		/// </summary>
		/// <param name="profile1">基準となるプロファイル。</param>
		/// <param name="profile2">比較対象となるプロファイル。</param>
		/// <param name="profile2ShiftX"><paramref name="profile2"/> の X 座標の移動量</param>
		/// <param name="startIndex1"><paramref name="profile1"/>上での比較開始位置</param>
		/// <param name="startIndex2"><paramref name="profile2"/>上での比較開始位置</param>
		/// <param name="intersectionX">最初に交差する箇所の X 座標</param>
		/// <param name="intersectionY">最初に交差する箇所の Y 座標</param>
		/// <param name="intersectionIndex1">交点がある区間の左端側の <paramref name="profile1"/> のインデックス</param>
		/// <param name="intersectionIndex2">交点がある区間の左端側の <paramref name="profile2"/> のインデックス</param>
		/// <returns>交点が存在するときは <c>true</c></returns>
		private static bool FirstIntersection(ProfileResult profile1, ProfileResult profile2, double profile2ShiftX, int startIndex1, int startIndex2,
			out double intersectionX, out double intersectionY, out int intersectionIndex1, out int intersectionIndex2) {
			// These out values are returned unchanged when no crossing is found: zero coordinates
			// and -1 indexes.
			intersectionX = 0;
			intersectionY = 0;
			intersectionIndex1 = -1;
			intersectionIndex2 = -1;

			int profileIndex = startIndex1;
			int comparisonIndex = startIndex2;

			// startIndex1 + 1 and startIndex2 + 1 must be valid indexes; DrawArea checks this
			// before each call.
			double p1X1 = profile1.IndexToX(profileIndex);
			double p1X2 = profile1.IndexToX(profileIndex + 1);
			double p1Y1 = profile1.AveHeightList[profileIndex];
			double p1Y2 = profile1.AveHeightList[profileIndex + 1];
			LinearFunctionD profile1Func = new LinearFunctionD(new PointD(p1X1, p1Y1), new PointD(p1X2, p1Y2));

			// Only the comparison profile is shifted by profile2ShiftX, so both segments are
			// compared in the current profile's X coordinates.
			double p2X1 = profile2.IndexToX(comparisonIndex) + profile2ShiftX;
			double p2X2 = profile2.IndexToX(comparisonIndex + 1) + profile2ShiftX;
			double p2Y1 = profile2.AveHeightList[comparisonIndex];
			double p2Y2 = profile2.AveHeightList[comparisonIndex + 1];
			LinearFunctionD profile2Func = new LinearFunctionD(new PointD(p2X1, p2Y1), new PointD(p2X2, p2Y2));


			// The loop walks both polylines like a merge, each time advancing the segment whose
			// right end lies further left. For example, if segment ends are 1.0 and 1.5, the first
			// profile advances and the second keeps its segment.
			while (true) {
				// Segments with equal slopes are never tested, so parallel or overlapping
				// collinear segments never count as a crossing.
				if (profile1Func.Slope != profile2Func.Slope) {
					// 線形関数の交点を取得
					PointD intersection = profile1Func.GetIntersection(profile2Func);
					// 交点が両方の区間内にあるかを判定する。
					if (intersection.X >= p1X1 && intersection.X <= p1X2 && intersection.X >= p2X1 && intersection.X <= p2X2) {
						// The returned indexes are the left ends of the two segments that contain
						// the crossing.
						intersectionX = intersection.X;
						intersectionY = intersection.Y;
						intersectionIndex1 = profileIndex;
						intersectionIndex2 = comparisonIndex;
						return true;
					}
				}
				if (p1X2 < p2X2) {
					// p1 の計算終端が p2 より左に存在するとき
					++profileIndex;
					// Running out of segments on either profile ends the search with no crossing.
					if (profileIndex >= profile1.AveHeightList.Length - 1) { return false; }
					p1X1 = profile1.IndexToX(profileIndex);
					p1X2 = profile1.IndexToX(profileIndex + 1);
					p1Y1 = profile1.AveHeightList[profileIndex];
					p1Y2 = profile1.AveHeightList[profileIndex + 1];
					profile1Func = new LinearFunctionD(new PointD(p1X1, p1Y1), new PointD(p1X2, p1Y2));
				} else if (p2X2 < p1X2) {
					// p2 の計算終端が p1 より左に存在するとき
					++comparisonIndex;
					if (comparisonIndex >= profile2.AveHeightList.Length - 1) { return false; }
					p2X1 = profile2.IndexToX(comparisonIndex) + profile2ShiftX;
					p2X2 = profile2.IndexToX(comparisonIndex + 1) + profile2ShiftX;
					p2Y1 = profile2.AveHeightList[comparisonIndex];
					p2Y2 = profile2.AveHeightList[comparisonIndex + 1];
					profile2Func = new LinearFunctionD(new PointD(p2X1, p2Y1), new PointD(p2X2, p2Y2));
				} else {
					// 同じ位置まで計算しているとき
					++profileIndex;
					// When both segments end at the same X, both advance, and the search stops if
					// either profile has no segment left.
					++comparisonIndex;
					if (profileIndex >= profile1.AveHeightList.Length - 1 || comparisonIndex >= profile2.AveHeightList.Length - 1) { return false; }
					p1X1 = profile1.IndexToX(profileIndex);
					p1X2 = profile1.IndexToX(profileIndex + 1);
					p1Y1 = profile1.AveHeightList[profileIndex];
					p1Y2 = profile1.AveHeightList[profileIndex + 1];
					profile1Func = new LinearFunctionD(new PointD(p1X1, p1Y1), new PointD(p1X2, p1Y2));
					p2X1 = profile2.IndexToX(comparisonIndex) + profile2ShiftX;
					p2X2 = profile2.IndexToX(comparisonIndex + 1) + profile2ShiftX;
					p2Y1 = profile2.AveHeightList[comparisonIndex];
					p2Y2 = profile2.AveHeightList[comparisonIndex + 1];
					profile2Func = new LinearFunctionD(new PointD(p2X1, p2Y1), new PointD(p2X2, p2Y2));
				}
			}
		}
	}
}
