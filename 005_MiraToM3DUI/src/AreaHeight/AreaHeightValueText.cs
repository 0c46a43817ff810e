/*
 * Holds the text form of the maximum, minimum, mean, median and standard deviation of an area
 * height result, each as a string property backed by its own field. IAreaHeightControl.ShowResult
 * takes an instance for display. Values are stored exactly as given, with no parsing or checks, so
 * null passes straight through.
 */
namespace MiraTo.M3DUI.AreaHeight
{
    /// <summary>
    /// 面指定15点平均のテキスト情報
    /// </summary>
    public class AreaHeightValueText
    {
        /// <summary>最大値</summary>
        private string max;
        public string Max
        {
            get { return max; }
            set { max = value; }
        }

        /// <summary>最小値</summary>
        private string min;
        public string Min
        {
            get { return min; }
            set { min = value; }
        }

        /// <summary>平均値</summary>
        private string mean;
        public string Mean
        {
            get { return mean; }
            set { mean = value; }
        }

        /// <summary>中央値</summary>
        private string median;
        public string Median
        {
            get { return median; }
            set { median = value; }
        }

        /// <summary>標準偏差</summary>
        private string standardDeviation;
        public string StandardDeviation
        {
            get { return standardDeviation; }
            set { standardDeviation = value; }
        }
    }
}
