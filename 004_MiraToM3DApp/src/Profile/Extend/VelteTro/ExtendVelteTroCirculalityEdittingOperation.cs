/*
 * Handles mouse input for circularity results on the profile chart, with hover and selection but
 * no dragging. MouseMove scans the document's results and, for the first circularity on the
 * current profile line whose inside or outside circle is near the mouse, shows a hand cursor and
 * marks it pointed; otherwise it clears the pointed result. MouseDown with the left button selects
 * the first such result. The remaining handlers return false and so never consume their events.
 */
namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;
    using MiraTo.M3DApp.Profile.Extend.Circle;

    /// <summary>
    /// 円度手動編集操作。
    /// </summary>
    internal class ExtendVelteTroCirculalityEdittingOperation : IExtendProfileEdittingOperation
    {
        /// <summary>ドキュメント。</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>チャートオペレータ。</summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>プロファイルラインチャートコントロールセット。</summary>
        private readonly MiraTo.M3DUI.Profile.ChartControlSet chartControl;

        /// <summary>レジスト選択操作。</summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>元となる断面線輪郭線。</summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_document">ドキュメント</param>
        /// <param name="_chartOperator">チャートオペレータ</param>
        /// <param name="_chartControl">チャートコントロールセット</param>
        /// <param name="_selectResultOperation">Result選択操作</param>
        public ExtendVelteTroCirculalityEdittingOperation(D3MeasurementDocument _document, ProfileChartOperator _chartOperator, MiraTo.M3DUI.Profile.ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.chartControl = _chartControl;
            this.selectResultOperation = _selectResultOperation;
        }

        /// <summary>
        /// 現在のプロファイル線輪郭線。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get { return this.currentProfileResult; }
            set { this.currentProfileResult = value; }
        }

        /// <summary>
        /// 図種別。
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            // Both flags are combined, so this operation answers to the line and circle figure
            // types.
            get { return  ExtendProfileFigureType.Line | ExtendProfileFigureType.Circle; }
        }

        /// <summary>
        /// 初期化する
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 初期化を解除する
        /// </summary>
        public void Uninitialize()
        {
        }

        /// <summary>
        /// MouseDown操作。
        /// </summary>
        /// <param name="_sender">sender</param>
        /// <param name="_e">マウスイベント。</param>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // Only the left button selects; other buttons are not consumed.
            if (_e.Button != MouseButtons.Left)
            {
                return false;
            }

            // Results are checked in document order, so when circles overlap the first one listed
            // is the one selected.
            foreach (IMeasurementResult result in this.document.Results)
            {
                if (result is IExtendVelteTroCirculality)
                {
                    IExtendVelteTroCirculality circulity = (IExtendVelteTroCirculality)result;
                    if (circulity.SourceProfile.IsSameProfileLine(this.currentProfileResult))
                    {
                        if (this.IsNear(circulity, _e.Location))
                        {
                            this.selectResultOperation.SelectResult(circulity);
                            // Only the first near result is selected, and the loop ends there.
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// MouseUp操作。
        /// </summary>
        /// <param name="_sender">sender</param>
        /// <param name="_e">マウスイベント。</param>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            // Always false: releasing the button has no effect here.
            return false;
        }

        /// <summary>
        /// MouseMove操作。
        /// </summary>
        /// <param name="_sender">sender</param>
        /// <param name="_e">マウスイベント。</param>
        /// <param name="_cursor">マウスカーソル</param>
        public bool MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            // Resultの場合：選択カーソル、MouseMove
            foreach (IMeasurementResult result in this.document.Results)
            {
                if (result is IExtendVelteTroCirculality)
                {
                    IExtendVelteTroCirculality circulity = (IExtendVelteTroCirculality)result;

                    if (circulity.SourceProfile.IsSameProfileLine(this.currentProfileResult))
                    {
                        // The same nearness test as MouseDown, so what is pointed on hover is what
                        // a click would select.
                        if (this.IsNear(circulity, _e.Location))
                        {
                            Cursor.Current = Cursors.Hand;
                            _cursor = Cursors.Hand;
                            this.selectResultOperation.PointResult(circulity);
                            this.chartOperator.Invalidate();
                            return true;
                        }
                    }
                }
            }

            // When nothing is near, the pointed result is cleared and the chart redrawn on every
            // move.
            this.selectResultOperation.PointResult(null);
            this.chartOperator.Invalidate();
            return false;
        }

        /// <summary>
        /// MouseWheel操作。
        /// </summary>
        /// <param name="_sender">sender</param>
        /// <param name="_e">マウスイベント。</param>
        public bool MouseWheel(object _sender, MouseEventArgs _e)
        {
            // Always false: the wheel is not consumed.
            return false;
        }

        /// <summary>
        /// MouseEnter操作。
        /// </summary>
        /// <param name="_sender">sender</param>
        /// <param name="_e">イベント。</param>
        public bool MouseEnter(object _sender, EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// MouseLeave操作。
        /// </summary>
        /// <param name="_sender">sender</param>
        /// <param name="_e">イベント。</param>
        public bool MouseLeave(object _sender, EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// マウス位置が座標の近くかどうか。
        /// </summary>
        /// <param name="_circulity">円度</param>
        /// <param name="_point">座標</param>
        private bool IsNear(IExtendVelteTroCirculality _circulity, Point _point)
        {
            // Only the inside and outside circles are tested, not the fitted radius, so the mouse
            // must be near one of the two drawn boundary circles.
            foreach (double radius in new double[] { _circulity.InsideRadius, _circulity.OutsideRadius })
            {
                // The fixed tolerance of 5 is passed to IsNearByCircle along with the chart and
                // current profile.
                if (ExtendCircleUtility.IsNearByCircle(this.chartControl, this.currentProfileResult, _circulity.Center, radius, _point, 5))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
