/*
 * Groups the command components for the Z-axis magnification and pre-clip range controls of a 3D
 * view, so callers can show, hide, enable or disable them together. The constructor creates the
 * magnification, manual-toggle, range bottom and top, and fixed components itself. The reset and
 * auto-adjust components come from the caller. The Visible and Enabled setters push one value to
 * every component, except the fixed checkbox once HideClipAutoCommand has run. Individual
 * components are reached through the getters.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.D3View
{
	/// <summary>
	/// ｺﾏﾝﾄﾞ:Z軸倍率
	/// </summary>
	public class RatioZCommandSet
	{
		#region	● メンバ変数
		private MagnificaitonCommandComponent ratioZCommand;						//ｺﾏﾝﾄﾞ:　Z倍率.
		private CheckedCommandComponent manualRatioZCommand;						//ｺﾏﾝﾄﾞ:　自動/手動倍率ﾁｪｯｸﾎﾞｯｸｽ.
		private CommandComponent resetCommand;										//ｺﾏﾝﾄﾞ:　ﾘｾｯﾄ.
		/// <summary>
		/// Starts false and is set only by HideClipAutoCommand, never cleared, so once true the
		/// Visible and Enabled setters leave fixedCommand alone for the life of the object.
		/// </summary>
		private bool clipAutoCommandHidden;				//事前ｸﾘｯﾌﾟ:　自動/現在　非表示にする場合はtrue.

		private DecimalValuedCommandComponent zAxisRangeBottomCommand;				//ｺﾏﾝﾄﾞ:　事前ｸﾘｯﾌﾟ:　下限.
		private DecimalValuedCommandComponent zAxisRangeTopCommand;					//ｺﾏﾝﾄﾞ:　事前ｸﾘｯﾌﾟ:　上限.
		private CommandComponent autoAdjustmentCommand;								//ｺﾏﾝﾄﾞ:　事前ｸﾘｯﾌﾟ:　自動調整.
		private CheckedCommandComponent fixedCommand;								//ｺﾏﾝﾄﾞ:　事前ｸﾘｯﾌﾟ:　自動/現在.
		#endregion

		#region	● ｺﾝｽﾄﾗｸﾀ
		/// <summary>
		/// ｺﾝｽﾄﾗｸﾀ
		/// </summary>
		/// <param name="_resetCommand">ﾘｾｯﾄ押下時の処理</param>
		/// <param name="_autoAdjustmentCommand">自動調整押下時の処理</param>
		public RatioZCommandSet(CommandComponent _resetCommand, CommandComponent _autoAdjustmentCommand)
		{
			this.ratioZCommand = new MagnificaitonCommandComponent();
			// Bounds the magnification value to the range 0 to 100000.
			this.ratioZCommand.Minimum = 0;
			this.ratioZCommand.Maximum = 100000;
			this.manualRatioZCommand = new CheckedCommandComponent();
			// The caller's instance is stored as given and must not be null, because the Visible
			// and Enabled setters dereference it.
			this.resetCommand = _resetCommand;
			this.zAxisRangeTopCommand = new DecimalValuedCommandComponent();
			this.zAxisRangeBottomCommand = new DecimalValuedCommandComponent();
			this.autoAdjustmentCommand = _autoAdjustmentCommand;
			this.fixedCommand = new CheckedCommandComponent();
		}
		#endregion


		#region	● プロパティ
		/// <summary>
		/// 表示の設定
		/// </summary>
		/// <value>true:表示/false:非表示.</value>
		public bool Visible
		{
			set
			{
				this.ratioZCommand.Visible = value;
				this.manualRatioZCommand.Visible = value;
				this.resetCommand.Visible = value;
				// Skipping the checkbox here keeps a later Visible = true from showing a checkbox
				// that HideClipAutoCommand has hidden.
				if (!this.clipAutoCommandHidden)
				{
					this.fixedCommand.Visible = value;
				}
				this.zAxisRangeBottomCommand.Visible = value;
				this.zAxisRangeTopCommand.Visible = value;
				this.autoAdjustmentCommand.Visible = value;
			}
		}

		/// <summary>
		/// 実行可否の設定
		/// </summary>
		/// <value>true:実行可/false:実行不可.</value>
		virtual public bool Enabled
		{
			set
			{
				this.ratioZCommand.Enabled = value;
				this.manualRatioZCommand.Enabled = value;
				this.resetCommand.Enabled = value;
				// Once hidden, the checkbox keeps whatever Enabled state it had at that moment.
				if (!this.clipAutoCommandHidden)
				{
					this.fixedCommand.Enabled = value;
				}
				this.zAxisRangeBottomCommand.Enabled = value;
				this.zAxisRangeTopCommand.Enabled = value;
				this.autoAdjustmentCommand.Enabled = value;
			}
		}


		/// <summary>
		/// 比率Ｚのｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>比率Ｚｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public MagnificaitonCommandComponent RatioZCommand
		{
			get
			{
				// The getters return the same instances the setters update, so state set through
				// Visible or Enabled shows up on these objects.
				return this.ratioZCommand;
			}
		}

		/// <summary>
		/// ManualRatioZのｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>ManualRatioZｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public CheckedCommandComponent ManualRatioZCommand
		{
			get
			{
				return this.manualRatioZCommand;
			}
		}

		/// <summary>
		/// ﾘｾｯﾄのｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>ﾘｾｯﾄｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public CommandComponent ResetCommand
		{
			get
			{
				return this.resetCommand;
			}
		}

		/// <summary>
		/// 下限のｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>下限ｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public DecimalValuedCommandComponent ZAxisRangeBottomCommand
		{
			get
			{
				return this.zAxisRangeBottomCommand;
			}
		}

		/// <summary>
		/// 上限のｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>上限ｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public DecimalValuedCommandComponent ZAxisRangeTopCommand
		{
			get
			{
				return this.zAxisRangeTopCommand;
			}
		}

		/// <summary>
		/// 自動調整のｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>自動ｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public CommandComponent AutoAdjustmentCommand
		{
			get
			{
				return this.autoAdjustmentCommand;
			}
		}

		/// <summary>
		/// 固定のｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>固定ｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public CheckedCommandComponent FixedCommand
		{
			get
			{
				return this.fixedCommand;
			}
		}
		/// <summary>
		/// 事前クリップの自動/現在を表示しない場合呼び出す
		/// </summary>
		public void HideClipAutoCommand()
		{
			// The checkbox is hidden directly here, because Visible writes after the flag is set
			// never reach it.
			this.fixedCommand.Visible = false;
			this.clipAutoCommandHidden = true;
		}
		#endregion

	}
}
