using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>プラグイン用ファイル処理拡張を行うバックグラウンドワーカーのインターフェース</summary>
    public interface IFileBackgroundWorker
    {
        /// <summary>キャンセル検出プロパティ</summary>
        bool CancellationPending { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>進捗表示の報告</summary>
        /// <remarks>ユーザー処理内から定期的に呼び出す。引数は進捗であり、0～100未満のパーセント。</remarks>
        void ReportProgress(int value);
    }
}
