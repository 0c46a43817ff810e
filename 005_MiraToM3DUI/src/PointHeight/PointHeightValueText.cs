/*
 * Holds a height and an X and Y location as three separate strings. The properties only store and
 * return what was assigned, so no parsing, validation or null check happens here.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.PointHeight
{
    public class PointHeightValueText
    {
        private string height;
        public string Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
        private string locationX;
        public string LocationX
        {
            get { return this.locationX; }
            set { this.locationX = value; }
        }
        private string locationY;
        public string LocationY
        {
            get { return this.locationY; }
            set { this.locationY = value; }
        }
    }
}
