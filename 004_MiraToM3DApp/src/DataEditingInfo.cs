/*
 * Records the history of edits made to the loaded data and whether any edit has happened since the
 * last Clear. EditData appends an edit object and raises Edited only when the state first turns to
 * edited. UndoEdit removes the newest edit that can be undone and skips edits that cannot.
 * Undoable edits carry flags saying which kinds of data they changed, and
 * MultipleRestorableEditingType groups several of them into one undo step whose flags are the
 * union of its members' flags.
 */
using System;
using System.Collections.Generic;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// データ編集情報
	/// </summary>
	public sealed class DataEditingInfo
	{
		private bool editing = false;
		private List<EditingType> editTypes = new List<EditingType>();

		/// <summary>
		/// 編集された
		/// </summary>
		public event EventHandler Edited;

		/// <summary>
		/// 編集中かどうか
		/// </summary>
		public bool IsEditing
		{
			get { return editing; }
			private set
			{
				// Because of this check, Edited fires only on a change from not edited to edited.
				// A second EditData before Clear raises nothing, and Clear itself never raises it.
				if ((editing != value))
				{
					editing = value;
					if ((editing && (Edited != null)))
					{
						Edited(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// すべての編集履歴
		/// </summary>
		public EditingType[] All
		{
			// Returns a copy of the list, oldest first, so changing the array does not change the
			// history.
			get { return editTypes.ToArray(); }
		}

		/// <summary>
		/// 編集履歴情報をクリアする
		/// </summary>
		public void Clear()
		{
			IsEditing = false;
			editTypes.Clear();
		}

		/// <summary>
		/// 対象の編集型を含む編集を行ったかどうかを判定する
		/// </summary>
		/// <param name="editingType">編集型</param>
		/// <returns>対象の編集型を含む編集を行った場合true、それ以外はfalse</returns>
		public bool EditingTypeExists(EditingType editingType)
		{
			foreach (var thisType in editTypes)
			{
				// Matching is by exact runtime type, so a grouped edit is compared as
				// MultipleRestorableEditingType and its members are not looked at.
				if (thisType.EqualsType(editingType))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// データを編集
		/// </summary>
		/// <param name="editingType">編集型</param>
		public void EditData(EditingType editingType)
		{
			editTypes.Add(editingType);
			IsEditing = true;
		}

		/// <summary>
		/// 取り消し可能な最後の編集型を取得して、1つアンドゥする
		/// </summary>
		/// <returns>取り消し可能な最後の編集型、無い場合はnull</returns>
		public RestorableEditingType UndoEdit()
		{
			// Searches from the newest end. With the history [Smoothing, ZCalibrationSetting], it
			// removes and returns the Smoothing entry and leaves the Z calibration entry in place.
			// IsEditing is not changed, even when the list becomes empty.
			for (int i = (editTypes.Count - 1); (i >= 0); i--)
			{
				if (editTypes[i] is RestorableEditingType)
				{
					RestorableEditingType edit = ((RestorableEditingType)(editTypes[i]));
					editTypes.RemoveAt(i);
					return edit;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// 編集型
	/// </summary>
	public abstract class EditingType
	{
		/// <summary>
		/// 型情報が等しいかどうかを判定する
		/// </summary>
		/// <param name="obj">編集型</param>
		/// <returns>型情報が等しい場合true、それ以外はfalse</returns>
		public virtual bool EqualsType(EditingType obj)
		{
			// Subclasses count as different types here, and obj must not be null.
			return (this.GetType().Equals(obj.GetType()));
		}
	}

	/// <summary>
	/// 取り消し可能な編集型
	/// </summary>
	public abstract class RestorableEditingType : EditingType
	{
		/// <summary>
		/// With the parameterless constructor, an edit is marked as changing only the height data.
		/// </summary>
		private bool heightDataEdited = true;
		private bool textureEdited = false;
		private bool brightnessDataEdited = false;
		private bool maskDataEdited = false;
		/// <summary>
		/// A free slot for any data a caller attaches to the edit; this class never reads it.
		/// </summary>
		private object tag = null;

		protected RestorableEditingType()
			: this(true, false, false, false)
		{
		}

		protected RestorableEditingType(bool heightDataEdited, bool textureEdited, bool brightnessDataEdited, bool maskDataEdited)
		{
			this.heightDataEdited = heightDataEdited;
			this.textureEdited = textureEdited;
			this.brightnessDataEdited = brightnessDataEdited;
			this.maskDataEdited = maskDataEdited;
		}

		/// <summary>高さデータ編集フラグ</summary>
		public bool HeightDataEdited
		{
			get { return heightDataEdited; }
			protected set { heightDataEdited = value; }
		}

		/// <summary>テクスチャ編集フラグ</summary>
		public bool TextureEdited
		{
			get { return textureEdited; }
			protected set { textureEdited = value; }
		}

		/// <summary>明るさデータ編集フラグ</summary>
		public bool BrightnessDataEdited
		{
			get { return brightnessDataEdited; }
			protected set { brightnessDataEdited = value; }
		}

		/// <summary>マスクデータ編集フラグ</summary>
		public bool MaskDataEdited
		{
			get { return maskDataEdited; }
			protected set { maskDataEdited = value; }
		}

		/// <summary>タグ</summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
	}

	/// <summary>
	/// 複数の編集行為のデータを保持する編集型
	/// </summary>
	public class MultipleRestorableEditingType : RestorableEditingType
	{
		private List<RestorableEditingType> items = new List<RestorableEditingType>();

		/// <summary>
		/// 最初の編集データの編集フラグを引き継いで新規インスタンスを生成する
		/// </summary>
		/// <param name="firstEditingType">最初の編集データ</param>
		public MultipleRestorableEditingType(RestorableEditingType firstEditingType)
			: base(firstEditingType.HeightDataEdited, firstEditingType.TextureEdited, firstEditingType.BrightnessDataEdited, firstEditingType.MaskDataEdited)
		{
			// The group starts with the first edit's flags and holds that edit as its first
			// member.
			items.Add(firstEditingType);
		}

		/// <summary>
		/// 格納されている編集一覧
		/// </summary>
		public RestorableEditingType[] Items
		{
			get { return items.ToArray(); }
		}

		/// <summary>
		/// 編集を追加する
		/// </summary>
		/// <param name="editingType">編集データ</param>
		public void Add(RestorableEditingType editingType)
		{
			items.Add(editingType);
			// Flags are only ever turned on, so the group's flags end up as the OR of all its
			// members' flags. For example, a height-only edit plus a mask-only edit gives both
			// height and mask set.
			if (editingType.HeightDataEdited)
			{
				this.HeightDataEdited = true;
			}
			if (editingType.TextureEdited)
			{
				this.TextureEdited = true;
			}
			if (editingType.BrightnessDataEdited)
			{
				this.BrightnessDataEdited = true;
			}
			if (editingType.MaskDataEdited)
			{
				this.MaskDataEdited = true;
			}
		}

		/// <summary>
		/// 指定された型の最後に行われた編集データを返す
		/// </summary>
		/// <typeparam name="T">編集型</typeparam>
		/// <returns>最後に行われた編集データ</returns>
		public T GetLastEditingType<T>() where T : RestorableEditingType
		{
			// Scans newest first and returns the newest top-level entry that either is a T or,
			// being a group, contains one, searching that group newest first as well. If T is
			// MultipleRestorableEditingType, a nested group is returned itself rather than
			// searched. Returns null when nothing matches.
			for (int i = (items.Count - 1); (i >= 0); i--)
			{
				RestorableEditingType thisType = items[i];
				if (thisType is T)
				{
					return ((T)(thisType));
				}
				else if (thisType is MultipleRestorableEditingType)
				{
					T sub = ((MultipleRestorableEditingType)(thisType)).GetLastEditingType<T>();
					if (sub != null)
					{
						return sub;
					}
				}
			}
			return default(T);
		}
	}

	sealed class EditingTypeLevelCorrection : RestorableEditingType
	{
		public EditingTypeLevelCorrection(bool heightDataEdited, bool textureEdited, bool brightnessDataEdited, bool maskDataEdited)
			: base(heightDataEdited, textureEdited, brightnessDataEdited, maskDataEdited)
		{
		}
	}

	sealed class EditingTypeSmoothing : RestorableEditingType
	{
		public EditingTypeSmoothing()
		{
		}
	}

	sealed class EditingTypeNoiseCut : RestorableEditingType
	{
		/// <summary>
		/// The two cut levels are kept with the edit so they can be read back later, and the flags
		/// default to height data only.
		/// </summary>
		private int cutLevelTop;
		private int cutLevelBottom;

		public EditingTypeNoiseCut(int cutLevelTop, int cutLevelBottom)
		{
			this.cutLevelTop = cutLevelTop;
			this.cutLevelBottom = cutLevelBottom;
		}

		public int CutLevelTop
		{
			get { return cutLevelTop; }
		}

		public int CutLevelBottom
		{
			get { return cutLevelBottom; }
		}
	}

	sealed class EditingTypeInvertHeight : RestorableEditingType
	{
		public EditingTypeInvertHeight()
		{
		}
	}

	sealed class EditingTypeHeightDistortionCorrecttion : RestorableEditingType
	{
		public EditingTypeHeightDistortionCorrecttion()
		{
		}
	}

	/// <summary>
	/// This type and the next three derive only from EditingType, so they are recorded in the
	/// history but UndoEdit never returns them.
	/// </summary>
	sealed class EditingTypeBaseHeightSetting : EditingType
	{
		public EditingTypeBaseHeightSetting()
		{
		}
	}

	sealed class EditingTypeZCalibrationSetting : EditingType
	{
		public EditingTypeZCalibrationSetting()
		{
		}
	}

	sealed class EditingTypeXYOrigiSetting : EditingType
	{
		public EditingTypeXYOrigiSetting()
		{
		}
	}

	/// <summary>
	/// 単位が変更されたことを表します。
	/// </summary>
	public sealed class EditingTypeCalibrationUnitSetting : EditingType
	{
		public EditingTypeCalibrationUnitSetting()
		{
		}
	}

	sealed class EditingTypeOptoCombFilter : RestorableEditingType
	{
		public enum FilterType
		{
			Gaussian,
			ReflectionIntensityRange,
			PartialDeviation,
			InvalidValueRemoval,
		}

		private FilterType filter;

		/// <summary>
		/// Unlike the simpler edits, a filter edit states which data it changed and which filter
		/// was applied.
		/// </summary>
		public EditingTypeOptoCombFilter(FilterType filter, bool heightDataEdited, bool textureEdited, bool brightnessDataEdited, bool maskDataEdited)
			: base(heightDataEdited, textureEdited, brightnessDataEdited, maskDataEdited)
		{
			this.filter = filter;
		}

		public FilterType Filter
		{
			get { return filter; }
		}
	}

	sealed class EditingTypeOptoCombCurvedSurfaceCorrection : RestorableEditingType
	{
		public EditingTypeOptoCombCurvedSurfaceCorrection()
		{
		}
	}
}
