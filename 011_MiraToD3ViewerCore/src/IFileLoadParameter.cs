/*
 * Carries the 2D image size and 3D texture size used by a file load.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>ファイル読み込みに必要な引数</summary>
    public interface IFileLoadParameter : IDisposable
    {
        Size D2ImageSize { get; set; }

        int D3TextureImageSize { get; set; }
    }
}
