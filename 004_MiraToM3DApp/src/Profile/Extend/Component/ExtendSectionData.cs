/*
 * Holds a sampled section as parallel x and y arrays, each with its own calibration unit.
 * ConvertUnit rewrites the arrays in place, one axis at a time. Clone copies both arrays, and XToY
 * linearly interpolates y at an x inside the sampled range. Length comes from the x array, so the
 * y array must be at least that long, and XToY expects the x values in ascending order.
 */
using System;
using System.Text;
using MiraTo.D3Measurement;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.Profile.Extend.Component
{
    /// <summary>
    /// ExtendSectionData
    /// </summary>
    class ExtendSectionData : IExtendData
    {
        // xの単位
        private CalibrationUnit xCalibUnit = CalibrationUnit.Unknown;

        // yの単位
        private CalibrationUnit yCalibUnit = CalibrationUnit.Unknown;

        // x値
        private double[] xValues = null;

        // y値
        private double[] yValues = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtendSectionData( double[] xValues, double[] yValues, CalibrationUnit xCalibUnit, CalibrationUnit yCalibUnit )
        {
            this.xValues = xValues;
            this.yValues = yValues;
            this.xCalibUnit = xCalibUnit;
            this.yCalibUnit = yCalibUnit;
        }


        /// <summary>
        /// XUnit
        /// </summary>
        public CalibrationUnit XUnit
        {
            get
            {
                return this.xCalibUnit;
            }
        }

        /// <summary>
        /// YUnit
        /// </summary>
        public CalibrationUnit YUnit
        {
            get
            {
                return this.yCalibUnit;
            }
        }

        /// <summary>
        /// Length
        /// </summary>
        public int Length
        {
            get
            {
                return this.xValues.Length;
            }
        }

        /// <summary>
        /// XValues
        /// </summary>
        public double[] XValues
        {
            get
            {
                // The live array is returned, not a copy, so callers that write into it, such as
                // the drag operation, change this data directly.
                return this.xValues;
            }
        }

        /// <summary>
        /// YValues
        /// </summary>
        public double[] YValues
        {
            get
            {
                return this.yValues;
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        public IExtendData Clone()
        {
            double[] cloneXValues = new double[this.Length];
            // Both copies take Length elements, which is the x count, so the cloned y array is cut
            // to that length.
            Array.Copy( this.xValues, cloneXValues, cloneXValues.Length );
            double[] cloneYValues = new double[this.Length];
            Array.Copy(this.yValues, cloneYValues, cloneYValues.Length);

            return new ExtendSectionData( cloneXValues, cloneYValues, this.xCalibUnit, this.yCalibUnit );
        }

        /// <summary>
        /// ConvertUnit
        /// </summary>
        public void ConvertUnit(CalibrationUnit xUnit, CalibrationUnit yUnit)
        {
            // xの単位変換
            if( this.xCalibUnit != xUnit )
            {
                // Values are overwritten in place, so anyone holding the same array sees the
                // numbers in the new unit.
                for( int i = 0; i < this.Length; i++ )
                {
                    this.xValues[i] = Calibration.Convert( this.xValues[i], this.xCalibUnit, xUnit );
                }

                this.xCalibUnit = xUnit;
            }

            // yの単位変換
            if (this.yCalibUnit != yUnit)
            {
                for (int i = 0; i < this.Length; i++)
                {
                    this.yValues[i] = Calibration.Convert(this.yValues[i], this.yCalibUnit, yUnit);
                }

                this.yCalibUnit = yUnit;
            }
        }

        /// <summary>
        /// XToY
        /// </summary>
        public double XToY(double x)
        {
            // An x outside the first and last samples gives NaN: with x values {0, 2, 4}, both x =
            // -1 and x = 5 return NaN. An empty x array fails here on index 0.
            if( x < this.xValues[0] || x > this.xValues[this.xValues.Length - 1] )
            {
                return double.NaN;
            }

            // The loop starts at 1 and interpolates from the previous sample. With x {0, 2, 4}, y
            // {10, 20, 40} and x = 3, it reaches i = 2 (4 > 3) and evaluates the line through (2,
            // 20) and (4, 40) at 3, giving 30. An x equal to the first sample is handled by the
            // first segment.
            for (int i = 1; i < this.xValues.Length; i++)
            {
                double nx0 = this.xValues[i];
                if( nx0 == x )
                {
                    return this.yValues[i];
                }
                else if( nx0 > x )
                {
                    double nx1 = this.xValues[i - 1];
                    double x0 = this.xValues[i];

                    double ny0 = this.yValues[i - 1];
                    double y0 = this.yValues[i];

                    LinearFunctionD func = new LinearFunctionD( new PointD( nx1, ny0 ), new PointD( x0, y0 ) );
                    return func.Calc( x );
                }
            }

            // Reached with a single sample, because the loop then never runs even when x equals
            // that sample.
            return double.NaN;
        }

        /// <summary>
        /// IndexToY
        /// </summary>
        public double IndexToY(int index)
        {
            return this.yValues[index];
        }

        /// <summary>
        /// IndexToX
        /// </summary>
        public double IndexToX(int index)
        {
            return this.xValues[index];
        }
    }
}
