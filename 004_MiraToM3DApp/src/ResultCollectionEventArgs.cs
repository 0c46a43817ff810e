using System;

using MiraTo.D3Measurement;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// ResultCollectionに格納されているIMeasurementResultの集合が変更されたときのイベント引数となるクラス
	/// </summary>
	public class ResultCollectionEventArgs : EventArgs
	{
		/// <summary>
		/// Single-result constructors wrap the result in a one-element array, so Results is never
		/// null from those paths.
		/// </summary>
		private IMeasurementResult[] results;
		/// <summary>
		/// -1 means no group number was given or the result had no group.
		/// </summary>
		private int iGroupNumber;
		/// <summary>
		/// Only the batch AddRange passes a value; otherwise it is null.
		/// </summary>
		private IMeasurementResult selectResult;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="result"></param>
		public ResultCollectionEventArgs(IMeasurementResult result)
			: this(result, -1)
		{ }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="result"></param>
		/// <param name="iGroupNumber"></param>
		public ResultCollectionEventArgs(IMeasurementResult result, int iGroupNumber)
			: this(new IMeasurementResult[] { result }, iGroupNumber)
		{ }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="results"></param>
		public ResultCollectionEventArgs(IMeasurementResult[] results)
			: this(results, null)
		{ }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="results"></param>
		/// <param name="selectResult">選択中のresult</param>
		public ResultCollectionEventArgs(IMeasurementResult[] results, IMeasurementResult selectResult)
			: this(results, -1, selectResult)
		{
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="results"></param>
		/// <param name="iGroupNumber"></param>
		public ResultCollectionEventArgs(IMeasurementResult[] results, int iGroupNumber)
			: this(results, iGroupNumber, null)
		{ }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="results"></param>
		/// <param name="iGroupNumber"></param>
		/// <param name="selectResult"></param>
		public ResultCollectionEventArgs(IMeasurementResult[] results, int iGroupNumber, IMeasurementResult selectResult)
		{
			// The array is stored as passed, so later changes to the caller's array are visible
			// here.
			this.results = results;
			this.iGroupNumber = iGroupNumber;
			this.selectResult = selectResult;
		}

		/// <summary>
		/// 計測結果配列
		/// </summary>
		public IMeasurementResult[] Results
		{
			get { return this.results; }
		}

		/// <summary>
		/// グループ番号
		/// </summary>
		public int GroupNumber
		{
			get { return this.iGroupNumber; }
		}

		/// <summary>
		/// 選択中であった計測結果
		/// </summary>
		public IMeasurementResult SelectResult
		{
			get { return this.selectResult; }
		}

	}

}
