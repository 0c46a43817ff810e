/*
 * Two concrete line models for D2LineBase: each holds an ROI and draws one segment from its Start
 * to its End with the pen the base class prepares. D2Line uses LineRoi and D2LineF uses LineRoiF,
 * both starting at the type's Empty value.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using MiraTo.D2Model.Roi;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2Line
	/// </summary>
	public class D2Line : D2LineBase {
		private LineRoi roi = LineRoi.Empty;

		public D2Line() {
		}

		#region プロパティ
		public LineRoi Roi {
			get { return this.roi; }
			set { this.roi = value; }
		}
		#endregion

		protected override void DrawLines( Graphics g, Pen pen ) {
			g.DrawLine( pen, this.Roi.Start, this.Roi.End );
		}
	}

	public class D2LineF : D2LineBase {
		private LineRoiF roi = LineRoiF.Empty;

		public D2LineF() {
		}

		#region プロパティ
		public LineRoiF Roi {
			get { return this.roi; }
			set { this.roi = value; }
		}
		#endregion

		protected override void DrawLines( Graphics g, Pen pen ) {
			g.DrawLine( pen, this.Roi.Start, this.Roi.End );
		}
	}
}
