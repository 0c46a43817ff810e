namespace MiraTo.Imaging
{
	/// <summary>
	///  進捗表示/キャンセルを受けるインターフェース。
	/// </summary>
	public interface IProgressListener
	{
        /// <summary>
        /// プログレスバーなど表示します。
        /// </summary>
        /// <param name="persent">0 ％ から 100 ％</param>
		void UpdateProgress(int persent);

        /// <summary>
		/// キャンセル操作が行われたかどうか。
		/// </summary>
		bool IsProgressCancel();
	}
}
