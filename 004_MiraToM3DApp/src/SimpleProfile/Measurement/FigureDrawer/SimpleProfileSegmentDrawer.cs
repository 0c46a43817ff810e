/*
 * Draws a finite segment between the figure's two micron points, with optional arrowheads at
 * either end. Both points are converted to display units and then pixels. The segment is tested
 * against the visible chart rectangle in pixel space and skipped if it misses it. Otherwise it is
 * drawn under a rectangle clip that cuts off everything outside the chart. The unclipped pixel
 * endpoints are kept in DrawingLine. Editing marks and arrowheads appear only at endpoints inside
 * the chart area.
 */
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 線分図形描画用クラス。
    /// </summary>
    internal class SimpleProfileSegmentDrawer : SimpleProfileFigureDrawerBase<ISimpleProfileSegment>
    {
        /// <summary>
        /// デフォルトの矢印サイズ。
        /// </summary>
        private const int DefaultArrowSize = 10;

        /// <summary>
        /// 矢じりの線とターミナルポイント間の角度。
        /// </summary>
        private const double ArrowAngle = 2.356194490192345;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="editingMarkDrawer">編集マーク描画オブジェクト。</param>
        public SimpleProfileSegmentDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        { }

        /// <summary>
        /// 描画した線を取得または設定。
        /// </summary>
        public LineRoi DrawingLine { get; private set; } = LineRoi.Empty;

        /// <summary>
        /// 始点の矢印描画フラグを取得または設定。
        /// </summary>
        public bool IsStartCapArrow { get; set; }

        /// <summary>
        /// 終点の矢印描画フラグを取得または設定。
        /// </summary>
        public bool IsEndCapArrow { get; set; }

        /// <summary>
        /// 描画処理。
        /// </summary>
        /// <param name="g">グラフィックオブジェクト。</param>
        public override void Draw(ProfileChartGraphics g)
        {
            // Reset first, so each early return leaves DrawingLine empty.
            this.DrawingLine = LineRoi.Empty;

            if ((this.Figure == null) || (!this.Enabled))
            {
                return;
            }

            //始点と終点の線表示単位の値を取得。
            var p1 = this.Figure.Segment.Point1;
            var p2 = this.Figure.Segment.Point2;

            //始終点を表示軸に変換する。
            var newp1 = CalibrationUtility.Convert(p1,
                CalibrationUnit.Micron, CalibrationUnit.Micron, g.XAxisUnit, g.YAxisUnit);
            var newp2 = CalibrationUtility.Convert(p2,
                CalibrationUnit.Micron, CalibrationUnit.Micron, g.XAxisUnit, g.YAxisUnit);

            //始終点を描画位置に変換する。
            var pos1 = g.ValueToPosition(newp1);
            // From here on the endpoints are integer pixels. The visibility test below compares
            // them with the chart's pixel rectangle, not with micron values.
            var pos2 = g.ValueToPosition(newp2);

            //描画すべき範囲
            var chartBounds = g.DisplayChartBounds;

            //比較するために、明示的に型を変換
            RectangleD displayBounds =
                new RectangleD(
                    chartBounds.X, chartBounds.Y, chartBounds.Width, chartBounds.Height);

            //1ピクセル未満で指定すると1行占領する謎挙動をするため
            //intでキャストして打ち込む
            SegmentD seg =
                new SegmentD(pos1.X, pos1.Y, pos2.X, pos2.Y);

            //画面内にこのラインは表示されているの？
            //表示されていない場合、chartBoundsとの干渉では
            //判定できなくてChart外のでっかい線が描画される
            //そのため先に表示判定を行う
            //表示されていないなら何もしない
            if (!seg.IntersectsWith(displayBounds))
            {
                // A segment entirely outside the chart is dropped before any pen or clip change.
                return;
            }

            // The pen and the clip are both restored in finally. The clip keeps the line and the
            // arrowheads inside the chart rectangle even when an endpoint lies far outside it.
            var defPen = g.Graphics.Pen;

            //表示領域外は描画しない指定(表示上ははみだして表示される現象が起こる)
            g.Graphics.ClearClipRegions();
            try
            {
                g.Graphics.ClipRectangle(chartBounds);
                using (var pen = new ChartPen(this.Color))
                {
                    pen.Width = this.LineWidth;
                    g.Graphics.Pen = pen;

                    //線を描画。
                    g.Graphics.Line(pos1, pos2);

                    //始点終点の矢印設定がされている場合
                    //視覚方向の都合で座標引数は逆にしてます。
                    if (this.IsStartCapArrow && chartBounds.Contains(pos1))
                    {
                        //始点側の矢印を描画します
                        DrawArrowCap(g.Graphics, pos2, pos1, DefaultArrowSize);
                    }
                    // The end arrow runs from pos1 to pos2, so its head sits at pos2. The start
                    // arrow above swaps the arguments so its head sits at pos1.
                    if (this.IsEndCapArrow && chartBounds.Contains(pos2))
                    {
                        //終点側の矢印を描画します
                        DrawArrowCap(g.Graphics, pos1, pos2, DefaultArrowSize);
                    }
                }
            }
            finally
            {
                g.Graphics.Pen = defPen;
                g.Graphics.UnClip();
            }

            // DrawingLine stores the unclipped endpoints, which can lie outside the chart.
            this.DrawingLine = new LineRoi(pos1, pos2);

            if (this.IsDrawEditingMark)
            {
                //始点と終点の位置にマークを付ける
                if (chartBounds.Contains(pos1))
                {
                    this.DrawEditingMark(g, pos1);
                }
                if (chartBounds.Contains(pos2))
                {
                    this.DrawEditingMark(g, pos2);
                }
            }
        }

        /// <summary>
        /// オブジェクトの複製を生成。
        /// </summary>
        /// <returns>コピーオブジェクト。</returns>
        public override object Clone()
        {
            SimpleProfileSegmentDrawer clone = new SimpleProfileSegmentDrawer(this.EditingMarkDrawer);
            this.CopyTo(clone);
            return clone;
        }

        /// <summary>
        /// 矢印を描画。
        /// </summary>
        private static void DrawArrowCap(Graphics3D _g, Point _start, Point _end, int _capSize)
        {
            //始点と終点のベクトルを算出。
            //ベクトルを算出するために線クラスを利用。
            if (_start == _end)
            {
                // Equal points have no direction, so no arrowhead is drawn.
                return; //同一の場合は矢印を描かない。
            }
            // The direction of the arrow is taken as the angle between the start-to-end line and
            // the unit x axis.
            LineRoiD startEnd = new LineRoiD(_start, _end);
            LineRoiD xNorm = new LineRoiD(new Point(0, 0), new Point(1, 0));

            //角度を求めます。
            double angle = LineRoiD.GetAngle(startEnd, xNorm);

            //表示位置の都合上、角度を反転しないと正しいことにならない
            if (startEnd.Start.Y > startEnd.End.Y)
            {
                // The angle is negated for segments running toward smaller Y, giving it the sign
                // that GetArcPosition expects for the on-screen direction.
                angle *= -1;
            }

            // The two barbs lie ArrowAngle radians to each side of the direction, measured around
            // the end point. Each reaches _capSize pixels from that point and is drawn with the
            // pen already set by Draw.
            double edge0Angle = angle - ArrowAngle;
            double edge1Angle = angle + ArrowAngle;

            Point edge0 = MathUtility.GetArcPosition(_end, edge0Angle, _capSize);
            Point edge1 = MathUtility.GetArcPosition(_end, edge1Angle, _capSize);

            _g.Line(_end, edge0);
            _g.Line(_end, edge1);

        }
    }
}
