/*
 * Handles mouse input for ExtendCircle results on the current profile line. A left click selects
 * the first circle near the cursor, and mouse movement marks such a circle as pointed and shows a
 * hand cursor. Other mouse events return false and are left to the caller. Both handlers skip
 * results of other types and results from other profile lines. CurrentProfileResult must be set
 * before events arrive, because IsNear reads its calibrations.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    public class ExtendCircleEdittingOperation : IExtendProfileEdittingOperation
    {
        private readonly D3MeasurementDocument document;
        private readonly ProfileChartOperator chartOperator;
        private readonly ChartControlSet chartControl;
        private readonly ExtendProfileSelectResultOperation selectResultOperation;
        private ProfileResult currentProfileResult;

        public ExtendCircleEdittingOperation( D3MeasurementDocument _document,
                                              ProfileChartOperator _chartOperator,
                                              ChartControlSet _chartControl,
                                              ExtendProfileSelectResultOperation _selectResultOperation )
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.chartControl = _chartControl;
            this.selectResultOperation = _selectResultOperation;
        }

        #region IExtendProfileEdittingOperation メンバ

        /// <summary>
        /// 対象プロファイルを取得する
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get
            {
                return currentProfileResult;
            }
            set
            {
                this.currentProfileResult = value;
            }
        }

        /// <summary>
        /// 対象形状を示す値
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            get
            {
                return ExtendProfileFigureType.Circle;
            }
        }

        /// <summary>
        /// 初期化を行う
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 終了処理を行う
        /// </summary>
        public void Uninitialize()
        {
        }

        /// <summary>
        /// MouseDownイベントを処理する
        /// </summary>
        /// <param name="_sender">送信者</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>イベントが処理された場合true、それ以外はfalse</returns>
        public bool MouseDown( object _sender, MouseEventArgs _e )
        {
            // Other buttons are not handled and fall through with false.
            if ( _e.Button != MouseButtons.Left )
            {
                return false;
            }
            // Results are scanned in document order and the first near circle wins, so with
            // overlapping circles the earlier one is selected.
            foreach ( IMeasurementResult result in document.Results )
            {
                if ( !( result is ExtendCircle ) )
                {
                    continue;
                }
                ExtendCircle circle = (ExtendCircle)result;
                // Circles measured on another profile line are not drawn on this chart and cannot
                // be picked from it.
                if ( !( circle.SourceProfile.IsSameProfileLine( this.currentProfileResult ) ) )
                {
                    continue;
                }
                if ( !( this.IsNear( circle, _e.Location ) ) )
                {
                    continue;
                }
                selectResultOperation.SelectResult( circle );
                return true;
            }
            return false;
        }

        /// <summary>
        /// MouseUpイベントを処理する
        /// </summary>
        /// <param name="_sender">送信者</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>イベントが処理された場合true、それ以外はfalse</returns>
        public bool MouseUp( object _sender, MouseEventArgs _e )
        {
            return false;
        }
        /// <summary>
        /// MouseMoveイベントを処理する
        /// </summary>
        /// <param name="_sender">送信者</param>
        /// <param name="_e">イベントデータ</param>
        /// <param name="_cursor">設定するカーソル</param>
        /// <returns>イベントが処理された場合true、それ以外はfalse</returns>
        public bool MouseMove( object _sender, MouseEventArgs _e, ref Cursor _cursor )
        {
            // Same scan as MouseDown, with the same first-match rule.
            foreach ( IMeasurementResult result in document.Results )
            {
                if ( !( result is ExtendCircle ) )
                {
                    continue;
                }
                ExtendCircle circle = (ExtendCircle)result;
                if ( !( circle.SourceProfile.IsSameProfileLine( this.currentProfileResult ) ) )
                {
                    continue;
                }
                if ( !( this.IsNear( circle, _e.Location ) ) )
                {
                    continue;
                }                
                // The cursor is changed at once and is also returned through the ref parameter for
                // the caller to apply.
                Cursor.Current = Cursors.Hand;
                _cursor = Cursors.Hand;
                selectResultOperation.PointResult( circle );
                // The redraw follows the pointing change, so the new pointing state is shown
                // immediately.
                chartOperator.Invalidate();
                return true;
            }
            // With no circle near, pointing is cleared and the chart redrawn on every move.
            // Returning false lets other operations handle the event.
            selectResultOperation.PointResult( null );
            chartOperator.Invalidate();
            return false;
        }
        
        /// <summary>
        /// MouseWheelイベントを処理する
        /// </summary>
        /// <param name="_sender">送信者</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>イベントが処理された場合true、それ以外はfalse</returns>
        public bool MouseWheel( object _sender, MouseEventArgs _e )
        {
            return false;
        }

        /// <summary>
        /// MouseEnterイベントを処理する
        /// </summary>
        /// <param name="_sender">送信者</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>イベントが処理された場合true、それ以外はfalse</returns>
        public bool MouseEnter( object _sender, EventArgs _e )
        {
            return false;
        }

        /// <summary>
        /// MouseLeaveイベントを処理する
        /// </summary>
        /// <param name="_sender">送信者</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>イベントが処理された場合true、それ以外はfalse</returns>
        public bool MouseLeave( object _sender, EventArgs _e )
        {
            return false;
        }
        #endregion

        /// <summary>
        /// True when the point is within 5 pixels of the center or near one of the circle's
        /// outlines. The outlines are the radius alone, or the radius plus the inside and outside
        /// radii once circulality exists.
        /// </summary>
        private bool IsNear( ExtendCircle _circle, System.Drawing.Point _point )
        {
            Calibration xyCalib = this.currentProfileResult.XYCalibration;
            Calibration zCalib  = this.currentProfileResult.ZCalibration;


            // The center goes through MakeAdjustedPoint and ValueToPosition, so the distance is
            // measured in pixels against the mouse location. The test is strict, so a distance of
            // exactly 5 does not count.
            PointF adjustedCircleCenter
                = ExtendProfileUtility.MakeAdjustedPoint( _circle.Center, xyCalib, zCalib );
            if ( MathUtility.GetDistance( chartControl.ValueToPosition( adjustedCircleCenter ), _point ) < 5 )
            {
                return true;
            }
            double[] targetArray;
            // A plain circle has NaN inside/outside radii, so only its radius is tested; with
            // circulality, all three outlines are.
            if ( _circle.Circulality.IsEmpty )
            {
                targetArray = new double[] { _circle.Radius.Value };
            }
            else
            {
                targetArray = new double[] { _circle.Radius.Value, 
                                             _circle.InsideRadius, _circle.OutsideRadius };
            }

            foreach ( double target in targetArray )
            {
                // IsNearByCircle receives the same 5 as its tolerance, and the first outline that
                // matches ends the search.
                if ( ExtendCircleUtility.IsNearByCircle( this.chartControl, this.currentProfileResult,
                                                        _circle.Center, target, _point, 5 ) )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
