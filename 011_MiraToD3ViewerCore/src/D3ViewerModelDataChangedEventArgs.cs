/*
 * Event arguments that carry one D3ViewerModelChangedData value, fixed at construction and read
 * back through ChangedData.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    public class D3ViewerModelDataChangedEventArgs : EventArgs
    {
        D3ViewerModelChangedData m_changedData;
        public D3ViewerModelDataChangedEventArgs(D3ViewerModelChangedData changedData)
        {
            m_changedData = changedData;
        }

        public D3ViewerModelChangedData ChangedData
        {
            get { return m_changedData; }
        }
    }
}
