/*
 * Exposes a native window handle with events for its raw messages, which are passed by ref, and
 * for the creation and destruction of the handle.
 */
using System;
using MiraTo.M3DApp.Common.Forms;


namespace MiraTo.M3DApp.Common.Device.D3connexion
{
	internal interface ID3connexion3DMouseWindow
	{
		event WndProcEventHandler WindowMessage;
		event EventHandler HandleCreated;
		event EventHandler HandleDestroyed;

		IntPtr Handle { get; }
	}
}
