using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.D3View
{
	/// <summary>
	/// ｺﾏﾝﾄﾞ:XYｸﾘｯﾋﾟﾝｸﾞ.
	/// </summary>
	public class XYClippingCommandSet
	{
		#region	● ﾒﾝﾊﾞ変数
		private CommandComponent resetCommand;						//ｺﾏﾝﾄﾞ:　ﾘｾｯﾄ.
		private CommandComponent setCommand;						//ｺﾏﾝﾄﾞ:　設定.
		#endregion

		#region	● ｺﾝｽﾄﾗｸﾀ
		/// <summary>
		/// ｺﾝｽﾄﾗｸﾀ
		/// </summary>
		public XYClippingCommandSet()
		{
			// Unlike the Z set, both controls are created here, so callers attach their handlers
			// through ResetCommand and SetCommand.
			this.resetCommand = new CommandComponent();
			this.setCommand = new CommandComponent();
		}
		#endregion


		#region	● プロパティ
		/// <summary>
		/// 表示の設定
		/// </summary>
		/// <value>true:表示/false:非表示.</value>
		public bool Visible
		{
			// Write-only; shows or hides both controls together.
			set
			{
				this.resetCommand.Visible = value;
				this.setCommand.Visible = value;
			}
		}

		/// <summary>
		/// 実行可否の設定
		/// </summary>
		/// <value>true:実行可/false:実行不可.</value>
		virtual public bool Enabled
		{
			// Virtual so a subclass can add its own rules, but both controls still change
			// together.
			set
			{
				this.resetCommand.Enabled = value;
				this.setCommand.Enabled = value;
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
		/// 設定のｺﾝﾎﾟｰﾈﾝﾄ取得
		/// </summary>
		/// <value>設定ｺﾝﾎﾟｰﾈﾝﾄ.</value>
		public CommandComponent SetCommand
		{
			get
			{
				return this.setCommand;
			}
		}
		#endregion
	}
}
