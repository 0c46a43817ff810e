/*
 * Stores the VSI sub-tool's settings: an original size with its calibration unit, a flag for using
 * the default size, two optional cursor pairs and two copy slopes. All of these except the slopes
 * are read from and written to XML. Save writes numbers in the invariant culture and enum values
 * by name, and Load reads the same element and attribute names back. The original size and its
 * unit start from the default pair, which is 500 in ASPECT_Calib unless the second constructor
 * supplies other values. A cursor pair is written only when it is set, and Load leaves it
 * unchanged when its element is missing.
 */
using System;
using System.Globalization;
using System.Xml;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.DataPersister;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI
{

    internal class ExtendValnoTecVsiSettings
	{
		private const string ElementOriginalSize = "OriginalSize";
		private const string AttrOriginalSizeValue = "value";
		private const string AttrOriginalSizeUnit = "unit";

		/// <summary>
		/// The element name is stored in saved files, so changing its spelling would stop Load from
		/// finding it in existing files.
		/// </summary>
		private const string ElementUseDefaultOrizinalSize = "UseDefaultOrizinalSize";

		private const string ElementCursors1 = "Cursors1";
		private const string ElementCursors2 = "Cursors2";
		private const string AttrCursor1 = "cursor1";
		private const string AttrCursor2 = "cursor2";
		private const string AttrCursorUnit = "unit";

		/// <summary>
		/// These fields are readonly, so only their initializers and the constructors set them. The
		/// second constructor replaces 500 and ASPECT_Calib.
		/// </summary>
		private readonly double defaultOriginalSize = 500;
		private readonly CalibrationUnit defaultOriginalSizeUnit = CalibrationUnit.ASPECT_Calib;

		private bool useDefaultOrizinalSize = true;

		private double originalSize;
		private CalibrationUnit originalSizeUnit;

		/// <summary>
		/// Null until set or loaded; Save writes no element for a null pair.
		/// </summary>
		private ExtendCursorPairStatus cursors1;
		private ExtendCursorPairStatus cursors2;

		/// <summary>
		/// NaN until set. Neither slope is saved or loaded, so each one lasts only as long as this
		/// object.
		/// </summary>
		private double copySlope1 = double.NaN;
		private double copySlope2 = double.NaN;


		public ExtendValnoTecVsiSettings()
		{
			originalSize = defaultOriginalSize;
			originalSizeUnit = defaultOriginalSizeUnit;
		}

		/// <summary>
		/// The parameters have the same names as the readonly fields, hence this.; the current
		/// original size then starts from the new default.
		/// </summary>
		public ExtendValnoTecVsiSettings(double defaultOriginalSize, CalibrationUnit defaultOriginalSizeUnit)
		{
			this.defaultOriginalSize = defaultOriginalSize;
			this.defaultOriginalSizeUnit = defaultOriginalSizeUnit;

			originalSize = this.defaultOriginalSize;
			originalSizeUnit = this.defaultOriginalSizeUnit;
		}

		public double DefaultOriginalSize
		{
			get { return defaultOriginalSize; }
		}

		public CalibrationUnit DefaultOriginalSizeUnit
		{
			get { return defaultOriginalSizeUnit; }
		}

		public double OriginalSize
		{
			get { return originalSize; }
			set { originalSize = value; }
		}

		public CalibrationUnit OriginalSizeUnit
		{
			get { return originalSizeUnit; }
			set { originalSizeUnit = value; }
		}

		public bool UseDefaultOrizinalSize
		{
			get { return useDefaultOrizinalSize; }
			set { useDefaultOrizinalSize = value; }
		}

		public ExtendCursorPairStatus Cursors1
		{
			get { return cursors1; }
			set { cursors1 = value; }
		}

		public ExtendCursorPairStatus Cursors2
		{
			get { return cursors2; }
			set { cursors2 = value; }
		}

		public double CopySlope1
		{
			get { return copySlope1; }
			set { copySlope1 = value; }
		}

		public double CopySlope2
		{
			get { return copySlope2; }
			set { copySlope2 = value; }
		}

		public void Load(XmlElement prentElement)
		{
			// OriginalSize and UseDefaultOrizinalSize are required, unlike the cursor elements. If
			// either one is missing, element is null and the next access throws
			// NullReferenceException.
			XmlElement element = prentElement.SelectSingleNode(ElementOriginalSize) as XmlElement;
			// Parsed in the invariant form written by Save, or in the current-culture form of older
			// files.
			originalSize = DataParser.ParseDouble(element.GetAttribute(AttrOriginalSizeValue));
			// Enum.Parse takes the name that ToString wrote in Save, such as ASPECT_Calib; an
			// unknown name throws ArgumentException.
			originalSizeUnit =
				(CalibrationUnit) Enum.Parse(typeof (CalibrationUnit), element.GetAttribute(AttrOriginalSizeUnit));

			element = prentElement.SelectSingleNode(ElementUseDefaultOrizinalSize) as XmlElement;
			// bool.Parse accepts the True or False text that Save writes, ignoring case and
			// surrounding white space.
			useDefaultOrizinalSize = bool.Parse(element.InnerText);

			element = prentElement.SelectSingleNode(ElementCursors1) as XmlElement;
			if (element != null)
			{
				cursors1 = LoadCursorPairStatus(element);
			}

			element = prentElement.SelectSingleNode(ElementCursors2) as XmlElement;
			if (element != null)
			{
				cursors2 = LoadCursorPairStatus(element);
			}
		}

		public void Save(XmlElement prentElement)
		{
			XmlElement element = prentElement.OwnerDocument.CreateElement(ElementOriginalSize);
			prentElement.AppendChild(element);
			// The invariant culture keeps '.' as the decimal separator, so 0.5 is written as 0.5
			// under any user locale.
			element.SetAttribute(AttrOriginalSizeValue, originalSize.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute(AttrOriginalSizeUnit, originalSizeUnit.ToString());

			element = prentElement.OwnerDocument.CreateElement(ElementUseDefaultOrizinalSize);
			prentElement.AppendChild(element);
			element.InnerText = useDefaultOrizinalSize.ToString();

			// Skipping a null pair makes its element optional, which is why Load checks for null
			// before reading it.
			if (cursors1 != null)
			{
				element = prentElement.OwnerDocument.CreateElement(ElementCursors1);
				prentElement.AppendChild(element);
				SaveCursorPairStatus(element, cursors1);
			}

			if (cursors2 != null)
			{
				element = prentElement.OwnerDocument.CreateElement(ElementCursors2);
				prentElement.AppendChild(element);
				SaveCursorPairStatus(element, cursors2);
			}
		}

		private static ExtendCursorPairStatus LoadCursorPairStatus(XmlElement element)
		{
			ExtendCursorPairStatus cursors = new ExtendCursorPairStatus();
			// Both positions use the same parser as originalSize, and the unit is saved and
			// restored together with them.
			cursors.Cursor1Pos = DataParser.ParseDouble(element.GetAttribute(AttrCursor1));
			cursors.Cursor2Pos = DataParser.ParseDouble(element.GetAttribute(AttrCursor2));
			cursors.Unit = (CalibrationUnit)Enum.Parse(typeof(CalibrationUnit), element.GetAttribute(AttrCursorUnit));
			return cursors;
		}

		private static void SaveCursorPairStatus(XmlElement element, ExtendCursorPairStatus cursors)
		{
			// Mirrors LoadCursorPairStatus with the same attribute names and formats:
			// invariant-culture numbers and the enum name for the unit.
			element.SetAttribute(AttrCursor1, cursors.Cursor1Pos.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute(AttrCursor2, cursors.Cursor2Pos.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute(AttrCursorUnit, cursors.Unit.ToString());
		}
	}
}
