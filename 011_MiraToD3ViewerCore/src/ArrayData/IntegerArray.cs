namespace MiraTo.D3Viewer.Core.ArrayData
{
    /// <summary>
    /// 配列処理高速化補助クラスです。内部データは int 型です。
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Int")]
    public partial class IntegerArray : System.IDisposable
    {
        #region フィールド

        /// <summary>
        /// インスタンスのポインタを表します。
        /// </summary>
        private unsafe int* m_datas;

        #endregion

        #region 配列処理関連

        /// <summary>
        /// 配列のすべての要素を、指定した値または instance に設定します。
        /// </summary>
        /// <param name="value">int 型の値。</param>
        public unsafe void SetAll(int value)
        {
            // The value goes to the native side, which fills the memory m_datas points to.
            NativeMethods.SetAllInteger(m_datas, value);
        }
        /// <summary>
        /// 現在の配列。要素を別の配列。の先頭にある要素にコピーします。
        /// </summary>
        /// <param name="dest">コピー先 int 型の値。</param>
        public unsafe void CopyTo(IntegerArray dest)
        {
            // dest's field is read here, so a null dest throws NullReferenceException before the
            // native call.
            NativeMethods.CopyInteger(this.m_datas, dest.m_datas);
        }

        #endregion

        #region VisualStudio IDisposable 実装

        /// <summary>
        /// オブジェクトのアンマネージ リソースを解放し、必要に応じてマネージ リソースも解放します。
        /// </summary>
        /// <param name="disposing">マネージ リソースとアンマネージ リソースの両方を解放する場合は true。アンマネージ リソースだけを解放する場合は false。</param>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
        {
            // ReleaseData runs only when disposing is true. A call with false frees nothing here.
            if (disposing)
            {
                this.ReleaseData();
            }
        }

        /// <summary>
        /// アンマネージ リソースの解放、または両方のマネージ リソースとアンマネージ リソースの解放を行います。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Called after the release so the GC does not finalize this object again.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
