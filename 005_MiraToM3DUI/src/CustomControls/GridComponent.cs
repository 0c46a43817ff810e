/*
 * Wraps a component as a simple editable grid, but acts only when that component is a ListView;
 * otherwise the row, selection and edit operations do nothing and SelectedIndex reads -1.
 * SetSubItem maps keys of type T to column headers. That map drives both filling rows, where each
 * GridComponentItem value is written into the cell at its column's index, and starting an edit.
 * BeginEdit records the row and key and opens a ListViewEditBox over that cell. When the box
 * reports its result, DataEdited is raised with the recorded position, and handlers may cancel to
 * keep editing. ListView selection changes are forwarded as SelectedIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// ①いくつかのコントロールをカスタムコントロールを実装して紐づけるコンポーネント<br />
	/// ②コンポーネントを実装したものをひもづけたカスタムコントロール<br />
	/// ③②を使ってコンポーネントを操作する 担当クラス<br />
	/// データグリッドのようなコントロール。
	/// ListViewを拡張する形で処理されていく処理を実装したコンポーネント。
	/// 各アイテムのサブ要素はジェネリック型に手動設定していく。
	/// </summary>
	public class GridComponent<T> : Component
	{
		/// <summary>
		/// 設定されているコンポーネント。
		/// グリッド的なコンポーネントなので、
		/// ListViewになる予定。
		/// </summary>
		private Component component = null;
		/// <summary>
		/// サブ要素
		/// 列になるかな。
		/// </summary>
		private Dictionary<T, Component> subItems = null;
		/// <summary>
		/// 編集しているアイテムのインデックスを保持しておく。
		/// </summary>
		private int editingItemIndex;
		/// <summary>
		/// 編集しているサブアイテムのキーを保持しておく。
		/// </summary>
		private T editingSubItemKey = default(T);
		/// <summary>
		/// クラスの新しいインスタンスを初期化します
		/// </summary>
		/// <param name="component">設定するコンポーネント</param>
		public GridComponent(Component component)
		{
			this.component = component;
			this.subItems = new Dictionary<T, Component>();
			// Only a ListView has its selection event hooked, so SelectedIndexChanged never fires
			// for any other wrapped component.
			if (this.component is ListView)
			{
				((ListView)this.component).SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
			}
		}
		// コンポーネントの実装
		/// <summary>
		/// オブジェクトに割り当てられているすべてのリソースをクリーンアップします
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#region 追加イベント
		/// <summary>
		/// 項目選択イベント
		/// </summary>
		public event EventHandler SelectedIndexChanged;
		/// <summary>
		/// 項目データ編集イベント
		/// </summary>
		public event EventHandler<EditDataEventArgs> DataEdited;
		#endregion
		#region 編集データイベント引数クラス
		/// <summary>
		/// 編集データイベント引数クラス
		/// </summary>
		public class EditDataEventArgs : CancelEventArgs
		{
			/// <summary>
			/// 編集を行った項目のインデックス
			/// </summary>
			private int itemIndex;
			/// <summary>
			/// 編集を行った項目の列キー
			/// </summary>
			private T subItemKey;
			/// <summary>
			/// 編集を行う前のデータ
			/// </summary>
			private object oldData;
			/// <summary>
			/// 編集された新しいデータ
			/// </summary>
			private object newData;
			/// <summary>
			/// イベント引数オブジェクト初期化
			/// </summary>
			/// <param name="itemIndex">編集を行った項目のインデックス</param>
			/// <param name="subItemKey">編集を行った項目の列キー</param>
			/// <param name="oldData">編集を行う前のデータ</param>
			/// <param name="newData">編集された新しいデータ</param>
			public EditDataEventArgs(int itemIndex, T subItemKey, object oldData, object newData)
			{
				this.itemIndex = itemIndex;
				this.subItemKey = subItemKey;
				this.oldData = oldData;
				this.newData = newData;
			}
			/// <summary>
			/// 編集を行った項目のインデックスを取得します
			/// </summary>
			public int ItemIndex
			{
				get { return this.itemIndex; }
			}
			/// <summary>
			/// 編集を行った項目の列キーを取得します
			/// </summary>
			public T SubItemKey
			{
				get { return this.subItemKey; }
			}
			/// <summary>
			/// 編集を行う前のデータを取得します
			/// </summary>
			public object OldData
			{
				get { return this.oldData; }
			}
			/// <summary>
			/// 編集された新しいデータを取得します
			/// </summary>
			public object NewData
			{
				get { return this.newData; }
			}
		}
		#endregion
		#region プロパティ（設定値の取得/設定）
		/// <summary>
		/// 選択しているインデックスを取得または設定します
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				if (this.component is ListView)
				{
					ListView lvwGrid = (ListView)this.component;
					if (lvwGrid.SelectedIndices.Count > 0)
					{
						// With several rows selected, only the first entry of SelectedIndices is
						// reported; with none, the getter falls through to -1.
						return lvwGrid.SelectedIndices[0];
					}
				}
				return -1;
			}
			set
			{
				if (this.component is ListView)
				{
					ListView lvwGrid = (ListView)this.component;
					lvwGrid.SelectedIndices.Clear();
					// An index outside the item range throws from the Items indexer, and by then
					// the previous selection has already been cleared.
					lvwGrid.Items[value].Selected = true;
				}
			}
		}
		#endregion
		/// <summary>
		/// サブ要素全般を取得
		/// </summary>
		public Component GetSubItem(T subItemKey)
		{
			// An unregistered key yields null rather than throwing.
			if (this.subItems.ContainsKey(subItemKey))
			{
				return this.subItems[subItemKey];
			}
			return null;
		}
    /// <summary>
    /// サブ要素全般を設定
    /// </summary>
    public void SetSubItem(T subItemKey, Component value)
    {
      // Assigning an existing key replaces its component, so a key always maps to one column.
      this.subItems[subItemKey] = value;
    }
    /// <summary>
    /// アイテムを生成
    /// </summary>
    public GridComponentItem<T> CreateItem()
    {
      return new GridComponentItem<T>();
    }
    /// <summary>
    /// アイテムを追加
    /// </summary>
    /// <param name="item">追加するアイテム</param>
    public void AddItem(GridComponentItem<T> item)
    {
      if (this.component is ListView)
      {
        // グリッドになるコンポーネントを取得
        ListView lvwGrid = (ListView)this.component;
        // アイテム追加
        ListViewItem lvwItem = lvwGrid.Items.Add("");
        // Creates one empty sub-item per column after the first, so every column index exists
        // before SetValueToItem writes by index; with 3 columns the row ends up with 3 cells.
        for (int i = 1; i < lvwGrid.Columns.Count; i++)
        {
          lvwItem.SubItems.Add("");
        }
        this.SetValueToItem(lvwItem, item);
      }
    }
    /// <summary>
    /// アイテムを削除
    /// </summary>
    /// <param name="index">削除するアイテムのインデックス</param>
    public void RemoveItem(int index)
    {
      if (this.component is ListView)
      {
        // グリッドになるコンポーネントを取得
        ListView lvwGrid = (ListView)this.component;
        // アイテム削除
        lvwGrid.Items.RemoveAt(index);
      }
    }
    /// <summary>
    /// アイテムを更新
    /// </summary>
    /// <param name="index">更新するアイテムのインデックス</param>
    /// <param name="newItem">新しいアイテム情報</param>
    public void UpdateItem(int index, GridComponentItem<T> newItem)
    {
      if (this.component is ListView)
      {
        // グリッドになるコンポーネントを取得
        ListView lvwGrid = (ListView)this.component;
        // アイテムを取得
        ListViewItem lvwItem = lvwGrid.Items[index];
        // 更新する
        this.SetValueToItem(lvwItem, newItem);
      }
    }
    /// <summary>
    /// 指定したアイテムの引数に指定したサブIDで編集を開始します
    /// </summary>
    /// <param name="index">アイテムのインデックス</param>
    /// <param name="subItemKey">サブID</param>
    public void BeginEdit(int index, T subItemKey)
    {
      // 今から編集するアイテムのインデックスと列キーを保持する
      this.editingItemIndex = index;
      this.editingSubItemKey = subItemKey;
      // Only one edit position is held, so a later BeginEdit call overwrites the row and key
      // reported for any box still open. The key must be registered as a ColumnHeader, otherwise
      // the lookup or the cast below throws.
      if (this.component is ListView)
      {
        // リストビュー
        ListView lvwGrid = (ListView)this.component;
        // 列
        ColumnHeader colHeader = (ColumnHeader)this.subItems[subItemKey];
        // 編集ボックス表示
        ListViewEditBox txtEditBox = new ListViewEditBox(lvwGrid, lvwGrid.Items[index], colHeader.Index);
        // Subscribing after construction is in time, because the box raises Edited only later, on
        // Enter, Escape or loss of focus.
        txtEditBox.Edited += new EventHandler<ListViewEditBox.EditDataEventArgs>(ListViewEditbox_Edited);
      }
    }
    /// <summary>
    /// 項目にサブアイテムからコレクションにある情報をセットします
    /// </summary>
    /// <param name="lvwItem">項目の一部</param>
    /// <param name="value">サブ項目の情報を保持するオブジェクト</param>
    private void SetValueToItem(ListViewItem lvwItem, GridComponentItem<T> value)
    {
      foreach (var pair in this.subItems)
      {
        ColumnHeader cHeader = pair.Value as ColumnHeader;
        if (cHeader != null)
        {
          // Entries that are not column headers are skipped, and a null value leaves the cell's
          // existing text as it was, so UpdateItem changes only the keys the new item supplies.
          object x = value.GetSubItem(pair.Key);
          if (x != null)
          {
            lvwItem.SubItems[cHeader.Index].Text = x.ToString();
          }
        }
      }
    }
    /// <summary>
    /// 選択項目変更イベント
    /// </summary>
    private void ListView_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.SelectedIndexChanged != null)
      {
        this.SelectedIndexChanged(this, e);
      }
    }
    /// <summary>
    /// 編集ボックス値変更イベント
    /// </summary>
    private void ListViewEditbox_Edited(object sender, ListViewEditBox.EditDataEventArgs e)
    {
      if (this.DataEdited != null)
      {
        // The edit box knows only the old and new text; the row index and column key come from the
        // values stored by BeginEdit.
        EditDataEventArgs args = new EditDataEventArgs(this.editingItemIndex, this.editingSubItemKey, e.OldData, e.NewData);
        this.DataEdited(this, args);
        // Copying Cancel back makes the edit box refocus and keep editing. The handler is detached
        // only when the edit is accepted, because a cancelled box raises Edited again later.
        e.Cancel = args.Cancel;
        if (!e.Cancel)
        {
          ((ListViewEditBox)sender).Edited -= new EventHandler<ListViewEditBox.EditDataEventArgs>(this.ListViewEditbox_Edited);
        }
      }
    }
  }
}
