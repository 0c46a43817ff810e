namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Managed event form of the _IDeviceEvents source interface: the status of one device. On a COM
    /// object the runtime serves it through _IDeviceEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_IDeviceEvents), typeof(_IDeviceEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IDeviceEvents_Event
    {
        event _IDeviceEvents_OnStatusChangedEventHandler OnStatusChanged;
    }
}
