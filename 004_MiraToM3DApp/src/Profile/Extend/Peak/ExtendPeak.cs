/*
 * Represents one peak point picked on a profile chart, together with the profile it was measured
 * on and an integer pixel coordinate on the image. Position holds X along the profile in
 * XY-calibration units and Y as a height in Z-calibration units. The image pixel comes from the
 * profile's center section, or directly from a saved file, and CalculateXYOnImageReal turns it
 * into real XOnImage/YOnImage values through optional image coordinate data and the XY
 * calibration. SetCalibration and SetXYCoordinate keep Position and those real values in step with
 * later changes. Persistence runs through DprRestorer, which reads a "Peak" XML element, while
 * CreateXmlElement writes the same element back.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Common.FileIO;

namespace MiraTo.M3DApp.Profile.Extend.Peak
{
    /// <summary>
    /// A peak result whose name is fixed, that never counts as edited and has no measurement items;
    /// its only data are Position, the source profile and the image pixel.
    /// </summary>
    public class ExtendPeak : IPositionProfileResult, IExtendProfileResult
	{
		#region Private Const Field

		/// <summary>
		/// These element names are used both when writing and when reading a "Peak" element, so
		/// renaming one stops previously saved files from loading.
		/// </summary>
		private const string Element_Peak = "Peak";
		private const string Element_ID = "ID";
		private const string Element_Position = "Position";
		private const string Element_XY = "XYOnImage";

		#endregion

		#region Private Field

        /// <summary>
        /// Only SetCalibration changes this after construction, converting both axes in place.
        /// </summary>
        private PointF position;

        //キャリブレーション情報
        private Calibration xyCalib;
        private Calibration zCalib;

        /// <summary>
        /// May be null, as FromXml always passes null; in that case the raw pixel indices are fed
        /// straight into the XY calibration.
        /// </summary>
        private ImageCoordinateData xyCoordinate;
        private double xOnImageReal;
        private double yOnImageReal;
        
        // XY補正上の補正インデックス
        private readonly int xOnImage;
        /// <summary>
        /// The pixel indices are fixed at construction and never converted; only the derived real
        /// values are recomputed when the calibration or coordinate data change.
        /// </summary>
        private readonly int yOnImage;

        //計測元プロファイル
        private readonly ProfileResult sourceResult;

        // マウスが乗っているかどうか
        private bool pointed;

		#endregion

		#region Constructor

		/// <summary>
		/// The pixel is looked up from the center section's X and Y axes at _index, so _index must
		/// be valid for both axis arrays.
		/// </summary>
		public ExtendPeak(PointF _position, ProfileResult _sourceProfile, int _index, ImageCoordinateData _xyCoordinate)
		{
            position = _position;
			sourceResult = _sourceProfile;
            xyCalib = sourceResult.XYCalibration;
            zCalib = sourceResult.ZCalibration;
            xyCoordinate = _xyCoordinate;

            SectionData section = sourceResult.CenterSection;
            xOnImage = section.XAxis[_index];
            yOnImage = section.YAxis[_index];
            CalculateXYOnImageReal();
		}

		/// <summary>
		/// Used only by FromXml when the file already stores the pixel, so no section lookup is
		/// needed.
		/// </summary>
		private ExtendPeak(PointF _position, ProfileResult _sourceProfile, int _xOnImage, int _yOnImage, ImageCoordinateData _xyCoordinate)
		{
            position = _position;
			sourceResult = _sourceProfile;
            xyCalib = sourceResult.XYCalibration;
            zCalib = sourceResult.ZCalibration;
            xyCoordinate = _xyCoordinate;
            xOnImage = _xOnImage;
            yOnImage = _yOnImage;
            CalculateXYOnImageReal();
		}

		#endregion

		#region Property

		[System.ComponentModel.Browsable(false)]
		public ProfileResult SourceProfile
		{
			get { return sourceResult; }
		}

        [System.ComponentModel.Browsable(false)]
        public bool Pointed
        {
            get { return pointed; }
            set { pointed = value; }
        }

		public string Name
		{
			get { return MeasurementResultNames.ExtendPeak; }
		}

		public bool IsEdited
		{
			get { return false; }
		}

		public bool IsXmlSerializable
		{
			get { return true; }
		}

        public PointF Position
        {
            get { return position; }
        }

        public double XOnImage
        {
            get { return xOnImageReal; }
        }

        public double YOnImage
        {
            get { return yOnImageReal; }
        }

        /// <summary>
        /// Pairs the element check with the factory so that a loader can recognise and rebuild
        /// "Peak" elements; a new restorer is created on each access.
        /// </summary>
        public static DprRestorer DprRestorer
		{
			get { return new DprRestorer(CheckXmlElement, FromXml); }
		}

        public MeasurementItem[] Items
        {
            get { return new MeasurementItem[0]; }
        }

		#endregion

		#region Public Static Method

        public static string GetZValueUnitString(Calibration xyCalib, Calibration zCalib)
        {
            return zCalib.UnitString;
        }

        public static string GetXYValueUnitString(Calibration xyCalib, Calibration zCalib)
        {
            return xyCalib.UnitString;
        }
		#endregion

		#region Internal Method

		/// <summary>
		/// Always false: a peak never depends on another extended result.
		/// </summary>
		public bool IsDepended(IExtendProfileResult _result)
		{
			return false;
		}

		#endregion

		#region Persist Method

		private static bool CheckXmlElement(XmlElement _xmlElement)
		{
			return _xmlElement.Name == Element_Peak;
		}

		private static ExtendPeak FromXml(XmlElement _xmlElement, Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data)
		{
			XmlSerializeElement xmlElement = new XmlSerializeElement(_xmlElement);

			// Position is restored exactly as saved, in the units that were current when the file
			// was written.
			Guid id = xmlElement.GetGuid(Element_ID);
            PointF position = xmlElement.GetPointF(Element_Position);
			
			ProfileResult profile = DprFilePersister.DeserializeProfile(xmlElement, _data);

            ExtendPeak result;
            // Older elements without XYOnImage recover the pixel by mapping the saved X back to a
            // profile index and reading the center section at that index.
            if (xmlElement.ExistsValue(Element_XY))
            {
                Point xyOnImagePos = xmlElement.GetPoint(Element_XY);
                result = new ExtendPeak(position, profile, xyOnImagePos.X, xyOnImagePos.Y, null);
            }
            else
            {
                int index = profile.XToIndex(position.X);
			    result = new ExtendPeak(position, profile, index, null);
            }

			// Registers the peak under its saved ID and replaces any earlier entry with the same
			// ID.
			_idResultTable[id] = result;
			return result;
		}

		public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable)
		{
			XmlSerializeElement result = new XmlSerializeElement(_xmlDocument, Element_Peak);

			// _resultIDTable must already contain this instance, otherwise the dictionary indexer
			// throws.
			result.AddValue(Element_ID, _resultIDTable[this]);
			result.AddValue(Element_Position, position);
			// XYOnImage is always written, so a file saved from here always takes the direct-pixel
			// branch in FromXml.
			result.AddValue(Element_XY, new Point(xOnImage, yOnImage));

			// プロファイル
            XmlSerializeElement profileXmlElement = DprFilePersister.CreateProfileElement(sourceResult, _xmlDocument);
			result.AppendChild(profileXmlElement);

			return result.XmlElement;
		}

		#endregion

		#region Public Method

		public void ResetEditFlag()
		{
			// 編集不可
		}

		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
            // Returns early when neither calibration changed; otherwise both axes are converted
            // even if only one calibration differs.
            if (xyCalib.Equals(newXYCalib) && zCalib.Equals(newZCalib))
            {
                return;
            }

			//XY座標の変換
            position.X = (float)Calibration.Convert((double)position.X, xyCalib.Unit, newXYCalib.Unit);

            //Z座標の変換
            position.Y = (float)Calibration.Convert((double)position.Y, zCalib.Unit, newZCalib.Unit);

            // Height depends on the Z intercept, so after the unit conversion Y is shifted by the
            // change in intercept; for example, an old intercept of 2.0 and a new one of 3.5 in
            // the same unit add 1.5 to Y.
            double oldIntercept = Calibration.Convert(zCalib.Intercept, zCalib.Unit, newZCalib.Unit);
            double newIntercept = newZCalib.Intercept;
            if (oldIntercept != newIntercept)
            {
                position.Y += (float)(newIntercept - oldIntercept);
            }

            // The source profile is recalibrated too, so that the profile saved with this peak
            // matches the converted Position.
            sourceResult.SetCalibration(newXYCalib, newZCalib);

			// The fields must be replaced before CalculateXYOnImageReal, because that method reads
			// xyCalib.
			xyCalib = newXYCalib;
			zCalib = newZCalib;
            CalculateXYOnImageReal();
		}

        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
        {
            // The first assignment after a null value always goes through; an equal value leaves
            // the cached real coordinates alone.
            if (xyCoordinate != null && xyCoordinate.ValueEquals(newXYCoordinate))
            {
                return;
            }

            xyCoordinate = newXYCoordinate;
            CalculateXYOnImageReal();
        }

        /// <summary>
        /// Maps the stored pixel through the coordinate data when it is present, otherwise uses the
        /// pixel as is, and then applies the XY calibration to each axis separately.
        /// </summary>
        private void CalculateXYOnImageReal()
        {
            Point coordinateValue = Point.Empty;
            if (xyCoordinate != null)
            {
                coordinateValue = xyCoordinate.GetCoordinateValue(xOnImage, yOnImage);
            }
            else
            {
                coordinateValue.X = xOnImage;
                coordinateValue.Y = yOnImage;
            }
            xOnImageReal = xyCalib.GetCalibValue(coordinateValue.X);
            yOnImageReal = xyCalib.GetCalibValue(coordinateValue.Y);
        }

        #endregion
    }
}
