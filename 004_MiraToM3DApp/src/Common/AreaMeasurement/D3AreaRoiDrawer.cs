using System.Drawing;
using System.Drawing.Drawing2D;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common.Roi;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	/// <summary>
	/// Draws the outline of the selected area on the 3D surface with the 3D figure of its ROI type
	/// (rectangle, ellipse, free) and the line settings of DrawingSetting. The outline is cut to
	/// the area's clipping rectangle unless Unclip is set.
	/// </summary>
	internal class D3AreaRoiDrawer : D3ModelBase
	{
		private readonly IRenderer renderer;
		private readonly D3ViewerData data;
		private D3FigureBase figure;
		private IAreaResult selected;

		public D3AreaRoiDrawer(IRenderer renderer, D3ViewerData data)
		{
			this.renderer = renderer;
			this.data = data;
		}

		public AreaDrawingSetting DrawingSetting { get; set; } = new AreaDrawingSetting() { LineColor = Color.White, LineWidth = 1 };

		public bool Unclip { get; set; }

		/// <summary>
		/// The area whose outline is drawn; null draws nothing. ROIs of a type with no 3D figure
		/// are not drawn.
		/// </summary>
		public IAreaResult Selected
		{
			get { return selected; }
			set
			{
				selected = value;
				if (figure != null)
				{
					figure.Dispose();
					figure = null;
				}
				if (selected != null && selected.Roi != null)
				{
					figure = D3RoiDrawer.CreateFigure(selected.Roi, renderer, data);
				}
			}
		}

		public override void Render()
		{
			if (figure == null || selected.Roi.IsEmpty)
			{
				return;
			}
			// The ROI is read again on each render, so a ROI being edited is drawn as it is now.
			figure.SetRoi(selected.Roi);
			figure.Color = DrawingSetting.LineColor;
			figure.Width = M3DApplicationScale.GetLineDrawingWidthF(DrawingSetting.LineWidth);
			figure.Dotted = DrawingSetting.LineStyle != DashStyle.Solid;
			figure.Clip = selected.ClippingArea;
			figure.Unclip = Unclip;
			figure.Render();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && figure != null)
			{
				figure.Dispose();
				figure = null;
			}
			base.Dispose(disposing);
		}
	}
}
