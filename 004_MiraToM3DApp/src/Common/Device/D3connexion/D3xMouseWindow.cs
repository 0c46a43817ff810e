/*
 * Holds a flag and a float scale for each of six axes, laid out sequentially with Pack = 1 for
 * native exchange.
 */
using System.Runtime.InteropServices;
using MiraTo.M3DApp.Common.Forms;


namespace MiraTo.M3DApp.Common.Device.D3connexion
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]  
	public struct D3xMouseAxisState
	{
		/// <summary>
		/// By default a bool field marshals as a 4-byte Win32 BOOL, so one axis state is 8 bytes
		/// natively and the six-axis struct is 48.
		/// </summary>
		public bool Active; // true:状態変化  false:ノイズ状態

		public float Scale;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct D3xMouseAxesState
	{
		public D3xMouseAxisState Tx; // x軸方向の並進

		public D3xMouseAxisState Ty; // y軸方向の並進

		public D3xMouseAxisState Tz; // z軸方向の並進

		public D3xMouseAxisState Rx; // x軸方向の回転

		public D3xMouseAxisState Ry; // y軸方向の回転

		public D3xMouseAxisState Rz; // z軸方向の回転
	}
}
