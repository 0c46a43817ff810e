namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Sink advised on the connection point by _IDevicesEvents_EventProvider, one per handler. The
    /// provider sets the cookie and the handler after Advise.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDevicesEvents_SinkHelper : _IDevicesEvents
    {
        public _IDevicesEvents_OnStatusChangedEventHandler m_OnStatusChangedDelegate;
        
        public int m_dwCookie;
        
        internal _IDevicesEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnStatusChangedDelegate = null;
        }
        
        public void OnStatusChanged([In] int DeviceIndex, [In] [MarshalAs(UnmanagedType.BStr)] string strStatus)
        {
            if ((this.m_OnStatusChangedDelegate != null))
            {
                this.m_OnStatusChangedDelegate(DeviceIndex, strStatus);
            }
        }
    }
}
