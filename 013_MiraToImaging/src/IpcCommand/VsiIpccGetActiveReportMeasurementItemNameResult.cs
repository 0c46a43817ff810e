/*
 * Holds the native result struct that the measurement item name command fills by reference, and
 * turns its raw name block into managed strings. The block is read as NumOfMeasurementItem
 * consecutive slots of 64 UTF-16 characters each, and each slot is cut at its first zero
 * character. Dispose passes the same struct to the DLL's release function.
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
    /// アクティブ レポートの計測項目名リストを取得するメッセージの結果。
    /// </summary>
    public class VsiIpccGetActiveReportMeasurementItemNameResult : IDisposable
    {
        //［Native API］
        //	アクティブ レポートの計測項目名リストを解放します。
        //[引数]
        //	pResult	計測項目名リスト
        //[戻り値]
        //	true：成功。false：失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccFreeGetActiveReportMeasurementItemNameResult(ref _VsiIpccGetActiveReportMeasurementItemNameResult result);

        /// <summary>
        /// オブジェクトに関連付けられたアンマネージ リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // The struct goes by reference, so the release function receives the same pointer that
            // the fill call wrote.
            VsiIpccFreeGetActiveReportMeasurementItemNameResult(ref result);
        }

        /// <summary>
        /// _VsiIpccGetActiveReportMeasurementItemNameResult
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsiIpccGetActiveReportMeasurementItemNameResult
        {
            /// <summary>
            /// 有効な計測項目のリスト数。
            /// </summary>
            public Int32 NumOfMeasurementItem;
            /// <summary>
            /// 有効な計測項目のリスト。
            /// </summary>
            /// <remarks>
            /// 有効な計測項目のリスト数を持つ、
            /// 1 項目あたり最大 64 文字サイズの計測項目名の先頭アドレス。
            /// </remarks>
            public IntPtr MeasurementName;
        }

        /// <summary>
        /// 計測項目名の最大文字数。
        /// </summary>
        private const int VsiIpccMeasurementItemNameLength = 64;
        /// <summary>
        /// result
        /// </summary>
        internal _VsiIpccGetActiveReportMeasurementItemNameResult result;

        /// <summary>
        /// 有効な計測項目のリスト数。 
        /// </summary>
        /// <returns>有効な計測項目のリスト数</returns>
        public Int32 NumOfMeasurementItem { get { return result.NumOfMeasurementItem; } }

        /// <summary>
        /// 有効な計測項目のリスト。
        /// </summary>
        public unsafe string[] MeasurementNames
        {
            get
            {
                // A count of 0 gives an empty array, and the name pointer is then never read.
                string[] temp = new string[NumOfMeasurementItem];
                IntPtr ptr = result.MeasurementName;
                for (int i = 0; i < temp.Length; i++)
                {
                    char* cptr = (char*)ptr.ToPointer();
                    // When a slot holds no zero character, the full 64 characters are used.
                    int unti0location = VsiIpccMeasurementItemNameLength;
                    for (int j = 0; j < VsiIpccMeasurementItemNameLength; j++)
                    {
                        // The scan stops at the first zero character, so a slot holding "Length"
                        // followed by a zero gives a length of 6.
                        if (cptr[j] == 0)
                        {
                            unti0location = j;
                            break;
                        }
                    }
                    // PtrToStringUni copies exactly that many UTF-16 characters, so the zero and
                    // anything after it in the slot are left out.
                    temp[i] = Marshal.PtrToStringUni(ptr, unti0location);
                    // Each slot is 64 characters of 2 bytes, so the pointer moves 128 bytes per
                    // name, and the fourth name starts 384 bytes after the first.
                    ptr += VsiIpccMeasurementItemNameLength * 2;
                }
                return temp;
            }
        }
    }
}
