using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.Geometry;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// One document window holding a 3D viewer, a 2D viewer or both, selected through Mode.
    /// </summary>
    public interface IDocumentForm : IDisposable
    {
        #region イベント

        /// <summary>3D画像取得直前に発生します。</summary>
        event EventHandler BeforeGetD3Image;

        /// <summary>3D画像取得直後に発生します。</summary>
        event EventHandler AfterGetD3Image;

        /// <summary>2D画像取得直前に発生します。</summary>
        event EventHandler BeforeGetD2Image;

        /// <summary>2D画像取得直後に発生します。</summary>
        event EventHandler AfterGetD2Image;

        /// <summary>表示ビューアが変更された時に発生します。</summary>
        event EventHandler SelectedViewerChanged;

        #endregion

        #region プロパティ

        /// <summary>
        /// フォームを取得します。
        /// </summary>
        /// <value>
        /// System.Windows.Forms.Formです。
        /// </value>
        Form AsForm { get; }

        /// <summary>
        /// D3DocumentFormModeを取得または設定します。
        /// </summary>
        /// <value>
        /// D3DocumentFormModeです。
        /// </value>
        D3DocumentFormMode Mode { get; set; }

        /// <summary>
        /// 現在表示しているビューアを取得します。
        /// </summary>
        /// <value>
        /// 表示ビューアの種別を返します。
        /// </value>
        DocumentViewerType SelectedViewer { get; }

        /// <summary>
        /// D3ViewerControlを取得します。
        /// </summary>
        /// <value>
        /// MiraTo.D3Viewer.Core.D3ViewerControlです。
        /// </value>
        D3ViewerControl D3ViewerControl { get;  }

        /// <summary>
        /// D2ViewerCtrlを取得します。
        /// </summary>
        /// <value>
        /// MiraTo.M3DUI.D2View.D2ViewerCtrlです。
        /// </value>
        D2ViewerCtrl D2ViewerControl { get; }

        /// <summary>
        /// 画像描画サイズを取得します。
        /// </summary>
        /// <value>
        /// 画像の描画サイズまたは、D3ビューアーが有効な場合は、D3ビューアーの画像描画サイズを返します。
        /// </value>
        Size ImageDrawingSize { get; }

        /// <summary>
        /// MDIの最前面へ表示要求中かどうかを取得します。
        /// </summary>
        /// <value>
        /// MDIの最前面へ表示要求中はtrueを返します。
        /// </value>
        bool IsBringingToMdiFront { get; }

        /// <summary>
        /// アクティブな3Dビューアが固定中かどうかを取得します。
        /// </summary>
        /// <value>
        /// 固定中はtrueを返します。
        /// </value>
        bool IsFrozen { get; }

        /// <summary>
        /// 固定解除イベント
        /// </summary>
        event EventHandler Defrost;

        /// <summary>
        /// モード変更イベント
        /// </summary>
        event EventHandler ModeChanged;

        /// <summary>   
        /// データを設定します。
        /// </summary>
        /// <param name="_data">MiraTo.D3Viewer.Core.D3ViewerDataです。</param>
        /// <param name="_nonSetupData">3Dビューアコントロールに設定しない場合はtrueです。</param>
        void SetData(D3ViewerData _data, bool _nonSetupData);

        /// <summary>   
        /// データを設定します。
        /// </summary>
        /// <param name="_data">MiraTo.D3Viewer.Core.D3ViewerDataです。</param>
        void SetData(D3ViewerData _data);

        /// <summary>
        /// 描画します。
        /// </summary>
        void Render();

        /// <summary>
        /// 3Dビューアコントロールの描画処理を停止します。
        /// </summary>
        /// <remarks>
        /// 描画処理を停止しても再描画は行われます。
        /// </remarks>
        void SuspendRender();

        /// <summary>
        /// 3Dビューアコントロールの描画処理を再開します。
        /// </summary>
        void ResumeRender();

        /// <summary>
        /// 指定した画像を描画対象のビューアに描画します。
        /// </summary>
        /// <param name="_baseImage">System.Drawing.Imageです。</param>
        void DrawImage(Image _baseImage);

        /// <summary>
        /// SuspendRenderを呼んでない場合、D3ビューアコントロールの描画イベント途中で、画像生成すると、
        /// 位置とサイズの不一致が表示されました。以下メソッドを使ってください。
        /// フォームの画像を作成します。
        /// </summary>
        /// <returns>
        /// フォームの描画結果を返します。
        /// </returns>
        Image GetFormImage();

        /// <summary>
        /// 表示ビューアに表示している画像を取得します。
        /// </summary>
        /// <returns>
        /// 表示中のビューアの画像を返します。
        /// </returns>
        Image GetImage();

        /// <summary>
        /// 2D用の画像を生成します。
        /// </summary>
        /// <param name="_size">生成時のサイズです。</param>
        /// <returns>
        /// 生成した画像を返します。
        /// </returns>
        Image GetD2Image(Size _size);

        /// <summary>
        /// 3D用の画像を生成します。
        /// </summary>
        /// <param name="_size">生成時のサイズです。</param>
        /// <param name="_autoFreeze">アクティブな3Dビューアを自動で固定する場合はtrueです。</param>
        /// <returns>
        /// 生成した画像を返します。
        /// </returns>
        Image GetD3Image(Size _size, bool _autoFreeze);

        /// <summary>
        /// コマンドまたはその他を紐付けします。
        /// </summary>
        /// <param name="_commands">MiraTo.M3DUI.IDocumentFormCommandSetです。</param>
        void BindCommands(IDocumentFormCommandSet _commands);

        /// <summary>
        /// 編集画面を固定します。
        /// </summary>
        /// <param name="d3SuspendRender">3Dビューアを画像化する場合はtrueです。</param>
        void Freeze(bool d3SuspendRender);

        /// <summary>
        /// 編集画面固定を解除します。
        /// </summary>
        void Defreeze();

        /// <summary>
        /// MDIの最前面へ表示します。
        /// </summary>
        void BringToMdiFront();

        #endregion
    }
}
