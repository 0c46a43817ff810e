/*
 * Draws an extend-profile intersection result on the profile chart as a small square outline
 * centered on the intersection's chart position. DrawResult declines results of other types and
 * draws nothing for intersections that belong to a profile line other than the one set through
 * CurrentProfileResult. Otherwise it picks a color from the selection and pointing state and draws
 * with a temporary pen whose width is scaled from the intersection settings.
 */
using System;

using Steema.TeeChart.Drawing;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;

using System.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.Intersection
{
    /// <summary>
    /// 延伸断面の交点用描画オブジェクト
    /// </summary>
    class ExtendIntersectionDrawer : IExtendProfileDrawer
    {
        #region フィールド

        /// <summary>現在表示している断面計測結果</summary>
        private ProfileResult currentProfileResult;

        /// <summary>計測データ文書</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>断面計測チャートコントロール</summary>
        private readonly ChartControlSet chartControl;

        /// <summary>延伸断面計測用設定</summary>
        private readonly ExtendProfileSetting setting;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 延伸断面計測用描画オブジェクトを生成
        /// </summary>
        /// <param name="_document">計測データ文書</param>
        /// <param name="_setting">設定オブジェクト</param>
        /// <param name="_chartControl">断面計測チャートコントロール</param>
        public ExtendIntersectionDrawer(D3MeasurementDocument _document, ExtendProfileSetting _setting, ChartControlSet _chartControl)
        {
            // Stays null until the owner assigns CurrentProfileResult; DrawResult compares each
            // intersection's source profile against it.
            this.currentProfileResult = null;

            this.document = _document;
            this.setting = _setting;
            this.chartControl = _chartControl;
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
            if (result is ExtendIntersection == false)
            {
                return false;
            }

            ExtendIntersection intersection = (ExtendIntersection)result;

            // An intersection measured on another profile line is reported as handled (true) but
            // nothing is drawn; false is returned only when the result is not an
            // ExtendIntersection.
            if (intersection.SourceProfile.IsSameProfileLine(this.currentProfileResult) == false)
            {
                return true;
            }

            // The pen starts from the canvas pen's color, is then given one of the three colors
            // below, and is disposed when the block ends.
            using (Pen pen = new Pen(g.Pen.Color))
            {
                pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Intersection.Width);

                // Any exception from choosing the color, scaling, converting coordinates or
                // drawing is caught and ignored, so the method still returns true with nothing
                // drawn.
                try
                {
                    // Color priority: the document's selected result wins over the pointed (hover)
                    // state, which wins over the configured intersection color.
                    if (intersection == this.document.Results.SelectedResult)
                    {
                        pen.Color = this.setting.SelectedColor;
                    }
                    else if (intersection.Pointed == true)
                    {
                        pen.Color = this.setting.PointedColor;
                    }
                    else
                    {
                        pen.Color = this.setting.Intersection.Color;
                    }

                    Int32 size = M3DApplicationScale.GetProfileChartFigureDrawingSize(this.setting.Intersection.Size);
                    // Integer half size used to center the square. A size of 7 gives 3, so the
                    // rectangle starts at location.X - 3 and location.Y - 3 with width and height
                    // 7.
                    Int32 sizeHarf = size / 2;

                    // Converts the intersection's data-space position to a pixel point on the
                    // chart.
                    Point location = this.chartControl.ValueToPosition(intersection.Position);

                    //点打点だと線が細くなるので四角を描いておく
                    g.GDIplusCanvas.DrawRectangle(pen, location.X - sizeHarf, location.Y - sizeHarf, size, size);
                }
                catch (Exception)
                {
                }
            }

            return true;
        }

        #endregion
    }
}
