/*
 * Routes mouse input for a circle result's two movable labels, the radius label and the
 * circularity label, to two separate ExtendCircleLabelEdittingOperationCore instances that each
 * hit-test and drag one label. MouseDown and MouseMove try the radius label first and fall back to
 * the circularity label only when the circle carries a circularity value, so the radius label wins
 * where both overlap. During a drag, MouseMoveOnDragging reads the selected document result, lets
 * the dragging core restrict the new label position and writes it back to the circle before
 * repainting the chart. Both cores receive the same profile result and font through the setters,
 * and their drag events are re-raised from this object once Initialize has subscribed to them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    /// <summary>
    /// ExtendCircleの図形オブジェクトを編集する操作を提供します。
    /// </summary>
    public class ExtendCircleLabelEdittingOperation : IExtendProfileLabelEdittingOperation
    {
        /// <summary>
        /// 半径用のラベル操作オブジェクトを取得します。
        /// </summary>
        private ExtendCircleLabelEdittingOperationCore radiusOperation;

        /// <summary>
        /// 真円度用のカーソルの移動より、図形オブジェクトを編集する操作オブジェクトを取得します。
        /// </summary>
        private ExtendCircleLabelEdittingOperationCore circulalityOperation;

        /// <summary>
        /// ドキュメントを取得します。
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// プロファイルグラフの操作オブジェクトを取得します。
        /// </summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>
        /// 選択している基準断面曲線の測定結果オブジェクトを取得または設定します。
        /// </summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// <see cref="ExtendCircleLabelEdittingOperation"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="_document">デキュメントです。</param>
        /// <param name="_chartOperator">プロファイルグラフの操作オブジェクトです。</param>
        /// <param name="_chartControl">プロファイルグラフのコントロールオブジェクトです。</param>
        /// <param name="_selectResultOperation">測定結果選択の操作クラスです。</param>
        public ExtendCircleLabelEdittingOperation(D3MeasurementDocument _document,
            ProfileChartOperator _chartOperator, ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            // Both cores share the same document, chart controls and selection operation; they
            // differ only in which label text and label point each call passes in.
            this.radiusOperation = new ExtendCircleLabelEdittingOperationCore(_document, _chartControl, _selectResultOperation);
            this.circulalityOperation = new ExtendCircleLabelEdittingOperationCore(_document, _chartControl, _selectResultOperation);
            this.document = _document;
            this.chartOperator = _chartOperator;

            // No profile is selected yet; the cores read its calibrations when hit-testing, so
            // CurrentProfileResult has to be set before mouse input arrives.
            this.currentProfileResult = null;
        }

        /// <summary>
        /// ドラッグを開始するときに発生するイベントです。
        /// </summary>
        public event EventHandler BeginDrag;

        /// <summary>
        /// ドラッグが終了するときに発生するイベントです。
        /// </summary>
        public event EventHandler EndDrag;

        /// <summary>
        /// 選択している基準断面曲線の測定結果オブジェクトを設定します。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set
            {
                // The value is kept here for the profile-line checks and pushed to both cores,
                // which use its calibrations to convert between chart pixels and profile values.
                this.currentProfileResult = value;
                this.radiusOperation.CurrentProfileResult = value;
                this.circulalityOperation.CurrentProfileResult = value;
            }
        }

        /// <summary>
        /// ラベルのフォントを設定します。
        /// </summary>
        public Font LabelFont
        {
            set
            {
                // Both cores measure their label text with this font, so the hit areas and the
                // drag distance limit follow the font size.
                this.radiusOperation.LabelFont = value;
                this.circulalityOperation.LabelFont = value;
            }
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public void Initialize()
        {
            // Initialize on each core clears its drag flag directly, so this reset raises no
            // EndDrag.
            this.radiusOperation.Initialize();
            this.circulalityOperation.Initialize();

            // Subscribing here and unsubscribing in Uninitialize must stay paired; a second
            // Initialize without Uninitialize would attach the handlers again, and each core drag
            // event would then be re-raised twice.
            this.radiusOperation.BeginDrag += this.operation_BeginDrag;
            this.radiusOperation.EndDrag += this.operation_EndDrag;
            this.circulalityOperation.BeginDrag += this.operation_BeginDrag;
            this.circulalityOperation.EndDrag += this.operation_EndDrag;
        }

        /// <summary>
        /// 初期化前の状態に戻す終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            this.radiusOperation.Uninitialize();
            this.circulalityOperation.Uninitialize();

            this.radiusOperation.BeginDrag -= this.operation_BeginDrag;
            this.radiusOperation.EndDrag -= this.operation_EndDrag;
            this.circulalityOperation.BeginDrag -= this.operation_BeginDrag;
            this.circulalityOperation.EndDrag -= this.operation_EndDrag;
        }

        /// <summary>
        /// 図形オブジェクトを編集する初期動作を行います。
        /// </summary>
        /// <param name="_result">編集対象の測定結果オブジェクトです。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <returns>編集を開始したならば true、開始しないならば false。</returns>
        public bool MouseDown(IMeasurementResult _result, MouseEventArgs _e)
        {
            // The direct cast requires an ExtendCircle and throws for any other result type;
            // IsOperateTarget performs the matching type test.
            var circle = (ExtendCircle)_result;

            // Circles measured on a different profile line are ignored, so their labels cannot be
            // picked while another profile is shown.
            if (!circle.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                return false;
            }

            var radius = ExtendProfileUtility.GetMeasurementString(circle.Radius);
            // On a hit the core selects the result and starts its drag, and the circularity label
            // is not tried.
            if (this.radiusOperation.MouseDown(radius, circle.RadiusLabelPoint, _result, _e))
            {
                return true;
            }

            // Circles measured without circularity have an empty Circulality and no circularity
            // label to hit.
            if (!circle.Circulality.IsEmpty)
            {
                var circulality = ExtendProfileUtility.GetMeasurementString(circle.Circulality);
                if (this.circulalityOperation.MouseDown(circulality, circle.CirculalityLabelPoint, _result, _e))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ドラッグ操作を終了する処理を行います。
        /// </summary>
        /// <param name="_sender">イベント発生元です。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <returns>処理が成功ならば true が、失敗したならば false。</returns>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            // The core MouseUp returns false in every case after clearing its drag flag, so this
            // branch is not taken and the circularity core also receives the release; both drag
            // flags end up cleared.
            if (this.radiusOperation.MouseUp(_sender, _e))
            {
                return true;
            }


            return this.circulalityOperation.MouseUp(_sender, _e);
        }

        /// <summary>
        /// マウスの移動より、図形オブジェクトを編集します。
        /// </summary>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <param name="_cursor">変更後のカーソルが格納される参照です。</param>
        /// <returns>編集できれば true が、編集できなかったならば false。</returns>
        public bool MouseMoveOnDragging(MouseEventArgs _e, ref Cursor _cursor)
        {
            // Neither core dragging means no label drag is in progress.
            if (!this.radiusOperation.IsDrag && !this.circulalityOperation.IsDrag)
            {
                return false;
            }

            // The circle is taken from the document selection, and anything other than an
            // ExtendCircle there ends the drag step with false.
            var result = this.document.Results.SelectedResult;
            if (!(result is ExtendCircle))
            {
                return false;
            }

            var circle = (ExtendCircle)result;

            if (!circle.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                return false;
            }

            // The radius core is checked first, so if both flags were set only the radius label
            // would move.
            if (this.radiusOperation.IsDrag)
            {
                var radiusLabelPoint = circle.RadiusLabelPoint;
                var radius = ExtendProfileUtility.GetMeasurementString(circle.Radius);
                // The radius label's distance limit is measured from the fitted radius; on false
                // the label point is not written back and the chart is not repainted.
                if (!this.radiusOperation.MouseMoveOnDragging(circle.Center, circle.Radius.Value, radius,
                    _e, circle.Unit, ref radiusLabelPoint, ref _cursor))
                {
                    return false;
                }

                // The label point is copied to a local and written back because the core updates
                // it through a ref parameter, which a property cannot be passed as.
                circle.RadiusLabelPoint = radiusLabelPoint;
            }
            else
            {
                var circulalityLabelPoint = circle.CirculalityLabelPoint;
                var circulality = ExtendProfileUtility.GetMeasurementString(circle.Circulality);
                // The circularity label is limited relative to the outside radius, so it can sit
                // beyond the farthest sample distance plus the text allowance.
                if (!this.circulalityOperation.MouseMoveOnDragging(circle.Center, circle.OutsideRadius,  circulality,
                    _e, circle.Unit, ref circulalityLabelPoint, ref _cursor))
                {
                    return false;
                }

                circle.CirculalityLabelPoint = circulalityLabelPoint;
            }

            // The chart is repainted only after a label point has been written back.
            this.chartOperator.Invalidate();

            return true;
        }

        /// <summary>
        /// マウスの移動より、図形オブジェクトを編集します。
        /// </summary>
        /// <param name="_result">編集対象の測定結果オブジェクトです。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <param name="_cursor">変更後のカーソルが格納される参照です。</param>
        /// <returns>編集できれば true が、編集できなかったならば false。</returns>
        public bool MouseMove(IMeasurementResult _result, MouseEventArgs _e, ref Cursor _cursor)
        {
            var circle = (ExtendCircle)_result;

            if (!circle.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                return false;
            }

            // The finally block repaints on every exit after the profile check, including the
            // false return, so a hover highlight set or cleared by the cores is always shown.
            try
            {
                var radius = ExtendProfileUtility.GetMeasurementString(circle.Radius);
                // A miss on the radius label makes that core clear the pointed result, and a hit
                // on the circularity label then points it again.
                if (this.radiusOperation.MouseMove(circle, radius, circle.RadiusLabelPoint, _e, ref _cursor))
                {
                    return true;
                }

                if (!circle.Circulality.IsEmpty)
                {
                    var circulality = ExtendProfileUtility.GetMeasurementString(circle.Circulality);
                    if (this.circulalityOperation.MouseMove(circle, circulality, circle.CirculalityLabelPoint, _e, ref _cursor))
                    {
                        return true;
                    }
                }

                return false;
            }
            finally
            {
                this.chartOperator.Invalidate();
            }
        }

        /// <summary>
        /// Only ExtendCircle instances qualify, which is what the casts in MouseDown and MouseMove
        /// rely on.
        /// </summary>
        public bool IsOperateTarget(IMeasurementResult result)
        {
            return result is ExtendCircle;
        }

        /// <summary>
        /// 編集操作の終了のイベントを発生します。
        /// </summary>
        /// <param name="sender">イベント発生元です。</param>
        /// <param name="e">イベント引数です。</param>
        private void operation_EndDrag(object sender, EventArgs e)
        {
            if (this.EndDrag != null)
            {
                // The event is re-raised with this object as sender and empty arguments, so
                // subscribers cannot tell which label's core ended the drag.
                this.EndDrag(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 編集操作の開始のイベントを発生します。
        /// </summary>
        /// <param name="sender">イベント発生元です。</param>
        /// <param name="e">イベント引数です。</param>
        private void operation_BeginDrag(object sender, EventArgs e)
        {
            if (this.BeginDrag != null)
            {
                // Likewise for the start of a drag, whichever core began it.
                this.BeginDrag(this, EventArgs.Empty);
            }
        }
    }
}
