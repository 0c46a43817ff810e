/*
 * Routes mouse input in the 3D viewer to one of three handlers: the movable result text, the
 * profile slicer line, or the general view operation. Each handler acts only when the ones before
 * it have not claimed the gesture. It also re-raises the slicer line's start, progress, finish and
 * cancel events with itself as sender. Between Initialize and Uninitialize, it handles resize,
 * view changes and intensity-statistics changes by redrawing the profile mark. Dispose tears down
 * the slicer line and the view operation.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
	internal class D3SimpleProfileLineOperation : ID3ViewerControlOperation, IDisposable
	{
		private ID3ViewerControl control;

		private D3ViewerControlRenderer renderer;

		private D3SimpleProfileLine d3Line;

		private ID3ViewerControlOperation controlOperation;

		private MeasurementResultTextOperation resultTextOperation;

		public ProfileLineRoi SlicerLocation => d3Line.Location;

		public int SlicerAlpha
		{
			set
			{
				d3Line.Alpha = value;
			}
		}

		public System.Drawing.Color SlicerColor
		{
			set
			{
				d3Line.Color = value;
			}
		}

		public bool SlicerVisible
		{
			get
			{
				return d3Line.Visible;
			}
			set
			{
				d3Line.Visible = value;
			}
		}

		public bool EnabledSlicerMove
		{
			get
			{
				return d3Line.EnabledMouseMove;
			}
			set
			{
				d3Line.EnabledMouseMove = value;
			}
		}

		public SimpleProfileLineEditMode Mode
		{
			get
			{
				return d3Line.Mode;
			}
			set
			{
				d3Line.Mode = value;
			}
		}

		public bool ProfileMark
		{
			set
			{
				d3Line.ProfileMark = value;
			}
		}

		public int ProfileMarkSize
		{
			get
			{
				return d3Line.ProfileMarkSize;
			}
			set
			{
				d3Line.ProfileMarkSize = value;
			}
		}

		public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperationStarted;

		public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperating;

		public event EventHandler<SimpleProfileLineOperationEventArgs> ProfileLineOperationFinished;

		public event EventHandler ProfileLineOperationCancelled;

		public D3SimpleProfileLineOperation(D3ViewerControl _control, D3ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation, SimpleProfileLineVerticalCursorCollection _verticalCursors, SimpleProfileLineHorizontalCursorCollection _horizontalCursors)
		{
			control = _control;
			renderer = _renderer;
			d3Line = new D3SimpleProfileLine(control, renderer, _verticalCursors, _horizontalCursors);
			// The view operation comes from the shared factory and gets mouse input only while no
			// part of the slicer line is moving.
			controlOperation = M3DFactory.Instance.CreateD3ViewOperation(_control);
			resultTextOperation = _resultTextOperation;
		}

		/// <summary>
		/// Only the slicer line's handlers are removed here; the control, view and application-data
		/// handlers are removed only by Uninitialize. After this the fields are null, so any later
		/// call that uses them throws NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			d3Line.ProfileLineOperationStarted -= D3Line_ProfileLineOperationStarted;
			d3Line.ProfileLineOperationFinished -= D3Line_ProfileLineOperationFinished;
			d3Line.ProfileLineOperating -= D3Line_ProfileLineOperating;
			d3Line.ProfileLineOperationCancelled -= D3Line_ProfileLineOperationCancelled;
			d3Line.Dispose();
			d3Line = null;
			control = null;
			renderer = null;
			((IDisposable)controlOperation).Dispose();
			controlOperation = null;
		}

		public void DrawProfileLine()
		{
			// The mark is redrawn only when ProfileMark is on.
			if (d3Line.ProfileMark)
			{
				d3Line.DrawProfileMark();
			}
		}

		public void SetSlicerLocation(ProfileLineRoi profileLine)
		{
			d3Line.Location = profileLine;
		}

		/// <summary>
		/// Handlers are added on every call, so calling this twice without Uninitialize in between
		/// makes each event fire its handler twice.
		/// </summary>
		public void Initialize()
		{
			if (d3Line != null)
			{
				d3Line.Visible = true;
			}
			controlOperation.Initialize();
			resultTextOperation.Initialize(renderer);
			((Control)(object)control).Resize += d3Control_Resize;
			control.ModelView.Change += ModelView_Change;
			control.D3ViewerData.ApplicationData.Change += ApplicationData_Change;
			d3Line.ProfileLineOperationStarted += D3Line_ProfileLineOperationStarted;
			d3Line.ProfileLineOperationFinished += D3Line_ProfileLineOperationFinished;
			d3Line.ProfileLineOperating += D3Line_ProfileLineOperating;
			d3Line.ProfileLineOperationCancelled += D3Line_ProfileLineOperationCancelled;
		}

		public void Uninitialize()
		{
			if (d3Line != null)
			{
				d3Line.Visible = false;
			}
			controlOperation.Uninitialize();
			resultTextOperation.Uninitialize();
			((Control)(object)control).Resize -= d3Control_Resize;
			control.ModelView.Change -= ModelView_Change;
			control.D3ViewerData.ApplicationData.Change -= ApplicationData_Change;
			d3Line.ProfileLineOperationStarted -= D3Line_ProfileLineOperationStarted;
			d3Line.ProfileLineOperationFinished -= D3Line_ProfileLineOperationFinished;
			d3Line.ProfileLineOperating -= D3Line_ProfileLineOperating;
			d3Line.ProfileLineOperationCancelled -= D3Line_ProfileLineOperationCancelled;
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			// All mouse input is ignored until the control reports Ready.
			if (!control.Ready)
			{
				return;
			}
			// The result text is offered the press only when no slicer part is already moving. If
			// it claims the press by returning true, neither the line nor the view sees it.
			if (d3Line.MovingTarget == SimpleProfileLineMovingTarget.None && resultTextOperation.MouseDown(sender, e))
			{
				return;
			}
			d3Line.MouseDown(sender, e);
			// MovingTarget is read after the line handled the press, so a press that grabbed part
			// of the line is not also passed to the view.
			if (d3Line.MovingTarget == SimpleProfileLineMovingTarget.None)
			{
				controlOperation.MouseDown(sender, e);
			}
		}

		public void MouseUp(object sender, MouseEventArgs e)
		{
			if (!control.Ready)
			{
				return;
			}
			// While a result-text drag is under way, the release goes only to the text.
			if (resultTextOperation.IsOperating)
			{
				resultTextOperation.MouseUp(sender, e);
				return;
			}
			d3Line.MouseUp(sender, e);
			if (d3Line.MovingTarget == SimpleProfileLineMovingTarget.None)
			{
				controlOperation.MouseUp(sender, e);
				// After a release that did not end a line drag, the mark is redrawn when
				// ProfileMark is on.
				if (d3Line.ProfileMark)
				{
					d3Line.DrawProfileMark();
				}
			}
		}

		public void MouseMove(object sender, MouseEventArgs e)
		{
			if (!control.Ready)
			{
				return;
			}
			if (resultTextOperation.IsOperating)
			{
				// Rendering is suspended during the text move and resumed in finally, so an
				// exception cannot leave it suspended. The new object is the token that pairs
				// SuspendRender with ResumeRender.
				object lockObject = new object();
				try
				{
					renderer.SuspendRender(lockObject);
					resultTextOperation.MouseMove(sender, e);
				}
				finally
				{
					renderer.ResumeRender(lockObject);
				}
			}
			else
			{
				d3Line.MouseMove(sender, e);
				if (d3Line.MovingTarget == SimpleProfileLineMovingTarget.None)
				{
					controlOperation.MouseMove(sender, e);
				}
			}
		}

		public void MouseWheel(object sender, MouseEventArgs e)
		{
			// The wheel reaches the view only when the control is Ready and no slicer part is
			// moving.
			if (control.Ready && d3Line.MovingTarget == SimpleProfileLineMovingTarget.None)
			{
				controlOperation.MouseWheel(sender, e);
			}
		}

		/// <summary>
		/// This handler, the resize handler and the intensity-statistics handler all call
		/// DrawProfileMark without checking ProfileMark, unlike DrawProfileLine. Other
		/// application-data changes are ignored.
		/// </summary>
		private void ModelView_Change(object sender, EventArgs e)
		{
			if (d3Line != null)
			{
				d3Line.DrawProfileMark();
			}
		}

		private void ApplicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e)
		{
			if (e.ChangedData == D3ViewerApplicationChangedData.IntensityStatistics && d3Line != null)
			{
				d3Line.DrawProfileMark();
			}
		}

		private void D3Line_ProfileLineOperationCancelled(object sender, EventArgs e)
		{
			// The forwarding handlers raise the event with this as sender rather than the inner
			// line, and do nothing when there are no subscribers.
			this.ProfileLineOperationCancelled?.Invoke(this, e);
		}

		private void D3Line_ProfileLineOperating(object sender, SimpleProfileLineOperationEventArgs e)
		{
			this.ProfileLineOperating?.Invoke(this, e);
		}

		private void D3Line_ProfileLineOperationFinished(object sender, SimpleProfileLineOperationEventArgs e)
		{
			this.ProfileLineOperationFinished?.Invoke(this, e);
		}

		private void D3Line_ProfileLineOperationStarted(object sender, SimpleProfileLineOperationEventArgs e)
		{
			this.ProfileLineOperationStarted?.Invoke(this, e);
		}

		private void d3Control_Resize(object sender, EventArgs e)
		{
			if (d3Line != null)
			{
				d3Line.DrawProfileMark();
			}
		}
	}
}
