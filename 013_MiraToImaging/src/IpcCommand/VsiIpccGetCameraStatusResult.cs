/*
 * Wraps the struct that the camera status call writes into and exposes its three flags read-only.
 * The constructor sets every flag to false, so an object not yet passed to Execute reports that
 * the camera is not connected, not live and unable to go live.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// カメラの状態を取得するメッセージの結果。
    /// </summary>
    public class VsiIpccGetCameraStatusResult
    {
        /// <summary>
        /// カメラの状態構造体。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsiIpccGetCameraStatusResult
        {
            /// <summary>
            /// 接続中かどうか。
            /// </summary>
            public Boolean IsConnecting;
            /// <summary>
            /// ライブ中かどうか。
            /// </summary>
            public Boolean IsLive;
            /// <summary>
            /// ライブ可能かどうか。
            /// </summary>
            public Boolean CanLive;
        }
        /// <summary>
        /// Each Boolean field is marshaled as a 4-byte BOOL by default, so the native side sees a
        /// 12-byte struct.
        /// </summary>
        internal _VsiIpccGetCameraStatusResult result;
        /// <summary>
        /// VsiIpccGetCameraStatusResultクラスのデフォルトのコンストラクタ。
        /// </summary>
        public VsiIpccGetCameraStatusResult()
        {
            result.IsConnecting = false;
            result.IsLive = false;
            result.CanLive = false;
        }
        /// <summary>
        /// 接続中かどうかを返します。
        /// </summary>
        public Boolean IsConnecting { get { return result.IsConnecting; } }
        /// <summary>
        /// ライブ中かどうかを返します。
        /// </summary>
        public Boolean IsLive { get { return result.IsLive; } }
        /// <summary>
        /// ライブ可能かどうかを返します。
        /// </summary>
        public Boolean CanLive { get { return result.CanLive; } }
    }
}
