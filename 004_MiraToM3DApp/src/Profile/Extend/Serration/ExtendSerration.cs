/*
 * Measures a worn region of a profile between two vertical cursor positions, against a base-height
 * cursor, and keeps the results as an extended profile result. The constructor does all the
 * computation once. It orders and clamps the cursor indexes, takes the width from the profile's X
 * coordinates, and collects the minimum, maximum and average depth over points at or below the
 * base height. Only the raw cursors and the source profile are written to XML, and FromXml feeds
 * them back into the constructor, so loaded results are recomputed. SetCalibration later rescales
 * the stored values when the display units change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.FileIO;
using System.Xml;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DUI.Profile.Extend.Serration;

namespace MiraTo.M3DApp.Profile.Extend.Serration {

    /// <summary>
    ///   拡張解析機能「セレーション」の検出結果です。
    /// </summary>
    public class ExtendSerration: IExtendProfileResult {

        /// <summary>
        /// Element names shared by CreateXmlElement and the CheckXmlElement/FromXml pair; a saved
        /// element can only be read back if both sides use the same names.
        /// </summary>
        private const string Element_Serration = "Serration";
        private const string Element_ID = "ID";
        private const string Element_X1 = "X1";
        private const string Element_X2 = "X2";
        private const string Element_BaseHeight = "BaseHeight";

        /// <summary>
        /// Calibrations in force when the values were last computed or converted; SetCalibration
        /// converts from these to the new ones and then replaces them.
        /// </summary>
        private Calibration xyCalib;							//摩耗（長さ）の表示単位維持用
        private Calibration zCalib;							//摩耗（深さ）の表示単位維持用
        /// <summary>
        /// Raw cursor arguments as passed in, neither ordered nor clamped; these are what X1, X2
        /// and BaseHeight return and what gets serialized.
        /// </summary>
        private int x1, x2;                             //画面3D横カーソル位置
        private int baseHeight;                         //画面3D上下カーソル位置
        private readonly ProfileResult sourceResult;	//元の断面曲線
        /// <summary>
        /// Each result is MeasurementValue.Empty when the cursors collapse to one index or when no
        /// point lies at or below the base height.
        /// </summary>
        private MeasurementValue width;					//摩耗（長さ）
        private MeasurementValue depthMax;              //摩耗（深さ）
        private MeasurementValue depthMin;              //摩耗（深さ）
        private MeasurementValue depthAvg;              //摩耗（深さ）

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="verticalCursor1"></param>
        /// <param name="verticalCursor2"></param>
        /// <param name="baseHorizontalCursor"></param>
        /// <param name="sourceProfile"></param>
        public ExtendSerration(int verticalCursor1,int verticalCursor2,int baseHorizontalCursor, ProfileResult sourceProfile) {

            xyCalib=sourceProfile.XYCalibration;
            zCalib=sourceProfile.ZCalibration;
            sourceResult = sourceProfile;
            this.x1 = verticalCursor1;
            this.x2 = verticalCursor2;
            this.baseHeight = baseHorizontalCursor;

            //カーソルで指定されたベース領域の計算
            int cur1 = Math.Min(verticalCursor1, verticalCursor2);
            // The cursors are ordered and then clamped to valid indexes. For example, cursors 120
            // and 30 on a 100-point HeightList give cur1 = 30 and cur2 = 99. If both cursors lie
            // past the end, they clamp to the same index, which the next check treats as an empty
            // result.
            int cur2 = Math.Max(verticalCursor1, verticalCursor2);
            cur1 = Math.Max(Math.Min(cur1, sourceProfile.HeightList.Length - 1), 0);
            cur2 = Math.Max(Math.Min(cur2, sourceProfile.HeightList.Length - 1), 0);

            //オーサライズ・サーフェイスには領域外クリックで摩耗面積=0となるバグがある。面積=0に対する除算エラーを防ぐため特別扱いとしたい。
            if (cur1 == cur2) {
                width = MeasurementValue.Empty;
                this.depthMin = MeasurementValue.Empty;
                this.depthMax = MeasurementValue.Empty;
                this.depthAvg = MeasurementValue.Empty;
                return;
            }

            //左右カーソル交点の算出
            double x1MeasureValue = sourceProfile.IndexToX(cur1);
            // Width is the X distance between the clamped end points, in the XY unit, and does not
            // depend on the base height.
            double x2MeasureValue = sourceProfile.IndexToX(cur2);
            string xyUnitString=sourceProfile.XYCalibration.UnitString;
            this.width = new MeasurementValue(Math.Abs(x1MeasureValue - x2MeasureValue), xyUnitString);

            //上下カーソル交点に対応する深さ座標を算出
            double y = sourceProfile.HeightToY(baseHorizontalCursor);

            //min初期値は大きな値、max初期値は小さな値。avg初期値=0。
            double d_min = double.MaxValue;
            double d_max = double.MinValue;
            double d_avg = 0d;

            int count = 0;
            //左右カーソル間の深さの最小値と最大値を求める
            string zUnitString=sourceProfile.ZCalibration.UnitString;
            // The range is inclusive and reads AveHeightList with bounds taken from HeightList, so
            // AveHeightList must be at least as long as HeightList.
            for (int x = cur1; x <= cur2; ++x) {
                double depth = sourceProfile.AveHeightList[x];
                if (depth > y) {//カーソルを下回る領域=経年変化がないはずの領域。使用しない。
                    continue;
                }
                // Depth is measured downward from the base. With y = 5.0 and heights 6.0, 4.0 and
                // 3.0, the first height is skipped and the depths 1.0 and 2.0 give min 1.0, max
                // 2.0 and average 1.5. A height equal to y counts as depth 0.
                depth = y - depth;
                d_min = Math.Min(d_min, depth);
                d_max = Math.Max(d_max, depth);
                d_avg += depth;
                count++;
            }

            // With no point at or below the base height, count stays zero; returning Empty here
            // keeps the division by count and the MaxValue/MinValue start values out of the
            // results.
            if (count <= 0) {////領域外クリックで摩耗深さ=0となるバグがある
                this.depthMin = MeasurementValue.Empty;
                this.depthMax = MeasurementValue.Empty;
                this.depthAvg = MeasurementValue.Empty;
                return;
            }

            this.depthMin = new MeasurementValue(d_min, zUnitString);
            this.depthMax = new MeasurementValue(d_max, zUnitString);
            // The average covers the used points only, since count excludes every skipped height.
            this.depthAvg = new MeasurementValue(d_avg / count, zUnitString);
        }

        #region IExtendProfileResult メンバー

        /// <summary>
        /// 元の断面曲線を取得します。
        /// </summary>
        public ProfileResult SourceProfile {
            get {
                return sourceResult;
            }
        }

        /// <summary>
        /// Cursor values are returned unclamped, exactly as given to the constructor.
        /// </summary>
        public int X1 {
            get { return x1; }
        }

        public int X2 {
            get { return x2; }
        }

        public int BaseHeight {
            get { return baseHeight; }
        }

        /// <summary>
        /// 摩耗の（長さ）を取得します。
        /// </summary>
        public MeasurementValue Width {
            get { 
                return width;
            }
        }

        /// <summary>
        /// 摩耗の（深さ）を取得します。
        /// </summary>
        public MeasurementValue DepthMin {
            get {
                return depthMin;
            }
        }
        public MeasurementValue DepthMax {
            get {
                return depthMax;
            }
        }
        public MeasurementValue DepthAvg {
            get {
                return depthAvg;
            }
        }

        /// <summary>
        /// ポイント状態を取得または設定します。このクラスではプロパティがあるだけで動作は意味を持ちません。
        /// </summary>
        public bool Pointed {
            // Always reports not pointed and ignores any assigned value.
            get {
                return false;
            }
            set {
            }
        }

        /// <summary>
        /// 表示用の名称を取得します。
        /// </summary>
        public string Name {
            get { return SerrationResource.ResultNameSerration; }
        }

        /// <summary>
        /// このインスタンスが編集されたかどうかを取得します。
        /// </summary>
        public bool IsEdited {
            get { return false; }
        }

        /// <summary>
        /// このインスタンスが XML シリアライズ可能かどうかを取得します。
        /// </summary>
        public bool IsXmlSerializable {
            get { return true; }
        }

        /// <summary>
        /// 本クラスに挿入する DprRestorer です。
        /// </summary>
        public static DprRestorer DprRestorer {
            get {
                // A new restorer is created on each read; it pairs the element-name test with
                // FromXml so the loader can recognise and rebuild Serration elements.
                return new DprRestorer(CheckXmlElement, FromXml);
            }
        }

        #endregion

        /// <summary>
        /// 幅のユニット文字列を返します
        /// </summary>
        /// <param name="xy"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static string GetWidthUnitString(Calibration xy, Calibration z) {
            // The z calibration is not used; width is always in the XY unit, matching the
            // constructor.
            return xy.UnitString;
        }

        /// <summary>
        /// 深さのユニット文字列を返します。
        /// </summary>
        /// <param name="xy"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static string GetDepthUnitString(Calibration xy, Calibration z) {
            // The xy calibration is not used; depths are always in the Z unit, matching the
            // constructor.
            return z.UnitString;
        }

        /// <summary>
        /// 指定したリザルトがこのリザルト編集中あるいは解除中における依存結果かどうかを判断します。
        /// 依存する要素はないので、常に false を返します。
        /// </summary>
        /// <param name="_result"></param>
        /// <returns></returns>
        public bool IsDepended(IExtendProfileResult _result) {
            return false;
        }

        #region 保存周りのコード

        private static bool CheckXmlElement(XmlElement _xmlElement) {
            // Matches on the element name alone.
            return (_xmlElement.Name == Element_Serration);
        }

        private static ExtendSerration FromXml(XmlElement _xmlElement, Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data) {
            XmlSerializeElement serializeElment = new XmlSerializeElement(_xmlElement);
            Guid id = serializeElment.GetGuid(Element_ID);
            int X1=serializeElment.GetInt32(Element_X1);
            int X2=serializeElment.GetInt32(Element_X2);
            int BaseHeight=serializeElment.GetInt32(Element_BaseHeight);
            // The source profile is read back from the same element that CreateXmlElement appends
            // it to as a child.
            ProfileResult sourceProfile = DprFilePersister.DeserializeProfile(serializeElment, _data);
            // Measurements are not read from XML; the constructor recomputes them from the cursors
            // and the deserialized profile, in that profile's calibration.
            ExtendSerration loaded = new ExtendSerration(X1, X2,BaseHeight,sourceProfile);

            // Uses indexer assignment, so an ID that is already present is overwritten rather than
            // rejected.
            _idResultTable[id] = loaded;

            return loaded;
        }

        public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable) {
            XmlSerializeElement xmlElement = new XmlSerializeElement(_xmlDocument, Element_Serration);
            // This instance must already be a key of _resultIDTable, or the indexer throws
            // KeyNotFoundException.
            xmlElement.AddValue(Element_ID, _resultIDTable[this]);
            xmlElement.AddValue(Element_X1, this.X1);
            xmlElement.AddValue(Element_X2, this.X2);
            xmlElement.AddValue(Element_BaseHeight, this.BaseHeight);            
            // The profile is nested as a child element so that FromXml can deserialize it from the
            // same element.
            XmlSerializeElement sourceProfileElement = DprFilePersister.CreateProfileElement(sourceResult, _xmlDocument);
            xmlElement.AppendChild(sourceProfileElement);
            return xmlElement.XmlElement;
        }

        /// <summary>
        /// すべてのデータに対する編集フラグをクリアします。
        /// </summary>
        public void ResetEditFlag() {
           
        }

        #endregion

        /// <summary>
        /// 表示単位などのキャリブレーション情報を設定します。
        /// </summary>
        /// <param name="newXYCalib"></param>
        /// <param name="newZCalib"></param>
        public void SetCalibration(Calibration newXYCalib, Calibration newZCalib) {

            // 表示単位の変更による再計算を行いたいのですが、差異の検出は、
            // caliationクラスのデータに頼ることにします。
            bool sameXYUnit = this.xyCalib.Equals(newXYCalib);
            // Whether a conversion is needed is decided only through Calibration.Equals.
            bool sameZUnit = this.zCalib.Equals(newZCalib);

            if (!sameXYUnit) {
                // 計算結果に存在する長さを現在の単位から新しい単位に変換する
                double convertWidth=Calibration.Convert(width.Value, xyCalib.Unit, newXYCalib.Unit);
                // Converts from the old calibration's unit to the new one and replaces the unit
                // string, so the value and its label stay consistent.
                width = new MeasurementValue(convertWidth, newXYCalib.UnitString);
            }
            if (!sameZUnit) {
                // 深さも同様
                string displayUnit = newZCalib.UnitString;

                // Like width, the depths are rebuilt with the new unit string.
                depthMin = new MeasurementValue(Calibration.Convert(depthMin.Value, zCalib.Unit, newZCalib.Unit), displayUnit);
                depthMax = new MeasurementValue(Calibration.Convert(depthMax.Value, zCalib.Unit, newZCalib.Unit), displayUnit);
                depthAvg = new MeasurementValue(Calibration.Convert(depthAvg.Value, zCalib.Unit, newZCalib.Unit), displayUnit);
            }
            // The source profile is updated only when something differs, but the stored
            // calibrations below are replaced on every call, so the next call converts from the
            // new ones.
            if(!sameXYUnit || !sameZUnit)
            // プロファイルを置き換える
                sourceResult.SetCalibration(newXYCalib, newZCalib);
            xyCalib = newXYCalib;
            zCalib = newZCalib;
        }

        /// <summary>
        /// 拡張解析機能の検出結果を検出したときの座標を新しいものに置き換えます。
        /// （解析処理は行いません）
        /// </summary>
        /// <param name="newXYCoordinate"></param>
        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate) {
           
        }
    }
}
