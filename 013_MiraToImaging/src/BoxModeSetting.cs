/*
 * Wraps a packed VsiBoxModeSetting whose field internal code hands to the native side. Pack = 1
 * leaves no padding, so AreaRate directly follows BorderLine.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    /// <summary>
    /// 画像の端（ボックス）に接する領域の扱い方の設定を表します。
    /// </summary>
    public class BoxModeSetting
    {
        /// <summary>
        /// ネイティブ関数に渡すボックスモード設定
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiBoxModeSetting
        {
            /// <summary>
            /// やり方
            /// </summary>
            public VsiBoxModes BoxMode;
            /// <summary>
            /// 対象とする外枠
            /// </summary>
            public VsiBoxModeBorderMasks BorderLine;
            /// <summary>
            /// ボックス内部の大きさの割合
            /// </summary>
            public double AreaRate;
        }

        /// <summary>
        /// This is a struct field, so each instance holds its own copy, and code inside the
        /// assembly reads or sets it in place.
        /// </summary>
        internal VsiBoxModeSetting parameter;

        /// <summary>
        /// 既定の設定（カット、外枠なし、割合0）を生成します。
        /// </summary>
        public BoxModeSetting()
        {
            this.parameter.BoxMode = VsiBoxModes.VsiBoxModeCut;
            this.parameter.BorderLine = VsiBoxModeBorderMasks.None;
            this.parameter.AreaRate = 0;
        }

        /// <summary>
        /// Copies the given struct value; later changes to the caller's copy do not reach this
        /// instance.
        /// </summary>
        internal BoxModeSetting(VsiBoxModeSetting parameter)
        {
            this.parameter = parameter;
        }
    }
}
