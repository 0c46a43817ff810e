/*
 * Groups two checkable height commands; AutoFollow starts checked while WithoutSectionData keeps
 * its default.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.SimpleProfile
{
	public class SimpleProfileHeightCommandSet
	{
		public CheckedCommandComponent WithoutSectionData { get; } = new CheckedCommandComponent();
		public CheckedCommandComponent AutoFollow { get; } = new CheckedCommandComponent { Checked = true };
	}
}
