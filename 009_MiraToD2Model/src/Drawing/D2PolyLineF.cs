/*
 * Supplies the point array for the polyline base and chooses whether the points are stroked as an
 * open path or as a closed polygon.
 */
using System.Drawing;

namespace MiraTo.D2Model.Drawing
{
    public class D2PolyLineF : D2PolyLineBase
    {
        private PointF[] points;

        public D2PolyLineF()
        {
        }

        #region プロパティ

        public PointF[] Points
        {
            get
            {
                return points;
            }
            set
            {
                points = value;
            }
        }

        #endregion

        protected override bool CanDraw()
        {
            // At least three points are required; with two or fewer points, or none, nothing is
            // drawn.
            return (points != null && points.Length > 2);
        }

        protected override void DrawLines(Graphics g, Pen pen)
        {
            // A first point equal to the last marks a closed shape: for example, A,B,C,A is drawn
            // as a polygon, while A,B,C stays an open path.
            if(points[0] == points[points.Length - 1])
            {
                g.DrawPolygon(pen, points);
            }
            else
            {
                g.DrawLines(pen, points);
            }
        }

        protected override void FillLines(Graphics g, Brush brush)
        {
            g.FillPolygon(brush, points);
        }
    }
}
