using System;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// 結果確定時イベントのイベントアーギュメントです。
    /// </summary>
    public class ResultFixedEventArgs
    {
		/// <summary>
		/// 結果確定処理をキャンセルするかどうかを表すブール値を取得または設定します。
		/// </summary>
		public Boolean Cancel;
	}
}
