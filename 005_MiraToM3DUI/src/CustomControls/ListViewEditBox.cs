/*
 * TextBox that the grid places over one ListView cell to edit its text in place. The constructor
 * sizes and positions itself over the cell, copies the cell text, turns off the list's scrolling,
 * attaches to the list and takes focus. Enter, Escape and loss of focus all end the edit through
 * one path that raises Edited with the original and new text. A handler that sets Cancel keeps the
 * box open and focused; otherwise scrolling is restored and the box is hidden. The box itself
 * never writes the new text back into the cell.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// ListViewに埋め込む編集ボックス
	/// </summary>
	class ListViewEditBox : TextBox
	{
		/// <summary>
		/// 元のデータ
		/// </summary>
		private readonly string defaultValue = string.Empty;
		/// <summary>
		/// parentコントロールがScrollable属性だったものを一時保存しておくための変数
		/// </summary>
		private bool parentScrollable;
    /// <summary>
    /// クラスの新しいインスタンスを初期化します
    /// </summary>
    /// <param name="parent">親となるコントロール</param>
    /// <param name="item">親になる項目</param>
    /// <param name="subitemIndex">編集する親項目の編集列</param>
    public ListViewEditBox(ListView parent, ListViewItem item, int subitemIndex)
    {
      // 編集前のデータを保持しておく
      this.defaultValue = item.SubItems[subitemIndex].Text;
      // 編集ボックスの表示が親コントロールからはみ出ないように、
      // 親コントロールの現在の幅から対象リストビューアイテムの
      // 列の位置（何列目か）を(デザイン時に指定した列幅分足し合わせて) 取得する
      int left = 0;
      // The left edge is the sum of the widths of the columns before the edited one; with widths
      // 80 and 120, editing column 2 puts the box at 200.
      for (int i = 0; i < subitemIndex; i++)
      {
        // 左端の位置は対象列の左の列の幅をすべて加算する
        left += parent.Columns[i].Width;
      }
      // 編集ボックスの幅は対象列の幅（ｘ座標の値を正確に取得できないのでかなり面倒な計算をしないといけない）
      // 縦は双方同じ
      int width = item.SubItems[subitemIndex].Bounds.Width;
      // The box is 4 pixels shorter than the cell and placed 1 pixel above the item's position.
      int height = item.SubItems[subitemIndex].Bounds.Height - 4;
      // 算出したサイズを設定する
      this.Size = new System.Drawing.Size(width, height);
      this.Left = left;
      // ｙ座標は対象リストビューアイテムに保持されている位置情報で決める
      this.Top = item.Position.Y - 1;
      // 編集前の値を初期値（デフォルト設定）として自身に登録しておく
      this.Text = this.defaultValue;
      // 当コントロールがフォーカスを失った時のイベントで
      // 編集終了させるようにします
      this.LostFocus += new EventHandler(this.textbox_LostFocus);
      // 文字入力のモードはIMEの状態を変えないようにする。
      // 日本語⇔英語で切り替えたりしない。
      this.ImeMode = ImeMode.NoControl;
      // 複数行
      this.Multiline = false;
      // Enterキー・Escキーで編集を終了させる
      this.KeyDown += textbox_KeyDown;
      // 親リストビューアイテムの水平方向のスクロールバーを一時的に削除しておく
      // 編集ボックス表示中に水平スクロールを発生させないため。
      this.parentScrollable = parent.Scrollable;
      parent.Scrollable = false;
      // 親コントロールを設定する
      this.Parent = parent;
      // すぐに入力ができる状態にする
      this.Focus();
    }
		#region 追加イベント
    /// <summary>
    /// 編集した後
    /// </summary>
    public event EventHandler<EditDataEventArgs> Edited;
		#endregion
		#region EditBoxEventArgs編集ボックスイベントクラス
		/// <summary>
		/// 編集ボックスイベント引数を保持するクラス
		/// </summary>
		public class EditDataEventArgs : CancelEventArgs
		{
			/// <summary>
			/// 編集を行う前のデータ
			/// </summary>
			private object oldData;
			/// <summary>
			/// 編集された新しいデータ
			/// </summary>
			private object newData;
			/// <summary>
			/// 引数に指定したものを使ってオブジェクトを初期化します
			/// 以前と新しいデータを指定
			/// </summary>
			/// <param name="oldData">編集を行う前のデータ</param>
			/// <param name="newData">編集された新しいデータ</param>
			public EditDataEventArgs(object oldData, object newData)
			{
				this.oldData = oldData;
				this.newData = newData;
			}
			/// <summary>
			/// 編集を行う前のデータを取得
			/// </summary>
			public object OldData
			{
				get { return this.oldData; }
			}
			/// <summary>
			/// 編集された新しいデータを取得
			/// </summary>
			public object NewData
			{
				get { return this.newData; }
			}
		}
		#endregion
    /// <summary>
    /// 編集終了処理
    /// </summary>
    private void EndEdit(string newValue)
    {
      // 編集終了
      this.LostFocus -= new EventHandler(this.textbox_LostFocus);
      // 外部に対して編集データを通知する
      if (this.Edited != null)
      {
        // The LostFocus handler was removed just before this point, so hiding the box or moving
        // focus during notification cannot start a second EndEdit.
        EditDataEventArgs args = new EditDataEventArgs(this.defaultValue, newValue);
        this.Edited(this, args);
        // The refocus is posted with BeginInvoke so it runs after the current key or focus event
        // has finished, and LostFocus is re-added there so the next loss of focus ends the edit
        // again.
        if (args.Cancel)
        {
          // 編集終了させない
          this.BeginInvoke(new MethodInvoker(() =>
          {
            // 編集を再開させるのにフォーカスを失った時のイベントを自身に登録しなおす。
            this.LostFocus += new EventHandler(this.textbox_LostFocus);
            // 強制的にフォーカスを獲得する。
            this.Focus();
          }));
          return;
        }
      }
      ((ListView)this.Parent).Scrollable = this.parentScrollable;
      this.Hide();
    }
		#region 編集ボックスイベント群
    /// <summary>
    /// Enterキーで確定、Escキーで元のデータに戻して編集を終了させる
    /// </summary>
    private void textbox_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        this.EndEdit(this.Text);
      }
      else if (e.KeyCode == Keys.Escape)
      {
        // Escape reports the original text as the new value, so handlers see OldData equal to
        // NewData.
        this.EndEdit(this.defaultValue);
      }
    }
    /// <summary>
    /// フォーカスを失ったので編集を終了させる
    /// </summary>
    private void textbox_LostFocus(object sender, EventArgs e)
    {
      this.EndEdit(this.Text);
    }
		#endregion
  }
}
