namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// Display text of a profile comparison result (area above and below the reference profile); each value is formatted before assignment.
    /// </summary>
    public class ProfileComparisonValueText
    {
        private string upperArea;
        public string UpperArea
        {
            get { return this.upperArea; }
            set { this.upperArea = value; }
        }

        private string lowerArea;
        public string LowerArea
        {
            get { return this.lowerArea; }
            set { this.lowerArea = value; }
        }
    }
}
