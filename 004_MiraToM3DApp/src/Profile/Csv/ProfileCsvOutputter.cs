/*
 * Writes a profile result to a CSV file in one of two layouts, chosen by OutputGraphXY. GraphData
 * writes bare position,height pairs along the chart's X axis. D3Data writes a header block
 * followed by numbered rows of calibrated image X, image Y and height. Either layout emits every
 * sample, or, when Pitch is set, resamples at PitchValue steps. Both subtract a height offset:
 * zero, the minimum height, or a user value converted to the Z unit. The file encoding comes from
 * CsvHelper, and every number is formatted through GetCsvValueString.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Csv;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Csv
{
	internal class ProfileCsvOutputter : IDisposable
	{
		/// <summary>
		/// Held by reference, so changes made to the caller's setting object after construction
		/// affect later saves.
		/// </summary>
		private ProfileCsvSetting setting;

		public ProfileCsvOutputter(ProfileCsvSetting setting)
		{
			this.setting = setting;
		}

		/// <summary>
		/// Nothing is held between calls; each SaveCsv opens and closes its own writer.
		/// </summary>
		public void Dispose()
		{
		}

		public void SaveCsv(string fileName, D3MeasurementDocument document, ProfileResult result)
		{
			CsvHelper csvHelper = new CsvHelper();
			Encoding encoding = csvHelper.GetEncoding();
			StreamWriter streamWriter = null;
			try
			{
				// The false argument overwrites any existing file instead of appending.
				streamWriter = new StreamWriter(fileName, false, encoding);
				if (setting.OutputGraphXY)
				{
					ProfileCsvOutputter.GraphData.SaveCsv(streamWriter, csvHelper, setting, document, result);
				}
				else
				{
					ProfileCsvOutputter.D3Data.SaveCsv(streamWriter, csvHelper, setting, document, result);
				}
				streamWriter.Flush();
			}
			finally
			{
				// The writer is closed even when a layout writer throws, which can leave a partly
				// written file behind.
				if (streamWriter != null)
				{
					streamWriter.Close();
				}
			}
		}

		private static class D3Data
		{
			public static void SaveCsv(StreamWriter sw, CsvHelper helper, ProfileCsvSetting setting, D3MeasurementDocument document, ProfileResult result)
			{
				Calibration xYCalibration = result.XYCalibration;
				D3Viewer.Core.SectionData centerSection = result.CenterSection;
				// Without pitch, one row is written per sample, numbered from 1.
				if (!setting.Pitch)
				{
					ProfileCsvOutputter.D3Data.WriteHeader(sw, document, result, result.AveHeightList.Length, helper);
					// HeightOffsetType.None leaves the offset at zero. Min uses the minimum over
					// all samples. Optional converts the saved value from its unit string to the Z
					// unit.
					double offset = 0.0;
					switch (setting.HeightOffset)
					{
					case ProfileCsvSetting.HeightOffsetType.Min:
						offset = result.MinAverageHeight;
						break;
					case ProfileCsvSetting.HeightOffsetType.Optional:
						offset = setting.OptionalHeightOffsetValue;
						offset = Calibration.Convert(offset, Calibration.ParseUnit(setting.OptionialHeightOffsetUnit), result.ZCalibration.Unit);
						break;
					}
					ImageCoordinateData xYCoordinate = document.XYCoordinate;
					for (int i = 0; i < result.AveHeightList.Length; i++)
					{
						// Each sample's image position on the center section goes through the
						// document's coordinate data and is then calibrated.
						Point coordinateValue = xYCoordinate.GetCoordinateValue(centerSection.XAxis[i], centerSection.YAxis[i]);
						double calibValue = xYCalibration.GetCalibValue((double)coordinateValue.X);
						double calibValue2 = xYCalibration.GetCalibValue((double)coordinateValue.Y);
						sw.WriteLine("{0},{1},{2},{3}", i + 1, helper.GetCsvValueString(calibValue), helper.GetCsvValueString(calibValue2), helper.GetCsvValueString(result.AveHeightList[i] - offset));
					}
					return;
				}
				List<double[]> list = new List<double[]>();
				// Starting at double.MaxValue makes the first sample the minimum.
				double minHeight = 1.7976931348623157E+308;
				ImageCoordinateData xYCoordinate2 = document.XYCoordinate;
				int row;
				// For an X-target section the walk steps through calibrated X by PitchValue. Each
				// step is converted back to image X, and the section's first X is subtracted to
				// get the sample index. For example, if the step maps back to image X 106 and
				// XAxis[0] is 100, the next index is 6. The written X is the running value, not
				// the sample's own position.
				if (centerSection.XTarget)
				{
					int index = 0;
					double x = xYCalibration.GetCalibValue((double)xYCoordinate2.GetCoordinateXValue(centerSection.XAxis[index]));
					double pitchValue = setting.PitchValue;
					// The do-while always writes index 0 before testing, so at least one row is
					// produced. The loop ends once the index reaches the sample count.
					do
					{
						double calibValue3 = xYCalibration.GetCalibValue((double)xYCoordinate2.GetCoordinateYValue(centerSection.YAxis[index]));
						double[] item = new double[]
						{
							x,
							calibValue3,
							result.AveHeightList[index]
						};
						list.Add(item);
						minHeight = Math.Min(minHeight, item[2]);
						x += pitchValue;
						index = xYCoordinate2.GetImageX(xYCalibration.CalcOriginalValue(x)) - centerSection.XAxis[0];
					}
					while (index < result.AveHeightList.Length);
				}
				else
				{
					int index = 0;
					double y = xYCalibration.GetCalibValue((double)xYCoordinate2.GetCoordinateYValue(centerSection.YAxis[index]));
					double pitch = setting.PitchValue;
					if (xYCoordinate2.GetCoordinateYValue(centerSection.YAxis[0]) > xYCoordinate2.GetCoordinateYValue(centerSection.YAxis[centerSection.YAxis.Length - 1]))
					{
						// When image Y decreases along the section, the step is negated so y walks
						// toward the section's end. Math.Abs keeps the index non-negative in that
						// direction.
						pitch = -pitch;
					}
					do
					{
						double calibValue4 = xYCalibration.GetCalibValue((double)xYCoordinate2.GetCoordinateXValue(centerSection.XAxis[index]));
						double[] item2 = new double[]
						{
							calibValue4,
							y,
							result.AveHeightList[index]
						};
						list.Add(item2);
						minHeight = Math.Min(minHeight, item2[2]);
						y += pitch;
						index = Math.Abs(xYCoordinate2.GetImageY(xYCalibration.CalcOriginalValue(y)) - centerSection.YAxis[0]);
					}
					while (index < result.AveHeightList.Length);
				}
				// The header is written only after resampling, because the row count is not known
				// before then.
				ProfileCsvOutputter.D3Data.WriteHeader(sw, document, result, list.Count, helper);
				double heightOffset = 0.0;
				switch (setting.HeightOffset)
				{
				case ProfileCsvSetting.HeightOffsetType.Min:
					// With pitch, Min is the minimum over the resampled rows only, not over all
					// samples.
					heightOffset = minHeight;
					break;
				case ProfileCsvSetting.HeightOffsetType.Optional:
					heightOffset = setting.OptionalHeightOffsetValue;
					heightOffset = Calibration.Convert(heightOffset, Calibration.ParseUnit(setting.OptionialHeightOffsetUnit), result.ZCalibration.Unit);
					break;
				}
				row = 0;
				while (row < list.Count)
				{
					double[] array = list[row];
					sw.WriteLine("{0},{1},{2},{3}", row + 1, helper.GetCsvValueString(array[0]), helper.GetCsvValueString(array[1]), helper.GetCsvValueString(array[2] - heightOffset));
					row++;
				}
			}

			private static void WriteHeader(StreamWriter sw, D3MeasurementDocument document, ProfileResult result, int dataCount, CsvHelper helper)
			{
				// The calibrations are cloned so that swapping in the CSV unit display strings
				// does not alter the result's own calibration objects.
				Calibration calibration = result.XYCalibration.Clone();
				calibration.UnitDisplayString = new CsvCalibrationUnitDisplayString();
				Calibration calibration2 = result.ZCalibration.Clone();
				calibration2.UnitDisplayString = new CsvCalibrationUnitDisplayString();
				sw.WriteLine("{0},{1}", ProfileCsvText.FileName, document.DisplayName);
				sw.WriteLine("{0},{1}", ProfileCsvText.Date, DateTime.Now);
				// The XY slope is followed by its unit per pixel.
				sw.WriteLine("{0},{1},{2}/{3},", ProfileCsvText.XYCalibration, helper.GetCsvValueString(calibration.Slope), calibration.UnitString, CalibrationUnit.Pixel);
				sw.WriteLine("");
				ImageCoordinateData xYCoordinate = document.XYCoordinate;
				sw.WriteLine(ProfileCsvText.Location);
				Point start = result.ProfileLine.Location.Start;
				Point end = result.ProfileLine.Location.End;
				// The profile line endpoints are written twice: first in raw pixels, then
				// calibrated through the document coordinates.
				sw.WriteLine("{0},{1},{2},{3}", ProfileCsvText.Start, start.X, start.Y, CalibrationUnit.Pixel);
				sw.WriteLine("{0},{1},{2},{3}", ProfileCsvText.End, end.X, end.Y, CalibrationUnit.Pixel);
				sw.WriteLine("{0},{1},{2},{3}", ProfileCsvText.Start, helper.GetCsvValueString(calibration.GetCalibValue((double)xYCoordinate.GetCoordinateXValue(start.X))), helper.GetCsvValueString(calibration.GetCalibValue((double)xYCoordinate.GetCoordinateYValue(start.Y))), calibration.UnitString);
				sw.WriteLine("{0},{1},{2},{3}", ProfileCsvText.End, helper.GetCsvValueString(calibration.GetCalibValue((double)xYCoordinate.GetCoordinateXValue(end.X))), helper.GetCsvValueString(calibration.GetCalibValue((double)xYCoordinate.GetCoordinateYValue(end.Y))), calibration.UnitString);
				sw.WriteLine("");
				sw.WriteLine(ProfileCsvText.Datas);
				sw.WriteLine("{0},{1}", ProfileCsvText.DataCount, dataCount);
				// X and Y columns carry the XY unit, and the value column carries the Z unit.
				sw.WriteLine("{0},{1}[{2}],{3}[{4}],{5}[{6}]", new object[]
				{
					ProfileCsvText.No,
					ProfileCsvText.X,
					calibration.UnitString,
					ProfileCsvText.Y,
					calibration.UnitString,
					ProfileCsvText.Value,
					calibration2.UnitString
				});
			}
		}

		private static class GraphData
		{
			public static void SaveCsv(StreamWriter sw, CsvHelper helper, ProfileCsvSetting setting, D3MeasurementDocument document, ProfileResult result)
			{
				// This layout has no header; each row is just position and height.
				if (!setting.Pitch)
				{
					double offset = 0.0;
					switch (setting.HeightOffset)
					{
					case ProfileCsvSetting.HeightOffsetType.Min:
						offset = result.MinAverageHeight;
						break;
					case ProfileCsvSetting.HeightOffsetType.Optional:
						offset = setting.OptionalHeightOffsetValue;
						offset = Calibration.Convert(offset, Calibration.ParseUnit(setting.OptionialHeightOffsetUnit), result.ZCalibration.Unit);
						break;
					}
					for (int i = 0; i < result.AveHeightList.Length; i++)
					{
						double x = result.IndexToX(i);
						double height = result.AveHeightList[i] - offset;
						sw.WriteLine("{0},{1}", helper.GetCsvValueString(x), helper.GetCsvValueString(height));
					}
					return;
				}
				List<double> list = new List<double>();
				List<double> list2 = new List<double>();
				double minHeight = 1.7976931348623157E+308;
				// Resampling starts at position 0 and steps by PitchValue until XToIndex runs past
				// the last sample. For example, a pitch of 0.5 samples positions 0, 0.5, 1.0 and
				// so on. Each row records the requested position, not the matched sample's X.
				double position = 0.0;
				double pitchValue = setting.PitchValue;
				for (;;)
				{
					int index = result.XToIndex(position);
					if (index >= result.AveHeightList.Length)
					{
						break;
					}
					double sampleHeight = result.AveHeightList[index];
					list.Add(position);
					list2.Add(sampleHeight);
					minHeight = Math.Min(minHeight, sampleHeight);
					position += pitchValue;
				}
				double heightOffset = 0.0;
				switch (setting.HeightOffset)
				{
				case ProfileCsvSetting.HeightOffsetType.Min:
					heightOffset = minHeight;
					break;
				case ProfileCsvSetting.HeightOffsetType.Optional:
					heightOffset = setting.OptionalHeightOffsetValue;
					heightOffset = Calibration.Convert(heightOffset, Calibration.ParseUnit(setting.OptionialHeightOffsetUnit), result.ZCalibration.Unit);
					break;
				}
				for (int i = 0; i < list.Count; i++)
				{
					// The two lists are filled together, so index i pairs a position with its
					// height.
					sw.WriteLine("{0},{1}", helper.GetCsvValueString(list[i]), helper.GetCsvValueString(list2[i] - heightOffset));
				}
			}
		}
	}
}
