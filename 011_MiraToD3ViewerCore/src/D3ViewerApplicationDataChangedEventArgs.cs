/*
 * Carries a D3ViewerApplicationChangedData through an event; the constructor sets it once and
 * ChangedData only reads it back.
 */
using System;
namespace MiraTo.D3Viewer.Core
{
    public class D3ViewerApplicationDataChangedEventArgs : EventArgs
    {
        #region メンバ変数
        // m_changedData
        private D3ViewerApplicationChangedData m_changedData;
        #endregion Field Declarations
        #region コンストラクタ
        public D3ViewerApplicationDataChangedEventArgs(D3ViewerApplicationChangedData changedData)
        {
            // No null check, so ChangedData returns null if null was passed.
            m_changedData = changedData;
        }
        #endregion コンストラクタ
        // ChangedData
        // D3ViewerApplicationDataの変更データ
        public D3ViewerApplicationChangedData ChangedData
        {
            get { return m_changedData; }
        }
    }
}
