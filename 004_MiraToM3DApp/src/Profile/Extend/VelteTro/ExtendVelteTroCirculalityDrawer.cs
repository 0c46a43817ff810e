/*
 * Draws circularity results on the profile chart. It chooses a draw style and hands the result's
 * center, inside and outside radii, value and label position to a shared ExtendCirculalityDrawer
 * built from the setting and chart control. It works through IExtendVelteTroCirculality, so any
 * implementation of that interface is drawn. CurrentProfileResult must be set to decide which
 * results belong to the shown line.
 */
namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
    using Steema.TeeChart;
    using Steema.TeeChart.Drawing;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;
    using MiraTo.M3DApp.Profile.Extend.Circle;

    /// <summary>
    /// 円度測定結果描画機能。
    /// </summary>
    internal class ExtendVelteTroCirculalityDrawer : IExtendProfileDrawer
    {
        /// <summary>元となる断面線輪郭線。</summary>
        private ProfileResult currentProfileResult;

        /// <summary>ドキュメント。</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>円度描画機能</summary>
        private ExtendCirculalityDrawer drawer;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_document">ドキュメント</param>
        /// <param name="_setting">プロファイル線属性セット</param>
        /// <param name="_chartControl">チャートコントロールセット</param>
        public ExtendVelteTroCirculalityDrawer(D3MeasurementDocument _document, ExtendProfileSetting _setting, MiraTo.M3DUI.Profile.ChartControlSet _chartControl)
        {
            this.drawer = new ExtendCirculalityDrawer(_setting, _chartControl);
            this.currentProfileResult = null;
            this.document = _document;
        }

        /// <summary>
        /// 現在のプロファイル線輪郭線。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set { this.currentProfileResult = value; }
        }

        /// <summary>
        /// 結果の描画を行います。
        /// </summary>
        /// <param name="g">描画対象</param>
        /// <param name="result">結果</param>
        /// <returns>処理を行ったかどうか</returns>
        public bool DrawResult(Graphics3D g, IMeasurementResult result)
        {
            // False reports a result of another type as not handled here.
            if (!(result is IExtendVelteTroCirculality))
            {
                return false;
            }

            IExtendVelteTroCirculality circulality = (IExtendVelteTroCirculality)result;
            if (!circulality.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                // A circularity on another profile line returns true: it is handled by this drawer
                // but not drawn.
                return true;
            }

            ExtendCirculalityDrawer.DrawStyle drawStyle = ExtendCirculalityDrawer.DrawStyle.Normal;
            // Selected overrides pointed; a result that is neither uses Normal.
            if (circulality == this.document.Results.SelectedResult)
            {
                drawStyle = ExtendCirculalityDrawer.DrawStyle.Selected;
            }
            else if (circulality.Pointed)
            {
                drawStyle = ExtendCirculalityDrawer.DrawStyle.Pointed;
            }

            // The current profile is passed along with the geometry, and the fitted radius is not
            // passed.
            this.drawer.DrawResult(g, this.currentProfileResult, circulality.Center, circulality.InsideRadius, circulality.OutsideRadius, circulality.Circulality, circulality.LabelPoint, drawStyle);
            return true;
        }
    }
}
