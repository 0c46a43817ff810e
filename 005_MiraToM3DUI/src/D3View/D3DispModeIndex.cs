/*
 * Lists the 3D display modes texture, surface contour and wireframe, numbered 0 to 2.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.D3View
{
    public enum D3DispModeIndex
    {
        [Description("表面画像")]
        Texture,
        [Description("表面等高線")]
        Surface,
        [Description("ﾜｲﾔｰﾌﾚｰﾑ")]
        Wireframe
    }
}
