using System;
using System.Drawing;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.ProfileLineCursors
{
    /// <summary>
    /// プロファイル線上の位置を示すカーソルです（2D・3D ビューのプロファイル線にも描かれます）。
    /// </summary>
    public interface IProfileLineCursor : IDisposable
    {
        /// <summary>位置、表示または色が変わった。</summary>
        event EventHandler Changed;

        /// <summary>カーソルが位置を示すプロファイル</summary>
        ProfileResult CurrentProfileResult { get; set; }

        /// <summary>カーソルの色 (2D・3D ビューのプロファイル線にもこの色で描かれます)</summary>
        Color Color { get; set; }

        /// <summary>元のチャート部品</summary>
        object Control { get; }

        /// <summary>現在の位置と表示状態を取得する。</summary>
        ProfileLineCursorStatus GetStatus();
    }
}
