namespace MiraTo.M3DApp.Win32API
{
	//------------------------------------------------------------
	/// <summary>
	/// iniファイルのキー値と拡張した型の値とを相互に変換する
	/// </summary>
	//------------------------------------------------------------
	public interface IIniFileValueConverter
	{
		/// <summary>
		/// キー値を拡張した型の値に変換する
		/// </summary>
		/// <param name="keyValue">iniファイルのキー値(キーが無い時はnull)</param>
		/// <param name="def">値が取得できない時に返す値</param>
		/// <returns>拡張した型の値</returns>
		object ToObject(string keyValue, object def);

		/// <summary>
		/// 拡張した型の値をキー値に変換する
		/// </summary>
		/// <param name="val">拡張した型の値</param>
		/// <returns>iniファイルに保存するキー値</returns>
		string ToKeyValue(object val);
	}
}
