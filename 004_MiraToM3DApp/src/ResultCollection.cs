/*
 * Holds measurement results in insertion order, each optionally tied to a group object, and tracks
 * one selected result. Every add path numbers any INumberingMeasurementResult with a per-type
 * counter before it enters the list, then raises Added; every remove path raises Removed and
 * afterwards disposes results that implement IDisposable. The SelectedResult setter raises
 * SelectChanging, which can veto, then SelectChanged, while removal clears the selection raising
 * only SelectChanged. Results are matched by reference, and GetNumber gives a one-based position
 * that shifts when earlier results are removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using MiraTo.M3DApp.Common;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 計測結果選択キャンセルイベント引数
	/// </summary>
	public class ResultSelectCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// The result the selection would change to; null when the selection is being cleared.
		/// </summary>
		private readonly IMeasurementResult result;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="result"></param>
		public ResultSelectCancelEventArgs(IMeasurementResult result)
		{
			this.result = result;
		}

		/// <summary>
		/// 選択される結果
		/// </summary>
		public IMeasurementResult Result
		{
			get { return result; }
		}
	}

	/// <summary>
	/// ResultCollectionクラス
	/// </summary>
	public class ResultCollection : IEnumerable, IMeasurementResultNumbering
	{
		/// <summary>
		/// Added carries the new results; AddRange raises it once for the whole batch together with
		/// the caller's selectResult.
		/// </summary>
		public event ResultCollectionEventHandler Added;
		/// <summary>
		/// Removed is raised after the entries leave the list but before they are disposed, so
		/// handlers can still read them.
		/// </summary>
		public event ResultCollectionEventHandler Removed;
		public event EventHandler SelectChanged;
		/// <summary>
		/// Raised only from the SelectedResult setter; setting e.Cancel leaves the selection
		/// unchanged and skips SelectChanged.
		/// </summary>
		public event ResultSelectCancelEventHandler SelectChanging;

		//**************************************************************
		// インデクサ

		/// <summary>
		/// 規定のインデクサ
		/// </summary>
		public IMeasurementResult this[int iIndex]
		{
			get
			{
				// Index 0 is the oldest result. Setting replaces the result but keeps the
				// element's group and assigns no number.
				return this.InnerList[iIndex].Result;
			}
			set
			{
				this.InnerList[iIndex].Result = value;
			}
		}

		/// <summary>
		/// 計測結果のカウント
		/// </summary>
		public int Count
		{
			get
			{
				return InnerList.Count;
			}
		}

		// 選択されている計測結果
		private IMeasurementResult selectedResult;

		/// <summary>
		/// 選択されているResult
		/// </summary>
		public IMeasurementResult SelectedResult
		{
			get
			{
				return selectedResult;
			}
			set
			{
				if (value != selectedResult)
				{
					// A new value is taken only if it is in the collection, or if it is null while
					// something is selected; any other value is ignored with no event.
					if (IndexOf(value) != -1 || (selectedResult != null && value == null))
					{
						if (SelectChanging != null)
						{
							ResultSelectCancelEventArgs e = new ResultSelectCancelEventArgs(value);
							SelectChanging(this, e);
							// キャンセル
							if (e.Cancel)
							{
								return;
							}

						}
						selectedResult = value;
						// Raised after the field changes, so handlers already see the new
						// SelectedResult.
						FireSelectChanged();
					}
				}
			}
		}



		/// <summary>
		/// 計測結果リスト
		/// </summary>
		private List<MeasurementResultElement> innerList = new List<MeasurementResultElement>();

		private List<MeasurementResultElement> InnerList
		{
			get
			{
				return innerList;
			}
		}

		/// <summary>
		/// 計測結果グループクラス
		/// </summary>
		private class MeasurementResultGroup
		{
			/// <summary>
			/// Static, so group numbers keep rising across all collections for the life of the
			/// process.
			/// </summary>
			static int iCurrentNumber = 0;
			int iNumber;
			public MeasurementResultGroup()
			{
				int n = iCurrentNumber + 1;
				// Numbers start at 1; when the next would reach int.MaxValue it becomes 0 and
				// counting resumes 1, 2 from there.
				if (n == int.MaxValue)
				{
					n = 0;
				}
				iNumber = n;
				iCurrentNumber = n;
			}

			public int GroupNumber
			{
				get
				{
					return iNumber;
				}
			}
		}

		/// <summary>
		/// 計測結果エレメント
		/// </summary>
		private class MeasurementResultElement
		{
			public IMeasurementResult Result;
			/// <summary>
			/// Null for results added through Add or AddRange; GetSameGroup and GetGroup skip such
			/// elements.
			/// </summary>
			public MeasurementResultGroup Group;
			public MeasurementResultElement(IMeasurementResult result)
				: this(result, null)
			{
			}
			public MeasurementResultElement(IMeasurementResult result, MeasurementResultGroup group)
			{
				this.Result = result;
				this.Group = group;
			}
		}

		//**************************************************************
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResultCollection()
		{
		}

		//**************************************************************
		/// <summary>
		/// MeasurementResultの追加
		/// </summary>
		public bool Add(IMeasurementResult result)
		{
			if (result == null)
			{
				return false;
			}
			// Duplicates are refused here, but AddByNewGroup and AddByGroup do not check, so the
			// same result can appear twice through them.
			if (IndexOf(result) != -1)
			{
				return false;
			}
			AddInternalProc(result);
			FireAddedEvent(result);
			return true;
		}

		/// <summary>
		/// 配列で複数追加
		/// </summary>
		/// <param name="results"></param>
		//------------------------------------------------------------
		public void AddRange(IMeasurementResult[] results)
		{
			AddRange(results, null);
		}

		//------------------------------------------------------------
		/// <summary>
		/// 配列で複数追加
		/// </summary>
		/// <param name="results"></param>
		/// <param name="selectResult">選択中のresult</param>
		//------------------------------------------------------------
		public void AddRange(IMeasurementResult[] results, IMeasurementResult selectResult)
		{
			if (results == null || results.Length == 0)
			{
				return;
			}
			// Entries are taken as given, with no null or duplicate check, and none gets a group.
			MeasurementResultElement[] elements = new MeasurementResultElement[results.Length];
			for (int i = 0; i < elements.Length; ++i)
			{
				elements[i] = new MeasurementResultElement(results[i]);
			}
			AddToInnerList(elements);

			// 一気に追加するので1回のイベントで
			if (Added != null)
			{
				// One event for the whole batch; Results is the caller's own array.
				ResultCollectionEventArgs args = new ResultCollectionEventArgs(results, selectResult);
				Added(this, args);
			}
		}

		/// <summary>
		/// ResultをグループIDを持たせて保存する
		/// </summary>
		/// <param name="result"></param>
		public void AddByNewGroup(IMeasurementResult result)
		{
			AddInternalProc(result, new MeasurementResultGroup());
			FireAddedEvent(result);
		}
		/// <summary>
		/// 最後の計測結果と同じグループに格納
		/// </summary>
		/// <param name="result"></param>
		public void AddByGroup(IMeasurementResult result)
		{
			MeasurementResultGroup group = null;
			// An empty list starts a fresh group; otherwise the last element's group is reused,
			// which is null if that element came from Add or AddRange, leaving the new one
			// ungrouped too.
			if (InnerList.Count == 0)
			{
				// 最初の要素ならここで新規にgroup作る
				group = new MeasurementResultGroup();
			}
			else
			{
				// 2つ目以降ならば最後のgroupを参照する
				group = InnerList[InnerList.Count - 1].Group;
			}
			AddInternalProc(result, group);
			FireAddedEvent(result);
		}
		/// <summary>
		/// 計測結果の削除
		/// </summary>
		/// <param name="result"></param>
		public void Remove(IMeasurementResult result)
		{
			// Read before removal because GetGroupNumber searches the list; -1 means no group or
			// not found.
			int iNumber = GetGroupNumber(result);
			RemoveInternalProc(result);

			if (Removed != null)
			{
				ResultCollectionEventArgs args = new ResultCollectionEventArgs(result, iNumber);
				Removed(this, args);
			}

			AfterRemoved(result);
		}

		/// <summary>
		/// 複数削除
		/// </summary>
		/// <param name="results"></param>
		public void Remove(IMeasurementResult[] results)
		{
			if (results == null || results.Length == 0)
			{
				return;
			}
			// Only the first result's group is reported: removing a from group 3 and b from group
			// 5 sends 3.
			int iNumber = GetGroupNumber(results[0]);

			foreach (IMeasurementResult result in results)
			{
				RemoveInternalProc(result);
			}

			if (Removed != null)
			{
				ResultCollectionEventArgs args = new ResultCollectionEventArgs(results, iNumber);
				Removed(this, args);
			}
			AfterRemoved(results);
		}

		/// <summary>
		/// 全削除
		/// </summary>
		public void Clear()
		{
			// Snapshot taken before clearing so Removed and disposal still see every result.
			IMeasurementResult[] old = ToArray();
			// Like Remove, Clear resets selectedResult and raises SelectChanged without SelectChanging.
			InnerList.Clear();
			if (selectedResult != null)
			{
				selectedResult = null;
				FireSelectChanged();
			}

			if (Removed != null)
			{
				ResultCollectionEventArgs args = new ResultCollectionEventArgs(old);
				Removed(this, args);
			}
			AfterRemoved(old);
		}

		/// <summary>
		/// 削除後処理
		/// </summary>
		/// <param name="results"></param>
		private void AfterRemoved(params IMeasurementResult[] results)
		{
			// Disposes each result passed in, whether or not it was found in the list.
			foreach (IMeasurementResult result in results)
			{
				if (result is IDisposable)
				{
					((IDisposable)result).Dispose();
				}
			}
		}

		/// <summary>
		/// 番号取得
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		public int GetNumber(IMeasurementResult result)
		{
			// One-based position: the third result gives 3, and a result not contained gives 0
			// because IndexOf returns -1.
			return IndexOf(result) + 1;
		}
		/// <summary>
		/// 同じグループのResult配列を取得
		/// </summary>
		public IMeasurementResult[] GetSameGroup(IMeasurementResult result)
		{
			List<IMeasurementResult> list = new List<IMeasurementResult>();
			int index = IndexOf(result);
			if (index != -1)
			{
				// Groups are matched by object identity, so two groups sharing a number after the
				// counter wraps stay apart here.
				MeasurementResultGroup group = InnerList[index].Group;
				if (group != null)
				{
					foreach (MeasurementResultElement et in InnerList)
					{
						if (et.Group != null &&
							et.Group == group)
						{
							list.Add(et.Result);
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// グループからResult配列を取得
		/// </summary>
		/// <param name="iGroupNo"></param>
		/// <returns></returns>
		public IMeasurementResult[] GetGroup(int iGroupNo)
		{
			List<IMeasurementResult> list = new List<IMeasurementResult>();

			// Matches by number, so after the counter wraps, results of different groups with the
			// same number come back together.
			foreach (MeasurementResultElement et in InnerList)
			{
				if (et.Group != null &&
					et.Group.GroupNumber == iGroupNo)
				{
					list.Add(et.Result);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// 選択しているか
		/// </summary>
		/// <param name="_type"></param>
		/// <returns></returns>
		public bool IsSelected(Type _type)
		{
			// True when the selection is an instance of _type or of a type derived from or
			// implementing it; false with no selection.
			if (SelectedResult != null &&
				_type.IsInstanceOfType(SelectedResult))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 含まれているかどうか
		/// </summary>
		/// <param name="_result"></param>
		/// <returns></returns>
		public bool Contains(IMeasurementResult _result)
		{
			return (IndexOf(_result) >= 0);
		}

		/// <summary>
		/// 配列に変換
		/// </summary>
		/// <returns></returns>
		public IMeasurementResult[] ToArray()
		{
			List<IMeasurementResult> results = new List<IMeasurementResult>();
			foreach (MeasurementResultElement et in InnerList)
			{
				results.Add(et.Result);
			}
			return results.ToArray();
		}

		/// <summary>
		/// IEnumerableの実装メソッド
		/// </summary>
		/// <returns></returns>
		public virtual IEnumerator GetEnumerator()
		{
			// The enumerator reads the live list, not a copy, so adding or removing during a
			// foreach changes what it yields.
			return new MeasurementResultEnumerator(InnerList);
		}

		/// <summary>
		/// IEnumeratorの実装クラス
		/// </summary>
		private class MeasurementResultEnumerator : IEnumerator
		{

			private List<MeasurementResultElement> list;
			private int iIndex = -1;

			public MeasurementResultEnumerator(List<MeasurementResultElement> l)
			{
				this.list = l;
			}

			public void Reset()
			{
				this.iIndex = -1;
			}
			public object Current
			{
				get
				{
					// Valid only after MoveNext has returned true; before that iIndex is -1 and
					// the list access throws.
					return this.list[iIndex].Result;
				}
			}
			public bool MoveNext()
			{
				bool bResult = false;
				if (iIndex + 1 < this.list.Count)
				{
					this.iIndex++;
					bResult = true;
				}
				return bResult;
			}
		}


		//*******************************************************************
		//
		//  以下、内部メソッド
		//
		//*******************************************************************

		//------------------------------------------------------------
		//
		// IndexOf
		// 指定した添字が何番目に格納されているかチェック
		//
		//------------------------------------------------------------
		private int IndexOf(IMeasurementResult result)
		{
			int iResult = -1;

			for (int i = 0; i < this.InnerList.Count; ++i)
			{
				// Reference comparison; the first match wins.
				if (this.InnerList[i].Result == result)
				{
					iResult = i;
					break;
				}
			}
			return iResult;
		}

		/// <summary>
		/// 追加
		/// </summary>
		/// <param name="result"></param>
		private void AddInternalProc(IMeasurementResult result)
		{
			AddInternalProc(result, null);
		}

		/// <summary>
		/// 追加
		/// </summary>
		/// <param name="result"></param>
		/// <param name="group"></param>
		private void AddInternalProc(IMeasurementResult result, MeasurementResultGroup group)
		{
			MeasurementResultElement element =
				new MeasurementResultElement(result, group);

			AddToInnerList(element);
		}

		/// <summary>
		/// 削除
		/// </summary>
		/// <param name="result"></param>
		private void RemoveInternalProc(IMeasurementResult result)
		{
			int iIndex = IndexOf(result);
			if (iIndex != -1)
			{
				InnerList.RemoveAt(iIndex);
				// Clearing the selection here raises no SelectChanging, so handlers cannot veto
				// it.
				if ((result != null) && (result == this.selectedResult))
				{
					selectedResult = null;
					FireSelectChanged();
				}
			}
		}

		//------------------------------------------------------------
		/// <summary>
		/// Added発火処理
		/// </summary>
		/// <param name="result"></param>
		//------------------------------------------------------------
		private void FireAddedEvent(IMeasurementResult result)
		{
			if (Added != null)
			{
				ResultCollectionEventArgs args = new ResultCollectionEventArgs(result);
				Added(this, args);
			}
		}

		/// <summary>
		/// 指定したresultのグループ番号を取得する
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		private int GetGroupNumber(IMeasurementResult result)
		{
			// A matching element with no group does not stop the scan, so a later duplicate entry
			// that has a group supplies the number.
			int number = -1;
			for (int i = 0; i < InnerList.Count; i++)
			{
				MeasurementResultElement element = InnerList[i];
				if (element.Result == result)
				{
					if (element.Group != null)
					{
						number = element.Group.GroupNumber;
						break;
					}
				}
			}
			return number;
		}
		//--------------------------------------------
		//
		// SelectChangedを発火する
		//
		//--------------------------------------------
		private void FireSelectChanged()
		{
			if (this.SelectChanged != null)
			{
				SelectChanged(this, EventArgs.Empty);
			}
		}

		//------------------------------------------------------------
		/// <summary>
		/// 追加
		/// </summary>
		/// <param name="elements"></param>
		//------------------------------------------------------------
		private void AddToInnerList(params MeasurementResultElement[] elements)
		{
			// 結果の番号付け
			foreach (MeasurementResultElement element in elements)
			{
				// Numbers are set before the elements join the list, so each Number is in place by
				// the time Added fires.
				if (element.Result is INumberingMeasurementResult)
				{
					INumberingMeasurementResult result = (INumberingMeasurementResult)element.Result;
					int num = GetResultNextNumber(result);
					result.Number = num.ToString();
				}
			}

			innerList.AddRange(elements);
		}

		/// <summary>
		/// Per concrete type, kept for the collection's lifetime; removal and Clear never reset it.
		/// </summary>
		private Dictionary<Type, int> numbering = new Dictionary<Type, int>();

		//------------------------------------------------------------
		/// <summary>
		/// 次の計測番号取得
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		//------------------------------------------------------------
		private int GetResultNextNumber(INumberingMeasurementResult result)
		{
			// Keyed by runtime type, so each result class counts from 1 on its own: adding A, A, B
			// numbers them 1, 2, 1.
			Type t = result.GetType();
			int num = 1;
			if (numbering.ContainsKey(t))
			{
				num = numbering[t] + 1;
				numbering[t] = num;
			}
			else
			{
				numbering.Add(t, num);
			}
			return num;
		}
	}
}
