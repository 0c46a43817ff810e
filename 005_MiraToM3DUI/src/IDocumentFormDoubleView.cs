using System.Windows.Forms;
using Drawing = System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI {
	/// <summary>
	/// Document view holding a 3D viewer and a 2D viewer, shown split or singly, with one of them
	/// tracked as selected.
	/// </summary>
	public partial interface IDocumentFormDoubleView : IDocumentFormView {
    /// <summary>ビューアの範囲</summary>
    Drawing.Rectangle ViewerControlBounds { get; }
    /// <summary>3Dモデルコントロール</summary>
    D3ViewerControl D3ViewerControl { get; }
    /// <summary>2Dモデルコントロール</summary>
    D2ViewerCtrl D2ViewerControl { get; }
    /// <summary>3Dモデルビューアの有効フラグ</summary>
    bool D3ViewerControlVisible { get; set; }
    /// <summary>2Dモデルビューアの有効フラグ</summary>
    bool D2ViewerControlVisible { get; set; }
		/// <summary>3Dモデルビューアの範囲</summary>
		Drawing.Rectangle D3ViewerImageDrawingBounds { get; }
    /// <summary>2Dモデルビューアの範囲</summary>
    Drawing.Rectangle D2ViewerImageDrawingBounds { get; }
    /// <summary>アクティブビューアの有効フレームの表示</summary>
    bool SelectionViewerFrameVisible { get; set; }
    /// <summary>アクティブビューアの有効フレームの色</summary>
    Drawing.Color SelectionViewerFrameColor { get; set; }
    /// <summary>
    /// 2D3Dの表示位置（0.0 ～ 1.0）
    /// </summary>
    double SplitPosition { get; set; }
    /// <summary>
    /// 3D表示のみに切り替える
    /// </summary>
    void ShowD3();
    /// <summary>
    /// 2D表示のみに切り替える
    /// </summary>
    void ShowD2();
    /// <summary>
    /// 画面にコントロールを追加する
    /// </summary>
    void AddControl(Control control);
    /// <summary>
    /// ビューアを残してコントロールを消す処理
    /// </summary>
    void RemoveD3ViewerControl();
    /// <summary>
    /// ビューアを追加する
    /// </summary>
    void AddD3ViewerControl();
    /// <summary>
    /// ビューアに直接描画を行う
    /// </summary>
    void DrawObjectOnViewerControl(Drawing.Graphics g);
    /// <summary>
    /// ビューアに画像を描画する
    /// </summary>
    void DrawObjectOnViewerControl(Drawing.Image image, float minimumFontSize);
	}
}
