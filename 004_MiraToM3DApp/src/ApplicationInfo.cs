/*
 * Decides once, from the name of the startup folder's parent directory, whether the build counts
 * as OEM, and exposes that flag read-only.
 */
using System;
using System.IO;
using System.Security;
using System.Windows.Forms;

namespace MiraTo.M3DApp
{
    public static class ApplicationInfo
    {
        private static readonly bool isOEM;

        static ApplicationInfo()
        {
            var dirInfo = new System.IO.DirectoryInfo(System.Windows.Forms.Application.StartupPath);
            // The flag stays false when the startup folder has no parent or its parent is the
            // drive root. Otherwise it is true only when the parent's name, lower-cased, contains
            // neither fixed marker.
            if (dirInfo.Parent != null)
                if (dirInfo.Parent.FullName != dirInfo.Root.FullName)
                {
                    string name = dirInfo.Parent.Name;
                    isOEM = (!name.ToLower().Contains("welvania") && !name.ToLower().Contains("msui"));
                }
        }

        public static bool IsOEM => isOEM;
    }
}
