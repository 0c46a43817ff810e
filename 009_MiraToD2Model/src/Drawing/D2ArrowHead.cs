/*
 * Draws two short lines from a shaft's end point so the shaft reads as an arrow. The lines are
 * sized in screen pixels even though the shaft lives in image coordinates. Draw reads the Graphics
 * scale to convert the pixel size and the pen width into image units.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.D2Model.Roi;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// 軸線(Shaft)の終点に描く矢じり。大きさと線幅は拡大率によらずモニタ上で一定。
	/// </summary>
	public class D2ArrowHead : ID2Model {
		/// <summary>
		/// 軸線に対する矢じりの開き角
		/// </summary>
		private const double WingAngle = Math.PI / 6;

		private bool enabled = true;
		private Color color = Color.White;
		private float width = 1.0f;
		private float size = 10.0f;
		private LineRoi shaft = LineRoi.Empty;

		public D2ArrowHead() {
		}

		#region プロパティ
		public bool Enabled {
			get { return this.enabled; }
			set { this.enabled = value; }
		}
		public Color Color {
			get { return this.color; }
			set { this.color = value; }
		}
		/// <summary>
		/// 線幅[物理:モニタ座標]
		/// </summary>
		public float Width {
			get { return this.width; }
			set { this.width = value; }
		}
		/// <summary>
		/// 矢じりの長さ[物理:モニタ座標]
		/// </summary>
		public float Size {
			get { return this.size; }
			set { this.size = value; }
		}
		/// <summary>
		/// 軸線[論理:イメージ座標]。終点に矢じりを描く。
		/// </summary>
		public LineRoi Shaft {
			get { return this.shaft; }
			set { this.shaft = value; }
		}
		#endregion

		public void Draw( Graphics g, Rectangle clipRect ) {
			// 空の軸線、長さ0の軸線には向きがないので描かない
			if ( !this.enabled || this.shaft.IsEmpty || this.shaft.Start == this.shaft.End ) return;

			Matrix mat = g.Transform;
			// Elements[0] and [3] are the x and y scale of the current transform, and their
			// inverses convert one screen pixel to image units. With a scale of 2 the ratio is
			// 0.5, so a Size of 10 becomes 5 image units and still shows as 10 pixels. Max takes
			// the smaller scale when x and y differ.
			float ratio = Math.Max( 1.0f / mat.Elements[0], 1.0f / mat.Elements[3] );
			double length = this.size * ratio;

			// 終点から始点へ向かう向きを左右に開いた2本の線
			double back = Math.Atan2( this.shaft.Start.Y - this.shaft.End.Y, this.shaft.Start.X - this.shaft.End.X );
			PointF end = this.shaft.End;
			PointF wing1 = new PointF( (float)( end.X + length * Math.Cos( back - WingAngle ) ), (float)( end.Y + length * Math.Sin( back - WingAngle ) ) );
			PointF wing2 = new PointF( (float)( end.X + length * Math.Cos( back + WingAngle ) ), (float)( end.Y + length * Math.Sin( back + WingAngle ) ) );

			using ( Pen pen = new Pen( this.color, this.width * ratio ) ) {
				g.DrawLine( pen, end, wing1 );
				g.DrawLine( pen, end, wing2 );
			}
		}
	}
}
