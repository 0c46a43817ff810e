/*
 * Hidden sink for _IMipPropListCtrlEvents that only code inside this assembly can create; it holds
 * no delegates, only a cookie field that the constructor sets to 0.
 */
namespace MIPPARAMLib
{
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IMipPropListCtrlEvents_SinkHelper : global::MIPPARAMLib._IMipPropListCtrlEvents
    {
        public int m_dwCookie;

        internal _IMipPropListCtrlEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    };
}
