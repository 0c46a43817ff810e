using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core.D3Model
{
    /// <summary>３Dモデルのインターフェイス</summary>
    public interface ID3Model : IDisposable
    {
        /// <summary>有効フラグプロパティ</summary>
        bool Enabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        /// <summary>描画</summary>
        void Render();
    }
}
