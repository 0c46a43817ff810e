/*
 * Holds one flag, whether the 3D view's Z axis is fixed. Reload and Save move it to and from the
 * settings wrapper; Clone and Copy move it between instances.
 */
using System;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.D3View
{
    public class D3ViewZAxisSetting : ICloneable
    {
        bool zAxisFixed;

        public D3ViewZAxisSetting()
        {
            zAxisFixed = false;
        }

        public bool ZAxisFixed
        {
            get { return zAxisFixed; }
            set { zAxisFixed = value; }
        }

        public object Clone()
        {
            // Clone returns a new instance with the same flag, so changing the clone leaves this
            // one unchanged.
            return new D3ViewZAxisSetting() {zAxisFixed=zAxisFixed};
        }

        public void Reload(SettingsWrapper setting)
        {
            this.zAxisFixed = setting.D3View_ZAxisFixed;
        }

        public void Save(SettingsWrapper setting)
        {
            setting.D3View_ZAxisFixed = this.zAxisFixed;
        }

        public void Copy(D3ViewZAxisSetting src)
        {
            this.zAxisFixed = src.zAxisFixed;
        }
    }
}
