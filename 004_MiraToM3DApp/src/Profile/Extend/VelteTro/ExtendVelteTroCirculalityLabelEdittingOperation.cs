/*
 * Lets the user drag the circularity label of a VelteTro result on the profile chart. It checks
 * that the result belongs to the profile line currently shown and builds the label text from the
 * circularity value. Hit-testing and drag handling go to a shared
 * ExtendCircleLabelEdittingOperationCore. Between Initialize and Uninitialize the core's drag
 * start and end events are re-raised from this object, and the chart is invalidated after each
 * move so the label repaints.
 */
using System;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using System.Windows.Forms;
using System.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
	class ExtendVelteTroCirculalityLabelEdittingOperation : IExtendProfileLabelEdittingOperation
	{
		#region Variables & Properties

		private readonly D3MeasurementDocument document;
		private readonly ProfileChartOperator chartOperator;

		private ProfileResult currentProfileResult;
		/// <summary>
		/// The profile line must reach both this object and the core, because both filter results
		/// by it.
		/// </summary>
		public ProfileResult CurrentProfileResult { set { currentProfileResult = value; core.CurrentProfileResult = value; } }

		private ExtendCircleLabelEdittingOperationCore core;
		public Font LabelFont { set { core.LabelFont = value; } }

		#endregion

		public ExtendVelteTroCirculalityLabelEdittingOperation(D3MeasurementDocument _document, ProfileChartOperator _chartOperator, ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
		{
			this.document = _document;
			this.chartOperator = _chartOperator;
			// The core does the hit-testing and dragging; this class supplies the text, the circle
			// geometry and the label point.
			this.core = new ExtendCircleLabelEdittingOperationCore(_document, _chartControl, _selectResultOperation);
		}

		#region Methods

		public event EventHandler BeginDrag;
		public event EventHandler EndDrag;

		public void Initialize()
		{
			core.Initialize();

			// Uninitialize removes these same handlers; delegate equality lets a new EventHandler
			// on the same method detach the one added here.
			core.BeginDrag += new EventHandler(core_BeginDrag);
			core.EndDrag += new EventHandler(core_EndDrag);
		}

		public void Uninitialize()
		{
			core.Uninitialize();

			core.BeginDrag -= new EventHandler(core_BeginDrag);
			core.EndDrag -= new EventHandler(core_EndDrag);
		}

		public bool MouseDown(IMeasurementResult _result, MouseEventArgs _e)
		{
			// The cast throws for results that are not IExtendVelteTroCirculality, so callers are
			// expected to check IsOperateTarget first.
			IExtendVelteTroCirculality extendCircle = (IExtendVelteTroCirculality)_result;
			// A press on a result measured on another profile line is left unhandled.
			if (!extendCircle.SourceProfile.IsSameProfileLine(currentProfileResult))
			{
				return false;
			}

			String measureString = ExtendProfileUtility.GetMeasurementString(extendCircle.Circulality);

			return core.MouseDown(measureString, extendCircle.LabelPoint, _result, _e);
		}

		public bool MouseUp(object _sender, MouseEventArgs _e)
		{
			return core.MouseUp(_sender, _e);
		}

		public bool MouseMoveOnDragging(MouseEventArgs _e, ref Cursor _cursor)
		{
			if (!core.IsDrag)
			{
				return false;
			}

			// During a drag the target is the document's selected result, not a result passed in
			// by the caller.
			IMeasurementResult seletedResult = document.Results.SelectedResult;
			if ((seletedResult is IExtendVelteTroCirculality) == false)
			{
				return false;
			}

			IExtendVelteTroCirculality extendCircle = (IExtendVelteTroCirculality)seletedResult;
			if (!extendCircle.SourceProfile.IsSameProfileLine(currentProfileResult))
			{
				return false;
			}

			try
			{
				PointF resultPoint = extendCircle.LabelPoint;
				String str = ExtendProfileUtility.GetMeasurementString(extendCircle.Circulality);
				// The core receives the circle's center, outer radius and unit along with the
				// label text; the new label point is written back only when the core returns true.
				bool b = core.MouseMoveOnDragging(extendCircle.Center, extendCircle.OutsideRadius, str, _e, extendCircle.Unit, ref resultPoint, ref _cursor);
				if (b)
				{
					extendCircle.LabelPoint = resultPoint;
				}

				return b;
			}
			finally
			{
				// Runs on every path past the checks above, including when the core throws, so the
				// chart always repaints after a drag step.
				chartOperator.Invalidate();
			}
		}

		public bool MouseMove(IMeasurementResult _result, MouseEventArgs _e, ref Cursor _cursor)
		{
			IExtendVelteTroCirculality extendCircle = (IExtendVelteTroCirculality)_result;
			if (!extendCircle.SourceProfile.IsSameProfileLine(currentProfileResult))
			{
				return false;
			}

			try
			{
				String str = ExtendProfileUtility.GetMeasurementString(extendCircle.Circulality);
				// Hover handling; the core may change the mouse cursor through the ref argument.
				return core.MouseMove(extendCircle, str, extendCircle.LabelPoint, _e, ref _cursor);
			}
			finally
			{
				chartOperator.Invalidate();
			}
		}

		public bool IsOperateTarget(IMeasurementResult result)
		{
			return (result is IExtendVelteTroCirculality);
		}

		private void core_BeginDrag(object sender, EventArgs e)
		{
			if (BeginDrag != null)
			{
				// Re-raised with this object as sender, so listeners see the operation they
				// registered rather than the core.
				BeginDrag(this, EventArgs.Empty);
			}
		}

		private void core_EndDrag(object sender, EventArgs e)
		{
			if (EndDrag != null)
			{
				EndDrag(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
