using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Layout contract for the area that hosts the viewers; the drawing bounds can differ from
    /// ViewerControlBounds.
    /// </summary>
    public interface IDocumentFormView
    {
        #region プロパティ

        /// <summary>
        /// ビューアコントロールの表示領域を取得します。
        /// </summary>
        /// <value>
        /// ビューアコントロールの表示領域を返します。
        /// </value>
        Rectangle ViewerControlBounds { get; }

        /// <summary>
        /// MiraTo.D3Viewer.Core.D3ViewerControlを取得します。
        /// </summary>
        /// <value>
        /// MiraTo.D3Viewer.Core.D3ViewerControlです。
        /// </value>
        D3ViewerControl D3ViewerControl { get; }

        /// <summary>
        /// MiraTo.M3DUI.D2View.D2ViewerCtrlを取得します。
        /// </summary>
        /// <value>
        /// MiraTo.M3DUI.D2View.D2ViewerCtrlです。
        /// </value>
        D2ViewerCtrl D2ViewerControl { get; }

        /// <summary>
        /// MiraTo.D3Viewer.Core.D3ViewerControlの実際に画像描画されている領域を取得します。
        /// </summary>
        /// <value>
        /// 画像の描画位置とサイズがViewerControlの表示領域と一致していないケースなど、
        /// 画像描画されている領域を返します。
        /// </value>
        Rectangle D3ViewerImageDrawingBounds { get; }

        /// <summary>
        /// MiraTo.M3DUI.D2View.D2ViewerCtrlの実際に画像描画されている領域を取得します。
        /// </summary>
        /// <value>
        /// 画像の描画位置とサイズがViewerControlの表示領域と一致していないケースなど、
        /// 画像描画されている領域を返します。
        /// </value>
        Rectangle D2ViewerImageDrawingBounds { get; }

        /// <summary>
        /// D3ビューアコントロールを表示するか否かを示す値を取得または設定します。
        /// </summary>
        /// <value>
        /// D3ビューアコントロールを表示する場合はtrueです。
        /// </value>
        bool D3ViewerControlVisible { get; set; }

        /// <summary>
        /// D2ビューアコントロールを表示するか否かを示す値を取得または設定します。
        /// </summary>
        /// <value>
        /// D2ビューアコントロールを表示する場合はtrueです。
        /// </value>
        bool D2ViewerControlVisible { get; set; }

        #endregion

        #region メソッドの定義

        /// <summary>
        /// D3ビューアコントロールを表示状態に設定します。
        /// </summary>
        void ShowD3();

        /// <summary>
        /// D2ビューアコントロールを表示状態に設定します。
        /// </summary>
        void ShowD2();

        /// <summary>
        /// 指定したコントロールをD3ビューアコントロールの前面に表示します。
        /// </summary>
        /// <param name="control">System.Windows.Forms.Controlです。</param>
        void AddControl(Control control);

        /// <summary>
        /// 3DビューワコントロールをViewerControlから削除します。（解体してアコーディオン操作に内包させる処理です。）
        /// </summary>
        void RemoveD3ViewerControl();

        /// <summary>
        /// 3DビューワコントロールをViewerControlに追加します。（格納を実行している状態からの復元アクションです。）
        /// </summary>
        void AddD3ViewerControl();

        /// <summary>   
        /// ビューワコントロールおよびD3ViewerControlにグラフィックを描画します。
        /// </summary>
        /// <param name="g">System.Drawing.Graphicsです。</param>
        void DrawObjectOnViewerControl(Graphics g);

        /// <summary>
        /// ビューワコントロールおよび画像にグラフィックを描画します。
        /// </summary>
        /// <param name="image">System.Drawing.Imageです。</param>
        /// <param name="minimumFontSize">最小フォントサイズです。</param>
        void DrawObjectOnViewerControl(Image image, float minimumFontSize);

        /// <summary>
        /// コマンドまたはその他を紐付けします。
        /// </summary>
        /// <param name="_commands">MiraTo.M3DUI.IDocumentFormCommandSetです。</param>
        void BindCommands(IDocumentFormCommandSet _commands);

        #endregion
    }
}
