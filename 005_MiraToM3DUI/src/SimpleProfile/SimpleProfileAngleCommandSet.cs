/*
 * Wraps one selection command valued by SimpleProfileAngleMethodIndex, left at its default state.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.SimpleProfile
{
	public class SimpleProfileAngleCommandSet
	{
		public SelectedCommandComponent<SimpleProfileAngleMethodIndex> MethodCommand { get; } = new SelectedCommandComponent<SimpleProfileAngleMethodIndex>();
	}
}
