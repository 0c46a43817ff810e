/*
 * Turns mouse input on the 3D panel into changes of the control's ModelView. Left drag rotates,
 * right drag translates, moving with Shift held and no button armed zooms, and the wheel moves the
 * view along Z within limits. A left drag released after a fast flick keeps the model spinning:
 * MouseUp stores per-tick angles, and a 50 ms timer created by Initialize and stopped by
 * Uninitialize applies them until the next left press clears them. All handlers act only while the
 * control is Ready.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.Win32API;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// Omronが提供する共通の3次元合成パネルマウス操作を表すクラス
	/// </summary>
	public class OmronD3Operation : ID3ViewerControlOperation
	{
		#region 定数

		// タイマー間隔(msec)
		private static int TimerInterval = 50;

		// 回転の係数
		private static double RotateXRatio = 2.4;
		private static double RotateYRatio = 2.4;

		// 連続して回転させる時の判定幅
		private static int ContinueRotateLength = 110;

		// 連続回転の係数
		private static double ContinueRotateXRatio = 0.6;
		private static double ContinueRotateYRatio = 0.6;

		// 平行移動の係数
		private static double TranslateXRatio = 2f;
		private static double TranslateYRatio = 2f;

		// 移動距離係数
		private static double MoveScaleRatio = 3f;

		// ホイールの回転の係数
		private static double WheelScaleRatio = 0.001;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="control">対象のコントロール</param>
		public OmronD3Operation(ID3ViewerControl control)
		{
			m_angleX = 0;
			m_angleY = 0;
			m_isRotate = false;
			m_control = control;
			m_rotateAxis = D3RotateAxis.Free;
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 全てのリソースを解放する。
		/// </summary>
		private void ReleaseResources()
		{
			m_control = null;

			if (m_timRotate != null)
			{
				m_timRotate.Dispose();
				m_timRotate = null;
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 回転軸を取得または設定する。
		/// </summary>
		public D3RotateAxis RotateAxis
		{
			get
			{
				return m_rotateAxis;
			}
			set
			{
				m_rotateAxis = value;
			}
		}

		#endregion

		#region ID3ViewerControlOperationメンバ

		/// <summary>
		/// コントロールのタイマーを制御する。
		/// </summary>
		public virtual void Initialize()
		{
			m_angleX = 0;
			m_angleY = 0;

			m_isRotate = false;
			m_isTranslate = false;

			// タイマー生成（連続回転用）

			m_timRotate = new Timer();
			// The timer starts enabled and ticks every 50 ms from here on; until a flick sets the
			// angles, each tick only resets ptBase.
			m_timRotate.Interval = 50;
			m_timRotate.Enabled = true;
			m_timRotate.Tick += new EventHandler(timRotate_Tick);
		}

		/// <summary>
		/// コントロールのタイマーを停止する。
		/// </summary>
		public virtual void Uninitialize()
		{
			// Requires Initialize to have run, since m_timRotate is created there.
			m_timRotate.Enabled = false;
			m_timRotate.Tick -= new EventHandler(timRotate_Tick);
		}

		/// <summary>
		/// マウスボタンを押したときに呼び出される。
		/// </summary>
		/// <param name="sender">イベント発行元</param>
		/// <param name="e">イベントデータ</param>
		public virtual void MouseDown(object sender, MouseEventArgs e)
		{
			if (m_control.Ready)
			{
				// ptBase is in screen coordinates and feeds the flick test in MouseUp, while
				// m_oldX and m_oldY are client coordinates for the drag deltas in MouseMove.
				ptBase = Control.MousePosition;

				m_oldX = e.X;
				m_oldY = e.Y;

				if (e.Button == MouseButtons.Left)
				{
					// Clearing the angles stops any spin left from an earlier flick before a new
					// left drag.
					m_angleX = 0.0;
					m_angleY = 0.0;
					m_isRotate = true;
				}
				else if (e.Button == MouseButtons.Right)
				{
					m_isTranslate = true;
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
				// 連続回転用の処理
				if (m_isRotate)
				{
					int ptOnScreenX;
					int ptOnScreenY;
					Point ptOnScreen;
					double tmpDist1;
					double tmpDist2;

					// 移動距離を求める
					ptOnScreenX = Control.MousePosition.X - ptBase.X;
					// Because every timer tick resets ptBase to the pointer, this distance covers
					// only the motion since the last tick, so only a fast flick crosses
					// ContinueRotateLength.
					ptOnScreen = Control.MousePosition;
					ptOnScreenY = ptOnScreen.Y - ptBase.Y;

					// 移動距離が一定値以上なら処理
					if (Math.Abs(ptOnScreenX) > ContinueRotateLength
					 || Math.Abs(ptOnScreenY) > ContinueRotateLength)
					{
						int controlWidth;
						int controlHeigh;
						Control senderCtrl;

						senderCtrl = (Control)sender;
						controlWidth = senderCtrl.Width;
						controlHeigh = senderCtrl.Height;

						// セットする値はCD3Control::RotateModel()を参考
						tmpDist2 = ContinueRotateXRatio * ptOnScreenX;
						// Example: a 150 pixel move right on a 600 pixel wide control gives
						// m_angleX = 0.6*150/600 = 0.15, which each tick applies as the second
						// argument of Rotate, the same slot horizontal drags use in MouseMove.
						m_angleX = tmpDist2 / controlWidth;
						tmpDist1 = ContinueRotateYRatio * ptOnScreenY;
						m_angleY = tmpDist1 / controlHeigh;
					}
				}

				// Both modes end on any button release; after a slow release the angles stay zero
				// from MouseDown, so no spin starts.
				m_isRotate = false;
				m_isTranslate = false;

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
				Control senderCtrl;		// 送り手のコントロール
				double rotAngleX, rotAngleY;
				int distX;
				int distY;
				ModelView viewMatrix;
				double tmpDist;
				int controlWidth;
				int controlHeight;
				double tmpDist1;
				double tmpDist2;
				double s;
				double s1;
				ModelView matrix;
				double mz;

				senderCtrl = (Control)sender;
				distX = e.X - m_oldX;
				distY = e.Y - m_oldY;

				controlWidth = senderCtrl.Width;
				controlHeight = senderCtrl.Height;

				if (m_isRotate)
				{
					// 回転の場合

					tmpDist2 = RotateXRatio * distX;
					// Horizontal motion turns about Y and vertical motion about X; for example, a
					// 100 pixel move right on a 480 pixel wide control gives rotAngleY =
					// 2.4*100/480 = 0.5.
					rotAngleY = tmpDist2 / controlWidth;
					tmpDist1 = RotateYRatio * distY;
					rotAngleX = tmpDist1 / controlHeight;

					viewMatrix = this.m_control.ModelView;

					// Axis X uses only vertical motion, while Y and Z both use horizontal motion;
					// any other RotateAxis value rotates nothing.
					switch (m_rotateAxis)
					{
						// 任意軸
						case D3RotateAxis.Free:
							viewMatrix.Rotate(rotAngleX, rotAngleY);
							break;

						// x座標を固定
						case D3RotateAxis.X:
							viewMatrix.Rotate(rotAngleX, 0d, 0d);
							break;

						// Y座標を固定
						case D3RotateAxis.Y:
							viewMatrix.Rotate(0d, rotAngleY, 0d);
							break;

						// Z座標を固定
						case D3RotateAxis.Z:
							viewMatrix.Rotate(0d, 0d, rotAngleY);
							break;
					}
				}
				else if (m_isTranslate)
				{
					// 平行移動の場合

					matrix = this.m_control.ModelView;
					// TranslateMatrix[2, 3] is the Z translation, kept negative by the wheel
					// limits, so the shift grows with distance. With Z = -5 and a tangent of 0.5,
					// tmpDist = 2.5, and a 100 pixel move on a 500 pixel wide control shifts X by
					// 0.5.
					tmpDist = -(Math.Tan(this.m_control.D3ViewerData.ApplicationData.PerspectiveAngle) * matrix.TranslateMatrix[2, 3]);
					s1 = distX * tmpDist / controlWidth;
					s = -(distY * tmpDist / controlHeight);

					matrix.Translate(s1, s, 0.0);
				}
				else if ((Control.ModifierKeys & Keys.Shift) != 0)
				{
					// ズームの場合

					mz = MoveScaleRatio * distY;
					viewMatrix = this.m_control.ModelView;
					// Zoom steps by 3 times the vertical pixel change over the control height, so
					// 50 pixels on a 600 pixel tall control moves Z by 0.25.
					viewMatrix.Translate(0.0, 0.0, mz / controlHeight);
				}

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
			if (m_control.Ready)
			{
				ModelView viewMatrix;		// ビュー
				double tmpDist;
				double distZ;

				viewMatrix = this.m_control.ModelView;
				// The step is proportional to both the current Z and the wheel delta: at Z = -5, a
				// delta of 120 gives -5*0.001*120 = -0.6, so the new Z would be -5.6.
				tmpDist = viewMatrix.TranslateMatrix[2, 3] * (WheelScaleRatio * e.Delta);
				distZ = viewMatrix.TranslateMatrix[2, 3] + tmpDist;

				// A step that would leave the open range from -30 to -0.1 is dropped entirely, not
				// clamped.
				if ((-30 < distZ) && (distZ < -0.1))
				{
					viewMatrix.Translate(0.0, 0.0, tmpDist);
				}
			}
		}

		#endregion

		#region privateメソッド

		/// <summary>
		/// マウスの所定量(ContinueRotateLength)を超えて素早く移動すると
		/// マウスボタンを離した後もコントロールが回転し続ける。
		/// <param name="sender">センダ</param>
		/// <param name="e">イベントデータ</param>
		/// </summary>
		private void timRotate_Tick(object sender, EventArgs e)
		{
			// Resetting ptBase each tick limits the flick test in MouseUp to the last tick's
			// motion, and the rotation runs only once MouseUp has set a non-zero angle.
			if (m_control.Ready)
			{
				// 最初にマウスの位置を取得
				ptBase = Control.MousePosition;

				// 連続回転用の処理（所定量に満たない場合は処理しない）
				if ((m_angleX != 0.0 || m_angleY != 0.0))
				{
					// 回転処理
					m_control.ModelView.Rotate(m_angleY, m_angleX);
				}
			}
		}

		#endregion

		#region メンバ変数

		private ID3ViewerControl m_control;

		// 基点座標
		private Point ptBase;

		private int m_oldX;
		private int m_oldY;

		private double m_angleX;
		private double m_angleY;

		private bool m_isRotate;			// Rotation mode
		private bool m_isTranslate;			// Translation mode

		// 連続回転用のタイマー
		private Timer m_timRotate;

		// 回転軸
		private D3RotateAxis m_rotateAxis;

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
