using System.ComponentModel;
using System.Diagnostics;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Tells whether the code runs inside the forms designer, where controls must not touch the
    /// application (settings, viewers, scaling).
    /// </summary>
    public static class UIDesignMode
    {
        /// <summary>
        /// True at design time: the license manager reports design-time use, or the host process is
        /// the designer.
        /// </summary>
        public static bool IsDesignMode
        {
            get
            {
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                    return true;
                using (Process process = Process.GetCurrentProcess())
                {
                    return process.ProcessName == "devenv";
                }
            }
        }
    }
}
