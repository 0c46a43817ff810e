using System.Drawing;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	/// <summary>
	/// Draws the area results in 3D: every result is filled into the texture with the result
	/// style, the selected one on top with the selected style, and the selected outline is drawn
	/// by the ROI drawer. Each change repaints the texture at the next render.
	/// </summary>
	class D3AreaResultDrawer : IAreaResultDrawer
	{
		private readonly AreaTexturePlugin texturePlugin;
		private readonly D3AreaRoiDrawer roiDrawer;

		private bool resultsDrawingEnable = true;
		private AreaDrawingSetting resultDrawing = new AreaDrawingSetting();
		private AreaDrawingSetting selectedDrawing = new AreaDrawingSetting();
		private IAreaResult selected;
		private IAreaResult[] results;

		public D3AreaResultDrawer(AreaTexturePlugin texturePlugin, D3AreaRoiDrawer roiDrawer)
		{
			this.texturePlugin = texturePlugin;
			this.roiDrawer = roiDrawer;
		}

		/// <summary>
		/// When set, the results are not cut to their clipping rectangles.
		/// </summary>
		public bool Unclip { get; set; } = true;

		/// <summary>
		/// When set, the selected result is not cut to its clipping rectangle.
		/// </summary>
		public bool SelectedResultUnclip { get; set; } = true;

		public bool ResultsDrawingEnable
		{
			set
			{
				resultsDrawingEnable = value;
				UpdateTexture();
			}
		}

		public AreaDrawingSetting SelectedDrawing
		{
			set
			{
				selectedDrawing = value;
				roiDrawer.DrawingSetting = value;
				UpdateTexture();
			}
		}

		public AreaDrawingSetting ResultDrawing
		{
			set
			{
				resultDrawing = value;
				UpdateTexture();
			}
		}

		public IAreaResult Selected
		{
			get { return selected; }
			set
			{
				selected = value;
				roiDrawer.Unclip = Unclip || SelectedResultUnclip;
				roiDrawer.Selected = value;
				UpdateTexture();
			}
		}

		public IAreaResult[] Results
		{
			get { return results; }
			set
			{
				results = value;
				UpdateTexture();
			}
		}

		private void UpdateTexture()
		{
			texturePlugin.Clear();
			if (resultsDrawingEnable && results != null)
			{
				foreach (var result in results)
				{
					// The selected result is painted last with the selected style.
					if (result != selected)
					{
						texturePlugin.Add(result.Roi, Unclip ? Rectangle.Empty : result.ClippingArea, resultDrawing.BackColorArgb);
					}
				}
			}
			if (selected != null)
			{
				texturePlugin.Add(selected.Roi, (Unclip || SelectedResultUnclip) ? Rectangle.Empty : selected.ClippingArea, selectedDrawing.BackColorArgb);
			}
		}
	}
}
