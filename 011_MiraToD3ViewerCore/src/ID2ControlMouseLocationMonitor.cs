using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>D3ViewerControlのコントロールの上でマウスを動かした場合の位置を監視するために実装する側のインターフェイス</summary>
    public interface ID2ControlMouseLocationMonitor
    {
        /// <summary>D3ViewerControlの上をマウスが移動した</summary>
        void OnChangeMouseLocation(Point locationOnImage);
    }
}
