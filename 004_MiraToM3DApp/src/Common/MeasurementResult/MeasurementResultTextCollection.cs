/*
 * Keeps a list of measurement-result texts in step with a ResultCollection and keeps selection
 * consistent between the two. For each added result, the first registered group that accepts it
 * creates a text, except that simple-profile results on the same profile line share one text.
 * Removed results shrink or drop their texts. Selecting a text sets SelectedResult and deselects
 * the other texts, and a change of SelectedResult selects the texts that hold it. Each direction
 * detaches the opposite handler while it writes, so the two do not feed back into each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果テキストの増減イベントデータ
    /// </summary>
    public class MeasurementResultTextCollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="texts">増減のあったテキスト</param>
        public MeasurementResultTextCollectionChangedEventArgs(IMeasurementResultText[] texts)
        {
            this.Texts = texts;
        }

        /// <summary>
        /// 増減のあったテキスト
        /// </summary>
        public IMeasurementResultText[] Texts { get; private set; }
    }

    /// <summary>
    /// 測定結果テキストコレクション
    /// </summary>
    public abstract class MeasurementResultTextCollection
    {
        /// <summary>
        /// 測定結果
        /// </summary>
        private ResultCollection results;

        /// <summary>
        /// 測定結果テキストリスト
        /// </summary>
        private List<IMeasurementResultText> texts;

        /// <summary>
        /// テキストグループリスト
        /// </summary>
        private List<IMeasurementResultTextGroup> textGroups;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="results">ResultCollectionオブジェクト</param>
        protected MeasurementResultTextCollection(ResultCollection results)
        {
            this.results = results;
            this.textGroups = new List<IMeasurementResultTextGroup>();
            this.texts = new List<IMeasurementResultText>();

            // These three handlers stay attached for the object's lifetime; Dispose detaches the
            // same three.
            this.results.Removed += new ResultCollectionEventHandler(results_Removed);
            this.results.SelectChanged += new EventHandler(results_SelectChanged);
            this.results.Added += new ResultCollectionEventHandler(results_Added);
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public virtual void Dispose()
        {
            if (this.results != null)
            {
                this.results.Removed -= new ResultCollectionEventHandler(results_Removed);
                this.results.SelectChanged -= new EventHandler(results_SelectChanged);
                this.results.Added -= new ResultCollectionEventHandler(results_Added);
                this.results = null;
            }
            if (this.texts != null)
            {
                // The loop works on a copy because RemoveText removes each text from this.texts.
                // RemoveText also raises TextRemoved and disposes the text, so listeners that are
                // still attached hear about each one.
                foreach (var text in new List<IMeasurementResultText>(this.texts))
                {
                    this.RemoveText(text);
                }
                this.texts = null;
            }
        }

        /// <summary>
        /// 測定結果テキスト
        /// </summary>
        public IMeasurementResultText[] Texts { get { return this.texts.ToArray(); } }

        /// <summary>
        /// 測定結果テキストに紐づくテキストグループを返す。
        /// </summary>
        /// <param name="text">測定結果テキスト</param>
        /// <returns>測定結果テキストに紐づくテキストグループ</returns>
        public IMeasurementResultTextGroup GetTextGroup(IMeasurementResultText text)
        {
            // Returns the first registered group that claims the text, or null when none does.
            // Registration order decides which group wins when several match.
            return this.textGroups.Where((g) => g.IsMember(text)).FirstOrDefault();
        }

        /// <summary>
        /// 測定結果から測定結果テキストを返す。
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>測定結果テキスト</returns>
        public IMeasurementResultText GetMeasurementResultText(IMeasurementResult result)
        {
            // Matches on any of the text's Results, not only its main Result, so a profile text
            // holding several results is found for each of them.
            return this.texts.Where((t) => t.Results.Contains(result)).FirstOrDefault();
        }

        /// <summary>
        /// 測定結果への番号付与インターフェイス
        /// </summary>
        protected IMeasurementResultNumbering Numbering { get { return results; } }

        /// <summary>
        /// テキスト追加イベント
        /// </summary>
        public event EventHandler<MeasurementResultTextCollectionChangedEventArgs> TextAdded;

        /// <summary>
        /// テキスト削除イベント
        /// </summary>
        public event EventHandler<MeasurementResultTextCollectionChangedEventArgs> TextRemoved;

        /// <summary>
        /// テキスト選択状態変更イベント
        /// </summary>
        public event EventHandler<MeasurementResultTextCollectionChangedEventArgs> TextSelectedChanged;

        /// <summary>
        /// テキストグループ有効・無効状態変更イベント
        /// </summary>
        public event EventHandler GroupEnableChanged;
        
        /// <summary>
        /// 測定結果テキストを追加する
        /// </summary>
        /// <param name="texts">測定結果テキスト</param>
        public void AddText(params IMeasurementResultText[] texts)
        {
            // Each text is hooked to text_SelectedChanged. TextAdded fires once for the whole
            // batch, after every text is in the list.
            foreach (var text in texts)
            {
                this.texts.Add(text);
                text.SelectedChanged += new EventHandler(text_SelectedChanged);
            }
            this.TextAdded?.Invoke(this, new MeasurementResultTextCollectionChangedEventArgs(texts));
        }

        /// <summary>
        /// 測定結果テキストを削除する
        /// </summary>
        /// <param name="texts">測定結果テキスト</param>
        public void RemoveText(params IMeasurementResultText[] texts)
        {
            foreach (var text in texts)
            {
                this.texts.Remove(text);
                text.SelectedChanged -= new EventHandler(text_SelectedChanged);
            }
            // Listeners are notified before the texts are disposed, so handlers such as the
            // renderer's can still use the removed texts while detaching them from the control.
            this.TextRemoved?.Invoke(this, new MeasurementResultTextCollectionChangedEventArgs(texts));

            foreach (var text in texts)
            {
                text.Dispose();
            }
        }

        /// <summary>
        /// 指定テキストグループを追加する
        /// </summary>
        /// <param name="group">テキストグループ</param>
        public void AddTextGroup(IMeasurementResultTextGroup group)
        {
            // Groups are kept in registration order, which CreateText and GetTextGroup rely on to
            // pick the first match.
            this.textGroups.Add(group);
            group.EnableChanged += new EventHandler(Group_EnableChanged);
        }

        /// <summary>
        /// 指定した型の測定値を使用して作成される測定結果テキストを生成するテキストグループを返す。
        /// </summary>
        /// <param name="resultType">測定値型</param>
        /// <returns>指定した型の測定値を使用して作成される測定結果テキストを生成するテキストグループ</returns>
        public IMeasurementResultTextGroup[] GetTextGroups(Type resultType)
        {
            // Unlike GetTextGroup, this returns every matching group. The result is empty, not
            // null, when none match.
            List<IMeasurementResultTextGroup> result = new List<IMeasurementResultTextGroup>();
            foreach (var group in this.textGroups)
            {
                if (group.IsMember(resultType))
                {
                    result.Add(group);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// 測定値を追加する。
        /// </summary>
        /// <param name="result">テキストグループが扱う型の測定値</param>
        /// <returns>生成された測定結果テキストオブジェクト</returns>
        protected virtual IMeasurementResultText CreateText(IMeasurementResult result)
        {
            // The first group whose IsMember accepts the result creates the text. A null return
            // means no group handles this result, so it gets no text.
            foreach (var group in this.textGroups)
            {
                if (group.IsMember(result))
                {
                    return group.CreateText(result);
                }
            }
            return null;
        }

        /// <summary>
        /// ResultCollectionのイベントハンドラ
        /// </summary>
        private void results_SelectChanged(object sender, EventArgs e)
        {
            // Recomputes each text's selection from SelectedResult and collects only the texts
            // whose state actually changed.
            List<IMeasurementResultText> updated = new List<IMeasurementResultText>();
            var selectResult = results.SelectedResult;
            foreach (var text in this.texts)
            {
                bool selected = text.Results.Contains(selectResult);// 選択されているさえいればいい。（プロファイルの点などはそれぞれにある。）
                if (text.Selected != selected)
                {
                    // 同期ずれしないようにイベント削除。
                    text.SelectedChanged -= new EventHandler(text_SelectedChanged);
                    try
                    {
                        // The text is set while text_SelectedChanged is detached, so this write is
                        // not turned back into a SelectedResult change. The finally block
                        // reattaches the handler even if the setter throws.
                        text.Selected = selected;
                    }
                    finally
                    {
                        text.SelectedChanged += new EventHandler(text_SelectedChanged);
                    }
                    updated.Add(text);
                }
            }
            // TextSelectedChanged fires once, and only when at least one text changed.
            if (updated.Count > 0)
            {
                this.TextSelectedChanged?.Invoke(this, new MeasurementResultTextCollectionChangedEventArgs(updated.ToArray()));
            }
        }

        /// <summary>
        /// ResultCollectionのイベントハンドラ
        /// </summary>
        private void results_Added(object sender, ResultCollectionEventArgs args)
        {
            var results = args.Results;
            var profileTexts = new List<IMeasurementResultText>();
            // Existing profile texts are gathered only when the batch contains a profile result;
            // new results can join these texts by profile line.
            if (results.Any(r => r is D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult))
            {
                profileTexts.AddRange(this.texts.Where(t => t.Result is D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult));
            }
            var addedTexts = new List<IMeasurementResultText>();
            foreach (var result in results)
            {
                if (result is D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult)
                {
                    var profileResult = (D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult)result;
                    // Example: a batch with results on profile lines A, A and B, and no existing
                    // profile texts. The first A creates a text that is also added to
                    // profileTexts, the second A joins it through AddResult, and B creates another
                    // text, so AddText receives two texts.
                    var addableText = profileTexts.Where(t => ((D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult)t.Result).ProfileLine == profileResult.ProfileLine).FirstOrDefault();
                    if (addableText != null)
                    {
                        // 追加可能。すでに同じラインのテキストがある場合は追加する。
                        // 測定結果 IMeasurementResultText.UpdateText()でテキスト変更が通知される。
                        addableText.AddResult(result);
                    }
                    else
                    {
                        // 追加可能なテキストがない場合は新規規テキスト作成。
                        var text = this.CreateText(result);
                        // A null from CreateText means no group accepts the result, so the result
                        // is left without a text.
                        if (text != null)
                        {
                            addedTexts.Add(text);
                            profileTexts.Add(text);
                        }
                    }
                }
                else
                {
                    var text = this.CreateText(result);
                    if (text != null)
                    {
                        addedTexts.Add(text);
                    }
                }
            }
            if (addedTexts.Count > 0)
            {
                // New texts reach the list and the listeners only here, in one batch after the
                // loop.
                this.AddText(addedTexts.ToArray());
            }
        }

        /// <summary>
        /// ResultCollectionのイベントハンドラ
        /// </summary>
        private void results_Removed(object sender, ResultCollectionEventArgs args)
        {
            var results = args.Results;
            var profileTexts = new List<IMeasurementResultText>();
            if (results.Any(r => r is D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult))
            {
                profileTexts.AddRange(this.texts.Where(t => t.Result is D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult));
            }
            var updatedTexts = new List<IMeasurementResultText>();
            foreach (var result in results)
            {
                if (result is D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult)
                {
                    var profileResult = (D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult)result;
                    // The null-conditional covers texts whose Result became null after an earlier
                    // result in this same batch was removed from them.
                    var updatableText = profileTexts.Where(t => ((D3Measurement.SimpleProfile.Measurement.ISimpleProfileResult)t.Result)?.ProfileLine == profileResult.ProfileLine).FirstOrDefault();
                    if (updatableText != null)
                    {
                        // 対象となるテキストがあれば、更新。
                        updatableText.RemoveResult(result);
                        // A profile text is dropped only once its last result is gone; while any
                        // result remains, the text stays.
                        if (updatableText.Result == null)
                        {
                            // 測定結果がなくなれば削除。
                            updatedTexts.Add(updatableText);
                        }
                    }
                }
                else
                {
                    // A non-profile text is matched by its single Result and removed outright.
                    var text = this.texts.Where(t => t.Result == result).FirstOrDefault();
                    if (text != null)
                    {
                        updatedTexts.Add(text);
                    }
                }
            }
            if (updatedTexts.Count > 0)
            {
                // Removal goes through RemoveText, which raises TextRemoved and then disposes the
                // texts.
                this.RemoveText(updatedTexts.ToArray());
            }
        }
        
        /// <summary>
        /// eventハンドラ
        /// </summary>
        private void Group_EnableChanged(object sender, EventArgs e)
        {
            // Any group's enable change is forwarded as one event without data; the renderer's
            // handler then rescans every text.
            this.GroupEnableChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// eventハンドラ
        /// </summary>
        private void text_SelectedChanged(object sender, EventArgs e)
        {
            // The sender is cast to IMeasurementResultText because this handler is attached only
            // to texts added through AddText and results_SelectChanged.
            var setText = (IMeasurementResultText)sender;
            var updatedTexts = new List<IMeasurementResultText>();
            updatedTexts.Add(setText);

            // 同期ずれしないようにイベント削除。
            results.SelectChanged -= new EventHandler(results_SelectChanged);
            try
            {
                // ResultCollection.SelectedResultを更新します。
                if (setText.Selected)
                {
                    // A selected text whose Result is not in the ResultCollection clears
                    // SelectedResult instead of pointing it at an unknown result.
                    if (results.Contains(setText.Result))
                    {
                        results.SelectedResult = setText.Result;
                    }
                    else
                    {
                        results.SelectedResult = null;
                    }
                }
                else
                {
                    // Deselecting clears SelectedResult only if the result belongs to this text,
                    // so deselecting an unrelated text keeps another text's selection.
                    if (setText.Results.Contains(results.SelectedResult))
                    {
                        results.SelectedResult = null;
                    }
                }
            }
            finally
            {
                // The handler is reattached in the finally block, so results_SelectChanged keeps
                // working even if setting SelectedResult throws.
                results.SelectChanged += new EventHandler(results_SelectChanged);
            }

            // 選択状態のテキストを更新します。
            if (setText.Selected)
            {
                // Keeps a single selected text. Every other selected text is cleared while its own
                // handler is detached, so the change does not re-enter this method, and the text
                // is added to the event data. Example: selecting A while B is selected raises
                // TextSelectedChanged with [A, B].
                foreach (var text in this.Texts)
                {
                    if(text != setText && text.Selected)
                    {
                        text.SelectedChanged -= new EventHandler(text_SelectedChanged);
                        text.Selected = false;
                        text.SelectedChanged += new EventHandler(text_SelectedChanged);
                        updatedTexts.Add(text);
                    }
                }
            }
            
            // Fires even when only setText changed, and setText is always first in the array.
            this.TextSelectedChanged?.Invoke(this, new MeasurementResultTextCollectionChangedEventArgs(updatedTexts.ToArray()));
        }
    }
}
