/*
 * Holds three optional cursor-pair states and stores them as child elements of a given XML
 * element. Each child carries cursor1, cursor2 and unit attributes. Load replaces a pair only when
 * its element is present, and Save writes a pair only when it is non-null. A pair that is null on
 * save is therefore missing from the XML, and on the next load it keeps its current value.
 */
using System.Globalization;
using System.Xml;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.DataPersister;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec.Valve
{
    /// <summary>
    /// oԓŗB
    /// </summary>
    internal class ExtendValnoTecValveSettings
    {
        /// <summary>
        /// Cursors1vfh.
        /// </summary>
        private const string ElementCursors1 = "Cursors1";

        /// <summary>
        /// Cursors2vfh.
        /// </summary>
        private const string ElementCursors2 = "Cursors2";

        /// <summary>
        /// CursorsCentervfh.
        /// </summary>
        private const string ElementCursorsCenter = "CursorsCenter";

        /// <summary>
        /// cursor1vAgrandeg.
        /// </summary>
        private const string AttrCursor1 = "cursor1";

        /// <summary>
        /// cursor2vAgrandeg.
        /// </summary>
        private const string AttrCursor2 = "cursor2";

        /// <summary>
        /// uniĝvAgrandeg.
        /// </summary>
        private const string AttrCursorUnit = "unit";

        /// <summary>
        /// CursorStatusB
        /// </summary>
        private ExtendCursorPairStatus cursors1;

        /// <summary>
        /// CursorStatusB
        /// </summary>
        private ExtendCursorPairStatus cursors2;

        /// <summary>
        /// CursorStatusB
        /// </summary>
        private ExtendCursorPairStatus cursorsCenter;

        /// <summary>
        /// oԍ\z.
        /// </summary>
        public ExtendValnoTecValveSettings()
        {
        }

        /// <summary>
        /// CursorStatuspB
        /// </summary>
        public ExtendCursorPairStatus Cursors1
        {
            get { return this.cursors1; }
            set { this.cursors1 = value; }
        }

        /// <summary>
        /// CursorStatuspB
        /// </summary>
        public ExtendCursorPairStatus Cursors2
        {
            get { return this.cursors2; }
            set { this.cursors2 = value; }
        }

        /// <summary>
        /// CursorStatuspB
        /// </summary>
        public ExtendCursorPairStatus CursorsCenter
        {
            get { return this.cursorsCenter; }
            set { this.cursorsCenter = value; }
        }

        /// <summary>
        /// Zbg[hBv荞ݐݒB
        /// </summary>
        /// <param name="prentElement">̌WvfB</param>
        public void Load(System.Xml.XmlElement prentElement)
        {
            // A bare element name in SelectSingleNode matches a direct child of the parent. A
            // missing child leaves the field as it was instead of setting it to null.
            var elem = prentElement.SelectSingleNode(ElementCursors1) as XmlElement;
            if (elem != null)
            {
                this.cursors1 = LoadCursorPairStatus(elem);
            }

            elem = prentElement.SelectSingleNode(ElementCursors2) as XmlElement;
            if (elem != null)
            {
                this.cursors2 = LoadCursorPairStatus(elem);
            }

            elem = prentElement.SelectSingleNode(ElementCursorsCenter) as XmlElement;
            if (elem != null)
            {
                this.cursorsCenter = LoadCursorPairStatus(elem);
            }
        }

        /// <summary>
        /// Zbg[hBv`݂ݒB
        /// </summary>
        /// <param name="prentElement">̌WvfB</param>
        public void Save(System.Xml.XmlElement prentElement)
        {
            if (this.cursors1 != null)
            {
                // The element is created through the owner document, since nodes from another
                // document cannot be appended. The same pattern repeats for the other two pairs.
                var elem = prentElement.OwnerDocument.CreateElement(ElementCursors1);
                prentElement.AppendChild(elem);
                SaveCursorPairStatus(elem, this.cursors1);
            }

            if (this.cursors2 != null)
            {
                var elem = prentElement.OwnerDocument.CreateElement(ElementCursors2);
                prentElement.AppendChild(elem);
                SaveCursorPairStatus(elem, this.cursors2);
            }

            if (this.cursorsCenter != null)
            {
                var elem = prentElement.OwnerDocument.CreateElement(ElementCursorsCenter);
                prentElement.AppendChild(elem);
                SaveCursorPairStatus(elem, this.cursorsCenter);
            }
        }

        /// <summary>
        /// Cursor Pair Statuŝǂݍ.
        /// </summary>
        /// <param name="element">Cursor Pair̃Xe[gvfg.</param>
        private static ExtendCursorPairStatus LoadCursorPairStatus(System.Xml.XmlElement element)
        {
            // GetAttribute returns an empty string for a missing attribute, and Enum.Parse throws
            // for that or for any unknown unit name, so the whole Load stops there.
            return new ExtendCursorPairStatus
            {
                Cursor1Pos = DataParser.ParseDouble(element.GetAttribute(AttrCursor1)),
                Cursor2Pos = DataParser.ParseDouble(element.GetAttribute(AttrCursor2)),
                Unit = (CalibrationUnit)System.Enum.Parse(typeof(CalibrationUnit), element.GetAttribute(AttrCursorUnit)),
            };
        }

        /// <summary>
        /// Cursor Pair Statuŝۑ.
        /// </summary>
        /// <param name="element">Cursor PairXe[gŊԂ͂vfg.</param>
        /// <param name="cursors">ۑKv.</param>
        private static void SaveCursorPairStatus(System.Xml.XmlElement element, ExtendCursorPairStatus cursors)
        {
            // Positions are written with the invariant culture so they load the same under any culture.
            element.SetAttribute(AttrCursor1, cursors.Cursor1Pos.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute(AttrCursor2, cursors.Cursor2Pos.ToString(CultureInfo.InvariantCulture));
            // The unit is written as its enum name, the form Enum.Parse in Load reads back.
            element.SetAttribute(AttrCursorUnit, cursors.Unit.ToString());
        }
    }
}
