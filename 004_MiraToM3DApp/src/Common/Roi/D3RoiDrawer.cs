using System.Collections.Generic;
using System.Drawing.Drawing2D;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.Common.Roi
{
	/// <summary>
	/// Draws the outlines of a set of ROIs on the 3D surface, each with the 3D figure of its ROI
	/// type (rectangle, ellipse, free) and the line settings of DefaultDrawingSettings.
	/// </summary>
	public class D3RoiDrawer : D3ModelBase
	{
		private IRenderer renderer;
		private D3ViewerData data;
		private List<D3FigureBase> figures = new List<D3FigureBase>();

		public D3RoiDrawer(IRenderer renderer, D3ViewerData data)
		{
			this.renderer = renderer;
			this.data = data;
		}

		public RoiDrawingSettings DefaultDrawingSettings { get; set; } = new RoiDrawingSettings();

		public void Clear()
		{
			foreach (D3FigureBase figure in this.figures)
			{
				figure.Dispose();
			}
			this.figures.Clear();
		}

		/// <summary>
		/// ROIs of a type with no 3D figure (lines) are not drawn.
		/// </summary>
		public void AddRange(IEnumerable<IRoi> rois)
		{
			foreach (IRoi roi in rois)
			{
				D3FigureBase figure = CreateFigure(roi, this.renderer, this.data);
				if (figure != null)
				{
					figure.SetRoi(roi);
					this.figures.Add(figure);
				}
			}
		}

		public override void Render()
		{
			foreach (D3FigureBase figure in this.figures)
			{
				figure.Color = this.DefaultDrawingSettings.Color;
				figure.Width = M3DApplicationScale.GetLineDrawingWidthF(this.DefaultDrawingSettings.Width);
				figure.Dotted = this.DefaultDrawingSettings.DashStyle != DashStyle.Solid;
				figure.Render();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Clear();
			}
			base.Dispose(disposing);
		}

		/// <summary>The 3D figure of the ROI's type; null for a type with none.</summary>
		internal static D3FigureBase CreateFigure(IRoi roi, IRenderer renderer, D3ViewerData data)
		{
			if (roi is RectangleRoi)
			{
				return new D3Rectangle(renderer, data);
			}
			if (roi is EllipseRoi)
			{
				return new D3Ellipse(renderer, data);
			}
			if (roi is FreeRoi)
			{
				return new D3FreeRoi(renderer, data);
			}
			return null;
		}
	}
}
