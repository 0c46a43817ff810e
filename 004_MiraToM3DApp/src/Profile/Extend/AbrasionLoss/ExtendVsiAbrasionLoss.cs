/*
 * Measures wear on a height profile from two fitted lines of opposite slope. It finds where each
 * line first meets the profile, builds a horizontal reference segment whose ends sit on the two
 * lines and whose length is the given width, and measures how far the profile lies below that
 * segment at its two ends and its midpoint. All computed values and geometry are kept in one
 * calculation unit in the Src fields. CalcDisplayValue derives the shown values from them when a
 * constructor runs or SetCalibration brings new units. CreateXmlElement writes the lines, six
 * measurement entries and the profile, and FromXml reads that layout back through the private
 * constructor, which skips the geometry calculation.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DUI.Profile.Extend.AbrasionLoss;

namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss {
	using LinearFunction = MiraTo.D2Model.LinearFunction;
	public class ExtendVsiAbrasionLoss : IExtendProfileResult {
		/// <summary>
		/// Element and attribute names of the persisted layout; CreateXmlElement and FromXml must
		/// use the same names, so changing one stops existing files from being read.
		/// </summary>
		private const string ElementName = "JaldanixAbrLoss";
		private const string ElementID = "ID";
		private const string ElementCalcUnit = "Unit";
		private const string ElementAbrasionLoss1 = "Loss1";
		private const string ElementAbrasionLoss2 = "Loss2";
		private const string ElementAbrasionLoss3 = "Loss3";
		private const string ElementAbrasionLossAverage = "LossAvg";
		private const string ElementAbrasionLoss = "AfterWidth";
		private const string ElementOriginAbrasion = "FirstWidth";
		private const string ElementMeasurementValue = "Val";
		private const string ElementLabel = "Label";
		private const string ElementFigureLine = "Line";
		private const string AttrFigureLineStart = "start";
		private const string AttrFigureLineEnd = "end";

		/// <summary>
		/// The two fitted lines are stored as slope and intercept attributes under these child
		/// elements.
		/// </summary>
		private const string ElementLine1 = "Line1";
		private const string ElementLine2 = "Line2";
		private const string AttrLineSlope = "a";
		private const string AttrLineIntercept = "b";

		// 測定プロファイル
		private readonly ProfileResult sourceProfile;

		// ポインタ表示 / 非表示
		private bool pointed = false;

		// x/y/z calc unit
		private CalibrationUnit unitCalc;
		// source calc unit
		private CalibrationUnit unitXY;
		/// <summary>
		/// unitXY and unitZ hold the units last applied, and SetCalibration compares against them
		/// to skip calls that change nothing; unitCalc is the unit of every Src value and every
		/// geometry field.
		/// </summary>
		private CalibrationUnit unitZ;

		// 表示値
		private MeasurementValue abrasionLoss1;
		/// <summary>
		/// Display values, set only by CalcDisplayValue, either reuse the Src values or hold copies
		/// converted from them.
		/// </summary>
		private MeasurementValue abrasionLoss2;
		private MeasurementValue abrasionLoss3;
		private MeasurementValue abrasionLossAverage;
		private MeasurementValue abrasion;
		private MeasurementValue originAbrasion;

		// 具体的な「見た目」
		private LineRoiD originLineSrc;
		/// <summary>
		/// Geometry in unitCalc: the reference segment, the abrasion segment between the two
		/// profile crossings, the two lines, and three vertical segments from the reference height
		/// down to the profile; SetCalibration converts none of these.
		/// </summary>
		private LineRoiD abrasionLineSrc;
		private LinearFunction line1Src;
		private LinearFunction line2Src;
		private LineRoiD abrasionLoss1LineSrc;
		private LineRoiD abrasionLoss2LineSrc;
		private LineRoiD abrasionLoss3LineSrc;

		// 計算する値
		private MeasurementValue abrasionLoss1Src;
		/// <summary>
		/// Computed values in unitCalc; CalcDisplayValue always converts from these, so repeated
		/// unit changes never compound rounding.
		/// </summary>
		private MeasurementValue abrasionLoss2Src;
		private MeasurementValue abrasionLoss3Src;
		private MeasurementValue abrasionLossAverageSrc;
		private MeasurementValue abrasionSrc;
		private MeasurementValue originAbrasionSrc;

		// ラベル設定
		private ChartLabelData abrasionLoss1Label;
		/// <summary>
		/// Labels currently shown; each can be assigned once through its property.
		/// </summary>
		private ChartLabelData abrasionLoss2Label;
		private ChartLabelData abrasionLoss3Label;
		private ChartLabelData abrasionLabel;

		// ラベル保存
		private ChartLabelData srcAbrasionLoss1Label;
		/// <summary>
		/// Clones taken when a label is assigned or re-baselined, compared by IsEdited to detect
		/// label edits.
		/// </summary>
		private ChartLabelData srcAbrasionLoss2Label;
		private ChartLabelData srcAbrasionLoss3Label;
		private ChartLabelData srcAbrasionLabel;

		/// <summary>
		/// Computes every measurement from the profile, and throws ArgumentException when a line is
		/// flat, both slopes share a sign, a line never crosses the profile, or no triangle fits
		/// the origin width.
		/// </summary>
		public ExtendVsiAbrasionLoss(
			ProfileResult _profileResult, LinearFunction _line1, LinearFunction _line2, double _originWidth
			) {
			this.sourceProfile = _profileResult;
			// 諸値計算
			{
				// 引数の直線は傾きの異符号2直線を想定しているが、そうではなかったら例外
				if (_line1.Slope == 0.0 || _line2.Slope == 0.0)
					throw new ArgumentException();
				if ((_line1.Slope < 0.0 && _line2.Slope < 0.0) || (_line1.Slope > 0.0 && _line2.Slope > 0.0))
					throw new ArgumentException();

				// 直線を正負で分類
				this.line1Src = (_line1.Slope > 0.0) ? (_line1) : (_line2);
				this.line2Src = (_line2.Slope < 0.0) ? (_line2) : (_line1);

				// 単位の設定
				this.unitXY = _profileResult.XYCalibration.Unit;
				this.unitZ = _profileResult.ZCalibration.Unit;
				string strUnitTemp;
				// unitCalc and strUnitTemp become the unit and unit text of every Src value
				// computed below.
				Calibration.GetAdjustedUnit(_profileResult.XYCalibration, _profileResult.ZCalibration, out this.unitCalc, out strUnitTemp);

				// 距離の補間計算の単位変換
				_originWidth = Calibration.Convert(_originWidth, _profileResult.XYCalibration.Unit, this.unitCalc);

				// プロファイルの単位が異なっていたらユニットをあわせたものを作る
				ProfileResult newProfile = null;
				// With equal units the source profile is used directly; otherwise a clone gets
				// both calibrations converted to unitCalc, so x and height share one unit while
				// the source profile keeps its own calibration.
				if (_profileResult.XYCalibration.Unit == _profileResult.ZCalibration.Unit) {
					newProfile = this.sourceProfile;
				} else {
					newProfile = (ProfileResult)this.sourceProfile.Clone();
					Calibration newXYCalib = this.sourceProfile.XYCalibration.Clone();
					Calibration newZCalib = this.sourceProfile.ZCalibration.Clone();
					newXYCalib.Convert(this.unitCalc);
					newZCalib.Convert(this.unitCalc);
					newProfile.SetCalibration(newXYCalib, newZCalib);
				}

				// 交点を求める
				PointD intersection = this.line1Src.GetIntersectionD(this.line2Src);

				// 摩耗幅の設定
				double xPosAbr1;
				double xPosBottom = 0.0;
				// The rising line is searched between the intersection's x and 0, and the falling
				// line between the intersection's x and newProfile.Length; either search failing
				// rejects construction.
				if (!ProfileMeasurer.GetFirstIntersection(newProfile, this.line1Src, intersection.X, xPosBottom, out xPosAbr1))
					throw new ArgumentException();
				double xPosAbr2;
				xPosBottom = newProfile.Length;
				if (!ProfileMeasurer.GetFirstIntersection(newProfile, this.line2Src, intersection.X, xPosBottom, out xPosAbr2))
					throw new ArgumentException();
				double yPosAbr1 = this.line1Src.Calc(xPosAbr1);
				double yPosAbr2 = this.line2Src.Calc(xPosAbr2);
				// The abrasion segment joins the two crossings, taking each y from its line rather
				// than from the profile, and its length becomes abrasionSrc.
				this.abrasionLineSrc = new LineRoiD(xPosAbr1, yPosAbr1, xPosAbr2, yPosAbr2);
				LinearFunction func = new LinearFunction(new PointD(xPosAbr1, yPosAbr1), new PointD(xPosAbr2, yPosAbr2));

				// 基準線の設定
				double slope1Abs = Math.Atan(Math.Abs(this.line1Src.Slope));
				double slope2Abs = Math.Atan(Math.Abs(this.line2Src.Slope));
				double length1 = 0.0;
				double length2 = 0.0;
				// This fails when no triangle with base _originWidth and these two base angles can
				// be formed, and construction is then rejected.
				if (!MathUtility.CalcTwoSidesInTriangle(_originWidth, slope1Abs, slope2Abs, out length1, out length2))
					throw new ArgumentException();
				// Each end of the reference segment is offset horizontally from the intersection
				// by a side length times the cosine of that side's angle; a length of 7.071 at 45
				// degrees gives an offset of 5, putting the ends at intersection.X - 5 and + 5 for
				// a width of 10.
				double xPos1 = intersection.X - Math.Cos(slope1Abs) * length1;
				double xPos2 = intersection.X + Math.Cos(slope2Abs) * length2;
				double yPos1 = this.line1Src.Calc(xPos1);
				double yPos2 = this.line2Src.Calc(xPos2);
				// Both ends should lie at one height; averaging absorbs small floating-point
				// differences so the reference segment is exactly horizontal.
				double yPosAverage = (yPos1 == yPos2) ? (yPos1) : ((yPos1 + yPos2) / 2.0);	// 丸め誤差などしょうがないよね
				this.originLineSrc = new LineRoiD(xPos1, yPosAverage, xPos2, yPosAverage);

				// 磨耗量の実値設定
				double xPosAbrLoss1 = this.originLineSrc.Start.X;
				double xPosAbrLoss2 = this.originLineSrc.End.X;
				double xPosAbrLoss3 = (xPosAbrLoss1 + xPosAbrLoss2) / 2.0;
				double yPosPropAbrLoss1 = CalcYByX(newProfile, xPosAbrLoss1);
				double yPosPropAbrLoss2 = CalcYByX(newProfile, xPosAbrLoss2);
				double yPosPropAbrLoss3 = CalcYByX(newProfile, xPosAbrLoss3);
				double yPosBottomReal = this.originLineSrc.Start.Y;
				double abrasionLossReal1 = yPosBottomReal - yPosPropAbrLoss1;
				double abrasionLossReal2 = yPosBottomReal - yPosPropAbrLoss2;
				double abrasionLossReal3 = yPosBottomReal - yPosPropAbrLoss3;
				// Plain mean of the three losses, e.g. 2, 3 and 4 give 3.
				double abrasionLossAverage = (abrasionLossReal1 + abrasionLossReal2 + abrasionLossReal3) / 3.0;

				// 値の保存
				this.abrasionLoss1Src = new MeasurementValue(abrasionLossReal1, strUnitTemp);
				// The stored order is left end, midpoint, right end: loss 2 takes the midpoint
				// value and loss 3 the right end, and the figure lines below follow the same
				// order.
				this.abrasionLoss2Src = new MeasurementValue(abrasionLossReal3, strUnitTemp);
				this.abrasionLoss3Src = new MeasurementValue(abrasionLossReal2, strUnitTemp);
				this.abrasionLossAverageSrc = new MeasurementValue(abrasionLossAverage, strUnitTemp);
				this.abrasionSrc = new MeasurementValue(this.abrasionLineSrc.Length, strUnitTemp);
				// The width is kept as converted to unitCalc, not as the caller passed it.
				this.originAbrasionSrc = new MeasurementValue(_originWidth, strUnitTemp);

				// 見た目だけのデータを後から差し込む
				this.abrasionLoss1LineSrc = new LineRoiD(xPosAbrLoss1, yPosBottomReal, xPosAbrLoss1, yPosPropAbrLoss1);
				this.abrasionLoss2LineSrc = new LineRoiD(xPosAbrLoss3, yPosBottomReal, xPosAbrLoss3, yPosPropAbrLoss3);
				this.abrasionLoss3LineSrc = new LineRoiD(xPosAbrLoss2, yPosBottomReal, xPosAbrLoss2, yPosPropAbrLoss2);
			}

			// Display values use the source profile's calibration, which may differ from unitCalc.
			this.CalcDisplayValue(sourceProfile.XYCalibration, sourceProfile.ZCalibration);
		}

		/// <summary>
		/// シリアライズ時用
		/// </summary>
		private ExtendVsiAbrasionLoss(
			ProfileResult sourceProfile, MeasurementDataSet dataSet,
			LinearFunction line1, LinearFunction line2, CalibrationUnit unit
			) {
			// Restores a saved result without recomputing geometry; values, labels and figure
			// lines all come from the data set, and the lines are taken as stored.
			this.sourceProfile = sourceProfile;

			this.line1Src = line1;
			this.line2Src = line2;
			this.unitCalc = unit;

			this.abrasionLoss1Src = dataSet.AbrasionLoss1.Value;
			// Labels go through the set-once setters so that their IsEdited baselines are cloned
			// here as well.
			this.AbrasionLoss1Label = dataSet.AbrasionLoss1.Label;
			// FigureLine.Value needs the three loss entries, the abrasion entry and the origin
			// entry to carry a Line element.
			this.abrasionLoss1LineSrc = dataSet.AbrasionLoss1.FigureLine.Value;
			this.abrasionLoss2Src = dataSet.AbrasionLoss2.Value;
			this.AbrasionLoss2Label = dataSet.AbrasionLoss2.Label;
			this.abrasionLoss2LineSrc = dataSet.AbrasionLoss2.FigureLine.Value;
			this.abrasionLoss3Src = dataSet.AbrasionLoss3.Value;
			this.AbrasionLoss3Label = dataSet.AbrasionLoss3.Label;
			this.abrasionLoss3LineSrc = dataSet.AbrasionLoss3.FigureLine.Value;
			this.abrasionLossAverageSrc = dataSet.AbrasionLossAverage.Value;
			this.abrasionSrc = dataSet.Abrasion.Value;
			this.AbrasionLabel = dataSet.Abrasion.Label;
			this.abrasionLineSrc = dataSet.Abrasion.FigureLine.Value;
			this.originAbrasionSrc = dataSet.OriginAbrasion.Value;
			this.originLineSrc = dataSet.OriginAbrasion.FigureLine.Value;

			// 単位の設定
			this.unitXY = sourceProfile.XYCalibration.Unit;
			this.unitZ = sourceProfile.ZCalibration.Unit;

			this.CalcDisplayValue(sourceProfile.XYCalibration, sourceProfile.ZCalibration);
		}

		#region プロパティ

		public string Name {
			get { return AbrasionLossResource.ResultNameJaldanixAbrasionLoss; }
		}

		// 測定プロファイル
		public ProfileResult SourceProfile {
			get { return this.sourceProfile; }
		}

		// ポインタ表示 / 非表示
		public bool Pointed {
			get { return this.pointed; }
			set { this.pointed = value; }
		}

		// 計算単位
		public CalibrationUnit CalculateUnit {
			get { return this.unitCalc; }
		}

		// 基準線
		public LineRoiD OriginLine {
			get { return this.originLineSrc; }
		}

		// 摩耗幅
		public LineRoiD AbrasionLine {
			get { return this.abrasionLineSrc; }
		}

		// 摩耗直線1(マイナス側)
		public LinearFunction Line1 {
			// Returns the rising line, as sorted by the public constructor or as read from XML.
			get { return this.line1Src; }
		}

		// 摩耗直線2(プラス側)
		public LinearFunction Line2 {
			// Returns the falling line, as sorted by the public constructor or as read from XML.
			get { return this.line2Src; }
		}

		// 摩耗線1
		public LineRoiD AbrasionLoss1Line {
			get { return this.abrasionLoss1LineSrc; }
		}

		// 摩耗線2
		public LineRoiD AbrasionLoss2Line {
			get { return this.abrasionLoss2LineSrc; }
		}

		// 摩耗線3
		public LineRoiD AbrasionLoss3Line {
			get { return this.abrasionLoss3LineSrc; }
		}

		// 摩耗量1
		public MeasurementValue AbrasionLoss1 {
			// Display values follow the calibration last passed to CalcDisplayValue; the
			// unconverted values stay in the Src fields.
			get { return this.abrasionLoss1; }
		}

		// 摩耗量2
		public MeasurementValue AbrasionLoss2 {
			get { return this.abrasionLoss2; }
		}

		// 摩耗量3
		public MeasurementValue AbrasionLoss3 {
			get { return this.abrasionLoss3; }
		}

		// 摩耗量平均
		public MeasurementValue AbrasionLossAverage {
			get { return this.abrasionLossAverage; }
		}

		// 摩耗幅
		public MeasurementValue Abrasion {
			get { return this.abrasion; }
		}

		// 基準幅
		public MeasurementValue OriginAbrasion {
			get { return this.originAbrasion; }
		}

		#region ラベル

		public ChartLabelData AbrasionLoss1Label {
			get { return this.abrasionLoss1Label; }
			// A label can be assigned only once, and a second assignment throws
			// InvalidOperationException; the clone taken here is the baseline for IsEdited and
			// ResetEditFlag.
			set {
				if (this.abrasionLoss1Label != null) throw new InvalidOperationException();
				this.abrasionLoss1Label = value;
				this.srcAbrasionLoss1Label = value.Clone();
			}
		}

		public ChartLabelData AbrasionLoss2Label {
			get { return this.abrasionLoss2Label; }
			set {
				if (this.abrasionLoss2Label != null) throw new InvalidOperationException();
				this.abrasionLoss2Label = value;
				this.srcAbrasionLoss2Label = value.Clone();
			}
		}

		public ChartLabelData AbrasionLoss3Label {
			get { return this.abrasionLoss3Label; }
			set {
				if (this.abrasionLoss3Label != null) throw new InvalidOperationException();
				this.abrasionLoss3Label = value;
				this.srcAbrasionLoss3Label = value.Clone();
			}
		}

		public ChartLabelData AbrasionLabel {
			get { return this.abrasionLabel; }
			set {
				if (this.abrasionLabel != null) throw new InvalidOperationException();
				this.abrasionLabel = value;
				this.srcAbrasionLabel = value.Clone();
			}
		}

		public bool IsEdited {
			get {
				// Reports an edit when any of the four labels differs from its baseline; all four
				// must be assigned, because IsSameValue is called on each of them.
				if (!this.abrasionLoss1Label.IsSameValue(this.srcAbrasionLoss1Label)) return true;
				if (!this.abrasionLoss2Label.IsSameValue(this.srcAbrasionLoss2Label)) return true;
				if (!this.abrasionLoss3Label.IsSameValue(this.srcAbrasionLoss3Label)) return true;
				if (!this.abrasionLabel.IsSameValue(this.srcAbrasionLabel)) return true;
				return false;
			}
		}

		#endregion

		#region 変換用クラス

		public bool IsXmlSerializable {
			get { return true; }
		}

		public static DprRestorer DprRestorer {
			get {
				// Pairs the element-name check with FromXml, so the persister can choose this
				// type's reader for matching elements.
				return new DprRestorer(CheckXmlElement, FromXml);
			}
		}

		#endregion

		#endregion

		#region 保存データ

		/// <summary>
		/// One persisted entry: a value, an optional label and an optional figure line; the
		/// parameterless form starts with MeasurementValue.Empty and neither label nor line.
		/// </summary>
		private class MeasurementData {
			public MeasurementValue Value = MeasurementValue.Empty;
			public ChartLabelData Label = null;
			public LineRoiD? FigureLine = null;
			public MeasurementData() : this(MeasurementValue.Empty, null, null) { }
			public MeasurementData(MeasurementValue value, ChartLabelData label, LineRoiD? line) {
				this.Value = value; this.Label = label; this.FigureLine = line;
			}
		}

		/// <summary>
		/// The six entries in the order CreateXmlElement writes them; FromXml fills these instances
		/// in place.
		/// </summary>
		private class MeasurementDataSet {
			public MeasurementData AbrasionLoss1 = new MeasurementData();
			public MeasurementData AbrasionLoss2 = new MeasurementData();
			public MeasurementData AbrasionLoss3 = new MeasurementData();
			public MeasurementData AbrasionLossAverage = new MeasurementData();
			public MeasurementData Abrasion = new MeasurementData();
			public MeasurementData OriginAbrasion = new MeasurementData();
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 摩耗損失の単位文字列を取得
		/// </summary>
		/// <param name="xyCalib">XY軸の単位情報</param>
		/// <param name="zCalib">Z軸の単位情報</param>
		/// <returns>使われている単位</returns>
		public static string GetAbrasionLossUnitString(Calibration xyCalib, Calibration zCalib) {
			// The loss unit is fixed to CalibrationUnit.MI, and only its display text is taken
			// from the Z calibration.
			return zCalib.UnitDisplayString.GetDisplayString(Calibration.ParseToD3ViewerCalibUnit(CalibrationUnit.MI));
		}

		/// <summary>
		/// 摩耗損失の単位を取得
		/// </summary>
		/// <param name="xyCalib">XY軸の単位情報</param>
		/// <param name="zCalib">Z軸の単位情報</param>
		/// <param name="unit">使われている単位</param>
		/// <param name="unitString">使われている単位の文字列</param>
		public static void GetAbrasionLossUnit(Calibration xyCalib, Calibration zCalib, out CalibrationUnit unit, out string unitString) {
			// CalcDisplayValue compares this unit with unitCalc to decide whether the loss values
			// need converting.
			unit = CalibrationUnit.MI;
			unitString = zCalib.UnitDisplayString.GetDisplayString(Calibration.ParseToD3ViewerCalibUnit(CalibrationUnit.MI));
		}

		/// <summary>
		/// 摩耗幅の単位文字列を取得
		/// </summary>
		/// <param name="xyCalib">XY軸の単位情報</param>
		/// <param name="zCalib">Z軸の単位情報</param>
		/// <returns>使われている単位</returns>
		public static string GetAbrasionUnitString(Calibration xyCalib, Calibration zCalib) {
			// The width's unit text is taken from the XY calibration.
			return xyCalib.UnitString;
		}

		/// <summary>
		/// 摩耗幅の単位を取得
		/// </summary>
		/// <param name="xyCalib">XY軸の単位情報</param>
		/// <param name="zCalib">Z軸の単位情報</param>
		/// <param name="unit">使われている単位</param>
		/// <param name="unitString">使われている単位の文字列</param>
		public static void GetAbrasionUnit(Calibration xyCalib, Calibration zCalib, out CalibrationUnit unit, out string unitString) {
			// The width unit follows the XY calibration, like the reference width.
			unit = xyCalib.Unit;
			unitString = xyCalib.UnitString;
		}

		// この計算結果に依存しているか
		public bool IsDepended(IExtendProfileResult _result) {
			// This result refers to no other result, so it never depends on one.
			return false;
		}

		// 単位を再計算する
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib) {
			// Returns early when both units are unchanged; otherwise the display values are
			// rebuilt from the Src fields before the profile and the stored units are updated.
			if ((newXYCalib.Unit == this.unitXY) && (newZCalib.Unit == this.unitZ)) return;

			// データ再計算
			this.CalcDisplayValue(newXYCalib, newZCalib);

			// プロファイルの校正情報変化
			this.sourceProfile.SetCalibration(newXYCalib, newZCalib);

			// 単位値を保存
			this.unitXY = newXYCalib.Unit;
			this.unitZ = newZCalib.Unit;
		}

		/// <summary>
		/// No field depends on the coordinate data, so nothing is updated.
		/// </summary>
		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate) {
			// 処理なし
		}

		// data persist
		public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable) {
			// The ID comes from the table, so this result must already have a Guid there, or the
			// Dictionary lookup throws KeyNotFoundException.
			XmlSerializeElement xmlElement = new XmlSerializeElement(_xmlDocument, ElementName);

			// 結果ID
			xmlElement.AddValue(ElementID, _resultIDTable[this]);

			// 計算単位
			xmlElement.AddValue(ElementCalcUnit, this.unitCalc.ToString());

			// 直線
			{
				// 一次関数1
				XmlSerializeElement xmlChildLine1 = xmlElement.CreateChild(ElementLine1);
				// Slope and intercept are all that FromXml needs to rebuild each line.
				xmlChildLine1.SetAttribute(AttrLineSlope, DataParser.ParseString(this.line1Src.Slope));
				xmlChildLine1.SetAttribute(AttrLineIntercept, DataParser.ParseString(this.line1Src.Intercept));

				// 一次関数2
				XmlSerializeElement xmlChildLine2 = xmlElement.CreateChild(ElementLine2);
				xmlChildLine2.SetAttribute(AttrLineSlope, DataParser.ParseString(this.line2Src.Slope));
				xmlChildLine2.SetAttribute(AttrLineIntercept, DataParser.ParseString(this.line2Src.Intercept));
			}

			{
				// Each row pairs an element name with its data; the average has no label or line
				// and the origin width has a line but no label, so those children are left out.
				object[][] values = new object[][]
				{
					new object[] { ElementAbrasionLoss1, new MeasurementData(this.abrasionLoss1Src, this.abrasionLoss1Label, this.abrasionLoss1LineSrc) },
					new object[] { ElementAbrasionLoss2, new MeasurementData(this.abrasionLoss2Src, this.abrasionLoss2Label, this.abrasionLoss2LineSrc) },
					new object[] { ElementAbrasionLoss3, new MeasurementData(this.abrasionLoss3Src, this.abrasionLoss3Label, this.abrasionLoss3LineSrc) },
					new object[] { ElementAbrasionLossAverage, new MeasurementData(this.abrasionLossAverageSrc, null, null) },
					new object[] { ElementAbrasionLoss, new MeasurementData(this.abrasionSrc, this.abrasionLabel, this.abrasionLineSrc) },
					new object[] { ElementOriginAbrasion, new MeasurementData(this.originAbrasionSrc, null, this.originLineSrc) },
				};

				// 要素と値を使ってデータをDPRへ保存
				foreach (var add in values) {
					string pinfoName = (string)add[0];
					MeasurementData data = (MeasurementData)add[1];

					// 値
					XmlSerializeElement measValueChild = xmlElement.CreateChild(pinfoName);

					XmlSerializeElement valueElement = measValueChild.CreateChild(ElementMeasurementValue);
					MeasurementValueXmlSerializer.Serialize(valueElement, data.Value);

					// Label and Line children are written only when present, and FromXml treats
					// both as optional.
					if (data.Label != null) {
						XmlSerializeElement labelElement = measValueChild.CreateChild(ElementLabel);
						MeasurementValueLabelXmlSerializer.Serialize(labelElement, data.Label);
					}

					if (data.FigureLine != null) {
						LineRoiD line = data.FigureLine.Value;
						XmlSerializeElement lineElement = measValueChild.CreateChild(ElementFigureLine);
						// Endpoints are written as strings through DataParser and read back with
						// ParsePointD.
						lineElement.SetAttribute(AttrFigureLineStart, DataParser.ParseString(line.Start));
						lineElement.SetAttribute(AttrFigureLineEnd, DataParser.ParseString(line.End));
					}
				}
			}

			// プロファイルのDPR保存
			XmlSerializeElement xmlElementProfile = DprFilePersister.CreateProfileElement(this.sourceProfile, _xmlDocument);
			xmlElement.AppendChild(xmlElementProfile);

			return xmlElement.XmlElement;
		}

		/// <summary>
		/// Re-baselines each label that differs from its saved clone, so IsEdited returns false
		/// until the next change; as in IsEdited, all four labels must be set.
		/// </summary>
		public void ResetEditFlag() {
			if (!this.srcAbrasionLoss1Label.IsSameValue(this.abrasionLoss1Label))
				this.srcAbrasionLoss1Label = this.abrasionLoss1Label.Clone();
			if (!this.srcAbrasionLoss2Label.IsSameValue(this.abrasionLoss2Label))
				this.srcAbrasionLoss2Label = this.abrasionLoss2Label.Clone();
			if (!this.srcAbrasionLoss3Label.IsSameValue(this.abrasionLoss3Label))
				this.srcAbrasionLoss3Label = this.abrasionLoss3Label.Clone();
			if (!this.srcAbrasionLabel.IsSameValue(this.abrasionLabel))
				this.srcAbrasionLabel = this.abrasionLabel.Clone();
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// 単位に沿った値として再計算
		/// </summary>
		/// <param name="newXYCalib">新しいXY軸の単位情報</param>
		/// <param name="newZCalib">新しいZ軸の単位情報</param>
		private void CalcDisplayValue(Calibration newXYCalib, Calibration newZCalib) {
			// 基準幅
			if (newXYCalib.Unit == this.unitCalc) {
				// The origin width follows the XY unit; when that equals unitCalc the stored value
				// is reused, otherwise it is converted from unitCalc.
				this.originAbrasion = this.originAbrasionSrc;
			} else {
				double vsrc = this.originAbrasionSrc.Value;
				double vnew = Calibration.Convert(vsrc, unitCalc, newXYCalib.Unit);
				this.originAbrasion = new MeasurementValue(vnew, newXYCalib.UnitString);
			}

			// 摩耗損失
			{
				CalibrationUnit unit;
				string uString;
				// Losses use the fixed unit from GetAbrasionLossUnit, and when unitCalc is already
				// that unit the Src values are reused as they are.
				GetAbrasionLossUnit(newXYCalib, newZCalib, out unit, out uString);
				if (unit == this.unitCalc) {
					this.abrasionLoss1 = this.abrasionLoss1Src;
					this.abrasionLoss2 = this.abrasionLoss2Src;
					this.abrasionLoss3 = this.abrasionLoss3Src;
					this.abrasionLossAverage = this.abrasionLossAverageSrc;
				} else {
					MeasurementValue abrLoss1Src = this.abrasionLoss1Src;
					MeasurementValue abrLoss2Src = this.abrasionLoss2Src;
					MeasurementValue abrLoss3Src = this.abrasionLoss3Src;
					MeasurementValue abrLossAverSrc = this.abrasionLossAverageSrc;
					CalibrationUnit unitSrc = this.unitCalc;
					CalibrationUnit unitDst = unit;
					double abrLoss1 = Calibration.Convert(abrLoss1Src.Value, unitSrc, unitDst);
					double abrLoss2 = Calibration.Convert(abrLoss2Src.Value, unitSrc, unitDst);
					double abrLoss3 = Calibration.Convert(abrLoss3Src.Value, unitSrc, unitDst);
					double abrLossAver = Calibration.Convert(abrLossAverSrc.Value, unitSrc, unitDst);
					this.abrasionLoss1 = new MeasurementValue(abrLoss1, uString);
					this.abrasionLoss2 = new MeasurementValue(abrLoss2, uString);
					this.abrasionLoss3 = new MeasurementValue(abrLoss3, uString);
					this.abrasionLossAverage = new MeasurementValue(abrLossAver, uString);
				}
			}

			// 摩耗幅
			{
				CalibrationUnit unit;
				string uString;
				// The abrasion width uses the XY unit, like the origin width.
				GetAbrasionUnit(newXYCalib, newZCalib, out unit, out uString);
				if (unit == this.unitCalc) {
					this.abrasion = this.abrasionSrc;
				} else {
					MeasurementValue abrSrc = this.abrasionSrc;
					CalibrationUnit unitSrc = this.unitCalc;
					CalibrationUnit unitDst = unit;
					double abr = Calibration.Convert(abrSrc.Value, unitSrc, unitDst);
					this.abrasion = new MeasurementValue(abr, uString);
				}
			}
		}

		/// <summary>
		/// プロファイルのX座標からY座標を求める
		/// </summary>
		/// <param name="measureProfile">プロファイル</param>
		/// <param name="xPos">X座標</param>
		/// <returns>Y座標</returns>
		private double CalcYByX(ProfileResult measureProfile, double xPos) {
			// Interpolates linearly between the sample XToIndex returns and its neighbour on the
			// far side of xPos; samples at x 2 and 3 with heights 4 and 6 give 5 at xPos 2.5,
			// whichever of the two XToIndex returns.
			int indexL = measureProfile.XToIndex(xPos);
			// When the sample's x equals xPos the right neighbour is taken and the result is that
			// sample's height; both indices must be valid in AveHeightList, so xPos needs a sample
			// on each side.
			int indexR = ((measureProfile.IndexToX(indexL) > xPos) ? (indexL - 1) : (indexL + 1));
			PointD point_l = new PointD(measureProfile.IndexToX(indexL), measureProfile.AveHeightList[indexL]);
			PointD point_r = new PointD(measureProfile.IndexToX(indexR), measureProfile.AveHeightList[indexR]);

			LinearFunction linearFunc = new LinearFunction(point_l, point_r);
			return linearFunc.Calc(xPos);
		}

		#endregion

		// XMLリストア
		private static bool CheckXmlElement(XmlElement _xmlElement) {
			// Only elements named ElementName are handed to FromXml.
			return _xmlElement.Name == ElementName;
		}
		private static ExtendVsiAbrasionLoss FromXml(XmlElement _xmlElement, Dictionary<Guid, IExtendProfileResult> _idResultTable,
			D3ViewerData _data
			) {
			// Reads the layout that CreateXmlElement writes, in the same order.
			XmlSerializeElement xmlElement = new XmlSerializeElement(_xmlElement);

			// 結果ID
			Guid resultId = xmlElement.GetGuid(ElementID);

			// 単位
			string unitStr = xmlElement.GetString(ElementCalcUnit);
			// The unit was saved as its enum name, so Enum.Parse restores it, and an unknown name
			// throws ArgumentException.
			CalibrationUnit calcUnit = (CalibrationUnit)Enum.Parse(typeof(CalibrationUnit), unitStr);

			// 直線
			LinearFunction line1, line2;
			{
				XmlSerializeElement xmlChildLine1 = xmlElement.GetFirstChild(ElementLine1);
				double slope1 = xmlChildLine1.GetDoubleAttribute(AttrLineSlope);
				double intercept1 = xmlChildLine1.GetDoubleAttribute(AttrLineIntercept);
				// Lines are rebuilt from slope and intercept and passed on without the sign checks
				// of the public constructor.
				line1 = new LinearFunction(slope1, intercept1);

				XmlSerializeElement xmlChildLine2 = xmlElement.GetFirstChild(ElementLine2);
				double slope2 = xmlChildLine2.GetDoubleAttribute(AttrLineSlope);
				double intercept2 = xmlChildLine2.GetDoubleAttribute(AttrLineIntercept);
				line2 = new LinearFunction(slope2, intercept2);
			}

			MeasurementDataSet dataSet = new MeasurementDataSet();
			{
				// Each tuple holds a reference to a MeasurementData instance inside dataSet, so
				// filling measData fills dataSet.
				IEnumerable<Tuple<string, MeasurementData>> values = new Tuple<string, MeasurementData>[]
				{
					Tuple.Create(ElementAbrasionLoss1, dataSet.AbrasionLoss1),
					Tuple.Create(ElementAbrasionLoss2, dataSet.AbrasionLoss2),
					Tuple.Create(ElementAbrasionLoss3, dataSet.AbrasionLoss3),
					Tuple.Create(ElementAbrasionLossAverage, dataSet.AbrasionLossAverage),
					Tuple.Create(ElementAbrasionLoss, dataSet.Abrasion),
					Tuple.Create(ElementOriginAbrasion, dataSet.OriginAbrasion),
				};

				// 要素と値を使ってデータをDPRから読み込み
				foreach (var add in values) {
					XmlSerializeElement measValueChild = xmlElement.GetFirstChild(add.Item1);
					MeasurementData measData = add.Item2;

					// 値
					XmlSerializeElement valueElement = measValueChild.GetFirstChild(ElementMeasurementValue);
					measData.Value = MeasurementValueXmlSerializer.Deserialize(valueElement);

					// ラベル
					XmlSerializeElement labelElement = measValueChild.GetFirstChild(ElementLabel);
					// A missing Label or Line child leaves that field at its default of null.
					if (labelElement != null) {
						measData.Label = MeasurementValueLabelXmlSerializer.Deserialize(labelElement);
					}

					// ラインROI
					XmlSerializeElement lineElement = measValueChild.GetFirstChild(ElementFigureLine);
					if (lineElement != null) {
						PointD s = DataParser.ParsePointD(lineElement.GetAttribute(AttrFigureLineStart));
						PointD e = DataParser.ParsePointD(lineElement.GetAttribute(AttrFigureLineEnd));
						measData.FigureLine = new LineRoiD(s, e);
					}
				}
			}

			// プロファイル
			ProfileResult profile = DprFilePersister.DeserializeProfile(xmlElement, _data);

			// 復元
			ExtendVsiAbrasionLoss restoredResult = new ExtendVsiAbrasionLoss(profile, dataSet, line1, line2, calcUnit);
			// Registers the restored result under its saved ID, replacing any entry already stored
			// there, so later lookups by that ID find it.
			_idResultTable[resultId] = restoredResult;

			return restoredResult;
		}
	}
}
