/*
 * Holds a circularity result measured on a profile line: fitted radius, inside and outside radii,
 * center, label position and the source profile. The circularity value is the outside radius minus
 * the inside radius. The result saves itself to an XML element with the source profile nested as a
 * child, and is rebuilt through the check and restore delegates that DprRestorer pairs.
 * SetCalibration rescales every length and position when the profile's calibration changes,
 * shifting heights by any change in the Z intercept. Setting LabelPoint to a new value raises an
 * edited flag that ResetEditFlag clears.
 */
namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;
    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.Common.FileIO;
    using MiraTo.M3DApp.Profile.Extend.Circle;
    using MiraTo.M3DApp.Profile.Extend.Persister;

    /// <summary>
    /// 円断面計測結果。
    /// </summary>
    public class ExtendVelteTroCirculality : IExtendVelteTroCirculality
    {
        #region private
        #region xml要素名
        /// <summary>要素名：円度</summary>
        private const string Element_Circulity = "VelteTroCirculality";

        /// <summary>要素名：ID</summary>
        private const string Element_ID = "ID";

        /// <summary>要素名：半径</summary>
        private const string Element_Radius = "Radius";

        /// <summary>要素名：内半径</summary>
        private const string Element_InsideRadius = "InsideRadius";

        /// <summary>要素名：外半径</summary>
        private const string Element_OutsideRadius = "OutsideRadius";

        /// <summary>要素名：中心</summary>
        private const string Element_Center = "Center";

        /// <summary>要素名：ラベル位置</summary>
        private const string Element_LabelPoint = "LabelPoint";
        #endregion

        /// <summary>XY座標変換式。</summary>
        private Calibration xyCalib;

        /// <summary>Z座標変換式。</summary>
        private Calibration zCalib;

        /// <summary>円度。</summary>
        private MeasurementValue circulality;

        /// <summary>半径</summary>
        private double radius;

        /// <summary>内半径</summary>
        private double insideRadius;

        /// <summary>外半径</summary>
        private double outsideRadius;

        /// <summary>中心位置。</summary>
        private PointF center;

        /// <summary>ラベル位置</summary>
        private PointF labelPoint;

        /// <summary>元となる断面線輪郭線</summary>
        private readonly MiraTo.D3Measurement.Profile.ProfileResult sourceResult;

        /// <summary>ポイント中かどうか。</summary>
        private bool pointed;

        /// <summary>ラベル位置。</summary>
        private PointF position;

        /// <summary>編集済みかどうか。</summary>
        private bool isEdited;
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_radius">半径</param>
        /// <param name="_insideRadius">内半径</param>
        /// <param name="_outsideRadius">外半径</param>
        /// <param name="_center">代表位置</param>
        /// <param name="_sourceProfile">輪郭線</param>
        public ExtendVelteTroCirculality(double _radius, double _insideRadius, double _outsideRadius, PointF _center, MiraTo.D3Measurement.Profile.ProfileResult _sourceProfile)
            : this(_radius, _insideRadius, _outsideRadius, _center, new PointF(_center.X, (float)(_center.Y + _outsideRadius)), _sourceProfile)
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_radius">半径</param>
        /// <param name="_insideRadius">内半径</param>
        /// <param name="_outsideRadius">外半径</param>
        /// <param name="_center">代表位置</param>
        /// <param name="_labelPoint">ラベル位置</param>
        /// <param name="_sourceProfile">輪郭線</param>
        private ExtendVelteTroCirculality(double _radius, double _insideRadius, double _outsideRadius, PointF _center, PointF _labelPoint, MiraTo.D3Measurement.Profile.ProfileResult _sourceProfile)
        {
            // Calibrations come from the source profile, and SetCalibration later compares against
            // them. The public constructor places the label at the center's X, one outside radius
            // above it; e.g. center (10,2) with outside radius 5.3 gives (10,7.3).
            this.xyCalib = _sourceProfile.XYCalibration;
            this.zCalib = _sourceProfile.ZCalibration;
            this.radius = _radius;
            this.insideRadius = _insideRadius;
            this.outsideRadius = _outsideRadius;
            // For example, inside radius 4.8 and outside radius 5.3 give a circularity of 0.5,
            // labelled with a unit string built from both calibrations.
            this.circulality = new MeasurementValue(_outsideRadius - _insideRadius, ExtendCircle.GetUnitString(this.xyCalib, this.zCalib));
            this.sourceResult = _sourceProfile;

            this.center = _center;
            this.labelPoint = _labelPoint;

            // Position is derived from the center and the calibrations and is recomputed whenever
            // SetCalibration changes them.
            this.position = ExtendProfileUtility.MakeAdjustedPoint(this.center, this.xyCalib, this.zCalib);
        }

        /// <summary>
        /// 元となる断面線輪郭線。
        /// </summary>
        public MiraTo.D3Measurement.Profile.ProfileResult SourceProfile
        {
            get { return this.sourceResult; }
        }

        /// <summary>
        /// 中心位置。
        /// </summary>
        public PointF Center
        {
            get { return this.center; }
        }

        /// <summary>
        /// 円度。
        /// </summary>
        public MeasurementValue Circulality
        {
            get { return this.circulality; }
        }

        /// <summary>
        /// 半径
        /// </summary>
        public double Radius
        {
            get { return this.radius; }
        }

        /// <summary>
        /// 内半径
        /// </summary>
        public double InsideRadius
        {
            get { return this.insideRadius; }
        }

        /// <summary>
        /// 外半径
        /// </summary>
        public double OutsideRadius
        {
            get { return this.outsideRadius; }
        }

        /// <summary>
        /// ポイント中かどうか。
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

        /// <summary>
        /// 結果名。
        /// </summary>
        public string Name
        {
            get { return MiraTo.M3DUI.Profile.Extend.VelteTro.VelteTroResource.ResultNameCirculality; }
        }

        /// <summary>
        /// ラベル位置。
        /// </summary>
        public PointF Position
        {
            get { return this.position; }
        }

        /// <summary>
        /// ラベルの移動表示位置。
        /// </summary>
        public PointF LabelPoint
        {
            get
            {
                return this.labelPoint;
            }

            set
            {
                // The flag is raised only when the value actually differs, so assigning the same
                // point leaves IsEdited unchanged.
                if (this.labelPoint != value)
                {
                    this.isEdited = true;
                }

                this.labelPoint = value;
            }
        }

        /// <summary>
        /// 単位
        /// </summary>
        public CalibrationUnit Unit
        {
            // The unit is derived from the current calibrations on each read, so it follows
            // SetCalibration.
            get { return ExtendCircle.GetUnit(this.xyCalib, this.zCalib); }
        }

        /// <summary>
        /// 編集されているかどうか。
        /// </summary>
        public bool IsEdited
        {
            get { return this.isEdited; }
        }

        /// <summary>
        /// xmlシリアライズ出来るかどうか。
        /// </summary>
        public bool IsXmlSerializable
        {
            get { return true; }
        }

        /// <summary>
        /// 復元種別。
        /// </summary>
        public static DprRestorer DprRestorer
        {
            // Each access builds a new restorer that pairs CheckXmlElement with FromXml.
            get { return new DprRestorer(new DprRestorer.CheckXmlElementDelegate(CheckXmlElement), new DprRestorer.FromXmlDelegate(FromXml)); }
        }

        /// <summary>
        /// 他の結果に依存しているかどうか。
        /// </summary>
        /// <param name="_result">結果</param>
        public bool IsDepended(IExtendProfileResult _result)
        {
            // Always false: this result depends on no other result.
            return false;
        }

        /// <summary>
        /// xml要素が対象かどうか。
        /// </summary>
        private static bool CheckXmlElement(XmlElement _xmlElement)
        {
            // Elements are matched by name only.
            return _xmlElement.Name == Element_Circulity;
        }

        /// <summary>
        /// Values are read back as stored, and the private constructor is used so the saved label
        /// point is kept rather than recomputed; a restored result starts unedited.
        /// </summary>
        private static ExtendVelteTroCirculality FromXml(XmlElement _xmlElement, Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data)
        {
            XmlSerializeElement element = new XmlSerializeElement(_xmlElement);

            Guid id = element.GetGuid(Element_ID);
            double radius = element.GetDouble(Element_Radius);
            double insideRadius = element.GetDouble(Element_InsideRadius);
            double outsideRadius = element.GetDouble(Element_OutsideRadius);
            PointF center = element.GetPointF(Element_Center);
            PointF labelPoint = element.GetPointF(Element_LabelPoint);

            // The source profile is rebuilt from the nested element with the viewer data.
            MiraTo.D3Measurement.Profile.ProfileResult sourceResult = DprFilePersister.DeserializeProfile(element, _data);

            ExtendVelteTroCirculality circulality = new ExtendVelteTroCirculality(radius, insideRadius, outsideRadius, center, labelPoint, sourceResult);
            // The indexer registers the result under its saved ID and overwrites any entry already
            // using that ID.
            _idResultTable[id] = circulality;

            return circulality;
        }

        /// <summary>
        /// XmlElementを作成。
        /// </summary>
        /// <param name="_xmlDocument">Xmlドキュメント</param>
        public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable)
        {
            XmlSerializeElement lineElement = new XmlSerializeElement(_xmlDocument, Element_Circulity);
            // The table must already contain this result; otherwise the indexer throws
            // KeyNotFoundException.
            lineElement.AddValue(Element_ID, _resultIDTable[this]);
            lineElement.AddValue(Element_Radius, this.radius);
            lineElement.AddValue(Element_InsideRadius, this.insideRadius);
            lineElement.AddValue(Element_OutsideRadius, this.outsideRadius);
            lineElement.AddValue(Element_Center, this.center);
            lineElement.AddValue(Element_LabelPoint, this.labelPoint);

            // The profile is appended as a child element so FromXml can rebuild it from this
            // element.
            XmlSerializeElement profileElement = DprFilePersister.CreateProfileElement(this.sourceResult, _xmlDocument);
            lineElement.AppendChild(profileElement);

            return lineElement.XmlElement;
        }

        /// <summary>
        /// 編集フラグをリセットする。
        /// </summary>
        public void ResetEditFlag()
        {
            this.isEdited = false;
        }

        /// <summary>
        /// キャリブレーションを変更する。
        /// </summary>
        /// <param name="newXYCalib">新XY座標変換式</param>
        /// <param name="newZCalib">新Z座標変換式</param>
        public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
        {
            // If both calibrations are unchanged, nothing is converted.
            if (this.xyCalib.Equals(newXYCalib) && this.zCalib.Equals(newZCalib))
            {
                return;
            }

            // The previous unit must be taken before the calibration fields are replaced below,
            // because every conversion goes from it to the new unit.
            CalibrationUnit prevUnit = ExtendCircle.GetUnit(this.xyCalib, this.zCalib);

            // 単位を決定
            CalibrationUnit aUnit;
            string aUnitString;
            // The new unit and its display string are chosen from both new calibrations together.
            MiraTo.D3Measurement.Calibration.GetAdjustedUnit(newXYCalib, newZCalib, out aUnit, out aUnitString);

            // 距離
            double distance = MiraTo.D3Measurement.Calibration.Convert(this.circulality.Value, prevUnit, aUnit);
            // The circularity value and all three radii are converted by unit only; Z offsets do
            // not apply to lengths.
            this.circulality = new MeasurementValue(distance, aUnitString);

            // 寸法
            this.radius = MiraTo.D3Measurement.Calibration.Convert(this.radius, prevUnit, aUnit);
            this.insideRadius = MiraTo.D3Measurement.Calibration.Convert(this.insideRadius, prevUnit, aUnit);
            this.outsideRadius = MiraTo.D3Measurement.Calibration.Convert(this.outsideRadius, prevUnit, aUnit);

            // 高さを計算
            float heightAdjust = 0;
            {
                // Zのオフセットがあった場合は、高さにプラス
                double prevZIntercept = MiraTo.D3Measurement.Calibration.Convert(this.zCalib.Intercept, this.zCalib.Unit, aUnit);
                // Both intercepts are expressed in the new unit, and their difference is added
                // only to heights; e.g. old intercept 0, new 2 in the same unit, turns center Y 3
                // into 5.
                double newZIntercept = MiraTo.D3Measurement.Calibration.Convert(newZCalib.Intercept, newZCalib.Unit, aUnit);
                if (prevZIntercept != newZIntercept)
                {
                    heightAdjust += (float)(newZIntercept - prevZIntercept);
                }
            }

            // 中心位置
            this.center.X = (float)MiraTo.D3Measurement.Calibration.Convert(this.center.X, prevUnit, aUnit);
            // X gets unit conversion only, while Y also gets the intercept shift.
            this.center.Y = (float)MiraTo.D3Measurement.Calibration.Convert(this.center.Y, prevUnit, aUnit) + heightAdjust;

            // ラベル位置
            PointF oldPoint = this.labelPoint;
            // PointF is a struct, so the label point is copied, changed and written back.
            // Assigning the field directly leaves IsEdited unchanged by recalibration.
            oldPoint.X = (float)MiraTo.D3Measurement.Calibration.Convert(oldPoint.X, prevUnit, aUnit);
            oldPoint.Y = (float)MiraTo.D3Measurement.Calibration.Convert(oldPoint.Y, prevUnit, aUnit) + heightAdjust;
            this.labelPoint = oldPoint;

            // 輪郭線
            this.sourceResult.SetCalibration(newXYCalib, newZCalib);

            // 変換式
            this.xyCalib = newXYCalib;
            // The new calibrations are stored before Position is rebuilt, because
            // MakeAdjustedPoint reads them.
            this.zCalib = newZCalib;
            this.position = ExtendProfileUtility.MakeAdjustedPoint(this.center, this.xyCalib, this.zCalib);
        }

        /// <summary>
        /// XY座標系を変更する。
        /// </summary>
        /// <param name="newXYCoordinate">新XY座標系</param>
        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
        {
        }
    }
}
