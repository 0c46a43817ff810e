/*
 * Lays out two side-by-side panels separated by a 4-pixel vertical bar, and can draw a colored
 * frame around the panel marked as selected. The bar can be dragged with the mouse or nudged with
 * the Left and Right keys. LayoutControl recomputes all geometry from splitDistance (pixels) and
 * splitDistanceRel (fraction of width). A drag or key press moves only the MovingSplitter overlay;
 * the new position is written to both fields on mouse-up or key-up, and then the control is laid
 * out again. Changing the selected panel, the frame visibility or the frame color refreshes the
 * frames and the bar color together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
	/// <summary>
	/// サイズ変更可能な2分割コントロールです。
	/// </summary>
	internal class DocumentFormDoubleViewSplitterControl : Panel
	{
		/// <summary>選択状態を表示するパネル</summary>
		private Panel selectionPanel;
		/// <summary>選択状態を表示するかどうか</summary>
		private bool selectionFrameVisible = false;
		/// <summary>選択枠の色</summary>
		private Color selectionFrameColor = Color.Red;
		/// <summary>分割位置(Px単位)</summary>
		private int splitDistance = int.MinValue;
		/// <summary>分割位置(割合)</summary>
		private double splitDistanceRel = -1;

		/// <summary>Panel1</summary>
		private Panel panel1;
		/// <summary>Panel2</summary>
		private Panel panel2;
		/// <summary>Panel1とPanel2を仕切る分割バー</summary>
		private Panel splitter;
		/// <summary>分割バーとリサイズ可能領域</summary>
		private MovingSplitter movingSplitter;

		/// <summary>Panel1の上側選択枠</summary>
		private Panel top1SelectionFrame = new Panel();
		/// <summary>Panel1の下側選択枠</summary>
		private Panel bottom1SelectionFrame = new Panel();
		/// <summary>Panel1の左側選択枠</summary>
		private Panel side1SelectionFrame = new Panel();
		/// <summary>Panel2の上側選択枠</summary>
		private Panel top2SelectionFrame = new Panel();
		/// <summary>Panel2の下側選択枠</summary>
		private Panel bottom2SelectionFrame = new Panel();
		/// <summary>Panel2の右側選択枠</summary>
		private Panel side2SelectionFrame = new Panel();

		/// <summary>分割バーのデフォルトの色</summary>
		private static readonly Color SplitterDefaultColor = SystemColors.Control;

		/// <summary>フレーム類</summary>
		private Panel[] frames;

		/// <summary>リサイズ中かどうか</summary>
		private bool isResizing;
		/// <summary>分割バーのドラッグ中かどうか</summary>
		private bool isSplitterMouseDown;
		/// <summary>初回表示かどうか</summary>
		private bool isShown;

		/// <summary>コンストラクタ</summary>
		public DocumentFormDoubleViewSplitterControl()
		{
			// Each frame is added before the panels, so it sits earlier in the Controls collection
			// and therefore in front in the z-order, drawing on top of the panel it outlines.
			BackColor = Color.Black;

			// 選択枠を作る
			frames = new Panel[] {
				top1SelectionFrame,
				bottom1SelectionFrame,
				side1SelectionFrame,
				top2SelectionFrame,
				bottom2SelectionFrame,
				side2SelectionFrame,
			};
			foreach (var p in frames)
			{
				p.BackColor = selectionFrameColor;
				p.Visible = false;
				Controls.Add(p);
			}

			// Panelを作る
			panel1 = new Panel();
			panel2 = new Panel();
			// Panel2 is the initial selection, but the frame stays hidden until
			// SelectionFrameVisible is set to true.
			selectionPanel = Panel2;
			selectionFrameVisible = false;

			// 分割バー
			// 選択されていたら、選択中の色にする
			splitter = new Panel();
			// Because selectionFrameVisible was just set to false, the bar always starts in
			// SplitterDefaultColor.
			splitter.BackColor = selectionFrameVisible ? selectionFrameColor : SplitterDefaultColor;

			// リサイズ可能エリア
			// 分割バーと常に一緒に動かす
			movingSplitter = new MovingSplitter();
			movingSplitter.Cursor = Cursors.VSplit;
			// The overlay takes the bar's color so it looks the same as the bar while it is not
			// moving.
			movingSplitter.BackColor = splitter.BackColor;
			movingSplitter.MouseDown += MovingSplitter_MouseDown;
			movingSplitter.MouseUp += MovingSplitter_MouseUp;
			movingSplitter.MouseMove += MovingSplitter_MouseMove;
			movingSplitter.DoubleClick += MovingSplitter_DoubleClick;
			movingSplitter.KeyDown += MovingSplitter_KeyDown;
			movingSplitter.KeyUp += MovingSplitter_KeyUp;

			// movingSplitter is added before splitter, so it lies in front of it with the same
			// bounds and receives all mouse and key input for the bar.
			Controls.Add(movingSplitter);
			Controls.Add(splitter);
			Controls.Add(panel1);
			Controls.Add(panel2);

			// Runs with the constructor-time Width; with splitDistance at int.MinValue this
			// centers the bar.
			LayoutControl();
		}

		/// <summary>
		/// パネル1
		/// </summary>
		[Browsable(false)]
		public Panel Panel1
		{
			get
			{
				return panel1;
			}
		}
		/// <summary>
		/// パネル2
		/// </summary>
		[Browsable(false)]
		public Panel Panel2
		{
			get
			{
				return panel2;
			}
		}

		/// <summary>
		/// 分割位置を割合で取得/設定します。負ならデフォルトの位置
		/// </summary>
		[Browsable(false)]
		public double SplitDistanceRel
		{
			get
			{
				return splitDistanceRel;
			}
			set
			{
				splitDistanceRel = value;
				// Before the handle exists, Width may not be final, so only the fraction is stored
				// here and OnHandleCreated converts it to pixels later.
				if (IsHandleCreated)
				{
					// A value of zero or less restores the int.MinValue sentinel, which makes
					// LayoutControl center the bar.
					if (splitDistanceRel <= 0)
					{
						splitDistance = int.MinValue;
					}
					else
					{
						// For example, Width 800 with a fraction of 0.3 gives a split distance of
						// 240.
						splitDistance = (int)Math.Round(Width * this.SplitDistanceRel, 0, MidpointRounding.AwayFromZero);
					}
					// 再配置する
					LayoutControl();
				}
			}
		}

		/// <summary>
		/// 分割バーの幅(高さ)
		/// </summary>
		[Browsable(false)]
		private int SplitWidth
		{
			get
			{
				// The same 4 pixels is also used as the selection frame thickness in
				// LayoutControl.
				return 4;
			}
		}
		/// <summary>
		/// パネル1の最小サイズ
		/// </summary>
		[Browsable(false)]
		private int Panel1MinSize
		{
			get
			{
				// This is the lowest x the bar's left edge may take.
				return 25;
			}
		}
		/// <summary>
		/// パネル2の最小サイズ
		/// </summary>
		[Browsable(false)]
		private int Panel2MinSize
		{
			get
			{
				// The bar's left edge may go no further right than Width minus this value.
				return 25;
			}
		}

		/// <summary>
		/// 選択パネル
		/// </summary>
		[Browsable(false)]
		public Panel SelectionPanel
		{
			get
			{
				return selectionPanel;
			}
			set
			{
				selectionPanel = value;

				// Frames are refreshed first, then the bar is recolored, because with a frame
				// shown the bar acts as the frame's fourth side along the shared edge.
				VisibleSelectionFrame();
				if (SelectionPanel != null && SelectionFrameVisible)
				{
					// 選択していて枠を表示する場合は、選択色にする
					splitter.BackColor = selectionFrameColor;
				}
				else
				{
					// 違うならデフォルトの色
					splitter.BackColor = SplitterDefaultColor;
				}
				movingSplitter.BackColor = splitter.BackColor;
			}
		}
		/// <summary>
		/// 枠線の色
		/// </summary>
		[Browsable(false)]
		public Color SelectionFrameColor
		{
			get
			{
				return selectionFrameColor;
			}
			set
			{
				selectionFrameColor = value;
				// All six frames are recolored, including hidden ones, so a frame that appears
				// later already has the current color.
				foreach (var f in frames)
				{
					f.BackColor = selectionFrameColor;
				}

				// 選択色にする
				if (SelectionPanel != null && SelectionFrameVisible)
				{
					// 選択していて枠を表示する場合は、選択色にする
					splitter.BackColor = selectionFrameColor;
				}
				else
				{
					// 違うならデフォルトの色
					splitter.BackColor = SplitterDefaultColor;
				}
				movingSplitter.BackColor = splitter.BackColor;
			}
		}
		/// <summary>
		/// 枠線を表示するかどうか
		/// </summary>
		[Browsable(false)]
		public bool SelectionFrameVisible
		{
			get
			{
				return selectionFrameVisible;
			}
			set
			{
				selectionFrameVisible = value;

				VisibleSelectionFrame();
				if (SelectionPanel != null && SelectionFrameVisible)
				{
					// 選択していて枠を表示する場合は、選択色にする
					splitter.BackColor = selectionFrameColor;
				}
				else
				{
					// 違うならデフォルトの色
					splitter.BackColor = SplitterDefaultColor;
				}
				movingSplitter.BackColor = splitter.BackColor;
			}
		}

		/// <summary>
		/// 分割バーの色
		/// </summary>
		[Browsable(false)]
		public Color SplitterColor
		{
			get
			{
				return SplitterDefaultColor;
			}
		}

		#region シリアライズされないプロパティ
		/// <summary>
		/// 分割位置をデザイン時にシリアライズされないようにする
		/// </summary>
		private bool ShouldSerializeSplitDistance()
		{
			// Returning false from a ShouldSerialize method stops the designer from writing the
			// matching property into generated code.
			return false;
		}
		/// <summary>
		/// 枠線を表示するかどうかをデザイン時にシリアライズされないようにする
		/// </summary>
		private bool ShouldSerializeSelectedFrameVisible()
		{
			return false;
		}
		/// <summary>
		/// 選択中パネルをデザイン時にシリアライズされないようにする
		/// </summary>
		private bool ShouldSerializeSelectedPanel()
		{
			return false;
		}
		#endregion

		/// <summary>ハンドルが作成された時</summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// ハンドルが生成される前にSplitDistanceRelが指定されたらここで反映させる
			if (splitDistanceRel > 0)
			{
				// Applies a fraction that was set before the handle existed, now that Width is
				// known.
				splitDistance = (int)Math.Round(Width * this.SplitDistanceRel, 0, MidpointRounding.AwayFromZero);
				LayoutControl();
			}
		}
		/// <summary>サイズが変更された時</summary>
		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			// While this flag is set, LayoutControl computes the bar position from the fraction,
			// so the bar keeps its proportion instead of its pixel offset.
			isResizing = true;
			LayoutControl();
			isResizing = false;
		}
		/// <summary>表示状態が変更された時</summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Runs only on the first time the control becomes visible; later show and hide changes
			// do no layout and do not move focus.
			if (Visible && isShown == false)
			{
				LayoutControl();

				// 表示されたときにPanel1にフォーカスする
				this.Panel1.Focus();
				isShown = true;
			}
		}

		/// <summary>
		/// 再配置する
		/// </summary>
		private void LayoutControl()
		{
			// Layout is suspended on this control and on every child so the many Bounds
			// assignments below cause a single layout pass when they are resumed at the end.
			SuspendLayout();

			splitter.SuspendLayout();
			movingSplitter.SuspendLayout();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			foreach (var f in frames)
			{
				f.SuspendLayout();
			}

			// 分割バーの位置を決める
			int splitX;
			// Any negative value means no position has been chosen. For example, Width 804 gives
			// (804 - 4) / 2 = 400.
			if (splitDistance < 0)
			{
				// 初期状態の時は、ちょうど半分にしておく
				splitX = (Width - this.SplitWidth) / 2;
			}
			else if (isResizing)
			{
				splitX = (int)Math.Round(Width * this.splitDistanceRel, 0, MidpointRounding.AwayFromZero);
			}
			else
			{
				splitX = this.splitDistance;
			}
			// ただし分割バー移動可能な領域より外側に行かないように補正しておく
			int splitXMin = this.Panel1MinSize;
			int splitXMax = Width - this.Panel2MinSize;
			// This clamps the bar into [25, Width - 25]; for Width 300 the range is 25..275. If
			// the control is narrower than 50 pixels, Math.Max runs last, so the lower bound wins
			// and the bar sits at 25.
			splitX = Math.Max(Math.Min(splitX, splitXMax), splitXMin);

			// 分割バーとリサイズ可能領域
			splitter.Bounds = new Rectangle(splitX, 0, this.SplitWidth, Height);
			movingSplitter.Bounds = splitter.Bounds;

			// Panel1
			panel1.Bounds = new Rectangle(0, 0, splitter.Left, Height);

			// Panel2
			panel2.Bounds = new Rectangle(splitter.Right, 0, Width - splitter.Right, Height);

			// 枠線
			int frameThickness = splitter.Width; // 枠線は、分割バーの幅と同じにする
			// Each panel's frame is drawn on its top, bottom and outer side only: left for Panel1,
			// right for Panel2. The colored bar supplies the inner side.
			var panel1Rect = this.Panel1.Bounds;
			top1SelectionFrame.Bounds = new Rectangle(panel1Rect.Left, panel1Rect.Top, panel1Rect.Width, frameThickness);
			bottom1SelectionFrame.Bounds = new Rectangle(panel1Rect.Left, panel1Rect.Bottom - frameThickness, panel1Rect.Width, frameThickness);
			side1SelectionFrame.Bounds = new Rectangle(panel1Rect.Left, panel1Rect.Top, frameThickness, panel1Rect.Height);
			var panel2Rect = this.Panel2.Bounds;
			top2SelectionFrame.Bounds = new Rectangle(panel2Rect.Left, panel2Rect.Top, panel2Rect.Width, frameThickness);
			bottom2SelectionFrame.Bounds = new Rectangle(panel2Rect.Left, panel2Rect.Bottom - frameThickness, panel2Rect.Width, frameThickness);
			side2SelectionFrame.Bounds = new Rectangle(panel2Rect.Right - frameThickness, panel2Rect.Top, frameThickness, panel2Rect.Height);

			splitter.ResumeLayout();
			movingSplitter.ResumeLayout();
			panel1.ResumeLayout();
			panel2.ResumeLayout();
			foreach (var f in frames)
			{
				f.ResumeLayout();
			}
			ResumeLayout();
		}

		/// <summary>
		/// 選択フレームを表示状態を更新する
		/// </summary>
		private void VisibleSelectionFrame()
		{
			// If the selection is neither panel, for example null, every frame is hidden.
			if (SelectionPanel == Panel1)
			{
				// Panel1を選択した
				top2SelectionFrame.Visible = false;
				bottom2SelectionFrame.Visible = false;
				side2SelectionFrame.Visible = false;
				top1SelectionFrame.Visible = this.SelectionFrameVisible;
				bottom1SelectionFrame.Visible = this.SelectionFrameVisible;
				side1SelectionFrame.Visible = this.SelectionFrameVisible;
			}
			else if (SelectionPanel == Panel2)
			{
				top1SelectionFrame.Visible = false;
				bottom1SelectionFrame.Visible = false;
				side1SelectionFrame.Visible = false;
				top2SelectionFrame.Visible = this.SelectionFrameVisible;
				bottom2SelectionFrame.Visible = this.SelectionFrameVisible;
				side2SelectionFrame.Visible = this.SelectionFrameVisible;
			}
			else
			{
				foreach (var f in frames)
				{
					f.Visible = false;
				}
			}
		}

		/// <summary>
		/// 移動用バーのマウスが押された
		/// </summary>
		private void MovingSplitter_MouseDown(object sender, MouseEventArgs e)
		{
			// スプリッタのドラッグ開始
			isSplitterMouseDown = true;
			// Taking focus lets the arrow keys reach the bar and switches its painting to the
			// hatched focus brush.
			movingSplitter.Focus();
		}
		/// <summary>
		/// 移動用バーのマウスが離された
		/// </summary>
		private void MovingSplitter_MouseUp(object sender, MouseEventArgs e)
		{
			// スプリッタのドラッグ終了
			isSplitterMouseDown = false;
			// A click that did not move the bar changes nothing and causes no layout.
			if (movingSplitter.IsMoving)
			{
				movingSplitter.IsMoving = false;
				splitDistance = movingSplitter.Left;
				// For example, a left edge of 240 in an 800-pixel control stores a fraction of
				// 0.3.
				splitDistanceRel = (double)splitDistance / (double)Width;
				LayoutControl();
			}
		}
		/// <summary>
		/// 移動用バーのマウスが移動した
		/// </summary>
		private void MovingSplitter_MouseMove(object sender, MouseEventArgs e)
		{
			if (isSplitterMouseDown)
			{
				// 移動
				movingSplitter.IsMoving = true;
				// The screen cursor position is converted into this control's coordinates rather
				// than using e.Location, because e.Location is relative to the moving overlay
				// itself.
				var p = Cursor.Position;
				var localP = PointToClient(p);
				int splitXMin = this.Panel1MinSize;
				int splitXMax = Width - this.Panel2MinSize;
				int splitX = Math.Max(Math.Min(localP.X, splitXMax), splitXMin);
				movingSplitter.Left = splitX;
			}
		}
		/// <summary>
		/// 分割バーをダブルクリックされた
		/// </summary>
		private void MovingSplitter_DoubleClick(object sender, EventArgs e)
		{
			// Through the SplitDistanceRel setter this resets splitDistance to the sentinel and
			// re-centers the bar, provided the handle exists.
			this.SplitDistanceRel = -1; // 初期位置に戻す
		}

		/// <summary>
		/// 移動用バーのキーボードが押された
		/// </summary>
		private void MovingSplitter_KeyDown(object sender, KeyEventArgs e)
		{
			int delta = 0;
			if (e.KeyCode == Keys.Left) delta--;
			else if (e.KeyCode == Keys.Right) delta++;
			else return;

			// Each key press moves the bar one pixel. A step that would leave the allowed range is
			// ignored rather than clamped.
			int newSplitX = movingSplitter.Left + delta;
			int splitXMin = this.Panel1MinSize;
			int splitXMax = Width - this.Panel2MinSize;
			if (newSplitX >= splitXMin && newSplitX <= splitXMax)
			{
				movingSplitter.Left = newSplitX;
				movingSplitter.IsMoving = true;
			}
		}
		/// <summary>
		/// 移動用バーのキーボードが離された
		/// </summary>
		private void MovingSplitter_KeyUp(object sender, KeyEventArgs e)
		{
			// The new position is committed on key release, matching the commit on mouse-up.
			if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
			{
				if (movingSplitter.IsMoving)
				{
					movingSplitter.IsMoving = false;
					splitDistance = movingSplitter.Left;
					splitDistanceRel = (double)splitDistance / (double)Width;
					LayoutControl();
				}
			}
		}

		#region class MovingSplitter ---------------------------------------
		/// <summary>
		/// 分割バーを移動するためのコントロール
		/// </summary>
		private class MovingSplitter : Control
		{
			/// <summary>フォーカスされているときの描画に使うブラシ</summary>
			private Brush focusBrush;
			/// <summary>フォーカスされていないときの分割バーの描画に使うブラシ</summary>
			private Brush normalBrush;
			/// <summary>フォーカスされていないときの分割バーの枠の描画に使うペン</summary>
			private Pen borderPen;

			/// <summary>分割バーが移動中か</summary>
			private bool isMoving = false;

			/// <summary>コンストラクタ</summary>
			public MovingSplitter()
			{
				// フォーカスされているときの描画に使うブラシは、黒とコントロール色の格子パターン
				focusBrush = new System.Drawing.Drawing2D.HatchBrush(
					System.Drawing.Drawing2D.HatchStyle.Percent50,
					Color.Black,
					System.Drawing.SystemColors.Control
				);
				// フォーカスされていないときの分割バーの描画に使うブラシ
				normalBrush = new SolidBrush(this.BackColor);
				// フォーカスされていないときの分割バーの枠の描画に使うペン
				borderPen = new Pen(this.BackColor);
			}

			/// <summary>
			/// リソースを解放する
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				// Each resource is null-checked and then cleared, so a repeated Dispose does not
				// dispose the same resource twice.
				base.Dispose(disposing);

				// それぞれのリソースを解放
				focusBrush?.Dispose();
				focusBrush = null;
				normalBrush?.Dispose();
				normalBrush = null;
				borderPen?.Dispose();
				borderPen = null;
			}

			/// <summary>背景色</summary>
			public override Color BackColor
			{
				get
				{
					return base.BackColor;
				}
				set
				{
					base.BackColor = value;

					// The brush and pen capture a color when they are created, so both are rebuilt
					// whenever BackColor changes; the old ones are disposed first.
					normalBrush?.Dispose();
					normalBrush = new SolidBrush(this.BackColor);
					borderPen?.Dispose();
					borderPen = new Pen(this.BackColor);
				}
			}
			/// <summary>分割バーが移動中か</summary>
			public bool IsMoving
			{
				get
				{
					return isMoving;
				}
				set
				{
					// The control repaints only when the value actually changes, because the
					// border is drawn only while the bar is not moving.
					if (isMoving != value)
					{
						isMoving = value;
						Refresh();
					}
				}
			}

			#region OnXXXX ---------------------------------
			/// <summary>
			/// 要求されている無効な領域を再描画する
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				if (this.IsDisposed) return;

				// 背景を塗りつぶす
				e.Graphics.FillRectangle(Focused ? focusBrush : normalBrush, new Rectangle(0, 0, Width, Height));

				// 分割バーが動かされてないときは枠を描画する
				if (IsMoving == false)
				{
					// Width - 1 and Height - 1 keep the rectangle's right and bottom edges inside
					// the control.
					e.Graphics.DrawRectangle(borderPen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
				}
			}
			/// <summary>
			/// フォーカスを得た時
			/// </summary>
			protected override void OnGotFocus(EventArgs e)
			{
				base.OnGotFocus(e);

				Refresh(); // フォーカスされたら色を変える
			}
			/// <summary>
			/// フォーカスを失った時
			/// </summary>
			protected override void OnLostFocus(EventArgs e)
			{
				base.OnLostFocus(e);

				Refresh(); // フォーカスが外れたら色を戻す
			}
			/// <summary>
			/// キーが押された時
			/// </summary>
			protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
			{
				base.OnPreviewKeyDown(e);

				// 左右キーが押された時、他のコントロールに渡さない
				if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
				{
					// Marking Left and Right as input keys makes them arrive as KeyDown events on
					// the bar instead of moving focus.
					e.IsInputKey = true;
				}
			}
			#endregion
		}
		#endregion
	}
}
