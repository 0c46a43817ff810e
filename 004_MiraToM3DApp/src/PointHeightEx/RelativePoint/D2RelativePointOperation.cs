/*
 * Handles mouse input in the 2D relative-point view, giving snapping onto height-measurement
 * points first priority, then result-label dragging, then magnify operations. It also shows one
 * extra point marker, whose position is set through RelativePoint. Every handler except the wheel
 * suspends rendering while it runs and resumes it in finally, so changes made by the
 * sub-operations show up when the handler ends. Initialize must run before any input so that the
 * marker is in the model manager and the label and snapping operations are set up. Dispose calls
 * Uninitialize only if Initialize has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	/// <summary>
	/// PointHeightExの２次元ビューのコントロールに対する操作を定義するクラス
	/// </summary>
	class D2RelativePointOperation : ID2PointHeightExOperation
	{
		const int Near = 5;

		D2ViewerCtrl d2Control;
        ID2ViewerControlRenderer renderer;
		D2MagnifyOperation magnifyOperation;
		MeasurementResultTextOperation resultTextOperation;
		HeightMeasurementPointSnapping operationSnapping;
		D2HeightMeasurementPosDrawer point;
		ResultCollection results;

		bool initaialized;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="_d2Control"></param>
		/// <param name="_renderer"></param>
		/// <param name="_resultTextOperation"></param>
		public D2RelativePointOperation(
			D2ViewerCtrl _d2Control, 
			ID2ViewerControlRenderer _renderer, 
			MeasurementResultTextOperation _resultTextOperation,
			ResultCollection _results)
		{
			d2Control = _d2Control;
            renderer = _renderer;
			resultTextOperation = _resultTextOperation;

			magnifyOperation = M3DFactory.Instance.CreateD2MagnifyOperation(_d2Control);

			// The marker starts hidden and becomes visible only once RelativePoint is given a
			// value.
			point = new D2HeightMeasurementPosDrawer();
			point.Enabled = false;

			results = _results;
			// The snapping helper shares the same results collection, so a point it snaps to can
			// be made the selected result in MouseDownOnModel.
			operationSnapping = new HeightMeasurementPointSnapping(d2Control, renderer, results);
			operationSnapping.Enabled = true;
		}

		#region IDisposable メンバ
		/// <summary>
		/// 
		/// </summary>
		public void Dispose()
		{
			if (initaialized)
			{
				Uninitialize();
			}
			magnifyOperation.Dispose();
			magnifyOperation = null;
		}
		#endregion

		#region ID2PointHeightExOperation メンバ

		/// <summary>
		/// 
		/// </summary>
		public PointD? RelativePoint
		{
			set
			{
				// A null value hides the marker but keeps its last position.
				if (value.HasValue)
				{
					this.point.Point = value.Value;
					this.point.Enabled = true;
				}
				else
				{
					this.point.Enabled = false;
				}
			}
		}
		/// <summary>
		/// スナッピング
		/// </summary>
		public bool Snapping
		{
			get { return operationSnapping.Enabled; }
			set { operationSnapping.Enabled = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public void Initialize()
		{
			resultTextOperation.Initialize(renderer);
			// The marker is hidden again on each Initialize, so a point set before an earlier
			// Uninitialize does not reappear until RelativePoint is set again.
			this.point.Enabled = false;
			d2Control.InnerControl.D2ModelManager.Add(point);

			operationSnapping.Initialize();
			initaialized = true;
		}
		/// <summary>
		/// 
		/// </summary>
		public void Uninitialize()
		{
			operationSnapping.Uninitialize();

			resultTextOperation.Uninitialize();
			this.d2Control.InnerControl.D2ModelManager.Remove(point);
			initaialized = false;
		}
		#endregion

		/// <summary>
		/// 描画設定
		/// </summary>
		/// <param name="relativePointDrawing"></param>
		/// <param name="basePointDrawing"></param>
		public void SetDrawingSetting(PointDrawingSetting relativePointDrawing, PointDrawingSetting basePointDrawing)
		{
			this.point.SetDrawing(relativePointDrawing);
			// The base setting is cloned before it is enlarged, so the caller's object keeps its
			// own size. For a base size of 14, the snapping target is drawn at 16.
			PointDrawingSetting targetPointDrawing = basePointDrawing.Clone();
			targetPointDrawing.Size += 2;
			operationSnapping.TargetPointDrawingSetting = targetPointDrawing;
		}

		/// <summary>
		/// マウスダウン時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseDownOnModel(object sender, D2MouseEventArgs e)
		{
			object lockObj = SuspendRender();
			try
			{
				// A successful snap overrides everything else: it selects the snapped result, and
				// the press is not passed on to labels or magnify.
				if (operationSnapping.Snap(e.Location))
				{//スナッピヤ
					results.SelectedResult = operationSnapping.SnappingResult;
					return;
				}
				if (resultTextOperation.MouseDown(sender, e))
				{
					return;
				}
				magnifyOperation.MouseDownOnModel(sender, e);
			}
			finally
			{
				ResumRender(lockObj);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseUpOnModel(object sender, D2MouseEventArgs e)
		{
			object lockObj = SuspendRender();
			try
			{
				// A release ends a magnify drag if one is active; otherwise it goes to the label
				// operation.
				if (magnifyOperation.IsDragging)
				{//拡大操作
					magnifyOperation.MouseUpOnModel(sender, e);
				}
				else
				{//計測結果の文字操作
					resultTextOperation.MouseUp(sender, e);
				}

			}
			finally
			{
				ResumRender(lockObj);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
		{
			object lockObj = SuspendRender();
			try
			{
				// Snapping is tried only when neither a label drag nor a magnify drag is in
				// progress, so a nearby point cannot take over a drag that is already running.
				if (!resultTextOperation.IsOperating && !magnifyOperation.IsDragging)
				{
					if (operationSnapping.Snap(e.Location))
					{//スナッピヤ
						return;
					}
				}
				if (resultTextOperation.MouseMove(sender, e))
				{//テキスト移動操作中
					return;
				}
				magnifyOperation.MouseMoveOnModel(sender, e);

				if (magnifyOperation.IsDragging)
				{//拡大操作中
					CancelSuspendRender(lockObj);
				}
			}
			finally
			{
				ResumRender(lockObj);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
		{
			// The wheel goes only to magnify and is not wrapped in a render suspension.
			magnifyOperation.MouseWheelOnModel(sender, e);
		}

		#region MouseAndKeys

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseEnterOnModel(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseLeaveOnModel(object sender, EventArgs e)
		{
		}

		#endregion
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private object SuspendRender()
		{
			// A new object on each call identifies this suspension, so the matching resume or
			// cancel must be given the same object.
			object lockObj = new object();
            if (renderer != null)
            {
                renderer.SuspendRender(lockObj);
			}
			return lockObj;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="lockObj"></param>
		private void ResumRender(object lockObj)
		{
            if (renderer != null)
            {
                renderer.ResumeRender(lockObj);
            }
            else
            {
				// With no renderer there is no suspension to end, so the control is rendered
				// directly at the end of each handler.
				d2Control.Render();
			}
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="lockObj"></param>
		private void CancelSuspendRender(object lockObj)
		{
			if (renderer != null)
			{
				renderer.CancelSuspend(lockObj);
			}
		}
	}
}
