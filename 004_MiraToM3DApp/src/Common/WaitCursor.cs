/*
 * Shows the wait cursor for the life of a using block and restores the earlier cursor on Dispose,
 * unless another cursor was set meanwhile.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common
{
	internal class WaitCursor : IDisposable
	{
		Cursor oldCursor;

		public WaitCursor()
		{
			if (Cursor.Current != Cursors.WaitCursor)
			{
				oldCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
			}
		}

		public void Dispose()
		{
			if (oldCursor != null)
			{
				if (Cursor.Current == Cursors.WaitCursor)
				{
					Cursor.Current = oldCursor;
				}
				oldCursor = null;
			}
		}
	}
	
}
