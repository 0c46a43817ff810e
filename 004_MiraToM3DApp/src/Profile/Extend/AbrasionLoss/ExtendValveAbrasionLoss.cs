/*
 * Measures valve wear on a profile as the greatest distance between a sampled height and a
 * reference line through two picked points, searched only within a chosen X range. The public
 * constructor runs this calculation once, in a single unit taken from GetAdjustedUnit. It keeps
 * the raw distance, the reference line and the measurement segment. CalcDisplayValue turns the raw
 * distance into the micrometre value that is shown, and SetCalibration runs it again when units
 * change. CreateXmlElement and FromXml save and restore the stored values without recomputing
 * them, while the label is assigned once and then compared with a snapshot to report edits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using MiraTo.D2Model;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;
    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.Common.FileIO;
    using MiraTo.M3DApp.Common.DataPersister;
    using MiraTo.M3DApp.Profile.ChartDrawing;
    using MiraTo.M3DApp.Profile.Extend.Persister;
    using MiraTo.M3DUI.Profile.Extend.AbrasionLoss;

    /// <summary>
    /// バルブ摩耗計算結果です。
    /// </summary>
    public class ExtendValveAbrasionLoss : IExtendProfileResult
    {
        /// <summary>
        /// 内部で使用している元データ
        /// </summary>
        private readonly ProfileResult sourceProfile = null;

        /// <summary>
        /// エクスポート用に確定したか否か。
        /// </summary>
        private bool pointed = false;

        /// <summary>
        /// ラベル情報
        /// </summary>
        private ChartLabelData label = null;

        /// <summary>
        /// 編集有無判定用ラベル情報
        /// </summary>
        private ChartLabelData srcLabel = null;

        /// <summary>
        /// Units currently applied to the source profile's XY and Z calibrations; SetCalibration
        /// compares against them to skip work when nothing changed.
        /// </summary>
        private CalibrationUnit unitXY;
        private CalibrationUnit unitZ;

        /// <summary>
        /// Wear value for display, in micrometres as chosen by GetAbrasionUnit; CalcDisplayValue
        /// rebuilds it from abrasionLossSrc.
        /// </summary>
        MeasurementValue abrasionLoss;

        /// <summary>
        /// Unit in which the calculation ran; abrasionLossSrc, abrasionLossLineSrc and
        /// referenceLineSrc are all expressed in it, and it is saved with them.
        /// </summary>
        CalibrationUnit unitCalc;

        /// <summary>
        /// Raw wear distance in unitCalc, kept unchanged across calibration changes so each display
        /// value is converted from this original rather than from an earlier conversion.
        /// </summary>
        MeasurementValue abrasionLossSrc;
        /// <summary>
        /// Segment from the farthest profile point towards the reference line, in unitCalc
        /// coordinates.
        /// </summary>
        private MiraTo.D2Model.Roi.LineRoiD abrasionLossLineSrc;
        /// <summary>
        /// Reference line through the two picked points, in unitCalc coordinates.
        /// </summary>
        private LinearFunction referenceLineSrc;

        /// <summary>
        /// 新規オブジェクトのコンストラクタ
        /// </summary>
        /// <param name="sourceProfile"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        public ExtendValveAbrasionLoss(ProfileResult sourceProfile,
            PointD point1, PointD point2, double pos1, double pos2)
        {
            this.sourceProfile = sourceProfile;
            this.unitXY = sourceProfile.XYCalibration.Unit;
            this.unitZ = sourceProfile.ZCalibration.Unit;

            string unitString;
            // One unit is picked for both axes, because the distance below mixes X positions and
            // heights; unitString is its display text.
            Calibration.GetAdjustedUnit(sourceProfile.XYCalibration, sourceProfile.ZCalibration,
                out unitCalc, out unitString);

            ProfileResult calcProfile = null;
            // The casts force a reference comparison, bypassing any == overload on Calibration;
            // when one object serves both axes no conversion is done, otherwise a cloned profile
            // with cloned calibrations is converted to unitCalc, leaving the source profile
            // untouched.
            if (((object)sourceProfile.XYCalibration) != ((object)sourceProfile.ZCalibration))
            {
                calcProfile = (ProfileResult)this.sourceProfile.Clone();
                Calibration xyCalib = this.sourceProfile.XYCalibration.Clone();
                Calibration zCalib = this.sourceProfile.ZCalibration.Clone();
                xyCalib.Convert(unitCalc);
                zCalib.Convert(unitCalc);
                calcProfile.SetCalibration(xyCalib, zCalib);

                // Picked points are converted per axis, X from the XY unit and Y from the Z unit,
                // to match the converted profile.
                point1 = new PointD(Calibration.Convert(point1.X, sourceProfile.XYCalibration.Unit, unitCalc),
                    Calibration.Convert(point1.Y, sourceProfile.ZCalibration.Unit, unitCalc));
                point2 = new PointD(Calibration.Convert(point2.X, sourceProfile.XYCalibration.Unit, unitCalc),
                    Calibration.Convert(point2.Y, sourceProfile.ZCalibration.Unit, unitCalc));
                // Range limits are X positions, so only the XY unit applies to them.
                pos1 = Calibration.Convert(pos1, sourceProfile.XYCalibration.Unit, unitCalc);
                pos2 = Calibration.Convert(pos2, sourceProfile.XYCalibration.Unit, unitCalc);
            }
            else
            {
                calcProfile = this.sourceProfile;
            }

            this.referenceLineSrc = new LinearFunction(point1, point2);

            // Orders the range so pos1 and pos2 may come either way round, e.g. pos1 = 5 and pos2
            // = 2 give left = 2 and right = 5.
            double left = pos1 <= pos2 ? pos1 : pos2;
            double right = pos1 <= pos2 ? pos2 : pos1;

            int startIndex;
            int endIndex;

            // Widens the start so its sample lies at or left of left: with samples every 0.5 and
            // left = 2.4, an index landing on X = 2.5 steps back to the sample at 2.0; the widened
            // index must still fall inside AveHeightList.
            startIndex = calcProfile.XToIndex(left);
            startIndex = calcProfile.IndexToX(startIndex) > left ? startIndex - 1 : startIndex;

            // Likewise widens the end so its sample lies at or right of right, bracketing the
            // range on both sides so the edge cases below can interpolate.
            endIndex = calcProfile.XToIndex(right);
            endIndex = calcProfile.IndexToX(endIndex) < right ? endIndex + 1 : endIndex;

            // The search starts at the first bracketed sample, using AveHeightList as the height
            // at each index.
            int index = startIndex;
            PointD point = new PointD(calcProfile.IndexToX(index), calcProfile.AveHeightList[index]);
            double distance = this.referenceLineSrc.GetDistance(point);

            // Keeps the sample farthest from the reference line; the strict comparison keeps the
            // earliest index on ties.
            for (int i = startIndex + 1; i <= endIndex; i++)
            {
                PointD tempPoint = new PointD(calcProfile.IndexToX(i), calcProfile.AveHeightList[i]);
                double tempDis = this.referenceLineSrc.GetDistance(tempPoint);

                if (distance < tempDis)
                {
                    distance = tempDis;
                    index = i;
                    point.X = tempPoint.X;
                    point.Y = tempPoint.Y;
                }
            }

            // If the farthest sample is the widened one left of the range, its height is
            // interpolated at X = left along the segment to the next sample and the distance is
            // taken again, so the measured point lies inside the range.
            if (point.X < left)
            {
                PointD backPoint = new PointD(calcProfile.IndexToX(index + 1),
                    calcProfile.AveHeightList[index + 1]);
                LinearFunction backLine = new LinearFunction(point, backPoint);
                point.X = left;
                point.Y = backLine.Calc(left);
                distance = this.referenceLineSrc.GetDistance(point);
            }

            // The same at the right edge, interpolating towards the previous sample at X = right.
            if (point.X > right)
            {
                PointD backPoint = new PointD(calcProfile.IndexToX(index - 1),
                    calcProfile.AveHeightList[index - 1]);
                LinearFunction backLine = new LinearFunction(point, backPoint);
                point.X = right;
                point.Y = backLine.Calc(right);
                distance = this.referenceLineSrc.GetDistance(point);
            }

            // The distance is already in unitCalc, so it is labelled with unitString from
            // GetAdjustedUnit.
            this.abrasionLossSrc = new MeasurementValue(distance, unitString);
            // For a sloped reference line the segment runs from the point to the foot of the
            // perpendicular on that line.
            if (referenceLineSrc.Slope != 0)
            {
                LinearFunction g2 = referenceLineSrc.GetVerticalLine(point);
                PointD crossPoint = g2.GetIntersectionD(this.referenceLineSrc);
                this.abrasionLossLineSrc = new MiraTo.D2Model.Roi.LineRoiD(point, crossPoint);
            }
            else
            {
                // For a horizontal reference line the segment is vertical, drawn upward from the
                // point by the measured distance.
                PointD endPoint = new PointD(point.X, point.Y + distance);
                this.abrasionLossLineSrc = new MiraTo.D2Model.Roi.LineRoiD(point, endPoint);
            }

            // 算出された単位を求める。
            CalcDisplayValue(sourceProfile.XYCalibration, sourceProfile.ZCalibration);

            // The label stays unset here; the figure assigns a default label later through the
            // Label setter.
            this.label = null;
        }

        /// <summary>
        /// 再編集用のコンストラクタ
        /// </summary>
        /// <param name="sourceProfile"></param>
        /// <param name="measValue"></param>
        /// <param name="abrationLossLine"></param>
        /// <param name="referenceLine"></param>
        /// <param name="unit"></param>
        /// <param name="label"></param>
        private ExtendValveAbrasionLoss(ProfileResult sourceProfile, MeasurementValue measValue,
            MiraTo.D2Model.Roi.LineRoiD abrationLossLine, LinearFunction referenceLine, CalibrationUnit unit,
            ChartLabelData label)
        {
            // Stored results are taken as saved, without recalculation; only the display value is
            // rebuilt for the profile's current calibrations.
            this.sourceProfile = sourceProfile;
            this.unitXY = sourceProfile.XYCalibration.Unit;
            this.unitZ = sourceProfile.ZCalibration.Unit;
            this.unitCalc = unit;
            this.referenceLineSrc = referenceLine;
            this.abrasionLossSrc = measValue;
            this.abrasionLossLineSrc = abrationLossLine;
            CalcDisplayValue(sourceProfile.XYCalibration, sourceProfile.ZCalibration);
            // Going through the setter also snapshots the label, so IsEdited starts out false.
            this.Label = label;
        }

        public string Name
        {
            get
            {
                return AbrasionLossResource.ResultNameValveAbrasionLoss;
            }
        }

        /// <summary>
        /// 元となる輪郭
        /// </summary>
        public ProfileResult SourceProfile
        {
            get { return this.sourceProfile; }
        }

        /// <summary>
        /// エクスポート情報に追加されれば<see langword="true"/>を追加されていなければ<see langword="false"/>を返します。
        /// </summary>
        public bool Pointed
        {
            get
            {
                return this.pointed;
            }
            set
            {
                this.pointed = value;
            }
        }

        public CalibrationUnit CalculateUnit
        {
            get { return this.unitCalc; }
        }
        /// <summary>
        /// Display value in micrometres; it changes with SetCalibration, unlike the raw value
        /// written to XML.
        /// </summary>
        public MeasurementValue AbrasionLoss
        {
            get { return this.abrasionLoss; }
        }
        public LinearFunction ReferenceLine
        {
            get { return this.referenceLineSrc; }
        }
        public MiraTo.D2Model.Roi.LineRoiD AbrasionLossLine
        {
            get { return this.abrasionLossLineSrc; }
        }

        /// <summary>
        /// ラベル情報を取得または設定します。
        /// </summary>
        public ChartLabelData Label
        {
            get { return this.label; }
            set
            {
                // The label can be set only once and a second assignment throws, so the snapshot
                // in srcLabel always belongs to the label in use.
                if (this.label != null)
                {
                    throw new InvalidOperationException();
                }

                this.label = value;
                // Snapshot copy that IsEdited compares against and ResetEditFlag refreshes.
                this.srcLabel = this.label.Clone();
            }
        }

        #region IExtendProfileResult メンバー

        /// <summary>
        /// 編集されていれば<see langword="true"/>を編集されていなければ<see langword="false"/>を返します。
        /// </summary>
        public bool IsEdited
        {
            get
            {
                // Only the label is compared, since the other stored values have no setters.
                return (!label.IsSameValue(this.srcLabel));
            }
        }

        /// <summary>
        /// XML形式で保存可能であることを示す値を取得します。<see langword="true"/>を返します。
        /// </summary>
        public bool IsXmlSerializable
        {
            get { return true; }
        }

        public static DprRestorer DprRestorer
        {
            // Pairs the element-name check with FromXml so a restorer can recognise and rebuild
            // this result from saved data.
            get { return new DprRestorer(CheckXmlElement, FromXml); }
        }

        #endregion

        /// <summary>
        /// Returns the same text as GetAbrasionUnit: micrometres, worded by the Z calibration's
        /// UnitDisplayString.
        /// </summary>
        public static string GetAbrasionUnitString(Calibration xyCalib, Calibration zCalib)
        {
            CalibrationUnit calcUnit = CalibrationUnit.Micrometer;
            return zCalib.UnitDisplayString.GetDisplayString(Calibration.ParseToD3ViewerCalibUnit(calcUnit));
        }
        /// <param name="xyCalib"></param>
        /// <param name="zCalib"></param>
        /// <param name="unit"></param>
        /// <param name="unitString"></param>
        public static void GetAbrasionUnit(Calibration xyCalib, Calibration zCalib, out CalibrationUnit unit,
            out string unitString)
        {
            // The display unit is fixed at micrometres whatever calibrations are passed; only the
            // wording comes from zCalib.
            unit = CalibrationUnit.Micrometer;
            unitString = zCalib.UnitDisplayString.GetDisplayString(Calibration.ParseToD3ViewerCalibUnit(unit));
        }

        /// <summary>
        /// 依存関係がある<see cref="IExtendProfileResult"/>であるか判定を行います。
        /// </summary>
        /// <param name="_result"></param>
        /// <returns>摩耗量は依存関係がある事がない為常に<see langword="false"/>を返す</returns>
        public bool IsDepended(IExtendProfileResult _result)
        {
            return false;
        }

        /// <param name="newXYCalib"></param>
        /// <param name="newZCalib"></param>
        public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
        {
            // Nothing is done when both units are unchanged; otherwise the display value is
            // rebuilt first, then the new calibrations are applied to the source profile and
            // remembered.
            if (newXYCalib.Unit == this.unitXY && newZCalib.Unit == this.unitZ)
            {
                return;
            }
            CalcDisplayValue(newXYCalib, newZCalib);
            this.sourceProfile.SetCalibration(newXYCalib, newZCalib);
            this.unitXY = newXYCalib.Unit;
            this.unitZ = newZCalib.Unit;
        }

        /// <summary>
        /// ※未処理
        /// </summary>
        /// <param name="newXYCoordinate"></param>
        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
        {
        }

        /// <summary>
        /// Element and attribute names of the saved form; FromXml reads back with the same names,
        /// so renaming any of them stops existing saved data from loading.
        /// </summary>
        private const string ElementName = "ValveAbrLoss";

        private const string ElementID = "ID";

        private const string ElementCalcUnit = "Unit";
        private const string ElementMeasValue = "Value";

        private const string ElementMeasLine = "MeasLine";

        private const string AttrMeasStart = "start";

        private const string AttrMeasEnd = "end";

        private const string ElementRefLine = "RefLine";

        private const string AttrRefLineSlope = "a";

        private const string AttrRefLineIntercept = "b";

        private const string ElementLabel = "Label";

        /// <summary>
        /// XmlオブジェクトにシリアライズするためのXmlElement要素を作成します。
        /// </summary>
        /// <param name="_xmlDocument"></param>
        /// <param name="_resultIDTable"></param>
        /// <returns></returns>
        public XmlElement CreateXmlElement(XmlDocument _xmlDocument,
            Dictionary<IExtendProfileResult, Guid> _resultIDTable)
        {
            XmlSerializeElement element = new XmlSerializeElement(_xmlDocument, ElementName);

            // The ID comes from the caller's table, which must already hold this result; FromXml
            // puts the same ID back into its own table.
            element.AddValue(ElementID, _resultIDTable[this]);
            // The unit is saved by enum name and parsed back with Enum.Parse in FromXml.
            element.AddValue(ElementCalcUnit, this.unitCalc.ToString());

            // The raw value in unitCalc is saved rather than the display value, which the
            // restoring constructor rebuilds from the calibrations.
            MeasurementValueXmlSerializer.Serialize(element.CreateChild(ElementMeasValue), this.abrasionLossSrc);
            MeasurementValueLabelXmlSerializer.Serialize(element.CreateChild(ElementLabel), this.label);

            XmlSerializeElement measLinecreator = element.CreateChild(ElementMeasLine);
            measLinecreator.SetAttribute(AttrMeasStart, DataParser.ParseString(this.abrasionLossLineSrc.Start));
            measLinecreator.SetAttribute(AttrMeasEnd, DataParser.ParseString(this.abrasionLossLineSrc.End));

            XmlSerializeElement lineCreator = element.CreateChild(ElementRefLine);
            // The reference line is saved as slope and intercept and rebuilt with the matching
            // LinearFunction constructor.
            lineCreator.SetAttribute(AttrRefLineSlope, DataParser.ParseString(this.referenceLineSrc.Slope));
            lineCreator.SetAttribute(AttrRefLineIntercept, DataParser.ParseString(this.referenceLineSrc.Intercept));

            // The source profile is nested inside this element so FromXml can restore it with
            // DprFilePersister.DeserializeProfile.
            XmlSerializeElement profileElement = DprFilePersister.CreateProfileElement(this.sourceProfile, _xmlDocument);

            element.AppendChild(profileElement);

            return element.XmlElement;
        }

        /// <summary>
        /// 編集有無フラグをリセットします。
        /// </summary>
        public void ResetEditFlag()
        {
            // Retakes the snapshot only when the label has changed, so IsEdited reads false
            // afterwards.
            if (!this.srcLabel.IsSameValue(this.label))
            {
                this.srcLabel = this.label.Clone();
            }
        }

        /// <summary>
        /// 表示(測定)用にキャリブレーションを計算します。
        /// </summary>
        /// <param name="newXYCalib"></param>
        /// <param name="newZCalib"></param>
        private void CalcDisplayValue(Calibration newXYCalib, Calibration newZCalib)
        {
            CalibrationUnit unit;
            string unitString;

            GetAbrasionUnit(newXYCalib, newZCalib, out unit, out unitString);

            // A calculation already in micrometres is reused as is; otherwise the raw value is
            // converted from unitCalc to micrometres and given the display text for that unit.
            if (unit == this.unitCalc)
            {
                // 算出時と高さ単位が同じ
                this.abrasionLoss = this.abrasionLossSrc;
            }
            else
            {
                this.abrasionLoss = new MeasurementValue(
                    Calibration.Convert(this.abrasionLossSrc.Value, this.unitCalc, unit), unitString);
            }
            return;
        }

        /// <summary>
        /// XmlElementが<see cref="ExtendValveAbrasionLoss"/>を復元可能なものか判定します。
        /// </summary>
        /// <param name="_xmlElement"></param>
        /// <returns></returns>
        private static bool CheckXmlElement(XmlElement _xmlElement)
        {
            // Recognition is by element name only.
            return _xmlElement.Name == ElementName;
        }

        /// <summary>
        /// XmlElementから<see cref="ExtendValveAbrasionLoss"/>を復元します。
        /// </summary>
        /// <param name="_xmlElement"></param>
        /// <param name="_idResultTable"></param>
        /// <param name="_data"></param>
        /// <returns></returns>
        private static ExtendValveAbrasionLoss FromXml(XmlElement _xmlElement,
            Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data)
        {
            XmlSerializeElement element = new XmlSerializeElement(_xmlElement);
            Guid guid = element.GetGuid(ElementID);
            string calcUnit = element.GetString(ElementCalcUnit);
            // Reverses the enum-name form written by CreateXmlElement; an unknown name makes
            // Enum.Parse throw.
            CalibrationUnit unit = (CalibrationUnit)Enum.Parse(typeof(CalibrationUnit), calcUnit);
            MeasurementValue measValue = MeasurementValueXmlSerializer.Deserialize(
                element.GetFirstChild(ElementMeasValue));
            ChartLabelData label = MeasurementValueLabelXmlSerializer.Deserialize(
                element.GetFirstChild(ElementLabel));

            XmlSerializeElement measLineElement = element.GetFirstChild(ElementMeasLine);
            PointD measLineStart = DataParser.ParsePointD(measLineElement.GetAttribute(AttrMeasStart));
            PointD measLineEnd = DataParser.ParsePointD(measLineElement.GetAttribute(AttrMeasEnd));
            MiraTo.D2Model.Roi.LineRoiD abrasionLossLine = new MiraTo.D2Model.Roi.LineRoiD(
                measLineStart, measLineEnd);

            XmlSerializeElement lineElement = element.GetFirstChild(ElementRefLine);
            double slope = lineElement.GetDoubleAttribute(AttrRefLineSlope);
            double intercept = lineElement.GetDoubleAttribute(AttrRefLineIntercept);
            LinearFunction referenceLine = new LinearFunction(slope, intercept);

            // The profile nested by CreateXmlElement is read back with the viewer data passed in.
            ProfileResult sourceProfile = DprFilePersister.DeserializeProfile(element, _data);
            ExtendValveAbrasionLoss rslt = new ExtendValveAbrasionLoss(
                sourceProfile, measValue, abrasionLossLine, referenceLine, unit, label);
            // Registers the restored result under its saved ID in the shared table, overwriting
            // any earlier entry with that ID.
            _idResultTable[guid] = rslt;
            return rslt;
        }
    }
}
