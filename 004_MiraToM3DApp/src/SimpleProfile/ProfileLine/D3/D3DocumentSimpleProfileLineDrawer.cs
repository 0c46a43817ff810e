/*
 * Draws every profile line in the collection with one shared D3Line. Lines other than the selected
 * one are rendered first in Color, and then the selected line, if any, is rendered last in
 * SelectedColor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
	internal class D3DocumentSimpleProfileLineDrawer : D3ModelBase
	{
		private SimpleProfileLineCollection lines;

		/// <summary>
		/// A single D3Line is reused for all lines: Roi and Color are set again before each Render,
		/// so Enabled and LineWidth apply to every line drawn.
		/// </summary>
		private D3Line d3Line;

		public override bool Enabled
		{
			get
			{
				return d3Line.Enabled;
			}
			set
			{
				d3Line.Enabled = value;
			}
		}

		public Color Color { get; set; }

		public Color SelectedColor { get; set; }

		public float LineWidth
		{
			get
			{
				return d3Line.Width;
			}
			set
			{
				d3Line.Width = value;
			}
		}

		public D3DocumentSimpleProfileLineDrawer(IRenderer renderer, D3ViewerData data, SimpleProfileLineCollection lines)
		{
			this.lines = lines;
			d3Line = new D3Line(renderer, data);
		}

		public override void Render()
		{
			SimpleProfileLine selectedLine = lines.SelectedLine;
			d3Line.Color = Color;
			List<SimpleProfileLine> list = new List<SimpleProfileLine>();
			foreach (SimpleProfileLine line in lines.Lines)
			{
				if (line != selectedLine && !list.Contains(line))
				{
					d3Line.Roi = new LineRoi(line.Location.Start, line.Location.End);
					d3Line.Render();
				}
			}
			if (selectedLine != null)
			{
				// The color switches only here, so the loop above draws all unselected lines in
				// Color.
				d3Line.Color = SelectedColor;
				d3Line.Roi = new LineRoi(selectedLine.Location.Start, selectedLine.Location.End);
				d3Line.Render();
			}
		}
	}
}
