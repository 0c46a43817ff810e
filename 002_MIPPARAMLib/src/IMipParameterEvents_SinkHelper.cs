/*
 * Managed event sink that implements IMipParameterEvents by forwarding each callback to a delegate
 * held in a public field. A callback whose delegate is null is ignored, so a subscriber can attach
 * only the handlers it needs. The class is hidden from type libraries and can be created only from
 * inside this assembly.
 */
namespace MIPPARAMLib
{
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IMipParameterEvents_SinkHelper : global::MIPPARAMLib. IMipParameterEvents
    {
        public IMipParameterEvents_OnValueChangedEventHandler m_OnValueChangedDelegate;
        public IMipParameterEvents_OnInfoChangedEventHandler m_OnInfoChangedDelegate;
        public IMipParameterEvents_DisconnectEventHandler m_DisconnectDelegate;
        /// <summary>
        /// Set to 0 by the constructor; nothing in this class reads it.
        /// </summary>
        public int m_dwCookie;

        public void OnValueChanged()
        {
            if (m_OnValueChangedDelegate != null)
            {
                m_OnValueChangedDelegate();
            }
        }

        public void OnInfoChanged()
        {
            if (m_OnInfoChangedDelegate != null)
            {
                m_OnInfoChangedDelegate();
            }
        }

        public void Disconnect()
        {
            if (m_DisconnectDelegate != null)
            {
                m_DisconnectDelegate();
            }
        }
        
        internal IMipParameterEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnValueChangedDelegate   = null;
            m_OnInfoChangedDelegate   = null;
            m_DisconnectDelegate   = null;
        }
    };
}
