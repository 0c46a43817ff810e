using System;
using System.Drawing;

namespace MiraTo.M3DApp.Profile.ProfileLineCursors
{
    /// <summary>
    /// チャート上のカーソル（カラーラインやチャートカーソル）を共通に扱うためのインターフェースです。
    /// </summary>
    internal interface IChartCursor : IDisposable
    {
        /// <summary>位置または色が変わった。</summary>
        event EventHandler Changed;

        /// <summary>元のチャート部品</summary>
        object Control { get; }

        /// <summary>表示されているかどうか</summary>
        bool Visible { get; }

        /// <summary>位置（チャートの値）</summary>
        double Value { get; }

        /// <summary>色</summary>
        Color Color { get; }
    }
}
