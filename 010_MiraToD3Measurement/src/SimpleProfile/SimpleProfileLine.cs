using System;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Measurement.SimpleProfile
{
	/// <summary>
	/// 簡易プロファイルの断面線: its position, the section data read along it and those data in
	/// nm. While the line is being edited (BeginEdit..EndEdit) SectionDataNmChanged is held back
	/// and raised once at EndEdit.
	/// </summary>
	public class SimpleProfileLine
	{
		private ProfileLineRoi location = ProfileLineRoi.Empty;
		private SectionDataNm sectionDataNm;
		private int lineNumber;
		private bool editing;
		private bool changedWhileEditing;

		/// <summary>断面データ (nm) が変わったときに発生する</summary>
		public event EventHandler SectionDataNmChanged;

		/// <summary>線番号が変わったときに発生する</summary>
		public event EventHandler LineNumberChanged;

		/// <summary>線の向きが固定されたときに発生する</summary>
		public event EventHandler DirectionLocked;

		/// <summary>線の位置</summary>
		public ProfileLineRoi Location
		{
			get { return location; }
			set { location = value; }
		}

		/// <summary>線に沿って読んだ断面データ</summary>
		public SectionData[] SectionData { get; set; }

		/// <summary>断面データ (nm)</summary>
		public SectionDataNm SectionDataNm
		{
			get { return sectionDataNm; }
			set
			{
				sectionDataNm = value;
				if (editing)
				{
					changedWhileEditing = true;
				}
				else
				{
					SectionDataNmChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>線番号</summary>
		public int LineNumber
		{
			get { return lineNumber; }
			set
			{
				if (lineNumber != value)
				{
					lineNumber = value;
					LineNumberChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>線の向きを固定する (測定結果を持つ線は向きを変えない)</summary>
		public void LockDirection()
		{
			if (!location.FixedDirection)
			{
				location.FixedDirection = true;
				DirectionLocked?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>編集を始める</summary>
		public void BeginEdit()
		{
			editing = true;
		}

		/// <summary>編集を終える. 編集中に断面データが変わっていれば通知する.</summary>
		public void EndEdit()
		{
			editing = false;
			if (changedWhileEditing)
			{
				changedWhileEditing = false;
				SectionDataNmChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>位置と断面データを写す (線番号はそのまま)</summary>
		public void Copy(SimpleProfileLine src)
		{
			Location = src.Location;
			SectionData = src.SectionData;
			SectionDataNm = src.SectionDataNm?.Clone();
		}

		/// <summary>位置と断面データの複製 (イベントの登録先は持たない)</summary>
		public SimpleProfileLine Clone()
		{
			var ret = new SimpleProfileLine { lineNumber = lineNumber };
			ret.Copy(this);
			return ret;
		}
	}
}
