/*
 * Acts as the single ValnoTec tool seen by the profile chart and passes its work to one of two
 * sub-tools, the VSI tools or the valve tools, chosen by the method command's selected value. Both
 * sub-tools are built once in the constructor and live as long as this tool; only currentTool
 * changes. Initialize subscribes to the method command and starts the selected sub-tool. Each
 * command execution stops the running sub-tool and starts the newly selected one, and Uninitialize
 * reverses both. The current profile result is cached here so every switch hands it to the new
 * sub-tool.
 */
using System;
using System.Collections.Generic;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend.ValnoTec.VSI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using Valve = MiraTo.M3DApp.Profile.Extend.ValnoTec.Valve;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{
	internal class ExtendValnoTecTool : ExtendProfileToolBase
	{
		private readonly D3MeasurementDocument document;
		private readonly ExtendValnoTecCommandSet commands;

		/// <summary>
		/// Null until Initialize picks a sub-tool and again after Uninitialize.
		/// </summary>
		private IExtendValnoTecTool currentTool;
		private readonly ExtendValnoTecVsiTools vsiTool;
		private readonly Valve.ExtendValnoTecValveTools valveTool;

		private readonly ProfileChartOperator chartOperator;
		private readonly IProfileChartControl profileChartControl;

		private ProfileResult currentProfileResult;

		public ExtendValnoTecTool(D3MeasurementDocument _document, ExtendValnoTecCommandSet _commands,
		                       ExtendProfileMouseOperation _extendOperation,
		                       ExtendProfileSelectResultOperation _selectResultOperation,
		                       ProfileChartOperator _chartOperator, IProfileChartControl _profileChartControl, ExtendProfileMeasurementFigureManager _figureManager,ExtendValnoTecSettings _ownSettings)
		{
			document = _document;
			commands = _commands;

			chartOperator = _chartOperator;
			profileChartControl = _profileChartControl;

			// Each sub-tool gets its own part of the command set and of the settings, but both
			// share the document, operators, chart control and figure manager.
			vsiTool = new ExtendValnoTecVsiTools(_document, _commands.VsiCommands, _selectResultOperation, _extendOperation, _chartOperator,
		                       _profileChartControl, _figureManager, _ownSettings.VsiSettings);
			valveTool = new Valve.ExtendValnoTecValveTools(_document, _commands.ValveCommands, _selectResultOperation, _extendOperation, _chartOperator,
		                       _profileChartControl, _figureManager, _ownSettings.ValveSettings);

			// Sorts the shared figures by their results' numbers in the document's result
			// collection, in ascending order. For example, figures for results numbered 3, 1 and 2
			// end up in the order 1, 2, 3.
			_figureManager.Sort(new MeasurementFigureSortingComparer(_document.Results));
		}

		#region IProfileOptionChartTool メンバ

		public override ProfileResult CurrentProfileResult
		{
			get
			{
				return currentProfileResult;
			}
			set
			{
				currentProfileResult = value;
				// The value is stored even when no sub-tool is active, so Initialize or a later
				// method switch can pass it on.
				if(currentTool != null)
				{
					currentTool.CurrentProfileResult = value;
				}
			}
		}

		public override void Initialize()
		{
			base.Initialize();

			// Paired with the removal in Uninitialize, so the handler stays attached only while
			// the tool is initialized. Each Initialize needs one matching Uninitialize to avoid a
			// duplicate subscription.
			commands.MethodCommand.Execute += MethodCommand_Execute;

			switch((ExtendValnoTecMethods)commands.MethodCommand.SelectedValue)
			{
                case ExtendValnoTecMethods.Vsi:
					currentTool = vsiTool;
					break;
                case ExtendValnoTecMethods.valve:
					currentTool = valveTool;
					break;
			}
			// The cached result is handed over before the sub-tool's own Initialize runs.
			currentTool.CurrentProfileResult = currentProfileResult;
			currentTool.Initialize();
		}

		public override void Uninitialize()
		{
			commands.MethodCommand.Execute -= MethodCommand_Execute;

			// Only the active sub-tool is uninitialized. The other one was already stopped at the
			// last method switch, or was never started.
			currentTool.Uninitialize();
			currentTool = null;

			base.Uninitialize();
		}

		#endregion

		#region IExtendProfileTool メンバ
		public override void DrawChart(Graphics3D _g)
		{
			// Active comes from the base class, and nothing is drawn while the tool is inactive.
			if (Active)
			{
				currentTool.DrawChart(_g);
			}
		}
		#endregion

		private void MethodCommand_Execute(object sender, EventArgs e)
		{
			// The outgoing sub-tool is shut down before the new one is picked. If the same method
			// is selected again, that sub-tool is simply restarted.
			currentTool.Uninitialize();
			switch ((ExtendValnoTecMethods)commands.MethodCommand.SelectedValue)
			{
                case ExtendValnoTecMethods.Vsi:
					currentTool = vsiTool;
					break;
                case ExtendValnoTecMethods.valve:
					currentTool = valveTool;
					break;
			}
			if (currentTool == null)
			{
				return;
			}
			currentTool.CurrentProfileResult = currentProfileResult;
			currentTool.Initialize();
		}

		private class MeasurementFigureSortingComparer : IComparer<ExtendProfileMeasurementFigure>
		{
			private ResultCollection results;

			public MeasurementFigureSortingComparer(ResultCollection results)
			{
				this.results = results;
			}

			#region IComparer<ExtendProfileMeasurementFigure> メンバ

			/// <summary>
			/// Ordering rests only on GetNumber for each figure's result, so two figures of the
			/// same result compare as equal.
			/// </summary>
			public int Compare(ExtendProfileMeasurementFigure x, ExtendProfileMeasurementFigure y)
			{
				int ret;
				int nx = results.GetNumber(x.Result);
				int ny = results.GetNumber(y.Result);
				ret = nx.CompareTo(ny);
				return ret;
			}

			#endregion
		}
	}
}
