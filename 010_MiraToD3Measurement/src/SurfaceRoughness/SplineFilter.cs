/*
 * Applies a separable cubic-spline filter to a rectangular grid of rows. DoLowPass copies the
 * input, smooths every row along X and then every column along Y, and skips any direction whose
 * cutoff is not positive. DoHighPass subtracts that smoothed grid from the input. Each row or
 * column is smoothed by solving a pentadiagonal linear system with forward elimination and back
 * substitution. The work runs under Parallel.For with per-worker scratch arrays, and the smoothing
 * weight alpha comes from the cutoff wavelength and the sample spacing xyCalib.
 */
using System;
using System.Threading.Tasks;

namespace MiraTo.D3Measurement.SurfaceRoughness {
	/// <summary>
	/// 三次スプラインフィルタ
	/// </summary>
	static class SplineFilter {

		/// <summary>
		/// スプラインハイパスフィルタ
		/// </summary>
		/// <param name="src">元データ</param>
		/// <param name="cutoffX">カットオフ波長（X）</param>
		/// <param name="cutoffY">カットオフ波長（Y）</param>
		/// <param name="xyCalib">XY補正</param>
		/// <returns>ハイパス処理データ</returns>
		public static double[][] DoHighPass(double[][] src, double cutoffX, double cutoffY, double xyCalib) {
			// The low-pass result is a new grid, so overwriting it in place leaves src untouched,
			// and each element becomes original minus smoothed.
			double[][] dst = DoLowPass(src, cutoffX, cutoffY, xyCalib);
			var option = new ParallelOptions();
			option.MaxDegreeOfParallelism = SurfaceRoughnessParallelOptions.GetMaxDegreeOfParallelism(src.Length);
			Parallel.For(0, src.Length, option, i => {
				for (int j = 0; j < src[i].Length; j++) {
					dst[i][j] = src[i][j] - dst[i][j];
				}
			});
			return dst;
		}

		/// <summary>
		/// スプラインローパスフィルタ
		/// </summary>
		/// <param name="src">元データ</param>
		/// <param name="cutoffX">カットオフ波長（X）</param>
		/// <param name="cutoffY">カットオフ波長（Y）</param>
		/// <param name="xyCalib">XY補正</param>
		/// <returns>ローパス処理データ</returns>
		public static double[][] DoLowPass(double[][] src, double cutoffX, double cutoffY, double xyCalib) {
			var option = new ParallelOptions();
			option.MaxDegreeOfParallelism = SurfaceRoughnessParallelOptions.GetMaxDegreeOfParallelism(src.Length);
			double[][] work = new double[src.Length][];
			Parallel.For(0, src.Length, option, i => {
				// The deep copy lets the in-place X and Y passes run without altering the caller's
				// arrays.
				work[i] = new double[src[i].Length];
				Array.Copy(src[i], work[i], work[i].Length);
			});
			if (cutoffX > 0) {
				// Passing one array as both src and dst works because each row is copied into the
				// scratch vector z before its slot is overwritten.
				SplineX(work, work, cutoffX, xyCalib);
			}
			if (cutoffY > 0) {
				// The Y pass runs on the X-smoothed data, so enabling both cutoffs applies the two
				// filters in sequence.
				SplineY(work, work, cutoffY, xyCalib);
			}
			return work;
		}

