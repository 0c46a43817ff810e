/*
 * Holds an axes model's references to the OpenGL view and the viewer data and turns axis values
 * into label text using the application's value format. Managed disposal clears both references
 * before the base class disposes.
 */
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    /// <summary>
    /// 3DModel軸
    /// </summary>
    internal partial class D3Axes : D3ModelBase
	{
		/// <summary>オープンGL</summary>
		D3ViewOpenGL m_openGL = null;

		/// <summary>３Ｄビューアデータ</summary>
		D3ViewerData m_data = null;

		public D3Axes(D3ViewOpenGL openGL, D3ViewerData data ) 
		{
			try
			{
				// フィールド初期化
				m_openGL = openGL;
				m_data = data;

			}
			catch
			{
				Dispose();
				throw;
			}
		}

		#region 内部メソッド

		/// <summary>
		/// 内部オブジェクトを解放する
		/// </summary>
		void freeInternalObjects()
		{
			// After this runs, CreateLabelText throws NullReferenceException, because it reads
			// m_data.
			m_data = null;
			m_openGL = null;
		}

		/// <summary>
		/// 表示テキストを作成
		/// </summary>
		string CreateLabelText(double value)
		{
			// The format string comes from ApplicationData, so a format such as "F2" turns 1.5
			// into "1.50". It requires m_data, so it only works before Dispose.
			return value.ToString(m_data.ApplicationData.ValueFormat);
		}

		/// <summary>
		/// ラベル描画データ
		/// </summary>
		private class LabelDrawingData
		{
			/// <summary>軸</summary>
			public AxisLabel AxisLabel;
			/// <summary>テキスト</summary>
			public string Text;
		}
		#endregion
		#region Dispose
		/// <summary>
		/// このインスタンスが使用したリソースを解放します。
		/// </summary>
		/// <param name="disposing">マネージリソースとアンマネージリソースの両方を解放する場合は true 、アンマネージリソースのみを解放する場合は false。</param>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// マネージ、アンマネージ両方のリソースを解放
				try
				{
					// Clearing runs inside try so that base.Dispose(true) in finally still runs if
					// clearing throws.
					freeInternalObjects();
				}
				finally
				{
					// 基本クラスのDispose
					base.Dispose(true);
				}
			}
			else
			{
				// アンマネージリソースだけを解放

				// 基本クラスのDispose
				base.Dispose(false);
			}
		}
		#endregion
	}
}
