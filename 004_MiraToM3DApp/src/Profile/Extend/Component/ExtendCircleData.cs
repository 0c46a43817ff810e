/*
 * Holds a circle as a centre and radius in one calibration unit shared by both axes, so XUnit and
 * YUnit report the same value. ConvertUnit rewrites the radius and centre into the smaller of two
 * requested units. XToY asks MathUtility for the y values on the circle at a given x.
 */
using System;
using System.Text;
using MiraTo.D3Measurement;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Profile.Extend.Component
{
    //円

    /// <summary>
    /// ExtendCircleData
    /// </summary>
    class ExtendCircleData : IExtendData
    {
        // 単位
        private CalibrationUnit unit = CalibrationUnit.Pixel;

        // 半径
        private double radius = 0.0;

        // 中心点
        private PointD center = new PointD();


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtendCircleData(double radius, PointD center, CalibrationUnit unit)
        {
            this.radius = radius;
            this.center = center;
            this.unit = unit;
        }


        /// <summary>
        /// XUnit
        /// </summary>
        public CalibrationUnit XUnit
        {
            get
            {
                return this.Unit;
            }
        }

        /// <summary>
        /// YUnit
        /// </summary>
        public CalibrationUnit YUnit
        {
            get
            {
                return this.Unit;
            }
        }
        /// <summary>
        /// Unit
        /// </summary>
        public CalibrationUnit Unit
        {
            get
            {
                return this.unit;
            }
        }

        /// <summary>
        /// Center
        /// </summary>
        public PointD Center
        {
            get
            {
                return this.center;
            }
        }

        /// <summary>
        /// Radius
        /// </summary>
        public double Radius
        {
            get
            {
                return this.radius;
            }
        }

        /// <summary>
        /// ConvertUnit
        /// </summary>
        public void ConvertUnit(CalibrationUnit xUnit, CalibrationUnit yUnit)
        {
            // With one unit for both axes, the circle takes the smaller of the two requested units
            // instead of matching each axis; when that unit is already current, nothing is
            // converted.
            CalibrationUnit newUnit = Calibration.GetSmallerUnit(xUnit, yUnit);
            if (this.unit != newUnit)
            {
                // 単位変換
                this.radius = Calibration.Convert(this.radius, this.unit, newUnit);
                // Centre coordinates are converted by the same unit pair as the radius, so the
                // circle keeps its shape in the new unit.
                this.center.X = Calibration.Convert(this.center.X, this.unit, newUnit);
                this.center.Y = Calibration.Convert(this.center.Y, this.unit, newUnit);

                // 単位置き換え
                this.unit = newUnit;
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        public IExtendData Clone()
        {
            return new ExtendCircleData(this.radius, this.center, this.unit);
        }

        /// <summary>
        /// XToY
        /// </summary>
        public double[] XToY(double x)
        {
            // An array is returned because a vertical line at x can meet a circle at up to two
            // points; the result outside the circle is whatever MathUtility returns.
            return MathUtility.GetYOnCircle(this.Center, this.Radius, x);
        }
    }
}
