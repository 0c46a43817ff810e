using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomCursors
{
    /// <summary>
    /// Cursors of the drag operations: an open glove over a draggable item and a gripping glove
    /// while dragging. The glove images are not in the sources, so the system hand and the
    /// size-all cursor stand in for them; each is one shared instance, so callers can compare a
    /// control's cursor with them.
    /// </summary>
    public static class M3DCursors
    {
        /// <summary>開いた手（ドラッグできる）</summary>
        public static readonly Cursor Glove = Cursors.Hand;

        /// <summary>掴んだ手（ドラッグ中）</summary>
        public static readonly Cursor GloveGrip = Cursors.SizeAll;
    }
}
