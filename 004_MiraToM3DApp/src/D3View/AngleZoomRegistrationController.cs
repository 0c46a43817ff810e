/*
 * Runs a modal dialog for saving the current view angles and zoom into a fixed table of five
 * numbered slots, one grid row each. Do copies the slots from AngleZoomValues into a private edit
 * table, fills the grid, wires the form's commands and grid events to the private handlers, and
 * shows the dialog. The handlers change only the edit table and the grid, so a cancelled dialog
 * leaves AngleZoomValues as it was. On OK the edit table becomes AngleZoomValues, and
 * RegisteredValue then gives the slot last saved by Register. The form is kept until Dispose.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.D3View
{
	internal class AngleZoomRegistrationController : IDisposable
	{
		/// <summary>
		/// Number of slots in the edit table; a value's ID N (1 to 5) lives at index N - 1.
		/// </summary>
		const int ItemCount = 5;
		/// <summary>
		/// Pattern copied into the slots by the Reset command, index for index.
		/// </summary>
		static readonly AngleZoomValue[] DefaultValues;
		static AngleZoomRegistrationController()
		{
			DefaultValues = AngleZoomDefaultValues.Values;
		}

		AngleZoomValue[] values;

		/// <summary>
		/// View state passed to Do; the Register command copies these four numbers into the chosen
		/// slot.
		/// </summary>
		double angleX, angleY, angleZ, zoom;

		/// <summary>
		/// Working copy shown in the dialog, always five entries with ID equal to index + 1 once Do
		/// has built it.
		/// </summary>
		AngleZoomValue[] editValues;

		/// <summary>
		/// 1-based ID of the slot last saved by Register, or -1 when none has been saved since Do
		/// started.
		/// </summary>
		int registeredId;

		AngleRegistrationForm form;

		/// <summary>
		/// 角度ズーム登録対象
		/// </summary>
		public AngleZoomValue[] AngleZoomValues { get { return this.values; } set { this.values = value; } }

		/// <summary>
		/// 登録済みの値を入手
		/// </summary>
		public AngleZoomValue RegisteredValue
		{
			get
			{
				if ( this.values == null )
					return null;
				// Any ID outside 1..Length gives null, including the -1 that Do sets.
				if ( 1 > this.registeredId || this.values.Length < this.registeredId )
					return null;
				return this.values[this.registeredId - 1];
			}
		}


		/// <summary>
		/// Format strings for the grid's number columns; they are read each time a row is drawn, so
		/// set them before calling Do. With "F0" an angle of 45.6 shows as "46", and with "F2" a
		/// zoom of 1.234 shows as "1.23".
		/// </summary>
		private string angleXFormat = "F0";
		private string angleYFormat = "F0";
		private string angleZFormat = "F0";
		private string zoomFormat = "F2";

		public string AngleXFormat
		{
			get { return this.angleXFormat; }
			set { this.angleXFormat = value; }
		}
		public string AngleYFormat
		{
			get { return this.angleYFormat; }
			set { this.angleYFormat = value; }
		}
		public string AngleZFormat
		{
			get { return this.angleZFormat; }
			set { this.angleZFormat = value; }
		}
		public string ZoomFormat
		{
			get { return this.zoomFormat; }
			set { this.zoomFormat = value; }
		}
		
		public AngleZoomRegistrationController() { }
		/// <summary>
		/// Disposes the form created by the last Do call and forgets it.
		/// </summary>
		public void Dispose()
		{
			if ( null != this.form )
			{
				this.form.Dispose();
				this.form = null;
			}
		}

		/// <summary>
		/// Returns true only when the dialog closes with OK, after replacing AngleZoomValues with
		/// the edited table.
		/// </summary>
		public bool Do( double angleX, double angleY, double angleZ, double zoom )
		{
			this.angleX = angleX;
			this.angleY = angleY;
			this.angleZ = angleZ;
			this.zoom = zoom;

			this.registeredId = -1;		// 登録済みIDの初期化

			// 編集用表を作る（最初は登録済みの値をコピーする）
			this.editValues = new AngleZoomValue[ItemCount];
			if ( this.values != null )
			{
				foreach ( AngleZoomValue val in this.values )
				{
					// Values whose ID is outside 1..5 are dropped; when two share an ID, the later
					// one wins. Clones keep the dialog's edits from touching the caller's objects
					// before OK.
					if ( 0 < val.ID && val.ID <= ItemCount )
					{
						this.editValues[val.ID - 1] = (AngleZoomValue)val.Clone();
					}
				}
			}
			for ( int i = 0; i < this.editValues.Length; ++i )
			{
				// Empty slots get a value with the right ID and a null name, which the grid and
				// handlers treat as unregistered.
				if ( null == this.editValues[i] )
				{
					this.editValues[i] = new M3DApp.D3View.AngleZoomValue();
					this.editValues[i].ID = i + 1;
					this.editValues[i].Name = null;
				}
			}

			// フォームを作成して設定
			this.form = M3DFactory.Instance.CreateAngleRegistrationForm();
			try
			{
				// 一覧に編集中の値を表示
				foreach ( AngleZoomValue val in this.editValues )
				{
                    M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems> item = this.form.Grid.CreateItem();
					SetValueToGridItem( val, item );
					this.form.Grid.AddItem( item );
				}

				// イベントハンドラを登録
				this.form.RegisterCommand.Execute += new EventHandler( RegisterCommand_Execute );
				this.form.RenameCommand.Execute += new EventHandler( ChangeNameCommand_Execute );
				this.form.DeleteCommand.Execute += new EventHandler( DeleteCommand_Execute );
				this.form.ResetCommand.Execute += new EventHandler( ResetCommand_Execute );
				this.form.Grid.SelectedIndexChanged += new EventHandler( Grid_SelectedIndexChanged );
				this.form.Grid.DataEdited += new EventHandler<M3DUI.CustomControls.GridComponent<AngleRegistrationForm.ListSubItems>.EditDataEventArgs>( Grid_DataEdited );

				// 最初に選択行を0番目にしておく
				this.form.Grid.SelectedIndex = 0;

				// もし登録されていない行があればそこを代わりに選択しておく
				for ( int i = 0; i < this.editValues.Length; ++i )
				{
					// The first slot without a name is preselected, so Register fills a free slot
					// rather than overwriting one.
					if ( string.IsNullOrEmpty( this.editValues[i].Name ) )
					{
						this.form.Grid.SelectedIndex = i;
						break;
					}
				}

				// ダイアログを表示
				if ( DialogResult.OK == this.form.ShowDialog() )
				{
					// 設定された値を反映
					this.values = this.editValues;
					return true;
				}
				return false;
			}
			finally
			{
				// Removing new delegates works because delegate equality compares target and
				// method; this keeps a reused form from calling these handlers twice.
				this.form.RegisterCommand.Execute -= new EventHandler( RegisterCommand_Execute );
				this.form.RenameCommand.Execute -= new EventHandler( ChangeNameCommand_Execute );
				this.form.DeleteCommand.Execute -= new EventHandler( DeleteCommand_Execute );
				this.form.ResetCommand.Execute -= new EventHandler( ResetCommand_Execute );
				this.form.Grid.SelectedIndexChanged -= new EventHandler( Grid_SelectedIndexChanged );
				this.form.Grid.DataEdited -= new EventHandler<M3DUI.CustomControls.GridComponent<AngleRegistrationForm.ListSubItems>.EditDataEventArgs>( Grid_DataEdited );
			}
		}

		private void ChangeNameCommand_Execute( object sender, EventArgs e )
		{
			// A negative index means no row is selected.
			int index = this.form.Grid.SelectedIndex;
			if ( 0 > index )
				return;
			// Starts in-place editing of the name cell; the result comes back through
			// Grid_DataEdited.
			this.form.Grid.BeginEdit( index, AngleRegistrationForm.ListSubItems.Name );
		}
		private void RegisterCommand_Execute( object sender, EventArgs e )
		{
			// 入力チェック
			string name = this.form.NewName.Trim();
			if ( string.IsNullOrEmpty( name ) )
			{
				M3DMessageBox.Show( this.form, MessageResource.AngleRegisterNewNameEmpty );
				return;
			}

			int index = this.form.Grid.SelectedIndex;
			if ( 0 > index )
				return;

			// すでに登録されていれば確認
			AngleZoomValue val = this.editValues[index];
			// Overwriting a slot that already has a name needs a Yes from the user.
			if ( !string.IsNullOrEmpty( val.Name ) )
			{
				if ( DialogResult.No == M3DMessageBox.Show( MessageResource.AngleRegisterUpdate, MessageResource.Confirm, MessageBoxButtons.YesNo ) )
					return;
			}

			// 値を設定して一覧の表示を更新
			val.Name = name;
			val.AngleX = this.angleX;
			val.AngleY = this.angleY;
			val.AngleZ = this.angleZ;
			val.Zoom = this.zoom;
			M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems> item = new M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems>();
			SetValueToGridItem( val, item );
			this.form.Grid.UpdateItem( index, item );

			// 登録済IDを更新
			this.registeredId = Convert.ToInt32( item.GetSubItem( AngleRegistrationForm.ListSubItems.ID ) );
		}
		private void DeleteCommand_Execute( object sender, EventArgs e )
		{
			// 入力チェック
			int index = this.form.Grid.SelectedIndex;
			if ( 0 > index )
				return;

			if ( DialogResult.No == M3DMessageBox.Show( MessageResource.AngleRegisterDelete, MessageResource.Confirm, MessageBoxButtons.YesNo ) )
				return;

			// 値を削除して一覧の表示を更新
			AngleZoomValue val = this.editValues[index];
			// The slot keeps its numbers, but an empty name marks it as free, so the grid shows
			// blanks.
			val.Name = string.Empty;
			M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems> item = new M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems>();
			SetValueToGridItem( val, item );
			this.form.Grid.UpdateItem( index, item );

			// 登録済IDを更新
			if ( this.registeredId == val.ID )
			{
				this.registeredId = -1;
			}
			//選択ボタン更新
			this.Grid_SelectedIndexChanged( null, EventArgs.Empty );
		}
		private void ResetCommand_Execute( object sender, EventArgs e )
		{
			// The confirmation appears once, and only if at least one slot has a name; with all
			// slots empty the reset runs without asking.
			foreach ( AngleZoomValue val in this.editValues )
			{
				if ( !string.IsNullOrEmpty( val.Name ) )
				{
					if ( DialogResult.No == M3DMessageBox.Show( MessageResource.AngleRegisterReset, MessageResource.Confirm, MessageBoxButtons.YesNo ) )
						return;
					break;
				}
			}

			// リセットに使用するパターンをコピーする
			int i = 0;
			// Names are copied as stored in the default pattern, without the "PatternN" renaming
			// that D3ViewAngleSettings applies.
			for ( ; i < DefaultValues.Length; ++i )
			{
				this.editValues[i].Name = DefaultValues[i].Name;
				this.editValues[i].AngleX = DefaultValues[i].AngleX;
				this.editValues[i].AngleY = DefaultValues[i].AngleY;
				this.editValues[i].AngleZ = DefaultValues[i].AngleZ;
				this.editValues[i].Zoom = DefaultValues[i].Zoom;
			}
			// 余りは空白
			for ( ; i < this.editValues.Length; ++i )
			{
				this.editValues[i].Name = string.Empty;
			}

			// GridComponentの値を設定
			for ( int n = 0; n < this.editValues.Length; ++n )
			{
                M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems> item = new M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems>();
				SetValueToGridItem( this.editValues[n], item );
				this.form.Grid.UpdateItem( n, item );
			}

			//選択ボタン更新
			this.Grid_SelectedIndexChanged( null, EventArgs.Empty );
		}
		/// <summary>
		/// Register is enabled for any selected row; Rename and Delete only when that row's slot
		/// has a name.
		/// </summary>
		private void Grid_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( 0 <= this.form.Grid.SelectedIndex )
			{
				this.form.RegisterCommand.Enabled = true;
				// 選択されている位置に登録済みの値があれば適用可能
				string name = this.editValues[this.form.Grid.SelectedIndex].Name;
				this.form.RenameCommand.Enabled = !string.IsNullOrEmpty( name );
				this.form.DeleteCommand.Enabled = !string.IsNullOrEmpty( name );
			}
			else
			{
				this.form.RegisterCommand.Enabled = false;
				this.form.RenameCommand.Enabled = false;
				this.form.DeleteCommand.Enabled = false;
			}
		}
		private void Grid_DataEdited( object sender, M3DUI.CustomControls.GridComponent<AngleRegistrationForm.ListSubItems>.EditDataEventArgs e )
		{
			string text = e.NewData as string;
			text = text.Trim();
			// A blank edit is ignored and the old name stays.
			if ( string.IsNullOrEmpty( text ) )
			{
				return;
			}
			int itemIndex = e.ItemIndex;

			AngleZoomValue val = this.editValues[itemIndex];
			val.Name = text;
            M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems> item = new M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems>();
			SetValueToGridItem( val, item );
			this.form.Grid.UpdateItem( itemIndex, item );
		}

		/// <summary>
		/// Fills one grid row from a value. Rows without a name show blank number columns; named
		/// rows format each number with its format string in the current culture.
		/// </summary>
		private void SetValueToGridItem( AngleZoomValue val, M3DUI.CustomControls.GridComponentItem<AngleRegistrationForm.ListSubItems> item )
		{
			item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.ID, val.ID );
			item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.Name, val.Name );

			if ( string.IsNullOrEmpty( val.Name ) )
			{
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.AngleX, "" );
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.AngleY, "" );
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.AngleZ, "" );
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.Zoom, "" );
			}
			else
			{
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.AngleX, val.AngleX.ToString( this.angleXFormat ) );
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.AngleY, val.AngleY.ToString( this.angleYFormat ) );
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.AngleZ, val.AngleZ.ToString( this.angleZFormat ) );
				item.SetSubItem( M3DUI.D3View.AngleRegistrationForm.ListSubItems.Zoom, val.Zoom.ToString( this.zoomFormat ) );
			}
		}
	}
}
