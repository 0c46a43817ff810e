/*
 * Measures the distance between two position results on a profile. The horizontal part is the X
 * difference in the XY calibration unit, the vertical part is the Y difference in the Z
 * calibration unit, and the normal distance is their hypotenuse in the unit given by
 * Calibration.GetAdjustedUnit. CreateXmlElement and FromXml save and restore the measurement,
 * referring to the two positions by Guid through ID tables, so the positions must already be in
 * those tables. SetCalibration converts the stored distances and label points when the calibration
 * changes, and label setters raise an edit flag that ResetEditFlag clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Distance
{
    /// <summary>
    /// Depends on two position results and keeps its own source profile, whose calibration decides
    /// the units of every distance.
    /// </summary>
    public class ExtendDistance : IExtendProfileResult
    {
        public enum TriangleTypes
        {
            None,
            BottomRight,
            BottomLeft,
            TopRight,
            TopLeft
        };
        public enum DragedDistance
        {
            None,
            IsNormalDistance,
            IsVerticalDistance,
            IsHorizontalDistance
        }

        /// <summary>
        /// These strings are the XML element names that CreateXmlElement writes and FromXml reads,
        /// so changing one stops files written with the old name from loading.
        /// </summary>
        private const string Element_Distance = "Distance";
        private const string Element_ID = "ID";
        private const string Element_Position1 = "Position1";
        private const string Element_Position2 = "Position2";
        private const string Element_IsNormal = "IsNormal";
        private const string Element_IsHorizontal = "IsHorizontal";
        private const string Element_IsVertical = "IsVertical";
        private const string Element_NolmalLabelPoint = "NolmalLabelPoint";
        private const string Element_HorizontalLabelPoint = "HorizontalLabelPoint";
        private const string Element_VerticalLabelPoint = "VerticalLabelPoint";

        /// <summary>
        /// Holds the calibration the distances are currently expressed in; SetCalibration reads it
        /// as the old unit before replacing it, so it is not readonly.
        /// </summary>
        private Calibration xyCalib, zCalib;
        private readonly IPositionProfileResult position1;
        private readonly IPositionProfileResult position2;
        private MeasurementValue normalDistance;
        private MeasurementValue horizontalDistance;
        private MeasurementValue verticalDistance;
        /// <summary>
        /// This field and the triangle, measure, drag and pointed fields are only stored and
        /// exposed here; CreateXmlElement does not write them, so they are at their defaults after
        /// FromXml.
        /// </summary>
        private bool isNormalDistanceReverse;
        private readonly bool isNormalDistance;
        private readonly bool isHorizontalDistance;
        private readonly bool isVerticalDistance;
        private TriangleTypes triangleType;
        private Int32 normalDistanceMeasure;
        private Int32 horizontalDistanceMeasure;
        private Int32 verticalDistanceMeasure;
        private DragedDistance isDrag;
        private readonly ProfileResult sourceResult;
        private bool pointed;
        private bool isEdited;

        /// <summary>
        /// _sourceResult must not be null, because its calibrations are read for the units before
        /// any field is set.
        /// </summary>
        public ExtendDistance(IPositionProfileResult _position1, IPositionProfileResult _position2,
            bool _isNormalDistance, bool _isHorizontalDistance, bool _isVerticalDistance, ProfileResult _sourceResult)
        {
            this.position1 = _position1;
            this.position2 = _position2;

            PointF p1 = this.position1.Position;
            PointF p2 = this.position2.Position;

            CalibrationUnit horizontalUnit;
            string horizontalUnitString;
            ExtendDistance.GetHorizontalUnit(_sourceResult.XYCalibration, _sourceResult.ZCalibration,
                out horizontalUnit,out horizontalUnitString);
            // Horizontal and vertical parts are absolute differences, so swapping the two
            // positions gives the same values; e.g. p1 (1,2) and p2 (4,6) give 3 and 4.
            this.horizontalDistance = new MeasurementValue(Math.Abs(p1.X - p2.X), horizontalUnitString);
             
            CalibrationUnit verticalUnit;
            string verticalUnitString;
            ExtendDistance.GetVerticalUnit(_sourceResult.XYCalibration, _sourceResult.ZCalibration,
                out verticalUnit, out verticalUnitString);
            this.verticalDistance = new MeasurementValue(Math.Abs(p1.Y - p2.Y), verticalUnitString);
            
            CalibrationUnit normalUnit;
            string normalUnitString;
            ExtendDistance.GetNormalUnit(_sourceResult.XYCalibration, _sourceResult.ZCalibration, 
                out normalUnit, out normalUnitString);
            // Both parts are brought into the normal unit before squaring, because horizontal and
            // vertical may come from different calibrations.
            double horizontalUnit_normalUnit = this.horizontalDistance.Value;
            double verticalUnit_normalUnit = this.verticalDistance.Value;
            // Conversion is skipped when the units already match; with p1 (1,2), p2 (4,6) and one
            // shared unit, the normal distance is sqrt(9+16) = 5.
            if (horizontalUnit != normalUnit)
            {
                horizontalUnit_normalUnit = Calibration.Convert(horizontalUnit_normalUnit, horizontalUnit, normalUnit);
            }
            if (verticalUnit != normalUnit)
            {
                verticalUnit_normalUnit = Calibration.Convert(verticalUnit_normalUnit, verticalUnit, normalUnit);
            }
            this.normalDistance = new MeasurementValue(Math.Sqrt( Math.Pow(horizontalUnit_normalUnit, 2) +
                Math.Pow(verticalUnit_normalUnit, 2) ), normalUnitString);
             
            this.isNormalDistance = _isNormalDistance;
            this.isHorizontalDistance = _isHorizontalDistance;
            this.isVerticalDistance = _isVerticalDistance;

            // Calibrations are copied from the source result so that SetCalibration can later tell
            // what unit the current values are in.
            this.sourceResult = _sourceResult;

            this.xyCalib = this.sourceResult.XYCalibration;
            this.zCalib = this.sourceResult.ZCalibration;
        }

        public ProfileResult SourceProfile
        {
            get { return this.sourceResult; }
        }

        public IPositionProfileResult Position1
        {
            get { return this.position1; }
        }

        public IPositionProfileResult Position2
        {
            get { return this.position2; }
        }

        public MeasurementValue NormalDistance
        {
            get { return this.normalDistance; }
        }

        public MeasurementValue HorizontalDistance
        {
            get { return this.horizontalDistance; }
        }

        public MeasurementValue VerticalDistance
        {
            get { return this.verticalDistance; }
        }

        /// <summary>
        /// Set and read by callers only; nothing in this class changes it.
        /// </summary>
        public bool IsNormalDistanceReverse
        {
            get { return isNormalDistanceReverse; }
            set { isNormalDistanceReverse = value; }
        }

        public bool IsNormalDistance
        {
            get { return this.isNormalDistance; }
        }

        public bool IsHorizontalDistance
        {
            get { return this.isHorizontalDistance; }
        }

        public bool IsVerticalDistance
        {
            get { return this.isVerticalDistance; }
        }

        /// <summary>
        /// Normal Distance Label position.
        /// </summary>
        private PointF normalDistanceLabelPoint = PointF.Empty;
        /// <summary>
        /// The setter marks the result as edited only when the value really changes, so assigning
        /// the same point leaves IsEdited alone.
        /// </summary>
        public PointF NormalDistanceLabelPoint
        {
            get { return normalDistanceLabelPoint; }
            set
            {
                if (normalDistanceLabelPoint != value) isEdited = true;
                normalDistanceLabelPoint = value;
            }
        }
        /// <summary>
        /// Horizontal Distance Label position.
        /// </summary>
        private PointF horizontalDistanceLabelPoint = PointF.Empty;
        /// <summary>
        /// Same change-only edit marking as the normal label point.
        /// </summary>
        public PointF HorizontalDistanceLabelPoint
        {
            get { return horizontalDistanceLabelPoint; }
            set
            {
                if (horizontalDistanceLabelPoint != value) isEdited = true;
                horizontalDistanceLabelPoint = value;
            }
        }
        /// <summary>
        /// Vertical Distance Label position.
        /// </summary>
        private PointF verticalDistanceLabelPoint = PointF.Empty;
        /// <summary>
        /// Same change-only edit marking as the normal label point.
        /// </summary>
        public PointF VerticalDistanceLabelPoint
        {
            get { return verticalDistanceLabelPoint; }
            set
            {
                if (verticalDistanceLabelPoint != value) isEdited = true;
                verticalDistanceLabelPoint = value;
            }
        }

        public int NormalDistanceMeasure
        {
            get { return normalDistanceMeasure; }
            set { normalDistanceMeasure = value; }
        }

        public int HorizontalDistanceMeasure
        {
            get { return horizontalDistanceMeasure; }
            set { horizontalDistanceMeasure = value; }
        }

        public int VerticalDistanceMeasure
        {
            get { return verticalDistanceMeasure; }
            set { verticalDistanceMeasure = value; }
        }

        public TriangleTypes TriangleType { 
            get { return triangleType; } 
            set { triangleType = value; }      
        }
        public DragedDistance IsDrag { 
            get { return isDrag; }
            set { isDrag = value; } 
        }

        public bool Pointed
        {
            get { return pointed; }
            set { pointed = value; }
        }

        public string Name
        {
            get { return MeasurementResultNames.ExtendDistance; }
        }

        /// <summary>
        /// Becomes true through any label setter that changes a point and stays true until
        /// ResetEditFlag. SetCalibration writes the label fields directly and does not set it.
        /// </summary>
        public bool IsEdited
        {
            get { return this.isEdited; }
        }

        public bool IsXmlSerializable
        {
            get { return true; }
        }

        /// <summary>
        /// A new restorer is built on each read, pairing the element-name check with the factory
        /// that rebuilds the object.
        /// </summary>
        public static DprRestorer DprRestorer
        {
            get
            {
                return new DprRestorer(ExtendDistance.CheckXmlElement, ExtendDistance.FromXml);
            }
        }


        /// <summary>
        /// Horizontal values take the unit and unit text of the XY calibration; zCalib is passed
        /// only to keep the three helpers alike.
        /// </summary>
        public static string GetHorizontalUnitString(Calibration xyCalib, Calibration zCalib)
        {
            CalibrationUnit unit;
            string unitString;
            GetHorizontalUnit(xyCalib, zCalib, out unit, out unitString);
            return unitString;
        }
        private static void GetHorizontalUnit(Calibration xyCalib, Calibration zCalib,
            out CalibrationUnit unit, out string unitString)
        {
            unit = xyCalib.Unit;
            unitString = xyCalib.UnitString;
        }

        /// <summary>
        /// Vertical values take the unit and unit text of the Z calibration.
        /// </summary>
        public static string GetVerticalUnitString(Calibration xyCalib, Calibration zCalib)
        {
            CalibrationUnit unit;
            string unitString;
            GetVerticalUnit(xyCalib, zCalib, out unit, out unitString);
            return unitString;
        }
        private static void GetVerticalUnit(Calibration xyCalib, Calibration zCalib,
            out CalibrationUnit unit, out string unitString)
        {
            unit = zCalib.Unit;
            unitString = zCalib.UnitString;
        }

        /// <summary>
        /// The normal distance uses the unit that Calibration.GetAdjustedUnit picks from both
        /// calibrations, which is also the unit the constructor converts both parts into.
        /// </summary>
        public static string GetNormalUnitString(Calibration xyCalib, Calibration zCalib)
        {
            CalibrationUnit unit;
            string unitString;
            GetNormalUnit(xyCalib, zCalib, out unit, out unitString);
            return unitString;
        }
        private static void GetNormalUnit(Calibration xyCalib, Calibration zCalib, 
            out CalibrationUnit unit ,out string unitString)
        {
            Calibration.GetAdjustedUnit(xyCalib, zCalib, out unit, out unitString);
        }

        /// <summary>
        /// Compares by reference with the two positions, so a copy of a position that is a
        /// different object does not count.
        /// </summary>
        public bool IsDepended(IExtendProfileResult _result)
        {
            return (_result == this.position1) || (_result == this.position2);
        }

        /// <summary>
        /// Only elements named "Distance" are taken by FromXml.
        /// </summary>
        private static bool CheckXmlElement(System.Xml.XmlElement _xmlElement)
        {
            return _xmlElement.Name == Element_Distance;
        }
        /// <summary>
        /// Rebuilds the measurement from its saved element. The distances are not stored and are
        /// recomputed by the constructor from the positions and the restored source profile.
        /// </summary>
        private static ExtendDistance FromXml(System.Xml.XmlElement _xmlElement,
            Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data)
        {
            XmlSerializeElement element = new XmlSerializeElement(_xmlElement);

            Guid id = element.GetGuid(Element_ID);

            Guid position1ID = element.GetGuid(Element_Position1);
            // The positions must already be restored into _idResultTable; a missing Guid throws
            // KeyNotFoundException, and a result that is not a position fails the cast.
            IPositionProfileResult position1 = (IPositionProfileResult)_idResultTable[position1ID];

            Guid position2ID = element.GetGuid(Element_Position2);
            IPositionProfileResult position2 = (IPositionProfileResult)_idResultTable[position2ID];

            bool isNormalDistance = element.GetBoolean(Element_IsNormal);
            bool isHorizontalDistance = element.GetBoolean(Element_IsHorizontal);
            bool isVerticalDistance = element.GetBoolean(Element_IsVertical);

            PointF normalDistanceLabelPoint = element.GetPointF(Element_NolmalLabelPoint);
            PointF horizontalDistanceLabelPoint = element.GetPointF(Element_HorizontalLabelPoint);
            PointF verticalDistanceLabelPoint = element.GetPointF(Element_VerticalLabelPoint);

            // The source profile is read back from the child that CreateXmlElement appended, so
            // its calibration here sets the units of the recomputed distances.
            ProfileResult sourceResult = DprFilePersister.DeserializeProfile(element, _data);

            ExtendDistance distance = new ExtendDistance(position1, position2,
                isNormalDistance, isHorizontalDistance, isVerticalDistance, sourceResult);
            // Going through the setters marks the restored object as edited whenever a saved point
            // differs from PointF.Empty, until ResetEditFlag is called.
            distance.NormalDistanceLabelPoint = normalDistanceLabelPoint;
            distance.HorizontalDistanceLabelPoint = horizontalDistanceLabelPoint;
            distance.VerticalDistanceLabelPoint = verticalDistanceLabelPoint;
            // Registers this result under its saved Guid so results restored later can refer to
            // it.
            _idResultTable[id] = distance;

            return distance;
        }
        /// <summary>
        /// _resultIDTable must hold this object and both positions, or the lookups throw
        /// KeyNotFoundException.
        /// </summary>
        public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable)
        {
            XmlSerializeElement element =
                new XmlSerializeElement(_xmlDocument, Element_Distance);

            element.AddValue(Element_ID, _resultIDTable[this]);

            element.AddValue(Element_Position1, _resultIDTable[this.position1]);
            element.AddValue(Element_Position2, _resultIDTable[this.position2]);
             
            element.AddValue(Element_IsNormal, this.isNormalDistance);
            element.AddValue(Element_IsHorizontal, this.isHorizontalDistance);
            element.AddValue(Element_IsVertical, this.isVerticalDistance);

            element.AddValue(Element_NolmalLabelPoint, this.normalDistanceLabelPoint);
            element.AddValue(Element_HorizontalLabelPoint, this.horizontalDistanceLabelPoint);
            element.AddValue(Element_VerticalLabelPoint, this.verticalDistanceLabelPoint);
            
            // The source profile is nested as a child element, which FromXml passes to
            // DprFilePersister.DeserializeProfile to read it back.
            XmlSerializeElement profileElement = DprFilePersister.CreateProfileElement(sourceResult, _xmlDocument);
            element.AppendChild(profileElement);

            return element.XmlElement;
        }

        public void ResetEditFlag()
        {
            this.isEdited = false;
        }

        public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
        {
            // Returns early only when both calibrations are equal, so the values and label points
            // are not converted again.
            if (this.xyCalib.Equals(newXYCalib) && this.zCalib.Equals(newZCalib))
            {
                return;
            }

            // Each distance is converted from its old unit to its new one instead of being
            // recomputed from the positions; e.g. a horizontal 2.0 in an old XY unit becomes its
            // value in the new XY unit, and the unit text is replaced with it.
            CalibrationUnit oldHorizontalUnit, newHorizontalUnit;
            string oldHorizontalUnitString, newHorizontalUnitString;
            GetHorizontalUnit(this.xyCalib, this.zCalib, 
                out oldHorizontalUnit, out oldHorizontalUnitString);
            GetHorizontalUnit(newXYCalib, newZCalib,
                out newHorizontalUnit, out newHorizontalUnitString);
            this.horizontalDistance =
                new MeasurementValue(Calibration.Convert(this.horizontalDistance.Value, 
                    oldHorizontalUnit, newHorizontalUnit), newHorizontalUnitString);

            CalibrationUnit oldVerticalUnit, newVerticalUnit;
            string oldVerticalUnitString , newVerticalUnitString;
            GetVerticalUnit(this.xyCalib, this.zCalib, 
                out oldVerticalUnit, out oldVerticalUnitString);
            GetVerticalUnit(newXYCalib, newZCalib,
                out newVerticalUnit , out newVerticalUnitString);
            this.verticalDistance =
                new MeasurementValue(Calibration.Convert(this.verticalDistance.Value,
                    oldVerticalUnit, newVerticalUnit), newVerticalUnitString);

            CalibrationUnit oldNormalUnit , newNormalUnit;
            string oldNormalUnitString, newNormalUnitString;
            GetNormalUnit(this.xyCalib, this.zCalib, 
                out oldNormalUnit, out oldNormalUnitString);
            GetNormalUnit(newXYCalib, newZCalib,
                out newNormalUnit, out newNormalUnitString);
            this.normalDistance =
                new MeasurementValue(Calibration.Convert(this.normalDistance.Value,
                    oldNormalUnit, newNormalUnit), newNormalUnitString);

            // Label points are kept in the adjusted unit, so both of their coordinates are
            // converted between the old and new adjusted units.
            CalibrationUnit oldDistanceLableUnit;
            oldDistanceLableUnit = Calibration.GetAdjustedUnit(xyCalib, zCalib);

            CalibrationUnit newDistanceLableUnit;
            newDistanceLableUnit = Calibration.GetAdjustedUnit(newXYCalib, newZCalib);

            // Both Z intercepts are expressed in the new adjusted unit before comparing. If the
            // old intercept is 0 and the new one is 5 in the same unit, zOffset is 5, and every
            // label Y moves up by 5 while X does not move.
            float zOffset = 0.0f;
            double oldZIntercept = Calibration.Convert(this.zCalib.Intercept, this.zCalib.Unit, newDistanceLableUnit);
            double newZIntercept = Calibration.Convert(newZCalib.Intercept, newZCalib.Unit, newDistanceLableUnit);
            if (oldZIntercept != newZIntercept)
            {
                zOffset += (float)(newZIntercept - oldZIntercept) ;
            }

            // The locations of the labels are revised.
            this.normalDistanceLabelPoint.X = (float)Calibration.Convert(normalDistanceLabelPoint.X, oldDistanceLableUnit, newDistanceLableUnit);
            this.normalDistanceLabelPoint.Y = (float)Calibration.Convert(normalDistanceLabelPoint.Y, oldDistanceLableUnit, newDistanceLableUnit) + zOffset;

            this.horizontalDistanceLabelPoint.X = (float)Calibration.Convert(horizontalDistanceLabelPoint.X, oldDistanceLableUnit, newDistanceLableUnit);
            this.horizontalDistanceLabelPoint.Y = (float)Calibration.Convert(horizontalDistanceLabelPoint.Y, oldDistanceLableUnit, newDistanceLableUnit) + zOffset;

            this.verticalDistanceLabelPoint.X = (float)Calibration.Convert(verticalDistanceLabelPoint.X, oldDistanceLableUnit, newDistanceLableUnit);
            this.verticalDistanceLabelPoint.Y = (float)Calibration.Convert(verticalDistanceLabelPoint.Y, oldDistanceLableUnit, newDistanceLableUnit) + zOffset;


            // The source profile is moved to the new calibration as well, so a later save and
            // FromXml build the distances in the same units as now.
            this.sourceResult.SetCalibration(newXYCalib, newZCalib);

            // Replaced last because every Get*Unit call and intercept read above needs the old
            // calibration as the source unit.
            this.xyCalib = newXYCalib;
            this.zCalib = newZCalib;
        }

        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
        {

        }
    }
}
