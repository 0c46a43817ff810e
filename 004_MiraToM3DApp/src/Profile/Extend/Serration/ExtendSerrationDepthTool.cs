/*
 * Holds the cursors used to measure a serration's depth: a pair of lime vertical cursors that
 * bound the X range and a blue horizontal cursor for the base height. Initialize hands the current
 * profile result to the cursors, attaches them to the chart and shows the serration message under
 * the graph. Measure turns the cursor positions into sample indices and an integer height and
 * builds an ExtendSerration from them; RestoreCursor does the reverse for a stored result. While
 * the tool is disabled, a new profile result is only remembered and reaches the cursors at the
 * next Initialize.
 */
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.Serration;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// サーレーション深さツールのクラスです。
    /// </summary>
    class ExtendSerrationDepthTool
    {
        #region フィールド

        // 編集中断面モデル
        private ProfileResult currentProfileResult; 
        // 縦線カーソルペア
        private readonly ExtendVerticalCursorPair verticalCursors;
        // 横線カーソル
        private readonly ExtendHorizontalCursor baseHeightCursor;
        // プロファイル測定コントロールセット(表示関連)
        private readonly ProfileMeasurementControlSet profileMeasurementControls;
        // チャートコントロール
        private readonly M3DChartControl chartControl;

        // 有効なら真
        private bool enabled;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="chartControl">チャートコントロール</param>
        /// <param name="profileMeasurementControls">プロファイル測定コントロールセット(表示関連)</param>
        public ExtendSerrationDepthTool(M3DChartControl chartControl, ProfileMeasurementControlSet profileMeasurementControls)
        {
            this.verticalCursors = new ExtendVerticalCursorPair(System.Drawing.Color.Lime);
            this.baseHeightCursor = new ExtendHorizontalCursor(System.Drawing.Color.Blue);
            // The base-height cursor starts at position 0.
            this.baseHeightCursor.InitPosition = 0;
            this.chartControl = chartControl;
            this.profileMeasurementControls = profileMeasurementControls;
            
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 編集中断面モデルの設定を行います。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set 
            { 
                currentProfileResult = value;

                // The result is passed on only while the tool is enabled. Initialize later passes
                // on the stored value, so a result set before that is not lost.
                if (enabled)
                {
                    verticalCursors.CurrentProfileResult = value;
                    baseHeightCursor.CurrentProfileResult = value;
                }
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// ツールの初期化を行います。
        /// </summary>
        public void Initialize()
        {
            // enabled is set before the cursors receive the result and are attached, so later
            // result changes are passed straight on.
            enabled = true;

            verticalCursors.CurrentProfileResult = currentProfileResult;
            baseHeightCursor.CurrentProfileResult = currentProfileResult;
            verticalCursors.Initialize(chartControl, true);
            baseHeightCursor.Initialize(chartControl, true);

            // グラフ下のメッセージをサーレーション測定に設定する
            profileMeasurementControls.ShowExtendMessage(SerrationResource.MessageSerrationMeasure);
        }

        /// <summary>
        /// ツールの終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            enabled = false;

            verticalCursors.Uninitialize();
            baseHeightCursor.Uninitialize();
        }

        /// <summary>
        /// サーレーションを測定します。
        /// </summary>
        public ExtendSerration Measure()
        {
            // 値0～1を利用する
            double cursor1X = verticalCursors.Cursor1Pos;
            double cursor2X = verticalCursors.Cursor2Pos;
            double baseHeight = baseHeightCursor.Position;

            // Measure needs a non-null profile result. The same result both converts the positions
            // and is stored as the source in the ExtendSerration.
            int x1I = currentProfileResult.XToIndex(cursor1X);
            int x2I = currentProfileResult.XToIndex(cursor2X);
            int heightI = currentProfileResult.YToHeight(baseHeight);

            return new ExtendSerration(x1I, x2I, heightI, currentProfileResult);
        }

        /// <summary>
        /// 渡されたサーレーションの結果から、サーレーションカーソルを復元します。
        /// </summary>
        /// <param name="result"></param>
        public void RestoreCursor(ExtendSerration result)
        {
            // Nothing is restored for a null result or while the tool is disabled.
            if (result == null || enabled == false)
                return;

            // X座標は、0～1の値
            double cursor1X = result.SourceProfile.IndexToX(result.X1);
            double cursor2X = result.SourceProfile.IndexToX(result.X2);
            // Positions come from the result's own source profile and not the current one, so a
            // result is placed by the scale it was measured with.
            double cursor3Y = result.SourceProfile.HeightToY(result.BaseHeight);

            verticalCursors.Cursor1Pos = cursor1X;
            verticalCursors.Cursor2Pos = cursor2X;
            baseHeightCursor.Position = cursor3Y;
            // FixStatus runs only after all three positions are set.
            verticalCursors.FixStatus();
            baseHeightCursor.FixStatus();
        }
        #endregion
    }
}
