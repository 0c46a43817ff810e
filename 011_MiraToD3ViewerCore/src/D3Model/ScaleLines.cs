namespace MiraTo.D3Viewer.Core.D3Model
{
	/// <summary>
	/// スケール線（格子線）
	/// </summary>
	internal partial class ScaleLines : D3ModelBase
	{
		/// <summary>オープンGL</summary>
		D3ViewOpenGL m_openGL = null;

		/// <summary>３Ｄビューアデータ</summary>
		D3ViewerData m_data = null;

		/// <summary>
		/// Stores references only; any failure disposes the partly built object and rethrows.
		/// </summary>
		public ScaleLines (D3ViewOpenGL openGL, D3ViewerData data)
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
			// フィールド初期化
			m_openGL = null;
			// Grid lines hold no data of their own, so dropping these two references is all the
			// cleanup needed.
			m_data = null;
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
			// The base Dispose runs on both paths; fields are cleared only when disposing is true.
			if (disposing)
			{
				// マネージ、アンマネージ両方のリソースを解放
				try
				{
					// その他のリソースを解放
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
