/*
 * Ties a text control, a browse button and an open-file dialog to a single file path. Clicking the
 * assigned button opens the dialog at the current path's folder and file. Accepting a different
 * file stores it, shows it in the text control and raises SelectFileChanged. Setting FileName or
 * EditControl only syncs the control's text and raises nothing, and the control's text is never
 * read back. All three parts are optional and may be assigned in any order.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;


namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// separate from M3 Viewer
	/// </summary>
	public class SelectFileComponent : Component
	{
		private System.Windows.Forms.Control editControl;
		private System.Windows.Forms.Button btnReference;
		private System.Windows.Forms.OpenFileDialog dlgOpenFile ;
		private string fileName;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// SelectFileインスタンスを生成する。
		/// </summary>
		public SelectFileComponent()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// SelectFileインスタンスを生成する。
		/// </summary>
		/// <param name="container">自動的に削除されるコンポーネントのコレクションを格納するContainerオブジェクト。<see langword = "null" /> を指定することもできます。</param>
		public SelectFileComponent(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			this.InitializeComponent();
		}
		/// <summary>
		/// コンポーネントによって使用されているすべてのリソースを解放します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
			// Clearing the properties after disposal drops the references, and the ReferenceButton
			// setter also unhooks the Click handler from the button.
			this.EditControl = null;
			this.OpenFileDialog = null;
			this.ReferenceButton = null;
		}
    /// <summary>
    /// カスタムイベント。
    /// 選択ファイル変更イベント
    /// </summary>
    public event EventHandler SelectFileChanged = null;
		#region コンポーネントプロパティ
    /// <summary>
    /// FileName属性を取得または設定します。
    /// </summary>
    [Description("ファイル名")]
    [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    public string FileName
    {
      get { return this.fileName; }
      set
      {
        this.fileName = value;
        if (this.editControl != null)
        {
          this.editControl.Text = this.fileName;
        }
      }
    }
    /// <summary>
    /// EditControl属性を取得または設定します。
    /// </summary>
    [Description("編集コントロール")]
    public System.Windows.Forms.Control EditControl
    {
      get { return this.editControl; }
      set
      {
        this.editControl = value;
        if (this.editControl != null)
        {
          this.editControl.Text = this.fileName;
        }
      }
    }
    /// <summary>
    /// ReferenceButton属性を取得または設定します。
    /// </summary>
    [Description("参照ボタン")]
    public System.Windows.Forms.Button ReferenceButton
    {
      get { return this.btnReference; }
      set
      {
        // Assigning the same button again returns early, so its Click handler is never attached
        // twice; a different button takes the handler over from the previous one.
        if (this.btnReference == value)
        {
          return;
        }
        if (this.btnReference != null)
        {
          this.btnReference.Click -= new System.EventHandler(this.btnReference_Click);
        }
        this.btnReference = value;
        if (this.btnReference != null)
        {
          this.btnReference.Click += new System.EventHandler(this.btnReference_Click);
        }
      }
    }
    /// <summary>
    /// OpenFileDialog属性を取得または設定します。
    /// </summary>
    [Description("ファイルオープンダイアログ")]
    public System.Windows.Forms.OpenFileDialog OpenFileDialog
    {
      get { return this.dlgOpenFile; }
      set
      {
        this.dlgOpenFile = value;
      }
    }
		#endregion
    private void btnReference_Click(object sender, System.EventArgs e)
    {
      // Without an assigned dialog the click does nothing.
      if (this.dlgOpenFile != null)
      {
        // An empty path leaves the dialog's InitialDirectory unchanged; otherwise a path such as
        // dir\scan.csv opens the dialog in dir with scan.csv preselected.
        if (!string.IsNullOrEmpty(this.fileName))
        {
          this.dlgOpenFile.InitialDirectory = Path.GetDirectoryName(this.fileName);
        }
        this.dlgOpenFile.FileName = Path.GetFileName(this.fileName);
				// The path changes only when the dialog returns OK and the chosen name differs
				// from the current one, so picking the same file again raises no event.
				if (ShowFileDialogInvoker.ShowDialog(dlgOpenFile) == DialogResult.OK && this.fileName != this.dlgOpenFile.FileName)
        {
          this.fileName = this.dlgOpenFile.FileName;
          if (this.editControl != null)
          {
            this.editControl.Text = this.fileName;
          }
          if (this.SelectFileChanged != null)
          {
            this.SelectFileChanged(this, System.EventArgs.Empty);
          }
        }
      }
    }
    #region Container初期化
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。
    /// このメソッドの内容をコード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion
	}
}
