/*
 * Holds a private copy of one native camera info block in unmanaged memory and decodes its fields
 * on demand. The internal constructor copies VsCameraDLL.VsCameraInfoSize bytes from a pointer the
 * DLL returned, after which the native block is no longer read. Each property marshals the whole
 * copy into _VsCameraInfo, returns one field, and converts byte arrays to strings. Dispose frees
 * the copy.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using MiraTo.Win32;

namespace MiraTo.Camera
{
    #region カメラ情報
    /// <summary>
    /// カメラ情報ファイルを管理する
    /// </summary>
    public class VsCameraInfo : IDisposable
    {
        #region フィールド
        // フィールド
        // カメラ情報
        private IntPtr cameraInfo = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)VsCameraDLL.VsCameraInfoSize);
        #endregion

        #region コンストラクタ
        // コンストラクタ
        /// <summary>
        /// コンストラクタ実行
        /// </summary>
        public VsCameraInfo()
        {
        }
        #endregion

        #region デストラクタ
        // デストラクタ
        /// <summary>
        /// 開放処理
        /// </summary>
        public void Dispose()
        {
            // Zeroing the pointer makes a second Dispose do nothing.
            if (this.cameraInfo != System.IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(this.cameraInfo);
                this.cameraInfo = System.IntPtr.Zero;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ実行
        /// </summary>
        /// <param name="p">カメラ情報へのポインタ</param>
        internal VsCameraInfo(IntPtr p)
        {
            // A fixed-size copy, so p must address at least 1293 readable bytes.
            Kernel32.CopyMemory(this.cameraInfo, p, (uint)VsCameraDLL.VsCameraInfoSize);
        }
        #endregion

        #region プロパティ
        public VsCameraTypes Type
        {
            // Every property read marshals the entire 1293-byte block again, even when only one
            // field is needed.
            get { return  ((VsCameraDLL._VsCameraInfo)Marshal.PtrToStructure(this.cameraInfo, typeof(VsCameraDLL._VsCameraInfo))).Type; }
        }

        public String FilePath
        {
            get { return ByteUtil.UnicodeBytesToString(((VsCameraDLL._VsCameraInfo)Marshal.PtrToStructure(this.cameraInfo, typeof(VsCameraDLL._VsCameraInfo))).FileName); }
        }

        public String DeviceName
        {
            get { return ByteUtil.AsciiBytesToString(((VsCameraDLL._VsCameraInfo)Marshal.PtrToStructure(this.cameraInfo, typeof(VsCameraDLL._VsCameraInfo))).DeviceName); }
        }

        public String DllVersion
        {
            get { return ByteUtil.AsciiBytesToString(((VsCameraDLL._VsCameraInfo)Marshal.PtrToStructure(this.cameraInfo, typeof(VsCameraDLL._VsCameraInfo))).DllVersion); }
        }

        public String ApiVersionStr
        {
            get { return ByteUtil.AsciiBytesToString(((VsCameraDLL._VsCameraInfo)Marshal.PtrToStructure(this.cameraInfo, typeof(VsCameraDLL._VsCameraInfo))).ApiVersionStr); }
        }

        public Int32 ApiVersionNum
        {
            get { return ((VsCameraDLL._VsCameraInfo)Marshal.PtrToStructure(this.cameraInfo, typeof(VsCameraDLL._VsCameraInfo))).ApiVersionNum; }
        }
        #endregion
    }
    #endregion
}
