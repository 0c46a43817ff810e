/*
 * Converts points and doubles to and from the text form they are stored in. ParsePoint and
 * ParsePointF read braced "X=..,Y=.." text. ParsePointD reads the "x=..,y=.." text that
 * ParseString(PointD) writes. ParseString(double) avoids exponent notation wherever a fixed-point
 * form still parses back. Malformed point text ends in an ArgumentException or a parse exception.
 */
using System;
using System.Globalization;
using System.Text;
using System.Drawing;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.Common.DataPersister
{
	public static class DataParser
	{
		public static Point ParsePoint(string str)
		{
			// {x=,y=}を除去
			str = str.Replace("{", "");
			str = str.Replace("}", "");

			// Example: "{X=3,Y=4}" loses its braces and splits into "X=3" and "Y=4"; the text
			// after each '=' gives 3 and 4. A missing comma or '=' throws ArgumentException.
			string[] sections = str.Split(new char[] { ',' });
			if (sections.Length < 2)
				throw new ArgumentException();

			string[] xelements = sections[0].Split(new char[] { '=' });
			if (xelements.Length < 2)
				throw new ArgumentException();
			int x = Convert.ToInt32(xelements[1]);

			string[] yelements = sections[1].Split(new char[] { '=' });
			if (yelements.Length < 2)
				throw new ArgumentException();
			int y = Convert.ToInt32(yelements[1]);

			return new Point(x, y);
		}

		public static PointF ParsePointF(string str)
		{
			// {x=,y=}を除去
			str = str.Replace("{", "");
			str = str.Replace("}", "");

			string[] sections = str.Split(new char[] { ',' });
			if (sections.Length < 2)
				throw new ArgumentException();

			string[] xelements = sections[0].Split(new char[] { '=' });
			if (xelements.Length < 2)
				throw new ArgumentException();
			// Convert.ToSingle reads the number using the current culture.
			float x = Convert.ToSingle(xelements[1]);

			string[] yelements = sections[1].Split(new char[] { '=' });
			if (yelements.Length < 2)
				throw new ArgumentException();
			float y = Convert.ToSingle(yelements[1]);

			return new PointF(x, y);
		}

        public static string ParseString(double value)
        {
            // NaN and the infinities are returned in their default text, since they have no
            // fixed-point form.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString();
            }
            string valueStr = value.ToString("G");

            // When "G" chose exponent notation, the value is rewritten in fixed point with about
            // 15 significant digits. Below 1, h counts the zeros after the point: 1.5E-05 gives h
            // = 4, so precision is 19, "0.0000150000000000000" is produced and then trimmed to
            // "0.000015". At 1 or above, the count of integer digits is subtracted from 15, never
            // going below 0: 1E+20 has 21 integer digits, so precision is 0.
            if (valueStr.IndexOf("E") >= 0)
            {
                int precision = 0;
                double integral = Math.Truncate(Math.Abs(value));
                if (integral <= 0)
                {
                    int h = -1;
                    double t = Math.Abs(value) % 1;
                    do
                    {
                        h++;
                        t *= 10;
                    }
                    while (t < 1d);
                    precision = h + 15;
                }
                else
                {
                    int integralLength = integral.ToString("F0").Length;
                    precision = Math.Max(0, 15 - integralLength);
                }

                valueStr = value.ToString("F" + precision.ToString());

                valueStr = ToCompactString(valueStr);
            }

            double parsedValue;
            // The fixed-point or "G" text is kept only if it parses back as a double; otherwise
            // the "E" exponent form is returned.
            if (double.TryParse(valueStr, out parsedValue))
            {
                return valueStr;
            }
            else
                return value.ToString("E");
        }

		/// <summary>
		/// Parses a stored double in the invariant form, or in the current-culture form that older
		/// files were written in.
		/// </summary>
		public static double ParseDouble(string str)
		{
			double value;
			if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return double.Parse(str, CultureInfo.CurrentCulture);
		}

		public static PointD ParsePointD(string str)
		{
			// Expects the lowercase "x=..,y=.." layout that ParseString(PointD) writes; each
			// coordinate is read with double.Parse in the current culture.
			int xBeginIndex = str.IndexOf("x=", 0);
			xBeginIndex += "x=".Length;

			int separator = str.IndexOf(",y=", xBeginIndex);
			double x = double.Parse(str.Substring(xBeginIndex, separator - xBeginIndex));
			separator += ",y=".Length;
			double y = double.Parse(str.Substring(separator));

			return new PointD(x, y);
		}

		public static string ParseString(PointD value)
		{
			return string.Format("x={0},y={1}", ParseString(value.X), ParseString(value.Y));
		}

        /// <summary>
        /// Strips trailing zeros after the '.', and drops the '.' itself when no digit is left
        /// after it. "12.3400" becomes "12.34" and "5.000" becomes "5"; text without a '.' is
        /// returned unchanged.
        /// </summary>
        private static string ToCompactString(string valueStr)
        {
            if (valueStr.IndexOf('.') < 0)
            {
                return valueStr;
            }

            string beforePoint = "";
            string afterPoint = "";
            string[] str = valueStr.Split('.');
            beforePoint = str[0];
            afterPoint = str[1];
            StringBuilder sb = new StringBuilder();
            // Walks the fraction from the right. Once one nonzero digit is kept, every digit to
            // its left is kept too, including inner zeros.
            for (int i = afterPoint.Length - 1; i >= 0; i--)
            {
                string num = afterPoint.Substring(i, 1);
                if (!num.Equals("0") || sb.Length > 0)
                {
                    sb.Insert(0, num);
                }
            }
            if (sb.Length > 0)
            {
                sb.Insert(0, ".");
            }
            sb.Insert(0, beforePoint);
            return sb.ToString();
        }
    }
}
