/*
 * Turns averaged section samples along a profile line into distance and height arrays in
 * nanometres, with optional slope correction, and keeps the pixel coordinates of the section lying
 * on that line. Instances come only from Create or Clone, since the constructor is private. Create
 * averages the sections and derives a slant ratio from the line's geometry. It converts cloned
 * calibrations to nm, maps each sample index to a calibrated distance and height, corrects slope
 * when a function is given, records the height range and picks the matching section for image
 * coordinates. GetNearXIndex reverses the distance mapping with the stored SlantRatio and XCalib
 * to find the sample nearest a distance.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Measurement.SimpleProfile
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    /// <summary>
    /// SectionData[]をnmに変換したもの
    /// </summary>
    public class SectionDataNm
    {
        #region プロパティ

        /// <summary>
        /// データ数
        /// </summary>
        public int Count
        {
            get
            {
                // XArray and YArray are built with the same length in Create, so YArray's length
                // stands for both.
                return YArray.Length;
            }
        }

        /// <summary>
        /// X座標
        /// </summary>
        /// <remarks>
        /// XCalibによりnmに変換済み
        /// </remarks>
        public double[] XArray { get; private set; }

        /// <summary>
        /// Y値
        /// </summary>
        /// <remarks>
        /// YCalibによりnmに変換済み
        /// </remarks>
        public double[] YArray { get; private set; }

        /// <summary>
        /// Yの最大値
        /// </summary>
        public double MaxY { get; private set; }

        /// <summary>
        /// Yの最小値
        /// </summary>
        public double MinY { get; private set; }

        /// <summary>
        /// 傾きの補正間隔
        /// </summary>
        public double SlantRatio { get; private set; }

        /// <summary>
        /// Imageの対応する座標
        /// </summary>
        public int[] XOnImage { get; private set; }
        /// <summary>
        /// Pixel Y coordinates of the section chosen by GetCenterSection, paired element by element
        /// with XOnImage.
        /// </summary>
        public int[] YOnImage { get; private set; }

        /// <summary>
        /// X方向のキャリブ
        /// </summary>
        /// <remarks>
        /// 単位はnmになっている
        /// </remarks>
        public Calibration XCalib { get; private set; }

        /// <summary>
        /// Y方向のキャリブ
        /// </summary>
        /// <remarks>
        /// 単位はnmになっている
        /// </remarks>
        public Calibration YCalib { get; private set; }

        #endregion プロパティ

        #region プライマリコンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private SectionDataNm()
        {
        }

        #endregion プライマリコンストラクタ

        #region パブリックメソッド

        /// <summary>
        /// クローンを作成する
        /// </summary>
        /// <returns>
        /// クローン
        /// </returns>
        public SectionDataNm Clone()
        {
            var ret = new SectionDataNm();

            // Each array is copied into a new one, so changing the clone's arrays leaves this
            // instance's arrays alone.
            ret.XArray = new double[this.XArray.Length];
            Array.Copy( this.XArray, ret.XArray, this.XArray.Length );

            ret.YArray = new double[this.YArray.Length];
            Array.Copy( this.YArray, ret.YArray, this.YArray.Length );

            ret.MaxY = this.MaxY;
            ret.MinY = this.MinY;
            ret.SlantRatio = this.SlantRatio;

            ret.XOnImage = new int[this.XOnImage.Length];
            Array.Copy( this.XOnImage, ret.XOnImage, this.XOnImage.Length );

            ret.YOnImage = new int[this.YOnImage.Length];
            Array.Copy( this.YOnImage, ret.YOnImage, this.YOnImage.Length );

            // The calibrations are assigned as they are rather than cloned.
            ret.XCalib = this.XCalib;
            ret.YCalib = this.YCalib;

            return ret;
        }

        /// <summary>
        /// Estimates an index from value through XCalib and SlantRatio, clamps it into 0 to Count -
        /// 1, then checks only that index and its two neighbours and returns the one whose XArray
        /// entry is nearest value.
        /// </summary>
        public int GetNearXIndex( double value )
        {
            int initIndex = XCalib.CalcOriginalValue( value / SlantRatio );
            initIndex = Math.Max( initIndex, 0 );
            // Max runs before Min, so when Count is 0 the index becomes -1 and the XArray read
            // below throws IndexOutOfRangeException.
            initIndex = Math.Min( initIndex, Count - 1 );
            int index = initIndex;
            double min = Math.Abs( XArray[initIndex] - value );
            if( initIndex + 1 < Count )
            {
                double next = Math.Abs( XArray[initIndex + 1] - value );
                // Strict comparisons keep the estimated index on ties, and the previous neighbour
                // must also beat the next one to win.
                if( next < min )
                {
                    min = next;
                    index = initIndex + 1;
                }
            }
            if( initIndex - 1 >= 0 )
            {
                double prev = Math.Abs( XArray[initIndex - 1] - value );
                if( prev < min )
                {
                    min = prev;
                    index = initIndex - 1;
                }
            }
            return index;
        }

        #endregion パブリックメソッド

        #region 静的なメソッド

        /// <summary>
        /// 作成
        /// </summary>
        /// <param name="line">プロファイルライン</param>
        /// <param name="sd">セクションデータ</param>
        /// <param name="xyCalib">XY軸のキャリブ</param>
        /// <param name="zCalib">Z軸のキャリブ</param>
        /// <param name="correct">矯正直線</param>
        /// <returns>
        /// 作成したインスタンス
        /// </returns>
        public static SectionDataNm Create( ProfileLineRoi line, SectionData[] sd, Calibration xyCalib, Calibration zCalib, IFunction correct )
        {
            // All sections are averaged into one sample series, while sd[0] alone sets the slant
            // ratio and is read without a length check.
            var values = SectionData.GetAverage( sd );
            double ratio = GetSlantRatio( line, sd[0] );

            // The conversions run on clones, so the xyCalib and zCalib passed in keep their own
            // units.
            var xCalib = xyCalib.Clone();
            xCalib.Convert( CalibrationUnit.nm );

            var yCalib = zCalib.Clone();
            yCalib.Convert( CalibrationUnit.nm );

            var yArray = new double[values.Length];
            var xArray = new double[values.Length];
            for( int index = 0; index < values.Length; index++ )
            {
                double value = values[index];
                // A sample's raw distance is its index times the slant ratio, e.g. index 4 with
                // ratio 1.25 gives 5 before XCalib converts it to nm.
                double space = index * ratio;

                value = yCalib.GetCalibValue( value );
                space = xCalib.GetCalibValue( space );

                yArray[index] = value;
                xArray[index] = space;
            }

            // Slope correction is optional; with a null function yArray keeps the calibrated
            // heights.
            if( correct != null )
            {
                var f = correct;
                //z = (x - intercept1)/ratio
                //z: 全体図の単位
                //x: XCalibの単位
                var linearFunc = f as LinearFunction;
                if( linearFunc != null )
                {
                    // The intercept is converted from xyCalib's unit and the slope from zCalib's
                    // unit, both to nm.
                    double Intercept = Calibration.Convert( linearFunc.Intercept, xyCalib.Unit, CalibrationUnit.nm );
                    f = new LinearFunction( Calibration.Convert( linearFunc.Slope, zCalib.Unit, CalibrationUnit.nm ), Intercept );
                }
                // CorrectSlope receives the calibrated heights and the function, and its
                // CorrectData replaces yArray; a non-linear IFunction reaches it unconverted.
                var cs = new CorrectSlope( yArray, f );
                yArray = cs.CorrectData;
            }

            //値を作成
            var ret = new SectionDataNm();
            ret.XArray = xArray;
            ret.YArray = yArray;
            // The range starts inverted, so with no samples MinY stays double.MaxValue and MaxY
            // stays double.MinValue.
            double min = double.MaxValue;
            double max = double.MinValue;
            for( int index = 0; index < yArray.Length; index++ )
            {
                min = Math.Min( yArray[index], min );
                max = Math.Max( yArray[index], max );
            }
            ret.MinY = min;
            ret.MaxY = max;
            ret.SlantRatio = ratio;
            ret.XCalib = xCalib;
            ret.YCalib = yCalib;
            // Image coordinates come from the section whose endpoints match the line, not from the
            // averaged data.
            var section = GetCenterSection( sd, line );
            ret.XOnImage = section.XAxis;
            ret.YOnImage = section.YAxis;
            return ret;
        }

        /// <summary>
        /// XY比を取得する
        /// </summary>
        /// <param name="pl">ラインプロファイル</param>
        /// <param name="sd">セクションデータ</param>
        /// <returns>
        /// XY比
        /// </returns>
        private static double GetSlantRatio( ProfileLineRoi pl, MiraTo.D3Viewer.Core.SectionData sd )
        {
            // Returns the line's length divided by its extent along the sampled axis, or 1 when
            // the line lies along that axis; e.g. a line from (0,0) to (3,4) gives 5 / 3 ≈ 1.67
            // when XTarget is true and 5 / 4 = 1.25 when it is false.
            bool isXDir = sd.XTarget;
            int dirXCount = Math.Abs( pl.Start.X - pl.End.X );
            int dirYCount = Math.Abs( pl.Start.Y - pl.End.Y );
            double lineLength = Math.Sqrt( Math.Pow( dirXCount, 2 ) + Math.Pow( dirYCount, 2 ) );
            if( isXDir == false )
            {
                if( dirXCount > 0 )
                {
                    return lineLength / dirYCount;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if( dirYCount > 0 )
                {
                    return lineLength / dirXCount;
                }
                else
                {
                    return 1;
                }
            }
        }

        private static SectionData GetCenterSection( SectionData[] sections, ProfileLineRoi line )
        {
            // Orders two points by X, then by Y when X is equal, so a line and a section match
            // whichever way round their ends were given.
            Func<Point, Point, Point[]> SortPoint = ( p1, p2 ) =>
            {
                var ret = new Point[2];
                if( p1.X > p2.X || (p1.X == p2.X && p1.Y > p2.Y) )
                {
                    ret[0] = p2;
                    ret[1] = p1;
                }
                else
                {
                    ret[0] = p1;
                    ret[1] = p2;
                }
                return ret;
            };
            var lineStartEnd = SortPoint( line.Start, line.End );
            foreach( var sd in sections )
            {
                // A section's ends are the first and last entries of its pixel axis arrays.
                var start = new Point( sd.XAxis[0], sd.YAxis[0] );
                var end = new Point( sd.XAxis[sd.XAxis.Length - 1], sd.YAxis[sd.YAxis.Length - 1] );
                var resultStartEnd = SortPoint( start, end );
                if( resultStartEnd[0] == lineStartEnd[0] && resultStartEnd[1] == lineStartEnd[1] )
                {
                    return sd;
                }
            }
            // When no section matches the line, the first section is used; an empty array throws
            // here.
            return sections[0];
        }

        #endregion 静的なメソッド
    }
}
