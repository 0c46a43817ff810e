/*
 * Moves the light source with the mouse: a left-button drag changes the light's position by
 * converting it to angles, shifting them and converting back. MouseDown arms the drag, each
 * MouseMove turns the pixel change since the previous event into angle steps applied to
 * ApplicationData.LightData, and MouseUp disarms it. Every handler does nothing while the control
 * is not Ready, and the wheel is ignored.
 */
using System;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.Utility;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// 光源関連のマウス操作を表すクラス
	/// </summary>
	public class LightControlOperation : ID3ViewerControlOperation
	{
		#region 定数

		// 回転の係数
		private static double RotateXRatio = 2.4;
		/// <summary>
		/// Both ratios multiply the pixel delta before it is divided by the control size, so a drag
		/// across the whole control changes an angle by 2.4.
		/// </summary>
		private static double RotateYRatio = 2.4;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="control">制御対象のコントロール</param>
		public LightControlOperation(ID3ViewerControl control)
		{
			m_isRotate = false;
			m_control = control;
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 全てのリソースを解放する。
		/// </summary>
		private void ReleaseResources()
		{
			// Drops the control reference; the handlers read m_control without a null check, so
			// they must not run after Dispose.
			m_control = null;
		}
		#endregion
		#region ID3ViewerControlOperationメンバ

		/// <summary>
		/// 操作を初期化する。
		/// </summary>
		public virtual void Initialize()
		{
			m_isRotate = false;
		}

		/// <summary>
		/// 操作を終了する。
		/// </summary>
		public virtual void Uninitialize()
		{
		}

		/// <summary>
		/// マウスボタンを押したときに呼び出される。
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">イベントデータ</param>
		public virtual void MouseDown(object sender, MouseEventArgs e)
		{
			// The previous point is recorded for any button, but only the left button turns on
			// rotation.
			if (m_control.Ready)
			{
				m_startX = e.X;
				m_startY = e.Y;
				m_oldX = e.X;
				m_oldY = e.Y;

				if (e.Button == MouseButtons.Left)
				{
					m_isRotate = true;
				}
			}
		}

		/// <summary>
		/// マウスボタンを離したときに呼び出される。
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">イベントデータ</param>
		public virtual void MouseUp(object sender, MouseEventArgs e)
		{
			if (m_control.Ready)
			{
				// Releasing any button ends rotation.
				m_isRotate = false;
			}
		}

		/// <summary>
		/// マウスポインタを移動したときに呼び出される。
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">イベントデータ</param>
		public virtual void MouseMove(object sender, MouseEventArgs e)
		{
			if (m_control.Ready)
			{
				Control senderCtrl = (Control)sender;
				Point3D angle;
				double rotAngleX;
				double rotAngleY;
				int distX;
				int distY;
				double tmpDist1;
				double tmpDist2;

				// Deltas are measured from the previous event, not from the press point.
				distX = e.X - m_oldX;
				distY = e.Y - m_oldY;

				if (m_isRotate)
				{
					// Example: on a 480x480 control, moving 100 pixels right adds 2.4*100/480 =
					// 0.5 to angle.Y, and moving 100 pixels down subtracts 0.5 from angle.X; the
					// sign flip makes an upward drag increase angle.X.
					tmpDist2 = RotateXRatio * distX;
					rotAngleX = tmpDist2 / senderCtrl.Width;
					tmpDist1 = RotateYRatio * distY;
					rotAngleY = -(tmpDist1 / senderCtrl.Height);

					Point3D srcPos = new Point3D(
						this.m_control.D3ViewerData.ApplicationData.LightData.X,
						this.m_control.D3ViewerData.ApplicationData.LightData.Y,
						this.m_control.D3ViewerData.ApplicationData.LightData.Z);

					// The current light position is turned into angles, the steps are added, and
					// AngleToPosition turns the result back into the position passed to
					// SetPosition.
					angle = D3Utility.PositionToAngle(srcPos);
					angle.Y = angle.Y + rotAngleX;
					angle.X = angle.X + rotAngleY;

					Point3D dstPos = D3Utility.AngleToPosition(angle.X, angle.Y, angle.Z);

					this.m_control.D3ViewerData.ApplicationData.LightData.SetPosition(
						dstPos.X,
						dstPos.Y,
						dstPos.Z);
				}

				// Updated on every move, rotating or not, so each delta covers only the distance
				// since the last event.
				m_oldX = e.X;
				m_oldY = e.Y;
			}
		}

		/// <summary>
		/// マウスホイールを回転したときに呼び出される。
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">イベントデータ</param>
		public virtual void MouseWheel(object sender, MouseEventArgs e)
		{
		}

		#endregion

		#region メンバ変数

		private ID3ViewerControl m_control;

		private int m_startX;
		private int m_startY;

		private int m_oldX;
		private int m_oldY;

		private bool m_isRotate;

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
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if(disposing)
			{
				this.ReleaseResources();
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
			System.GC.SuppressFinalize(this);
		}

		#endregion
	}
}
