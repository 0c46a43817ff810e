using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>連続表示用に各装置の表示サイズを与えるクラスが実装するインターフェイス</summary>
    /// <remarks>提供者：装置。利用者：D3ViewerControl</remarks>
    public interface ID3ViewResolution
    {
        /// <summary>表示するサイズを返す</summary>
        Size GetResolution(Size imageSize);

        /// <summary>自身のコピーを返す</summary>
        ID3ViewResolution Clone();
    }
}
