using System;

namespace MiraTo.D3Viewer.Core.ArrayData
{
    /// <summary>
    /// 配列処理高速化補助クラスです。内部データは double 型です。
    /// </summary>
    public partial class DoubleArray : IDisposable
    {
        /// <summary>
        /// 内部データのポインタを表します。
        /// </summary>
        private unsafe double* m_datas;

        /// <summary>
        /// 配列のすべての要素を、指定した値または instance に設定します。
        /// </summary>
        /// <param name="value">double 型の値。</param>
        public unsafe void SetAll(double value)
        {
            NativeMethods.SetAllDouble(m_datas, value);
        }

        /// <summary>
        /// 現在の配列。要素を別の配列。の先頭にある要素にコピーします。
        /// </summary>
        /// <param name="dest">コピー先 double 型の値。</param>
        public unsafe void CopyTo(DoubleArray dest)
        {
            // dest's field is read here, so a null dest throws NullReferenceException before the
            // native call.
            NativeMethods.CopyDouble(m_datas, dest.m_datas);
        }

        /// <summary>
        /// オブジェクトのアンマネージ リソースを解放し、必要に応じてマネージ リソースも解放します。
        /// </summary>
        /// <param name="disposing">マネージ リソースとアンマネージ リソースの両方を解放する場合は true。アンマネージ リソースだけを解放する場合は false。</param>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // The native data is freed only on the explicit Dispose path. With disposing false,
            // nothing is released here.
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
            // The data has already been released, so the GC is told not to finalize this object.
            GC.SuppressFinalize(this);
        }
    }
}
