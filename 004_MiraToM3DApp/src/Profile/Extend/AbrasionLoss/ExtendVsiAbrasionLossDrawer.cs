/*
 * Draws the abrasion-loss overlays on the profile chart for the current profile line. The caller
 * sets CurrentProfileResult, then passes each measurement result to DrawResult. DrawResult returns
 * false for any result that is not an ExtendVsiAbrasionLoss and true otherwise. Matching results
 * from another profile line are accepted without drawing. For the rest, every figure the figure
 * manager holds is drawn with the current profile's axis units.
 */
namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using Steema.TeeChart.Drawing;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;
    using MiraTo.M3DApp.Profile.ChartDrawing;
    using MiraTo.M3DUI.Profile;

    /// <summary>
	/// 面積描画クラスを提供します
	/// </summary>
    internal class ExtendVsiAbrasionLossDrawer : IExtendProfileDrawer
    {
        private ProfileResult currentProfileResult;

        /// <summary>
        /// グラフ操作を格納
        /// </summary>
        private readonly ChartControlSet chartControl;

        /// <summary>
        /// 拡張プロファイルの各設定を格納
        /// </summary>
        private readonly ExtendProfileSetting setting;

        /// <summary>
        /// グラフ図形管理器
        /// </summary>
        private readonly ExtendProfileMeasurementFigureManager figureManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_figureManager">拡張プロファイル測定図形管理器</param>
        /// <param name="_setting">拡張プロファイル設定内容</param>
        /// <param name="_chartControl">グラフ操作</param>
        public ExtendVsiAbrasionLossDrawer(ExtendProfileMeasurementFigureManager _figureManager, ExtendProfileSetting _setting, ChartControlSet _chartControl)
        {
            currentProfileResult = null;
            setting = _setting;
            chartControl = _chartControl;
            figureManager = _figureManager;
        }

        /// <summary>
        /// 現在のプロファイル線の測定結果を設定します
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set
            {
                currentProfileResult = value;
            }
        }

        /// <summary>
        /// 測定結果を描画します
        /// </summary>
        /// <param name="g">描画先</param>
        /// <param name="result">測定結果</param>
        /// <returns></returns>
        public bool DrawResult(Graphics3D g, IMeasurementResult result)
        {
            if (!(result is ExtendVsiAbrasionLoss))
            {
                return false;
            }

            ExtendVsiAbrasionLoss extendVsiAbrasionLoss = (ExtendVsiAbrasionLoss)result;
            if (!extendVsiAbrasionLoss.SourceProfile.IsSameProfileLine(currentProfileResult))
            {
                // True with nothing drawn: a result from a different profile line counts as
                // handled but leaves the chart alone.
                return true;
            }

            ProfileChartGraphics graphics = new ProfileChartGraphics(chartControl, g);
            // Reaching here needs CurrentProfileResult to be set, since its XY and Z calibrations
            // supply the X and Y axis units.
            graphics.XAxisUnit = currentProfileResult.XYCalibration.Unit;
            graphics.YAxisUnit = currentProfileResult.ZCalibration.Unit;

            foreach (IChartFigure figure in this.figureManager[extendVsiAbrasionLoss].Figures)
            {
                // The label font is reset from the scaled setting on each draw, so a changed
                // setting shows the next time this runs.
                if (figure is IMeasurementValueFigure)
                {
                    ((IMeasurementValueFigure)figure).Label.Font = M3DApplicationScale.ScaleFont(this.setting.LabelFont);
                }

                figure.Draw(graphics);
            }

            return true;
        }
    }
}
