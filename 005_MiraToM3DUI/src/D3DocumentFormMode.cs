using System;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// IDocumentFormの画像表示モードを示す列挙型です。
    /// </summary>
    [Flags]
    public enum D3DocumentFormMode
    {
        // データをD3表示する。
        ShowD3 = 1 << 0,

        // データをD2表示する。
        ShowD2 = 1 << 1,

        // データをD3とD2を同時に表示する。
        ShowD3D2 = (1 << 0) | (1 << 1)
    }
}
