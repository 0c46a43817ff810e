using System;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.D2View;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// A view that shows the 3D and 2D viewers together; SelectedViewer reports which one currently
    /// has focus.
    /// </summary>
    public partial interface IDocumentFormDoubleView : IDocumentFormView
    {
        #region イベント

        /// <summary>
        /// アクティブなビューアが変更された時に発生します。
        /// </summary>
        event EventHandler SelectedViewerChanged;

        #endregion

        #region プロパティ

        /// <summary>
        /// アクティブビューアの変更を抑止する場合はtrue、それ以外はfalseです。
        /// </summary>
        bool LockViewerSelection { get; set; }

        /// <summary>
        /// フォーカスしているビューアアプリケーションを表す列挙型の値を取得します。
        /// </summary>
        /// <value>
        /// 現在フォーカスし、操作しているビューアを返します。
        /// </value>
        DocumentViewerType SelectedViewer { get; }

        /// <summary>
        /// スプリッター部の色を取得します。
        /// </summary>
        /// <value>
        /// 2ビューを表示する時に、スプリッター部に使用している色を返します。
        /// </value>
        Color SplitterColor { get; }

        #endregion

        #region メソッド

        /// <summary>
        /// ビューアコントロールの画面表示状態を設定します。
        /// </summary>
        /// <param name="d3ViewerVisible">MiraTo.D3Viewer.Core.D3ViewerControlを表示するか否かを示す値です。</param>
        /// <param name="d2ViewerVisible">MiraTo.M3DUI.D2View.D2ViewerCtrlを表示するか否かを示す値です。</param>
        void SetViewerControlVisible(bool d3ViewerVisible, bool d2ViewerVisible);

        #endregion
    }
}
