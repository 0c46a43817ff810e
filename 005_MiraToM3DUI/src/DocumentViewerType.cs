/*
 * Names the viewer kind, with Undefined as 0, D3 as 1 and D2 as 2.
 */
namespace MiraTo.M3DUI
{
    /// <summary>
    /// 表示ビューアタイプを示す列挙型です。
    /// </summary>
    public enum DocumentViewerType
    {
        Undefined = 0,
        D3,
        D2
    }
}
