/*
 * Bundles the size limits for building viewer data. D3ViewerDataCreateParameter creates one
 * 2D-image parameter and one 3D-texture parameter in its constructor and exposes each through a
 * read-only property. Callers therefore change the limits on those objects rather than replacing
 * them.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
	public class D2ImageCreateParameter : IDisposable
	{
		/// <summary>
		/// Size.Empty (0 by 0) is the value when no maximum has been assigned.
		/// </summary>
		private Size m_maxImageSize = Size.Empty;

		public Size MaxImageSize {
			get {
				return m_maxImageSize;
			}
			set {
				m_maxImageSize = value;
			}
		}
		protected virtual void Dispose( bool disposing ) {
			if( disposing ){
			}
		}

		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
	
	public class D3TextureImageCreateParameter : IDisposable
	{
		/// <summary>
		/// Defaults to 0. The texture limit is a single int, unlike the Size used for 2D images.
		/// </summary>
		private int m_maxImageSize;

		public int MaxImageSize {
			get {
				return m_maxImageSize;
			}
			set {
				m_maxImageSize = value;
			}
		}
		protected virtual void Dispose( bool disposing ) {
			if( disposing ){
			}
		}

		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
	
	
	public class D3ViewerDataCreateParameter : ID3ViewerDataCreateParameter, IDisposable
	{
			private D2ImageCreateParameter m_d2ImageCreateParam;

			/// <summary>
			/// Never null after construction, because the constructor assigns it and there is no
			/// setter.
			/// </summary>
			public virtual D2ImageCreateParameter D2ImageCreateParam {
				get {
					return m_d2ImageCreateParam;
				}
			}

			private D3TextureImageCreateParameter m_d3TextureImageCreateParam;
			public virtual D3TextureImageCreateParameter D3TextureImageCreateParam {
				get {
					return m_d3TextureImageCreateParam;
				}
			}

			/// <summary>
			/// Disposing this object does not dispose either of the two child parameter objects.
			/// </summary>
			protected virtual void Dispose( bool disposing ) {
				if( disposing ){
				}
			}

			public void Dispose() {
				Dispose( true );
				GC.SuppressFinalize( this );
			}

			/// <summary>
			/// Both child parameters are created here, before any property can be read.
			/// </summary>
			public D3ViewerDataCreateParameter() {
					m_d2ImageCreateParam = new D2ImageCreateParameter();
					m_d3TextureImageCreateParam = new D3TextureImageCreateParameter();
				}
			}
}
