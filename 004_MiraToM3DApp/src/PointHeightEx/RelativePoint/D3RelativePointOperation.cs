/*
 * Extends the 3D point-height input handling with a marker for the relative point, held in the
 * renderer's front models. The marker is added in Initialize before the base sets up its
 * operations, and removed in Uninitialize. It stays hidden until RelativePoint gets a value, and
 * its head color and size come from a point drawing setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	/// <summary>
	/// D3操作
	/// </summary>
	class D3RelativePointOperation : D3PointHeightExOperation
	{
		D3PointHeightExMark point;
		/// <summary>
		/// Kept here as well because the base class holds its control in a private field.
		/// </summary>
		D3ViewerControl d3Control;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="_d3Control"></param>
		/// <param name="_renderer"></param>
		/// <param name="_resultTextOperation"></param>
		public D3RelativePointOperation(D3ViewerControl _d3Control, ID3ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation)
			: base(_d3Control, _renderer, _resultTextOperation)
		{
			d3Control = _d3Control;
			point = new D3PointHeightExMark(_d3Control.D3ViewerData, _d3Control.Renderer);
			point.Enabled = false;
		}


		#region IDisposable メンバ
		/// <summary>
		/// 
		/// </summary>
		public override void Dispose()
		{
			// The base operations are released first, then the marker; the null check skips the
			// marker if it has already been released.
			base.Dispose();
			if (point != null)
			{
				point.Dispose();
				point = null;
			}

		}
		#endregion

		#region ID3ViewerControlOperation メンバ

		/// <summary>
		/// 
		/// </summary>
		public Point? RelativePoint
		{
			set
			{
				if (value.HasValue)
				{
					// The marker takes the integer X and Y of the given point.
					point.X = value.Value.X;
					point.Y = value.Value.Y;
					point.Enabled = true;
				}
				else
				{
					point.Enabled = false;
				}
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public override void Initialize()
		{
			point.Enabled = false;
			d3Control.Renderer.FrontModels.Add(point);
			base.Initialize();
		}
		/// <summary>
		/// 
		/// </summary>
		public override void Uninitialize()
		{
			d3Control.Renderer.FrontModels.Remove(point);
			base.Uninitialize();
		}
		#endregion

		/// <summary>
		/// 
		/// </summary>
		/// <param name="relativePointDrawing"></param>
		public void SetDrawingSetting(PointDrawingSetting relativePointDrawing)
		{
			// Only Color and Size map onto the marker; the setting's line width is not used here.
			this.point.HeadColor = relativePointDrawing.Color;
			this.point.HeadSize = relativePointDrawing.Size;
		}
	}
}
