using System;
using System.Linq;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// 断面計測結果. The heights of the sections along a profile line are averaged point by point,
	/// calibrated (Z unit) and slope corrected; X runs along the line (XY unit, slant included).
	/// The values between the two vertical cursors of the line are measured: height, width,
	/// diagonal and surface length, area and roughness.
	/// </summary>
	public class ProfileResult : IMeasurementResult
	{
		private readonly bool enableRegress;
		private readonly double roughnessCutoff;

		/// <param name="profileLine">断面線と縦カーソル</param>
		/// <param name="sectionDatas">断面データ (中心線と平行線)</param>
		/// <param name="xyCalib">XY キャリブレーション</param>
		/// <param name="zCalib">Z キャリブレーション</param>
		/// <param name="correctFunction">傾き補正の関数 (点番号 → Z 単位). null なら補正なし.</param>
		/// <param name="enableRegress">あらさ・うねり曲線で回帰成分を除去する</param>
		/// <param name="roughnessCutoff">あらさのカットオフ波長 [nm]</param>
		public ProfileResult(ProfileLine profileLine, SectionData[] sectionDatas, Calibration xyCalib, Calibration zCalib,
			IFunction correctFunction, bool enableRegress, double roughnessCutoff)
		{
			ProfileLine = profileLine;
			ProfileLine.LineWidth = sectionDatas.Length;
			SectionDatas = sectionDatas;
			CorrectFunction = correctFunction;
			this.enableRegress = enableRegress;
			this.roughnessCutoff = roughnessCutoff;
			CenterSection = GetCenterSection(sectionDatas, profileLine.Location);
			SlantRatio = GetSlantRatio(profileLine.Location, sectionDatas[0].XTarget);
			SetCalibration(xyCalib, zCalib);
		}

		#region プロパティ

		public ProfileLine ProfileLine { get; private set; }

		public SectionData[] SectionDatas { get; }

		/// <summary>断面線そのものの断面データ</summary>
		public SectionData CenterSection { get; }

		public Calibration XYCalibration { get; private set; }

		public Calibration ZCalibration { get; private set; }

		/// <summary>傾き補正の関数</summary>
		public IFunction CorrectFunction { get; }

		/// <summary>1 点あたりの線の長さ (pixel): line length / extent along the sampled axis</summary>
		public double SlantRatio { get; }

		/// <summary>平均断面の高さ (Z 単位)</summary>
		public double[] AveHeightList { get; private set; }

		/// <summary>中心断面の高さ (Z 単位)</summary>
		public double[] HeightList { get; private set; }

		public double MinAverageHeight { get; private set; }

		public double MaxAverageHeight { get; private set; }

		/// <summary>断面の長さ (XY 単位)</summary>
		public double Length => IndexToX(AveHeightList.Length - 1);

		/// <summary>あらさ曲線 (生の高さ)</summary>
		public int[] RoughnessCurve { get; private set; }

		/// <summary>うねり曲線 (生の高さ)</summary>
		public int[] WavinessCurve { get; private set; }

		/// <summary>比較プロファイル</summary>
		public ProfileResult ComparisonProfile { get; set; }

		/// <summary>比較プロファイルの X のずれ (XY 単位)</summary>
		public double ComparisonProfileShiftX { get; set; }

		/// <summary>比較プロファイルとの比較 (比較プロファイルが無ければ null)</summary>
		public ProfileComparisonResult ComparisonResult => ComparisonProfile == null ? null : new ProfileComparisonResult(this);

		/// <summary>固定幅</summary>
		public double FixedWidth { get; set; }

		/// <summary>固定幅の単位</summary>
		public CalibrationUnit FixedWidthUnit { get; set; }

		/// <summary>縦カーソル１の高さ (Z 単位)</summary>
		public double MeasurementHeightY1 => AveHeightList[ProfileLine.VerticalCursor1];

		/// <summary>縦カーソル２の高さ (Z 単位)</summary>
		public double MeasurementHeightY2 => AveHeightList[ProfileLine.VerticalCursor2];

		/// <summary>カーソル間の高さの差</summary>
		public MeasurementValue Height => new MeasurementValue(Math.Abs(MeasurementHeightY2 - MeasurementHeightY1), GetHeightUnitString(XYCalibration, ZCalibration));

		/// <summary>カーソル間の幅</summary>
		public MeasurementValue Width => new MeasurementValue(Math.Abs(IndexToX(ProfileLine.VerticalCursor2) - IndexToX(ProfileLine.VerticalCursor1)), GetWidthUnitString(XYCalibration, ZCalibration));

		/// <summary>カーソル間の直線距離</summary>
		public MeasurementValue DiagonalLength
		{
			get
			{
				double[] x, y;
				GetAdjustedSegment(out x, out y);
				double dx = x[x.Length - 1] - x[0];
				double dy = y[y.Length - 1] - y[0];
				return new MeasurementValue(Math.Sqrt(dx * dx + dy * dy), GetDiagonalLengthUnitString(XYCalibration, ZCalibration));
			}
		}

		/// <summary>カーソル間の断面に沿った長さ</summary>
		public MeasurementValue SurfaceLength
		{
			get
			{
				double[] x, y;
				GetAdjustedSegment(out x, out y);
				double len = 0;
				for (int i = 1; i < x.Length; i++)
				{
					len += Math.Sqrt((x[i] - x[i - 1]) * (x[i] - x[i - 1]) + (y[i] - y[i - 1]) * (y[i] - y[i - 1]));
				}
				return new MeasurementValue(len, GetSurfaceLengthUnitString(XYCalibration, ZCalibration));
			}
		}

		/// <summary>
		/// カーソル間の面積: the area between the profile and the straight line joining the two
		/// cursor points (trapezoids of |height - chord|).
		/// </summary>
		public MeasurementValue Area
		{
			get
			{
				double[] x, y;
				GetAdjustedSegment(out x, out y);
				int n = x.Length;
				double area = 0;
				double chordSlope = n > 1 ? (y[n - 1] - y[0]) / (x[n - 1] - x[0]) : 0;
				for (int i = 1; i < n; i++)
				{
					double d0 = Math.Abs(y[i - 1] - (y[0] + chordSlope * (x[i - 1] - x[0])));
					double d1 = Math.Abs(y[i] - (y[0] + chordSlope * (x[i] - x[0])));
					area += (d0 + d1) / 2 * Math.Abs(x[i] - x[i - 1]);
				}
				return new MeasurementValue(area, GetAreaUnitString(XYCalibration, ZCalibration));
			}
		}

		/// <summary>あらさを求めるか (構築時の指定。あらさ・うねり曲線の回帰成分除去もこれに従う)</summary>
		public bool EnableRoughness => enableRegress;

		/// <summary>あらさのカットオフ波長 [nm]</summary>
		public double RoughnessCutoff => roughnessCutoff;

		/// <summary>算術平均あらさ: mean |r| of the roughness curve between the cursors</summary>
		public MeasurementValue RoughnessRa
		{
			get
			{
				var r = GetRoughnessSegment();
				return new MeasurementValue(r.Average(v => Math.Abs(v)), GetRoughnessRaUnitString(XYCalibration, ZCalibration));
			}
		}

		/// <summary>最大高さ: highest peak plus deepest valley of the roughness curve between the cursors</summary>
		public MeasurementValue RoughnessRz
		{
			get
			{
				var r = GetRoughnessSegment();
				return new MeasurementValue(r.Max() - r.Min(), GetRoughnessRzUnitString(XYCalibration, ZCalibration));
			}
		}

		/// <summary>
		/// 十点平均あらさ: mean of the five highest peaks minus mean of the five deepest valleys
		/// (local extremes of the roughness curve between the cursors; fewer are used if there
		/// are fewer).
		/// </summary>
		public MeasurementValue RoughnessRzjis
		{
			get
			{
				return new MeasurementValue(ProfileFilter.GetTenPointHeight(GetRoughnessSegment()), GetRoughnessRzjisUnitString(XYCalibration, ZCalibration));
			}
		}

		#endregion プロパティ

		#region メソッド

		/// <summary>点番号を X (XY 単位) にする</summary>
		public double IndexToX(double index)
		{
			return XYCalibration.GetCalibValue(index) * SlantRatio;
		}

		/// <summary>X (XY 単位) を最も近い点番号にする (範囲外の番号もそのまま返す)</summary>
		public int XToIndex(double x)
		{
			return (int)Math.Round(XYCalibration.CalcOriginalValueD(x / SlantRatio), MidpointRounding.AwayFromZero);
		}

		/// <summary>点番号が断面の中にあるとき true</summary>
		public bool IsValidIndex(int index)
		{
			return index >= 0 && index < AveHeightList.Length;
		}

		/// <summary>高さ (Z 単位) を生の高さにする</summary>
		public int YToHeight(double y)
		{
			return ZCalibration.CalcOriginalValue(y);
		}

		/// <summary>生の高さを高さ (Z 単位) にする</summary>
		public double HeightToY(double height)
		{
			return ZCalibration.GetCalibValue(height);
		}

		/// <summary>平均断面の高さの範囲</summary>
		public void GetAverageHeightRange(out double min, out double max)
		{
			min = MinAverageHeight;
			max = MaxAverageHeight;
		}

		/// <summary>同じ位置の断面線のとき true</summary>
		public bool IsSameProfileLine(ProfileResult other)
		{
			return other != null && other.ProfileLine.Location.Equals(ProfileLine.Location);
		}

		/// <summary>
		/// キャリブレーションを設定し、高さと曲線を計算し直す
		/// </summary>
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			XYCalibration = newXYCalib.Clone();
			ZCalibration = newZCalib.Clone();

			var average = SectionData.GetAverage(SectionDatas);
			AveHeightList = Correct(average.Select(v => ZCalibration.GetCalibValue(v)).ToArray());
			HeightList = Correct(CenterSection.Sections.Select(v => ZCalibration.GetCalibValue(v)).ToArray());
			MinAverageHeight = AveHeightList.Length == 0 ? double.NaN : AveHeightList.Min();
			MaxAverageHeight = AveHeightList.Length == 0 ? double.NaN : AveHeightList.Max();

			var curve = new ProfileRoughnessCurve(average, XYCalibration, ZCalibration, SlantRatio, roughnessCutoff, enableRegress);
			RoughnessCurve = curve.RoughnessCurve;
			WavinessCurve = curve.WavinessCurve;
		}

		/// <summary>XY 座標系は断面の値に関わらない</summary>
		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		public ProfileResult Clone()
		{
			var ret = (ProfileResult)MemberwiseClone();
			ret.ProfileLine = ProfileLine.Clone();
			return ret;
		}

		#endregion メソッド

		#region 単位文字列

		public static string GetHeightUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetWidthUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString;

		public static string GetDiagonalLengthUnitString(Calibration xyCalib, Calibration zCalib) => GetAdjustedUnitString(xyCalib, zCalib);

		public static string GetSurfaceLengthUnitString(Calibration xyCalib, Calibration zCalib) => GetAdjustedUnitString(xyCalib, zCalib);

		public static string GetAreaUnitString(Calibration xyCalib, Calibration zCalib) => GetAdjustedUnitString(xyCalib, zCalib) + "²";

		public static string GetRoughnessRaUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetRoughnessRzUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetRoughnessRzjisUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		private static string GetAdjustedUnitString(Calibration xyCalib, Calibration zCalib)
		{
			CalibrationUnit unit;
			string unitString;
			Calibration.GetAdjustedUnit(xyCalib, zCalib, out unit, out unitString);
			return unitString;
		}

		#endregion 単位文字列

		#region private

		private double[] Correct(double[] heights)
		{
			return CorrectFunction == null ? heights : new CorrectSlope(heights, CorrectFunction).CorrectData;
		}

		/// <summary>X と高さをカーソル間で、共通の単位 (小さい方) にして取り出す</summary>
		private void GetAdjustedSegment(out double[] x, out double[] y)
		{
			var unit = Calibration.GetAdjustedUnit(XYCalibration, ZCalibration);
			int i1 = Math.Min(ProfileLine.VerticalCursor1, ProfileLine.VerticalCursor2);
			int i2 = Math.Max(ProfileLine.VerticalCursor1, ProfileLine.VerticalCursor2);
			x = new double[i2 - i1 + 1];
			y = new double[x.Length];
			for (int i = i1; i <= i2; i++)
			{
				x[i - i1] = Calibration.Convert(IndexToX(i), XYCalibration.Unit, unit);
				y[i - i1] = Calibration.Convert(AveHeightList[i], ZCalibration.Unit, unit);
			}
		}

		/// <summary>カーソル間のあらさ曲線 (Z 単位, 平均線が 0)</summary>
		private double[] GetRoughnessSegment()
		{
			int i1 = Math.Min(ProfileLine.VerticalCursor1, ProfileLine.VerticalCursor2);
			int i2 = Math.Max(ProfileLine.VerticalCursor1, ProfileLine.VerticalCursor2);
			var r = new double[i2 - i1 + 1];
			for (int i = i1; i <= i2; i++)
			{
				r[i - i1] = ZCalibration.GetCalibValue(RoughnessCurve[i]);
			}
			return r;
		}

		/// <summary>
		/// Line length divided by its extent along the sampled axis, e.g. (0,0)-(30,40) sampled
		/// along X gives 50/30; an axis-parallel line gives 1.
		/// </summary>
		private static double GetSlantRatio(ProfileLineRoi line, bool xTarget)
		{
			int dx = Math.Abs(line.Start.X - line.End.X);
			int dy = Math.Abs(line.Start.Y - line.End.Y);
			int along = xTarget ? dx : dy;
			int across = xTarget ? dy : dx;
			return (across == 0 || along == 0) ? 1.0 : Math.Sqrt((double)dx * dx + (double)dy * dy) / along;
		}

		/// <summary>断面線と同じ端点の断面 (なければ先頭)</summary>
		private static SectionData GetCenterSection(SectionData[] sections, ProfileLineRoi line)
		{
			foreach (var sd in sections)
			{
				if (sd.Count == 0) continue;
				var a = new System.Drawing.Point(sd.XAxis[0], sd.YAxis[0]);
				var b = new System.Drawing.Point(sd.XAxis[sd.Count - 1], sd.YAxis[sd.Count - 1]);
				if ((a == line.Start && b == line.End) || (a == line.End && b == line.Start))
				{
					return sd;
				}
			}
			return sections[0];
		}

		#endregion private
	}
}
