using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>ビューアレンダラのインターフェイス</summary>
    public interface IRenderer : IDisposable
    {
        /// <summary>現在の表示視野取得プロパティ</summary>
        ModelView CurrentModelView { get; }
        /// <summary>前面に描画するモデルマネージャ取得プロパティ</summary>
        ID3ModelManager FrontModels { get; }
        /// <summary>背面に描画するモデルマネージャ取得プロパティ</summary>
        ID3ModelManager BackModels { get; }
        /// <summary>レンダラの持つ表示領域取得プロパティ</summary>
        Size Size { get; }
        /// <summary>指定サイズでレンダリング環境を初期化</summary>
        void Setup(Size size);
        /// <summary>指定サイズにレンダリング環境を変更</summary>
        void SetSize(Size size);
        /// <summary>モデルにしたがってレンダリング</summary>
        void Render(ModelView modelView);
        /// <summary>モデルにしたがってレンダリング</summary>
        void RenderModel(ModelView modelView, ID3Model model);
        /// <summary>レンダリング後にバックバッファからフロントバッファへコピーする</summary>
        void SwapBuffers();
        /// <summary>レンダリングに使われる頂点情報を設定</summary>
        void SetVertex(Point3D point);
        /// <summary>レンダリングに使われる頂点色を設定</summary>
        void SetMaterialColor(Color color);
        /// <summary>使用するテクスチャを設定</summary>
        void SelectTexture(RenderingTextureType type);
        /// <summary>レンダリングに使われるテクスチャを設定</summary>
        void SetTexturePoint(Point point);
        /// <summary>モデル座標上の位置をD3座標へ</summary>
        Point3D ModelToD3(Point3D model, [MarshalAs(UnmanagedType.U1)] bool bClipXY, [MarshalAs(UnmanagedType.U1)] bool bClipZ);
        /// <summary>モデル座標上の位置をD3座標へ</summary>
        Point3D ModelToD3(Point3 model);
        /// <summary>モデル座標上の位置をD3座標へ</summary>
        Point3D ModelZRangeToD3(Point3 model);
        /// <summary>モデル座標上の位置をD3座標へ</summary>
        [Obsolete("メソッド名をModelZRangeToD3に変えたが、D3ViewerModuleでこのメソッドを使用していたため残す")]
        Point3D UnlimitedModelToD3(Point3 model);
        /// <summary>D3座標上の位置をモデル座標へ</summary>
        Point3 D3ToModel(Point3D d3);
        /// <summary>描画領域上の位置に対応する３D座標</summary>
        Point3D GetD3Position(Point point);
        /// <summary>クリッピングされた状態の描画領域上の位置に対応する３D座標</summary>
        Point3D GetD3PositionS(Point point);

        /// <summary>指定3D座標をD2座標に変換</summary>
        Point GetD2Position(Point3D point);

        /// <summary>指定3D座標をD2座標に変換</summary>
        PointD GetD2PositionD(Point3D point);

        /// <summary>擬似的に光の方向を設定</summary>
        void EnableStrictColorLight([MarshalAs(UnmanagedType.U1)] bool value);

        /// <summary>クリッピング情報取得</summary>
        Rectangle GetClippingBounds();

        /// <summary>データ描画情報取得</summary>
        Rectangle GetDataBounds();

        /// <summary>３Dテクスチャが適用するプラグインを新しく作る場合はこれをオーバーライドする</summary>
        void SetTexturePlugin(ITexturePlugin plugin);

        /// <summary>データサイズ取得プロパティ</summary>
        double GetShapeLength();
    }
}
