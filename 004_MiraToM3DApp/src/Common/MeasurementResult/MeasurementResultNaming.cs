/*
 * Builds the display name of a measurement result from its concrete type and, unless that is
 * turned off globally, its number. GetMeasurementResultClassName tests the result against a fixed
 * chain of types and takes the first match, so a type that matches two entries gets the earlier
 * one's name. NumberNotAdded is static, so switching it affects every caller in the process.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Measurement.Radius;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.D3Measurement.Width;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public static class MeasurementResultNaming
    {
        public static bool NumberNotAdded
        {
            get => MeasurementResultNaming.numberNotAdded;
            set => MeasurementResultNaming.numberNotAdded = value;
        }

        /// <summary>
        /// The number is appended with no separator, so a name X and number 3 give X3. The bare
        /// name is returned when the result lacks INumberingMeasurementResult, when its number is
        /// null or empty, or when NumberNotAdded is set.
        /// </summary>
        public static string GetMeasurementResultName(IMeasurementResult _result)
        {
            var name = GetMeasurementResultClassName(_result);
            string number = null;
            if (!NumberNotAdded && _result is INumberingMeasurementResult numResult)
            {
                number = numResult.Number;
            }
            if (string.IsNullOrEmpty(number))
            {
                return name;
            }
            return name + number;
        }

        /// <summary>
        /// Unknown types end in ArgumentException, and so does null, since every is-test fails on
        /// it.
        /// </summary>
        private static string GetMeasurementResultClassName(IMeasurementResult _result)
        {
            // A profile result carrying a comparison result is named as a comparison profile; any
            // other profile result gets the plain profile name.
            if (_result is ProfileResult prResult)
            {
                if (prResult.ComparisonResult != null)
                {
                    return MeasurementResultNames.ComparisonProfile;
                }
                else
                {
                    return MeasurementResultNames.Profile;
                }
            }
            else if (_result is PointHeightResult)
            {
                return MeasurementResultNames.PointHeight;
            }
            else if (_result is GeometryResult)
            {
                return MeasurementResultNames.Geometry;
            }
            else if (_result is AngleResult)
            {
                return MeasurementResultNames.Angle;
            }
            else if (_result is RadiusResult)
            {
                return MeasurementResultNames.Radius;
            }
            else if (_result is StepHighResult)
            {
                return MeasurementResultNames.StepHigh;
            }
            else if (_result is WidthResult)
            {
                return MeasurementResultNames.Width;
            }
            else if (_result is IExtendProfileResult extendProfResult)
            {
                // Extended profile results supply their own name instead of a resource string.
                return extendProfResult.Name;
            }
            else if (_result is AreaHeightResult)
            {
                return MeasurementResultNames.AreaHeight;
            }
            else if (_result is CircleResult)
            {
                return MeasurementResultNames.Circle;
            }
            else if (_result is LineIntersectionResult)
            {
                return MeasurementResultNames.LineIntersection;
            }
            else if (_result is RelativePointResult)
            {
                return MeasurementResultNames.RelativePoint;
            }
            else
            {
                //ここに来るときは、開発時のみになるはず
                throw new System.ArgumentException();
            }
        }

        #region private member

        /// <summary>
        /// Defaults to false, so numbers are added until a caller turns them off.
        /// </summary>
        private static bool numberNotAdded = false;

        #endregion
    }
}
