/*
 * Keeps a COM object's IConnectionPointContainer and, through Init, looks up the connection point
 * for the GUID built from its byte array and starts an empty sink-helper list.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System;
namespace MIPPARAMLib
{
    #region IMipPropListCtrlEvents_EventProvider

    /// <summary>
    /// Handles adding and removing of _IMipPropListCtrlEvents sinks to _IMipPropListCtrlEvents_EventProvider's
    /// list of event sinks.
    /// </summary>
    [
        ComVisible(false),
        ClassInterface(ClassInterfaceType.None)
    ]
    internal sealed class _IMipPropListCtrlEvents_EventProvider :
        _IMipPropListCtrlEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Replaces m_ConnectionPoint and the helper list; a failed lookup surfaces as an exception
        /// before either is set.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            Guid connectionPointGuid = new Guid(new byte[] { 0x3f, 0x3d, 0x7e, 0x23, 0x83, 0x1b, 0xbe, 0x42, 0xb3, 0xd8, 0xfb, 0xc9, 0xad, 0xfb, 0xbb, 0xcb });
            m_ConnectionPointContainer.FindConnectionPoint(ref connectionPointGuid,
                out tempConnectionPoint);
            m_ConnectionPoint = (IConnectionPoint)tempConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Only stores the container; the cast throws if obj does not implement
        /// IConnectionPointContainer.
        /// </summary>
        public _IMipPropListCtrlEvents_EventProvider(Object obj)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)obj;
        }
        /// <summary>
        /// Only suppresses finalization; nothing is released here.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }
    }
    #endregion
}
