/*
 * Collects the measurement palettes and the 3D view extension controls behind one interface,
 * together with three methods that act across them. It exposes twelve palettes and five extension
 * controls. The extension controls follow the order of the five D3ExtendControlIndex members:
 * vertical ratio, color, angle, lighting and XY clipping. BindCommands takes no argument, so the
 * command sets it binds must come from the implementation's own state. SetHeightPseudoColor passes
 * a pseudo-color kind together with its color array, and SetHeightUnit passes a unit string.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.PointHeightEx.Circle;
using MiraTo.M3DUI.PointHeightEx.LineIntersection;
using MiraTo.M3DUI.PointHeightEx.RelativePoint;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.SurfaceRoughness;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Apart from the three methods, every member is a get-only reference, so callers can reach a
    /// palette but cannot replace it through this interface.
    /// </summary>
    public interface IPaletteSet
    {
        #region プロパティ

        /// <summary>3D表示パレットを取得します。</summary>
        ID3ViewControl D3ViewControl { get; }

        /// <summary>2D表示パレットを取得します。</summary>
        ID2ViewControl D2ViewControl { get; }

        /// <summary>ポイント高さパレットを取得します。</summary>
        IPointHeightControl PointHeightControl { get; }

        /// <summary>3Dプロファイルパレットを取得します。</summary>
        ID3ProfileControl D3ProfileControl { get; }

        /// <summary>2Dプロファイルパレットを取得します。</summary>
        ID2ProfileControl D2ProfileControl { get; }

        /// <summary>プロファイルパレットを取得します。</summary>
        IProfileControl ProfileControl { get; }

        /// <summary>ジオメトリパレットを取得します。</summary>
        IGeometryControl GeometryControl { get; }

        /// <summary>面指定高さパレットを取得します。</summary>
        IAreaHeightControl AreaHeightControl { get; }

        /// <summary>円パレットを取得します。</summary>
        ICircleControl CircleControl { get; }

        /// <summary>線交点指定パレットを取得します。</summary>
        ILineIntersectionControl LineIntersectionControl { get; }

        /// <summary>相対点指定パレットを取得します。</summary>
        IRelativePointControl RelativePointControl { get; }

        /// <summary>面粗さパレットを取得します。</summary>
        ISurfaceRoughnessControl SurfaceRoughnessControl { get; }

        /// <summary>垂直倍率コントロールを取得します。</summary>
        IRatioZControl RatioZControl { get; }

        /// <summary>D3色設定コントロールを取得します。</summary>
        ID3ColorControl D3ColorControl { get; }

        /// <summary>アングルコントロールを取得します。</summary>
        IAngleControl AngleControl { get; }

        /// <summary>ライティングコントロールを取得します。</summary>
        ILightingControl LightingControl { get; }

        /// <summary>X Y方向切り取りコントロールを取得します。</summary>
        IXYClippingControl XYClippingControl { get; }

        #endregion

        #region メソッド

        /// <summary>
        /// コマンドを紐付けします。
        /// </summary>
        void BindCommands();

        /// <summary>
        /// 高さの疑似カラーを設定します。
        /// </summary>
        /// <param name="pseudoColor">疑似カラーの種類です。</param>
        /// <param name="pseudoColorPalette">疑似カラーのパレットです。</param>
        void SetHeightPseudoColor(PseudoColors pseudoColor, Color[] pseudoColorPalette);

        /// <summary>
        /// 高さの単位を設定します。
        /// </summary>
        /// <param name="unit">単位文字列です。</param>
        void SetHeightUnit(string unit);

        #endregion
    }
}
