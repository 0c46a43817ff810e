/*
 * Declares a 3D view palette that can show a supplied extension control.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.D3View
{
    public interface ID3ViewControl : IControlPalette
    {
        void ShowExtendControl(Control _extendControl);
    }
}
