/*
 * Handles hover, press, drag and release for one circle label on the profile chart, given the
 * label text and its position in profile coordinates on each call. IsInLabel turns the label point
 * into a chart pixel position and tests the pointer against the measured text size; MouseDown uses
 * it to select the result and start a drag, MouseMove to show a hand cursor and point the result.
 * While dragging, MouseMoveOnDragging converts the pointer to a profile value and
 * RestrictLabelMovement keeps the label within a distance of the circle centre that grows with the
 * radius and the text width. Drag state is held in isDrag and the press location, and changes of
 * IsDrag raise BeginDrag or EndDrag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model.Roi;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    /// <summary>
    /// 円のラベルの移動操作を提供するクラスです。
    /// </summary>
    public class ExtendCircleLabelEdittingOperationCore
    {
        /// <summary>
        /// ドキュメントを取得します。
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// プロファイルグラフの操作オブジェクトを取得または設定します。
        /// </summary>
        private readonly ChartControlSet chartControl;

        /// <summary>
        /// 測定結果選択の操作クラスを取得します。
        /// </summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>
        /// 選択している基準断面曲線の測定結果オブジェクトを取得または設定します。
        /// </summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// ドラッグ中か否かを表す値を取得または設定します。
        /// </summary>
        private bool isDrag;

        /// <summary>
        /// 前回のマウスの位置を取得または設定します。
        /// </summary>
        private Point prevMouseLocation = Point.Empty;

        /// <summary>
        /// 半径ラベルと引き出し線の終点を結んだ線の最大長をピクセル単位で示す値を表します。このフィールドは定数です。
        /// </summary>
        private const int LabelMaxDistance = 100;

        /// <summary>
        /// <see cref="ExtendCircleLabelEdittingOperationCore"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="_document">ドキュメントです。</param>
        /// <param name="_chartControl">プロファイルグラフのコントロールオブジェクトです。</param>
        /// <param name="_selectResultOperation">測定結果選択の操作クラスです。</param>
        public ExtendCircleLabelEdittingOperationCore(
            D3MeasurementDocument _document, ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.chartControl = _chartControl;
            this.selectResultOperation = _selectResultOperation;

            // CurrentProfileResult stays null until set; IsInLabel and MouseMoveOnDragging read
            // its calibrations without a check, so it must be set before mouse input.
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
                this.currentProfileResult = value;
            }
        }

        /// <summary>
        /// ドラッグ中か否かを表す値を取得します。
        /// </summary>
        public bool IsDrag
        {
            get
            {
                return this.isDrag;
            }
            private set
            {
                // Setting the same value returns early, so repeated releases raise EndDrag once
                // and repeated starts raise BeginDrag once.
                if (this.isDrag == value)
                {
                    return;
                }

                this.isDrag = value;

                if (this.isDrag)
                {
                    if (this.BeginDrag != null)
                    {
                        this.BeginDrag(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if (this.EndDrag != null)
                    {
                        this.EndDrag(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// ラベルのフォントを設定します。
        /// </summary>
        public Font LabelFont
        {
            // The getter is private, so only this class reads the font, when measuring label text
            // for hit areas and the drag limit.
            private get;
            set;
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public void Initialize()
        {
            // The field is written directly rather than through IsDrag, so this reset raises no
            // EndDrag even if a drag was in progress.
            this.isDrag = false;
        }

        /// <summary>
        /// 初期化前の状態に戻す終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
        }

        /// <summary>
        /// 図形オブジェクトを編集する初期動作を行います。
        /// </summary>
        /// <param name="labelText">ラベルのテキストです。</param>
        /// <param name="labelPoint">ラベルが表示される断面曲線の座標値です。</param>
        /// <param name="_result">編集対象の測定結果オブジェクトです。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <returns>編集を開始した場合は true が、開始されなかった場合は false。</returns>
        public bool MouseDown(string labelText, PointF labelPoint, IMeasurementResult _result, MouseEventArgs _e)
        {
            if (this.IsInLabel(labelText, labelPoint, _e.Location))
            {
                // SelectResult runs before IsDrag raises BeginDrag, so the selection call comes
                // first in the order subscribers observe.
                this.selectResultOperation.SelectResult(_result);

                this.IsDrag = true;
                // The press location is the only reference point for the movement check; later
                // moves do not update it.
                this.prevMouseLocation = _e.Location;

                return true;
            }

            return false;
        }

        /// <summary>
        /// ドラッグ操作を終了する処理を行います。
        /// </summary>
        /// <param name="sender">イベント発生元です。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <returns>処理が成功ならば true が、失敗したならば false。</returns>
        public bool MouseUp(object sender, MouseEventArgs _e)
        {
            // Both fields are reset on every release whether or not this core was dragging, and
            // the false return lets the wrapper pass the release to its other core too.
            this.IsDrag = false;
            this.prevMouseLocation = Point.Empty;
            
            return false;
        }

        /// <summary>
        /// マウスの移動より、図形オブジェクトを編集します。
        /// </summary>
        /// <param name="center">中心位置を示すX軸座標、Y軸座標を示す値です。</param>
        /// <param name="radius">ラベル出現最大値の基準となる半径の値です。</param>
        /// <param name="labelText">ラベルのテキストです。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <param name="unit">値の単位です。。</param>
        /// <param name="labelPoint">ラベルが表示される断面曲線の座標値です。</param>
        /// <param name="cursor">変更後のカーソルが格納される参照です。</param>
        /// <returns>編集できれば true が、編集できなかったならば false。</returns>
        public bool MouseMoveOnDragging(PointF center, double radius, string labelText,
            MouseEventArgs _e, CalibrationUnit unit, ref PointF labelPoint, ref Cursor cursor)
        {
            // The comparison is always against the press point stored by MouseDown, never against
            // the previous move; until it passes, the label point is left as it was.
            if (!MouseOperationUtility.IsDragSizeMoved(this.prevMouseLocation, _e.Location))
            {
                return false;
            }

            var horizontalCalibration = this.currentProfileResult.XYCalibration;
            var verticalCalibration = this.currentProfileResult.ZCalibration;

            // The pointer is turned into chart values and then normalized with the XY and Z
            // calibrations before the distance check against the circle centre.
            var point = this.chartControl.PositionToValue(_e.Location);
            var normalizedPoint = ExtendProfileUtility.MakeNormalizedPoint(point, horizontalCalibration, verticalCalibration);

            // The ref label point is overwritten with the restricted position, which the wrapper
            // writes back to the circle.
            labelPoint = this.RestrictLabelMovement(center, radius, labelPoint,  labelText, unit, normalizedPoint);

            return true;
        }

        /// <summary>
        /// マウスの移動より、図形オブジェクトを編集します。
        /// </summary>
        /// <param name="result">編集対象の測定結果オブジェクトです。</param>
        /// <param name="labelText">ラベルのテキストです。</param>
        /// <param name="labelPoint">ラベルが表示される断面曲線の座標値です。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        /// <param name="cursor">変更後のカーソルが格納される参照です。</param>
        /// <returns>編集できれば true が、編集できなかったならば false。</returns>
        public bool MouseMove(IExtendProfileResult result, string labelText, PointF labelPoint, MouseEventArgs _e, ref Cursor cursor)
        {
            if (this.IsInLabel(labelText, labelPoint, _e.Location))
            {
                // Both the current cursor and the caller's cursor variable are set to the hand, so
                // the caller can keep it after this call.
                Cursor.Current = Cursors.Hand;
                cursor = Cursors.Hand;

                this.selectResultOperation.PointResult(result);

                return true;
            }

            // A miss clears the pointed result, which is why the wrapper's second core can point
            // the result again after the first one misses.
            this.selectResultOperation.PointResult(null);

            return false;
        }

        /// <summary>
        /// ラベルの移動を制限します。
        /// </summary>
        /// <param name="center">円の中心点です。</param>
        /// <param name="radius">円の半径です。</param>
        /// <param name="labelPoint">ラベルが移動された描画用の値です。</param>
        /// <param name="labelText">ラベルのテキストです。</param>
        /// <param name="unit">値の単位です。</param>
        /// <param name="point">通常の値です。</param>
        /// <returns>制限後のラベルの位置です。</returns>
        private PointF RestrictLabelMovement(PointF center, double radius, PointF labelPoint,
            string labelText, CalibrationUnit unit, PointF point)
        {
            // The limit is built in pixels first: the measured text width plus LabelMaxDistance.
            var labelTextSize = DrawingUtility.MeasureString(
                labelText, this.LabelFont, this.chartControl.Chart);

            // Converting that pixel offset and the pixel origin to chart values and taking the X
            // difference gives the same length in horizontal units; for a 60 px wide label the
            // offset is 160 px, and if 160 px spans 0.8 units the allowance is 0.8.
            var position = new Point(LabelMaxDistance + (int)Math.Round(labelTextSize.Width), 0);
            var normalizeTextSize = this.chartControl.PositionToValue(position);

            var zeroPosition = this.chartControl.PositionToValue(new Point(0, 0));
            var absoluteValue = Math.Abs(normalizeTextSize.X - zeroPosition.X);
            // The allowance is converted from the profile's XY unit into the circle's unit and
            // added to the radius; with radius 5 and allowance 0.8 the limit is 5.8.
            var value = radius + Calibration.Convert(absoluteValue,
                this.currentProfileResult.XYCalibration.Unit, unit);

            var prevLine = new LineRoiF(center, point);

            // Within the limit the label follows the pointer; beyond it the label moves only if
            // the pointer is closer to the centre than the current label: pointer at 7 with the
            // label at 6.2 keeps 6.2, pointer at 7 with the label at 7.5 moves it to 7, so a label
            // already outside can be pulled back in.
            if (prevLine.Length > value)
            {
                var labelLine = new LineRoiF(center, labelPoint);
                if (prevLine.Length < labelLine.Length)
                {
                    return point;
                }

                return labelPoint;
            }

            return point;
        }

        /// <summary>
        /// 指定したラベルの幅と高さに指定されたマウス カーソルの座標が含まれているか否かを調べます。
        /// </summary>
        /// <param name="labelText">ラベルのテキストです。</param>
        /// <param name="labelPoint">ラベルが表示される断面曲線の座標値です。</param>
        /// <param name="point">x 座標・y 座標を示す Point 構造体です。</param>
        /// <returns>指定したラベルの幅と高さに指定されたマウス カーソルの座標が含まれている場合は true が、含まれていない場合は false。</returns>
        private bool IsInLabel(string labelText, PointF labelPoint, Point point)
        {
            // Requires CurrentProfileResult; its calibrations map the label's profile point to
            // chart values before ValueToPosition gives pixels.
            var horizontalCalibration = this.currentProfileResult.XYCalibration;
            var verticalCalibration = this.currentProfileResult.ZCalibration;

            var size = DrawingUtility.MeasureString(labelText, this.LabelFont, this.chartControl.Chart);
            var adjustedPoint = ExtendProfileUtility.MakeAdjustedPoint(labelPoint, horizontalCalibration, verticalCalibration);

            // The hit rectangle is the text size placed at the label's pixel position, so the hit
            // area changes with the font and the text.
            return MathUtility.IsInRectangle(this.chartControl.ValueToPosition(adjustedPoint), size, point);
        }
    }
}
