/*
 * Cursor collection for vertical cursors, with no added behaviour.
 */
namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	internal class SimpleProfileLineVerticalCursorCollection : SimpleProfileLineCursorCollection<SimpleProfileLineVerticalCursor>
	{
	}
}
