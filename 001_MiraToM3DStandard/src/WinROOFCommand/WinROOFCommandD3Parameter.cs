/*
 * Holds the display settings of a 3D view and converts them to and from an XmlSerializeElement.
 * The settings cover display mode, Z scaling and range, view angle, zoom, position, resolution,
 * colours, palette, lighting, XY clipping, decimal digits and colour-guide placement. The loading
 * constructor reads each setting from a parent element, turning stored integer codes into enum
 * values and missing or invalid entries into "unset" markers. The parameterless constructor fills
 * in fixed defaults instead. SetXmlElement writes the same elements and attributes back, turning
 * each unset marker into an empty string or a sentinel number. Unset is NaN for doubles, -1 for
 * the zoom id, and null for the nullable enums and colours.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DStandard.WinROOFCommand
{
    internal class WinROOFCommandD3Parameter : ID3ViewCondition
    {
        /// <summary>
        /// These strings are the XML element and attribute names that the loading constructor reads
        /// and SetXmlElement writes. Renaming one changes the stored format, so settings saved
        /// under the old name would no longer be read. Attribute names such as "X", "Y" and "Z"
        /// repeat across angle, light and colour guide, but each is looked up on its own child
        /// element, so they do not clash.
        /// </summary>
        private const string DisplayMethodElement = "BrowseMode";               
        private const string ZRatioElement = "ZZoom";
        private const string ZRatioOptionElement = "ZZoomOption";
        private const string ZRangeElement = "ZRange";
        private const string ZRangeLowAttribute = "Lo";
        private const string ZRangeHiAttribute = "Hi";
        private const string ZRangeUnitAttribute = "Unit";        
        private const string ZAxisFixedElement = "ZAxisFixed";
        private const string AngleElement = "DispAngle";
        private const string AngleXAttribure = "X";
        private const string AngleYAttribure = "Y";
        private const string AngleZAttribure = "Z";
        private const string ZoomElement = "Zoom";
        private const string AngleZoomIdElement = "AngleZoomId";
        private const string FixedDisplayElement = "FixDisp";    
        private const string PositionElement = "DispPos";
        private const string PositionXAttribute = "x";
        private const string PositionYAttribute = "y";
        private const string ResolutionElement = "ResolutionIndex";        
        private const string DisplyaAxisElement = "DispAxis";          
        private const string BackcolorElement = "BackgroundColor";
        private const string AxisColorElement = "AxisColor";  
        private const string ColorRAttribute = "R";
        private const string ColorGAttribute = "G";
        private const string ColorBAttribute = "B";        
        private const string PseudoColorIndexElement = "SurfaceDrawingMethod";
        private const string SurfaceRealColorMixRatioElement = "SurfaceRealColorMixRatio";
        private const string LightElement = "Lighting";
        private const string LightEnableAttribute = "Enable";
        private const string LightXAttribute = "X";
        private const string LightYAttribute = "Y";
        private const string LightZAttribute = "Z";        
        private const string XYClippingElement = "DispRange";
        private const string XYClippingEnableAttribute = "Clip";
        private const string XYClippingLeftAttribute = "Left";
        private const string XYClippingRightAttribute = "Right";
        private const string XYClippingTopAttribute = "Top";
        private const string XYClippingBottomAttribute = "Bottom";
        private const string NumberOfDecimalDigitsElement = "Decimal";
        private const string ColorGuideElement = "ColorGuide";
        private const string ColorGuideXAttribute = "X";
        private const string ColorGuideYAttribute = "Y";
        private const string ColorGuideWidthAttribute = "Width";
        private const string ColorGuideHeightAttribute = "Height";
        private const string ColorGuideViewingWidthAttribute = "ViewingWidth";
        private const string ColorGuideViewingHeightAttribute = "ViewingHeight";


        /// <summary>
        /// Unset markers differ by type. A null enum or colour, a NaN double and a -1 zoom id each
        /// mean no value is stored. SetXmlElement checks for exactly these markers when deciding
        /// whether to write an empty value.
        /// </summary>
        private DisplayMethods? displayMethod;              
        private bool zRatioOption;
        private double zRatio;
        private double zRangeLow;
        private double zRangeHi;
        private CalibrationUnit zRangeUnit;        
        private bool zAxisFixed;
        private double angleX;
        private double angleY;
        private double angleZ;
        private double zoom;
        private int angleZoomId;
        private bool fixedModelView;
        private double positionX;
        private double positionY;
        /// <summary>
        /// The initializer runs before either constructor body. So when reading the colour guide
        /// fails in the loading constructor's catch block, this property stays Size.Empty while
        /// ColorGuideBounds is reset to null.
        /// </summary>
        public Size ColorGuideViewingSize { get; set; } = Size.Empty;
        private ResolutionIndex? resolution;       
        private bool displayAxis;
        private Color? backgroundColor;
        private Color? axisColor;
        private PseudoColorIndex? surfacePseudoColor;
        private double surfaceRealColorMixRatio;
        private bool lightEnable;
        private double lightX;
        private double lightY;
        private double lightZ;
        private bool xyClipping;
        private int xyClippingLeft;
        private int xyClippingRight;
        private int xyClippingTop;
        private int xyClippingBottom;
        private int numberOfDecimalDigits;


        /// <summary>
        /// Builds the settings from a stored element, one value at a time. The fallback argument
        /// passed to each getter decides what a missing value becomes: NaN, -1, 0 or the getter's
        /// own default where none is passed.
        /// </summary>
        public WinROOFCommandD3Parameter(XmlSerializeElement parentElement)
        {
            int displayMethodIndex = parentElement.GetInt32(DisplayMethodElement, -1);
            // Stored codes are 0 Surface, 1 Mesh (WireFrame) and 2 Map (Contour). Any other value, including the -1
            // default for a missing element, means no display method is chosen.
            switch (displayMethodIndex)
            {
                case 0:
                    this.displayMethod = DisplayMethods.Surface;
                    break;
                case 1:
                    this.displayMethod = DisplayMethods.WireFrame;
                    break;
                case 2:
                    this.displayMethod = DisplayMethods.Contour;
                    break;
                default:
                    this.displayMethod = null;
                    break;
            }
            // Only an exact 1 turns the option on. A 0, any other number, or the 0 fallback for a
            // missing element all give false.
            zRatioOption = parentElement.GetInt32(ZRatioOptionElement, 0) == 1;
            zRatio = parentElement.GetDouble(ZRatioElement, double.NaN);
            // A negative ratio is treated as unset: -2.5 becomes NaN and is later written back as
            // an empty value. NaN itself passes this test unchanged, because a comparison with NaN
            // is false.
            if (zRatio < 0)
            {
                zRatio = double.NaN;
            }
           
            zAxisFixed = parentElement.GetInt32(ZAxisFixedElement, 0) == 1;            
            // The low and high bounds are read with no fallback argument, unlike the angle and
            // position values below, so they never fall back to NaN here.
            XmlSerializeElement zRangeElement = parentElement.GetFirstChild(ZRangeElement);
            this.zRangeLow = zRangeElement.GetDoubleAttribute(ZRangeLowAttribute);
            this.zRangeHi = zRangeElement.GetDoubleAttribute(ZRangeHiAttribute);           
            string zunit = zRangeElement.GetAttribute(ZRangeUnitAttribute);
            // The unit is parsed only when the attribute has text. This constructor never assigns
            // Micrometer as the parameterless one does, so a missing or empty unit leaves the
            // field at the enum's default value. SetXmlElement writes the unit with ToString, so
            // the parser must accept enum names.
            if (!string.IsNullOrEmpty(zunit))
            {
                Calibration.TryParseUnit(zunit, out this.zRangeUnit);
            }
            XmlSerializeElement angleElement = parentElement.GetFirstChild(AngleElement);
            // Each angle falls back to NaN on its own, so a stored X with no Y gives angleX a
            // number and angleY NaN.
            this.angleX = angleElement.GetDoubleAttribute(AngleXAttribure, double.NaN);
            this.angleY = angleElement.GetDoubleAttribute(AngleYAttribure, double.NaN);
            this.angleZ = angleElement.GetDoubleAttribute(AngleZAttribure, double.NaN);
            this.zoom = parentElement.GetDouble(ZoomElement, double.NaN);
            // -1 marks "no id". SetXmlElement writes any negative id as an empty value.
            this.angleZoomId = parentElement.GetInt32(AngleZoomIdElement, -1);
            // Passes no fallback. Only a stored 1 makes the view fixed; everything else reads as
            // false.
            this.fixedModelView = parentElement.GetInt32(FixedDisplayElement) == 1;
            XmlSerializeElement positionElement = parentElement.GetFirstChild(PositionElement);
            this.positionX = positionElement.GetDoubleAttribute(PositionXAttribute, double.NaN);
            this.positionY = positionElement.GetDoubleAttribute(PositionYAttribute, double.NaN);
            // Codes 0, 1 and 2 map to Low, Middle and High and must match the codes in
            // SetXmlElement. Any other number, including the -1 fallback, leaves the resolution
            // null.
            int resolutionIndex = parentElement.GetInt32(ResolutionElement, -1);
            switch (resolutionIndex)
            {
                case 0:
                    this.resolution = ResolutionIndex.Low;
                    break;
                case 1:
                    this.resolution = ResolutionIndex.Middle;
                    break;
                case 2:
                    this.resolution = ResolutionIndex.High;
                    break;
                default:
                    this.resolution = null;
                    break;
            }
            this.displayAxis = parentElement.GetInt32(DisplyaAxisElement) == 1;

            XmlSerializeElement backcolorElement = parentElement.GetFirstChild(BackcolorElement);
            // Each channel falls back to -1, and a colour is kept only when all three channels are
            // non-negative. For example, R=0, G=0 with B missing gives B=-1 and so a null
            // background. FromArgb with three arguments produces an opaque colour.
            int r = backcolorElement.GetInt32Attribute(ColorRAttribute, -1);
            int g = backcolorElement.GetInt32Attribute(ColorGAttribute, -1);
            int b = backcolorElement.GetInt32Attribute(ColorBAttribute, -1);
            if (r >= 0 && g >= 0 && b >= 0)
            {
                this.backgroundColor = Color.FromArgb(r, g, b);
            }
            else
            {
                this.backgroundColor = null;
            }

            XmlSerializeElement axiscolorElement = parentElement.GetFirstChild(AxisColorElement);
            // Reuses r, g and b under the same all-three-present rule, now for the axis colour.
            r = axiscolorElement.GetInt32Attribute(ColorRAttribute, -1);
            g = axiscolorElement.GetInt32Attribute(ColorGAttribute, -1);
            b = axiscolorElement.GetInt32Attribute(ColorBAttribute, -1);
            if (r >= 0 && g >= 0 && b >= 0)
            {
                this.axisColor = Color.FromArgb(r, g, b);
            }
            else
            {
                this.axisColor = null;
            }
            int pseudoIndex = parentElement.GetInt32(PseudoColorIndexElement, -1);
            // Stored codes 0 to 3 map to Rainbow, Red, Blue and Mono; codes 4 to 9 name palettes
            // this viewer does not have and read as unset. Any other
            // number, including the -1 default for a missing element, leaves the palette unset
            // (null).
            switch (pseudoIndex)
            {
                case 0:
                    this.surfacePseudoColor = PseudoColorIndex.Rainbow;
                    break;
                case 1:
                    this.surfacePseudoColor = PseudoColorIndex.Red;
                    break;
                case 2:
                    this.surfacePseudoColor = PseudoColorIndex.Blue;
                    break;
                case 3: //grey
                    this.surfacePseudoColor = PseudoColorIndex.Mono;
                    break;
                default:
                    surfacePseudoColor = null;
                    break;
            }
            // NaN marks a missing mix ratio. No range check is applied to a stored value.
            this.surfaceRealColorMixRatio = parentElement.GetDouble(SurfaceRealColorMixRatioElement, double.NaN);

            XmlSerializeElement lightElement = parentElement.GetFirstChild(LightElement);
            // Lighting counts as enabled only for a stored 1. The light direction components fall
            // back to NaN independently.
            this.lightEnable = lightElement.GetInt32Attribute(LightEnableAttribute) == 1;
            this.lightX = lightElement.GetDoubleAttribute(LightXAttribute, double.NaN);
            this.lightY = lightElement.GetDoubleAttribute(LightYAttribute, double.NaN);
            this.lightZ = lightElement.GetDoubleAttribute(LightZAttribute, double.NaN);

            XmlSerializeElement xyClippingElement = parentElement.GetFirstChild(XYClippingElement);
            // The clipping flag is on only for a stored 1. The four edges are read with no
            // fallback argument, so they do not get the -1 the parameterless constructor uses.
            this.xyClipping = xyClippingElement.GetInt32Attribute(XYClippingEnableAttribute) == 1;
            this.xyClippingLeft = xyClippingElement.GetInt32Attribute(XYClippingLeftAttribute);
            this.xyClippingRight = xyClippingElement.GetInt32Attribute(XYClippingRightAttribute);
            this.xyClippingTop = xyClippingElement.GetInt32Attribute(XYClippingTopAttribute);
            this.xyClippingBottom = xyClippingElement.GetInt32Attribute(XYClippingBottomAttribute);
            // The digit count is taken as stored, with no range check and no fallback argument.
            this.numberOfDecimalDigits = parentElement.GetInt32(NumberOfDecimalDigitsElement);
            // The colour guide is read inside try so that a failure here does not abort the whole
            // load. On failure only ColorGuideBounds is reset, and ColorGuideViewingSize keeps its
            // Size.Empty initial value.
            try
            {
                XmlSerializeElement ColorGuidElement = parentElement.GetFirstChild(ColorGuideElement);
                int x1 = ColorGuidElement.GetInt32Attribute(ColorGuideXAttribute, -1);
                int y1 = ColorGuidElement.GetInt32Attribute(ColorGuideYAttribute, -1);
                int x2 = ColorGuidElement.GetInt32Attribute(ColorGuideWidthAttribute, 0);
                int y2 = ColorGuidElement.GetInt32Attribute(ColorGuideHeightAttribute, 0);
                int viewingwidth = ColorGuidElement.GetInt32Attribute(ColorGuideViewingWidthAttribute, 0);
                int viewingheight = ColorGuidElement.GetInt32Attribute(ColorGuideViewingHeightAttribute, 0);

                // A negative X or Y means no guide, which matches the -1 pair SetXmlElement writes
                // for null bounds. For example, X=10, Y=20, Width=100, Height=40,
                // ViewingWidth=640, ViewingHeight=480 gives the bounds Rectangle(10, 20, 100, 40)
                // and the viewing size Size(640, 480).
                if (x1 < 0 || y1 < 0)
                {
                    this.ColorGuideBounds = null;
                    this.ColorGuideViewingSize = Size.Empty;
                }
                else
                {
                    this.ColorGuideBounds = new Rectangle(x1, y1, x2, y2);
                    this.ColorGuideViewingSize = new Size(viewingwidth, viewingheight);
                }
            }
            catch
            {
                ColorGuideBounds = null;
            }
        }
        /// <summary>
        /// Defaults for a new setting. The axis is shown, the background is black, the axis is
        /// white, lighting is on, 3 decimal digits are used, the Z unit is Micrometer and the
        /// clipping edges are -1. Angle, zoom, position, light and mix ratio are NaN, and the enums
        /// and colour guide are null.
        /// </summary>
        public WinROOFCommandD3Parameter()
        {
            displayMethod = null;
            zRatioOption = false;
            zRatio = double.NaN;
            zAxisFixed = false;
            this.zRangeLow = 0;
            this.zRangeHi = 0;
            this.zRangeUnit = CalibrationUnit.Micrometer;
            this.angleX = double.NaN;
            this.angleY = double.NaN;
            this.angleZ = double.NaN;
            this.zoom = double.NaN;
            this.angleZoomId = -1;
            this.fixedModelView = false;
            this.positionX = double.NaN;
            this.positionY = double.NaN;
            this.resolution = null;
            this.displayAxis = true;
            this.backgroundColor = Color.Black;
            this.axisColor = Color.White;
            this.surfacePseudoColor = null;
            this.surfaceRealColorMixRatio = double.NaN;
            this.lightEnable = true;
            this.lightX = double.NaN;
            this.lightY = double.NaN;
            this.lightZ = double.NaN;
            this.xyClipping = false;
            this.xyClippingLeft = -1;
            this.xyClippingRight = -1;
            this.xyClippingTop = -1;
            this.xyClippingBottom = -1;
            this.numberOfDecimalDigits = 3;
            this.ColorGuideBounds = null;
            this.ColorGuideViewingSize = Size.Empty;
        }
        #region "Properties"
        /// <summary>
        /// The setter ignores null: assigning null keeps the previous display method. Only the
        /// constructors can leave this value null.
        /// </summary>
        public DisplayMethods? DisplayMethod 
        { 
            get { return displayMethod; }
            set { if (value.HasValue) { this.displayMethod = value.Value; } }
        }
        public bool ZRatioOption
        {
            get { return zRatioOption; }
            set { this.zRatioOption = value; }
        }
        public double ZRatio 
        { 
            get { return zRatio; }
            set { this.zRatio = value; }
        }
        public double ZRangeLow
        {
            get { return zRangeLow; }
            set { this.zRangeLow = value; }
        }
        public double ZRangeHi
        {
            get { return zRangeHi; }
            set { this.zRangeHi = value; }
        }
        public CalibrationUnit ZRangeUnit
        {
            get { return zRangeUnit; }
            set { this.zRangeUnit = value; }
        }
        public bool ZAxisFixed 
        { 
            get { return zAxisFixed; } 
            set { this.zAxisFixed = value; } 
        }
        public double AngleX 
        { 
            get { return angleX; } 
            set { this.angleX = value; } 
        }
        public double AngleY 
        { 
            get { return angleY; } 
            set { this.angleY = value; } 
        }
        public double AngleZ 
        { 
            get { return angleZ; } 
            set { this.angleZ = value; } 
        }
        public double Zoom 
        { 
            get { return zoom; } 
            set { this.zoom = value; } 
        }
        public int AngleZoomId 
        { 
            get { return angleZoomId; } 
            set { this.angleZoomId = value; } 
        }
        public bool FixedModelView 
        { 
            get { return fixedModelView; } 
            set { this.fixedModelView = value; } 
        }
        public double PositionX 
        { 
            get { return positionX; } 
            set { this.positionX = value; } 
        }
        public double PositionY 
        { 
            get { return positionY; } 
            set { this.positionY = value; } 
        }
        /// <summary>
        /// Like DisplayMethod, assigning null is ignored and the current resolution is kept.
        /// </summary>
        public ResolutionIndex? Resolution 
        {
            get { return resolution; }
            set { if (value.HasValue) { this.resolution = value.Value; } }
        }
        public bool DisplayAxis
        {
            get { return displayAxis; }
            set { this.displayAxis = value; }
        }
        /// <summary>
        /// Unlike the enum properties, this setter accepts null. SetXmlElement then writes empty R,
        /// G and B attributes.
        /// </summary>
        public Color? BackgroundColor
        {
            get { return backgroundColor; }
            set { this.backgroundColor = value; }
        }
        public Color? AxisColor
        {
            get { return axisColor; }
            set { this.axisColor = value; }
        }
        /// <summary>
        /// Assigning null is ignored, so an existing palette can be replaced but not cleared
        /// through this property.
        /// </summary>
        public PseudoColorIndex? SurfacePseudoColor 
        {
            get { return surfacePseudoColor; }
            set { if (value.HasValue) { this.surfacePseudoColor = value.Value; } }
        }
        public double SurfaceRealColorMixRatio 
        { 
            get { return surfaceRealColorMixRatio; }
            set { this.surfaceRealColorMixRatio = value; }
        }
        public bool LightEnable 
        { 
            get { return lightEnable; } 
            set { this.lightEnable = value; } 
        }
        public double LightX 
        { 
            get { return lightX; } 
            set { this.lightX = value; } 
        }
        public double LightY 
        { 
            get { return lightY; } 
            set { this.lightY = value; } 
        }
        public double LightZ 
        { 
            get { return lightZ; } 
            set { this.lightZ = value; } 
        }
        public bool XYClipping 
        { 
            get { return xyClipping; } 
            set { this.xyClipping = value; } 
        }
        public int XYClippingLeft 
        { 
            get { return xyClippingLeft; } 
            set { this.xyClippingLeft = value; } 
        }
        public int XYClippingRight 
        { 
            get { return xyClippingRight; } 
            set { this.xyClippingRight = value; } 
        }
        public int XYClippingTop 
        { 
            get { return xyClippingTop; } 
            set { this.xyClippingTop = value; } 
        }
        public int XYClippingBottom 
        { 
            get { return xyClippingBottom; } 
            set { this.xyClippingBottom = value; } 
        }

        public int NumberOfDecimalDigits
        {
            get { return numberOfDecimalDigits; }
            set { this.numberOfDecimalDigits = value; }
        }

        /// <summary>
        /// Null means no colour guide. SetXmlElement stores it as X=-1, Y=-1 with zero sizes, which
        /// the loading constructor reads back as null.
        /// </summary>
        public Rectangle? ColorGuideBounds { get; set; }
        
        #endregion "Properties"

        /// <summary>
        /// Writes every setting into parentElement under the same names the loading constructor
        /// reads. Child elements are created for the grouped values (Z range, angle, position,
        /// colours, light, clipping, colour guide), and single values are added directly.
        /// </summary>
        public void SetXmlElement(XmlSerializeElement parentElement)
        {
            // A null display method is written as an empty value. The switch below has no default,
            // so a value other than the listed ones adds no element at all.
            if (this.displayMethod == null)
            {
                parentElement.AddValue(DisplayMethodElement, "");
            }
            else
            {                
                switch (this.displayMethod)
                {
                    case DisplayMethods.Surface:
                        parentElement.AddValue(DisplayMethodElement, 0);
                        break;
                    case DisplayMethods.WireFrame:
                    // FillFrame (solid model) has no code of its own and is stored as 1, the same as
                    // Mesh, so a saved FillFrame reads back as WireFrame.
                    case DisplayMethods.FillFrame:
                        parentElement.AddValue(DisplayMethodElement, 1);
                        break;
                    case DisplayMethods.Contour:
                        parentElement.AddValue(DisplayMethodElement, 2);
                        break;
                }
            }

            // Written as 1 or 0, matching the read side, where only 1 is true.
            parentElement.AddValue(ZRatioOptionElement, zRatioOption ? 1 : 0);
            if (double.IsNaN(this.zRatio))
            {
                parentElement.AddValue(ZRatioElement, "");
            }
            else
            {
                parentElement.AddValue(ZRatioElement, this.zRatio);
            }

            // Range bounds and unit are always written, even at their defaults. The unit goes out
            // as its enum name for TryParseUnit to read back.
            XmlSerializeElement zRangeElement = parentElement.CreateChild(ZRangeElement);
            zRangeElement.SetAttribute(ZRangeLowAttribute, this.zRangeLow);
            zRangeElement.SetAttribute(ZRangeHiAttribute, this.zRangeHi);
            zRangeElement.SetAttribute(ZRangeUnitAttribute, this.zRangeUnit.ToString());                        

            
            parentElement.AddValue(ZAxisFixedElement, zAxisFixed ? 1 : 0);
            // Each angle is written independently. With angleX 30 and angleY NaN, the element gets
            // X="30" and Y="".
            XmlSerializeElement angleElement = parentElement.CreateChild(AngleElement);
            if (double.IsNaN(this.angleX))
            {
                angleElement.SetAttribute(AngleXAttribure, "");
            }
            else
            {
                angleElement.SetAttribute(AngleXAttribure, this.angleX);
            }
            if (double.IsNaN(this.angleY))
            {
                angleElement.SetAttribute(AngleYAttribure, "");
            }
            else
            {
                angleElement.SetAttribute(AngleYAttribure, this.angleY);
            }
            if (double.IsNaN(this.angleZ))
            {
                angleElement.SetAttribute(AngleZAttribure, "");
            }
            else
            {
                angleElement.SetAttribute(AngleZAttribure, this.angleZ);
            }
            if(double.IsNaN(this.zoom))
            {
                parentElement.AddValue(ZoomElement, "");
            }
            else
            {
                parentElement.AddValue(ZoomElement, this.zoom);
            }
            // Any negative id, not only -1, is written as an empty value.
            if(this.angleZoomId < 0)
            {
                parentElement.AddValue(AngleZoomIdElement, "");
            }
            else
            {
                parentElement.AddValue(AngleZoomIdElement, this.angleZoomId);
            }
            
            parentElement.AddValue(FixedDisplayElement, this.fixedModelView ? 1 : 0);            
            XmlSerializeElement positionElement = parentElement.CreateChild(PositionElement);
            if (double.IsNaN(this.positionX))
            {
                positionElement.SetAttribute(PositionXAttribute, "");
            }
            else
            {
                positionElement.SetAttribute(PositionXAttribute, this.positionX);
            }
            if (double.IsNaN(positionY))
            {
                positionElement.SetAttribute(PositionYAttribute, "");
            }
            else
            {
                positionElement.SetAttribute(PositionYAttribute, this.positionY);
            }
            if(this.resolution == null)
            {
                parentElement.AddValue(ResolutionElement, "");
            }
            else
            {
                // Codes 0 to 2 must match the resolution switch in the loading constructor. With
                // no default case, any other value writes no element.
                switch (this.resolution)
                {
                    case ResolutionIndex.Low:
                        parentElement.AddValue(ResolutionElement, 0);
                        break;
                    case ResolutionIndex.Middle:
                        parentElement.AddValue(ResolutionElement, 1);
                        break;
                    case ResolutionIndex.High:
                        parentElement.AddValue(ResolutionElement, 2);
                        break;
                }
            }            
            parentElement.AddValue(DisplyaAxisElement, this.displayAxis ? 1 : 0);

            XmlSerializeElement backcolorElement = parentElement.CreateChild(BackcolorElement);
            // Only R, G and B are stored, so alpha is dropped. Color.FromArgb(128, 10, 20, 30) is
            // written as 10, 20, 30 and reads back opaque.
            if (this.backgroundColor != null)
            {
                backcolorElement.SetAttribute(ColorRAttribute, this.backgroundColor.Value.R);
                backcolorElement.SetAttribute(ColorGAttribute, this.backgroundColor.Value.G);
                backcolorElement.SetAttribute(ColorBAttribute, this.backgroundColor.Value.B);
            }
            else
            {
                backcolorElement.SetAttribute(ColorRAttribute, "");
                backcolorElement.SetAttribute(ColorGAttribute, "");
                backcolorElement.SetAttribute(ColorBAttribute, "");
            }
            XmlSerializeElement axiscolorElement = parentElement.CreateChild(AxisColorElement);
            // Same three-channel rule as the background: a null axis colour writes three empty
            // attributes.
            if (this.axisColor != null)
            {
                axiscolorElement.SetAttribute(ColorRAttribute, this.axisColor.Value.R);
                axiscolorElement.SetAttribute(ColorGAttribute, this.axisColor.Value.G);
                axiscolorElement.SetAttribute(ColorBAttribute, this.axisColor.Value.B);
            }
            else
            {
                axiscolorElement.SetAttribute(ColorRAttribute, "");
                axiscolorElement.SetAttribute(ColorGAttribute, "");
                axiscolorElement.SetAttribute(ColorBAttribute, "");
            }
            if(this.surfacePseudoColor == null)
            {
                parentElement.AddValue(PseudoColorIndexElement, "");
            }
            else
            {
                // These codes, 0 to 3, must stay in step with the switch in the loading
                // constructor. A value outside this list writes no element at all.
                switch (this.surfacePseudoColor) 
                {
                    case PseudoColorIndex.Rainbow:
                        parentElement.AddValue(PseudoColorIndexElement, 0);
                        break;
                    case PseudoColorIndex.Red:
                        parentElement.AddValue(PseudoColorIndexElement, 1);
                        break;
                    case PseudoColorIndex.Blue:
                        parentElement.AddValue(PseudoColorIndexElement, 2);
                        break;
                    case PseudoColorIndex.Mono:
                        parentElement.AddValue(PseudoColorIndexElement, 3);
                        break;
                }
            }


            // A NaN mix ratio is written as an empty value, and any other number as stored.
            if (double.IsNaN(this.surfaceRealColorMixRatio))
            {
                parentElement.AddValue(SurfaceRealColorMixRatioElement, "");
            }
            else
            {
                parentElement.AddValue(SurfaceRealColorMixRatioElement, this.surfaceRealColorMixRatio);
            }

            
            XmlSerializeElement lightElement = parentElement.CreateChild(LightElement);
            // The enable flag is always written as 1 or 0. Each light coordinate is blank only
            // when it is NaN.
            lightElement.SetAttribute(LightEnableAttribute, this.lightEnable ? 1 : 0);
            if (double.IsNaN(lightX))
            {
                lightElement.SetAttribute(LightXAttribute, "");
            }
            else
            {
                lightElement.SetAttribute(LightXAttribute, this.lightX);
            }
            if (double.IsNaN(lightY))
            {
                lightElement.SetAttribute(LightYAttribute, "");
            }
            else
            {
                lightElement.SetAttribute(LightYAttribute, this.lightY);
            }
            if (double.IsNaN(lightZ))
            {
                lightElement.SetAttribute(LightZAttribute, "");
            }
            else
            {
                lightElement.SetAttribute(LightZAttribute, this.lightZ);
            }

            // The edges are written as raw integers with no unset check, so the parameterless
            // constructor's -1 edges are stored as -1.
            XmlSerializeElement xyClippingElement = parentElement.CreateChild(XYClippingElement);
            xyClippingElement.SetAttribute(XYClippingEnableAttribute, this.xyClipping ? 1 : 0);
            xyClippingElement.SetAttribute(XYClippingLeftAttribute, this.xyClippingLeft);
            xyClippingElement.SetAttribute(XYClippingRightAttribute, this.xyClippingRight);
            xyClippingElement.SetAttribute(XYClippingTopAttribute, this.xyClippingTop);
            xyClippingElement.SetAttribute(XYClippingBottomAttribute, this.xyClippingBottom);

            // Written as stored, with no range check on the way out.
            parentElement.AddValue(NumberOfDecimalDigitsElement, this.numberOfDecimalDigits);

            
            // The colour guide element is always created. Viewing width and height are written
            // only alongside real bounds. When the bounds are null, the sentinel values written
            // here fail the read-side X/Y test and reload as null.
            XmlSerializeElement ColorGuidElement = parentElement.CreateChild(ColorGuideElement);
            if (this.ColorGuideBounds != null)
            {
                ColorGuidElement.SetAttribute(ColorGuideXAttribute, ColorGuideBounds.Value.X);
                ColorGuidElement.SetAttribute(ColorGuideYAttribute, ColorGuideBounds.Value.Y);
                ColorGuidElement.SetAttribute(ColorGuideWidthAttribute, ColorGuideBounds.Value.Width);
                ColorGuidElement.SetAttribute(ColorGuideHeightAttribute, ColorGuideBounds.Value.Height);
                ColorGuidElement.SetAttribute(ColorGuideViewingWidthAttribute, ColorGuideViewingSize.Width);
                ColorGuidElement.SetAttribute(ColorGuideViewingHeightAttribute, ColorGuideViewingSize.Height);
            }
            else
            {
                ColorGuidElement.SetAttribute(ColorGuideXAttribute, -1);
                ColorGuidElement.SetAttribute(ColorGuideYAttribute, -1);
                ColorGuidElement.SetAttribute(ColorGuideWidthAttribute, 0);
                ColorGuidElement.SetAttribute(ColorGuideHeightAttribute, 0);
                ColorGuidElement.SetAttribute(ColorGuideViewingWidthAttribute, 0);
                ColorGuidElement.SetAttribute(ColorGuideViewingHeightAttribute, 0);
            }
        }
        public void Write(SettingsWrapper settings)
        {
            
        }
    }

}
