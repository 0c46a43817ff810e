/*
 * Builds the lists of numeric values at which axis labels are placed and formats a value as label
 * text. One method spaces labels at rounded steps of 1, 2, 5 or 10 times a power of ten, sized so
 * that labels of a given drawing size still fit along the axis. The other splits the axis into a
 * fixed number of equal parts. Both lists begin with axisEndValue and run back toward the start,
 * and neither contains axisStartValue itself.
 */
using System;
using System.Collections.Generic;

namespace MiraTo.D3Viewer.Core {
    class AxesLabels {
        /// <summary>
        /// Gap in drawing units added to each label's size when working out how many labels fit on
        /// the axis.
        /// </summary>
        private static int AutoLabelMargin = 10;
        /// <summary>
        /// Formats the value with the standard double.ToString(format), so labelFormat takes .NET
        /// numeric format strings such as "F2".
        /// </summary>
        private static string CreateLabelText(double value, string labelFormat) {
            double temp = 0;
            temp = value;
            return temp.ToString(labelFormat);
        }
        /// <summary>
        /// Example: start 0, end 100, axis size 300, label size 50 gives 5 slots, a step of 20 and
        /// the result [100, 80, 60, 40, 20], with the end value first because each value is
        /// inserted at index 0.
        /// </summary>
        private static List<double> CreateRoundAxisLabelValueList(double axisStartValue, double axisEndValue, double axisDrawingSize, double labelDrawingSize) {
            double valueRange = Math.Abs(axisStartValue - axisEndValue);
            // Number of labels that fit; when the axis is too short for even one, only the end
            // value is returned.
            int temp = (int)Math.Floor(axisDrawingSize / (labelDrawingSize + AutoLabelMargin));
            if (temp <= 0) {
                List<double> tempList = new List<double>();
                tempList.Add(axisEndValue);
                return tempList;
            }
            double tempInterval = (axisEndValue - axisStartValue) / temp;
            double sign = Math.Sign(tempInterval);
            tempInterval = sign * tempInterval;
            // Splits the raw step into a power of ten and a mantissa, e.g. 20 gives value10 = 10
            // and tempValue = 2, which picks a coefficient of 2.
            double value10 = Math.Pow(10, Math.Floor(Math.Log10(tempInterval)));
            double tempValue = tempInterval / value10;
            int coefficient = 0;
            if (tempValue < 2) {
                coefficient = 1;
            } else if (tempValue < 2.5) {
                coefficient = 2;
            } else {
                coefficient = 5;
            }
            double interval = coefficient * value10 * sign;
            double tempDivision = valueRange / Math.Abs(interval);
            // If the rounded step is still too small and yields more parts than fit, it moves up
            // to the next step in the 1, 2, 5, 10 series.
            if ((int)Math.Floor(tempDivision) > temp) {
                switch (coefficient) {
                    case 1:
                        coefficient = 2;
                        break;
                    case 2:
                        coefficient = 5;
                        break;
                    case 5:
                        coefficient = 10;
                        break;
                }
                interval = coefficient * value10 * sign;
            }
            // Rounds toward zero to a whole multiple of the step just past the start, so labels
            // fall on round values.
            double roundValue = (interval + axisStartValue) / interval;
            if (roundValue >= 0) {
                roundValue = Math.Floor(roundValue);
            } else {
                roundValue = -Math.Ceiling(-roundValue);
            }
            double labelStartValue = roundValue * interval;
            double margin = interval * 0.5;
            // Drops a first label that lies within half a step of the start, so it cannot crowd
            // the axis start.
            if (Math.Abs(labelStartValue - axisStartValue) < Math.Abs(margin)) {
                labelStartValue = labelStartValue + interval;
            }
            List<double> labelValueList = new List<double>();
            double currentLabelValue = labelStartValue;
            // Runs until the value reaches or passes the end in the direction of the step; a value
            // within half a step of the end is replaced by the end value itself.
            while (!(((interval > 0) && (currentLabelValue >= axisEndValue)) || ((interval < 0) && (currentLabelValue <= axisEndValue)))) {
                if (Math.Abs(axisEndValue - currentLabelValue) < Math.Abs(margin)) {
                    labelValueList.Insert(0, axisEndValue);
                    return labelValueList;
                }
                labelValueList.Insert(0, currentLabelValue);
                currentLabelValue = currentLabelValue + interval;
            }
            labelValueList.Insert(0, axisEndValue);
            return labelValueList;
        }
        /// <summary>
        /// Example: start 0, end 10, devision 4 gives a step of 2.5 and [10, 7.5, 5, 2.5]; a
        /// devision of 1 or less yields only axisEndValue.
        /// </summary>
        private static List<double> CreateFixedDevisionAxisLabelValueList(double axisStartValue, double axisEndValue, int devision) {
            List<double> tempList = new List<double>();
            double tempInterval = (axisEndValue - axisStartValue) / devision;
            tempList.Add(axisEndValue);
            for (int i = 1; i < devision; i++) {
                tempList.Add(axisEndValue - (i * tempInterval));
            }
            return tempList;
        }
    }

}
