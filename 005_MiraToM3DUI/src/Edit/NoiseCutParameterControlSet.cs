/*
 * Groups the commands and controls for one noise-cut parameter. The caller supplies the value and
 * apply commands, a container control and a unit label; the set creates its own algorithm
 * selection. Its methods only toggle the container's enabled state and set the label text.
 */
using System.Windows.Forms;

using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit
{
	public class NoiseCutParameterControlSet
	{
		private readonly FunctionalValuedCommandComponent cmdValue;

		private readonly CheckedCommandComponent cmdApply;

		/// <summary>
		/// The set creates this itself, so each instance has its own selection, reachable through
		/// AlgorithmCommand.
		/// </summary>
		private readonly SelectedCommandComponent<NoiseCutAlgorithm> cmdUpperAlgorithm = new SelectedCommandComponent<NoiseCutAlgorithm>();

		private readonly Control paramControlContainer;

		private readonly Label unitLabel;


		public NoiseCutParameterControlSet(FunctionalValuedCommandComponent _valueCommand,
			CheckedCommandComponent _applyCommand, Control _paramControlContainer, Label _unitLabel)
		{
			this.cmdValue = _valueCommand;
			this.cmdApply = _applyCommand;
			this.paramControlContainer = _paramControlContainer;
			this.unitLabel = _unitLabel;
		}

		public FunctionalValuedCommandComponent ValueCommand
		{
			get { return this.cmdValue; }
		}

		public CheckedCommandComponent ApplyCommand
		{
			get { return this.cmdApply; }
		}

		public SelectedCommandComponent<NoiseCutAlgorithm> AlgorithmCommand
		{
			get { return this.cmdUpperAlgorithm; }
		}

		public void SetParameterEnabled(bool value)
		{
			// In WinForms, disabling the container also disables its child controls.
			this.paramControlContainer.Enabled = value;
		}

		public void SetUnitString(string unit)
		{
			this.unitLabel.Text = unit;
		}
	}
}
