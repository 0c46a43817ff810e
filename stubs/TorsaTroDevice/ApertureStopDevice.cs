// Stand-in for the microscope's COM server (TorsaTro), which is not had here: the Epi aperture
// stop, whose diameter step is changed by Increase and Decrease.
using TorsaTro;

namespace TorsaTroDevice
{
	/// <summary>
	/// Epi aperture stop. The step runs from 0 to MaxStep; SetApertureDefaults returns it to
	/// DefaultStep.
	/// </summary>
	public class ApertureStopDevice : Accessory, EpiApertureStop
	{
		public ApertureStopDevice(string name, int maxStep, int defaultStep) : base(name)
		{
			MaxStep = maxStep;
			DefaultStep = defaultStep;
			Step = defaultStep;
		}

		public int MaxStep { get; }

		public int DefaultStep { get; }

		public int Step { get; private set; }

		public void Increase()
		{
			SetStep(Step + 1);
		}

		public void Decrease()
		{
			SetStep(Step - 1);
		}

		public void SetApertureDefaults()
		{
			SetStep(DefaultStep);
		}

		/// <summary>Sets the step, kept within 0 to MaxStep.</summary>
		public void SetStep(int step)
		{
			Step = step < 0 ? 0 : step > MaxStep ? MaxStep : step;
			Report("step " + Step);
		}
	}
}
