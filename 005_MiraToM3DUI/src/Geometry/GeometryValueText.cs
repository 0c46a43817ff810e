namespace MiraTo.M3DUI.Geometry
{
    /// <summary>
    /// Display text of a geometry result (centroid X and Y, area, volume, surface area); each value is formatted before assignment.
    /// </summary>
    public class GeometryValueText
    {
        private string coordinateX;
        public string CoordinateX
        {
            get { return this.coordinateX; }
            set { this.coordinateX = value; }
        }

        private string coordinateY;
        public string CoordinateY
        {
            get { return this.coordinateY; }
            set { this.coordinateY = value; }
        }

        private string area;
        public string Area
        {
            get { return this.area; }
            set { this.area = value; }
        }

        private string volume;
        public string Volume
        {
            get { return this.volume; }
            set { this.volume = value; }
        }

        private string surfaceArea;
        public string SurfaceArea
        {
            get { return this.surfaceArea; }
            set { this.surfaceArea = value; }
        }
    }
}
