/*
 * Holds one intersection point of two profile features, either two straight lines or a line and a
 * circle, kept in the units of its source profile. Create computes the point or points and builds
 * one instance per point. SetCalibration re-expresses the stored point when the profile's
 * calibration changes. CreateXmlElement writes the two feature IDs, the point and the source
 * profile. FromXml, reached through DprRestorer, reads them back and resolves both features from
 * the shared ID table.
 */
using System.Drawing;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend.Intersection
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using MiraTo.M3DApp.Common.FileIO;
    using MiraTo.M3DApp.Profile.Extend.Circle;
    using MiraTo.M3DApp.Profile.Extend.Line;
    using MiraTo.M3DUI.Resources;
    using MiraTo.D3Viewer.Core;
    using D3Measurement.Profile;

    /// <summary>
    /// 線同士の交点を求める処理を実装するクラスです。
    /// </summary>
    public class ExtendIntersection : IPositionProfileResult
    {
        /// <summary>
        /// XMLの要素名(交点の指定座標)
        /// </summary>
        private const string Element_Intersection = "Intersection";

        /// <summary>
        /// XML要素名(ID)
        /// </summary>
        private const string Element_ID = "ID";

        /// <summary>
        /// XML要素名(線1)
        /// </summary>
        private const string Element_Line1 = "Line1";

        /// <summary>
        /// XML要素名(線2)
        /// </summary>
        private const string Element_Line2 = "Line2";

        /// <summary>
        /// XML要素名(ポイント)
        /// </summary>
        private const string Element_Point = "Point";

        /// <summary>
        /// XY方向の位置のキャリブレーションです。
        /// </summary>
        private MiraTo.D3Measurement.Calibration xyCalib;

        /// <summary>
        /// Z方向の位置及び高さのキャリブレーションです。
        /// </summary>
        private D3Measurement.Calibration zCalib;

        /// <summary>
        /// 交点を計算する線の測定値です。
        /// </summary>
        private readonly ILineProfileResult line1;

        /// <summary>
        /// 交点を計算する線の測定値です。
        /// </summary>
        private readonly ILineProfileResult line2;

        /// <summary>
        /// 交点の位置です。
        /// </summary>
        private PointF intersection;

        /// <summary>
        /// ソースプロファイル
        /// </summary>
        private readonly ProfileResult sourceResult;

        /// <summary>
        /// ポイントされたか
        /// </summary>
        private bool pointed;

        /// <summary>
        /// 交点を求めるクラスを初期化します。
        /// </summary>
        /// <param name="_line1">交点を算出する線の測定値です。</param>
        /// <param name="_line2">交点を算出する線の測定値です。</param>
        /// <param name="_point">交点を算出する座標です。</param>
        /// <param name="_sourceProfile">ソースプロファイル</param>
        private ExtendIntersection(ILineProfileResult _line1, ILineProfileResult _line2
            , PointF _point, ProfileResult _sourceProfile)
        {
            this.line1 = _line1;
            this.line2 = _line2;

            PointF point = _point;

            // AdjustUnitToSmaller is given these clones, while the source profile's own
            // XYCalibration and ZCalibration are read separately below as the conversion targets
            // and are the calibrations stored on this instance.
            Calibration xyCalibration = _sourceProfile.XYCalibration.Clone();
            Calibration zCalibration = _sourceProfile.ZCalibration.Clone();

            D3Measurement.Calibration.AdjustUnitToSmaller(xyCalibration, zCalibration);

            // 座標を調整する
            point.X = (float)D3Measurement.Calibration.Convert(point.X, xyCalibration.Unit, _sourceProfile.XYCalibration.Unit);
            // Y is converted from the same adjusted XY unit as X, but into the source profile's Z
            // unit, so afterwards the point is in the source profile's own XY and Z units.
            point.Y = (float)D3Measurement.Calibration.Convert(point.Y, xyCalibration.Unit, _sourceProfile.ZCalibration.Unit);

            this.intersection = point;
            this.sourceResult = _sourceProfile;
            // These references record the calibration the stored point is currently expressed in;
            // SetCalibration compares against them and converts from their units before replacing
            // them.
            this.xyCalib = this.sourceResult.XYCalibration;
            this.zCalib = this.sourceResult.ZCalibration;
        }

        /// <summary>
        /// ExtendIntersectionEdittingOperation maps this stored chart value to pixels for hit
        /// testing.
        /// </summary>
        public PointF Position
        {
            get
            {
                return this.intersection;
            }
        }

        /// <summary>
        /// ソースプロファイル
        /// </summary>
        public D3Measurement.Profile.ProfileResult SourceProfile
        {
            get
            {
                return this.sourceResult;
            }
        }

        /// <summary>
        /// ポイントされたか
        /// </summary>
        public bool Pointed
        {
            get
            {
                return this.pointed;
            }

            set
            {
                this.pointed = value;
            }
        }

        /// <summary>
        /// 交点の名称を取得します。
        /// </summary>
        public string Name
        {
            get
            {
                return MeasurementResultNames.ExtendIntersection;
            }
        }

        /// <summary>
        /// 交点のIsEditedを取得します。
        /// </summary>
        public bool IsEdited { get { return false; } }

        /// <summary>
        /// 交点をXMLへシリアライズできるかを取得します。
        /// </summary>
        public bool IsXmlSerializable
        {
            get { return true; }
        }

        /// <summary>
        /// DPRファイル復元クラスを取得します。
        /// </summary>
        public static DprRestorer DprRestorer
        {
            // A new restorer is built on every access, pairing CheckXmlElement as the element-name
            // test with FromXml as the reader.
            get { return new DprRestorer(CheckXmlElement, FromXml); }
        }

        /// <summary>
        /// 交点の測定項目を取得します。
        /// </summary>
        public D3Measurement.MeasurementItem[] Items
        {
            // Always throws, so callers must not read Items from an intersection.
            get
            {
                //使用されていないので実装はしない。
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 交点を求めるクラスのインスタンスを生成します。
        /// </summary>
        /// <param name="_line1">交点を算出する線の測定値です。</param>
        /// <param name="_line2">交点を算出する線の測定値です。</param>
        /// <param name="_sourceProfile">ソースプロファイル</param>
        public static ExtendIntersection[] Create(ILineProfileResult _line1, ILineProfileResult _line2
            , D3Measurement.Profile.ProfileResult _sourceProfile)
        {
            // Only two combinations are handled: two ExtendLine features give exactly one point,
            // and an ExtendLine with an ExtendCircle in either order gives one instance per point
            // found; any other pair, including two circles, returns null.
            if (_line1 is ExtendLine && _line2 is ExtendLine)
            {
                // The tool stops before calling Create when two lines have equal slopes, so from
                // the tool this branch sees only lines of differing slope.
                PointF intersection = ((ExtendLine)_line1).Func.GetIntersection(((ExtendLine)_line2).Func);
                return new[] { new ExtendIntersection(_line1, _line2, intersection, _sourceProfile) };
            }
            else if ((_line1 is ExtendCircle && _line2 is ExtendLine) || (_line1 is ExtendLine && _line2 is ExtendCircle))
            {
                ExtendCircle circle; ExtendLine line;
                // The features are sorted by type only so that GetIntersection is called on the
                // line; both constructor calls still pass _line1 and _line2 in the caller's order.
                if (_line1 is ExtendLine)
                {
                    line = (ExtendLine)_line1;
                    circle = (ExtendCircle)_line2;
                }
                else
                {
                    line = (ExtendLine)_line2;
                    circle = (ExtendCircle)_line1;
                }

                PointF[] intersections = line.Func.GetIntersection(circle.Center, circle.Radius.Value);
                // Null is passed on unchanged, and the tool shows an error for it.
                if (intersections == null)
                    return null;

                // Two crossing points, for example, yield a two-element array sharing the same
                // features and source profile; the tool adds all of them and selects the last.
                var intersectionArray = new ExtendIntersection[intersections.Length];
                for (int i = 0; i < intersections.Length; i++)
                    intersectionArray[i] = new ExtendIntersection(_line1, _line2, intersections[i], _sourceProfile);
                return intersectionArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 交点が指定した測定値に依存しているかが取得します。
        /// </summary>
        /// <param name="_result">依存チェックを行う測定値です。</param>
        public bool IsDepended(IExtendProfileResult _result)
        {
            // Reference comparison: true only when the argument is the very object held as line1
            // or line2.
            return _result == this.line1 || _result == this.line2;
        }

        /// <summary>
        /// 指定したXML要素が交点のものであるか判定します。
        /// </summary>
        /// <param name="_xmlElement">XML要素です</param>
        private static bool CheckXmlElement(XmlElement _xmlElement)
        {
            return _xmlElement.Name == Element_Intersection;
        }

        /// <summary>
        /// XML要素から交点を復元します。
        /// </summary>
        /// <param name="_xmlElement">XML要素です。</param>
        /// <param name="_idResultTable">各測定値に紐付けされたIDテーブルです。参照先が分からない場合はメソッド内でテーブルに追加してください。</param>
        /// <param name="_data">復元を行ったデータです。</param>
        private static ExtendIntersection FromXml(XmlElement _xmlElement
            , Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data)
        {
            var element = new XmlSerializeElement(_xmlElement);

            Guid id = element.GetGuid(Element_ID);
            Guid id1 = element.GetGuid(Element_Line1);
            // Both features must already be in the table under their saved IDs; the indexer throws
            // KeyNotFoundException for a missing ID, and the cast throws if the entry is not a
            // line result.
            var line1 = (ILineProfileResult)_idResultTable[id1];
            Guid id2 = element.GetGuid(Element_Line2);
            var line2 = (ILineProfileResult)_idResultTable[id2];

            D3Measurement.Profile.ProfileResult sourceResult = DprFilePersister.DeserializeProfile(element, _data);
            ExtendIntersection intersection;
            // A saved point wins: the constructor's unit conversion is overwritten just below with
            // the saved value, which CreateXmlElement wrote already in the source profile's units.
            if (element.ExistsValue(Element_Point))
            {
                PointF p = element.GetPointF(Element_Point);
                intersection = new ExtendIntersection(line1, line2, p, sourceResult);
                intersection.intersection = p;
            }
            else
            {
                // Without a saved point the intersection is recomputed and only the first instance
                // is kept, so for a line and a circle any second point is not restored; a null
                // from Create makes the indexing throw.
                intersection = ExtendIntersection.Create(line1, line2, sourceResult)[0];
            }
            // Registering under the saved ID lets later elements that refer to this intersection
            // resolve it.
            _idResultTable[id] = intersection;
            return intersection;
        }

        /// <summary>
        /// XML要素を初期化します。
        /// </summary>
        /// <param name="_xmlDocument">XML要素を作成するのに使われるXMLドキュメントです。</param>
        /// <param name="_resultIDTable">各測定値に紐付けされたIDテーブルです。IDが生成されていない測定値がある場合は新規でIDを生成してください。</param>
        public XmlElement CreateXmlElement(XmlDocument _xmlDocument
            , Dictionary<IExtendProfileResult, Guid> _resultIDTable)
        {
            var element = new XmlSerializeElement(_xmlDocument, Element_Intersection);

            // The indexer requires this instance and both features to have IDs already, otherwise
            // KeyNotFoundException is thrown.
            element.AddValue(Element_ID, _resultIDTable[this]);
            element.AddValue(Element_Line1, _resultIDTable[this.line1]);
            element.AddValue(Element_Line2, _resultIDTable[this.line2]);
            // The point is written in the units of the latest calibration, and FromXml reads it
            // back without conversion.
            element.AddValue(Element_Point, this.intersection);

            XmlSerializeElement sourceElement = DprFilePersister.CreateProfileElement(this.sourceResult, _xmlDocument);
            element.AppendChild(sourceElement);

            return element.XmlElement;
        }

        /// <summary>
        /// 測定値を新規で追加した時のフラグを初期化します。
        /// </summary>
        public void ResetEditFlag()
        {
        }

        /// <summary>
        /// The equality check makes a repeated call with the same pair do nothing.
        /// </summary>
        public void SetCalibration(D3Measurement.Calibration newXYCalib, D3Measurement.Calibration newZCalib)
        {
            // 設定するキャリブレーションと同じだったら何もしない
            if (this.xyCalib.Equals(newXYCalib) && this.zCalib.Equals(newZCalib))
                return;

            // The conversions read this.xyCalib and this.zCalib before they are replaced at the
            // end, because those hold the units the point is in now.
            this.intersection.X = (float)Calibration.Convert(this.intersection.X, this.xyCalib.Unit, newXYCalib.Unit);
            this.intersection.Y = (float)Calibration.Convert(this.intersection.Y, this.zCalib.Unit, newZCalib.Unit);

            // キャリブレーションでInterceptが異なる場合は切片分が違うので相殺
            double intercept1 = Calibration.Convert(this.zCalib.Intercept, this.zCalib.Unit, newZCalib.Unit);
            double intercept2 = newZCalib.Intercept;
            // Example: if the old Z intercept, converted into the new unit, is 2.0 and the new
            // intercept is 3.0, Y gains 1.0; equal intercepts leave Y untouched.
            if (intercept1 != intercept2)
                this.intersection.Y += (float)(intercept2 - intercept1);

            // The source profile gets the same calibration pair as the one recorded in the fields
            // below.
            this.sourceResult.SetCalibration(newXYCalib, newZCalib);

            this.xyCalib = newXYCalib;
            this.zCalib = newZCalib;
        }

        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
        {
        }
    }
}
