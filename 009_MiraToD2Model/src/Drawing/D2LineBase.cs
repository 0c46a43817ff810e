/*
 * Shared pen setup for line-based models. Draw builds a pen from Color, Width and the dash
 * settings, scales its width against the current zoom, and hands it to the virtual DrawLines,
 * which subclasses override to issue the strokes. When Unclip is set the clip is cleared for the
 * duration and restored afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using PointD = MiraTo.D2Model.PointD;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// D2LineBase
	/// </summary>
	public class D2LineBase : ID2ModelEx {
		private bool enabled = true;
		private Color color = Color.White;
		private float width = 1;
		private DashStyle dashStyle;
		private float[] dashPattern;

		public D2LineBase() {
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
		public float Width {
			get { return this.width; }
			set { this.width = value; }
		}
		public DashStyle DashStyle {
			get { return this.dashStyle; }
			set { this.dashStyle = value; }
		}
		public float[] DashPattern {
			get { return this.dashPattern; }
			set { this.dashPattern = value; }
		}

		public bool Unclip { get; set; } = false;
		#endregion

		public void Draw( Graphics g, Rectangle clipRect ) {
			// Color.Empty suppresses drawing; Enabled is not checked here.
			if ( this.Color == Color.Empty ) return;

			RectangleF? clip = null;
			try {
				if ( this.Unclip && g.IsClipEmpty == false ) {
					clip = g.ClipBounds;
					g.ResetClip();
				}

				Matrix matrix = g.Transform;
				// Dividing by the transform's X and Y scale keeps the stroke about Width device
				// pixels thick: at zoom 4, Width 2 gives a pen of 0.5 world units. With unequal
				// scales such as 2 and 4, the larger reciprocal, 0.5, is used.
				float fWidth = Math.Max( 1.0f/matrix.Elements[0], 1.0f/matrix.Elements[3] );
				using ( Pen pen = new Pen( this.Color, this.Width*fWidth ) ) {
					pen.DashStyle = this.dashStyle;
					// DashPattern is applied only for DashStyle.Custom and is ignored for other
					// styles.
					if ( this.dashStyle == DashStyle.Custom ) pen.DashPattern = this.dashPattern;
					this.DrawLines( g, pen );
				}
			} finally {
				if ( clip != null ) g.SetClip( clip.Value );
			}
		}

		protected virtual void DrawLines( Graphics g, Pen pen ) {
		}
	}
}
