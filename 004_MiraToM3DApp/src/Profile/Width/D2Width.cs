/*
 * Defines result overlays for a width measurement in the 2D view and in the 3D view. Each draws
 * the base profile line plus two width lines, and each keeps those two lines' width in step with
 * the base. The 2D model draws the base line first and the width lines over it. The 3D model
 * renders the width lines first and the base line last, and disposes them with the base.
 */
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Profile.D2;
using MiraTo.M3DApp.Profile.D3;

namespace MiraTo.M3DApp.Profile.Width
{
	internal class D2ProfileWidthResultModel : D2ProfileBasedResultModel
	{
		private D2Line	d2WidthLine1;
		private D2Line	d2WidthLine2;

		#region Initialize & Dispose

		public D2ProfileWidthResultModel(LineRoi line, LineRoi width1, LineRoi width2)
			: base(line)
		{
			d2WidthLine1 = new D2Line();
			d2WidthLine1.Roi = width1;

			d2WidthLine2 = new D2Line();
			d2WidthLine2.Roi = width2;
		}

		#endregion

		#region Appearance (Color, Width, Visible)

		/// <summary>
		/// Setting the width on the base also applies it to both width lines, so all three lines
		/// always share one thickness.
		/// </summary>
		public override float LineWidth
		{
			set
			{
				base.LineWidth = value;
				d2WidthLine1.Width = value;
				d2WidthLine2.Width = value;
			}
		}

		public Color Width1Color
		{
			set
			{
				d2WidthLine1.Color = value;
			}
		}

		public Color Width2Color
		{
			set
			{
				d2WidthLine2.Color = value;
			}
		}

		#endregion

		#region Draw

		public override void Draw(Graphics g, Rectangle clipRect)
		{
			if(!Enabled)
			{
				return;
			}

			base.Draw(g, clipRect);

			// The base's Unclip setting is copied just before drawing, so the width lines follow
			// its current value.
			d2WidthLine1.Unclip = this.Unclip;
			d2WidthLine2.Unclip = this.Unclip;
			d2WidthLine1.Draw(g, clipRect);
			d2WidthLine2.Draw(g, clipRect);
		}

		#endregion
	}

	internal class D3ProfileWidthResultModel : D3ProfileBasedResultModel
	{
		private D3Line	d3WidthLine1;
		private D3Line	d3WidthLine2;

		#region Initialize & Dispose

		/// <summary>
		/// The width lines are enabled explicitly so they render as soon as the model itself is
		/// enabled.
		/// </summary>
		public D3ProfileWidthResultModel(D3ViewerData data, IRenderer renderer, LineRoi line, LineRoi width1, LineRoi width2)
			: base(data, renderer, line)
		{
			d3WidthLine1 = new D3Line(renderer, data);
			d3WidthLine1.Roi = width1;
			d3WidthLine1.Enabled = true;

			d3WidthLine2 = new D3Line(renderer, data);
			d3WidthLine2.Roi = width2;
			d3WidthLine2.Enabled = true;
		}

		/// <summary>
		/// Each line is nulled after disposal, and the null checks make a second Dispose call
		/// harmless.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			if(d3WidthLine1 != null)
			{
				d3WidthLine1.Dispose();
			}
			d3WidthLine1 = null;

			if(d3WidthLine2 != null)
			{
				d3WidthLine2.Dispose();
			}
			d3WidthLine2 = null;
		}

		#endregion

		#region Appearance (Color, Width, Visible)

		public override float LineWidth
		{
			set
			{
				base.LineWidth = value;
				d3WidthLine1.Width = value;
				d3WidthLine2.Width = value;
			}
		}

		public Color Width1Color
		{
			set
			{
				d3WidthLine1.Color = value;
			}
		}

		public Color Width2Color
		{
			set
			{
				d3WidthLine2.Color = value;
			}
		}

		#endregion

		#region Render

		public override void Render()
		{
			if(!Enabled)
			{
				return;
			}

			d3WidthLine2.Render();
			d3WidthLine1.Render();

			base.Render();
		}

		#endregion
	}
}
