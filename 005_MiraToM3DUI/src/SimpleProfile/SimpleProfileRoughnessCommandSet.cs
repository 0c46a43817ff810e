/*
 * Bundles the roughness commands: a cutoff selection typed by ProfileRouchnessCutoffValue and two
 * independent checkable curve toggles, all left at their component defaults.
 */
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DUI.SimpleProfile
{
	public class SimpleProfileRoughnessCommandSet
	{
		public SelectedCommandComponent<ProfileRouchnessCutoffValue> CutoffCommand { get; } = new SelectedCommandComponent<ProfileRouchnessCutoffValue>();
		public CheckedCommandComponent ShowRoughnessCurveCommand { get; } = new CheckedCommandComponent();
		public CheckedCommandComponent ShowWavinessCurveCommand { get; } = new CheckedCommandComponent();
	}
}
