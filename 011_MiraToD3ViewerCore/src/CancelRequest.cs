/*
 * Holds a one-way cancel flag: it starts false, Cancel sets it and nothing resets it, so code
 * polling CancellationPending keeps seeing a request once it has been made.
 */
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// Smoothing 編集から問い合わせを送る
    /// </summary>
    public class CancelRequest
    {
        bool m_CancellationPending; // キャンセル指示

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CancelRequest()
        {
            m_CancellationPending = false;
        }

        /// <summary>
        /// キャンセルが送られたか
        /// </summary>
        public bool CancellationPending
        {
            // The getter's bool is marshalled as one byte for unmanaged callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_CancellationPending; }
        }

        /// <summary>
        /// キャンセル指示
        /// </summary>
        public void Cancel()
        {
            m_CancellationPending = true;
        }

    }
}
