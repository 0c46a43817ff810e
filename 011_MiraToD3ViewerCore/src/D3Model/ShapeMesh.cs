/*
 * Holds a mesh model's references to the OpenGL view and the viewer data, and emits line vertices
 * shifted along Z from the interpolated surface. Managed disposal clears both references before
 * the base class disposes.
 */
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
	/// <summary>
	/// ShapeMesh
	/// </summary>
	internal partial class ShapeMesh : D3ModelBase
	{
		/// <summary>オープンGL</summary>
		D3ViewOpenGL m_openGL = null;

		/// <summary>３Ｄビューアデータ</summary>
		D3ViewerData m_data = null;

		public ShapeMesh (D3ViewOpenGL openGL ,D3ViewerData data)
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
		private void freeInternalObjects()
		{
			// フィールド初期化
			m_openGL = null;
			m_data = null;
		}

		/// <summary>
		/// 線の頂点を設定する
		/// </summary>
		private void SetLineVertex(Point point, double meshOffset)
		{
			// The vertex is interpolated at the point and its Z is raised by meshOffset. For
			// example, a surface height of 2.0 with an offset of 0.1 gives Z 2.1. It requires
			// m_openGL, so it only works before Dispose.
			Point3D vertex = m_openGL.Vertices.GetInterpolatedVertex(point.X, point.Y);
			vertex.Z += meshOffset;
			m_openGL.SetVertex(vertex);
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
