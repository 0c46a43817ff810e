/*
 * Draws a valve wear result onto the profile chart. It looks up the result's prepared figures in
 * the figure manager and hands each one a graphics wrapper set to the axis units of the displayed
 * profile. CurrentProfileResult must be set before DrawResult, which reads its calibrations and
 * compares profile lines against it.
 */
using System.Drawing.Drawing2D;

namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using MiraTo.D3Measurement.Profile;
    using MiraTo.D3Measurement;
    using MiraTo.M3DApp.Profile.ChartDrawing;
    using MiraTo.M3DUI.Profile;

    using Steema.TeeChart.Drawing;
    /// <summary>
    /// バルブ摩耗の描画オブジェクトを提供します。
    /// </summary>
    class ExtendValveAbrasionLossDrawer : IExtendProfileDrawer
    {
        /// <summary>
        /// Profile shown on the chart; set through CurrentProfileResult and null until then.
        /// </summary>
        private ProfileResult currentProfileResult;
        private readonly ChartControlSet chartControl;
        private readonly ExtendProfileSetting setting;
        private readonly ExtendProfileMeasurementFigureManager figureManager;

        /// <param name="_figureManager"></param>
        /// <param name="_setting"></param>
        /// <param name="_chartControl"></param>
        public ExtendValveAbrasionLossDrawer(ExtendProfileMeasurementFigureManager _figureManager,
            ExtendProfileSetting _setting, ChartControlSet _chartControl)
        {
            this.currentProfileResult = null;
            this.setting = _setting;
            this.chartControl = _chartControl;
            this.figureManager = _figureManager;
        }

        #region IExtendProfileDrawer メンバー
        /// <summary>
        /// 表示している<see cref="D3Measurement.Profile.ProfileResult">ProfileResult</see>をセットします。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set { this.currentProfileResult = value; }
        }

        /// <summary>
        /// 指定された<see cref="Steema.TeeChart.Drawing.Graphics3D">Graphics3D</see> へ指定された<see cref="D3Measurement.IMeasurementResult">IMeasurementResult</see>を描画します。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool DrawResult(Graphics3D g, IMeasurementResult result)
        {
            // Returns false only for other result types; any valve wear result counts as handled
            // from here on.
            if (!(result is ExtendValveAbrasionLoss)) { return false; }

            ExtendValveAbrasionLoss valveAbrasionLoss = (ExtendValveAbrasionLoss)result;

            // A result measured on another profile line is claimed as handled but not drawn.
            if (!(valveAbrasionLoss.SourceProfile.IsSameProfileLine(this.currentProfileResult)))
            {
                return true;
            }

            ProfileChartGraphics graphics = new ProfileChartGraphics(this.chartControl, g);
            // Axis units follow the displayed profile's current calibrations, while each figure
            // carries its own units.
            graphics.XAxisUnit = this.currentProfileResult.XYCalibration.Unit;
            graphics.YAxisUnit = this.currentProfileResult.ZCalibration.Unit;

            ExtendProfileMeasurementFigure figureSet = this.figureManager[valveAbrasionLoss];
            // Label fonts are rescaled from the settings on every draw, so a changed font or scale
            // shows at the next redraw without rebuilding the figures.
            foreach (IChartFigure figure in figureSet.Figures)
            {
                // 生成時に描画範囲チェックを行っている為ここでのチェックを省略
                if (figure is IMeasurementValueFigure)
                {
                    ((IMeasurementValueFigure)figure).Label.Font = M3DApplicationScale.ScaleFont(
                        this.setting.LabelFont);
                }
                figure.Draw(graphics);
            }
            return true;
        }

        #endregion
    }
}
