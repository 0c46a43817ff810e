/*
 * Stores the option's own application settings and plugs them into the application settings chain.
 * M3DValnoTecApplicationSetting decorates the base setting and returns, on each read of
 * MeasurementResultCsv, a new CSV setting bound to the shared ValnoTecApplicationSettings. That
 * object holds one flag, true by default, which is saved to and loaded from a child element of a
 * given XML element.
 */
using System.Xml;

using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DStandard.Option.ValnoTec
{
    internal class M3DValnoTecApplicationSetting : M3DOptionApplicationSettingDecorator
    {
        private ValnoTecApplicationSettings ownSettings;

        public M3DValnoTecApplicationSetting(M3DOptionApplicationSettingDecorator _baseSetting, ValnoTecApplicationSettings _ownSettings)
            : base(_baseSetting)
        {
            this.ownSettings = _ownSettings;
        }

        public override MeasurementResultCsvSetting MeasurementResultCsv
        {
            get
            {
                // A new wrapper is built on every get, but all of them read and write the same
                // ownSettings object.
                return new M3DNprMeasurementResultCsvSetting(this.ownSettings);
            }
        }
    }

    internal class ValnoTecApplicationSettings
    {
        private const string ElementResultCsvAutoSave = "ResultCsvAutoSave";

        private bool resultCsvAutoSave = true;

        public ValnoTecApplicationSettings() { }

        #region プロパティ

        /// <summary>
        /// 測定結果CSVを自動保存するかどうかを取得または設定
        /// </summary>
        public bool ResultCsvAutoSave { get { return this.resultCsvAutoSave; } set { this.resultCsvAutoSave = value; } }

        #endregion

        #region メソッド

        /// <summary>
        /// 指定したXML要素に、現在の設定を保存します。
        /// </summary>
        /// <param name="xmlElement">XML要素</param>
        public void Save(XmlElement xmlElement)
        {
            var xmlDocument = xmlElement.OwnerDocument;
            // Reuses an existing child element, so repeated saves into the same element do not add
            // duplicates.
            var childElement = xmlElement.SelectSingleNode(ElementResultCsvAutoSave) as XmlElement;
            if (childElement == null)
            {
                childElement = xmlDocument.CreateElement(ElementResultCsvAutoSave);
            }
            // An existing child is moved to the end of the element's children; a new one is added
            // there.
            xmlElement.AppendChild(childElement);
            childElement.InnerText = this.resultCsvAutoSave.ToString();
        }

        /// <summary>
        /// 指定したXML要素から設定を読み取ります。
        /// </summary>
        /// <param name="xmlElement">XML要素</param>
        public void Load(XmlElement xmlElement)
        {
            var firstElement = xmlElement.SelectSingleNode(ElementResultCsvAutoSave) as XmlElement;
            if (firstElement != null)
            {
                bool.TryParse(firstElement.InnerText, out resultCsvAutoSave);
            }
        }

        #endregion
    }
}
