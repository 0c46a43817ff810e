/*
 * Enumerates the viewer settings whose change can be reported. They cover Z slice and scale, axis
 * and graduation display, axis offsets, rotation and zoom, smoothing, 3D and 2D display modes,
 * colors and pseudo-color palettes, clipping, lighting, mesh and section profiles, the color
 * guide, fonts, perspective, decimal digits, print mode and intensity statistics. No member has an
 * explicit value, so each number is its position counting from 0, with Update at 0. Inserting or
 * reordering a member shifts every later number, which matters wherever these numbers are stored
 * or compared. Several 3D settings have a separate D2-prefixed member with its own value.
 */
namespace MiraTo.D3Viewer.Core
{
    /// <summary>ビューアーアプリケーション変更データ</summary>
    public enum D3ViewerApplicationChangedData
    {
        /// <summary>更新</summary>
        Update,
        /// <summary>XY平面断面画像のZ位置変更</summary>
        SliceZPos,
        /// <summary>Z軸倍率変更</summary>
        D3DispScaleZ,
        /// <summary>Z軸倍率ロック状態変更</summary>
        D3DispZLock,
        /// <summary>XY軸表示・非表示状態変更</summary>
        D3DispAxes,
        /// <summary>Z軸矢印の表示・非表示状態変更</summary>
        D3DispArrow,
        /// <summary>XY軸目盛の表示・非表示状態変更</summary>
        D3DispScaleLine,
        /// <summary>XY軸目盛文字表示・非表示変更</summary>
        D3AxesHideText,
        /// <summary>XY軸目盛文字描画範囲の移動状態変更</summary>
        AxesNumberAutoMove,
        /// <summary>XY軸グラフアックスのX軸分割数変更</summary>
        GraduationXDivide,
        /// <summary>XY軸グラフアックスのY軸分割数変更</summary>
        GraduationYDivide,
        /// <summary>Z軸の垂直軸の分割数変更</summary>
        GraduationZDivide,
        /// <summary>XY軸グラフアックス原点位置の変更</summary>
        XYAxesOrigin,
        /// <summary>XY軸グラフアックスのX軸原点オフセット変更</summary>
        XAxisOffset,
        /// <summary>XY軸グラフアックスのY軸原点オフセット変更</summary>
        YAxisOffset,
        /// <summary>Z軸表示方式のZ軸均一倍率設定状態変更</summary>
        D3RatioZLock,
        /// <summary>Z軸表示方式のZ軸倍率数値の変更</summary>
        D3RatioZ,
        /// <summary>Z軸表示方式のアスペクト比設定状態変更</summary>
        D3RatioZOptionLock,
        /// <summary>Z軸表示方式のアスペクト比の数値の変更</summary>
        D3RatioZOption,
        /// <summary>XYZ軸回転角の一括指定状態変更</summary>
        AngleLock,
        /// <summary>X軸回転角変更</summary>
        AngleX,
        /// <summary>Y軸回転角変更</summary>
        AngleY,
        /// <summary>Z軸回転角変更</summary>
        AngleZ,
        /// <summary>ズーム設定値変更</summary>
        Zoom,
        /// <summary>平滑化状態変更</summary>
        Smoothing,
        /// <summary>平滑化で使用するメソッド変更</summary>
        SmoothingMethod,
        /// <summary>平滑化を行う軸変更</summary>
        SmoothingDimensional,
        /// <summary>平滑化点数変更</summary>
        SmoothingPoint,
        /// <summary>３Dビュー表示方式変更</summary>
        D3DispMode,
        /// <summary>２Dビュー表示方式変更</summary>
        D2DispMode,
        /// <summary>３Dビュー背景色変更</summary>
        BackgroundColor,
        /// <summary>２Dビュー背景色変更</summary>
        D2BackgroundColor,
        /// <summary>２Dビュー表示・非表示状態変更</summary>
        D2Visible,
        /// <summary>グラフアックスOnOff変更</summary>
        GraphRatioZ,
        /// <summary>グラフアックス数値ロック変更</summary>
        GraphRatioZOptionLock,
        /// <summary>グラフアックス数値変更</summary>
        GraphRatioZOption,
        /// <summary>３Dビューの枠線色変更</summary>
        ScaleColor,
        /// <summary>３Dビューの枠線幅変更</summary>
        ScaleLineWidth,
        /// <summary>解析位置ロック状態変更</summary>
        AnalysisPosLockFlag,
        /// <summary>解析位置データ変更</summary>
        AnalysisPosLock,
        /// <summary>解析表示モード変更（相対/絶対）</summary>
        ProfileRangeMode,
        /// <summary>複数解析線を描画</summary>
        AnalysisMultiLine,
        /// <summary>擬似カラー変更</summary>
        PseudoColor,
        /// <summary>パレット変更</summary>
        PseudoPalette,
        /// <summary>擬似カラー変更</summary>
        D2PseudoColor,
        /// <summary>パレット変更</summary>
        D2PseudoPalette,
        /// <summary>３Dビュー分割数変更</summary>
        DivideCount,
        /// <summary>Z反転の変更</summary>
        InvertZ,
        /// <summary>遠近感の変更</summary>
        EnablePerspective,
        /// <summary>メッシュ描画状態変更</summary>
        MeshEnable,
        /// <summary>メッシュ描画間隔変更</summary>
        MeshDivideCount,
        /// <summary>メッシュ色変更</summary>
        MeshColor,
        /// <summary>断面矩形変更</summary>
        SectionProfileRoi,
        /// <summary>断面表示変更</summary>
        ShowSectionProfile,
        /// <summary>断面色変更</summary>
        SectionProfileColor,
        /// <summary>光変更</summary>
        LightData,
        /// <summary>XYクリッピング変更</summary>
        XYClippingData,
        /// <summary>Zクリッピング変更</summary>
        ZClippingData,
        /// <summary>ワイヤフレーム変更</summary>
        WireframeData,
        /// <summary>３Dビュー窓内で見る画像と反射光の表示状態変更</summary>
        MixShadingData,
        /// <summary>輝度クリッピング変更</summary>
        BrightnessClippingData,
        /// <summary>カラーガイド投影方式</summary>
        ColorGuideStyle,
        /// <summary>カラーガイド位置の自動設定</summary>
        D2ColorGuideAutoLocation,
        /// <summary>カラーガイドサイズの自動設定</summary>
        D2ColorGuideAutoSize,
        /// <summary>カラーガイド矩形</summary>
        D2ColorGuideBounds,
        /// <summary>カラーガイド目盛みんぼる数</summary>
        D2ColorGuideGraduationCount,
        /// <summary>カラーガイド目盛線長</summary>
        D2ColorGuideMagnification,
        /// <summary>表示項目のフォント設定</summary>
        Font,
        /// <summary>透視投影法の角度の変更</summary>
        PerspectiveAngle,
        /// <summary>表示高さ範囲の変更</summary>
        ExpandHeightRange,
        /// <summary>画像塗りつぶし方式変更</summary>
        SurfaceDrawingMethod,
        /// <summary>画像塗りつぶし比率変更</summary>
        TextureSurfaceBlendRatio,
        /// <summary>数値表示変更</summary>
        DecimalDigits,
        /// <summary>印刷状態変更</summary>
        PrintMode,
        /// <summary>輝度統計の変更</summary>
        IntensityStatistics
    }

    /// <summary>
    /// Handler signature for application-data change notifications in the usual .NET (sender, e)
    /// shape, so it can back a C# event. It returns void, so a handler can only report back through
    /// state it changes. When several handlers are subscribed, they run in subscription order, and
    /// an exception in one stops the rest from running.
    /// </summary>
    public delegate void D3ViewerApplicationDataChangedEventHandler(object sender, D3ViewerApplicationDataChangedEventArgs e);
}
