/*
 * Tracks whether the extend measurement results in a ResultCollection have changed since a
 * baseline. Initialize snapshots the XML-serializable IExtendProfileResult entries and clears the
 * removal flag. IsEdited is true when a snapshot entry was removed, when any snapshot entry
 * reports itself edited, or when the collection holds a serializable entry that is not in the
 * snapshot. Dispose releases the Removed subscription made in the constructor.
 */
using System;
using System.Collections.Generic;

using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend.Persister {
    /// <summary>
    /// Dprファイルのデータを保持するクラス
    /// </summary>
    internal class DprFileData : IDisposable {
        /// <summary>
        /// Baseline of serializable extend results captured by Initialize.
        /// </summary>
        private List<IExtendProfileResult> srcResult;
        private ResultCollection results;
        /// <summary>
        /// Set only by removal of a baseline entry, and cleared only by Initialize.
        /// </summary>
        private bool isEdited;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="results">特異点測定結果リスト</param>
        public DprFileData(ResultCollection results) {
            this.results = results;
            // The snapshot stays empty until Initialize runs, so before that every serializable
            // result in the collection counts as an addition.
            this.results.Removed += results_Removed;
            srcResult = new List<IExtendProfileResult>();
        }

        #region IDisposable メンバ
        /// <summary>
        /// 使用中のリソースを解放する
        /// </summary>
        public void Dispose() {
            // After the first call, results is null, so calling Dispose again does nothing.
            if (results != null) {
                results.Removed -= results_Removed;
                results = null;
                srcResult.Clear();
                srcResult = null;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 変更されている場合はtrueを返す
        /// </summary>
        public bool IsEdited {
            get {
                if (isEdited)
                    return true;

                // 編集されているかチェック
                foreach (IExtendProfileResult result in srcResult) {
                    if (result.IsEdited) {
                        return true;
                    }
                }

                // 追加があるかチェック
                foreach (IMeasurementResult mr in results) {
                    if (mr is IExtendProfileResult) {
                        IExtendProfileResult resultInterface = (IExtendProfileResult)mr;
                        // A serializable result missing from the snapshot means it was added after
                        // Initialize. IndexOf scans the list linearly.
                        if (resultInterface.IsXmlSerializable && srcResult.IndexOf(resultInterface) < 0) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 特異点リストを初期化する
        /// </summary>
        public void Initialize() {
            srcResult.Clear();
            foreach (IMeasurementResult result in results) {
                if (result is IExtendProfileResult) {
                    IExtendProfileResult i = (IExtendProfileResult)result;
                    if (i.IsXmlSerializable) {
                        srcResult.Add(i);
                    }
                }
            }
            isEdited = false;
        }
        #endregion

        #region プライベートメソッド
        // 特異点リストから削除される場合は変更ありとする
        private void results_Removed(object sender, ResultCollectionEventArgs args) {
            foreach (IMeasurementResult result in args.Results) {
                if (result is IExtendProfileResult) {
                    // Remove returns true only for baseline entries, so removing a result added
                    // after Initialize does not set the flag; it also stops counting as an
                    // addition.
                    if (srcResult.Remove((IExtendProfileResult)result)) {
                        //変更されている
                        isEdited = true;
                    }
                }
            }
        }
        #endregion
    }
}
