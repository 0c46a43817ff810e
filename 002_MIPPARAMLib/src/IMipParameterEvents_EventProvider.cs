/*
 * Bridges a COM object's connection point to .NET events. Each handler attached to OnValueChanged,
 * OnInfoChanged or Disconnect is wrapped in its own IMipParameterEvents_SinkHelper, advised on the
 * connection point, and kept with its cookie in one shared list. The connection point is looked up
 * on the first add, through the IConnectionPointContainer given to the constructor. Removing a
 * handler drops the first helper holding an equal delegate and unadvises its cookie. When that
 * helper was the last one in the list, the connection point is released and both fields are
 * cleared, so a later add looks it up again. Adds and removes all lock on the provider instance.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System;
namespace MIPPARAMLib
{
    #region IMipParameterEvents_EventProvider
    /// <summary>
    /// Handles adding and removing of IMipParameterEvents_SinkHelper's to IMipParameterEvents_EventProvider's
    /// list of event sinks.
    /// </summary>
    [
        ComVisible(false),
        ClassInterface(ClassInterfaceType.None)
    ]
    internal sealed class IMipParameterEvents_EventProvider :
        IMipParameterEvents_Event, IDisposable
    {
        /// <summary>
        /// Cast from the object passed to the constructor; Init queries it, so it must be set
        /// before any handler is added.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One entry per added handler, shared by all three events. It is null before the first add
        /// and again after the last helper is removed, which the remove accessors check for.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add; add uses it as the sign that Init has to run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up the connection point for the GUID built from the byte array and starts a new,
        /// empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            Guid connectionPointGuid = new Guid(new byte[] { 0x7c, 0x17, 0xd0, 0xfc, 0x38, 0x20, 0xea, 0x49, 0xa5, 0x80, 0x2b, 0x63, 0xff, 0xad, 0x67, 0x01 });
            // An HRESULT failure here surfaces as an exception, so m_ConnectionPoint stays null
            // and the next add tries again.
            m_ConnectionPointContainer.FindConnectionPoint(ref connectionPointGuid,
                out tempConnectionPoint);
            m_ConnectionPoint = (IConnectionPoint)tempConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event IMipParameterEvents_OnValueChangedEventHandler OnValueChanged
        {
            add
            {
                // Locking on the instance keeps Init, Advise and list updates from interleaving
                // across threads, for all three events alike.
                lock(this)
                {
                    if(m_ConnectionPoint == null)
                        Init();
                    // Each handler gets its own sink object, so each has a separate cookie and can
                    // be unadvised on its own.
                    IMipParameterEvents_SinkHelper sinkHelper = new IMipParameterEvents_SinkHelper();
                    int dwCookie = 0;
                    // The helper is stored in the list only after Advise returns, so a throwing
                    // Advise leaves nothing recorded.
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_OnValueChangedDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if(m_aEventSinkHelpers == null)
                        return;
                    int intCount = m_aEventSinkHelpers.Count;
                    for(int intCookie = 0; intCookie < intCount; intCookie++)
                    {
                        IMipParameterEvents_SinkHelper sinkHelper =
                            (IMipParameterEvents_SinkHelper)m_aEventSinkHelpers[intCookie];
                        // A helper carries only one of the three delegates; helpers made for the
                        // other events have null here and are skipped.
                        if (sinkHelper.m_OnValueChangedDelegate == null)
                            continue;
                        // Only the first equal delegate is removed, so a handler added twice needs
                        // two removes. A value that matches nothing leaves everything unchanged.
                        if ((sinkHelper.m_OnValueChangedDelegate).Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(intCookie);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // intCount counts helpers of all three events, so the connection point
                            // is released only when this was the last helper overall. For example,
                            // with one OnValueChanged and one Disconnect helper, intCount is 2 and
                            // this remove just breaks. Breaking also stops the loop before the
                            // index shifted by RemoveAt is read.
                            if (intCount > 1)
                                break;
                            //Last Sink removed
                            //So, release connectionPoint and other resources
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Clearing both fields makes the next add call Init again and makes
                            // later removes return at once.
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as OnValueChanged, but the helper carries m_OnInfoChangedDelegate.
        /// </summary>
        public event IMipParameterEvents_OnInfoChangedEventHandler OnInfoChanged
        {
            add
            {
                lock(this)
                {
                    if(m_ConnectionPoint == null)
                        Init();
                    IMipParameterEvents_SinkHelper sinkHelper = new IMipParameterEvents_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_OnInfoChangedDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if(m_aEventSinkHelpers == null)
                        return;
                    int intCount = m_aEventSinkHelpers.Count;
                    for(int intCookie = 0; intCookie < intCount; intCookie++)
                    {
                        IMipParameterEvents_SinkHelper sinkHelper =
                            (IMipParameterEvents_SinkHelper)m_aEventSinkHelpers[intCookie];
                        if (sinkHelper.m_OnInfoChangedDelegate == null)
                            continue;
                        if ((sinkHelper.m_OnInfoChangedDelegate).Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(intCookie);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // As in OnValueChanged, the count covers helpers of every event, so
                            // only the very last helper releases the connection point.
                            if (intCount > 1)
                                break;
                            //Last Sink removed
                            //So, release connectionPoint and other resources
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern again, with the helper carrying m_DisconnectDelegate.
        /// </summary>
        public event IMipParameterEvents_DisconnectEventHandler Disconnect
        {
            add
            {
                lock(this)
                {
                    if(m_ConnectionPoint == null)
                        Init();
                    IMipParameterEvents_SinkHelper sinkHelper = new IMipParameterEvents_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_DisconnectDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if(m_aEventSinkHelpers == null)
                        return;
                    int intCount = m_aEventSinkHelpers.Count;
                    for(int intCookie = 0; intCookie < intCount; intCookie++)
                    {
                        IMipParameterEvents_SinkHelper sinkHelper =
                            (IMipParameterEvents_SinkHelper)m_aEventSinkHelpers[intCookie];
                        if (sinkHelper.m_DisconnectDelegate == null)
                            continue;
                        if ((sinkHelper.m_DisconnectDelegate).Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(intCookie);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (intCount > 1)
                                break;
                            //Last Sink removed
                            //So, release connectionPoint and other resources
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cast throws if obj does not implement IConnectionPointContainer; no connection point
        /// is looked up until the first add.
        /// </summary>
        public IMipParameterEvents_EventProvider(Object obj)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)obj;
        }
        /// <summary>
        /// Only suppresses finalization; it leaves advised helpers and the connection point as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }
    }
    #endregion
}
