/*
 * Holds the settings of one orthogonal cutting plane: a Z position, a color and an opacity, each
 * read and written through a property. The constructor starts at Z 0, white and alpha 0.5. Only
 * Alpha checks its input, and disposal releases nothing because the object holds no resources.
 */
using System;

using MiraTo.D3Viewer.Core.Win32API;

namespace MiraTo.D3Viewer.Core.D3Model
{
	/// <summary>
	/// 直交切断パーツの情報を表すクラス
	/// </summary>
	public class OrthgonalCutter : IDisposable
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OrthgonalCutter()
		{
			m_z = 0.0;
			m_color = System.Drawing.Color.White;
			m_alpha = 0.5;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// Z座標を取得または設定する。
		/// </summary>
		public double Z
		{
			get
			{
				return m_z;
			}
			set
			{
				m_z = value;
			}
		}

		/// <summary>
		/// 色を取得または設定する。
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
			}
		}

		/// <summary>
		/// 透過度を取得または設定する。
		/// </summary>
		public double Alpha
		{
			get
			{
				return m_alpha;
			}
			set
			{
				// Accepts only values from 0 to 1 inclusive. 0, 0.5 and 1 are stored, while -0.1
				// or 1.2 leave the old value in place and throw ArgumentOutOfRangeException.
				if (!(value < 0) && !(1 < value))
				{
					m_alpha = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException();
				}
			}
		}

		#endregion

		#region IDisposable メソッド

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

		private double m_z;
		private System.Drawing.Color m_color;
		private double m_alpha;
	}
}
