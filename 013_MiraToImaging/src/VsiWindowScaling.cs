/*
 * Passes a window scaling setting to native code. WindowScalingSetting holds a packed struct whose
 * defaults are automatic type, the X100 magnification and monitor 0. SetWindowScalingSetting sends
 * a copy of that struct by ref.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    public static class VsiWindowScaling
    {
        #region DLL Functions
        [DllImport("DorveTra.dll")]
        private static extern void VsiSetWindowScalingSetting(ref WindowScalingSetting.VsiWindowScalingSetting pSetting);
        #endregion

        public static void SetWindowScalingSetting(WindowScalingSetting setting)
        {
            // The internal Setting property returns a copy of the struct, so anything the native
            // call writes through ref reaches only the local s, not the setting object; setting
            // must not be null.
            var s = setting.Setting;
            VsiSetWindowScalingSetting(ref s);
        }
    }

    public class WindowScalingSetting
    {
        private VsiWindowScalingSetting setting;

        public WindowScalingSetting()
        {
            setting = new VsiWindowScalingSetting();
            setting.Type = VsiWindowScalingSettingTypes.VsiWindowScalingTypeAuto;
            setting.DisplayMagnifiation = VsiWindowScalingDisplayMagnifications.VsiWindowScalingDisplayMagnificationX100;
            setting.MonitorNo = 0;
        }

        public VsiWindowScalingSettingTypes Type
        {
            get { return setting.Type; }
            set { setting.Type = value; }
        }

        public VsiWindowScalingDisplayMagnifications DisplayMagnifiation
        {
            get { return setting.DisplayMagnifiation; }
            set { setting.DisplayMagnifiation = value; }
        }

        public int MonitorNo
        {
            get { return setting.MonitorNo; }
            set { setting.MonitorNo = value; }
        }

        #region implecit struct VsiWindowScalingSetting
        /// <summary>
        /// Field order and 1-byte packing are the layout passed to native code.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiWindowScalingSetting
        {
            public VsiWindowScalingSettingTypes Type;
            public VsiWindowScalingDisplayMagnifications DisplayMagnifiation;
            public int MonitorNo;
        }
        #endregion

        internal VsiWindowScalingSetting Setting { get { return setting; } }
    }

}
