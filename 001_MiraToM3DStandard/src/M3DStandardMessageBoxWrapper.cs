using System.Windows.Forms;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// メッセージボックスフォームを表示するクラスです。
	/// </summary>
	public class M3DStandardMessageBoxWrapper : IMessageBoxWrapper
	{
		//メソッド-----------------------------------------------------------
		/// <summary>メッセージ ウィンドウを表示</summary>
		/// <param name="text">メッセージ ボックスに表示するテキスト</param>
		/// <returns>
		/// System.Windows.Forms.DialogResult のいずれかの値
		/// 
		/// 指定されたボタンを含むメッセージ ボックスを、指定したメッセージを表示して開きます。 
		/// </returns>
		public DialogResult Show(string text)
		{
			// Each overload shows a modal dialog and returns the button that was pressed.
			M3DMessageBoxForm box = new M3DMessageBoxForm(text);
			return box.ShowDialog();
		}

		/// <summary>メッセージ ウィンドウを表示します。</summary>
		/// <param name="text">メッセージ ボックスに表示するテキスト</param>
		/// <param name="caption">メッセージ ボックスに表示するテキスト</param>
		/// <returns>
		/// System.Windows.Forms.DialogResult のいずれかの値
		/// 
		/// 指定されたボタンを含むメッセージ ボックスを、指定したメッセージを表示して開きます。 
		/// </returns>
		public DialogResult Show(string text, string caption)
		{
			M3DMessageBoxForm box = new M3DMessageBoxForm(text, caption);
			return box.ShowDialog();
		}

		/// <summary>メッセージ ウィンドウを表示します。</summary>
		/// <param name="owner">メッセージ ボックスの所有者を表す <see cref="T:System.Windows.Forms.IWin32Window"></see> 
		///                     を実装するオブジェクト。</param>
		/// <param name="text">メッセージ ボックスに表示するテキスト</param>
		/// <returns>
		/// System.Windows.Forms.DialogResult のいずれかの値
		/// 
		/// 指定されたボタンを含むメッセージ ボックスを、指定したメッセージを表示して開きます。 
		/// </returns>
		public DialogResult Show(IWin32Window owner, string text)
		{
			// The owner argument is not passed to the form, so this behaves the same as
			// Show(text).
			M3DMessageBoxForm box = new M3DMessageBoxForm(text);
			return box.ShowDialog();
		}

		/// <summary>メッセージ ウィンドウを表示します。</summary>
		/// <param name="owner">メッセージ ボックスの所有者を表す <see cref="T:System.Windows.Forms.IWin32Window"></see> 
		///                     を実装するオブジェクト。</param>
		/// <param name="text">メッセージ ボックスに表示するテキスト</param>
		/// <param name="caption">メッセージ ボックスに表示するテキスト</param>
		/// <returns>
		/// System.Windows.Forms.DialogResult のいずれかの値
		/// 
		/// 指定されたボタンを含むメッセージ ボックスを、指定したメッセージを表示して開きます。 
		/// </returns>
		public DialogResult Show(IWin32Window owner, string text, string caption)
		{
			// The owner argument is ignored here as well, so this matches Show(text, caption).
			M3DMessageBoxForm box = new M3DMessageBoxForm(text, caption);
			return box.ShowDialog();
		}

		/// <summary>メッセージ ウィンドウを表示します。</summary>
		/// <param name="text">メッセージ ボックスに表示するテキスト</param>
		/// <param name="caption">メッセージ ボックスに表示するテキスト</param>
		/// <param name="buttons">メッセージ ボックスに表示するボタンを指定する System.Windows.Forms.MessageBoxButtons 
		///                       値の一つ。</param>
		/// <returns>
		/// System.Windows.Forms.DialogResult のいずれかの値
		/// 
		/// 指定されたボタンを含むメッセージ ボックスを、指定したメッセージを表示して開きます。 
		/// </returns>
		public DialogResult Show(string text, string caption, MessageBoxButtons buttons)
		{
			M3DMessageBoxForm box = new M3DMessageBoxForm(text, caption, buttons);
			return box.ShowDialog();
		}

		/// <summary>メッセージ ウィンドウを表示します。</summary>
		/// <param name="text">メッセージ ボックスに表示するテキスト</param>
		/// <param name="caption">メッセージ ボックスに表示するテキスト</param>
		/// <param name="buttons">メッセージ ボックスに表示するボタンを指定する System.Windows.Forms.MessageBoxButtons 
		///                       値の一つ。</param>
		/// <param name="defaultButton">既定のボタンを指定する System.Windows.Forms.MessageBoxDefaultButton 値の一つ。</param>
		/// <returns>
		/// System.Windows.Forms.DialogResult のいずれかの値
		/// 
		/// 指定されたボタンを含むメッセージ ボックスを、指定したメッセージを表示して開きます。 
		/// </returns>
		public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
		{
			// Buttons and the default button are passed straight to the form, which decides how
			// they appear.
			M3DMessageBoxForm box = new M3DMessageBoxForm(text, caption, buttons, defaultButton);
			return box.ShowDialog();
		}
	}
}
