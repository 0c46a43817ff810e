/*
 * Wraps one selection command valued by SimpleProfileCircleMethodIndex, left at its default state.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.SimpleProfile
{
	public class SimpleProfileCircleCommandSet
	{
		public SelectedCommandComponent<SimpleProfileCircleMethodIndex> MethodCommand { get; } = new SelectedCommandComponent<SimpleProfileCircleMethodIndex>();
	}
}
