/*
 * Gathers the application's command groups behind one read-only interface of nineteen get-only
 * properties. Each property returns the command set for one area: file, edit, measurement, window,
 * help, 3D, 2D and common views, profiles and profile charts, the point, area and geometry
 * measurement palettes, surface roughness, the result list and document forms. IMainForm exposes
 * an instance through its CommandSet property, so UI code reaches every group through the main
 * form. Several of these set types are what the BindCommands methods of IDocumentForm,
 * IDocumentFormView and IProfileChartControl take as arguments.
 */
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.PointHeightEx;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.SurfaceRoughness;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Every property is get-only, so a consumer cannot replace a command group through this
    /// interface; the implementation decides how and when each set is created.
    /// </summary>
    public interface ICommandSet
    {
        #region プロパティ

        /// <summary>ファイル関連のコマンドを取得します。</summary>
        FileCommandSet FileCommands { get; }

        /// <summary>編集関連のコマンドを取得します。</summary>
        EditCommandSet EditCommands { get; }

        /// <summary>計測関連のコマンドを取得します。</summary>
        MeasureCommandSet MeasureCommands { get; }

        /// <summary>ウィンドウ関連のコマンドを取得します。</summary>
        WindowCommandSet WindowCommands { get; }

        /// <summary>ヘルプ関連のコマンドを取得します。</summary>
        HelpCommandSet HelpCommands { get; }

        /// <summary>3D表示関連のコマンドを取得します。</summary>
        D3ViewCommandSet D3ViewCommands { get; }

        /// <summary>2D表示関連のコマンドを取得します。</summary>
        D2ViewCommandSet D2ViewCommands { get; }

        /// <summary>共通表示関連のコマンドを取得します。</summary>
        CommonViewCommandSet CommonViewCommands { get; }

        /// <summary>ポイント高さ関連のコマンドを取得します。</summary>
        PointHeightCommandSet PointHeightCommands { get; }

        /// <summary>3Dプロファイル関連のコマンドを取得します。</summary>
        D3ProfileCommandSet D3ProfileCommands { get; }

        /// <summary>2Dプロファイル関連のコマンドを取得します。</summary>
        D2ProfileCommandSet D2ProfileCommands { get; }

        /// <summary>プロファイルチャート関連のコマンドを取得します。</summary>
        ProfileChartCommandSet ProfileChartCommands { get; }

        /// <summary>ジオメトリ関連のコマンドを取得します。</summary>
        GeometryCommandSet GeometryCommands { get; }

        /// <summary>結果リスト関連のコマンドを取得します。</summary>
        ResultListCommandSet ResultListCommands { get; }

        /// <summary>プロファイル関連のコマンドを取得します。</summary>
        ProfileCommandSet ProfileCommands { get; }

        /// <summary>面指定高さ関連のコマンドを取得します。</summary>
        AreaHeightCommandSet AreaHeightCommands { get; }

        /// <summary>拡張ポイント高さ関連のコマンドを取得します。</summary>
        PointHeightExCommandSet PointHeightExCommands { get; }

        /// <summary>面粗さ関連のコマンドを取得します。</summary>
        SurfaceRoughnessCommandSet SurfaceRoughnessCommands { get; }

        /// <summary>ドキュメントフォーム関連のコマンドを取得します。</summary>
        IDocumentFormCommandSet DocumentFormCommands { get; }

        #endregion
    }
}
