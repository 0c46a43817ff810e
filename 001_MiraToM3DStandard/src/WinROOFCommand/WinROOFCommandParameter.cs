/*
 * Holds a display mode plus D3 and D2 parameter objects, read from or written to an XML file.
 * Loading maps the stored integer to a display mode through a fixed table and hands each child
 * element to the matching parameter class. Saving does the reverse, and each parameter object
 * writes its own element.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.DocumentCondition;
using MiraTo.M3DUI;

namespace MiraTo.M3DStandard.WinROOFCommand
{
    class WinROOFCommandParameter : IDocumentCondition
    {
        #region XML

        private const string RootElement = "BroaseModeParameter";
        private const string DisplayModeAttribute = "BrowseType";
        private const string D3ParameterElement = "D3Parameter";
        private const string D2ParameterElement = "D2Parameter";

        #endregion

        /// <summary>
        /// Maps each display mode to the integer stored in the BrowseType attribute: ShowD3 is 0,
        /// ShowD2 is 1 and ShowD3D2 is 2.
        /// </summary>
        private static readonly Tuple<D3DocumentFormMode, int>[] D3DocumentFormModeTable
            = { Tuple.Create(D3DocumentFormMode.ShowD2, 1)
              , Tuple.Create(D3DocumentFormMode.ShowD3, 0)
              , Tuple.Create(D3DocumentFormMode.ShowD3D2, 2) };

        private D3DocumentFormMode displayMode;
        private WinROOFCommandD3Parameter d3Parameter;
        private WinROOFCommandD2Parameter d2Parameter;

        #region コンストラクタ

        /// <summary>
        /// These are the defaults used when no file is given: ShowD3D2, with D2 and D3 parameters
        /// built by their parameterless constructors.
        /// </summary>
        public WinROOFCommandParameter()
        {
            displayMode = D3DocumentFormMode.ShowD3D2;
            d2Parameter = new WinROOFCommandD2Parameter();
            d3Parameter = new WinROOFCommandD3Parameter();
        }

        /// <summary>
        /// Errors from XmlDocument.Load, such as a missing file or malformed XML, are not caught
        /// here and reach the caller.
        /// </summary>
        public WinROOFCommandParameter(string filePath)
        {
            var xml = new XmlDocument();
            xml.Load(filePath);
            LoadXml(xml);
        }

        #endregion

        public D3DocumentFormMode DisplayMode
        {
            get { return displayMode; }
            set { displayMode = value; }
        }

        public WinROOFCommandD3Parameter D3Parameter
        {
            get { return d3Parameter; }
        }

        public WinROOFCommandD2Parameter D2Parameter
        {
            get { return d2Parameter; }
        }

        #region public メソッド

        public void Save(string filePath)
        {
            CreateXml().Save(filePath);
        }

        #endregion

        #region private メソッド

        private void LoadXml(XmlDocument xml)
        {
            var root = new XmlSerializeElement((XmlElement)xml.SelectSingleNode(RootElement));

            var iDisplayMode = root.GetInt32Attribute(DisplayModeAttribute);
            // An integer that is not in the table falls back to ShowD3D2; for example, a stored 5
            // loads as ShowD3D2.
            displayMode = D3DocumentFormModeTable
                                  .Where(i => i.Item2 == iDisplayMode)
                                  .FirstOrDefault()?.Item1 ?? D3DocumentFormMode.ShowD3D2;

            // The child element is passed on as found, without checking that it is present.
            d3Parameter = new WinROOFCommandD3Parameter(root.GetFirstChild(D3ParameterElement));

            d2Parameter = new WinROOFCommandD2Parameter(root.GetFirstChild(D2ParameterElement));
        }

        private XmlDocument CreateXml()
        {
            var xml = new XmlDocument();

            // The declaration is appended before the root so that it is the first node of the
            // saved file.
            var declaration = xml.CreateProcessingInstruction(
                                     "xml",
                                     "version=\"1.0\" encoding=\"UTF-8\"");
            xml.AppendChild(declaration);

            var root = new XmlSerializeElement(xml, RootElement);
            xml.AppendChild(root.XmlElement);

            // A display mode missing from the table is written as 0, which loads back as ShowD3
            // rather than as the load fallback ShowD3D2.
            root.SetAttribute(
                DisplayModeAttribute,
                D3DocumentFormModeTable.Where(i => i.Item1 == displayMode).FirstOrDefault()?.Item2 ?? 0);

            var d3 = root.CreateChild(D3ParameterElement);
            d3Parameter.SetXmlElement(d3);

            var d2 = root.CreateChild(D2ParameterElement);
            d2Parameter.SetXmlElement(d2);

            return xml;
        }

        #endregion
    }
}