		/// <summary>
		/// X方向にスプラインフィルタを掛ける
		/// </summary>
		/// <param name="src">元データ</param>
		/// <param name="dst">フィルタ処理結果データ</param>
		/// <param name="cutoff">カットオフ波長</param>
		/// <param name="xyCalib">XY補正</param>
		private static void SplineX(double[][] src, double[][] dst, double cutoff, double xyCalib) {
			// alpha = (0.5 / sin(pi*xyCalib/cutoff))^4, formed by two squarings; for example,
			// xyCalib 1 and cutoff 6 give sin(pi/6) = 0.5, then 0.5/0.5 = 1, so alpha = 1.
			double alpha = 0.5 / Math.Sin(Math.PI * xyCalib / cutoff);
			alpha *= alpha;
			alpha *= alpha;
			// Every row is assumed to have the length of row 0.
			int length = src[0].Length;
			var option = new ParallelOptions();
			option.MaxDegreeOfParallelism = SurfaceRoughnessParallelOptions.GetMaxDegreeOfParallelism(src.Length);
			// The thread-local initializer allocates the five scratch vectors once per worker and
			// reuses them across rows, so the final delegate has nothing to release.
			Parallel.For(0, src.Length, option, () => {
				double[] d = new double[length];
				double[] c = new double[length];
				double[] CC = new double[length];
				double[] z = new double[length];
				double[] x = new double[length];
				return new double[][] { d, c, CC, z, x };
			}, (y, status, memory) => {
				double[] d = memory[0];
				double[] c = memory[1];
				double[] CC = memory[2];
				double[] z = memory[3];
				double[] x = memory[4];

				Array.Copy(src[y], z, length);
				// Interior matrix rows are alpha, -4alpha, 1+6alpha, -4alpha, alpha; d holds the
				// diagonal, c the first off-diagonal and CC the second.
				double a1 = 1.0 + 6.0 * alpha;
				double mw = -4 * alpha;
				double a3 = alpha;
				for (int x1 = 0; x1 < length; x1++) {
					d[x1] = a1;
					c[x1] = mw;
					CC[x1] = a3;
				}
				// Boundary rows are corrected symmetrically: the diagonal ends become 1+alpha, the
				// next entries 1+5alpha, and the outermost first off-diagonals -2alpha.
				d[0] = d[length - 1] -= 5 * alpha;
				c[0] = c[length - 2] += 2 * alpha;
				d[1] = d[length - 2] -= alpha;
				// Forward elimination clears the two entries below each pivot and applies the same
				// factors to the right-hand side z, with symmetry letting c and CC stand for the
				// lower entries.
				for (int y1 = 0; y1 < length - 2; y1++) {
					a3 = (c[y1] / d[y1]);
					d[y1 + 1] -= (a3 * c[y1]); c[y1 + 1] -= (a3 * CC[y1]); z[y1 + 1] -= (a3 * z[y1]);
					a3 = (CC[y1] / d[y1]);
					d[y1 + 2] -= (a3 * CC[y1]); z[y1 + 2] -= (a3 * z[y1]);
				}
				// This eliminates the last row and solves it, and then back substitution proceeds
				// toward index 0.
				a3 = (c[length - 2] / d[length - 2]);
				d[length - 1] -= (a3 * c[length - 2]);
				x[length - 1] = (z[length - 1] - (a3 * z[length - 2])) / d[length - 1];
				x[length - 2] = (z[length - 2] - (c[length - 2] * x[length - 1])) / d[length - 2];
				// Each unknown uses the two values already solved after it.
				for (int x1 = length - 3; x1 >= 0; x1--) {
					x[x1] = (z[x1] - (c[x1] * x[x1 + 1]) - (CC[x1] * x[x1 + 2])) / d[x1];
				}
				Array.Copy(x, dst[y], length);
				return memory;
			}, memory => {
			});
		}

		/// <summary>
		/// Y方向にスプラインフィルタを掛ける
		/// </summary>
		/// <param name="src">元データ</param>
		/// <param name="dst">フィルタ処理結果データ</param>
		/// <param name="cutoff">カットオフ波長</param>
		/// <param name="xyCalib">XY補正</param>
		private static void SplineY(double[][] src, double[][] dst, double cutoff, double xyCalib) {
			double alpha = 0.5 / Math.Sin(Math.PI * xyCalib / cutoff);
			alpha *= alpha;
			alpha *= alpha;
			int length = src[0].Length;
			int row = src.Length;
			var option = new ParallelOptions();
			// Parallelism runs over columns, each gathered into z and scattered back; distinct
			// columns write disjoint elements.
			option.MaxDegreeOfParallelism = SurfaceRoughnessParallelOptions.GetMaxDegreeOfParallelism(length);
			Parallel.For(0, length, option, () => {
				double[] d = new double[row];
				double[] c = new double[row];
				double[] CC = new double[row];
				double[] z = new double[row];
				double[] x = new double[row];
				return new double[][] { d, c, CC, z, x };
			}, (xx, status, memory) => {
				double[] d = memory[0];
				double[] c = memory[1];
				double[] CC = memory[2];
				double[] z = memory[3];
				double[] x = memory[4];

				for (int yy = 0; yy < row; yy++) {
					z[yy] = src[yy][xx];
				}
				double a1 = 1.0 + 6.0 * alpha;
				double mw = -4 * alpha;
				double a3 = alpha;
				for (int x1 = 0; x1 < row; x1++) {
					d[x1] = a1;
					c[x1] = mw;
					CC[x1] = a3;
				}
				// This is the same boundary correction as in the X pass, using the row count as
				// the length.
				d[0] = d[row - 1] -= 5 * alpha;
				c[0] = c[row - 2] += 2 * alpha;
				d[1] = d[row - 2] -= alpha;
				for (int y1 = 0; y1 < row - 2; y1++) {
					a3 = (c[y1] / d[y1]);
					d[y1 + 1] -= (a3 * c[y1]); c[y1 + 1] -= (a3 * CC[y1]); z[y1 + 1] -= (a3 * z[y1]);
					a3 = (CC[y1] / d[y1]);
					d[y1 + 2] -= (a3 * CC[y1]); z[y1 + 2] -= (a3 * z[y1]);
				}
				a3 = (c[row - 2] / d[row - 2]);
				d[row - 1] -= (a3 * c[row - 2]);
				x[row - 1] = (z[row - 1] - (a3 * z[row - 2])) / d[row - 1];
				x[row - 2] = (z[row - 2] - (c[row - 2] * x[row - 1])) / d[row - 2];
				for (int x1 = row - 3; x1 >= 0; x1--) {
					x[x1] = (z[x1] - (c[x1] * x[x1 + 1]) - (CC[x1] * x[x1 + 2])) / d[x1];
				}
				// The scatter writes the solution back down column xx of dst.
				for (int yy = 0; yy < row; yy++) {
					dst[yy][xx] = x[yy];
				}
				return memory;
			}, memory => {
			});
		}
	}
}
