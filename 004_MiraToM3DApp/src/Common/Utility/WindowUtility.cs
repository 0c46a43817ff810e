using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.Utility
{
    /// <summary>
    /// A static class of utility processing about Form.
    /// </summary>
    public static class WindowUtility
    {
        /// <summary>
        /// Stays 0 unless the OS version parses as 10 or higher.
        /// </summary>
        private static readonly int frameMargin;        // The margin size of the form.

        static WindowUtility()
        {
            decimal version = -1;
            // A version string that fails to parse leaves the margin at 0.
            if (decimal.TryParse(D3AppUtility.OSVersion, out version) && version >= 10)
            {
                frameMargin = 6;
            }
        }

        /// <summary>
        /// Gets the margin size of the form.
        /// </summary>
        public static int FormMargin
        {
            get { return WindowUtility.frameMargin; }
        }
    }
}
