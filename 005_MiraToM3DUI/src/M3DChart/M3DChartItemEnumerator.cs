/*
 * Steps through an array of chart items in index order for foreach. The position starts before the
 * first element, MoveNext advances it until the last element, and Current reads the item at that
 * position. A null array is treated as empty.
 */
using System.Collections;
using System.Collections.Generic;

namespace MiraTo.M3DUI.M3DChart
{
    /// <summary>
    /// M3DChartControlの項目を列挙するイテレータ
    /// </summary>
    /// <typeparam name="T">M3DChartControlの項目クラス</typeparam>
    public class M3DChartItemEnumerator<T> : IEnumerator<T>
    {
        /// <summary>
        /// M3DChartControlの項目の集合
        /// </summary>
        private T[] items;

        /// <summary>
        /// 現在を示す位置
        /// </summary>
        private int index = -1;

        /// <summary>
        /// イテレータを初期化する
        /// </summary>
        /// <param name="items">M3DChartControlの項目の集合</param>
        internal M3DChartItemEnumerator(T[] items)
        {
            // Replacing null with an empty array makes the first MoveNext return false.
            if (items == null)
            {
                this.items = new T[0];
            }
            else
            {
                this.items = items;
            }
        }

        /// <summary>
        /// 現在の項目を返す
        /// </summary>
        public T Current
        {
            get
            {
                // Reading before the first MoveNext uses index -1 and throws
                // IndexOutOfRangeException. After MoveNext returns false, the index stays on the
                // last item.
                return this.items[this.index];
            }
        }

        /// <summary>
        /// イテレータが使用するすべてのリソースを解放する
        /// </summary>
        public void Dispose()
        {
            this.items = null;
        }

        /// <summary>
        /// 現在を示す位置を進める
        /// </summary>
        /// <returns>true：現在を示す位置を進むことが可能/false：現在を示す位置を進めることしができない</returns>
        public bool MoveNext()
        {
            // For three items, MoveNext returns true three times (index 0, 1, 2); the fourth call
            // returns false and leaves the index at 2.
            if (this.index >= this.items.Length - 1)
            {
                return false;
            }

            ++this.index;

            return true;
        }

        /// <summary>
        /// 現在を示す位置を初期化する
        /// </summary>
        public void Reset()
        {
            // After Reset, the next MoveNext starts again at index 0.
            this.index = -1;
        }

        /// <summary>
        /// 現在の項目を返す
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }
    }
}
