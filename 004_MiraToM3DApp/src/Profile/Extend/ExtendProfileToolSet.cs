/*
 * Builds and holds the extended-profile tools and the drawers for their results, one tool and one
 * drawer for each profile mode named in the configured mode list. The public constructor gets
 * empty collections from the protected constructor, then fills them through the virtual Initialize
 * overload. AddTool and AddDrawer can append more entries later. Each tool added in this class
 * goes into an ordered list first and then into a map keyed by profile type. GetTool answers only
 * between the parameterless Initialize and Uninitialize, while Tools, ResultDrawers and
 * ChartViewInitialized ignore that flag.
 */
using System;
using System.Collections.Generic;

using MiraTo.D3Measurement;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

using MiraTo.M3DApp.Profile.Extend.Angle;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DApp.Profile.Extend.Distance;
using MiraTo.M3DApp.Profile.Extend.Intersection;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DApp.Profile.Extend.Peak;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルのフォーム処理のセットクラス
    /// </summary>
    public class ExtendProfileToolSet
    {
        #region Private members

        /// <summary>
        /// 拡張プロファイルモードのリスト
        /// </summary>
        protected readonly List<ExtendProfileToolBase> tools;

        /// <summary>
        /// 拡張プロファイルモードのマップ
        /// </summary>
        protected readonly Dictionary<IExtendProfileType, ExtendProfileToolBase> toolMap;

        /// <summary>
        /// 拡張プロファイル測定結果の描画用ドロワーのリスト
        /// </summary>
        protected readonly List<IExtendProfileDrawer> drawers;

        /// <summary>
        /// 初期化済み
        /// </summary>
        private bool initialized;
        #endregion

        #region Consructor

        /// <summary>
        /// プロテクトコンストラクタ
        /// </summary>
        protected ExtendProfileToolSet()
        {
            // Starts unset, so GetTool returns null until the parameterless Initialize is called,
            // even though the tools are already built by then.
            this.initialized = false;
            // The three collections are created here, so a derived class that uses this protected
            // constructor gets an empty list, map and drawer list it can fill itself.
            this.tools = new List<ExtendProfileToolBase>();
            this.toolMap = new Dictionary<IExtendProfileType, ExtendProfileToolBase>();
            this.drawers = new List<IExtendProfileDrawer>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="document">D3Measurementドキュメント</param>
        /// <param name="extendCommands">プロファイル拡張モードのコマンドセットクラス</param>
        /// <param name="chartOperator">グラフ表示の操作部クラス</param>
        /// <param name="extendOperation">プロファイル拡張モード操作クラス</param>
        /// <param name="measurementController">2次元計測管理コントローラクラス</param>
        /// <param name="profileChartControl">プロファイル表示コントロールインタフェース</param>
        /// <param name="setting">拡張プロファイル機能設定情報クラス</param>
        /// <param name="selectResultOperation">拡張プロファイル結果選択操作クラス</param>
        public ExtendProfileToolSet(D3MeasurementDocument document, ExtendProfileCommandSet extendCommands,
                                                                ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation,
                                                                MeasurementController measurementController, IProfileChartControl profileChartControl,
                                                                ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation) :
            this()
        {
            // Passes the mode list from the application configuration to the virtual overload,
            // which decides which tools exist. This does not set the initialized flag; only the
            // parameterless Initialize does that.
            this.Initialize(AppProperties.M3DConfig.ProfileConfig.ExtendProfileMode,
                            document,
                            extendCommands,
                            chartOperator,
                            extendOperation,
                            measurementController,
                            profileChartControl,
                            setting,
                            selectResultOperation);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="profileTypes">初期化する測定モードの一覧</param>
        /// <param name="document">D3Measurementドキュメント</param>
        /// <param name="extendCommands">プロファイル拡張モードのコマンドセットクラス</param>
        /// <param name="chartOperator">グラフ表示の操作部クラス</param>
        /// <param name="extendOperation">プロファイル拡張モード操作クラス</param>
        /// <param name="measurementController">2次元計測管理コントローラクラス</param>
        /// <param name="profileChartControl">プロファイル表示コントロールインタフェース</param>
        /// <param name="setting">拡張プロファイル機能設定情報クラス</param>
        /// <param name="selectResultOperation">拡張プロファイル結果選択操作クラス</param>
        protected virtual void Initialize(IExtendProfileType[] profileTypes,
                                          D3MeasurementDocument document, ExtendProfileCommandSet extendCommands,
                                          ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation,
                                          MeasurementController measurementController, IProfileChartControl profileChartControl,
                                          ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation)
        {
            // Each block only tests whether the type appears in profileTypes, so neither the order
            // nor any duplicates in that array matter. Tools and drawers are always added in this
            // fixed order: Line, Circle, Angle, Intersection, Peak, Distance. A null profileTypes
            // makes Array.IndexOf throw ArgumentNullException.
            if (Array.IndexOf(profileTypes, ExtendProfileStandardType.Line) >= 0)
            {
                // The Line and Circle tools receive the setting object, while the Angle,
                // Intersection, Peak and Distance tools below are built without it.
                var tool = new ExtendLineTool(document, extendCommands, chartOperator,
                                              extendOperation, profileChartControl,
                                              setting, selectResultOperation);
                this.tools.Add(tool);
                this.toolMap.Add(ExtendProfileStandardType.Line, tool);

                // The Line and Angle drawers are given the chart object itself, while the other
                // drawers receive the whole ChartControls set.
                this.drawers.Add(new ExtendLineDrawer(document, setting, profileChartControl.ChartControls.Chart));
            }

            if (Array.IndexOf(profileTypes, ExtendProfileStandardType.Circle) >= 0)
            {
                var tool = new ExtendCircleTool(document, extendCommands, chartOperator,
                                                extendOperation, profileChartControl,
                                                setting, selectResultOperation);
                this.tools.Add(tool);
                this.toolMap.Add(ExtendProfileStandardType.Circle, tool);

                this.drawers.Add(new ExtendCircleDrawer(document, setting, profileChartControl.ChartControls));
            }

            if (Array.IndexOf(profileTypes, ExtendProfileStandardType.Angle) >= 0)
            {
                var tool = new ExtendAngleTool(document, extendCommands, chartOperator,
                                               extendOperation, profileChartControl,
                                               selectResultOperation);
                this.tools.Add(tool);
                this.toolMap.Add(ExtendProfileStandardType.Angle, tool);

                this.drawers.Add(new ExtendAngleDrawer(document, setting, profileChartControl.ChartControls.Chart));
            }

            if (Array.IndexOf(profileTypes, ExtendProfileStandardType.Intersection) >= 0)
            {
                var tool = new ExtendIntersectionTool(document, extendCommands,
                                                      chartOperator, extendOperation,
                                                      profileChartControl, selectResultOperation);
                this.tools.Add(tool);
                this.toolMap.Add(ExtendProfileStandardType.Intersection, tool);

                this.drawers.Add(new ExtendIntersectionDrawer(document, setting, profileChartControl.ChartControls));
            }

            if (Array.IndexOf(profileTypes, ExtendProfileStandardType.Peak) >= 0)
            {
                var tool = new ExtendPeakTool(document, extendCommands,
                                              chartOperator, extendOperation,
                                              profileChartControl, selectResultOperation);
                this.tools.Add(tool);
                this.toolMap.Add(ExtendProfileStandardType.Peak, tool);

                this.drawers.Add(new ExtendPeakDrawer(document, setting, profileChartControl.ChartControls));
            }

            if (Array.IndexOf(profileTypes, ExtendProfileStandardType.Distance) >= 0)
            {
                var tool = new ExtendDistanceTool(document, extendCommands, chartOperator,
                                                  extendOperation, profileChartControl,
                                                  selectResultOperation);
                this.tools.Add(tool);
                this.toolMap.Add(ExtendProfileStandardType.Distance, tool);

                this.drawers.Add(new ExtendDistanceDrawer(document, setting, profileChartControl.ChartControls));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// 拡張プロファイルのツール一覧
        /// </summary>
        public ExtendProfileToolBase[] Tools
        {
            get
            {
                // ToArray returns a new array on each call, so callers can reorder or drop entries
                // without changing this set. The tool objects themselves are shared.
                return this.tools.ToArray();
            }
        }

        /// <summary>
        /// 拡張プロファイルの測定結果の描画ドロワーの一覧
        /// </summary>
        public IExtendProfileDrawer[] ResultDrawers
        {
            get
            {
                // This is also a fresh array on each call. It keeps the order in which drawers
                // were added, with the drawers built in Initialize ahead of any added through
                // AddDrawer.
                return this.drawers.ToArray();
            }
        }

        /// <summary>
        /// 拡張プロファイル処理のツールを取得する。
        /// </summary>
        /// <param name="extendProfileType">拡張プロファイルタイプ</param>
        /// <returns>タイプに対応した拡張プロファイルツール</returns>
        public ExtendProfileToolBase GetTool(IExtendProfileType extendProfileType)
        {
            // Before the parameterless Initialize, or after Uninitialize, every type yields null,
            // even when a tool exists for it.
            if (!this.initialized)
            {
                return null;
            }

            // A type with no tool, such as a mode left out of the configuration, also yields null
            // rather than throwing.
            if (this.toolMap.ContainsKey(extendProfileType))
            {
                return this.toolMap[extendProfileType];
            }
            return null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Only sets the flag that GetTool checks. It builds nothing, because the tools were
            // already created by the constructor.
            this.initialized = true;
        }

        /// <summary>
        /// 終了化
        /// </summary>
        public void Uninitialize()
        {
            // Tools and drawers stay in place; only GetTool stops returning them.
            this.initialized = false;
        }

        /// <summary>
        /// チャートビューが構築された後の処理
        /// </summary>
        public void ChartViewInitialized()
        {
            // Forwards the notice to each tool in list order, whether or not the set is
            // initialized.
            foreach (var tool in this.tools)
            {
                tool.ChartViewInitialized();
            }
        }

        /// <summary>
        /// 拡張プロファイル処理のツールを追加する
        /// </summary>
        /// <param name="extendProfileType">拡張プロファイルタイプ</param>
        /// <param name="tool">拡張プロファイルツール</param>
        public void AddTool(IExtendProfileType extendProfileType, ExtendProfileToolBase tool)
        {
            // The tool goes into the list first. If extendProfileType is already mapped,
            // Dictionary.Add then throws ArgumentException, and the list keeps an entry the map
            // lacks. A null type throws ArgumentNullException in the same place.
            this.tools.Add(tool);
            this.toolMap.Add(extendProfileType, tool);
        }

        /// <summary>
        /// 拡張プロファイルドローイングオブジェクトを追加する。
        /// </summary>
        /// <param name="drawer">拡張プロファイルドローイングオブジェクト</param>
        public void AddDrawer(IExtendProfileDrawer drawer)
        {
            // Drawers carry no type key, so the same drawer can be added more than once and will
            // then appear twice in ResultDrawers.
            this.drawers.Add(drawer);
        }
        #endregion

    }
}
