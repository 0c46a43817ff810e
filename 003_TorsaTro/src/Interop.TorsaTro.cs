/*
 * Two event providers connect .NET handlers for OnStatusChanged to COM connection points, one for
 * each event interface. Each wraps the IConnectionPointContainer passed to its constructor and
 * looks up the connection point lazily, on the first add. Each add advises a new sink helper that
 * holds the handler and its cookie. A remove unadvises the first helper whose delegate equals the
 * handler, and after removing the last one it releases the connection point and clears its state,
 * so the next add repeats the lookup. Adds and removes lock on the provider instance.
 */
namespace TorsaTro
{
    internal sealed partial class _IDevicesEvents_EventProvider : global::TorsaTro._IDevicesEvents_Event, global::System.IDisposable
    {
        
        /// <summary>
        /// Set once by the constructor; queried by Init to find the connection point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One sink helper per successful add, in add order; null until the first add and again
        /// after the last remove.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not yet looked up or already released; add uses this null check to decide
        /// whether to call Init.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = default(global::System.Runtime.InteropServices.ComTypes.IConnectionPoint);
            // The GUID passed to FindConnectionPoint selects which outgoing interface the
            // container returns.
            global::System.Guid tmp = new global::System.Guid(new byte[] {24, 67, 6, 147, 80, 229, 66, 74, 184, 117, 220, 245, 75, 40, 58, 138});
            // A failing HRESULT surfaces as an exception before either field is assigned, so
            // m_ConnectionPoint stays null and a later add retries the lookup.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            this.m_ConnectionPoint = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // A new list replaces any earlier one, which add only allows once the connection point
            // has been released.
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        public void add_OnStatusChanged(global::TorsaTro._IDevicesEvents_OnStatusChangedEventHandler handler)
        {
            global::TorsaTro._IDevicesEvents_SinkHelper sinkHelper = default(global::TorsaTro._IDevicesEvents_SinkHelper);
            int eventCookie = 0;
            try
            {
                global::System.Threading.Monitor.Enter(this);
                // The lazy lookup runs under the lock, so two concurrent first adds cannot both
                // call Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                sinkHelper = new global::TorsaTro._IDevicesEvents_SinkHelper();
                eventCookie = 0;
                // If Advise throws, the helper is never added to the list, so remove never tries
                // to Unadvise a cookie that was not issued.
                this.m_ConnectionPoint.Advise(sinkHelper, out eventCookie);
                // The cookie is the only key Unadvise accepts, so it is stored next to the handler
                // it belongs to.
                sinkHelper.m_dwCookie = eventCookie;
                sinkHelper.m_OnStatusChangedDelegate = handler;
                // Adding the same handler twice creates two helpers with separate cookies, and
                // each remove takes away just one of them.
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnStatusChanged(global::TorsaTro._IDevicesEvents_OnStatusChangedEventHandler handler)
        {
            int eventCookie = default(int);
            global::TorsaTro._IDevicesEvents_SinkHelper sinkHelper = default(global::TorsaTro._IDevicesEvents_SinkHelper);
            try
            {
                global::System.Threading.Monitor.Enter(this);
                if (((this.m_aEventSinkHelpers != null)
                            && (0 < this.m_aEventSinkHelpers.Count)))
                {
                    // This variable holds the list count, not a cookie; its value is taken before
                    // RemoveAt so the last-one check below still sees the old count.
                    eventCookie = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < eventCookie); i = (i + 1))
                    {
                        sinkHelper = ((global::TorsaTro._IDevicesEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Delegate.Equals compares target and method, so any delegate instance
                        // built from the same method and target matches. A handler that was never
                        // added leaves the state unchanged.
                        if (((sinkHelper.m_OnStatusChangedDelegate != null) 
                                    && sinkHelper.m_OnStatusChangedDelegate.Equals(handler)))
                        {
                            // For example, with three helpers and a match at index 1, RemoveAt(1)
                            // and Unadvise run, the count read was 3, and the connection point is
                            // kept.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // A count of 1 means the list is now empty. The connection point is
                            // released and both fields are set to null, which sends the next add
                            // back through Init.
                            if ((eventCookie == 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Stopping at the first match removes one subscription per call.
                            break;
                        }
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }
        
        public _IDevicesEvents_EventProvider(object pContainer)
        {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer; no COM call happens until the first add.
            this.m_ConnectionPointContainer = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        public void Dispose()
        {
            // Calls this class's Finalize directly, then SuppressFinalize stops the garbage
            // collector from running it again.
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
    
    internal sealed partial class _IDeviceEvents_EventProvider : global::TorsaTro._IDeviceEvents_Event, global::System.IDisposable
    {
        
        /// <summary>
        /// Same role as in the other provider: set by the constructor and used only by Init.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = default(global::System.Runtime.InteropServices.ComTypes.IConnectionPoint);
            // A different GUID from the other provider's, so this container lookup returns the
            // connection point for the other event interface.
            global::System.Guid tmp = new global::System.Guid(new byte[] {70, 128, 21, 76, 43, 229, 153, 71, 158, 92, 78, 103, 215, 194, 106, 151});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            this.m_ConnectionPoint = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        public void add_OnStatusChanged(global::TorsaTro._IDeviceEvents_OnStatusChangedEventHandler handler)
        {
            global::TorsaTro._IDeviceEvents_SinkHelper sinkHelper = default(global::TorsaTro._IDeviceEvents_SinkHelper);
            int eventCookie = 0;
            try
            {
                global::System.Threading.Monitor.Enter(this);
                // As in the other provider, a null connection point triggers the lookup, both on
                // the first add and after the last remove.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                sinkHelper = new global::TorsaTro._IDeviceEvents_SinkHelper();
                eventCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out eventCookie);
                sinkHelper.m_dwCookie = eventCookie;
                sinkHelper.m_OnStatusChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnStatusChanged(global::TorsaTro._IDeviceEvents_OnStatusChangedEventHandler handler)
        {
            int eventCookie = default(int);
            global::TorsaTro._IDeviceEvents_SinkHelper sinkHelper = default(global::TorsaTro._IDeviceEvents_SinkHelper);
            try
            {
                global::System.Threading.Monitor.Enter(this);
                if (((this.m_aEventSinkHelpers != null)
                            && (0 < this.m_aEventSinkHelpers.Count)))
                {
                    // Count taken before removal, as in the other provider; a value of 1 triggers
                    // the release below.
                    eventCookie = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < eventCookie); i = (i + 1))
                    {
                        sinkHelper = ((global::TorsaTro._IDeviceEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((sinkHelper.m_OnStatusChangedDelegate != null) 
                                    && sinkHelper.m_OnStatusChangedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // With one helper left, removing it releases the connection point and
                            // nulls both fields.
                            if ((eventCookie == 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }
        
        public _IDeviceEvents_EventProvider(object pContainer)
        {
            // The COM object is stored without any call on it; Init queries it later.
            this.m_ConnectionPointContainer = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        public void Dispose()
        {
            // Same pattern as the other provider: Finalize is run now, then suppressed for the
            // garbage collector.
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
