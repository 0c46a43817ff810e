/*
 * Wraps an XmlElement for saving and loading settings. Writers append a new child element per
 * value, with the value's ToString as its text, or they set attributes; every new element comes
 * from the wrapped element's OwnerDocument. Readers find elements by an XPath relative to the
 * wrapped element. The one-argument readers throw ArgumentException when the element or attribute
 * is missing and let conversion exceptions through on bad text. The readers that take a default
 * return it for both missing and unparsable values.
 */
using System;
using System.Xml;

using MiraTo.M3DApp.Common.DataPersister;

namespace MiraTo.M3DApp.Common.FileIO
{
    public class XmlSerializeElement
    {
        /// <summary>
        /// Every method reads or writes this element, which is fixed at construction.
        /// </summary>
        private readonly XmlElement element;

        /// <summary>
        /// The document creates the new element but does not insert it; the caller must append it.
        /// </summary>
        public XmlSerializeElement(XmlDocument _document, String _name)
        {
            this.element = _document.CreateElement(_name);
        }

        /// <summary>
        /// GetFirstChild uses this constructor to wrap the element it finds.
        /// </summary>
        public XmlSerializeElement(XmlElement _element)
        {
            this.element = _element;
        }

        public XmlElement XmlElement
        {
            get
            {
                return this.element;
            }
        }

        //**********************
        // 葉 追加
        //**********************
        // 葉を追加してその葉を返す
        public XmlSerializeElement CreateChild(String _name)
        {
            // The child is created in the same document and appended after any existing children;
            // further values go into the returned wrapper.
            XmlSerializeElement child = new XmlSerializeElement(element.OwnerDocument.CreateElement(_name));
            this.AppendChild(child);
            return child;
        }
        // 枝を追加する
        public void AppendChild(XmlSerializeElement _child)
        {
            // The child must belong to the same document, because XmlNode.AppendChild throws
            // ArgumentException for a node created by another document.
            this.element.AppendChild(_child.XmlElement);
        }

        //**********************
        // 属性値の取得
        //**********************
        // 属性値を取得する
        public String GetAttribute(string _name)
        {
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so an
            // absent attribute and an empty one cannot be told apart here.
            return this.element.GetAttribute(_name);
        }


        //**********************
        // 属性値の設定
        //**********************
        // 属性値を設定する
        public void SetAttribute(string _name, Object _value)
        {
            // The value is stored as its ToString text; a null value throws NullReferenceException
            // before the attribute is touched.
            this.element.SetAttribute(_name, _value.ToString());
        }

        //**********************
        // 値の追加
        // 値を一要素として追加する
        //**********************
        // Guid型
        public void AddValue(string _name, Guid _value)
        {
            // Each AddValue call appends a new element even when one with the same name exists.
            // The readers below take the first match, so they see the earliest element.
            XmlElement child = this.element.OwnerDocument.CreateElement(_name);
            child.InnerText = _value.ToString();

            this.element.AppendChild(child);
        }
        // String型
        public void AddValue(string _name, String _value)
        {
            XmlElement child = this.element.OwnerDocument.CreateElement(_name);
            child.InnerText = _value;

            this.element.AppendChild(child);
        }

        // bool型
        public void AddValue(string _name, bool _value)
        {
            XmlElement child = this.element.OwnerDocument.CreateElement(_name);
            // bool.ToString gives True or False, which both Convert.ToBoolean and bool.TryParse
            // accept when reading back.
            child.InnerText = _value.ToString();

            this.element.AppendChild(child);
        }

        // int型
        public void AddValue(string _name, int _value)
        {
            XmlElement child = this.element.OwnerDocument.CreateElement(_name);
            child.InnerText = _value.ToString();

            this.element.AppendChild(child);
        }

        // double型
        public void AddValue(string _name, double _value)
        {
            XmlElement child = this.element.OwnerDocument.CreateElement(_name);
            // The number is written in the current culture's format, the same culture that
            // GetDouble reads with.
            child.InnerText = _value.ToString();

            this.element.AppendChild(child);
        }

