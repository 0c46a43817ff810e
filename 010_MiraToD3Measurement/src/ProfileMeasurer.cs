/*
 * Computes two measurements on a profile's averaged heights (AveHeightList). GetAverageHeight
 * gives the mean over one or more inclusive index ranges. GetFirstIntersection finds the x where a
 * straight line first crosses the piecewise-linear profile between two x positions, scanning in
 * either direction. To do this it converts the positions to sample indices with XToIndex and
 * IndexToX, then fits a line through each pair of neighbouring samples.
 */
using System;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.D3Measurement {
	using LinearFunction = MiraTo.D2Model.LinearFunction;
	public static class ProfileMeasurer {

		#region 平均高さの計算

		/// <summary>
		/// 指定した区間の平均高さを算出する
		/// </summary>
		/// <param name="_index1">区間の始点</param>
		/// <param name="_index2">区間の終点</param>
		/// <param name="_profile">プロファイル</param>
		/// <returns>指定した区間の平均高さ</returns>
		public static double GetAverageHeight(int _index1, int _index2, ProfileResult _profile) {
			// The pair becomes a single range, and the index order does not matter because the
			// array overload sorts each pair.
			return GetAverageHeight(new int[] { _index1, _index2 }, _profile);
		}

		/// <summary>
		/// 指定した区間配列の平均高さを算出する
		/// </summary>
		/// <param name="_indices">区間配列.
		/// {区間始点１, 区間終点１, 区間始点２, 区間終点２, ...}の形式で与える.</param>
		/// <param name="_profile">プロファイル</param>
		/// <returns>指定した区間配列の平均高さ</returns>
		public static double GetAverageHeight(int[] _indices, ProfileResult _profile) {
			double sum = 0;
			int cnt = 0;
			// Each pair is inclusive at both ends; for example, {5, 3} adds samples 3, 4 and 5
			// (cnt 3), and overlapping pairs count their shared samples twice.
			for (int i = 0; i < _indices.Length; i += 2) {
				int start = Math.Min(_indices[i], _indices[i + 1]);
				int end = Math.Max(_indices[i], _indices[i + 1]);
				for (int j = start; j <= end; j++) {
					sum += _profile.AveHeightList[j];
					cnt++;
				}
			}
			// An empty array leaves cnt at 0, so the double division yields NaN.
			return (sum / cnt);
		}

		#endregion 平均高さの計算

		#region 交点判定

		/// <summary>
		/// 指定した直線が最初に交差する深さを算出する
		/// </summary>
		/// <param name="_profile">交点判定を行うプロファイル</param>
		/// <param name="_line">交点判定を行う直線</param>
		/// <param name="_start">検索開始位置</param>
		/// <param name="_end">検索終了位置</param>
		/// <param name="_Intersection">検索で見つかった直線とプロファイルの交点のx座標.見つからなかった場合は-1.</param>
		/// <returns>指定した直線が交差するならtrue.</returns>
		public static bool GetFirstIntersection(ProfileResult _profile, LinearFunction _line, double _start, double _end, out double _Intersection)
		{
			// The scan direction follows the argument order, so a start beyond the end scans
			// toward lower x.
			bool isReverse = _start > _end;

			//位置から近似点の番号を求める
			int sInd = _profile.XToIndex(_start);
			// If the nearest sample lies past _start in the scan direction, it steps back one so
			// the first segment covers _start; for example, a forward scan with IndexToX(sInd) >
			// _start decrements sInd.
			int comp = _profile.IndexToX(sInd).CompareTo(_start);
			if (comp > 0) {
				if (!isReverse) {
					sInd--;
				}
			}else if (comp < 0) {
				if (isReverse) {
					sInd++;
				}
			}
			// The end index moves outward in the same way, so the last segment reaches _end.
			int eInd = _profile.XToIndex(_end);
			comp = _profile.IndexToX(eInd).CompareTo(_end);
			if (comp > 0) {
				if (isReverse) {
					eInd--;
				}
			} else if (comp < 0) {
				if (!isReverse) {
					eInd++;
				}
			}

			//カウントの増分
			int inc = isReverse ? -1 : 1;

			//交点
			double intersection = -1;

			//交点を探す
			for (int i = sInd; i != eInd; i += inc) {

				// Each step uses the segment from sample i to its neighbour in the scan direction,
				// so the loop stops one sample short of eInd.
				PointD p1 = new PointD(_profile.IndexToX(i), _profile.AveHeightList[i]);
				PointD p2 = new PointD(_profile.IndexToX(i + inc), _profile.AveHeightList[i + inc]);
				LinearFunction line2 = new LinearFunction(p1, p2);
				// Parallel lines have no single crossing; if they also coincide, the segment's
				// first point is taken as the intersection.
				if(line2.Slope == _line.Slope) {
					//始点と直線が重なっていたら交点を始点と見做して終了する
					if(line2.Intercept == _line.Intercept) {
						intersection = p1.X;
						break;
					}
					continue;
				}

				// The crossing of the two infinite lines is kept only if its x lies within the
				// segment, endpoints included.
				PointD intersectPoint = line2.GetIntersectionD(_line);

				if (Math.Min(p1.X, p2.X) > intersectPoint.X || Math.Max(p1.X, p2.X) < intersectPoint.X) {
					//交差の可能性なし
					continue;
				}

				// The first hit in scan order wins, which makes it the crossing nearest _start.
				intersection = intersectPoint.X;
				break;
			}

			//プロファイルの範囲外なら交点なし
			if (Math.Min(_start, _end) > intersection || Math.Max(_start, _end) < intersection) {
				// Widening the end indices can produce a hit outside the requested span, and such
				// a hit is rejected here.
				_Intersection = -1;
				return false;
			}

			//結果
			_Intersection = intersection;
			return true;
		}

		#endregion 交点判定

	}
}
