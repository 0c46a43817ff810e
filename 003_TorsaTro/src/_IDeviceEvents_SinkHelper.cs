namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Sink advised on the connection point by _IDeviceEvents_EventProvider, one per handler. The
    /// provider sets the cookie and the handler after Advise.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDeviceEvents_SinkHelper : _IDeviceEvents
    {
        public _IDeviceEvents_OnStatusChangedEventHandler m_OnStatusChangedDelegate;
        
        public int m_dwCookie;
        
        internal _IDeviceEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnStatusChangedDelegate = null;
        }
        
        public void OnStatusChanged([In] [MarshalAs(UnmanagedType.BStr)] string strStatus)
        {
            if ((this.m_OnStatusChangedDelegate != null))
            {
                this.m_OnStatusChangedDelegate(strStatus);
            }
        }
    }
}
