/*
 * Holds a line width and color, defaulting to 2 and blue, and converts them to and from text.
 * Serialize writes "Width=w,Color={a,r,g,b};" and Deserialize reads that form back with regular
 * expressions. Copy and Clone copy both fields.
 */
using System;
using System.Drawing;

namespace MiraTo.M3DApp.PointHeightEx
{
    public class LineDrawingSetting
    {
        //---------------------------
        // メンバ変数
        //---------------------------
        private int width = 2;
        private Color color = Color.Blue;

        //---------------------------
        // プロパティ
        //---------------------------
        public int Width {
            get { return this.width; }
            set { this.width = value; }
        }
        public Color Color {
            get { return this.color; }
            set { this.color = value; }
        }

        public String Serialize()
        {
            return String.Format("Width={0},Color={1};", width, SerializeColor(Color));
        }

        public void Deserialize(String data)
        {
            // Null or empty input leaves the current values unchanged.
            if (String.IsNullOrEmpty(data)) return;

            // Any parse failure is swallowed. The fields are set one at a time, so the width can
            // already be updated when the color then fails.
            try {
                // Lazy groups stop at the next delimiter; for "Width=3,Color={255,0,0,255};" group
                // 1 is "3" and group 2 is "{255,0,0,255}".
                var format = @"Width=(.+?),Color=(.+?)\;";
                var mc1 = System.Text.RegularExpressions.Regex.Matches(data, format);

                this.width = Int32.Parse(mc1[0].Groups[1].Value);
                this.color = DeserializeColor(mc1[0].Groups[2].Value);
            } catch { }
        }

        public void Copy(LineDrawingSetting src)
        {
            this.width = src.width;
            this.color = src.color;
        }

        public LineDrawingSetting Clone()
        {
            var s = new LineDrawingSetting();
            s.Copy(this);
            return s;
        }

        private static string SerializeColor(Color color)
        {
            // Doubled braces are literal braces. Alpha comes first, matching the argument order of
            // Color.FromArgb below.
            return String.Format("{{{0},{1},{2},{3}}}", color.A, color.R, color.G, color.B);
        }

        private static Color DeserializeColor(String data) {
            var format = @"\{(.+?),(.+?),(.+?),(.+?)\}";
            var mc1 = System.Text.RegularExpressions.Regex.Matches(data, format);

            // Only the first match is used. A component outside 0 to 255 makes FromArgb throw,
            // which the catch in Deserialize absorbs.
            return Color.FromArgb(
                        Int32.Parse(mc1[0].Groups[1].Value)
                      , Int32.Parse(mc1[0].Groups[2].Value)
                      , Int32.Parse(mc1[0].Groups[3].Value)
                      , Int32.Parse(mc1[0].Groups[4].Value));
        }
    }
}
