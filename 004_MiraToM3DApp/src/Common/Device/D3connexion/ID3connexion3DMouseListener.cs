/*
 * Receives a D3xMouseEvent by reference, so it may change it, and returns a bool.
 */
namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    internal interface ID3connexion3DMouseListener
    {
        bool Proc(ref D3xMouseEvent e);
    }
}
