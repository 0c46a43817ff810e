/*
 * Subclasses a WinForms control's native window by swapping its window procedure with
 * SetWindowLongA, so window messages reach this object's WndProc first. The helpers decode
 * wheel-message parameters into buttons, modifier keys, delta and position. The hook is installed
 * at once if the control already has a handle, or otherwise on its HandleCreated event. When the
 * control is disposed, or Dispose is called, ReleaseHook raises Disposing, puts the original
 * window procedure back and detaches from the control.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.Win32API;
using System.Runtime.InteropServices;
using System.Drawing;

/// <summary>
/// MouseEventHookクラスを提供する。
/// </summary>
internal partial class MouseEventHooker : IDisposable
{
	#region コンストラクタ

	public MouseEventHooker(Control target)
	{
		m_target = target;

		m_hookedWndProc = null;

		if (!m_target.IsHandleCreated)
		{
			m_target.HandleCreated += new EventHandler(target_HandleCreated);
		}
		else
		{
			m_handle = m_target.Handle;
			this.Initialize();
		}

		// The control's disposal triggers this object's Dispose, so the hook does not outlive the
		// control.
		m_target.Disposed += new EventHandler(target_Disposed);
	}

	#endregion

	#region メソッド

	/// <summary>
	/// コントロールを解放する。
	/// </summary>
	private void ReleaseHook()
	{
		if (m_target != null)
		{
			// Removing with a new delegate instance works because delegates compare equal when
			// they point at the same method and target.
			m_target.Disposed -= new EventHandler(target_Disposed);
			m_target.HandleCreated -= new EventHandler(target_HandleCreated);

			if(Disposing != null)
			{
				Disposing(this, EventArgs.Empty);
			}

			// Only a hook that was installed is undone; if the handle never appeared, m_handle is
			// still zero and nothing is restored.
			if (m_handle != IntPtr.Zero)
			{
				// フックを解除する
				User32.SetWindowLongA(m_handle, User32.GWL_WNDPROC, m_orgWndProc);

				m_orgWndProc = IntPtr.Zero;
				m_hookedWndProc = null;
				m_handle = IntPtr.Zero;
			}

			// Clearing the target makes later calls skip everything, so Dispose can run more than
			// once.
			m_target = null;
		}
	}

	#endregion

	#region イベント

	/// <summary>
	/// コントロールが解放された際に、発生する。
	/// </summary>
	public event EventHandler Disposing;		// クラスが解放され時 (アンフック 時)

	/// <summary>
	/// マウスホイールを回転した際に、発生する。
	/// </summary>
	public event MouseEventHandlerEx MouseWheel;

	#endregion

	#region プロパティ

	/// <summary>
	/// フックを行う対象のコントロールを取得する。
	/// </summary>
	public Control Target
	{
		get
		{
			return m_target;
		}
	}

	#endregion

	#region privateメソッド

	/// <summary>
	/// フックする。
	/// </summary>
	private void Initialize()
	{
		// フックする

		m_hookedWndProc = new User32.WndProcDelegate(WndProc);
		// The delegate is kept in m_hookedWndProc so it stays reachable while native code may call
		// it; SetWindowLongA returns the previous procedure, which ReleaseHook puts back.
		this.m_orgWndProc = User32.SetWindowLongA(
								  m_handle,
								  User32.GWL_WNDPROC,
								  this.m_hookedWndProc);
	}

	/// <summary>
	/// コントロールが解放された際に、発生する。このイベントハンドラの中から、このオブジェクトを解放する。
	/// </summary>
	private void target_Disposed(object sender, EventArgs e)
	{
		if (this != null)
		{
			this.Dispose();
		}
	}

	/// <summary>
	/// コントロールのハンドルが作成された際に、発生する。
	/// </summary>
	private void target_HandleCreated(object sender, EventArgs e)
	{
		// The handler removes itself first, so a later HandleCreated does not hook a second time.
		m_target.HandleCreated -= new EventHandler(target_HandleCreated);

		m_handle = m_target.Handle;

		this.Initialize();
	}

	/// <summary>
	/// ホイールが回転されたときのキー情報を取得する。
	/// </summary>
	/// <param name="wParam"></param>
	/// <param name="mouseButtons"></param>
	/// <param name="keys"></param>
	private unsafe void GetWheelKeyState(IntPtr wParam, MouseButtons* mouseButtons, Keys* keys)
	{
		// Each MK_ flag set in wParam adds the matching MouseButtons or Keys flag, and both
		// results are written through the pointers as int values.
		int nMouseButtons = 0;

		if ((wParam.ToInt64() & User32.MK_LBUTTON) != 0)
			nMouseButtons |= (int)MouseButtons.Left;

		if ((wParam.ToInt64() & User32.MK_MBUTTON) != 0)
			nMouseButtons |= (int)MouseButtons.Middle;

		if ((wParam.ToInt64() & User32.MK_RBUTTON) != 0)
			nMouseButtons |= (int)MouseButtons.Right;

		if ((wParam.ToInt64() & User32.MK_XBUTTON1) != 0)
			nMouseButtons |= (int)MouseButtons.XButton1;

		if ((wParam.ToInt64() & User32.MK_XBUTTON2) != 0)
			nMouseButtons |= (int)MouseButtons.XButton2;

		int nKeys = 0;

		if ((wParam.ToInt64() & User32.MK_CONTROL) != 0)
			nKeys |= (int)Keys.Control;

		if ((wParam.ToInt64() & User32.MK_SHIFT) != 0)
			nKeys |= (int)Keys.Shift;

		*(int*)mouseButtons = nMouseButtons;
		*(int*)keys = nKeys;
	}

	private int GetWheelDelta(IntPtr wParam)
	{
		// The wheel delta is the signed high word of wParam: 0x00780000 gives 120, and a high word
		// of 0xFF88 gives -120.
		return (short)(wParam.ToInt64() >> 16);
	}

	private Point GetWheelMousePosition(IntPtr lParam)
	{
		// lParam holds x in the low 16 bits and y in the high 16 bits, each signed, so 0xFFF60014
		// gives (20, -10).
		Int64 pos = (Int32)lParam.ToInt64();
		Point point = new Point(
			(Int16)(pos & 0x0000FFFFL),
			(Int16)((pos & 0xFFFF0000L) >> 16));

		return point;
	}

	#endregion

	#region IDisposable メンバ

	///--------------------------------------------------
	///  <summary>
	///  このオブジェクトが使用しているすべてのリソースを解放する。
	///  </summary>
	///  <param name="disposing">
	///  マネージ リソースとアンマネージ リソースを解放するには true を指定する。
	///  アンマネージ リソースのみを解放するには false を指定する。
	///  </param>
	///--------------------------------------------------
	protected virtual void Dispose(
		[MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if(disposing)
		{
			this.ReleaseHook();
		}
	}

	///--------------------------------------------------
	///  <summary>
	///  アプリケーションが、プログラムで使用している
	///  アンマネージドリソースを解放するために呼び出す。
	///  </summary>
	///--------------------------------------------------
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	#endregion

	private Control m_target;					// オブジェクト参照

	private IntPtr m_handle;					// フック対象のウインドウのハンドル
	private IntPtr m_orgWndProc;				// 本来のイベント処理先を指すポインタ

	private User32.WndProcDelegate m_hookedWndProc;	// フックしてイベントを横取りする親クラスのイベント処理関数
}
