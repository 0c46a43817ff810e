/*
 * Fits circles to samples of a measured profile, either through three chosen sample indices or to
 * every sample inside one or more index ranges, and optionally adds circularity as the smallest
 * and largest distance from the fitted centre. Each sample's X comes from the horizontal
 * calibration scaled by the profile's slant ratio and its Y from the averaged height list, both
 * converted into the common unit chosen by ExtendCircle.GetUnit. The public methods differ only in
 * whether circularity is requested, and they return null for too few or repeated points or a
 * failed fit.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    /// <summary>
    /// 拡張断面曲線の円を計測するクラスです。
    /// </summary>
    public class ExtendCircleMeasurement
    {
        /// <summary>
        /// 2 点を選択して、指定した断面曲線から円を計測して、返します。
        /// </summary>
        /// <param name="point1">1 点目の位置です。</param>
        /// <param name="point2">2 点目の位置です。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <returns>真円度の測定は行なわずに計測した円データです。</returns>
        public static ExtendCircle MeasureCircle2Points(int point1, int point2, ProfileResult profileResult)
        {
            // Two indices form one inclusive range, so 10 and 14 give five samples; a range of
            // fewer than three samples yields null.
            var circle = Measure2Points(new int[] { point1, point2 }, profileResult, false);
            if (circle == null)
            {
                return null;
            }

            return circle;
        }

        /// <summary>
        /// 2 点を複数設定して、指定した断面曲線から円を計測して、返します。
        /// </summary>
        /// <param name="points">点が並んだ配列です。n * 2 点の偶数になります。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <returns>真円度の測定は行なわずに計測した円データです。</returns>
        public static ExtendCircle MeasureCircle2Points(int[] points, ProfileResult profileResult)
        {
            // Each consecutive pair of the array is one range; an odd final element is ignored
            // because the range count is Length / 2.
            var circle = Measure2Points(points, profileResult, false);
            if (circle == null)
            {
                return null;
            }

            return circle;
        }

        /// <summary>
        /// 3 点を選択して、指定した断面曲線から円を計測して、返します。
        /// </summary>
        /// <param name="point1">1 点目の位置です。</param>
        /// <param name="point2">2 点目の位置です。</param>
        /// <param name="point3">3 点目の位置です。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <returns>真円度の測定は行なわずに計測した円データです。</returns>
        public static ExtendCircle MeasureCircle3Points(int point1, int point2, int point3, ProfileResult profileResult)
        {
            // Three distinct indices are required; any repeated index yields null.
            var circle = Measure3Points(point1, point2, point3, profileResult, false);
            if (circle == null)
            {
                return null;
            }

            return circle;
        }

        /// <summary>
        /// 2 点を選択して、指定した断面曲線から円を計測して、返します。
        /// </summary>
        /// <param name="point1">1 点目の位置です。</param>
        /// <param name="point2">2 点目の位置です。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <returns>真円度の測定を含めて計測した円データです。</returns>
        public static ExtendCircle MeasureCirculality2Points(int point1, int point2, ProfileResult profileResult)
        {
            // Same fit as MeasureCircle2Points, with inside and outside radii added from all
            // samples in the range.
            var circle = Measure2Points(new int[] { point1, point2 }, profileResult, true);
            return circle;
        }

        /// <summary>
        /// 2 点を複数設定して、指定した断面曲線から円を計測して、返します。
        /// </summary>
        /// <param name="points">点が並んだ配列です。n * 2 点の偶数になります。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <returns>真円度の測定を含めて計測した円データです。</returns>
        public static ExtendCircle MeasureCirculality2Points(int[] points, ProfileResult profileResult)
        {
            var circle = Measure2Points(points, profileResult, true);
            return circle;
        }

        /// <summary>
        /// 3 点を選択して、指定した断面曲線から円を計測して、返します。
        /// </summary>
        /// <param name="point1">1 点目の位置です。</param>
        /// <param name="point2">2 点目の位置です。</param>
        /// <param name="point3">3 点目の位置です。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <returns>真円度の測定を含めて計測した円データです。</returns>
        public static ExtendCircle MeasureCirculality3Points(int point1, int point2, int point3, ProfileResult profileResult)
        {
            // Circularity here uses all samples between the smallest and largest of the three
            // indices, not only the three points.
            var circle = Measure3Points(point1, point2, point3, profileResult, true);
            return circle;
        }

        /// <summary>
        /// 2 点を複数設定して、指定した断面曲線から円を計測して、返します。
        /// </summary>
        /// <param name="points">点が並んだ配列です。n * 2 点の偶数になります。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <param name="measCirculality">円を測定したデータに真円度データを追加する場合は true を指定してください。</param>
        /// <returns>計測した円データです。</returns>
        private static ExtendCircle Measure2Points(int[] points, ProfileResult profileResult, bool measCirculality)
        {
            // Fewer than two indices form no range; the ranges still need at least three samples
            // in total for MeasureCircle.
            if (points.Length < 2)
            {
                return null;
            }

            double[] dataX;
            double[] dataY;
            // Samples from all ranges are concatenated into one data set, so the fit treats
            // separate ranges as parts of one circle.
            Create2PointsData(points, profileResult, out dataX, out dataY);

            double radius;
            PointF center;

            if (!MeasureCircle(dataX, dataY, profileResult, out radius, out center))
            {
                return null;
            }

            ExtendCircle circle;
            if (measCirculality)
            {
                // Both radii start at the fitted radius, so the result always satisfies inside ≤
                // radius ≤ outside, even if every sample lies on one side of the fitted circle.
                var insideRadius = radius;
                var outsideRadius = radius;
                MeasureCirculality(center, dataX, dataY, ref insideRadius, ref outsideRadius);
                circle = new ExtendCircle(radius, insideRadius, outsideRadius, center, profileResult);
            }
            else
            {
                circle = new ExtendCircle(radius, center, profileResult);
            }

            return circle;
        }

        /// <summary>
        /// 選択した 3 点から円を計測して返します。
        /// </summary>
        /// <param name="point1">1 点目の位置です。</param>
        /// <param name="point2">2 点目の位置です。</param>
        /// <param name="point3">3 点目の位置です。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <param name="measCirculality">円を測定したデータに真円度データを追加する場合は true を指定してください。</param>
        /// <returns>計測した円データです。</returns>
        private static ExtendCircle Measure3Points(int point1, int point2, int point3, ProfileResult profileResult, bool measCirculality)
        {
            // Equal indices give coincident points, which do not determine a single circle through
            // three points.
            if (point1 == point2 || point1 == point3 || point2 == point3)
            {
                return null;
            }

            var horizontalCalibration = profileResult.XYCalibration;
            var verticalCalibration = profileResult.ZCalibration;
            var unit = ExtendCircle.GetUnit(horizontalCalibration, verticalCalibration);
            var slantRatio = profileResult.SlantRatio;

            var dataX = new double[3];
            var dataY = new double[3];
            var points = new int[] { point1, point2, point3 };
            // Sorting stores the samples in index order whatever order the arguments came in.
            Array.Sort(points);

            for (int iLoop = 0; iLoop < points.Length; iLoop++)
            {
                // The calibrated position is scaled by the slant ratio and converted to the common
                // unit; the height is converted from the Z unit to the same unit, so both axes
                // share one scale in the fit.
                var value = horizontalCalibration.GetCalibValue(points[iLoop]) * slantRatio;
                dataX[iLoop] = Calibration.Convert(value, horizontalCalibration.Unit, unit);
                var height = profileResult.AveHeightList[points[iLoop]];
                dataY[iLoop] = Calibration.Convert(height, verticalCalibration.Unit, unit);
            }

            double radius;
            PointF center;
            if (!MeasureCircle(dataX, dataY, profileResult, out radius, out center))
            {
                return null;
            }

            ExtendCircle circle;
            if (measCirculality)
            {
                // Taking the minimum and maximum turns the three picks into one range; for 40, 10
                // and 25 circularity is measured over the 31 samples from 10 to 40.
                var min = Math.Min(Math.Min(point1, point2), point3);
                var max = Math.Max(Math.Max(point1, point2), point3);
                double[] dataXCirculality;
                double[] dataYCirculality;
                Create2PointsData(new int[] { min, max },
                              profileResult, out dataXCirculality, out dataYCirculality);

                var insideRadius = radius;
                var outsideRadius = radius;
                MeasureCirculality(center, dataXCirculality, dataYCirculality, ref insideRadius, ref outsideRadius);
                circle = new ExtendCircle(radius, insideRadius, outsideRadius, center, profileResult);
            }
            else
            {
                circle = new ExtendCircle(radius, center, profileResult);
            }

            return circle;
        }

        /// <summary>
        /// 断面曲線データをもとに、円を計測するために必要な配列を作成します。
        /// </summary>
        /// <param name="points">点が並んだ配列です。n * 2 点の偶数になります。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <param name="dataX">断面曲線の X 軸データが格納される参照です。</param>
        /// <param name="dataY">断面曲線の Y 軸データが格納される参照です。</param>
        private static void Create2PointsData(int[] points,
            ProfileResult profileResult, out double[] dataX, out double[] dataY)
        {
            var horizontalCalibration = profileResult.XYCalibration;
            var verticalCalibration = profileResult.ZCalibration;
            var unit = ExtendCircle.GetUnit(horizontalCalibration, verticalCalibration);

            // The first pass only sizes the arrays: each range contributes |a − b| + 1 samples, so
            // {10, 14, 30, 27} gives 5 + 4 = 9.
            var loop = points.Length / 2;
            var arrayLength = 0;

            for (int iLoop = 0; iLoop < loop; iLoop++)
            {
                arrayLength += System.Math.Abs(points[iLoop * 2] - points[iLoop * 2 + 1]) + 1;
            }

            dataX = new double[arrayLength];
            dataY = new double[arrayLength];

            var slantRatio = profileResult.SlantRatio;
            var k = 0;

            for (int iLoop = 0; iLoop < loop; iLoop++)
            {
                var start = points[iLoop * 2];
                var end = points[iLoop * 2 + 1];

                // Reversed pairs are swapped so every range is walked upwards; overlapping ranges
                // contribute their shared indices twice.
                if (start > end)
                {
                    start = points[iLoop * 2 + 1];
                    end = points[iLoop * 2];
                }

                // k runs across ranges, so the second range's samples follow the first's in the
                // same arrays; every index must lie within the profile's height list.
                for (int jLoop = start; jLoop <= end; jLoop++, k++)
                {
                    var value = horizontalCalibration.GetCalibValue(jLoop) * slantRatio;
                    dataX[k] = Calibration.Convert(value, horizontalCalibration.Unit, unit);
                    var height = profileResult.AveHeightList[jLoop];
                    dataY[k] = Calibration.Convert(height, verticalCalibration.Unit, unit);
                }
            }
        }

        /// <summary>
        /// 最小二乗法により、円を計測します。
        /// </summary>
        /// <param name="dataX">断面曲線の X 軸データです。</param>
        /// <param name="dataY">断面曲線の Y 軸データです。</param>
        /// <param name="profileResult">計測する断面曲線結果です。</param>
        /// <param name="radius">半径が返される参照です。</param>
        /// <param name="center">計測した円の中心座標が返される参照です。</param>
        /// <returns>成功ならば true、失敗は false。</returns>
        private static bool MeasureCircle(double[] dataX, double[] dataY,
            ProfileResult profileResult, out double radius, out PointF center)
        {
            // Outputs are zeroed first so a failed fit leaves radius 0 and centre (0, 0).
            radius = 0;
            center = new PointF(0, 0);

            // At least three samples per axis are needed; a null or shorter array fails before any
            // fit is attempted.
            if (dataX == null || dataX.Length < 3 || dataY == null || dataY.Length < 3)
            {
                return false;
            }

            // The fit itself is done by the D2Model Circle type built from the samples, and an
            // IsEmpty result is reported as failure.
            var circle = new MiraTo.D2Model.Circle(dataX, dataY);
            if (circle.IsEmpty)
            {
                return false;
            }

            // The centre is narrowed to float for PointF while the radius keeps double precision.
            center.X = (float)circle.Center.X;
            center.Y = (float)circle.Center.Y;
            radius = circle.Radius;

            return true;
        }

        /// <summary>
        /// 中心からの半径の最小値と最大値を取得します。
        /// </summary>
        /// <param name="center">中心座標です。</param>
        /// <param name="dataX">断面曲線の X 軸データです。</param>
        /// <param name="dataY">断面曲線の Y 軸データです。</param>
        /// <param name="insideRadius">計測した内側半径が返される参照です。</param>
        /// <param name="outsideRadius">計測した外側像が返される参照です。</param>
        private static void MeasureCirculality(PointF center,
            double[] dataX, double[] dataY, ref double insideRadius, ref double outsideRadius)
        {
            var x = (double)center.X;
            var y = (double)center.Y;

            // Each sample's Euclidean distance from the centre can lower insideRadius or raise
            // outsideRadius; for radius 5 and samples at distances 4.9 and 5.2 the result is 4.9
            // and 5.2, and with no samples both keep their starting values.
            for (int iLoop = 0; iLoop < dataX.Length; iLoop++)
            {
                var subX = System.Math.Abs(x - dataX[iLoop]);
                var subY = System.Math.Abs(y - dataY[iLoop]);
                var radius = System.Math.Sqrt(subX * subX + subY * subY);

                insideRadius = System.Math.Min(insideRadius, radius);
                outsideRadius = System.Math.Max(outsideRadius, radius);
            }
        }
    }
}
