/*
 * Polyline model over an array of points: it draws only when more than two points are set, closes
 * the shape as a polygon when the first and last points are equal, and fills it as a polygon.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2PolyLine
	/// </summary>
	public class D2PolyLine : D2PolyLineBase {
		private Point[] points = null;

		public D2PolyLine() {
		}

		#region プロパティ
		public Point[] Points {
			get { return this.points; }
			set { this.points = value; }
		}
		#endregion

		protected override bool CanDraw() {
			return (this.points != null && this.points.Length > 2);
		}

		protected override void DrawLines( Graphics g, Pen pen ) {
			if ( this.points[0] == this.points[this.points.Length-1] ) {
				g.DrawPolygon( pen, this.points );
			} else {
				// Open shapes use DrawLines, so no closing segment is added.
				g.DrawLines( pen, this.points );
			}
		}

		protected override void FillLines( Graphics g, Brush brush ) {
			g.FillPolygon( brush, this.points );
		}
	}
}
