/*
 * Declares a disposable progress form with a settable integer Progress, a Canceled event, and
 * PerformClickCancelButton, which clicks the cancel button from code.
 */
using System;

namespace MiraTo.M3DUI
{
    public interface IProgressForm : IDisposable
    {
        #region イベント

        /// <summary>キャンセルされた時に発生します。</summary>
        event EventHandler Canceled;

        #endregion

        #region プロパティ

        /// <summary>
        /// 進捗を取得または設定します。
        /// </summary>
        int Progress { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// キャンセルボタンのクリックを実行します。
        /// </summary>
        void PerformClickCancelButton();

        #endregion
    }
}
