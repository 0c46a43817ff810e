/*
 * Wraps a pair of delegates, a check and a factory, so each extend result type can register its
 * static restore methods with DprFilePersister. CheckXmlElement and FromXml only invoke them.
 * DprFilePersister's loader calls FromXml only for an element whose check returned true, and
 * passes one Guid-to-result table shared across the whole load.
 */
using System.Xml;

using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Profile.Extend.Persister {
    /// <summary>
    /// Dprファイルから読込するオブジェクトクラスのStatic関数を呼び出すためのラッピングクラス
    /// </summary>
    public class DprRestorer {
        /// <summary>
        /// CheckXmlElementデリゲート
        /// </summary>
        /// <param name="element">チェック対象ノード</param>
        /// <returns>読込可能ならtrue</returns>
        public delegate bool CheckXmlElementDelegate(XmlElement element);

        /// <summary>
        /// FromXmlデリゲート
        /// </summary>
        /// <param name="xmlElement">特異点情報を持つXMLの要素</param>
        /// <param name="idResultTable">特異点測定結果とXML中に保存されていたIDのテーブル</param>
        /// <param name="data">測定対象となるデータ</param>
        /// <returns>特異点測定結果</returns>
        public delegate IExtendProfileResult FromXmlDelegate(XmlElement xmlElement, System.Collections.Generic.Dictionary<System.Guid, IExtendProfileResult> idResultTable, D3ViewerData data);

        /// <summary>
        /// Neither delegate is null-checked, so passing null to the constructor makes the
        /// corresponding call throw NullReferenceException.
        /// </summary>
        private readonly CheckXmlElementDelegate checkXmlElement;
        private readonly FromXmlDelegate fromXml;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="checkXmlElementDelegate">CheckXmlElementデリゲート</param>
        /// <param name="fromXmlDelegate">FromXmlデリゲート</param>
        public DprRestorer(CheckXmlElementDelegate checkXmlElementDelegate, FromXmlDelegate fromXmlDelegate) {
            checkXmlElement = checkXmlElementDelegate;
            fromXml = fromXmlDelegate;
        }

        /// <summary>
        /// CheckXmlElementを呼び出す
        /// </summary>
        /// <param name="element">チェック対象ノード</param>
        /// <returns>読込可能ならtrue</returns>
        public bool CheckXmlElement(XmlElement element) {
            return checkXmlElement.Invoke(element);
        }

        /// <summary>
        /// FromXmlを呼び出す
        /// </summary>
        /// <param name="element">特異点情報を持つXMLの要素</param>
        /// <param name="idResultTable">特異点測定結果とXML中に保存されていたIDのテーブル</param>
        /// <param name="data">測定対象となるデータ</param>
        /// <returns>特異点測定結果</returns>
        public IExtendProfileResult FromXml(XmlElement element, System.Collections.Generic.Dictionary<System.Guid, IExtendProfileResult> idResultTable, D3ViewerData data) {
            // The dictionary is passed as the same object, so any entries the factory adds are
            // visible to later factory calls.
            return fromXml.Invoke(element, idResultTable, data);
        }
    }
}
