using System;
using System.Windows.Forms;

using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine {
    static class SimpleProfileResultTextUtility {

        /// <summary>
        /// Label text is the line number in brackets, e.g. "[3]"; the cast requires the result to
        /// be a SimpleProfileResult.
        /// </summary>
        public static string CreateTextString(IMeasurementResultText text) {
            SimpleProfileResult m = (SimpleProfileResult)text.Result;
            return String.Format("[{0}]", m.ProfileLine.LineNumber);
        }
    }
}
