/*
 * Turns measurement results and their items into display text: a result's name, an item's name,
 * its value in the chosen units and decimal places, and the matching unit label. Values are given
 * in nanometres and are scaled by the XY unit, the Z unit or the unit GetSmallerUnit picks,
 * depending on the item type. GetUnitString follows the same grouping, so a value and its label
 * agree. Changing DecimalDigits or either unit raises DecimalDigitsChanged or UnitChanged.
 * Roughness cutoffs and filter lengths are printed in microns, and values in a fixed list are
 * formatted differently from other values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Height;
using MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Width;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Roughness;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Comparison;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public class MeasurementResultString
    {
        /// <summary>
        /// Builds two lookup tables: result types to resource names, and item types to item names.
        /// The result table is keyed by concrete classes, and GetResultName also matches derived
        /// classes against it.
        /// </summary>
        public MeasurementResultString()
        {
            this.resultNames = new Dictionary<Type, string>();
            this.resultNames.Add(typeof(PointHeightResult), MeasurementResultNames.PointHeight);
            this.resultNames.Add(typeof(GeometryResult), MeasurementResultNames.Geometry);
            this.resultNames.Add(typeof(SimpleProfileMaxMinHeightResult), MeasurementResultNames.MaxMinHeight);
            this.resultNames.Add(typeof(SimpleProfileHeightResult), MeasurementResultNames.Height);
            this.resultNames.Add(typeof(SimpleProfileStepHighResult), MeasurementResultNames.StepHigh);
            this.resultNames.Add(typeof(SimpleProfileWidthResult), MeasurementResultNames.Width);
            this.resultNames.Add(typeof(SimpleProfileAngleResult), MeasurementResultNames.Angle);
            this.resultNames.Add(typeof(SimpleProfileRoughnessResult), MeasurementResultNames.Roughness);
            this.resultNames.Add(typeof(SimpleProfileComparisonResult), MeasurementResultNames.ComparisonProfile);
            this.resultNames.Add(typeof(SimpleProfileCircleResult), MeasurementResultNames.Circle);

            // This table must hold every item type passed to GetItemName.
            this.itemName = new Dictionary<MeasurementItemType, string>();
            this.itemName.Add(MeasurementItemType.GeometryArea, MeasurementItemNames.GeometryArea);
            this.itemName.Add(MeasurementItemType.GeometryVolume, MeasurementItemNames.GeometryVolume);
            this.itemName.Add(MeasurementItemType.GeometrySurfaceArea, MeasurementItemNames.GeometrySurfaceArea);
            this.itemName.Add(MeasurementItemType.GeometryCenterX, MeasurementItemNames.GeometryCenterX);
            this.itemName.Add(MeasurementItemType.GeometryCenterY, MeasurementItemNames.GeometryCenterY);
            this.itemName.Add(MeasurementItemType.Height, MeasurementItemNames.Height);
            this.itemName.Add(MeasurementItemType.X, MeasurementItemNames.X);
            this.itemName.Add(MeasurementItemType.Y, MeasurementItemNames.Y);
            this.itemName.Add(MeasurementItemType.ProfileStepHigh, MeasurementItemNames.ProfileStepHigh);
            this.itemName.Add(MeasurementItemType.ProfileMaxMinHeight, MeasurementItemNames.MaxMinHeight);
            this.itemName.Add(MeasurementItemType.ProfileWidth, MeasurementItemNames.Width);
            this.itemName.Add(MeasurementItemType.ProfileAngle, MeasurementItemNames.Angle);
            this.itemName.Add(MeasurementItemType.ProfileRoughnessRa, MeasurementItemNames.ProfileRoughnessRa);
            this.itemName.Add(MeasurementItemType.ProfileRoughnessRz, MeasurementItemNames.ProfileRoughnessRz);
            this.itemName.Add(MeasurementItemType.ProfileRoughnessRzjis, MeasurementItemNames.ProfileRoughnessRzjis);
            this.itemName.Add(MeasurementItemType.ProfileRoughnessCutoff, MeasurementItemNames.ProfileRoughnessCutoff);
            // These two entries give the upper-area item the upper-area name and the
            // lower-area item the lower-area name.
            this.itemName.Add(MeasurementItemType.ProfileComparisonUpperArea, MeasurementItemNames.ComparisonUpperArea);
            this.itemName.Add(MeasurementItemType.ProfileComparisonLowerArea, MeasurementItemNames.ComparisonLowerArea);
            this.itemName.Add(MeasurementItemType.ProfileCircleRadius, MeasurementItemNames.Radius);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSq, MeasurementItemNames.SurfaceRoughnessSq);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSsk, MeasurementItemNames.SurfaceRoughnessSsk);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSku, MeasurementItemNames.SurfaceRoughnessSku);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSp, MeasurementItemNames.SurfaceRoughnessSp);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSv, MeasurementItemNames.SurfaceRoughnessSv);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSz, MeasurementItemNames.SurfaceRoughnessSz);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSa, MeasurementItemNames.SurfaceRoughnessSa);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessSFilter, MeasurementItemNames.SurfaceRoughnessSFilter);
            this.itemName.Add(MeasurementItemType.SurfaceRoughnessLFilter, MeasurementItemNames.SurfaceRoughnessLFilter);
            this.itemName.Add(MeasurementItemType.HeightMin, MeasurementItemNames.MinHeight);
            this.itemName.Add(MeasurementItemType.HeightMax, MeasurementItemNames.MaxHeight);
        }

        public event EventHandler DecimalDigitsChanged;
        public event EventHandler UnitChanged;

        /// <summary>
        /// Sets the number of places for the fixed-point F format used by most values. The event
        /// fires only when the value differs, so setting the same digits twice raises it once.
        /// </summary>
        public int DecimalDigits
        {
            get => this.decimalDigits;
            set
            {
                if (this.decimalDigits != value)
                {
                    this.decimalDigits = value;
                    this.DecimalDigitsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Each unit setter raises UnitChanged on its own, so setting XYUnit and then ZUnit raises
        /// two events; SetUnit sets both with one event.
        /// </summary>
        public CalibrationUnit XYUnit
        {
            get => this.xyUnit;
            set
            {
                if (this.xyUnit != value)
                {
                    this.xyUnit = value;
                    this.UnitChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public CalibrationUnit ZUnit
        {
            get => this.zUnit;
            set
            {
                if (this.zUnit != value)
                {
                    this.zUnit = value;
                    this.UnitChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The change test runs before assignment, so one UnitChanged is raised if either unit
        /// differs and none if both match the current units.
        /// </summary>
        public void SetUnit(CalibrationUnit xyUnit, CalibrationUnit zUnit)
        {
            bool isChanged = this.xyUnit != xyUnit || this.zUnit != zUnit;
            this.xyUnit = xyUnit;
            this.zUnit = zUnit;
            if (isChanged)
            {
                this.UnitChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// An exact type match wins. Otherwise the table is scanned for an interface the type
        /// implements or a class it derives from, and the first entry found is used. An unmatched
        /// type returns an empty string rather than throwing, while a null result throws at
        /// GetType.
        /// </summary>
        public string GetResultName(IMeasurementResult result)
        {
            Type type = result.GetType();

            if (this.resultNames.ContainsKey(type))
            {
                return this.resultNames[type];
            }
            else
            {
                foreach (var re in this.resultNames)
                {
                    var keyType = re.Key;
                    if (keyType.IsInterface)
                    {
                        if (type.GetInterfaces().Contains(keyType))
                        {
                            return re.Value;
                        }
                    }
                    else
                    {
                        if (type.IsSubclassOf(keyType))
                        {
                            return re.Value;
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Throws KeyNotFoundException for an item type not in the table built by the constructor.
        /// </summary>
        public string GetItemName(MeasurementItemType type)
        {
            return this.itemName[type];
        }

        /// <summary>
        /// Cutoff values in the list are in nanometres and are converted to this unit for display.
        /// GetUnitString labels them with microns directly, so changing this constant also needs
        /// that label changed.
        /// </summary>
        private const CalibrationUnit ProfileRoughnessCutoffUnit = CalibrationUnit.Micron;
        /// <summary>
        /// GetProfileRughnessCutoffString compares against these values exactly; a value off by any
        /// rounding error falls to the DecimalDigits path.
        /// </summary>
        private static readonly double[] CutoffList =
            new double[]
            {
                2500, 8000, 25000, 80000, 250000, 800000, 2500000, 8000000, 25000000, 80000000, 250000000, 800000000
            };
        private const CalibrationUnit SurfaceRoughnessFilterUnit = CalibrationUnit.Micron;
        /// <summary>
        /// Plays the same role as CutoffList for the surface-roughness S and L filter lengths, also
        /// in nanometres.
        /// </summary>
        private static readonly double[] SurfaceRoughnessFilterList =
            new double[]
            {
                1000, 2500, 5000, 8000, 10000, 25000, 50000, 80000, 100000, 250000, 500000, 800000, 1000000, 2500000, 5000000,
                8000000, 10000000, 25000000, 50000000, 80000000, 100000000, 250000000, 500000000, 800000000
            };

        /// <summary>
        /// NaN means no value: filter items print the no-filter message, and every other item
        /// prints four dashes. Otherwise the nanometre value is multiplied by the unit scale that
        /// matches its dimension and printed with DecimalDigits places.
        /// </summary>
        public string GetValueString(MeasurementItem item)
        {
            if (double.IsNaN(item.Value))
            {
                switch (item.Type)
                {
                case MeasurementItemType.SurfaceRoughnessLFilter:
                case MeasurementItemType.SurfaceRoughnessSFilter:
                    return MessageResource.SurfaceRoughnessFilterNone;
                }

                return "----";
            }

            // Each scale is the size of one nanometre in the target unit; for millimetres that is
            // 1e-6. So with XYUnit in millimetres and DecimalDigits 2, a width of 2000000 prints
            // as 2.00.
            var xyscale = Calibration.Convert(1.0, CalibrationUnit.Nanometer, this.XYUnit);
            var zscale = Calibration.Convert(1.0, CalibrationUnit.Nanometer, this.ZUnit);
            // Circle radius and profile comparison areas are scaled by the unit GetSmallerUnit
            // picks from the XY and Z units, and GetUnitString labels them with the same unit.
            var scaleUnit = Calibration.GetSmallerUnit(this.XYUnit, this.ZUnit);
            var scale = Calibration.Convert(1.0, CalibrationUnit.Nanometer, scaleUnit);

            double value;
            switch (item.Type)
            {
            // Areas scale by the square of the XY factor, so 3e12 square nanometres become 3 in
            // millimetres, since (1e-6)^2 is 1e-12.
            case MeasurementItemType.GeometryArea:
            case MeasurementItemType.GeometrySurfaceArea:
                {
                    var ss = xyscale * xyscale;
                    value = item.Value * ss;
                    break;
                }
            // Volume is scaled by the cube of the XY factor alone; the Z unit plays no part.
            case MeasurementItemType.GeometryVolume:
                {
                    var ss = xyscale * xyscale * xyscale;
                    value = item.Value * ss;
                    break;
                }
            case MeasurementItemType.GeometryCenterX:
            case MeasurementItemType.GeometryCenterY:
            case MeasurementItemType.X:
            case MeasurementItemType.Y:
            case MeasurementItemType.ProfileWidth:
                {
                    var s = xyscale;
                    value = item.Value * s;
                    break;
                }
            // Heights and the listed roughness amplitudes use only the Z factor, so with Z in
            // microns and one decimal, a height of 1500 prints as 1.5.
            case MeasurementItemType.Height:
            case MeasurementItemType.ProfileStepHigh:
            case MeasurementItemType.ProfileMaxMinHeight:
            case MeasurementItemType.ProfileRoughnessRa:
            case MeasurementItemType.ProfileRoughnessRz:
            case MeasurementItemType.ProfileRoughnessRzjis:
            case MeasurementItemType.SurfaceRoughnessSq:
            case MeasurementItemType.SurfaceRoughnessSp:
            case MeasurementItemType.SurfaceRoughnessSv:
            case MeasurementItemType.SurfaceRoughnessSz:
            case MeasurementItemType.SurfaceRoughnessSa:
            case MeasurementItemType.HeightMax:
            case MeasurementItemType.HeightMin:
                {
                    var s = zscale;
                    value = item.Value * s;
                    break;
                }
            // The angle is given in radians and printed in degrees, so π/2 gives 90 with
            // DecimalDigits 0.
            case MeasurementItemType.ProfileAngle:
                {
                    double v = MathUtility.RadianToDegree(item.Value);
                    return v.ToString($"F{this.DecimalDigits}");
                }
            case MeasurementItemType.ProfileCircleRadius:
                {
                    var s = scale;
                    value = item.Value * s;
                    break;
                }
            case MeasurementItemType.ProfileComparisonUpperArea:
            case MeasurementItemType.ProfileComparisonLowerArea:
                {
                    var ss = scale * scale;
                    value = item.Value * ss;
                    break;
                }
            // Cutoff and filter values return early with their own formatting rather than the
            // DecimalDigits format at the end.
            case MeasurementItemType.ProfileRoughnessCutoff:
                {
                    return this.GetProfileRughnessCutoffString(item.Value);
                }
            case MeasurementItemType.SurfaceRoughnessSFilter:
            case MeasurementItemType.SurfaceRoughnessLFilter:
                {
                    return this.GetSurfaceRughnessFilterString(item.Value);
                }
            // Items without a case here, such as Ssk and Sku, are printed unscaled.
            default:
                value = item.Value;
                break;
            }
            // The F format gives fixed-point text with the current culture's decimal separator;
            // with DecimalDigits 3, 2.5 becomes 2.500.
            return value.ToString($"F{this.DecimalDigits}");
        }

        /// <summary>
        /// Must mirror the grouping in GetValueString so each value gets the unit it was scaled to.
        /// That means squared and cubed XY units for areas and volume, the Z unit for heights, and
        /// the GetSmallerUnit result for circle and comparison items. Items with no case, like Ssk
        /// and Sku, get no unit.
        /// </summary>
        public string GetUnitString(MeasurementItem item)
        {
            var xyUnitString = new Calibration(1, this.XYUnit).UnitString;
            var zUnitString = new Calibration(1, this.ZUnit).UnitString;
            var scaleUnit = Calibration.GetSmallerUnit(this.XYUnit, this.ZUnit);
            var unitString = new Calibration(1, scaleUnit).UnitString;

            switch (item.Type)
            {
            case MeasurementItemType.GeometryArea:
            case MeasurementItemType.GeometrySurfaceArea:
                return $"{xyUnitString}^2";
            case MeasurementItemType.GeometryVolume:
                return $"{xyUnitString}^3";
            case MeasurementItemType.GeometryCenterX:
            case MeasurementItemType.GeometryCenterY:
            case MeasurementItemType.X:
            case MeasurementItemType.Y:
            case MeasurementItemType.ProfileWidth:
                return xyUnitString;
            case MeasurementItemType.Height:
            case MeasurementItemType.ProfileStepHigh:
            case MeasurementItemType.ProfileMaxMinHeight:
            case MeasurementItemType.ProfileRoughnessRa:
            case MeasurementItemType.ProfileRoughnessRz:
            case MeasurementItemType.ProfileRoughnessRzjis:
            case MeasurementItemType.SurfaceRoughnessSq:
            case MeasurementItemType.SurfaceRoughnessSp:
            case MeasurementItemType.SurfaceRoughnessSv:
            case MeasurementItemType.SurfaceRoughnessSz:
            case MeasurementItemType.SurfaceRoughnessSa:
            case MeasurementItemType.HeightMax:
            case MeasurementItemType.HeightMin:
                return zUnitString;
            case MeasurementItemType.ProfileAngle:
                return MessageResource.AngleUnit;
            case MeasurementItemType.ProfileComparisonUpperArea:
            case MeasurementItemType.ProfileComparisonLowerArea:
                return $"{unitString}^2";
            case MeasurementItemType.ProfileRoughnessCutoff:
            case MeasurementItemType.SurfaceRoughnessLFilter:
            case MeasurementItemType.SurfaceRoughnessSFilter:
                {
                    // A NaN cutoff or filter prints as dashes or as the no-filter message, so it
                    // gets no unit label.
                    if (double.IsNaN(item.Value))
                    {
                        return "";
                    }
                    else
                    {
                        return new Calibration(1, CalibrationUnit.Micron).UnitString;
                    }
                }
            case MeasurementItemType.ProfileCircleRadius:
                {
                    return unitString;
                }
            default:
                return "";
            }
        }

        #region Private Method

        /// <summary>
        /// A value in CutoffList is converted to microns. A whole result is printed with one
        /// decimal, so 8000 gives 8.0, and a fractional one is printed in full, so 2500 gives 2.5.
        /// Any other value uses DecimalDigits.
        /// </summary>
        private string GetProfileRughnessCutoffString(double value)
        {
            if (CutoffList.Contains(value))
            {
                double cutoff = Calibration.Convert(value, CalibrationUnit.Nanometer, ProfileRoughnessCutoffUnit);
                if (Math.Floor(cutoff) == cutoff)
                {
                    return cutoff.ToString($"F{1}");
                }
                else
                {
                    return cutoff.ToString();
                }
            }
            else
            {
                return Calibration.Convert(value, CalibrationUnit.Nanometer, ProfileRoughnessCutoffUnit).ToString($"F{this.DecimalDigits}");
            }
        }

        /// <summary>
        /// Follows the same rules as the cutoff string but uses SurfaceRoughnessFilterList, so 1000
        /// gives 1.0 and 2500 gives 2.5 in microns.
        /// </summary>
        private string GetSurfaceRughnessFilterString(double value)
        {
            if (SurfaceRoughnessFilterList.Contains(value))
            {
                double cutoff = Calibration.Convert(value, CalibrationUnit.Nanometer, SurfaceRoughnessFilterUnit);
                if (Math.Floor(cutoff) == cutoff)
                {
                    return cutoff.ToString($"F{1}");
                }
                else
                {
                    return cutoff.ToString();
                }
            }
            else
            {
                return Calibration.Convert(value, CalibrationUnit.Nanometer, SurfaceRoughnessFilterUnit).ToString($"F{this.DecimalDigits}");
            }
        }

        #endregion

        #region Private Member

        private Dictionary<Type, string> resultNames;
        private Dictionary<MeasurementItemType, string> itemName;
        /// <summary>
        /// Starts at zero places and millimetres for both axes until a caller sets otherwise.
        /// </summary>
        private int decimalDigits = 0;
        private CalibrationUnit xyUnit = CalibrationUnit.Millimeter;
        private CalibrationUnit zUnit = CalibrationUnit.Millimeter;

        #endregion
    }
}