        // Point型
        public void AddValue(string _name, System.Drawing.Point _value)
        {
            XmlElement child = this.element.OwnerDocument.CreateElement(_name);
            // Point.ToString gives text of the form {X=1,Y=2}; GetPoint passes that text to
            // DataParser.ParsePoint.
            child.InnerText = _value.ToString();

            this.element.AppendChild(child);
        }

        // PointF型
        public void AddValue(string _name, System.Drawing.PointF _value)
        {
            XmlElement child = this.element.OwnerDocument.CreateElement(_name);
            child.InnerText = _value.ToString();

            this.element.AppendChild(child);
        }

        //**********************
        // 葉の取得
        //**********************
        /// <summary>
        /// XPath構文で指定した要素の内最初の要素を返す
        /// </summary>
        /// <param name="_name">XPath</param>
        public XmlSerializeElement GetFirstChild(string _name)
        {
            // SelectSingleNode returns the first match in document order. The cast throws
            // InvalidCastException if the XPath selects a node that is not an element, such as an
            // attribute.
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                return null;
            }

            return new XmlSerializeElement(e);
        }

        //**********************
        // 値の取得
        //**********************
        /// <summary>
        /// 値が存在しているかを判定する
        /// </summary>
        /// <param name="_name">XPath</param>
        public bool ExistsValue(string _name)
        {
            // Only presence is checked, so an empty element counts as existing.
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            return (e != null);
        }
        /// <summary>
        /// 文字列型の値を取得する
        /// </summary>
        /// <param name="_name">XPath</param>
        public String GetString(string _name)
        {
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                return null;
            }

