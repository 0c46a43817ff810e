/*
 * Decides, from an event type and the current state of a D2ProfileOperation, whether placing is
 * needed (true) or not (false). IsNeeds dispatches on the operation's Parallel flag and its
 * parallel or non-parallel mode to one rule per mode. Every handled mode returns true for Fixed.
 * The reserve-line mode also accepts a drag start or a move with no mouse button held. The moving
 * modes also accept the case where the operation's mode has already gone back to None. Any mode
 * without a rule returns false.
 */
using System.Windows.Forms;

namespace MiraTo.M3DApp.Profile.D2
{
	static class RoughnessCheck
	{
		/// <summary>
		/// 置きにいく必要が厳密にあるかどうかを判定する
		/// </summary>
		/// <param name="_eventType">事象</param>
		/// <param name="_operation">一つ前の操作</param>
		/// <returns>True:必要あり、False:なし</returns>
		public static bool IsNeeds(EventType _eventType, D2ProfileOperation _operation)
		{
			// Parallel operations use ParallelOperationMode, and the others use
			// NonParallelOperationMode; modes not listed fall through to false.
			if (_operation.Parallel)
			{
				switch (_operation.ParallelOperationMode)
				{
					case ParallelOperationMode.MeasureLine:
						return IsNeedsAtParallelMeasureLine(_eventType, _operation);
					case ParallelOperationMode.ReserveLine:
						return IsNeedsAtParallelReserveLine(_eventType, _operation);
					default:
						break;
				}
			}
			else
			{
				switch (_operation.NonParallelOperationMode)
				{
					case NonParallelOperationMode.NewLine:
						return IsNeedsAtNonParallelDrawingLine(_eventType, _operation);
					case NonParallelOperationMode.MoveLine:
						return IsNeedsAtNonParallelMovingLine(_eventType, _operation);
					case NonParallelOperationMode.MoveStartPoint:
					// Moving the start point and moving the end point share one rule.
					case NonParallelOperationMode.MoveEndPoint:
						return IsNeedsAtNonParallelMovingTerminal(_eventType, _operation);
					default:
						break;
				}
			}

			// 平行線ROI　と 通常ＲＯＩ＊線幅＜最大 以外 はRoughnessなし
			// もともと無い
			// 何かおかしいので無点とする
			return false;
		}

		/// <summary>
		/// スタートがＭｏｖｅのときに、Roughnessするかを判定する
		/// </summary>
		/// <param name="_eventType">イベント種別</param>
		/// <param name="_operation">オペレーションの種別</param>
		/// <returns>Trueなら置く</returns>
		private static bool IsNeedsAtParallelMeasureLine(EventType _eventType, D2ProfileOperation _operation)
		{
			// Fixedであれば置く
			if (_eventType == EventType.Fixed)
			{
				// Only a Fixed event places in parallel measure-line mode.
				return true;
			}

			return false;
		}

		/// <summary>
		/// 平行線作成直前状態の判定
		/// </summary>
		/// <param name="_eventType">イベント種別</param>
		/// <param name="_operation">オペレーションの種別</param>
		/// <returns>Trueなら置く</returns>
		private static bool IsNeedsAtParallelReserveLine(EventType _eventType, D2ProfileOperation _operation)
		{
			// ドラッグ開始、Fixedがおきた場合は、置く
			if (_eventType == EventType.Start || _eventType == EventType.Fixed)
			{
				// In reserve-line mode a drag start also places, not only Fixed.
				return true;
			}

			// Moveで、ボタン押されていない場合
			// Moveあったが、ボタン押されてない場合、直前まで押されていたが、ボタン離して終わったあと以外発生しない
			// Moveあったが、ボタン押されていれば、ドラッグ中なので置かないでOK
			if (_eventType == EventType.Moved && Control.MouseButtons == MouseButtons.None)
			{
				// Control.MouseButtons reads the live button state, so a Moved event with no
				// button held is treated as the end of a drag.
				return true;
			}

			return false;
		}

		/// <summary>
		/// ライン新規描画の判定
		/// </summary>
		/// <param name="_eventType">イベント種別</param>
		/// <param name="_operation">オペレーションの種別</param>
		/// <returns>Trueなら置く</returns>
		private static bool IsNeedsAtNonParallelDrawingLine(EventType _eventType, D2ProfileOperation _operation)
		{
			// Fixedであれば置く
			if (_eventType == EventType.Fixed)
			{
				// A new non-parallel line places only when it is fixed.
				return true;
			}

			return false;
		}


		/// <summary>
		/// ライン移動状態の判定
		/// </summary>
		/// <param name="_eventType">イベント種別</param>
		/// <param name="_operation">オペレーションの種別</param>
		/// <returns>Trueなら置く</returns>
		private static bool IsNeedsAtNonParallelMovingLine(EventType _eventType, D2ProfileOperation _operation)
		{
			// Fixedであれば置く
			if (_eventType == EventType.Fixed)
			{
				return true;
			}

			// 動かしてなく終了した場合は、起点に帰ってきたので置く
			// 動かしたあと以外はあり得ない
			if (_operation.NonParallelOperationMode == NonParallelOperationMode.None)
			{
				// This checks the operation's current mode, not the event. If the mode is already
				// None, the line is placed whatever the event type.
				return true;
			}

			return false;
		}

		/// <summary>
		/// 端点移動状態の判定
		/// </summary>
		/// <param name="_eventType">イベント種別</param>
		/// <param name="_operation">オペレーションの種別</param>
		/// <returns>Trueなら置く</returns>
		private static bool IsNeedsAtNonParallelMovingTerminal(EventType _eventType, D2ProfileOperation _operation)
		{
			// Fixedであれば置く
			if (_eventType == EventType.Fixed)
			{
				// A fixed endpoint move always places.
				return true;
			}

			// Moveがきて移動したのち終了したとき
			// 動かしたかFixed以外はありえない
			if (_operation.NonParallelOperationMode == NonParallelOperationMode.None)
			{
				// 動かしてなく終了した場合は、起点に帰ってきたので置く
				return true;
			}

			// Any other event during an endpoint move does not place.
			return false;
		}
	}
}
