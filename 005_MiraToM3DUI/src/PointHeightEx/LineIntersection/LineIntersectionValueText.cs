namespace MiraTo.M3DUI.PointHeightEx.LineIntersection
{
    /// <summary>
    /// Display text of a line intersection result (X, Y and height of the intersection); each value is formatted before assignment.
    /// </summary>
    public class LineIntersectionValueText
    {
        private string x;
        public string X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        private string y;
        public string Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        private string height;
        public string Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
    }
}
