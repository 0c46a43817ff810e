/*
 * Draws ExtendCircle results on the profile chart for the profile line set through
 * CurrentProfileResult, which must be set before drawing because its calibrations are read.
 * DrawResult returns false for other result types. It returns true for circles, even those on
 * another line, which are skipped. A drawn circle gets its outline, an arrow from the center
 * toward the radius label, and the radius text. When circulality was measured, it also gets the
 * inside/outside circles through ExtendCirculalityDrawer.
 */
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using Steema.TeeChart.Drawing;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    /// <summary>
    /// 拡張円を描画するクラス
    /// </summary>
    public class ExtendCircleDrawer : IExtendProfileDrawer
    {
        private ProfileResult   currentProfileResult;
        private readonly D3MeasurementDocument        document;
        private readonly ChartControlSet              chartControl;
        private readonly ExtendProfileSetting         setting;
        /// <summary>
        /// Created once with the same settings and chart; draws the inside/outside part of a
        /// circle.
        /// </summary>
        private readonly ExtendCirculalityDrawer circulalityDrawer;

        public ExtendCircleDrawer( D3MeasurementDocument _document,
                                   ExtendProfileSetting _setting,
                                   ChartControlSet _chartControl )
        {
            this.currentProfileResult = null;
            this.document = _document;
            this.setting = _setting;
            this.chartControl = _chartControl;
            this.circulalityDrawer = new ExtendCirculalityDrawer( this.setting, this.chartControl );
        }

        /// <summary>
        /// 今回の線形を検出対象プロファイルラインにセットする
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set
            {
                this.currentProfileResult = value;
            }
        }

        #region IExtendProfileDrawer メンバ

        /// <summary>
        /// 拡張プロファイル計測結果を描画する
        /// </summary>
        /// <param name="g">描画元Graphicsオブジェクト</param>
        /// <param name="result">拡張プロファイル計測結果</param>
        /// <returns>適切な描画クラスならTrue,そうでない場合False</returns>
        public bool DrawResult( Graphics3D g, IMeasurementResult result )
        {
            if ( !( result is ExtendCircle ) )
            {
                return false;
            }

            ExtendCircle circle = (ExtendCircle)result;            
            // A circle from another profile line is claimed with true but not drawn.
            if ( !( circle.SourceProfile.IsSameProfileLine( this.currentProfileResult ) ) )
            {
                return true;
            }

            // The caller's pen is kept and restored in finally, so the width, style and color set
            // here do not carry into later drawing, even if drawing throws.
            ChartPen savedPen = g.Pen;
            using ( ChartPen pen = new ChartPen( savedPen.Color ) )
            {
                g.Pen = pen;
                try
                {
                    Calibration xyCalib = this.currentProfileResult.XYCalibration;
                    Calibration zCalib  = this.currentProfileResult.ZCalibration;
                    g.Pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth( this.setting.Circle.Width );
                    g.Pen.Style = this.setting.Circle.Style;
                    // Selection wins over pointing: a selected circle under the mouse still gets
                    // the selected color.
                    if ( circle == this.document.Results.SelectedResult )
                    {
                        g.Pen.Color = setting.SelectedColor;
                    }
                    else if ( circle.Pointed )
                    {
                        g.Pen.Color = setting.PointedColor;
                    }
                    else
                    {
                        g.Pen.Color = setting.Circle.Color;
                    }
                    // DrawCircle receives the circle's own unit together with the current
                    // profile's XY and Z units.
                    ProfileUtility.DrawCircle( chartControl, g,
                                               circle.Center,
                                               circle.Radius.Value,
                                               circle.Unit, xyCalib.Unit, zCalib.Unit );

                    PointF start = circle.RadiusLabelPoint;
                    // The arrow starts at the center and points toward the label point but is cut
                    // to the radius length. It therefore ends on the circle however far away the
                    // label sits.
                    this.DrawLimitedLine( g, circle.Center, start, circle.Radius.Value );

                    // The label point is adjusted the same way as the center before conversion to
                    // pixels, keeping text and arrow in one coordinate system.
                    PointF pos = ExtendProfileUtility.MakeAdjustedPoint( circle.RadiusLabelPoint,
                                                      xyCalib, zCalib );
                    Point drawPoint = this.chartControl.ValueToPosition( pos );
                    ProfileUtility.TextOut( g, ExtendProfileUtility.GetMeasurementString( circle.Radius ),
                                            drawPoint,
                                            M3DApplicationScale.ScaleFont( setting.LabelFont ) );

                    if ( !( circle.Circulality.IsEmpty ) )
                    {
                        // The circulality style follows the same precedence as the pen color.
                        ExtendCirculalityDrawer.DrawStyle style = ExtendCirculalityDrawer.DrawStyle.Normal;
                        if ( circle == this.document.Results.SelectedResult )
                        {
                            style = ExtendCirculalityDrawer.DrawStyle.Selected;
                        }
                        else if ( circle.Pointed )
                        {
                            style = ExtendCirculalityDrawer.DrawStyle.Pointed;
                        }

                        this.circulalityDrawer.DrawResult( g, this.currentProfileResult,
                                                      circle.Center,
                                                      circle.InsideRadius, circle.OutsideRadius,
                                                      circle.Circulality,
                                                      circle.CirculalityLabelPoint,
                                                      style );
                    }
                }
                finally
                {
                    g.Pen = savedPen;
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// startを中心に、始点と終点の長さがlengthになるように
        /// 直線を描く
        /// </summary>
        private void DrawLimitedLine( Graphics3D _g, PointF _start, PointF _end, double _length )
        {
            Calibration xyCalib = this.currentProfileResult.XYCalibration;
            Calibration zCalib  = this.currentProfileResult.ZCalibration;

            LineRoiF lineRoi = new LineRoiF( _start, _end );
            double ratio = System.Math.Abs( _length / lineRoi.Length );
            PointF extendPoint
                = new PointF( (float)( _start.X - ( _start.X - _end.X ) * ratio ),
                              (float)( _start.Y - ( _start.Y - _end.Y ) * ratio ) );

            PointF adjustedStart= ExtendProfileUtility.MakeAdjustedPoint( lineRoi.Start, xyCalib, zCalib );
            PointF adjustedEnd = ExtendProfileUtility.MakeAdjustedPoint( extendPoint, xyCalib, zCalib ) ;

            // The end cap is an arrow and the start has none, so the head appears at the circle,
            // sized by CircleArrowSize.
            ExtendProfileUtility.DrawLine( _g,
                                           this.chartControl.ValueToPosition( adjustedStart ),
                                           this.chartControl.ValueToPosition( adjustedEnd ),
                                           System.Drawing.Drawing2D.LineCap.NoAnchor,
                                           System.Drawing.Drawing2D.LineCap.ArrowAnchor,
                                           this.setting.CircleArrowSize );
        }
    }
}
