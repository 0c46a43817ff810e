/*
 * Reads and writes the XML for profile lines and extend measurement results. A static list of
 * DprRestorer entries drives loading: each child of the root element goes to the first restorer
 * whose check accepts it, and all restorers receive one shared Guid-to-result table. Saving first
 * gives each result a new Guid, then lets each result build its own element against that table,
 * and resets the edit flag of each result written. DeserializeProfile and CreateProfileElement map
 * a ProfileResult to and from a Profile element holding start, end, fixed direction and an
 * optional slope and intercept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Common.FileIO;

namespace MiraTo.M3DApp.Profile.Extend.Persister {
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    /// <summary>
    /// Dprファイルデータの永続化を行うクラス
    /// </summary>
    public class DprFilePersister {
        /// <summary>
        /// Roughness cutoff passed to every ProfileResult built here.
        /// </summary>
        private const double DefaultRoughnessCutoff = 80.0;
        
        #region プライベート定数

        private const string Element_Root = "DPProfileResults";
        private const string Element_Profile = "Profile";
        private const string Element_Start = "Start";
        private const string Element_End = "End";
        private const string Element_FixedDirection = "Fixed";
        private const string Element_Slope = "Slope";
        private const string Element_Intercept = "Intercept";

        #endregion

        /// <summary>
        /// Shared by all callers. Order matters because loading stops at the first restorer that
        /// accepts an element.
        /// </summary>
        private static List<DprRestorer> restorers;

        /// <summary>
        /// 静的なコンストラクタ
        /// </summary>
        static DprFilePersister() {
            restorers = new List<DprRestorer>();
            restorers.Add(Line.ExtendLine.DprRestorer);            
            restorers.Add(Angle.ExtendAngle.DprRestorer);
            restorers.Add(Circle.ExtendCircle.DprRestorer);
            restorers.Add(Intersection.ExtendIntersection.DprRestorer);            
            restorers.Add(Peak.ExtendPeak.DprRestorer);
            restorers.Add(Distance.ExtendDistance.DprRestorer);            
        }

        /// <summary>
        /// Appended restorers come after the built-in ones, so they are consulted only for elements
        /// that no built-in check accepts.
        /// </summary>
        public static void AddRestorer(DprRestorer restorer) {
            restorers.Add(restorer);
        }
        
        /// <summary>
        /// XMLからプロファイル測定結果を復元する
        /// </summary>
        /// <param name="_xmlElement">任意断面測定線の情報を持つXMLの要素</param>
        /// <param name="_data">測定対象となるデータ</param>
        /// <returns>プロファイル測定結果</returns>
        [Obsolete]
        public static ProfileResult DeserializeProfile(XmlElement _xmlElement, D3ViewerData _data) {
            // SelectSingleNode returns null for a missing child. Start and End are read through
            // InnerText and so must exist, while a missing Fixed element means false.
            XmlElement startElement = (XmlElement)_xmlElement.SelectSingleNode(Element_Start);
            XmlElement endElement = (XmlElement)_xmlElement.SelectSingleNode(Element_End);
            XmlElement fixedDirectionElement = (XmlElement)_xmlElement.SelectSingleNode(Element_FixedDirection);
            //変換後データの復元
            ProfileLineRoi location = new ProfileLineRoi(DataParser.ParsePoint(startElement.InnerText), 
                                                        DataParser.ParsePoint(endElement.InnerText), 
                                                        fixedDirectionElement != null && Convert.ToBoolean(fixedDirectionElement.InnerText));
            SectionData data = _data.ModelData.HeightData.GetSectionData(location.Start, location.End);
            XmlElement slopeElement = (XmlElement)_xmlElement.SelectSingleNode(Element_Slope);
            XmlElement interceptElement = (XmlElement)_xmlElement.SelectSingleNode(Element_Intercept);
            LinearFunction function = null;
            // Intercept is read only when Slope exists; with no Slope the correction function
            // stays null.
            if (slopeElement != null) {
                function = new LinearFunction(Convert.ToDouble(slopeElement.InnerText),
                                               Convert.ToDouble(interceptElement.InnerText));
            }

            // The profile line spans section indices 0 to Count−1; for example, 512 samples give 0
            // to 511.
            ProfileResult profileResult = new ProfileResult(new ProfileLine(location, 0, data.Count - 1),
                                                             new SectionData[] { data },
                                                             new MiraTo.D3Measurement.Calibration(_data.ModelData.Calibration,
                                                                                                         _data.ModelData.CalibrationUnit),
                                                             new D3Measurement.Calibration(_data.ModelData.GCalibration,
                                                                                            _data.ModelData.GCalibrationUnit),
                                                             function, true, DefaultRoughnessCutoff);
            return profileResult;
        }

        /// <summary>
        /// XMLからプロファイル測定結果を復元する
        /// </summary>
        /// <param name="_element">任意断面測定線の情報を持つXMLの要素</param>
        /// <param name="_data">測定対象となるデータ</param>
        /// <returns>プロファイル測定結果</returns>
        public static ProfileResult DeserializeProfile(XmlSerializeElement _element, D3ViewerData _data) {
            XmlSerializeElement profileElement = null;
            // Accepts either the Profile element itself or a parent whose first Profile child
            // holds the data.
            if (_element.XmlElement.Name == Element_Profile) {
                profileElement = _element;
            }else {
                profileElement = _element.GetFirstChild(Element_Profile);
            }

            ProfileLineRoi location = new ProfileLineRoi(profileElement.GetPoint(Element_Start),
                                                         profileElement.GetPoint(Element_End),
                                                         profileElement.GetBoolean(Element_FixedDirection, false));
            // Only lines without a fixed direction have their start and end reordered; fixed lines
            // keep the stored order.
            if(location.FixedDirection == false) {
                ProfileUtility.AdjustStartEnd(ref location);              // 逆向きの線分を正しくする
            }
            SectionData data = _data.ModelData.HeightData.GetSectionData(location.Start, location.End);
            LinearFunction function = null;
            if (profileElement.ExistsValue(Element_Slope)) {
                function = new LinearFunction(profileElement.GetDouble(Element_Slope),
                                               profileElement.GetDouble(Element_Intercept));
            }
           
            // Unlike the XmlElement overload, this one passes the model Offset into the Z
            // calibration.
            ProfileResult profileResult = new ProfileResult(new ProfileLine(location, 0, data.Count - 1),
                                                             new SectionData[] { data },
                                                             new Calibration(_data.ModelData.Calibration,
                                                                             _data.ModelData.CalibrationUnit),
                                                             new Calibration(_data.ModelData.GCalibration,
                                                                             _data.ModelData.Offset,
                                                                             _data.ModelData.GCalibrationUnit),
                                                             function, true, DefaultRoughnessCutoff);
            return profileResult;
        }
        /// <summary>
        /// プロファイル測定結果情報のXMLの新しい要素を作成する
        /// </summary>
        /// <param name="_profile">プロファイル測定結果</param>
        /// <param name="_xmlDocument">任意断面測定線情報を保持するXmlDocument</param>
        /// <returns>任意断面測定線情報を保持するXMLの要素</returns>
        public static XmlSerializeElement CreateProfileElement(ProfileResult _profile, XmlDocument _xmlDocument) {
            XmlSerializeElement profile = new XmlSerializeElement(_xmlDocument, Element_Profile);
            profile.AddValue(Element_Start, _profile.ProfileLine.Location.Start);
            profile.AddValue(Element_End, _profile.ProfileLine.Location.End);
            profile.AddValue(Element_FixedDirection, _profile.ProfileLine.Location.FixedDirection);
            // Only LinearFunction corrections are written. For any other function no Slope is
            // stored, so reading it back yields a null function.
            if (_profile.CorrectFunction is LinearFunction) {
                LinearFunction function = (LinearFunction)_profile.CorrectFunction;
                profile.AddValue(Element_Slope, function.Slope);
                profile.AddValue(Element_Intercept, function.Intercept);
            }
            return profile;
        }

        #region プライベートメソッド

        /// <summary>
        /// Xmlから特異点結果を読み込む
        /// </summary>
        /// <param name="_reader">読込対象のBinaryReader(dpr)</param>
        /// <param name="_data">測定対象となるデータ</param>
        /// <returns>特異点結果</returns>
        private IExtendProfileResult[] LoadResults(BinaryReader _reader, D3ViewerData _data) {
            //Xml中に保存されているIDと特異点結果の対応テーブル
            Dictionary<Guid, IExtendProfileResult> idResultTable = new Dictionary<Guid, IExtendProfileResult>();

            // Reads a length-prefixed string, which matches BinaryWriter.Write(string) in
            // SaveResults.
            string xmlSaveStr = _reader.ReadString();
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            doc.XmlResolver = null;

            doc.LoadXml(xmlSaveStr);
            List<IExtendProfileResult> results = new List<IExtendProfileResult>();

            string nodePath = string.Format("{0}/*", Element_Root);
            // Elements that no restorer accepts are skipped; results keep document order.
            foreach (XmlElement element in doc.SelectNodes(nodePath)) {
                foreach (DprRestorer restorer in restorers) {
                    if (restorer.CheckXmlElement(element)) {
                        // The same ID table is handed to every restorer call during this load.
                        IExtendProfileResult result = restorer.FromXml(element, idResultTable, _data);
                        results.Add(result);
                        break;
                    }
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// 特異点をXMLに保存する
        /// </summary>
        /// <param name="_results">特異点リスト</param>
        /// <param name="_writer">特異点情報を保存するBinaryWriter</param>
        private void SaveResults(IExtendProfileResult[] _results, BinaryWriter _writer) {
            // The table is complete before the first element is built, so each CreateXmlElement
            // call can look up the ID of any result in the array.
            Dictionary<IExtendProfileResult, Guid> IDTable = new Dictionary<IExtendProfileResult, Guid>();
            foreach (IExtendProfileResult result in _results) {
                Guid id = Guid.NewGuid();
                IDTable[result] = id;
            }
            XmlDocument doc = new XmlDocument();
            {
                XmlElement rootElement = doc.CreateElement(Element_Root);
                doc.AppendChild(rootElement);

                foreach (IExtendProfileResult result in _results) {
                    XmlElement element = result.CreateXmlElement(doc, IDTable);
                    // A null element means the result is not written, and its edit flag is left
                    // untouched.
                    if (element != null) {
                        rootElement.AppendChild(element);
                        result.ResetEditFlag();
                    }
                }
                _writer.Write(doc.OuterXml);
            }
        }

        #endregion
    }
}
