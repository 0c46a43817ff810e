/*
 * Holds the seven preformatted strings of a profile result as plain get/set properties backed by
 * private fields, with no validation or conversion. ProfileValueControl.ShowResult reads every
 * property into its own label.
 */
namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// Display text of a profile result (height, horizontal and diagonal length, surface length, roughness Ra, Rz and Rz-JIS); each value is formatted before assignment.
    /// </summary>
    public class ProfileValueText
    {
        private string height;
        public string Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        private string horizontalLength;
        public string HorizontalLength
        {
            get { return this.horizontalLength; }
            set { this.horizontalLength = value; }
        }

        private string diagonalLength;
        public string DiagonalLength
        {
            get { return this.diagonalLength; }
            set { this.diagonalLength = value; }
        }

        private string surfaceLength;
        public string SurfaceLength
        {
            get { return this.surfaceLength; }
            set { this.surfaceLength = value; }
        }

        /// <summary>
        /// The roughness strings are copied to their labels even while RoughnessVisible is false.
        /// Any property left unset stays null and is passed on unchanged.
        /// </summary>
        private string roughnessRa;
        public string RoughnessRa
        {
            get { return this.roughnessRa; }
            set { this.roughnessRa = value; }
        }

        private string roughnessRz;
        public string RoughnessRz
        {
            get { return this.roughnessRz; }
            set { this.roughnessRz = value; }
        }

        private string roughnessRzjis;
        public string RoughnessRzjis
        {
            get { return this.roughnessRzjis; }
            set { this.roughnessRzjis = value; }
        }
    }
}
