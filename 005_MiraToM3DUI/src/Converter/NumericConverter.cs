/*
 * Lets the property grid edit numeric properties as text, using a range, a step and a number of
 * decimal places read from NumericConverterPropertyAttribute on the property being edited.
 * ConvertTo formats the value for display, rounded to DecimalPlaces, and stores it in oldValue.
 * ConvertFrom parses the typed text, snaps it to Increment, rounds it, clamps it to the range, and
 * converts it to the property's type. If parsing or conversion fails, ConvertFrom falls back to
 * oldValue, so it depends on ConvertTo having run earlier on the same converter instance.
 */
using System;
using System.ComponentModel;

namespace MiraTo.M3DUI.Converter
{
    /// <summary>
    /// 数値タイプのプロパティに数値変換コンバータ属性を付与するための属性クラス
    /// </summary>
    public class NumericConverterPropertyAttribute : Attribute
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="minimum">最小値</param>
        /// <param name="maximum">最大値</param>
        /// <param name="decimalPlaces">小数点以下の桁数</param>
        /// <param name="increment">刻み幅</param>
        public NumericConverterPropertyAttribute(double minimum = 0.0, double maximum = 100.0, int decimalPlaces = 0, double increment = 0.0)
        {
            // The defaults give a range of 0 to 100, no decimals, and an increment of 0, which
            // turns snapping off in ConvertFrom.
            this.Minimum = minimum;
            this.Maximum = maximum;
            this.Increment = increment;
            this.DecimalPlaces = decimalPlaces;
        }

        /// <summary>
        /// 最小値
        /// </summary>
        public double Minimum { get; set; }

        /// <summary>
        /// 最大値
        /// </summary>
        public double Maximum { get; set; }

        /// <summary>
        /// 刻み幅
        /// </summary>
        public double Increment { get; set; }

        /// <summary>
        /// 小数点以下の桁数
        /// </summary>
        public int DecimalPlaces { get; set; }
    }

    /// <summary>
    /// 数値変換コンバータクラス
    /// </summary>
    public class NumericConverter : TypeConverter
    {
        /// <summary>
        /// 変換前の値
        /// </summary>
        private object oldValue;

        /// <summary>
        /// 変換可能か判定する
        /// </summary>
        /// <param name="context">ITypeDesctriptorContext</param>
        /// <param name="sourceType">変換元の型</param>
        /// <returns>変換可能であればtrue、不可であればfalse</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string input is accepted, which is what the property grid supplies after
            // typing.
            if (sourceType.Equals(typeof(string)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定した型に変換可能か判定する
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <param name="destinationType">変換先の型</param>
        /// <returns>変換可能であればtrue、不可であればfalse</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定した型に変換する
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <param name="culture">CultureInfo</param>
        /// <param name="value">変換する値</param>
        /// <param name="destinationType">変換先の型</param>
        /// <returns>変換後の値</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // The displayed value is remembered so that a failed parse in ConvertFrom can return
            // it.
            this.oldValue = value;
            // The attribute lookup gives null when the property has no
            // NumericConverterPropertyAttribute, and both conversions then skip the numeric rules.
            NumericConverterPropertyAttribute num = context.PropertyDescriptor.Attributes[typeof(NumericConverterPropertyAttribute)] as NumericConverterPropertyAttribute;
            if (destinationType.Equals(typeof(string)))
            {
                if (num != null)
                {
                    double ret = System.Convert.ToDouble(value);
                    // MidpointRounding.AwayFromZero makes 2.5 with 0 decimal places display as
                    // "3", where the default rounding would give "2".
                    ret = Math.Round(ret, num.DecimalPlaces, MidpointRounding.AwayFromZero);
                    return ret.ToString();
                }
                else
                {
                    return value.ToString();
                }
            }
            // Destinations other than string get the value back unchanged.
            return value;
        }

        /// <summary>
        /// 指定した型から変換する
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <param name="culture">CultureInfo</param>
        /// <param name="value">変換する値</param>
        /// <returns>変換後の値</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            System.Type type = context.PropertyDescriptor.PropertyType;
            NumericConverterPropertyAttribute num = context.PropertyDescriptor.Attributes[typeof(NumericConverterPropertyAttribute)] as NumericConverterPropertyAttribute;

            object ret;
            if (value is System.String)
            {
                try
                {
                    double doubleVal = System.Convert.ToDouble(value);
                    if (num != null)
                    {
                        if (num.Increment > 0)
                        {
                            // Snaps to the nearest multiple of Increment. For example, with
                            // Increment 0.5 and input 1.3, 1.3 / 0.5 = 2.6 rounds to 3, giving
                            // 1.5.
                            doubleVal = (int)Math.Round((doubleVal / num.Increment), 0, MidpointRounding.AwayFromZero) * num.Increment;
                        }
                        doubleVal = Math.Round(doubleVal, num.DecimalPlaces, MidpointRounding.AwayFromZero);
                        // Clamping comes after rounding, so with a range of 0 to 100 an input of
                        // 150 is stored as 100 and -4 is stored as 0.
                        doubleVal = Math.Max(doubleVal, num.Minimum);
                        doubleVal = Math.Min(doubleVal, num.Maximum);
                    }
                    // The result is converted to the property's declared type; an int property
                    // with 0 decimal places turns 42.0 into 42.
                    ret = System.Convert.ChangeType(doubleVal, type);
                }
                catch
                {
                    // Any parse or conversion failure returns the last displayed value, or null if
                    // ConvertTo has not run yet.
                    ret = this.oldValue;
                }
            }
            else
            {
                return null;
            }

            return ret;
        }
    }
}
