/*
 * Stores a ChartLabelData as three attributes: the location as text, and the X and Y units as enum
 * names. Deserialize reverses this and returns null on any failure.
 */
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Profile.ChartDrawing;
using System;

namespace MiraTo.M3DApp.Profile.Extend.Persister {
    /// <summary>
    /// 計測値ラベルをXmlSerializeElement型に変換するクラス
    /// </summary>
    public static class MeasurementValueLabelXmlSerializer {

        private const string AttrLocation = "pos";
        private const string AttrXUnit = "x_unit";
        private const string AttrYUnit = "y_unit";

        /// <summary>
        /// 計測値ラベルをXMLノードに変換する
        /// </summary>
        /// <param name="element">XMLノード</param>
        /// <param name="label">計測値ラベル</param>
        public static void Serialize(XmlSerializeElement element, ChartLabelData label) {
            element.SetAttribute(AttrLocation, DataParser.ParseString(label.Location));
            // ToString writes the enum member name, which Enum.Parse in Deserialize reads back.
            element.SetAttribute(AttrXUnit, label.XUnit.ToString());
            element.SetAttribute(AttrYUnit, label.YUnit.ToString());
        }

        /// <summary>
        /// XMLノードから計測値ラベルを復元する
        /// </summary>
        /// <param name="element">XMLノード</param>
        /// <returns>計測値ラベル</returns>
        public static ChartLabelData Deserialize(XmlSerializeElement element) {
            // Any failure, such as a missing attribute, an unknown unit name or a bad point
            // string, returns null instead of throwing, so callers must handle null.
            try {
                ChartLabelData label = new ChartLabelData {
                    Location = DataParser.ParsePointD(element.GetAttribute(AttrLocation)),
                    XUnit = (D3Measurement.CalibrationUnit)Enum.Parse(typeof(D3Measurement.CalibrationUnit), element.GetAttribute(AttrXUnit)),
                    YUnit = (D3Measurement.CalibrationUnit)Enum.Parse(typeof(D3Measurement.CalibrationUnit), element.GetAttribute(AttrYUnit))
                };
                return label;
            }catch {
                return null;
            }
        }
    }
}
