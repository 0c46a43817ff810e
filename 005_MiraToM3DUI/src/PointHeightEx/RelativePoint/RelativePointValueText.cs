namespace MiraTo.M3DUI.PointHeightEx.RelativePoint
{
    /// <summary>
    /// Display text of a relative point result (height, X and Y); each value is formatted before assignment.
    /// </summary>
    public class RelativePointValueText
    {
        private string height;
        public string Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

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
    }
}
