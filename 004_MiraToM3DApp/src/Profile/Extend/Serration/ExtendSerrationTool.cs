/*
 * Coordinates two serration sub-tools on the profile chart: a circle tool for the R method and a
 * depth tool for the other method. MethodCommand decides which one is active; only that tool is
 * initialized or drawn, and switching methods uninitializes one and initializes the other. The
 * current profile is forwarded to both tools regardless of the active method. A depth measurement
 * is added to the result collection and selected, and selecting a serration result otherwise
 * restores the depth tool's cursors from that result.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.Serration;
using MiraTo.M3DApp.Common.Forms;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
	internal class ExtendSerrationTool : ExtendProfileToolBase
    {
        /// <summary>
        /// The radius command's value is always passed to the circle tool in this unit.
        /// </summary>
        private const CalibrationUnit RadiusUnit = CalibrationUnit.mm;

        private ProfileResult currentProfileResult;

        private readonly ExtendSerrationCircleTool circleTool;
        private readonly ExtendSerrationDepthTool depthTool;

        private readonly ExtendSerrationCommandSet commands;
        private readonly ProfileChartOperator chartOperator;
        private readonly ResultCollection resultCollection;

		public ExtendSerrationTool(ExtendSerrationCommandSet _commands, ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation,
			IProfileChartControl _profileChartControl, ExtendProfileSetting _setting, ExtendProfileSelectResultOperation _selectResultOperation, ResultCollection _resultCollection)
        {
            commands = _commands;
            circleTool = new ExtendSerrationCircleTool(_chartOperator, _extendOperation, _profileChartControl, _setting, _selectResultOperation);
            // Seeds the circle tool's radius at construction; RValueCommand_Execute updates it
            // afterwards.
            circleTool.SetRadius((decimal)commands.RValueCommand.CalcValue, RadiusUnit);
            depthTool = new ExtendSerrationDepthTool(_profileChartControl.ChartControls.Chart, _profileChartControl.ProfileMeasurementControls);
            chartOperator = _chartOperator;
            resultCollection = _resultCollection;
        }

		/// <summary>
		/// Both sub-tools stay in sync with the profile, so switching methods does not need to pass
		/// it again.
		/// </summary>
		public override ProfileResult CurrentProfileResult
		{
			get { return currentProfileResult; }
            set
            {
				currentProfileResult = value;
                circleTool.CurrentProfileResult = value;
                depthTool.CurrentProfileResult = value;
            }
		}

        public override void Initialize()
        {
            base.Initialize();

            // Every handler attached here is detached in Uninitialize.
            commands.RValueCommand.Execute += RValueCommand_Execute;
            commands.MethodCommand.Execute += MethodCommand_Execute;
            commands.ResetRPositionCommand.Execute += ResetRPositionCommand_Execute;
            commands.MeasureDepthCommand.Execute += MeasureDepthCommand_Execute;
			resultCollection.SelectChanged += resultCollection_SelectChanged;

            if (commands.MethodCommand.SelectedValue == ExtendSerrationMeasurementMethod.R)
            {
                circleTool.Initialize();
            }
            else
            {
                depthTool.Initialize();
                // The as-cast passes null when the selection is not a serration result.
                depthTool.RestoreCursor(resultCollection.SelectedResult as ExtendSerration);
            }
        }

        public override void Uninitialize()
        {
            base.Uninitialize();
            
            commands.RValueCommand.Execute -= RValueCommand_Execute;
            commands.MethodCommand.Execute -= MethodCommand_Execute;
            commands.ResetRPositionCommand.Execute -= ResetRPositionCommand_Execute;
            commands.MeasureDepthCommand.Execute -= MeasureDepthCommand_Execute;
			resultCollection.SelectChanged -= resultCollection_SelectChanged;

            // This branch matches the one in Initialize only because MethodCommand_Execute swaps
            // the sub-tools whenever the method changes.
            if (commands.MethodCommand.SelectedValue == ExtendSerrationMeasurementMethod.R)
            {
                circleTool.Uninitialize();
            }
            else
            {
                depthTool.Uninitialize();
            }
        }

        /// <summary>
        /// Only the circle method draws here; the depth method adds nothing to this chart drawing.
        /// </summary>
        public override void DrawChart(Steema.TeeChart.Drawing.Graphics3D _g)
        {
            if (commands.MethodCommand.SelectedValue == ExtendSerrationMeasurementMethod.R)
            {
                circleTool.DrawChart(_g);
            }
        }

        /// <summary>
        /// Forwarded to the circle tool only, whichever method is active.
        /// </summary>
        public override void ChartViewInitialized()
        {
            circleTool.ChartViewInitialized();
        }


        #region Command

        private void RValueCommand_Execute(object sender, EventArgs e)
        {
            circleTool.SetRadius((decimal)commands.RValueCommand.CalcValue, RadiusUnit);
            chartOperator.Invalidate();
        }

        private void ResetRPositionCommand_Execute(object sender, EventArgs e)
        {
            circleTool.ResetPosition();
        }

        /// <summary>
        /// The old sub-tool is uninitialized before the new one is initialized, so their chart
        /// state is never active at the same time.
        /// </summary>
        private void MethodCommand_Execute(object sender, EventArgs e)
        {
            if (commands.MethodCommand.SelectedValue == ExtendSerrationMeasurementMethod.R)
            {
                depthTool.Uninitialize();
                circleTool.Initialize();
            }
            else
            {
                circleTool.Uninitialize();
                depthTool.Initialize();
                depthTool.RestoreCursor(resultCollection.SelectedResult as ExtendSerration);
            }
            chartOperator.Invalidate();
        }

        /// <summary>
        /// Does nothing when no profile is set.
        /// </summary>
        private void MeasureDepthCommand_Execute(object sender, EventArgs e)
        {
            if (currentProfileResult == null)
            {
                return;
            }

            ExtendSerration result = depthTool.Measure();
            // The handler is detached while the new result is added and selected, so the selection
            // change does not call RestoreCursor with the result just measured; it is attached
            // again afterwards.
            resultCollection.SelectChanged -= resultCollection_SelectChanged;
            resultCollection.Add(result);
            resultCollection.SelectedResult = result;
            resultCollection.SelectChanged += resultCollection_SelectChanged;
        }

        private void resultCollection_SelectChanged(object sender, EventArgs e)
        {
            // RestoreCursor receives null when the selection is not a serration result.
            ExtendSerration serration = resultCollection.SelectedResult as ExtendSerration;
            depthTool.RestoreCursor(serration);
        }

        #endregion
    }
}
