/*
 * Handles a subclassed window's messages: WM_MOUSEWHEEL becomes a MouseWheel event on m_target,
 * and every message then goes on to m_orgWndProc.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.Win32API;

internal partial class MouseEventHooker
{
	private const int WM_MOUSEWHEEL = 0x020A;

	/// <summary>
	/// フックしたウインドウのメッセージ処理: ホイールのメッセージは MouseWheel に渡し (位置はウインドウ内の座標)、
	/// 全てのメッセージを本来の処理へ回します。
	/// </summary>
	private unsafe IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
	{
		if (msg == WM_MOUSEWHEEL && MouseWheel != null && m_target != null)
		{
			MouseButtons buttons;
			Keys keys;
			GetWheelKeyState(wParam, &buttons, &keys);
			// The lParam of WM_MOUSEWHEEL holds screen coordinates, so they are converted into the
			// client coordinates of m_target.
			Point position = m_target.PointToClient(GetWheelMousePosition(lParam));
			MouseWheel(m_target, new MouseEventArgsEx(buttons, keys, 0, position.X, position.Y, GetWheelDelta(wParam)));
		}
		return User32.CallWindowProcA(m_orgWndProc, hWnd, msg, wParam, lParam);
	}
}
