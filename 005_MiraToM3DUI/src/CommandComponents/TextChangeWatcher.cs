/*
 * Debounces the text changes of one control. Each real change restarts a stopwatch, and a 100 ms
 * timer raises TextChanged once no change has arrived for more than Timeout milliseconds. Abort
 * and FocusedOnly filter which changes count, and DoEvent raises a pending change at once.
 */
using System;
using System.Windows.Forms;

using System.Diagnostics;

namespace MiraTo.M3DUI.CommandComponents
{
	/// <summary>
	/// 文字列変更監視オブジェクト
	/// 一定時間更新がない場合のみイベントを発生する
	/// </summary>
	public class TextChangeWatcher
	{
		/// <summary>
		/// 前回テキスト変更から少なくとも1秒以上経ってからテキスト変更イベントを発行する
		/// ひらがななどの入力では変換途中に変更イベントが発生し、SprintNCから実行される
		/// また、選択なども瞬時には行われず徐々に選択されていく(変更時間を十分準備する必要がある)
		/// そのため1秒(ひらがな変換だと1文字になるような場合)を用意する
		/// </summary>
		private const int Timeout = 1000;

		/// <summary>
		/// 監視対象
		/// </summary>
		private readonly Control control;
		
		/// <summary>
		/// テキストに変更があったか
		/// </summary>
		private bool textChanged;

		/// <summary>
		/// 処理を中断しているか？内部でしか操作しない
		/// </summary>
		private bool abort;

		/// <summary>
		/// 内部保存用変数
		/// </summary>
		private string text;

		/// <summary>
		/// フォーカスあり限定か
		/// </summary>
		private bool focusedOnly;

		/// <summary>
		/// 画面更新にいくらか時間がかかるらしいので時間を計測する
		/// </summary>
		private Stopwatch textChangedTick = new Stopwatch();
		
		/// <summary>
		/// 定期イベントを発行するためのタイマー
		/// </summary>
		private readonly Timer timer = new Timer();
	
		/// <summary>
		/// 監視を開始する
		/// </summary>
		public TextChangeWatcher(Control _control)
		{
			this.control = _control;
			this.text = this.control.Text;
			this.control.TextChanged += textBox_TextChanged;
			
			this.timer.Tick += timer_Tick;
			// 更新頻度を下げる
			this.timer.Interval = 100;
			this.timer.Enabled = true;
		}
		
		/// <summary>
		/// 待機状態でないときに文字列が変更されたときに発行されるイベント
		/// </summary>
		public event EventHandler<ValuedEventArgs<Control>> TextChanged;
		
		/// <summary>
		/// テキストボックスを使用可能にするかを指定する
		/// </summary>
		public bool Enable {
			// Stopping the timer holds pending changes back until the timer runs again or DoEvent
			// is called.
			set {this.timer.Enabled = value;}
		}
		
		/// <summary>
		/// 監視を中断する
		/// </summary>
		public bool Abort {
			get {return this.abort;}
			set {
				if(this.abort == value) {
					return;
				}
				
				// Leaving abort resyncs the stored text and drops any pending change, so text
				// written during the pause is never reported.
				if(!value) {
					this.text = this.control.Text;
					this.textChanged = false;
				}
				this.abort = value;
			}
		}

		/// <summary>
		/// フォーカスありのコントロールのみイベントを発生させる
		/// </summary>
		public bool FocusedOnly {
			get {return this.focusedOnly;}
			set {this.focusedOnly = value;}
		}
		
		// Do the event if it's needed.
		public void DoEvent()
		{
			if (this.textChanged)
			{
				// The stopwatch keeps running here, but with textChanged cleared the timer ignores
				// it.
				this.textChanged = false;
				if (this.TextChanged != null)
				{
					this.TextChanged(this, new ValuedEventArgs<System.Windows.Forms.Control>(this.control));
				}
			}
		}
		
		private void textBox_TextChanged(object sender, EventArgs e)
		{
			// A TextChanged event with unchanged text is ignored. The stored text is updated even
			// while aborted or unfocused, so such changes are not reported later.
			if(this.text == this.control.Text) {
				return;
			}
			
			this.text = this.control.Text;
			if(this.abort) {
				return;
			}

			if(this.focusedOnly && !this.control.Focused) {
				return;
			}

			this.textChanged = true;
			// Restarting measures the pause from the latest change: changes at 0 and 800 ms fire
			// on the first tick after about 1800 ms.
			this.textChangedTick.Reset();
			this.textChangedTick.Start();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (!this.textChanged ||
			    (this.textChangedTick.ElapsedMilliseconds <= Timeout)) {
				return;
			}
			this.textChangedTick.Stop();
			this.textChanged = false;
			if(this.TextChanged != null) {
				this.TextChanged(this, new ValuedEventArgs<Control>(this.control));
			}
		}
	}
}
