/*
 * Wraps one selection command valued by SimpleProfileStepHighMethodIndex, left at its default
 * state.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.SimpleProfile
{
	public class SimpleProfileStepHighCommandSet
	{
		public SelectedCommandComponent<SimpleProfileStepHighMethodIndex> MethodCommand { get; } = new SelectedCommandComponent<SimpleProfileStepHighMethodIndex>();
	}
}
