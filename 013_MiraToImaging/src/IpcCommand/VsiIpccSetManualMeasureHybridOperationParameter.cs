/*
 * Holds the settings struct that the hybrid operation command passes by reference to the native
 * setter. Because the struct and its field are internal, callers change it only through the two
 * properties.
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
    /// マニュアル計測のハイブリッド操作を設定するためのパラメータ。
    /// </summary>
    public class VsiIpccSetManualMeasureHybridOperationParameter
    {
        /// <summary>
        /// With Pack = 1, a UInt32 followed by a Boolean marshaled as a 4-byte BOOL makes an 8-byte
        /// struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct _VsiIpccSetManualMeasureHybridOperationParameter
        {
            //マニュアル計測のハイブリッド操作（簡易操作）の有効化ビット
            public UInt32 EnableManualMeasureOperationBit;
            //同期実行の有効化
            public Boolean IsSync;
        }
        internal _VsiIpccSetManualMeasureHybridOperationParameter param;
        /// <summary>
        /// VsiIpccSetManualMeasureHybridOperationParameterクラスのデフォルトのコンストラクタ。
        /// </summary>
        public VsiIpccSetManualMeasureHybridOperationParameter()
        {
            // By default no operation bits are enabled and the call is requested as synchronous.
            param.EnableManualMeasureOperationBit = 0;
            param.IsSync = true;
        }
        /// <summary>
        /// マニュアル計測のハイブリッド操作の有効化ビットを取得または設定します。
        /// </summary>
        public UInt32 EnableManualMeasureOperationBit { set { param.EnableManualMeasureOperationBit = value; } get { return param.EnableManualMeasureOperationBit; } }
        /// <summary>
        /// 同期実行するかどうかを取得または設定します。
        /// </summary>
        public Boolean IsSync { set { param.IsSync = value; } get { return param.IsSync; } }
    }
}
