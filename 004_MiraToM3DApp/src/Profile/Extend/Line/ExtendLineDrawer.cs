/*
 * Draws ExtendLine results on the profile chart as a segment spanning the visible chart area.
 * DrawResult ignores results of other types and draws nothing for lines from a profile line other
 * than CurrentProfileResult. Otherwise it swaps a styled ChartPen into the canvas, picks the color
 * from the selection and pointing state, gets the endpoints from
 * ExtendLineTool.GetLineLocationOnChart, and then restores the original pen.
 */
using System;

using Steema.TeeChart.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Profile.Extend.Line
{
    /// <summary>
    /// 延伸断面の直線用描画オブジェクト
    /// </summary>
    class ExtendLineDrawer : IExtendProfileDrawer
    {
        #region フィールド

        /// <summary>現在表示している断面計測結果</summary>
        private ProfileResult currentProfileResult;

        /// <summary>計測データ文書</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>断面計測チャートコントロール</summary>
        private readonly M3DProfileChartControl chartControl;

        /// <summary>延伸断面計測用設定</summary>
        private readonly ExtendProfileSetting setting;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 延伸断面計測用描画オブジェクトを生成
        /// </summary>
        /// <param name="_document">計測データ文書</param>
        /// <param name="_setting">設定オブジェクト</param>
        /// <param name="_chartControl">断面のメインチャートコントロール</param>
        public ExtendLineDrawer(D3MeasurementDocument _document, ExtendProfileSetting _setting, M3DChartControl _chartControl)
        {
            this.currentProfileResult = null;

            this.document = _document;
            this.setting = _setting;
            // The chart control is wrapped once here; its Chart is the control that
            // GetLineLocationOnChart expects.
            this.chartControl = new M3DProfileChartControl(_chartControl);
        }

        #endregion

        #region IExtendProfileDrawer メンバ

        /// <summary>
        /// 現在表示している断面計測結果
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set
            {
                this.currentProfileResult = value;
            }
        }

        /// <summary>
        /// 指定の延伸断面計測結果を描画
        /// </summary>
        /// <param name="g">描画オブジェクト</param>
        /// <param name="result">描画対象の延伸断面計測結果</param>
        /// <returns> true : 処理した。 false : 処理しなかった。 </returns>
        public bool DrawResult(Steema.TeeChart.Drawing.Graphics3D g, IMeasurementResult result)
        {
            if (result is ExtendLine == false)
            {
                return false;
            }

            ExtendLine line = (ExtendLine)result;

            // A line from another profile is reported as handled (true) without drawing; false is
            // kept for results that are not lines.
            if (line.SourceProfile.IsSameProfileLine(this.currentProfileResult) == false)
            {
                return true;
            }

            //正確にユーザがイメージしているもとの色を取得する
            ChartPen oldpen = g.Pen;
            // The temporary pen takes the canvas pen's color, a width scaled from the line
            // settings and the configured style. It is installed on the canvas because g.Line
            // draws with g.Pen.
            using (ChartPen tempPen = new ChartPen(oldpen.Color))
            {
                tempPen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(setting.Line.Width);
                tempPen.Style = setting.Line.Style;
                g.Pen = tempPen;
                try
                {
                    // Selected beats pointed, which beats the configured line color.
                    if (line == this.document.Results.SelectedResult)
                    {
                        g.Pen.Color = this.setting.SelectedColor;
                    }
                    else if (line.Pointed == true)
                    {
                        g.Pen.Color = this.setting.PointedColor;
                    }
                    else
                    {
                        g.Pen.Color = this.setting.Line.Color;
                    }

                    //直線の傾き、切片を参照して、グラフ上の位置を計算してもらう
                    LineRoi location = ExtendLineTool.GetLineLocationOnChart(line.Func, this.currentProfileResult.XYCalibration, this.currentProfileResult.ZCalibration, this.chartControl.Chart);

                    // Endpoints come from the calibrations of the profile on display, not from the
                    // line's own stored calibrations.
                    g.Line(location.Start, location.End);
                }
                finally
                {
                    // Runs even if drawing throws, so the canvas gets its original pen back before
                    // the temporary pen is disposed.
                    g.Pen = oldpen;
                }
            }
            return true;
        }

        #endregion
    }
}
