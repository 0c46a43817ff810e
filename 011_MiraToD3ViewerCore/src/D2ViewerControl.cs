/*
 * A WinForms user control that shows a 2D image in an embedded picture box stretched to the client
 * size. It overlays 2D models by scaling the paint Graphics from model pixel coordinates to the
 * displayed size. Zoom, fit, alignment and resize changes all run the same layout helpers: they
 * size the picture box, store the displayed size in m_imageSize and raise ChangedImageSize. The
 * coordinate converters and Draw2DModel read that stored size. Mouse and wheel events on the
 * picture box are shifted and re-raised as this control's own mouse events. GetDisplayImage picks
 * the current 2D image, a generated 3D image, or a copy with the area outside the clipping limits
 * painted in the background color.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Permissions;

using MiraTo.D3Viewer.Core.Utility;
using MiraTo.D3Viewer.Core.Logging;

using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// D2Viewer コントロールクラス
	/// </summary>
	public partial class D2ViewerControl : UserControl
	{
		/// <summary>
		/// 表示データ
		/// </summary>
		private D3ViewerData m_data;

		/// <summary>
		/// 2Dモデルの管理
		/// </summary>
		private D2ModelManager m_d2ModelManager;

		/// <summary>
		/// オペレーションの管理
		/// </summary>
		private ControlOperationManager m_operationManager;

		/// <summary>
		/// 2Dオペレーションの管理
		/// </summary>
		private D2ControlOperationManager m_2DOperationManager;

		/// <summary>
		/// オートフィット
		/// </summary>
		private bool m_bFit = false;

		/// <summary>
		/// 拡大率
		/// </summary>
		private double m_dMagnification = 1.0;

		/// <summary>
		/// 画像を表示する PictureBox
		/// </summary>
		private PictureBox2DControl m_pPictureBox;

		/// <summary>
		/// 作成した画像
		/// </summary>
		private System.Drawing.Bitmap m_createdImage = null;

		/// <summary>
		/// 画像の位置指定
		/// </summary>
		private System.Drawing.ContentAlignment m_enmImageLocation = System.Drawing.ContentAlignment.TopLeft;

		/// <summary>
		/// マウスホイールイベント発生直前の AutoScrollPosition
		/// </summary>
		private System.Drawing.Point m_autoScrollPositionBeforeWheel;

		/// <summary>
		/// 描画処理を中断するかどうか
		/// </summary>
		private bool m_bStopPainting = false;

		/// <summary>
		/// 画像の表示中のサイズ
		/// </summary>
		private System.Drawing.Size m_imageSize;

		/// <summary>
		/// マウスホイールイベントを取得するクラス
		/// </summary>
		private MouseEventEx m_mouseEvent;

		/// <summary>
		/// 3D表示を実施するか
		/// </summary>
		private bool m_bDisplayD3Image = false;

		/// <summary>
		/// クリッピングを実行するかどうか
		/// </summary>
		private bool m_bClipping = false;

		/// <summary>
		/// コンポーネント
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Fit 変更時に発生するイベント
		/// </summary>
		public event EventHandler FitChanged;

		/// <summary>
		/// 画像のクリッピングを実行した時に発生するイベント
		/// </summary>
		public event EventHandler ImageClipped;

		/// <summary>
		/// PictureBox の大きさが変わった時に発生するイベント
		/// </summary>
		public event EventHandler ChangedImageSize;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public D2ViewerControl()
		{
			// InitializeComponent sets the control's default size, which the picture box copies
			// just below.
			InitializeComponent();

			this.m_pPictureBox = new PictureBox2DControl();
			this.m_pPictureBox.Location = new Point( 0, 0 );
			this.m_pPictureBox.Name = "pictureBox";
			this.m_pPictureBox.Size = this.Size;
			this.m_pPictureBox.TabIndex = 1;
			this.m_pPictureBox.TabStop = false;
			this.Controls.Add( this.m_pPictureBox );
			this.m_pPictureBox.Owner = this;

			// Wheel events for the picture box arrive through this MouseEventEx object, not the
			// box's own MouseWheel event; Data_Finally disposes it.
			this.m_mouseEvent = new MouseEventEx( this.m_pPictureBox );

			// Each handler passes the event through PictureBoxTo and re-raises it as this
			// control's own mouse event.
			this.m_pPictureBox.MouseDown += new MouseEventHandler( PictureBoxMouseDown );
			this.m_pPictureBox.MouseUp += new MouseEventHandler( PictureBoxMouseUp );
			this.m_pPictureBox.MouseMove += new MouseEventHandler( PictureBoxMouseMove );
			this.m_mouseEvent.MouseWheel += new MouseEventHandlerEx( PictureBoxMouseWheel );

			// Together these styles make the control paint only during WM_PAINT into an off-screen
			// buffer, which reduces flicker.
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.DoubleBuffer, true );
			this.SetStyle( ControlStyles.UserPaint, true );

			this.m_d2ModelManager = new D2ModelManager();
			this.m_operationManager = new ControlOperationManager( this );
			this.m_2DOperationManager = new D2ControlOperationManager( this, this.m_pPictureBox );

			// StretchImage scales the image to whatever size SetSizePictureBox gives the box, so
			// the bitmap itself never needs rescaling.
			this.m_pPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
		}

		/// <summary>
		/// 保持しているリソースを解放する
		/// </summary>
		private void Data_Finally()
		{
			// With the data reference cleared, ClippingDisplay returns false from then on.
			this.m_data = null;

			if( this.components != null )
			{
				this.components.Dispose();
			}

			if( this.m_mouseEvent != null )
			{
				this.m_mouseEvent.Dispose();
				this.m_mouseEvent = null;
			}

			// The image is detached from the box before the created bitmap is disposed, so the box
			// does not keep referring to a disposed bitmap.
			this.m_pPictureBox.Image = null;

			if( this.m_createdImage != null )
			{
				this.m_createdImage.Dispose();
				this.m_createdImage = null;
			}
		}

		/// <summary>
		/// D2ModelManager
		/// </summary>
		public D2ModelManager D2ModelManager
		{
			get{ return this.m_d2ModelManager; }
		}

		/// <summary>
		/// オートフィット
		/// </summary>
		public bool Fit
		{
			get
			{
				return this.m_bFit;
			}
			set
			{
				// Only a real change does any work or raises FitChanged.
				if( this.m_bFit != value )
				{
					this.m_bFit = value;

					if( value )
					{
						// Turning fit on computes the magnification from the client and image
						// sizes and then lays out again.
						AdjustFitRate();
					}
					else
					{
						// Turning fit off keeps the current magnification and only lays out again.
						// The box is sized before SetAutoScrollMinSize runs, so that call reads
						// the m_imageSize just stored.
						CreateOrgImage();
						SetAutoScroll();
						SetSizePictureBox();
						LocatePictureBox();
						SetAutoScrollMinSize();
					}

					if( this.FitChanged != null )
					{
						this.FitChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// 拡大率
		/// </summary>
		public double Magnification
		{
			get
			{
				return this.m_dMagnification;
			}
			set
			{
				// Zero or negative values are rejected only in debug builds; a release build
				// accepts any value.
				System.Diagnostics.Debug.Assert(value > 0.0, "D2ViewerControl::set_Magnification( double d )");

				if( this.m_dMagnification != value )
				{
					this.m_dMagnification = value;
					// Setting an explicit zoom clears fit through the field, so the Fit setter's
					// logic does not run; FitChanged below still notifies listeners.
					this.m_bFit = false;

					CreateOrgImage();
					SetAutoScroll();
					SetSizePictureBox();
					LocatePictureBox();
					SetAutoScrollMinSize();

					if( this.FitChanged != null )
					{
						this.FitChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// 画像の位置指定
		/// </summary>
		public System.Drawing.ContentAlignment ImageAlignment
		{
			get{ return this.m_enmImageLocation; }
			set
			{
				if( this.m_enmImageLocation != value )
				{
					this.m_enmImageLocation = value;
					// Unlike the zoom paths, the minimum scroll size is set before the box is
					// resized here, so it uses the m_imageSize from the previous layout.
					SetAutoScroll();
					SetAutoScrollMinSize();
					SetSizePictureBox();
					LocatePictureBox();
				}
			}
		}

		/// <summary>
		/// 表示しているデータ
		/// </summary>
		public D3ViewerData D3ViewerData
		{
			get{ return this.m_data; }
		}

		/// <summary>
		/// マウスホイールイベント発生直前の AutoScrollPosition
		/// </summary>
		public System.Drawing.Point AutoScrollPositionBeforeWheel
		{
			get{ return this.m_autoScrollPositionBeforeWheel; }
		}

		/// <summary>
		/// 画像の表示中のサイズを取得します。
		/// </summary>
		public System.Drawing.Size ImageViewSize
		{
			get
			{
				return this.m_imageSize;
			}
		}

		/// <summary>
		/// 描画処理を中断するかどうか
		/// </summary>
		public bool IsStopPainting
		{
			get
			{
				return this.m_bStopPainting;
			}
			set
			{
				if( this.m_bStopPainting != value )
				{
					this.m_bStopPainting = value;

					// Clearing the flag calls Render, which invalidates the picture box so
					// anything skipped while painting was stopped is redrawn.
					if( value == false )
					{
						Render();
					}
				}
			}
		}

		/// <summary>
		/// 描画中かどうか
		/// </summary>
		public bool IsPainting
		{
			get
			{
				return this.m_pPictureBox.IsPainting;
			}
		}

		/// <summary>
		/// 3D表示を実施するか
		/// </summary>
		public bool DisplayD3Image
		{
			get
			{
				return this.m_bDisplayD3Image;
			}
			set
			{
				if( value != this.m_bDisplayD3Image )
				{
					if( this.m_pPictureBox.Image != null )
					{
						// The flag is tested before it changes, so it describes the image
						// currently shown. A 3D-mode image is disposed, while a 2D-mode image is
						// only detached.
						if( this.m_bDisplayD3Image == true )
						{
							IDisposable disposable = this.m_pPictureBox.Image;
							if( disposable != null )
							{
								disposable.Dispose();
							}
						}
						this.m_pPictureBox.Image = null;
					}
					this.m_bDisplayD3Image = value;
					// SetData is called again so the displayed image is rebuilt for the new mode.
					SetData( this.m_data );
				}
			}
		}

		/// <summary>
		/// クリッピングを実行するかどうか
		/// </summary>
		public bool Clipping
		{
			get
			{
				return this.m_bClipping;
			}
			set
			{
				if( value != this.m_bClipping )
				{
					this.m_bClipping = value;
					// Changing the flag rebuilds the image, because GetDisplayImage uses
					// ClippingDisplay to choose between the plain and clipped output.
					SetData( this.m_data );
				}
			}
		}

		/// <summary>
		/// クリッピングを実行して表示しているかどうか
		/// </summary>
		public bool ClippingDisplay
		{
			get
			{
				if( m_data == null )
				{
					return false;
				}
				if( !Clipping )
				{
					return false;
				}
				// This is true only when data exists, Clipping is on and at least one axis is
				// clipped. If Clipping is on but neither ClipX nor ClipY is set, the image is
				// shown unclipped.
				if( m_data.ApplicationData.ClippingData.ClipX || m_data.ApplicationData.ClippingData.ClipY )
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// イメージが表示されているかどうか
		/// </summary>
		public bool ImageVisible
		{
			get
			{
				return this.m_pPictureBox.Visible;
			}
			set
			{
				this.m_pPictureBox.Visible = value;
			}
		}

		/// <summary>
		/// コンテントのデータを取得する
		/// </summary>
		/// <returns>取得したデータ</returns>
		public D3ViewerData GetData()
		{
			return this.m_data;
		}

		/// <summary>
		/// デバイスコンテント上で行うオペレーションを設定する
		/// </summary>
		/// <param name="operation">オペレーション</param>
		public void SetOperation( ID2ViewerControlOperation operation )
		{
			this.m_2DOperationManager.SetOperation( operation );
			this.Invalidate();
		}

		/// <summary>
		/// デバイスコンテント上で行うオペレーションを設定する
		/// </summary>
		/// <param name="operation">オペレーション</param>
		public void SetOperation( ID3ViewerControlOperation operation )
		{
			this.m_operationManager.SetOperation( operation );
			this.Invalidate();
		}

		/// <summary>
		/// マウスEventを監視するクラスを設定する
		/// </summary>
		/// <param name="monitor">モニタークラス</param>
		public void SetMouseLocationMonitor( ID2ControlMouseLocationMonitor monitor )
		{
			this.m_2DOperationManager.SetMouseLocationMonitor( monitor );
		}

		/// <summary>
		/// KeyDown時に発生するイベントクラスを登録する
		/// </summary>
		/// <param name="operation">KeyDown時に発生したイベントを受け取るクラス</param>
		public void SetKeyOperation( IViewerControlKeyOperation operation )
		{
			this.m_2DOperationManager.SetKeyOperation( operation );
		}

		/// <summary>
		/// D2画像を生成して再描画を実行する
		/// </summary>
		/// <param name="bCreateOrg">D2画像を生成するかどうか</param>
		/// <param name="rcInvalidate">再描画を行う領域</param>
		protected void Render( bool bCreateOrg, Rectangle[] rcInvalidate )
		{
			// While the control is hidden or painting is stopped, Render does nothing and queues
			// nothing for later.
			if( this.Visible == true )
			{
				if( m_bStopPainting == false )
				{
					if( bCreateOrg != false )
					{
						CreateOrgImage();
					}

					// A non-empty array invalidates only those rectangles, in picture-box
					// coordinates, and returns. A null or empty array invalidates the whole box;
					// for example, two rectangles give two partial invalidations and no full one.
					if( rcInvalidate != null )
					{
						int nRectCount = rcInvalidate.Length;
						if( nRectCount > 0 )
						{
							for( int i = 0; i < rcInvalidate.Length; ++i )
							{
								Rectangle rect = rcInvalidate[i];
								this.m_pPictureBox.Invalidate( rect );
							}
							return;
						}
					}
				
					this.m_pPictureBox.Invalidate();
				}
			}
		}

		/// <summary>
		/// D2画像を生成して再描画を実行する
		/// </summary>
		/// <param name="bCreateOrg">D2画像を生成するかどうか</param>
		protected void Render( bool bCreateOrg )
		{
			Render( bCreateOrg, null );
		}

		/// <summary>
		/// 指定した領域を再描画する
		/// </summary>
		/// <param name="rcInvalidate">再描画を行う領域</param>
		public void Render( Rectangle[] rcInvalidate )
		{
			Render( false, rcInvalidate );
		}

		/// <summary>
		/// D2画像を生成して再描画を実行する
		/// </summary>
		public void Render()
		{
			Render( false );
		}

		/// <summary>
		/// 画像を取得する
		/// </summary>
		/// <returns>画像</returns>
		public Image GetImage()
		{
			Size size = this.m_pPictureBox.Size;
			return GetImage( size );
		}

		/// <summary>
		/// モデルの位置を表示位置に変換します。
		/// </summary>
		/// <param name="point">モデルの位置</param>
		/// <returns>表示位置</returns>
		public Point ModelToScreen( PointF point )
		{
			// The converter maps the model range to the displayed range. Its result therefore
			// depends on m_imageSize from the last layout, and that size is zero until a layout
			// has run.
			CoordinateScaleConverter converter =
				new CoordinateScaleConverter(
					0, this.m_data.ModelData.ImageWidth, 0, this.m_data.ModelData.ImageHeight,
					0, this.m_imageSize.Width,           0, this.m_imageSize.Height );
			return converter.Convert( point );
		}

		/// <summary>
		/// モデルの位置を表示位置に変換します。
		/// </summary>
		/// <param name="point">モデルの位置</param>
		/// <returns>表示位置</returns>
		public Point ModelToScreen( Point point )
		{
			CoordinateScaleConverter converter =
				new CoordinateScaleConverter(
					0, this.m_data.ModelData.ImageWidth, 0, this.m_data.ModelData.ImageHeight,
					0, this.m_imageSize.Width,           0, this.m_imageSize.Height );
			return converter.Convert( point );
		}

		/// <summary>
		/// 画面位置をモデル位置に変換します。
		/// </summary>
		/// <param name="roi">画面位置を含むLineRoi</param>
		/// <returns>モデル位置を含むLineRoi</returns>
		public LineRoi ScreenToModel( LineRoi roi )
		{
			// Each endpoint goes through the display-to-model mapping separately.
			return new LineRoi( this.ScreenToModel( roi.Start ), this.ScreenToModel( roi.End ) );
		}

		/// <summary>
		/// 表示位置をモデルの位置に変換します。
		/// </summary>
		/// <param name="point">表示位置</param>
		/// <returns>モデルの位置</returns>
		public PointF ScreenToModel( PointF point )
		{
			// The ranges are the reverse of ModelToScreen, from the displayed size to the model
			// size.
			CoordinateScaleConverter converter =
				new CoordinateScaleConverter(
					0, this.m_imageSize.Width,           0, this.m_imageSize.Height,
					0, this.m_data.ModelData.ImageWidth, 0, this.m_data.ModelData.ImageHeight );
			return converter.ConvertF( point );
		}

		/// <summary>
		/// 表示位置をモデルの位置に変換します。
		/// </summary>
		/// <param name="point">表示位置</param>
		/// <returns>モデルの位置</returns>
		public Point ScreenToModel( Point point )
		{
			CoordinateScaleConverter converter =
				new CoordinateScaleConverter(
					0, this.m_imageSize.Width,           0, this.m_imageSize.Height,
					0, this.m_data.ModelData.ImageWidth, 0, this.m_data.ModelData.ImageHeight );
			return converter.Convert( point );
		}

		/// <summary>
		/// 表示位置を調整する
		/// </summary>
		public void AdjustFitRate()
		{
			try
			{
				D3ViewerData data = this.m_data;
				if( data != null )
				{
					Size imageSize = data.ModelData.ImageSize;
					Size pictureSize = this.Size;

					// Comparing aspect ratios picks the limiting side. For example, a 200x168 view
					// has a ratio of about 1.19 and a 640x480 image has 1.33. The image is wider,
					// so the rate is 200/640 = 0.3125, giving 200x150, which fits in the view.
					double vr = pictureSize.Width  / (double)pictureSize.Height;
					double ir = imageSize.Width    / (double)imageSize.Height;

					double dRate = 1.0;
					if( ir > vr )
					{
						dRate = (double)pictureSize.Width  / (double)imageSize.Width;
					}
					else
					{
						dRate = (double)pictureSize.Height / (double)imageSize.Height;
					}

					// The rate is written to the field directly, so the Magnification setter's fit
					// reset and its FitChanged event do not happen here.
					this.m_dMagnification = dRate;

					CreateOrgImage();
					SetAutoScroll();
					SetSizePictureBox();
					LocatePictureBox();
					SetAutoScrollMinSize();
				}
			}
			catch( System.Exception exception )
			{
				#region ログ出力
				// Any exception is swallowed and is logged only when D3ViewerLogger.Logger is set.
				if( D3ViewerLogger.Logger != null )
				{
					D3ViewerLogger.Logger.WriteExceptionInfo( exception );
				}
				#endregion
			}
		}

		/// <summary>
		/// PictureBoxが保持しているマウスイベントフックするコントロールを追加する
		/// </summary>
		/// <param name="control">追加するコントロール</param>
		public void AddMouseEventHook( Control control )
		{
			this.m_pPictureBox.AddMouseEventHook( control );
		}

		/// <summary>
		/// PictureBoxが保持しているマウスイベントフックするコントロールを削除する
		/// </summary>
		/// <param name="control">削除するコントロール</param>
		public void RemoveMouseEventHook( Control control )
		{
			this.m_pPictureBox.RemoveMouseEventHook( control );
		}

		/// <summary>
		/// 2D モデルの描画を行う
		/// </summary>
		/// <param name="pe">描画情報</param>
		internal void Draw2DModel( PaintEventArgs pe )
		{
			try
			{
				Graphics g = pe.Graphics;

				// This is the scale from model pixels to displayed pixels. For example, a
				// 400-pixel-wide model shown at 200 gives rateX 0.5, so models drawn in model
				// coordinates land at their screen positions.
				double rateX = (float)((double)this.m_imageSize.Width  / (float)this.m_data.ModelData.ImageWidth);
				double rateY = (float)((double)this.m_imageSize.Height / (float)this.m_data.ModelData.ImageHeight);
				// A zero displayed size, as before the first layout, draws no models.
				if( rateX <= 0 || rateY <= 0 )
				{
					return;
				}
				g.ScaleTransform( (float)rateX, (float)rateY );

				#region 巻き取り処理
				if( this.ClippingDisplay == true )
				{
					// The clip is set after ScaleTransform, so the rectangle is in model
					// coordinates. Width and height are widened by one so the right and bottom
					// edge column and row stay inside the clip.
					Rectangle clipRect = m_data.ApplicationData.ViewBounds;
					clipRect.Width += 1;
					clipRect.Height += 1;

					g.SetClip( clipRect );
				}
				#endregion

				Rectangle rect;
				{
					Rectangle pictureClientRect = this.ClientRectangle;
					Rectangle pictureRect = this.m_pPictureBox.Bounds;

					// The rectangle is the visible part of the picture box in its own coordinates.
					// For example, a box at (-30, 0) gives x = 30, the first visible column.
					int x = 0,
						y = 0,
						width,
						height;

					if( pictureRect.Left < pictureClientRect.Left )
					{
						x = - pictureRect.Left;
					}
					if( pictureRect.Top < pictureClientRect.Top )
					{
						y = - pictureRect.Top;
					}

					width   = pictureRect.Width;
					// When the box extends past the client area, the width and height are capped
					// at the client's right and bottom edges.
					if( pictureRect.Right >= pictureClientRect.Right )
					{
						width = pictureClientRect.Right;
					}

					height  = pictureRect.Height;
					if( pictureRect.Bottom >= pictureClientRect.Bottom )
					{
						height = pictureClientRect.Bottom;
					}

					rect = new Rectangle( x, y, width, height );
				}
				this.m_d2ModelManager.Draw( g, rect );
			}
			catch( System.Exception exception )
			{
				#region ログ出力
				TraceLog.WriteExceptionInfo( exception );
				#endregion
			}
			finally
			{
				// The clip is reset even after an exception so the Graphics is left unclipped; the
				// scale transform is not reset.
				pe.Graphics.ResetClip();
			}
		}

		/// <summary>
		/// ログ出力開始
		/// </summary>
		/// <param name="str">出力メッセージ</param>
		protected void DebugStart( string str )
		{
		}

		/// <summary>
		/// ログ出力終了
		/// </summary>
		protected void DebugEnd()
		{
		}

		/// <summary>
		/// ログ出力メッセージ
		/// </summary>
		/// <param name="str">出力メッセージ</param>
		protected void DebugWriteLine( string str )
		{
		}

		protected override void OnResize( EventArgs e )
		{
			DebugStart( "D2ViewerControl::OnResize()" );
			base.OnResize (e);

			if( m_pPictureBox != null )
			{
				LocatePictureBox();

				if( this.m_pPictureBox.Image != null )
				{
					// With fit on, a resize recomputes the magnification and lays out again before
					// the size check below.
					if( m_bFit == true )
					{
						AdjustFitRate();
					}

					// GetDisplayImageSize also stores the client size in m_imageSize, so the
					// converters follow the new size even when the box already matches.
					Size imageSize  = GetDisplayImageSize();
					Size pictureSize = this.m_pPictureBox.Size;

					if( imageSize != pictureSize )
					{
						this.m_pPictureBox.Size = imageSize;
					}
				}

				if( m_bStopPainting == false )
				{
					// Refresh repaints at once, whereas Render only invalidates.
					Refresh();
				}
			}

			DebugEnd();
		}

		protected override void OnPaint( PaintEventArgs pe )
		{
			try
			{
				// While painting is stopped, base.OnPaint is skipped, so the Paint event is not
				// raised. Exceptions are logged instead of propagated.
				if( m_bStopPainting == false )
				{
					base.OnPaint( pe );
				}
			}
			catch( System.Exception exception )
			{
				#region ログ出力
				if( D3ViewerLogger.Logger != null )
				{
					D3ViewerLogger.Logger.WriteExceptionInfo( exception );
				}
				#endregion
			}
		}

		protected override void OnPaintBackground( PaintEventArgs pEvent )
		{
			DebugStart( "D2ViewerControl::OnPaintBackground()" );

			if( m_bStopPainting == false )
			{
				DebugWriteLine("Paint");
				base.OnPaintBackground( pEvent );
			}

			DebugEnd();
		}

		protected override void OnMouseWheel( MouseEventArgs e )
		{
			// The position is captured before the base handler runs, so
			// AutoScrollPositionBeforeWheel reports it as it was before any wheel scrolling.
			System.Drawing.Point scrollPosition = this.AutoScrollPosition;
			this.m_autoScrollPositionBeforeWheel = scrollPosition;

			base.OnMouseWheel (e);
		}

		#region イベントに対して処理を行うデリゲート
		/// <summary>
		/// ImageViewDataの変更を行った時に発生するイベント
		/// </summary>
		private void Data_Change( object sender, System.EventArgs e )
		{
			SetData( this.D3ViewerData );

			// The picture box gets the same color as the control, so any area the image does not
			// cover matches.
			this.BackColor = this.m_data.ApplicationData.D2BackgroundColor;
			m_pPictureBox.BackColor = this.BackColor;

			Render();
		}

		/// <summary>
		/// ModelDataの変更を行った時に発生するイベント
		/// </summary>
		private void ModelData_Change( object sender, D3ViewerModelDataChangedEventArgs e )
		{
			Data_Change( m_data, EventArgs.Empty );
		}

		/// <summary>
		/// ApplicationDataの変更を行った時に発生するイベント
		/// </summary>
		private void ApplicationData_Change( object sender, D3ViewerApplicationDataChangedEventArgs e )
		{
			bool bSetData;
			// This decides whether the image must be rebuilt. A color change matters only for the
			// clipped display, which paints that color into the image. A clipping change matters
			// only when Clipping is on. Any other change is checked by the data for the current 2D
			// or 3D mode.
			if( e.ChangedData == D3ViewerApplicationChangedData.D2BackgroundColor )
			{
				bSetData = this.ClippingDisplay;
			}
			else if( e.ChangedData == D3ViewerApplicationChangedData.XYClippingData )
			{
				bSetData = this.Clipping;
			}
			else if( this.DisplayD3Image )
			{
				bSetData = this.m_data.IsNeedsCreateD3Image( e.ChangedData );
			}
			else
			{
				bSetData = this.m_data.IsNeedsCreateD2Image( e.ChangedData );
			}

			if( bSetData )
			{
				SetData( this.D3ViewerData );
			}

			// The background color is synced and ImageClipped is raised whether or not the image
			// was rebuilt; the event fires even when Clipping is off.
			if( e.ChangedData == D3ViewerApplicationChangedData.D2BackgroundColor )
			{
				this.BackColor = this.m_data.ApplicationData.D2BackgroundColor;
				m_pPictureBox.BackColor = this.BackColor;
			}
			else if( e.ChangedData == D3ViewerApplicationChangedData.XYClippingData )
			{
				if( this.ImageClipped != null )
				{
					this.ImageClipped( this, EventArgs.Empty );
				}
			}
			Render();
		}
		#endregion

		/// <summary>
		/// 今のD2画像を元にD3画像を作成する
		/// </summary>
		private void CreateOrgImage()
		{
			//	NOTE: 今は何も行わない
			//	理由: PictureBoxを拡大縮小表示しているので処理を行う必要がない
		}

		/// <summary>
		/// 実際に表示しているイメージのサイズを取得する
		/// </summary>
		/// <returns>実際に表示しているイメージのサイズ</returns>
		private System.Drawing.Size GetDisplayImageSize()
		{
			// The displayed size is always the client size, whatever the magnification, because
			// the box stretches the image.
			Size size = this.ClientSize;

			this.m_imageSize = size;
			return size;
		}

		/// <summary>
		/// AutoScrollMinSizeを調整する
		/// </summary>
		private void SetAutoScrollMinSize()
		{
			// In AutoScroll mode, the scroll area is the client size when there is no image and
			// the displayed image size otherwise.
			if( this.AutoScroll == true )
			{
				if( m_pPictureBox.Image == null )
				{
					this.AutoScrollMinSize = this.ClientSize;
				}
				else
				{
					this.AutoScrollMinSize = m_imageSize;
				}
			}
		}

		/// <summary>
		/// PictureBoxの大きさを調整する
		/// </summary>
		private void SetSizePictureBox()
		{
			if( this.AutoScroll == true )
			{
				// The scroll position is reset to the origin first, so the box's (0,0) location
				// below is not offset by an earlier scroll.
				this.AutoScrollPosition = new Point( 0, 0 );
			}

			EventArgs args;
			// Without an image, the box fills the client area at the origin. With an image, it
			// takes the size from GetDisplayImageSize, which also updates m_imageSize.
			// ChangedImageSize is raised in both cases, even when the size did not change.
			if( m_pPictureBox.Image == null )
			{
				m_pPictureBox.Location = new Point( 0, 0 );

				m_pPictureBox.Size = this.ClientSize;
				args = EventArgs.Empty;

				if( this.ChangedImageSize != null )
				{
					this.ChangedImageSize( this, args );
				}
			}
			else
			{
				Size size = GetDisplayImageSize();
				m_pPictureBox.Size = size;
				args = EventArgs.Empty;

				if( this.ChangedImageSize != null )
				{
					this.ChangedImageSize( this, args );
				}
			}
		}

		/// <summary>
		/// PictureBoxの位置を調整する
		/// </summary>
		private void LocatePictureBox()
		{
		}

		/// <summary>
		/// フォームのAutoScroll設定を調整する
		/// </summary>
		private void SetAutoScroll()
		{
			if( this.AutoScroll == true )
			{
				this.AutoScroll = true;
			}
		}

		#region PictureBoxにフックするマウスイベント
		/// <summary>
		/// PictureBox上でマウスボタンを押した時に発生する
		/// </summary>
		/// <param name="pSender">イベントの送信者</param>
		/// <param name="args">イベント引数</param>
		private void PictureBoxMouseDown( object pSender, System.Windows.Forms.MouseEventArgs args )
		{
			OnMouseDown( PictureBoxTo( args ) );
		}

		/// <summary>
		/// PictureBox上でマウスボタンを離した時に発生する
		/// </summary>
		/// <param name="pSender">イベントの送信者</param>
		/// <param name="args">イベント引数</param>
		private void PictureBoxMouseUp( object pSender, System.Windows.Forms.MouseEventArgs args )
		{
			this.OnMouseUp( PictureBoxTo( args ) );
		}

		/// <summary>
		/// PictureBox上でマウスが動いた時に発生する
		/// </summary>
		/// <param name="pSender">イベントの送信者</param>
		/// <param name="args">イベント引数</param>
		private void PictureBoxMouseMove( object pSender, System.Windows.Forms.MouseEventArgs args )
		{
			this.OnMouseMove( PictureBoxTo( args ) );
		}

		/// <summary>
		/// PictureBoxにマウスホイールイベントフックした場合に発生するイベント
		/// </summary>
		/// <param name="pSender">イベントの送信者</param>
		/// <param name="args">イベント引数</param>
		private void PictureBoxMouseWheel( object pSender, MouseEventArgsEx args )
		{
			// MouseEventArgsEx is passed where a MouseEventArgs is expected, so the base
			// OnMouseWheel override also records the scroll position for hooked wheel events.
			OnMouseWheel( PictureBoxTo( args ) );
		}

		/// <summary>
		/// D2ViewerControlの座標を含んだEventArgsにして帰す
		/// </summary>
		/// <param name="args">変更元のEventArgs</param>
		/// <returns>変更後のEventArgs</returns>
		private MouseEventArgs PictureBoxTo( MouseEventArgs args )
		{
			Point ptLocation = m_pPictureBox.Location;

			Point scrollPosition = m_pPictureBox.Location;

			// Button, clicks and wheel delta are copied unchanged; only the position is adjusted.
			return new MouseEventArgs( args.Button, args.Clicks,
							args.X + scrollPosition.X,
							args.Y + ptLocation.Y, args.Delta );
		}
		#endregion

		/// <summary>
		/// 表示中の画像を取得する
		/// </summary>
		/// <param name="created">画像を新規に作ったかどうか</param>
		/// <returns>表示中の画像</returns>
		private Bitmap GetDisplayImage( out bool created )
		{
			// Without a clipped display, the 2D image is returned as it is and belongs to the data
			// (created false). In 3D mode, a new image is returned that the caller must dispose.
			if( !this.ClippingDisplay )
			{
				if( !this.DisplayD3Image )
				{
					created = false;
					return this.m_data.Current2DImage;
				}
				else
				{
					created = true;
					return this.m_data.CreateD3Image();
				}
			}

			#region 巻き取り表示
			Bitmap orgImage;
			Bitmap result;
			double rateX, rateY;
			int minX, minY, maxX, maxY;

			if( !this.DisplayD3Image )
			{
				// In 2D mode, the drawing goes onto a new blank bitmap of the same size and
				// format, so Current2DImage is left unchanged. In 3D mode, the fresh 3D image is
				// drawn on directly.
				orgImage = this.m_data.Current2DImage;
				result   = new Bitmap( orgImage.Width, orgImage.Height, orgImage.PixelFormat );
			}
			else
			{
				result   = this.m_data.CreateD3Image();
				orgImage = result;
			}
			D3ViewerClippingData clippingData = this.m_data.ApplicationData.ClippingData;

			#region 元画像のサイズと、どこを巻き取ればいいかを検出する処理
			// Limits are inclusive; an axis that is not clipped spans the whole image, from 0 to
			// size - 1.
			minX = clippingData.ClipX ? clippingData.MinX : 0;
			minY = clippingData.ClipY ? clippingData.MinY : 0;
			maxX = clippingData.ClipX ? clippingData.MaxX : ( orgImage.Width - 1 );
			maxY = clippingData.ClipY ? clippingData.MaxY : ( orgImage.Height - 1 );
			// When the bitmap differs from the model size, the limits are rescaled and capped at
			// the last pixel. For example, with a 400-wide model and an 800-wide bitmap, rateX is
			// 2, so MinX 50 becomes 100 and MaxX 399 becomes 798.
			if( orgImage.Width != this.m_data.ModelData.ImageWidth )
			{
				rateX = orgImage.Width / ( double )this.m_data.ModelData.ImageWidth;
				minX = ( int )Math.Round( minX * rateX );
				minX = Math.Min( minX, orgImage.Width - 1 );
				maxX = ( int )Math.Round( maxX * rateX );
				maxX = Math.Min( maxX, orgImage.Width - 1 );
			}
			if( orgImage.Height != this.m_data.ModelData.ImageHeight )
			{
				rateY = orgImage.Height / ( double )this.m_data.ModelData.ImageHeight;
				minY = ( int )Math.Round( minY * rateY );
				minY = Math.Min( minY, orgImage.Height - 1 );
				maxY = ( int )Math.Round( maxY * rateY );
				maxY = Math.Min( maxY, orgImage.Height - 1 );
			}
			#endregion

			#region 飾りのイメージを作成する
			Graphics graphics = null;
			try
			{
				graphics = Graphics.FromImage( result );

				if( !this.DisplayD3Image )
				{
					#region フィルなしで巻き取りをしている場合は綺麗に切り取る
					// In 2D mode, the bitmap is cleared to the background color and only the
					// inclusive limit rectangle is copied, at the same position. For example, minX
					// 100 and maxX 199 give a width of 100.
					graphics.Clear( this.m_data.ApplicationData.D2BackgroundColor );

					int width  = maxX - minX + 1;
					int height = maxY - minY + 1;
					Rectangle srcImageRect  = new Rectangle( minX, minY, width, height );
					Rectangle destImageRect = new Rectangle( minX, minY, width, height );
					
					graphics.DrawImage(
							orgImage, destImageRect, 
							srcImageRect, GraphicsUnit.Pixel
						);
					#endregion
				}
				else
				{
					#region フィルありで巻き取りをしている場合は背景色でフィルを行う
					// NOTE: 最初に明示的にnullで初期化する必要がある
					Brush brush = null;
					try
					{
						brush = new SolidBrush( this.m_data.ApplicationData.D2BackgroundColor );

						Size size = result.Size;

						#region 左の縦帯を描画する
						// In 3D mode, four bands are painted. The left and right bands cover the
						// full height, and the top and bottom bands span only minX to maxX, so the
						// corners are covered by the side bands.
						if( minX > 0 )
						{
							Rectangle leftRect = new Rectangle( 0, 0, minX, size.Height );
							graphics.FillRectangle( brush, leftRect );
						}
						#endregion

						#region 右の縦帯を描画する
						if( maxX + 1 < size.Width - 1 )
						{
							// This band can run past the bitmap's right edge; drawing through a
							// bitmap's Graphics is limited to the bitmap, so the excess has no
							// effect.
							Rectangle rightRect = new Rectangle( maxX + 1, 0, size.Width + 1 - maxX, size.Height );
							graphics.FillRectangle( brush, rightRect );
						}
						#endregion

						#region 上の横帯を描画する
						if( minY > 0 )
						{
							Rectangle topRect = new Rectangle( minX, 0, maxX - minX + 1, minY );
							graphics.FillRectangle( brush, topRect );
						}
						#endregion

						#region 底の横帯を描画する
						if( maxY + 1 < size.Height - 1 )
						{
							Rectangle bottomRect = new Rectangle( minX, maxY + 1, maxX - minX + 1, size.Height + 1 - maxY );
							graphics.FillRectangle( brush, bottomRect );
						}
						#endregion
					}
					finally
					{
						// The brush is disposed even if a fill throws; the Graphics is released
						// the same way below.
						if( brush != null ){ brush.Dispose(); brush = null; }
					}
					#endregion
				}
			}
			finally
			{
				if( graphics != null )
				{
					graphics.Dispose();
					graphics = null;
				}
			}
			#endregion

			// Both clipped branches return a bitmap made here, so the caller owns and disposes it.
			created = true;
			return result;
			#endregion
		}

		/// <summary>
		/// コントロールの初期化
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// D2ViewerControl
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "D2ViewerControl";
			this.Size = new System.Drawing.Size(200, 168);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 使用しているリソースを解放する
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing, Data_Finally runs and the finally block then calls
			// base.Dispose(true), even if Data_Finally throws. The return keeps
			// base.Dispose(false) from also running.
			if( disposing )
			{
				try
				{
					this.Data_Finally();

					return;
				}
				finally
				{
					base.Dispose( true );
				}
			}
			base.Dispose( false );
		}
	}
}
