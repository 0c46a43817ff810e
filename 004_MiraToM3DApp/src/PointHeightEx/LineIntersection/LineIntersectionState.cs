/*
 * Holds three visibility flags for line-intersection results: label, figure and point. Copy
 * transfers them between instances, and Write and Read store and load them through
 * SettingsWrapper. Write followed by Read restores the same values, since both use the same three
 * keys.
 */
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{
    public class LineIntersectionState
    {
        /// <summary>
        /// The fields default to false until Read, Copy or a setter assigns them.
        /// </summary>
        bool measurementResultLabelVisible;
        bool measurementResultFigureVisible;
        bool measurementResultPointVisible;

        public bool MeasurementResultLabelVisible
        {
            get { return measurementResultLabelVisible; }
            set { measurementResultLabelVisible = value; }
        }

        public bool MeasurementResultFigureVisible
        {
            get { return measurementResultFigureVisible; }
            set { measurementResultFigureVisible = value; }
        }

        public bool MeasurementResultPointVisible
        {
            get { return measurementResultPointVisible; }
            set { measurementResultPointVisible = value; }
        }

        /// <summary>
        /// Copies the values, so later changes to src do not affect this instance.
        /// </summary>
        public void Copy(LineIntersectionState src)
        {
            measurementResultLabelVisible = src.measurementResultLabelVisible;
            measurementResultFigureVisible = src.measurementResultFigureVisible;
            measurementResultPointVisible = src.measurementResultPointVisible;
        }

        /// <summary>
        /// Each flag is written to its own key, and Read uses the same three keys.
        /// </summary>
        public void Write(SettingsWrapper settings)
        {
            settings.LineIntersection_ResultLabelVisible = measurementResultLabelVisible;
            settings.LineIntersection_ResultFigureVisible = measurementResultFigureVisible;
            settings.LineIntersection_ResultPointVisible = measurementResultPointVisible;
        }

        /// <summary>
        /// Overwrites all three flags with the stored values.
        /// </summary>
        public void Read(SettingsWrapper settings)
        {
            measurementResultLabelVisible = settings.LineIntersection_ResultLabelVisible;
            measurementResultFigureVisible = settings.LineIntersection_ResultFigureVisible;
            measurementResultPointVisible = settings.LineIntersection_ResultPointVisible;
        }
    }
}
