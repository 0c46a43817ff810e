/*
 * Exposes one plain comparison command component as a public field.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.SimpleProfile
{
	public class SimpleProfileComparisonCommandSet
	{
		public CommandComponent RegisterBaseCurve = new CommandComponent();
	}
}
