/*
 * Represents a straight-line measurement fitted on a profile: a LinearFunction (slope and
 * intercept) plus the profile result it came from, whose XY and Z calibrations it copies at
 * construction. The line is saved as a Line XML element carrying its ID, slope and intercept, with
 * the source profile appended as a child, and DprRestorer pairs CheckXmlElement with FromXml to
 * rebuild it. SetCalibration rescales the intercept to the new unit, shifts it by the change in
 * the Z calibration intercept, then pushes the new calibration on to the source profile. The edit,
 * dependency and XY-coordinate members do nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.Extend.Persister;

namespace MiraTo.M3DApp.Profile.Extend.Line
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    /// <summary>
    /// 直線計測結果クラス
    /// </summary>
    public class ExtendLine : ILineProfileResult
    {
        #region フィールド

        #region 定数

        /// <summary>直線要素名</summary>
        private const string Element_Line = "Line";

        /// <summary>直線ID属性名</summary>
        private const string Element_ID = "ID";

        /// <summary>直線傾き属性名</summary>
        private const string Element_Slope = "Slope";

        /// <summary>直線切片属性名</summary>
        private const string Element_Intercept = "Intercept";

        #endregion

        #region インスタンス変数

        /// <summary>XY方向キャリブレーション情報</summary>
        private Calibration xyCalib;

        /// <summary>Z方向キャリブレーション情報</summary>
        private Calibration zCalib;

        /// <summary>直線のモデル</summary>
        private readonly LinearFunction func;

        /// <summary>この計測結果の元になった断面計測結果</summary>
        private readonly ProfileResult sourceResult;

        /// <summary>ポイント</summary>
        private bool pointed;

        #endregion

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 直線計測結果オブジェクトを生成
        /// </summary>
        /// <param name="_func">直線のモデル</param>
        /// <param name="_sourceProfile">この計測結果の元になった断面計測結果</param>
        public ExtendLine(LinearFunction _func, ProfileResult _sourceProfile)
        {
            this.func = _func;
            this.sourceResult = _sourceProfile;
            // The stored calibrations are the baseline that SetCalibration compares against and
            // converts from; they start equal to the source profile's.
            this.xyCalib = this.sourceResult.XYCalibration;
            this.zCalib = this.sourceResult.ZCalibration;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 直線モデルを取得
        /// </summary>
        public LinearFunction Func
        {
            get { return this.func; }
        }

        /// <summary>
        /// この計測結果のもとになった断面計測結果を取得
        /// </summary>
        public ProfileResult SourceProfile
        {
            get
            {
                return this.sourceResult;
            }
        }

        /// <summary>
        /// ポイント状態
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

        #region IMeasurementResult メンバ

        /// <summary>
        /// 計測器名称を取得
        /// </summary>
        public string Name
        {
            get { return MeasurementResultNames.ExtendLine; }
        }

        /// <summary>
        /// 編集されている場合に true、それ以外は false を返却
        /// </summary>
        public bool IsEdited
        {
            // No edit tracking: the line is always reported as unedited, and ResetEditFlag below
            // has nothing to clear.
            get { return false; }
        }

        /// <summary>
        /// XML ファイルパースクラスが生成可能なとき true、それ以外は falseを返却
        /// </summary>
        public bool IsXmlSerializable
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// DPRファイル復元オブジェクトを取得
        /// </summary>
        public static DprRestorer DprRestorer
        {
            get
            {
                // A new restorer is created on each access; it recognizes an element with
                // CheckXmlElement and builds the line with FromXml.
                return new DprRestorer(CheckXmlElement, FromXml);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 表示傾き単位ラベルを取得
        /// </summary>
        /// <param name="xyCalib">XY方向キャリブレーション情報</param>
        /// <param name="zCalib">Z方向キャリブレーション情報</param>
        /// <returns>表示傾き単位ラベル</returns>
        public static string GetSlopeUnitString(Calibration xyCalib, Calibration zCalib)
        {
            //傾きは実効値半径が微妙にディスプレイ寸法の0.3mmからpixel位置単位に変換して測定されるため、絶対値に意味が見いだせなくなった。
            //単位なぞ付けられないから付けていない。
            return "";
        }

        /// <summary>
        /// 表示長さのキャリブレーション単位を取得
        /// </summary>
        /// <param name="xyCalib">XY方向キャリブレーション情報</param>
        /// <param name="zCalib">Z方向キャリブレーション情報</param>
        /// <returns>キャリブレーション単位</returns>
        public static CalibrationUnit GetUnit(Calibration xyCalib, Calibration zCalib)
        {
            // The common unit in which the line's slope and intercept are expressed;
            // MakeMeasureResult fits in this unit and GetLineLocationOnChart evaluates the
            // function in it.
            return Calibration.GetAdjustedUnit(xyCalib, zCalib);
        }

        #region IProfileBasedResult メンバ

        /// <summary>
        /// 指定の計測結果オブジェクトが、この計測結果オブジェクトに依存しているかどうかを判定
        /// </summary>
        /// <param name="_result">確認対象の計測結果オブジェクト</param>
        /// <returns>true : 依存されている　false : 依存されていない</returns>
        public bool IsDepended(IExtendProfileResult _result)
        {
            // Always false: no other extend result is treated as depending on a line.
            return false;
        }

        #endregion

        #region IXmlSerializable メンバ

        /// <summary>
        /// この計測器にとって XML 要素か判定
        /// </summary>
        /// <param name="_xmlElement">ロードされた XML 要素</param>
        /// <returns>true : この計測器にとって XML 要素である、false : この計測器にとって XML 要素でない</returns>
        private static bool CheckXmlElement(XmlElement _xmlElement)
        {
            // Case-sensitive match on the element name alone; attributes and children are not
            // checked here.
            return _xmlElement.Name == Element_Line;
        }

        /// <summary>
        /// XML 要素から計測器インスタンスを生成し返却
        /// </summary>
        /// <param name="_xmlElement">生成対象の XML 要素</param>
        /// <param name="_idResultTable">既に生成されている計測器を管理するテーブル。生成した計測器はこのテーブルに登録する</param>
        /// <param name="_data">計測データ（生成した結果を計測データにも登録することを想定）</param>
        /// <returns>生成した計測結果</returns>
        private static ExtendLine FromXml(XmlElement _xmlElement, Dictionary<Guid, IExtendProfileResult> _idResultTable, D3ViewerData _data)
        {
            XmlSerializeElement xmlElem = new XmlSerializeElement(_xmlElement);
            // The ID is the key under which the restored line is registered in the table at the
            // end.
            Guid id = xmlElem.GetGuid(Element_ID);
            Double slope = xmlElem.GetDouble(Element_Slope);
            Double itcpt = xmlElem.GetDouble(Element_Intercept);
            LinearFunction func = new LinearFunction(slope, itcpt);

            // The source profile is rebuilt from the same element, matching the child that
            // CreateXmlElement appends.
            ProfileResult sourceResult = DprFilePersister.DeserializeProfile(xmlElem, _data);

            // The constructor copies the restored profile's calibrations, so they become the
            // line's calibration baseline.
            ExtendLine result = new ExtendLine(func, sourceResult);

            // Indexer assignment: an ID already in the table is overwritten rather than raising an
            // error.
            _idResultTable[id] = result;

            return result;
        }

        /// <summary>
        /// 計測器を XML 要素に変換
        /// </summary>
        /// <param name="_xmlDocument">生成対象 XML ドキュメント</param>
        /// <param name="_resultIDTable">保存する計測結果と ID の対応表</param>
        /// <returns>生成した XML 要素、この参照が戻り値として返却される IXmlSerializable 派生クラスインスタンスのXML ファイルへのパースに利用される</returns>
        public XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable)
        {
            XmlSerializeElement result = new XmlSerializeElement(_xmlDocument, Element_Line);
            // The dictionary indexer throws KeyNotFoundException if this line was not registered
            // in the table before saving.
            result.AddValue(Element_ID, _resultIDTable[this]);
            result.AddValue(Element_Slope, this.func.Slope);
            result.AddValue(Element_Intercept, this.func.Intercept);

            // The full source profile is embedded in the line's element, which is where FromXml
            // reads it back from.
            XmlSerializeElement profileElem = DprFilePersister.CreateProfileElement(this.sourceResult, _xmlDocument);
            result.AppendChild(profileElem);

            return result.XmlElement;
        }

        #endregion

        /// <summary>
        /// この計測器の編集フラグをリセットする
        /// </summary>
        public void ResetEditFlag()
        {
        }

        #region キャリブレーション関係

        /// <summary>
        /// XY方向、Z方向のキャリブレーション情報を変更
        /// </summary>
        /// <param name="newXYCalib">新しいXY方向のキャリブレーション情報</param>
        /// <param name="newZCalib">新しいZ方向のキャリブレーション情報</param>
        public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
        {
            // Returns early when both stored calibrations report Equals to the new ones.
            if ((this.xyCalib.Equals(newXYCalib) == true) && (this.zCalib.Equals(newZCalib) == true))
            {
                return;
            }

            // Both units are worked out before anything changes, because the stored calibrations
            // still describe the old state. The intercept is then converted from oldUnit to
            // newUnit, while the slope is left as it is.
            CalibrationUnit oldUnit = GetUnit(this.xyCalib, this.zCalib);
            CalibrationUnit newUnit = GetUnit(newXYCalib, newZCalib);

            //■注意！XY方向とZ方向で単位が異なることを前提に組んであります。

            this.func.Intercept = Calibration.Convert(this.func.Intercept, oldUnit, newUnit);

            //直線のZ方向の長さは断面の長さをZ方向に単位変換したものに相当するので、
            //断面のZ方向キャリブの単位変換に応じて切片を移動
            Double oldzcalibInterceptValue = Calibration.Convert(this.zCalib.Intercept, this.zCalib.Unit, newUnit);
            // Both Z-calibration intercepts are expressed in newUnit so they can be compared and
            // subtracted directly.
            Double newzcalibInterceptValue = Calibration.Convert(newZCalib.Intercept, newZCalib.Unit, newUnit);
            if (oldzcalibInterceptValue != newzcalibInterceptValue)
            {
                // Shifts the line by the change in Z offset. Example: an old Z intercept of 0 and
                // a new one of 2, both in newUnit, raise the line's intercept by 2.
                this.func.Intercept += newzcalibInterceptValue - oldzcalibInterceptValue;
            }

            //遡って断面のキャリブレーションを変更
            this.sourceResult.SetCalibration(newXYCalib, newZCalib);

            // The stored calibrations are replaced last because the steps above read the old
            // values from them.
            this.xyCalib = newXYCalib;
            this.zCalib = newZCalib;
        }

        /// <summary>
        /// XY座標系を変更
        /// </summary>
        /// <param name="newXYCoordinate">新しい XY 座標情報</param>
        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
        {
        }

        #endregion

        #endregion
    }
}
