/*
 * Holds the sphericity result for the VelteTro extension, built around one circularity result
 * whose circle data, source profile, label point and pointed state it passes through. Create turns
 * a set of circularity results into one sphericity result each, and all of them carry the largest
 * circularity as their sphericity value. The result saves itself to an XML element that includes
 * its source profile, and DprRestorer restores it by matching the element name and rebuilding the
 * inner circularity. Moving the label marks the result as edited until ResetEditFlag is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MiraTo.D3Measurement;
using System.Xml;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Profile.Extend.Persister;
using System.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Profile.Extend.VelteTro;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
	public class ExtendVelteTroSphericity : IExtendVelteTroCirculality, IPositionProfileResult
	{
		#region Define

		/// <summary>
		/// Serves both as the root element name that CheckXmlElement matches and as the name of the
		/// child that holds the sphericity value.
		/// </summary>
		private const string Element_Sphericity = "ExtendVelteTroSphericity";
		private const string Element_ID = "ID";
		private const string Element_Number = "No";
		private const string Element_Radius = "Radius";
		private const string Element_InsideRadius = "InsideRadius";
		private const string Element_OutsideRadius = "OutsideRadius";
		private const string Element_Center = "Center";
		private const string Element_LabelPoint = "LabelPoint";

		#endregion

		#region Variables & Properties

		public ProfileResult SourceProfile { get { return circulality.SourceProfile; } }

		/// <summary>
		/// Position in the array passed to Create; 0 names the result X and any other value names
		/// it Y.
		/// </summary>
		private readonly int no;
		private readonly ExtendVelteTroCirculality circulality;
		public PointF Center { get { return circulality.Center; } }
		public MeasurementValue Circulality { get { return circulality.Circulality; } }
		public double Radius { get { return circulality.Radius; } }
		public double InsideRadius { get { return circulality.InsideRadius; } }
		public double OutsideRadius { get { return circulality.OutsideRadius; } }
		
		/// <summary>
		/// The value is replaced, not modified, when the calibration changes.
		/// </summary>
		private MeasurementValue sphericity;
		public MeasurementValue Sphericity { get { return sphericity; } }

		public bool Pointed
		{
			get
			{
				return circulality.Pointed;
			}
			set
			{
				circulality.Pointed = value;
			}
		}

		public string Name
		{
			get
			{
				// Example: a third result from Create has no equal to 2, falls to the default
				// branch, and is also named Y.
				switch (no)
				{
					case 0:
						return VelteTroResource.ResultNameSphericity + "X";
					default:
					case 1:
						return VelteTroResource.ResultNameSphericity + "Y";
				}
			}
		}
		public PointF Position { get { return circulality.Position; } }

		public PointF LabelPoint
		{
			get
			{
				return circulality.LabelPoint;
			}
			set
			{
				// Only a real change sets isEdited; assigning the same point leaves the flag as it
				// is.
				if (circulality.LabelPoint != value)
				{
					isEdited = true;
				}

				circulality.LabelPoint = value;
			}
		}

		public CalibrationUnit Unit { get { return circulality.Unit; } }

		private bool isEdited;
		public bool IsEdited { get { return isEdited; } }

		public bool IsXmlSerializable
		{
			get
			{
				return true;
			}
		}

		public static DprRestorer DprRestorer
		{
			get
			{
				// Pairs the element-name check with the factory, so the loader can pick this type
				// for matching elements.
				return new DprRestorer(
					new DprRestorer.CheckXmlElementDelegate(CheckXmlElement),
					new DprRestorer.FromXmlDelegate(FromXml)
				);
			}
		}

		#endregion

		private ExtendVelteTroSphericity(int _no, ExtendVelteTroCirculality _circulality, double _sphericity)
		{
			this.no = _no;
			this.circulality = _circulality;
			// The unit text of the value is the display string of the circularity's calibration
			// unit.
			string unitString = AppProperties.CalibrationUnitDisplayString.GetDisplayString(Calibration.ParseToD3ViewerCalibUnit(circulality.Unit));
			sphericity = new MeasurementValue(_sphericity, unitString);
		}

		#region Methods

		public static ExtendVelteTroSphericity[] Create(ExtendVelteTroCirculality[] circulalityList)
		{
			// Expects at least one element, because indexing [0] on an empty array throws
			// IndexOutOfRangeException. Example: circularities 1.2, 0.8 and 1.5 give a max of 1.5.
			double max = circulalityList[0].Circulality.Value;
			for (int i = 1; i < circulalityList.Length; i++)
			{
				max = Math.Max(max, circulalityList[i].Circulality.Value);
			}

			ExtendVelteTroSphericity[] ret;

			ret = new ExtendVelteTroSphericity[circulalityList.Length];
			for (int i = 0; i < circulalityList.Length; i++)
			{
				// Each result keeps its own circularity but receives the shared maximum as its
				// sphericity; the array index becomes its number.
				ret[i] = new ExtendVelteTroSphericity(i, circulalityList[i], max);
			}

			return ret;
		}

		public bool IsDepended(IExtendProfileResult _result)
		{
			return false;
		}

		public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable)
		{
			XmlSerializeElement xe = new XmlSerializeElement(_xmlDocument, Element_Sphericity);
			// The table must already hold an ID for this result; a missing key throws
			// KeyNotFoundException.
			xe.AddValue(Element_ID, _resultIDTable[this]);
			xe.AddValue(Element_Number, no);
			xe.AddValue(Element_Radius, Radius);
			xe.AddValue(Element_InsideRadius, InsideRadius);
			xe.AddValue(Element_OutsideRadius, OutsideRadius);
			xe.AddValue(Element_Sphericity, sphericity.Value);
			xe.AddValue(Element_Center, Center);
			xe.AddValue(Element_LabelPoint, LabelPoint);

			// The source profile is nested in the element, so FromXml can rebuild it from this
			// element alone.
			XmlSerializeElement elemSourceProfile = DprFilePersister.CreateProfileElement(SourceProfile, _xmlDocument);
			xe.AppendChild(elemSourceProfile);

			return xe.XmlElement;
		}

		public void ResetEditFlag()
		{
			isEdited = false;
		}

		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			// The old unit is captured before the circularity switches calibration, so the
			// sphericity can be converted from it to the new unit.
			CalibrationUnit oldUnit = circulality.Unit;

			circulality.SetCalibration(newXYCalib, newZCalib);

			CalibrationUnit newUnit = circulality.Unit;

			double newSphericity = Calibration.Convert(sphericity.Value, oldUnit, newUnit);

			// The unit text follows the unit of the converted circularity value.
			this.sphericity = new MeasurementValue(newSphericity, circulality.Circulality.Unit);
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		private static bool CheckXmlElement(XmlElement _xmlElement)
		{
			return (_xmlElement.Name == Element_Sphericity);
		}

		/// <summary>
		/// Rebuilds the circularity from the saved circle values and label point, then wraps it
		/// with the saved number and sphericity.
		/// </summary>
		private static ExtendVelteTroSphericity FromXml(XmlElement _xmlElement, Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data)
		{
			XmlSerializeElement xmlElem = new XmlSerializeElement(_xmlElement);
			Guid id = xmlElem.GetGuid(Element_ID);
			int no = xmlElem.GetInt32(Element_Number);
			double radius = xmlElem.GetDouble(Element_Radius);
			double insideRadius = xmlElem.GetDouble(Element_InsideRadius);
			double outsideRadius = xmlElem.GetDouble(Element_OutsideRadius);
			double sphericity = xmlElem.GetDouble(Element_Sphericity);
			PointF center = xmlElem.GetPointF(Element_Center);
			PointF labelPoint = xmlElem.GetPointF(Element_LabelPoint);
			ProfileResult sourceProfile = DprFilePersister.DeserializeProfile(xmlElem, _data);

			ExtendVelteTroCirculality circulality = new ExtendVelteTroCirculality(radius, insideRadius, outsideRadius, center, sourceProfile);
			circulality.LabelPoint = labelPoint;
			ExtendVelteTroSphericity ret = new ExtendVelteTroSphericity(no, circulality, sphericity);

			// Recorded under the saved ID, so the caller's table maps that ID back to the restored
			// result.
			_idResultTable[id] = ret;

			return ret;
		}

		#endregion
	}
}
