namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Managed event form of the _IDevicesEvents source interface: the status of a collection of devices, with the index of the device. On a COM
    /// object the runtime serves it through _IDevicesEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_IDevicesEvents), typeof(_IDevicesEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IDevicesEvents_Event
    {
        event _IDevicesEvents_OnStatusChangedEventHandler OnStatusChanged;
    }
}
