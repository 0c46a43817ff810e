/*
 * Represents a circle measured on a profile line: its radius, center and label positions, plus
 * optional inside and outside radii whose difference is kept as the circulality (区間幅) value. Both
 * calibrations come from the source profile. SetCalibration later converts every stored length
 * into the new unit and moves Y values by the change of Z intercept. CreateXmlElement writes a
 * "Circle" element, and FromXml reads the same layout back; FromXml is reached through the
 * DprRestorer pair with CheckXmlElement. Changing either label point sets the edit flag until
 * ResetEditFlag clears it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.D3Viewer.Core;
using System.Xml;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    /// <summary>
    /// 拡張円形状
    /// </summary>
    public class ExtendCircle : IPositionProfileResult, IExtendProfileResult, IProfileBasedResult, IMeasurementResult, ILineProfileResult
    {
        private const string Element_Circle = "Circle";
        private const string Element_ID = "ID";
        private const string Element_Radius = "Radius";
        private const string Element_Center = "Center";
        private const string Element_RadiusLabelPoint = "LabelPoint";
        private const string Element_LineAngle = "LineAngle";
        private const string Element_Circulality = "Circulality";
        private const string Element_OutsideRadius = "OutsideRadius";
        private const string Element_InsideRadius = "InsideRadius";
        /// <summary>
        /// Shares the text "LabelPoint" with Element_RadiusLabelPoint. The two never clash, because
        /// the radius one is written on the Circle element and this one on its Circulality child.
        /// </summary>
        private const string Element_CirculalityLabelPoint = "LabelPoint";

        /// <summary>
        /// Replaced only in SetCalibration, which first converts the stored lengths from the unit
        /// these give into the new one.
        /// </summary>
        private Calibration        xyCalib;                     // XYラインキャリブレーション
        private Calibration        zCalib;                      // Zラインキャリブレーション
        private MeasurementValue   radius;                      // 半径
        private PointF             center;                      // 中心点
        private PointF             radiusLabelPoint;            // 半径テキスト表示座標
        /// <summary>
        /// Serialized together with the circle, and SetCalibration passes the new calibrations on
        /// to it as well.
        /// </summary>
        private readonly ProfileResult sourceResult;            // 半径・区間幅算出元の結果
        private bool               pointed;                     // ポイントしているかどうか
        /// <summary>
        /// The center passed through MakeAdjustedPoint with the current calibrations. It is
        /// recomputed in the constructor and at the end of SetCalibration, after the calibrations
        /// are replaced.
        /// </summary>
        private PointF             position;                    // 中心点（μm座標系）位置
        /// <summary>
        /// MeasurementValue.Empty when no inside and outside radii were measured. Its IsEmpty check
        /// decides whether those radii are serialized, converted, drawn and hit-tested.
        /// </summary>
        private MeasurementValue   circulality;                 // 区間幅
        /// <summary>
        /// NaN until the circulality constructor sets them; only meaningful while circulality is
        /// not empty.
        /// </summary>
        private double             insideRadius;                // 内半径
        private double             outsideRadius;               // 外半径
        private PointF             circulalityLabelPoint;       // 区間幅テキスト表示座標

        /// <summary>
        /// Set only by the label point setters when the value actually changes; the unit conversion
        /// in SetCalibration does not set it.
        /// </summary>
        private bool               isEdited;                    // 保存後編集が行われたかどうか

        /// <summary>
        /// The radius gets the unit string derived from both calibrations of the source profile,
        /// which is dereferenced at once and so cannot be null. Circulality starts empty and the
        /// inside/outside radii start as NaN, so this form describes a plain circle.
        /// </summary>
        public ExtendCircle( double _radius, PointF _center, ProfileResult _sourceProfile )
        {
            this.xyCalib    = _sourceProfile.XYCalibration;
            this.zCalib     = _sourceProfile.ZCalibration;
            this.radius = new MeasurementValue( _radius, GetUnitString( xyCalib, zCalib ) );
            this.sourceResult = _sourceProfile;
            this.center   = _center;
            this.position = ExtendProfileUtility.MakeAdjustedPoint( this.center, this.xyCalib, this.zCalib );
            this.circulality = MeasurementValue.Empty;
            this.insideRadius  = double.NaN;
            this.outsideRadius = double.NaN;
            this.circulalityLabelPoint = PointF.Empty;
        }

        /// <summary>
        /// Runs the plain constructor first, then stores both radii and sets circulality to outside
        /// minus inside, in the radius unit. For example, outside 12.5 and inside 10.0 give a
        /// circulality of 2.5.
        /// </summary>
        public ExtendCircle( double _radius, double _insideRadius, double _outsideRadius,
                PointF _center, ProfileResult _sourceProfile ) :
            this( _radius, _center, _sourceProfile )
        {
            this.insideRadius  = _insideRadius;
            this.outsideRadius = _outsideRadius;
            this.circulality
                = new MeasurementValue( _outsideRadius - _insideRadius,
                                        GetUnitString( xyCalib, zCalib ) );
        }

        public ProfileResult SourceProfile
        {
            get
            {
                return this.sourceResult;
            }
        }

        /// <summary>
        /// 中心点
        /// </summary>
        public PointF Center
        {
            get
            {
                return this.center;
            }
        }

        /// <summary>
        /// 半径
        /// </summary>
        public MeasurementValue Radius
        {
            get
            {
                return this.radius;
            }
        }

        #region IExtendProfileResult メンバ

        /// <summary>
        /// ポイントしているかどうか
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
        /// 計測結果名
        /// </summary>
        public string Name
        {
            get
            {
                return MeasurementResultNames.ExtendCircle;
            }
        }

        /// <summary>
        /// 半径計測結果テキストの基準位置
        /// </summary>
        public PointF Position
        {
            get
            {
                return this.position;
            }
        }

        /// <summary>
        /// 半径計測結果テキスト表示座標
        /// </summary>
        public PointF RadiusLabelPoint
        {
            get
            {
                return this.radiusLabelPoint;
            }
            set
            {
                // Assigning the same point leaves the edit flag unchanged; only a real move marks
                // the result as edited.
                if ( this.radiusLabelPoint != value )
                {
                    this.isEdited = true;
                }
                this.radiusLabelPoint = value;
            }
        }

        /// <summary>
        /// 中心点のキャリブレーション単位
        /// </summary>
        public CalibrationUnit Unit
        {
            // Computed on every read from the current calibrations, so it follows SetCalibration
            // without a stored copy.
            get
            {
                return GetUnit( xyCalib, zCalib );
            }
        }

        /// <summary>
        /// 区間幅
        /// </summary>
        public MeasurementValue Circulality
        {
            get
            {
                return this.circulality;
            }
        }

        /// <summary>
        /// 内半径
        /// </summary>
        public double InsideRadius
        {
            get
            {
                return this.insideRadius;
            }
        }

        /// <summary>
        /// 外半径
        /// </summary>
        public double OutsideRadius
        {
            get
            {
                return this.outsideRadius;
            }
        }

        /// <summary>
        /// 区間幅テキスト表示座標
        /// </summary>
        public PointF CirculalityLabelPoint
        {
            get
            {
                return this.circulalityLabelPoint;
            }
            set
            {
                if ( this.circulalityLabelPoint != value )
                {
                    this.isEdited = true;
                }
                this.circulalityLabelPoint = value;
            }
        }

        /// <summary>
        /// 保存後編集が行われたかどうか
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return this.isEdited;
            }
        }

        /// <summary>
        /// XMLシリアライズ可能かどうか
        /// </summary>
        public bool IsXmlSerializable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 復元クラスを返す
        /// </summary>
        public static DprRestorer DprRestorer
        {
            get
            {
                // Returns a new restorer on each read, pairing the element-name test
                // CheckXmlElement with the reader FromXml.
                return new DprRestorer( CheckXmlElement, FromXml );
            }
        }

        #endregion // IExtendProfileResult メンバ

        /// <summary>
        /// キャリブレーションのユニットの文字列を取得する
        /// </summary>
        public static string GetUnitString( Calibration xyCalib, Calibration zCalib )
        {
            // Both public GetUnit forms call the private overload and keep only one of its two
            // outputs.
            CalibrationUnit unit;
            string unitString;
            GetUnit( xyCalib, zCalib, out unit, out unitString );
            return unitString;
        }

        /// <summary>
        /// キャリブレーションのユニットを取得する
        /// </summary>
        public static CalibrationUnit GetUnit( Calibration xyCalib, Calibration zCalib )
        {
            CalibrationUnit unit;
            string unitString;
            GetUnit( xyCalib, zCalib, out unit, out unitString );
            return unit;
        }

        private static void GetUnit( Calibration xyCalib, Calibration zCalib,
                              out CalibrationUnit unit, out string unitString )
        {
            // Calibration.GetAdjustedUnit yields the unit and its display string from the XY and Z
            // calibrations taken together.
            Calibration.GetAdjustedUnit( xyCalib, zCalib, out unit, out unitString );
        }

        /// <summary>
        /// 依存するか調べる
        /// </summary>
        public bool IsDepended( IExtendProfileResult _result )
        {
            // Returns false for every argument.
            return false;
        }

        private static bool CheckXmlElement( XmlElement _xmlElement )
        {
            // Matches by element name only, the same name that CreateXmlElement writes.
            return _xmlElement.Name == Element_Circle;
        }

        /// <summary>
        /// Reads back the layout written by CreateXmlElement and rebuilds the source profile
        /// through DprFilePersister. Whether a Circulality value exists picks the constructor, so
        /// an element without it yields a plain circle with NaN radii. Label points go through the
        /// public setters. A restored circle therefore reports IsEdited true whenever a label point
        /// differs from the default PointF, until ResetEditFlag is called.
        /// </summary>
        private static ExtendCircle FromXml( XmlElement _xmlElement, Dictionary<Guid,IExtendProfileResult> _idResultTable,
                                             D3ViewerData _data )
        {
            XmlSerializeElement xmlElement = new XmlSerializeElement( _xmlElement );
            Guid id = xmlElement.GetGuid( Element_ID );
            double radius = xmlElement.GetDouble( Element_Radius );
            PointF center = xmlElement.GetPointF( Element_Center );
            ProfileResult source = DprFilePersister.DeserializeProfile( xmlElement, _data );

            ExtendCircle result;
            if ( !( xmlElement.ExistsValue( Element_Circulality ) ) )
            {
                result = new ExtendCircle( radius, center, source );
                result.RadiusLabelPoint = xmlElement.GetPointF( Element_RadiusLabelPoint );
            }
            else
            {
                XmlSerializeElement circulalityElement = xmlElement.GetFirstChild( Element_Circulality );
                double outsideRadius = circulalityElement.GetDouble( Element_OutsideRadius );
                double insideRadius = circulalityElement.GetDouble( Element_InsideRadius );
                result = new ExtendCircle( radius, insideRadius, outsideRadius, center, source );
                result.RadiusLabelPoint = xmlElement.GetPointF( Element_RadiusLabelPoint );
                result.CirculalityLabelPoint
                    = circulalityElement.GetPointF( Element_CirculalityLabelPoint );
            }
            // The indexer overwrites any earlier entry with the same ID instead of throwing.
            _idResultTable[id] = result;

            return result;
        }

        /// <summary>
        /// Writes ID, radius value, center, radius label point, line angle, an optional Circulality
        /// child and finally the source profile element. _resultIDTable must already hold this
        /// result, or the indexer throws KeyNotFoundException.
        /// </summary>
        public XmlElement CreateXmlElement( XmlDocument _xmlDocument,
                                     Dictionary<IExtendProfileResult,Guid> _resultIDTable )
        {
            XmlSerializeElement xmlElement = new XmlSerializeElement( _xmlDocument, Element_Circle );
            xmlElement.AddValue( Element_ID, _resultIDTable[this] );
            xmlElement.AddValue( Element_Radius, this.radius.Value );
            xmlElement.AddValue( Element_Center, this.center );
            xmlElement.AddValue( Element_RadiusLabelPoint, this.radiusLabelPoint );
            xmlElement.AddValue( Element_LineAngle, 0 );
            // The child is written only for a measured circulality; FromXml uses its presence to
            // choose the constructor.
            if ( !( this.circulality.IsEmpty ) )
            {
                XmlSerializeElement circulalityElement
                    = new XmlSerializeElement( _xmlDocument, Element_Circulality );
                // Only the two radii are stored; the circulality value itself is recomputed from
                // them when loaded.
                circulalityElement.AddValue( Element_OutsideRadius, this.outsideRadius );
                circulalityElement.AddValue( Element_InsideRadius, this.insideRadius );
                circulalityElement.AddValue( Element_CirculalityLabelPoint, this.circulalityLabelPoint );
                xmlElement.AppendChild( circulalityElement );
            }
            XmlSerializeElement profileElement
                = DprFilePersister.CreateProfileElement( this.sourceResult, _xmlDocument );
            xmlElement.AppendChild( profileElement );

            return xmlElement.XmlElement;
        }

        /// <summary>
        /// キャリブレーションをセットする
        /// </summary>
        public void SetCalibration( Calibration newXYCalib, Calibration newZCalib )
        {
            // Equal calibrations change nothing, so the method returns before any conversion and
            // leaves all values untouched.
            if ( this.xyCalib.Equals( newXYCalib ) && this.zCalib.Equals( newZCalib ) )
            {
                return;
            }

            // ユニットを調べる
            CalibrationUnit oldUnit = GetUnit( this.xyCalib, this.zCalib );
            // The old unit must be read before the fields are replaced at the end, since GetUnit
            // works from the stored calibrations.
            CalibrationUnit newUnit;
            string newUnitString;
            ExtendCircle.GetUnit( newXYCalib, newZCalib,
                        out newUnit, out newUnitString );

            // 半径を再計算する
            double convertedRadius
                = Calibration.Convert( this.radius.Value, oldUnit, newUnit );
            // The radius is a length, so it is only rescaled and gets no intercept shift. For
            // example, if Convert maps one old unit to 1000 new ones, 5 becomes 5000 with the new
            // unit string.
            this.radius = new MeasurementValue( convertedRadius, newUnitString );

            // 移動量を計算
            float shift = 0.0f;
            // Both Z intercepts are first converted into the new unit so they can be compared, and
            // their difference moves every Y coordinate. For example, intercepts of 2 and 3 after
            // conversion give a shift of +1.
            double oldIntercept
                = Calibration.Convert( this.zCalib.Intercept, this.zCalib.Unit, newUnit );
            double newIntercept
                = Calibration.Convert( newZCalib.Intercept, newZCalib.Unit, newUnit );
            if ( oldIntercept != newIntercept )
            {
                shift += (float)( newIntercept - oldIntercept );
            }
            // X values are only rescaled. Y values are rescaled and then shifted, for the center
            // and both label points alike.
            this.center.X = (float)Calibration.Convert(
                                        this.center.X, oldUnit, newUnit );
            this.center.Y = (float)Calibration.Convert(
                                        this.center.Y, oldUnit, newUnit ) + shift;
            this.radiusLabelPoint.X = (float)Calibration.Convert(
                                        this.radiusLabelPoint.X, oldUnit, newUnit );
            this.radiusLabelPoint.Y = (float)Calibration.Convert(
                                        this.radiusLabelPoint.Y, oldUnit, newUnit ) + shift;
            // The source profile is converted too, before the fields change, so it stays on the
            // same calibration as the circle.
            this.sourceResult.SetCalibration( newXYCalib, newZCalib );
            this.xyCalib  = newXYCalib;
            this.zCalib   = newZCalib;
            // Position must be rebuilt after the fields are replaced, because MakeAdjustedPoint
            // reads the new calibrations.
            this.position = ExtendProfileUtility.MakeAdjustedPoint( this.center, this.xyCalib, this.zCalib );

            // すでに計算済み区間幅を再計算する
            if ( !( this.circulality.IsEmpty ) )
            {
                // Inside and outside radii are lengths and get no shift. The circulality is then
                // recomputed from the converted radii rather than converted on its own.
                this.insideRadius
                    = Calibration.Convert( this.insideRadius, oldUnit, newUnit );
                this.outsideRadius
                    = Calibration.Convert( this.outsideRadius, oldUnit, newUnit );
                this.circulalityLabelPoint.X = (float)Calibration.Convert(
                                            this.circulalityLabelPoint.X, oldUnit, newUnit );
                this.circulalityLabelPoint.Y = (float)Calibration.Convert(
                                            this.circulalityLabelPoint.Y, oldUnit, newUnit ) + shift;
                this.circulality
                    = new MeasurementValue( ( this.outsideRadius - this.insideRadius ),
                                            newUnitString );
            }
        }

        /// <summary>
        /// XY座標をセットする
        /// </summary>
        public void SetXYCoordinate( ImageCoordinateData newXYCoordinate )
        {
        }

        /// <summary>
        /// 編集フラグをクリアする
        /// </summary>
        public void ResetEditFlag()
        {
            this.isEdited = false;
        }
    }
}