            // InnerText joins the text of all descendants. An empty element gives an empty string,
            // while a missing element gives null.
            return e.InnerText;
        }

        /// <summary>
        /// Guid型の値を取得する
        /// </summary>
        /// <param name="_name">XPath</param>
        public Guid GetGuid(string _name)
        {
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                throw new ArgumentException();
            }
            // Text that is not a valid Guid makes the constructor throw FormatException.
            return new Guid(e.InnerText);
        }
        /// <summary>
        /// bool型の値を取得する
        /// Convert.ToBooleanを使用しているので値がない時は例外がでる
        /// </summary>
        /// <param name="_name">XPath</param>
        public bool GetBoolean(string _name)
        {
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                throw new ArgumentException();
            }

            // Parsing ignores case and surrounding white space; any other text throws
            // FormatException.
            return Convert.ToBoolean(e.InnerText);
        }
        /// <summary>
        /// bool値を取得する
        /// 値がない時はデフォルト値を返す
        /// bool.TryParseを使用しているので値がない時は例外がでない
        /// </summary>
        /// <param name="_name">XPath</param>
        /// <param name="_default">デフォルト値</param>
        public bool GetBoolean(string _name,bool _default)
        {
            bool returnValue = _default;

            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e != null)
            {
                // TryParse sets returnValue to false when it fails, so the default has to be put
                // back.
                if (!bool.TryParse(e.InnerText, out returnValue))
                {
                    returnValue = _default;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// bool型の属性値を取得する
        /// Convert.ToBooleanを使用しているので値がない時は例外がでる
        /// </summary>
        /// <param name="_name">属性名</param>
        public bool GetBooleanAttribute(string _name)
        {
            if (!this.element.HasAttribute(_name))
            {
                throw new ArgumentException();
            }
            // The attribute text is parsed the same way as in GetBoolean.
            return Convert.ToBoolean(this.element.GetAttribute(_name));
        }

        /// <summary>
        /// int型の値を取得する
        /// Convert.ToInt32を使用しているので値がない時は例外がでる
        /// </summary>
        /// <param name="_name">XPath</param>
        public int GetInt32(string _name)
        {
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                throw new ArgumentException();
            }

            // Text such as 12.5 throws FormatException, and a number outside the Int32 range
            // throws OverflowException.
            return Convert.ToInt32(e.InnerText);
        }
        /// <summary>
        /// int型の値を取得する
        /// 値がない時はデフォルト値を返す
        /// int.TryParseを使用しているので値がない時は例外がでない
        /// </summary>
        /// <param name="_name">XPath</param>
        /// <param name="_default">デフォルト値</param>
        public int GetInt32(string _name, int _default)
        {
            int returnValue = _default;

            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e != null)
            {
                if (!int.TryParse(e.InnerText, out returnValue))
                {
                    // A failed TryParse leaves 0 in returnValue, so the default is restored here;
                    // text outside the Int32 range also ends up here.
                    returnValue = _default;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// int型の属性値を取得する
        /// Convert.ToInt32を使用しているので値がない時は例外がでる
        /// </summary>
        /// <param name="_name">属性名</param>
        public int GetInt32Attribute(string _name)
        {
            if (!this.element.HasAttribute(_name))
            {
                throw new ArgumentException();
            }
            return Convert.ToInt32(this.element.GetAttribute(_name));
        }
        /// <summary>
        /// int型の属性値を取得する
        /// 値がない時はデフォルト値を返す
        /// </summary>
        /// <param name="_name">属性名</param>
        /// <param name="_default">デフォルト値</param>
        public int GetInt32Attribute(string _name, int _default)
        {
            // A missing attribute and an attribute whose text does not parse both return the
            // default.
            if (!this.element.HasAttribute(_name))
            {
                return _default;
            }
            int retValue;
            if (int.TryParse(this.element.GetAttribute(_name), out retValue))
            {
                return retValue;
            }
            return _default;
        }
        /// <summary>
        /// 浮動小数点型の値を取得する
        /// Convert.ToDoubleを使用しているので値がない時は例外がでる
        /// </summary>
        /// <param name="_name">XPath</param>
        public double GetDouble(string _name)
        {
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                throw new ArgumentException();
            }

            return Convert.ToDouble(e.InnerText);
        }
        /// <summary>
        /// 浮動小数点型の値を取得する
        /// 値がない時はデフォルト値を返す
        /// double.TryParseを使用しているので値がない時は例外がでない
        /// </summary>
        /// <param name="_name">XPath</param>
        /// <param name="_default">デフォルト値</param>
        public double GetDouble(string _name, double _default)
        {
            double returnValue = _default;

            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e != null)
            {
                if (!double.TryParse(e.InnerText, out returnValue))
                {
                    // A failed TryParse leaves 0 in returnValue, so the default is restored here.
                    returnValue = _default;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// 浮動小数点属性値を取得する
        /// Convert.ToDoubleを使用しているので値がない時は例外がでる
        /// </summary>
        /// <param name="_name">属性名</param>
        public double GetDoubleAttribute(string _name)
        {
            if (!this.element.HasAttribute(_name))
            {
                throw new ArgumentException();
            }
            // The attribute text is parsed with the current culture, as GetDouble does.
            return Convert.ToDouble(this.element.GetAttribute(_name));
        }
        /// <summary>
        /// 浮動小数点属性値を取得する
        /// 値がない時はデフォルト値を返す
        /// double.TryParseを使用しているので値がない時は例外がでない
        /// </summary>
        /// <param name="_name">属性名</param>
        /// <param name="_default">デフォルト値</param>
        public double GetDoubleAttribute(string _name, double _default)
        {
            // Example: an attribute with the text abc, or no attribute at all, returns the given
            // default.
            if (!this.element.HasAttribute(_name))
            {
                return _default;
            }
            double retValue;
            if (double.TryParse(this.element.GetAttribute(_name), out retValue))
            {
                return retValue;
            }
            return _default;
        }

        public System.Drawing.Point GetPoint(string _name)
        {
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                throw new ArgumentException();
            }

            // A missing element throws ArgumentException before DataParser.ParsePoint is reached.
            return DataParser.ParsePoint(e.InnerText);
        }

        public System.Drawing.PointF GetPointF(string _name)
        {
            XmlElement e = (XmlElement)this.element.SelectSingleNode(_name);
            if (e == null)
            {
                throw new ArgumentException();
            }

            // Works the same way for PointF: a missing element throws, and otherwise the text goes
            // to DataParser.ParsePointF.
            return DataParser.ParsePointF(e.InnerText);
        }
    }
}
