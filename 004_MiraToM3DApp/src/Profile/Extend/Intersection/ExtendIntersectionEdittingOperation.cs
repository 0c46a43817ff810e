/*
 * Lets the user hover over and click intersection points already in the document. On each mouse
 * move, and on each left click, it scans every document result. It keeps only ExtendIntersection
 * entries whose source profile is the same profile line as CurrentProfileResult, and hit-tests
 * them in pixels through IsNear. A hit on move passes the result to PointResult and shows a hand
 * cursor; a hit on left click passes it to SelectResult, both on the
 * ExtendProfileSelectResultOperation shared with the tool. IsNear reads CurrentProfileResult's
 * calibrations, so it must be set before a hit test reaches it.
 */
namespace MiraTo.M3DApp.Profile.Extend.Intersection
{
    using MiraTo.M3DApp.Common.Utility;
    using MiraTo.M3DUI.Profile;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;

    /// <summary>
    /// (プロファイル)交点の編集時に使用する処理クラスです。
    /// </summary>
    internal class ExtendIntersectionEdittingOperation : IExtendProfileEdittingOperation
    {
        /// <summary>
        /// 測定対象ドキュメント
        /// </summary>
        private readonly D3MeasurementDocument document;

        /// <summary>
        /// 測定対象のチャートオペレータ
        /// </summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>
        /// 操作対象の表示
        /// </summary>
        private readonly ChartControlSet chartControl;

        /// <summary>
        /// (プロファイル)結果を選択する処理クラスです。
        /// </summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>
        /// 現在の測定情報です。
        /// </summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// (プロファイル)交点の編集用の処理を初期化します。
        /// </summary>
        /// <param name="_document">操作対象のドキュメントです。</param>
        /// <param name="_chartOperator">割線使っているチャート操作です。</param>
        /// <param name="_chartControl">操作対象の表示です。</param>
        /// <param name="_selectResultOperation">測定値を選択する処理クラスです。</param>
        public ExtendIntersectionEdittingOperation(D3MeasurementDocument _document, ProfileChartOperator _chartOperator,
            ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.chartControl = _chartControl;
            // This is the same instance ExtendIntersectionTool holds, so picks made here and the
            // tool's selection handling go through one object.
            this.selectResultOperation = _selectResultOperation;
        }

        /// <summary>
        /// 現在の測定情報を取得・設定を行います。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }

            set
            {
                // Set from outside; the mouse handlers filter intersections by this profile line.
                this.currentProfileResult = value;
            }
        }

        /// <summary>
        /// ツールが使用する図形の種類を取得します。
        /// </summary>
        public ExtendProfileFigureType FigureType { get { return ExtendProfileFigureType.Point; } }

        #region IProfileEdittingToolステートメント

        /// <summary>
        /// ツールを使用開始する処理を実行します。
        /// </summary>
        public void Initialize()
        {
            // 特に初期化処理は必要ない
        }

        /// <summary>
        /// ツールを使用終了する処理を実行します。
        /// </summary>
        public void Uninitialize()
        {
            // 特に終了処理は必要ない
        }

        /// <summary>
        /// チャートにマウスダウンをした親のイベントを検知します。
        /// </summary>
        /// <param name="_sender">イベント送信元のオブジェクトです。</param>
        /// <param name="_e">イベント引数です。</param>
        public bool MouseDown(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            // Any button other than left returns false without scanning the results.
            if (_e.Button != System.Windows.Forms.MouseButtons.Left)
                return false;

            // The first match in the order of document.Results wins and the method returns at
            // once. When two points both lie within 5 pixels of the click, the earlier one in the
            // collection is the one selected.
            foreach (D3Measurement.IMeasurementResult result in this.document.Results)
            {
                if (result is ExtendIntersection)
                {
                    var intersection = (ExtendIntersection)result;
                    if (intersection.SourceProfile.IsSameProfileLine(this.currentProfileResult)
                        && this.IsNear(intersection, _e.Location))
                    {
                        this.selectResultOperation.SelectResult(intersection);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// チャートにマウスアップをした親のイベントを検知します。
        /// </summary>
        /// <param name="_sender">イベント送信元のオブジェクトです。</param>
        /// <param name="_e">イベント引数です。</param>
        public bool MouseUp(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// チャートにマウスムーブをした親のイベントを検知します。
        /// </summary>
        /// <param name="_sender">イベント送信元のオブジェクトです。</param>
        /// <param name="_e">イベント引数です。</param>
        /// <param name="_cursor">交点の上にマウスが重なった場合は、カーソルを指に変えます。</param>
        public bool MouseMove(object _sender, System.Windows.Forms.MouseEventArgs _e, ref System.Windows.Forms.Cursor _cursor)
        {
            // Same filter and hit test as MouseDown, but run on every move regardless of button
            // state.
            foreach (D3Measurement.IMeasurementResult result in this.document.Results)
            {
                if (result is ExtendIntersection)
                {
                    var intersection = (ExtendIntersection)result;
                    if (intersection.SourceProfile.IsSameProfileLine(this.currentProfileResult)
                        && this.IsNear(intersection, _e.Location))
                    {
                        // Both the current cursor and the ref parameter are set to Hand, so the
                        // caller receives the cursor too.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;
                        _cursor = System.Windows.Forms.Cursors.Hand;
                        // The chart is invalidated after the hit intersection is passed to
                        // PointResult, so the change is redrawn.
                        this.selectResultOperation.PointResult(intersection);
                        this.chartOperator.Invalidate();
                        return true;
                    }
                }
            }

            // PointResult receives null and the chart is invalidated on every move that misses,
            // not only when the pointer leaves a point.
            this.selectResultOperation.PointResult(null);
            this.chartOperator.Invalidate();
            return false;
        }

        /// <summary>
        /// チャートにマウスホイールをした親のイベントを検知します。
        /// </summary>
        /// <param name="_sender">イベント送信元のオブジェクトです。</param>
        /// <param name="_e">イベント引数です。</param>
        public bool MouseWheel(object _sender, System.Windows.Forms.MouseEventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// チャートにマウスエンターした親のイベントを検知します。
        /// </summary>
        /// <param name="_sender">イベント送信元のオブジェクトです。</param>
        /// <param name="_e">イベント引数です。</param>
        public bool MouseEnter(object _sender, System.EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// チャートにマウスリーブをした親のイベントを検知します。
        /// </summary>
        /// <param name="_sender">イベント送信元のオブジェクトです。</param>
        /// <param name="_e">イベント引数です。</param>
        public bool MouseLeave(object _sender, System.EventArgs _e)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// マウスの座標が交点の近いかどうかを判定します。
        /// </summary>
        /// <param name="_intersection">交点です。</param>
        /// <param name="_point">マウスカーソルの座標です。</param>
        private bool IsNear(ExtendIntersection _intersection, System.Drawing.Point _point)
        {
            Calibration xyCalib = this.CurrentProfileResult.XYCalibration;
            Calibration zCalib = this.CurrentProfileResult.ZCalibration;
            // ValueToPosition turns the stored Position, a chart value in source-profile units,
            // into a pixel location comparable with the mouse point.
            var position = this.chartControl.ValueToPosition(_intersection.Position);
            var distance = MathUtility.GetDistance(position, _point);
            // The test is strictly less than 5 pixels, so a distance of exactly 5 does not count
            // as near.
            return distance < 5;
        }
    }
}
