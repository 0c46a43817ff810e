namespace TorsaTro
{
    /// <summary>
    /// The part of _IDeviceEvents_EventProvider that the runtime reaches through
    /// _IDeviceEvents_Event, and the clean-up Dispose runs.
    /// </summary>
    internal sealed partial class _IDeviceEvents_EventProvider
    {
        event global::TorsaTro._IDeviceEvents_OnStatusChangedEventHandler global::TorsaTro._IDeviceEvents_Event.OnStatusChanged
        {
            add { this.add_OnStatusChanged(value); }
            remove { this.remove_OnStatusChanged(value); }
        }
        
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point, so a later add
        /// connects again. Dispose calls it by this name; it is a plain method, not the destructor.
        /// </summary>
#pragma warning disable CS0465
        private void Finalize()
#pragma warning restore CS0465
        {
            try
            {
                global::System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint != null))
                {
                    foreach (global::TorsaTro._IDeviceEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }
    }
}
