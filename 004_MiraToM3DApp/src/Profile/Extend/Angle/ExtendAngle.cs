/*
 * Holds an angle measured between two fitted profile lines. The angle is computed once, at
 * construction, from the lines' intersection and one point on each line at a fixed distance from
 * it. The caller's points only decide which side of the intersection each ray runs; the stored
 * points are recomputed. The result writes itself to an XML element that refers to its lines by
 * Guid, so both lines must be in the ID table before FromXml runs. SetCalibration converts the
 * stored points and label into new units and recalibrates the source profile.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Angle {
	public class ExtendAngle : IExtendProfileResult, IProfileBasedResult {
		#region XMLI

		/// <summary>XML要素名。</summary>
		private const string Element_Angle = "Angle";
		/// <summary>XML要素名。</summary>
		private const string Element_ID = "ID";
		/// <summary>XML要素名。</summary>
		private const string Element_Line1 = "Line1";
		/// <summary>XML要素名。</summary>
		private const string Element_Line2 = "Line2";
		/// <summary>XML要素名。</summary>
		private const string Element_Point1 = "Point1";
		/// <summary>XML要素名。</summary>
		private const string Element_Point2 = "Point2";
		/// <summary>XML要素名。</summary>
		private const string Element_Radius = "ArcRadius";
		/// <summary>XML要素名。</summary>
		private const string Element_LabelPoint = "LabelPoint";

		#endregion

		#region XML フィールド

		/// <summary>
		/// Calibrations the stored coordinates are expressed in; SetCalibration compares against
		/// them and converts from them before replacing them with the source profile's.
		/// </summary>
		private Calibration xyCalib;
		private Calibration zCalib;

		#endregion

		/// <summary>
		/// Distance from the intersection to each ray's end point, counted in XY calibration steps;
		/// it is multiplied by the slope to give D.
		/// </summary>
		private const int StartValue = 100;

		/// <summary>
		/// Fixed at construction; neither SetCalibration nor any setter recomputes it.
		/// </summary>
		private readonly MeasurementValue angle;  //角度

		private readonly ExtendLine line1;
		private readonly ExtendLine line2;
		/// <summary>
		/// End points of the two rays, derived in the constructor rather than copied from the
		/// caller's arguments.
		/// </summary>
		private PointF point1;
		private PointF point2;
		/// <summary>
		/// Arc radius in chart pixels; once a label has been placed, the drawer overwrites it from
		/// the label position.
		/// </summary>
		private int arcRadius;
		/// <summary>
		/// Stays PointF.Empty until placed; the drawer treats Empty as a request to compute a
		/// default label position.
		/// </summary>
		private PointF labelPoint;

		/// <summary>元になったプロファイル。</summary>
		private readonly ProfileResult sourceResult;

		private bool pointed;
		/// <summary>
		/// Set only when LabelPoint actually changes value; cleared by ResetEditFlag.
		/// </summary>
		private bool isEdited;

		/// <summary>データ復元用のストラテジを得る。</summary>
		public static DprRestorer DprRestorer {
			// Each access builds a new restorer that pairs the element-name test with the factory.
			get { return new DprRestorer(CheckXmlElement, FromXml); }
		}

		/// <summary>コンストラクタ。</summary>
		public ExtendAngle(ExtendLine _line1, ExtendLine _line2, PointF _point1, PointF _point2, int _arcRadius, ProfileResult _sourceProfile) {

			this.line1 = _line1;
			this.line2 = _line2;
			this.arcRadius = _arcRadius;
			this.sourceResult = _sourceProfile;

			Calibration calib1 = _sourceProfile.XYCalibration.Clone();
			Calibration calib2 = _sourceProfile.ZCalibration.Clone();
			Calibration.AdjustUnitToSmaller(calib1, calib2);

			// D is StartValue XY steps, taken after AdjustUnitToSmaller has been applied to both
			// clones; for example, a slope of 0.05 gives D = 5.
			double D = StartValue * calib1.Slope;			//描画を開始する距離。

			// p0 is the common point of the two line functions, and both rays start here.
			PointF p0 = _line1.Func.GetIntersection(_line2.Func);

			this.point1 = new PointF();
			this.point2 = new PointF();

			// 交点が物体上に位置するときはD*-1、物体の外に位置するときはDで線を描画する
			int s1 = (_point1.X > p0.X) ? 1 : -1;
			// The passed points matter only through this sign. With p0.X = 10 and D = 5, _point1.X
			// = 12 gives point1.X = 15, while _point1.X = 8 gives 5. A point exactly at p0.X gets
			// -1.
			int s2 = (_point2.X > p0.X) ? 1 : -1;

			// プロファイルと直線L1との交点
			point1.X = (float)(p0.X + s1 * D);
			// Each Y comes from that line's own function, so every stored point lies on its line.
			point1.Y = (float)line1.Func.Calc(p0.X + s1 * D);
			point2.X = (float)(p0.X + s2 * D);
			point2.Y = (float)line2.Func.Calc(p0.X + s2 * D);

			LineRoiF line1ex = new LineRoiF(p0, point1);
			LineRoiF line2ex = new LineRoiF(p0, point2);

			// Uses the static unit as it stands at this moment; a later SetAngleUnit does not
			// change angles already built.
			this.angle = new MeasurementValue(LineRoiF.GetAngle(line1ex, line2ex), GetAngleUnit());

			// Keeps the profile's own calibrations, not the clones used to derive D.
			xyCalib = sourceResult.XYCalibration;
			zCalib = sourceResult.ZCalibration;
		}

		#region プロパティ

		/// <summary>【IProfileResult】 phから抜き出して、反転・正規化された個別プロファイル。</summary>
		public ProfileResult SourceProfile {
			get { return sourceResult; }
		}

		/// <summary>直線1。</summary>
		public ExtendLine Line1 {
			get { return line1; }
		}
		/// <summary>直線2。</summary>
		public ExtendLine Line2 {
			get { return line2; }
		}

		/// <summary>Line1交点。</summary>
		public PointF Point1 {
			get { return point1; }
		}
		/// <summary>Line2交点。</summary>
		public PointF Point2 {
			get { return point2; }
		}

		/// <summary>角度。</summary>
		public MeasurementValue Angle {
			get { return angle; }
		}
		/// <summary>円孤描画用半径。</summary>
		public int ArcRadius {
			get { return arcRadius; }
			set { arcRadius = value; }
		}

		public PointF LabelPoint {
			get { return labelPoint; }
			set {
				// The comparison avoids flagging an edit when the same position is written back.
				if (labelPoint != value) {
					isEdited = true;
				}
				labelPoint = value;
			}
		}

		/// <summary>ポインタが位置するかどうか。</summary>
		public bool Pointed {
			get { return pointed; }
			set { pointed = value; }
		}

		/// <summary>リストビュー表示名。</summary>
		public string Name {
			get { return MeasurementResultNames.ExtendAngle; }
		}
		/// <summary>編集結果を保存するかどうか</summary>
		public bool IsEdited {
			get { return this.isEdited; }
		}

		/// <summary>XML要素にシリアライズできるかどうか。</summary>
		public bool IsXmlSerializable {
			get { return true; }
		}

		#endregion

		/// <summary>単位を設定する。</summary>
		public static void SetAngleUnit(string _unit) {
			// Static, so a single unit is shared by every ExtendAngle constructed afterwards.
			angleUnit = _unit;
		}

		/// <summary>単位を得る。</summary>
		public static string GetAngleUnit() {
			return angleUnit;
		}

		/// <summary>単位。</summary>
		private static string angleUnit = string.Empty;

		/// <summary>指定された計測結果に依存する計測結果かどうかを判定する。</summary>
		/// <param name="_result"></param>
		/// <returns></returns>
		public bool IsDepended(IExtendProfileResult _result) {
			// Reference comparison: this is true only for the exact line instances this angle was
			// built from.
			return ((object)_result == (object)line1) || ((object)_result == (object)line2);
		}

		#region XMLシリアライズ

		/// <summary>指定された要素が自身のものかどうかを判定する。</summary>
		private static bool CheckXmlElement(XmlElement _xmlElement) {
			return _xmlElement.Name == Element_Angle;
		}

		/// <summary>参照情報を含む要素から自身を復元する。</summary>
		private static ExtendAngle FromXml(XmlElement _xmlElement, Dictionary<System.Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data) {
			XmlSerializeElement se = new XmlSerializeElement(_xmlElement);
			// あしらい計測結果用ＩＤ
			System.Guid id = se.GetGuid(Element_ID);
			// 角度を決定する先行直線
			System.Guid iD1 = se.GetGuid(Element_Line1);
			// The indexer throws if Line1 was not restored earlier, and the cast throws if the
			// entry is not an ExtendLine.
			ExtendLine l1 = (ExtendLine)_idResultTable[iD1];
			// 角度を決定する代行直線
			System.Guid iD2 = se.GetGuid(Element_Line2);
			ExtendLine l2 = (ExtendLine)_idResultTable[iD2];
			// 角度決定に寄与する先行直線上の点
			PointF p1 = se.GetPointF(Element_Point1);
			// 角度決定に寄与する代行直線上の点
			PointF p2 = se.GetPointF(Element_Point2);
			// 基点に渡る円弧直線
			int arcRadius = se.GetInt32(Element_Radius);
			// 角度ラベルの座標
			PointF labelPoint = se.GetPointF(Element_LabelPoint);

			// 直線抽出元プロファイル
			ProfileResult src = DprFilePersister.DeserializeProfile(se, _data);

			// The saved points only decide ray direction here; the constructor recomputes the
			// points and the angle.
			ExtendAngle result = new ExtendAngle(l1, l2, p1, p2, arcRadius, src);
			// Assigned through the setter, so a saved label other than Empty marks the restored
			// result as edited.
			result.LabelPoint = labelPoint;
			// Registered under its own id so that later elements can refer to it.
			_idResultTable[id] = result;
			return result;
		}

		/// <summary>自身の情報を保持する要素を生成する。</summary>
		public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, System.Guid> _resultIDTable) {
			// The ID table must hold this result and both lines, or the indexer throws.
			XmlSerializeElement se = new XmlSerializeElement(_xmlDocument, Element_Angle);
			// あしらい計測結果用ＩＤを取得
			se.AddValue(Element_ID, _resultIDTable[this]);
			// 角度を決定する先行直線を取得
			se.AddValue(Element_Line1, _resultIDTable[line1]);
			// 角度を決定する代行直線を取得
			se.AddValue(Element_Line2, _resultIDTable[line2]);
			// 角度決定に寄与する先行直線上の点を取得
			se.AddValue(Element_Point1, point1);
			// 角度決定に寄与する代行直線上の点を取得
			se.AddValue(Element_Point2, point2);
			// 基点に渡る円弧直線
			se.AddValue(Element_Radius, arcRadius);
			// 角度ラベルの座標
			se.AddValue(Element_LabelPoint, labelPoint);

			// Profileレベルの情報を書く
			XmlSerializeElement seProfileInfo = DprFilePersister.CreateProfileElement(sourceResult, _xmlDocument);
			// The profile description is nested inside the angle element, and FromXml reads it
			// back with DeserializeProfile.
			se.AppendChild(seProfileInfo);

			return se.XmlElement;
		}
		#endregion

		#region インターフェース

		/// <summary>編集結果を保存するかどうかのフラグをリセットする</summary>
		public void ResetEditFlag() {
			this.isEdited = false;
		}

		/// <summary>校正を設定する。</summary>
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib) {
			// Nothing changes when both calibrations equal the current ones.
			if (this.xyCalib.Equals(newXYCalib) && this.zCalib.Equals(newZCalib)) {
				return;
			}

			//計測結果の校正方法によって元になったプロファイルの校正も異なる。
			CalibrationUnit oldUnit = Calibration.GetAdjustedUnit(this.xyCalib, this.zCalib);
			CalibrationUnit newUnit = Calibration.GetAdjustedUnit(newXYCalib, newZCalib);

			//Ｚ切片の差
			float zOffset = 0;
			// Both intercepts are expressed in newUnit before comparing; for example, 2 and 5
			// there give zOffset = 3, which is added to each point's Y.
			double oldZIcept = Calibration.Convert(zCalib.Intercept, zCalib.Unit, newUnit);
			double newZIcept = Calibration.Convert(newZCalib.Intercept, newZCalib.Unit, newUnit);
			if (oldZIcept != newZIcept) {
				zOffset += (float)(newZIcept - oldZIcept);
			}

			//座標の校正． 座標情報は保持するが編集処理はしません．
			this.point1.X = (float)Calibration.Convert(point1.X, oldUnit, newUnit);
			this.point1.Y = (float)Calibration.Convert(point1.Y, oldUnit, newUnit) + zOffset;
			this.point2.X = (float)Calibration.Convert(point2.X, oldUnit, newUnit);
			this.point2.Y = (float)Calibration.Convert(point2.Y, oldUnit, newUnit) + zOffset;

			//Ｚ切片の差
			zOffset = 0;
			// The second offset is for the label, whose Y is converted in Z units rather than the
			// adjusted unit, so the intercepts are compared in newZCalib.Unit.
			oldZIcept = Calibration.Convert(zCalib.Intercept, zCalib.Unit, newZCalib.Unit);
			newZIcept = newZCalib.Intercept;
			if (oldZIcept != newZIcept) {
				zOffset += (float)(newZIcept - oldZIcept);
			}

			//ラベルの位置の校正
			this.labelPoint.X = (float)Calibration.Convert(labelPoint.X, this.xyCalib.Unit, newXYCalib.Unit);
			this.labelPoint.Y = (float)Calibration.Convert(labelPoint.Y, zCalib.Unit, newZCalib.Unit) + zOffset;

			//元プロファイルの再校正もしておく。
			sourceResult.SetCalibration(newXYCalib, newZCalib);

			//再校正は保持データではなく描画時に行なうようになるので、保持校正はプロファイルから貰っておくだけにする．
			xyCalib = sourceResult.XYCalibration;
			zCalib = sourceResult.ZCalibration;
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate) {
			// 何もしない
		}

		#endregion
	}
} // end of namespace MiraTo.M3DApp.Profile.Extend.Angle
