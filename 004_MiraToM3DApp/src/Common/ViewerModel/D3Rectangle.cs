/*
 * Draws a rectangle outline in the 3D viewer as four D3Line edges, one per side. Setting Rectangle
 * rebuilds each edge's LineRoi from the rectangle's sides. Color, width and enabled state are
 * written to all four lines and read back from the left one. Render draws the edges left, right,
 * top, bottom.
 */
using System;
using System.Drawing;

using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.M3DApp.Common.ViewerModel
{
	class D3Rectangle : ID3Model, IDisposable
	{
		Rectangle rect;
		D3Line left, right, top, bottom;

		public D3Rectangle(IRenderer _renderer, D3ViewerData _data)
		{
			this.left = new D3Line(_renderer, _data);
			this.right = new D3Line(_renderer, _data);
			this.top = new D3Line(_renderer, _data);
			this.bottom = new D3Line(_renderer, _data);
		}

		#region IDisposable メンバ

		/// <summary>
		/// Every line is set to null after disposal, so the properties and Render must not be used
		/// afterwards.
		/// </summary>
		public void Dispose()
		{
			left.Dispose();
			left = null;
			right.Dispose();
			right = null;
			top.Dispose();
			top = null;
			bottom.Dispose();
			bottom = null;
		}
		#endregion

		public Rectangle Rectangle
		{
			get { return rect; }
			set
			{
				rect = value;
				// Rectangle.Right and Bottom are X+Width and Y+Height, so (10,20,30,40) gives a
				// left edge from (10,20) to (10,60) and a right edge at x 40.
				left.Roi = new LineRoi(rect.Left, rect.Top, rect.Left, rect.Bottom);
				right.Roi = new LineRoi(rect.Right, rect.Top, rect.Right, rect.Bottom);
				top.Roi = new LineRoi(rect.Left, rect.Top, rect.Right, rect.Top);
				bottom.Roi = new LineRoi(rect.Left, rect.Bottom, rect.Right, rect.Bottom);
			}
		}

		public Color Color
		{
			get { return left.Color; }
			set
			{
				left.Color = right.Color = top.Color = bottom.Color = value;
			}
		}

		public float LineWidth
		{
			get { return left.Width; }
			set
			{
				left.Width = right.Width = top.Width = bottom.Width = value;
			}
		}

		public bool Enabled
		{
			get { return left.Enabled; }
			set
			{
				left.Enabled = right.Enabled = top.Enabled = bottom.Enabled = value;
			}
		}

		#region ID3Model メンバ

		public void Render()
		{
			left.Render();
			right.Render();
			top.Render();
			bottom.Render();
		}

		#endregion
	}
}
