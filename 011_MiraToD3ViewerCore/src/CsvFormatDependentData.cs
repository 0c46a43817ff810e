/*
 * Holds the X and Y offsets that IFormatDependentData exposes for CSV data. Clone returns a new,
 * independent instance. Dispose uses the standard pattern with an empty Dispose(bool) for derived
 * classes.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    public class CsvFormatDependentData : IFormatDependentData
    {
        private Double offsetX;
        private Double offsetY;

        public CsvFormatDependentData()
        {
        }

        #region IFormatDependentData の実装

        public Double OffsetX
        {
            get { return this.offsetX; }
            set { this.offsetX = value; }
        }

        public Double OffsetY
        {
            get { return this.offsetY; }
            set { this.offsetY = value; }
        }

        /// <summary>
        /// このインスタンスの深いコピーを作成します。
        /// </summary>
        /// <returns>作成したCsvFormatDependentDataオブジェクトの参照</returns>
        public virtual Object Clone()
        {
            // Both offsets are plain doubles, so copying the two fields gives a copy that later
            // changes to either object do not affect.
            CsvFormatDependentData clone = new CsvFormatDependentData();
            clone.offsetX = this.offsetX;
            clone.offsetY = this.offsetY;

            return clone;
        }

        /**
         * <summary>管理しているリソースをすべて解放します。(派生クラスで処理を記述します。)</summary>
         * <remarks>Dispose() から呼ばれます。</remarks>
         */
        protected virtual void Dispose(bool disposing)
        {
            // 派生クラスで Dispose() を実装してください。
            // disposing を判別に使用し、管理しているそれぞれのリソースを開放します。
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // The base Dispose(bool) does nothing; derived classes supply any cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion // IFormatDependentData の実装
    }
}
