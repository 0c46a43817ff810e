/*
 * Routes mouse input in the 3D point-height view between draggable measurement-result labels and a
 * 3D view operation built by the factory for the given control. Labels get the first claim on a
 * press unless the view is rotating. Once a label operation is under way, its moves and release go
 * to the label and not to the view. Initialize must run before any input so that both
 * collaborators are set up against the renderer, and Uninitialize mirrors it.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.PointHeightEx
{
	/// <summary>
	/// D3制御
	/// </summary>
	class D3PointHeightExOperation : ID3PointHeightExOperation
	{
		D3ViewerControl d3Control;
		ID3ViewerControlRenderer renderer;
		ID3ViewOperation d3Operation;
		MeasurementResultTextOperation resultTextOperation;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="_d3Control"></param>
		/// <param name="_renderer"></param>
		/// <param name="_resultTextOperation"></param>
		public D3PointHeightExOperation(D3ViewerControl _d3Control, ID3ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation)
		{
			d3Control = _d3Control;
			renderer = _renderer;
			// The view operation is created here and not passed in, so this class owns it and
			// disposes it in Dispose; the control, renderer and label operation are only dropped.
			d3Operation = M3DFactory.Instance.CreateD3ViewOperation(d3Control);
			resultTextOperation = _resultTextOperation;
		}

		#region IDisposable メンバ

		/// <summary>
		/// 
		/// </summary>
		public virtual void Dispose()
		{
			d3Control = null;
			renderer = null;
			d3Operation.Dispose();
			d3Operation = null;

			resultTextOperation = null;
		}
		#endregion

		#region ID3ViewerControlOperation メンバ
		/// <summary>
		/// 
		/// </summary>
		public virtual void Initialize()
		{
			d3Operation.Initialize();
			resultTextOperation.Initialize(renderer);
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual void Uninitialize()
		{
			d3Operation.Uninitialize();
			resultTextOperation.Uninitialize();
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public virtual void MouseDown(object sender, MouseEventArgs e)
		{
			// During a rotation a press goes straight to the view, so a label under the cursor
			// cannot interrupt the rotation. Otherwise, a label that takes the press keeps the
			// view from seeing it.
			if(!d3Operation.IsInRotation)
			{//回転でない場合
				if (resultTextOperation.MouseDown(sender, e))
				{
					return;
				}
			}
			d3Operation.MouseDown(sender, e);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public virtual void MouseUp(object sender, MouseEventArgs e)
		{
			// The label operation started in MouseDown keeps the release. Only when no label
			// operation is in progress does the view receive BeginMouseUp followed by MouseUp.
			if (resultTextOperation.IsOperating)
			{
				resultTextOperation.MouseUp(sender, e);
			}
			else
			{
				d3Operation.BeginMouseUp(sender, e);
				d3Operation.MouseUp(sender, e);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public virtual void MouseMove(object sender, MouseEventArgs e)
		{
			if (resultTextOperation.IsOperating)
			{
				// Rendering is held with a fresh lock object while the label moves, and released
				// in finally, so an exception during the move still lets rendering resume.
				object lockObj = new object();
				renderer.SuspendRender(lockObj);
				try
				{
					resultTextOperation.MouseMove(sender, e);
				}
				finally
				{
					renderer.ResumeRender(lockObj);
				}
			}
			else
			{
				d3Operation.MouseMove(sender, e);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public virtual void MouseWheel(object sender, MouseEventArgs e)
		{
			d3Operation.MouseWheel(sender, e);
		}
		#endregion
	}

}
