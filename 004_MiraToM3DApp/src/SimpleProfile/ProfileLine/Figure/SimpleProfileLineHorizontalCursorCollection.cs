/*
 * Cursor collection for horizontal cursors, with no added behaviour.
 */
namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	internal class SimpleProfileLineHorizontalCursorCollection : SimpleProfileLineCursorCollection<SimpleProfileLineHorizontalCursor>
	{
	}
}
