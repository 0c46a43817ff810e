/*
 * Keeps an ordered list of chart items and raises two pairs of events. The internal
 * ItemAdded/ItemRemoved pass the item as sender, and the public Added/Removed pass the collection
 * with the item in MD3EventArgs. The internal event fires first, so handlers the chart attaches
 * there run before outside subscribers. Move only reorders and raises nothing, and enumeration
 * walks a snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiraTo.D2Model;

namespace MiraTo.M3DUI.M3DChart
{
    /// <summary>
    /// チャートに載せる項目（色線、カーソル）の一覧。追加・削除のたびに、チャート内部向けの
    /// ItemAdded／ItemRemoved（senderが項目）と、外部向けのAdded／Removed（引数が項目）を発生させます。
    /// </summary>
    public class M3DChartItemCollection<T> : IEnumerable<T>
    {
        /// <summary>
        /// Duplicates are allowed; List.Remove takes out only the first equal entry.
        /// </summary>
        private readonly List<T> items = new List<T>();

        /// <summary>
        /// 項目が追加された（チャートが項目を結び付ける）
        /// </summary>
        internal event EventHandler ItemAdded;

        /// <summary>
        /// 項目が削除された（チャートが項目を切り離す）
        /// </summary>
        internal event EventHandler ItemRemoved;

        /// <summary>
        /// 項目が追加された
        /// </summary>
        public event EventHandler<MD3EventArgs<T>> Added;

        /// <summary>
        /// 項目が削除された
        /// </summary>
        public event EventHandler<MD3EventArgs<T>> Removed;

        public int Count
        {
            get { return this.items.Count; }
        }

        public T this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>
        /// 項目を末尾に追加します。
        /// </summary>
        public void Add(T item)
        {
            this.items.Add(item);
            // Both events fire after the item is already in the list; if an internal handler
            // throws, the public event is not raised.
            this.ItemAdded?.Invoke(item, EventArgs.Empty);
            this.Added?.Invoke(this, new MD3EventArgs<T>(item));
        }

        /// <summary>
        /// 項目を削除します。一覧にない項目なら何もせずfalseを返します。
        /// </summary>
        public bool Remove(T item)
        {
            // Uses default equality; when the item is absent, nothing changes and no event fires.
            if (!this.items.Remove(item))
            {
                return false;
            }
            this.ItemRemoved?.Invoke(item, EventArgs.Empty);
            this.Removed?.Invoke(this, new MD3EventArgs<T>(item));
            return true;
        }

        /// <summary>
        /// 項目を指定位置へ移します（描画順の入れ替え。追加・削除のイベントは発生しません）。
        /// 一覧にない項目なら何もしません。
        /// </summary>
        public void Move(T item, int index)
        {
            if (!this.items.Remove(item))
            {
                return;
            }
            // The index counts positions after the removal and is clamped. With three items,
            // moving one to index 10 puts it at 2, the end of the two that remain; a negative
            // index puts it at 0.
            this.items.Insert(Math.Min(Math.Max(index, 0), this.items.Count), item);
        }

        /// <summary>
        /// 呼び出した時点の項目を列挙します（列挙中の追加・削除は影響しません）。
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            // A copied array, so adding or removing during a foreach does not break the loop, and
            // items added meanwhile are not visited.
            return new M3DChartItemEnumerator<T>(this.items.ToArray());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
