namespace MiraTo.M3DUI.PointHeightEx.Circle
{
    /// <summary>
    /// Display text of a circle result (centre X, Y and height, radius); each value is formatted before assignment and stays null until set.
    /// </summary>
    public class CircleValueText
    {
        private string centerX;
        public string CenterX
        {
            get { return this.centerX; }
            set { this.centerX = value; }
        }

        private string centerY;
        public string CenterY
        {
            get { return this.centerY; }
            set { this.centerY = value; }
        }

        private string centerHeight;
        public string CenterHeight
        {
            get { return this.centerHeight; }
            set { this.centerHeight = value; }
        }

        private string radius;
        public string Radius
        {
            get { return this.radius; }
            set { this.radius = value; }
        }
    }
}
