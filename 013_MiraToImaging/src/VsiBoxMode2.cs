using System;
using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
    /// <summary>
    /// 処理モードとしての意味を集約した 32bit フラグを表します
    /// </summary>
    [Flags]
    public enum VsiBoxModeBorderMasks :int
    {
        /// <summary>
        /// Each border is one bit: Top 1, Bottom 2, Left 4, Right 8.
        /// </summary>
        Top = 0x00000001,
        Bottom = Top << 1,
        Left = Top << 2,
        Right = Top << 3,

        None = 0,
        /// <summary>
        /// All is 0x0F, the four border bits combined.
        /// </summary>
        All = Top | Bottom | Left | Right,
    }

    /// <summary>
    /// やり方を表します。
    /// </summary>
    public enum VsiBoxModes :int
    {
        /// <summary>
        /// ボックスの大きさに応じてカットします。
        /// </summary>
        VsiBoxModeCut = 0x00000000,

        /// <summary>
        /// ボックスの外枠で処理します
        /// </summary>
        VsiBoxModeBorderLine = 0x00000001,

        /// <summary>
        /// ボックスの内部の大きさを指定する割合とします。
        /// </summary>
        VsiBoxModeAreaRate = VsiBoxModeBorderLine << 1,
    }
}
