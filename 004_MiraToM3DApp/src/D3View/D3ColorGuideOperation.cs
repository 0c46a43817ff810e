/*
 * Lets the user drag the viewer's colour guide with the left mouse button and keeps the mouse
 * cursor in step. The host passes mouse events to MouseDown, MouseMove and MouseUp and stops its
 * own handling when they return true. MouseDown on the guide records the starting mouse point and
 * bounds. While dragging, each MouseMove offsets the starting bounds by the total mouse travel,
 * clamps them inside the control and writes the new rectangle into the application data. MouseUp
 * ends the drag. Every handler does nothing and returns false while the guide is disabled or
 * hidden.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.CustomCursors;

namespace MiraTo.M3DApp.D3View
{
	/// <summary>
	/// カラーガイド操作
	/// </summary>
	public class D3ColorGuideOperation
	{
		/// <summary> カラーガイドの描画領域の左マージンは0</summary>
		const int MarginLeft = 0;
		/// <summary> カラーガイドの描画領域の右マージンは0</summary>
		const int MarginRight = 0;
		/// <summary> カラーガイドの描画領域の上マージンは0</summary>
		const int MarginTop = 0;
		/// <summary> カラーガイドの描画領域の下マージンは0</summary>
		const int MarginBottom = 0;

		/// <summary>
		/// 制御対象となるコントロール
		/// </summary>
		D3ViewerControl control;

		/// <summary>
		/// マウス移動中か否かを示す。
		/// </summary>
		bool moving;

		/// <summary>
		/// マウス移動開始時の移動前の描画領域。
		/// </summary>
		Rectangle startDrawingBounds;
		/// <summary>
		/// マウス移動開始時の移動前のカラーバー領域。
		/// </summary>
		Rectangle startbarDrawingBounds;
		/// <summary>
		/// マウス移動開始時の移動前のマウス位置。
		/// </summary>
		Point startMousePos;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_control"></param>
		public D3ColorGuideOperation( D3ViewerControl _control )
		{
			this.control = _control;
		}

		public void Dispose()
		{
			this.control = null;
		}

		/// <summary>
		/// マウス移動中か否かを示す。
		/// </summary>
		public bool IsMoving { get { return this.moving; } }

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.moving = false;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Uninitialize()
		{
			this.moving = false;
		}

		/// <summary>
		/// マウスボタンダウンイベント通知
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns>true:メソッド内でイベントを消化したのでイベント処理の継続無し。 false:イベント処理の継続あり</returns>
		public bool MouseDown( object sender, MouseEventArgs e )
		{
			if ( !control.ColorGuide.Enabled || !control.ColorGuide.Visible )
				return false;

			// 左ボタンでなければカーソルだけ元に戻して終了する
			if ( e.Button != MouseButtons.Left )
			{
				// A non-left press clears the hover cursor that MouseMove set, but only if it is
				// still the glove.
				if ( this.control.Cursor == M3DCursors.Glove )
					this.control.Cursor = Cursors.Default;
				return false;
			}

			// カラーガイド領域上であればマウス移動開始
			Rectangle barRect = this.control.ColorGuide.Bounds;
			if ( barRect.Contains( e.Location ) )
			{
				// マウスカーソルを変更しつつマウス移動を開始
				Cursor.Current = M3DCursors.GloveGrip;
				this.moving = true;
				// 移動工程で使用する値を保存しておく
				this.startMousePos = e.Location;
				this.startDrawingBounds = this.control.ColorGuide.DrawingBounds;
				this.startbarDrawingBounds = barRect;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// マウスボタンアップイベント通知
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns>true:メソッド内でイベントを消化したのでイベント処理の継続無し。 false:イベント処理の継続あり</returns>
		public bool MouseUp( object sender, MouseEventArgs e )
		{
			if ( !control.ColorGuide.Enabled || !control.ColorGuide.Visible )
				return false;

			// Only a drag started by MouseDown is finished here; a release without a drag passes
			// through.
			if ( this.IsMoving )
			{
				// マウス位置によってカーソルを適当に切り替える
				if ( this.control.ColorGuide.Bounds.Contains( e.Location ) )
				{
					this.control.Cursor = M3DCursors.Glove;
				}
				else
				{
					this.control.Cursor = Cursors.Default;
				}

				// マウス移動を終了
				this.moving = false;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// マウスムーブイベント通知
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns>true:メソッド内でイベントを消化したのでイベント処理の継続無し。 false:イベント処理の継続あり</returns>
		public bool MouseMove( object sender, MouseEventArgs e )
		{
			if ( !control.ColorGuide.Enabled || !control.ColorGuide.Visible )
				return false;

			if ( this.IsMoving )
			{
				// マウス移動量の算出
				int offX = e.X - this.startMousePos.X;
				int offY = e.Y - this.startMousePos.Y;
				// 推測される新しい位置を求める
				Rectangle newDrawingBounds = this.startDrawingBounds;
				newDrawingBounds.Offset( offX, offY );

				// 新しい位置が妥当であるかどうか確認してfixさせる
				if ( control.Width < newDrawingBounds.Right )
					newDrawingBounds.X = control.Width - newDrawingBounds.Width;
				// The left and top checks run last, so a guide larger than the control sticks to
				// the left or top edge.
				if ( 0 > newDrawingBounds.X )
					newDrawingBounds.X = 0;
				if ( control.Height < newDrawingBounds.Bottom )
					newDrawingBounds.Y = control.Height - newDrawingBounds.Height;
				if ( 0 > newDrawingBounds.Y )
					newDrawingBounds.Y = 0;

				// fixしてみたら一緒だったら動かなかったということで更新しない
				offX = newDrawingBounds.X - this.startDrawingBounds.X;
				offY = newDrawingBounds.Y - this.startDrawingBounds.Y;
				// When clamping cancels the move, nothing is written.
				if ( 0 != offX || 0 != offY )
				{
					// 描画領域を更新する
					Point newBarBounds = new Point( this.startbarDrawingBounds.X + offX, this.startbarDrawingBounds.Y + offY );
					Rectangle rect = new Rectangle( newBarBounds, control.ColorGuide.Size );

					// Dragging turns off automatic placement and sizing. The control size is
					// stored with the rectangle, presumably so the bounds can be related to the
					// view size they were set for.
					if ( control.D3ViewerData.ApplicationData.D2ColorGuideAutoLocation ||
						 control.D3ViewerData.ApplicationData.D2ColorGuideAutoSize )
					{
						// 自動設定オンの場合はオフにしてコントロールの操作を有効にする
						control.D3ViewerData.ApplicationData.D2ColorGuideBarViewingSize = control.Size;
						control.D3ViewerData.ApplicationData.D2ColorGuideBarBounds = rect;
						control.D3ViewerData.ApplicationData.D2ColorGuideAutoLocation = false;
						control.D3ViewerData.ApplicationData.D2ColorGuideAutoSize = false;
					}
					else
					{
						// 自動設定オフの場合は常に描画する矩形を更新
						if ( control.D3ViewerData.ApplicationData.D2ColorGuideBarViewingSize != control.Size )
						{
							control.D3ViewerData.ApplicationData.D2ColorGuideBarViewingSize = control.Size;
						}
						if ( control.D3ViewerData.ApplicationData.D2ColorGuideBarBounds != rect )
						{
							control.D3ViewerData.ApplicationData.D2ColorGuideBarBounds = rect;
						}
					}
				}
				// The event counts as used for every move during a drag, even when nothing moved.
				return true;
			}
			else
			{
				// マウスカーソル位置によってカーソルを適当に切り替える
				if ( this.control.ColorGuide.Bounds.Contains( e.Location ) )
				{
					// Hovering over the guide is also consumed, so the host leaves the glove
					// cursor in place.
					this.control.Cursor = M3DCursors.Glove;
					return true;
				}
				else if ( this.control.Cursor == M3DCursors.Glove )
				{
					this.control.Cursor = Cursors.Default;
				}
			}
			return false;
		}

		/// <summary>
		/// マウスホイールイベント通知
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns>true:メソッド内でイベントを消化したのでイベント処理の継続無し。 false:イベント処理の継続あり</returns>
		public bool MouseWheel( object sender, MouseEventArgs e )
		{
			// Wheel events are never used.
			return false;
		}
	}
}
