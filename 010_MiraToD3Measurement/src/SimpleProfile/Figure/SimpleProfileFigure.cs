using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 簡易プロファイル図形の基本クラス. Changes raised between BeginUpdate and the outermost
	/// EndUpdate are held back and raised once, together, when that EndUpdate runs.
	/// </summary>
	public abstract class SimpleProfileFigure : ISimpleProfileFigure
	{
		private readonly Stack<object> updates = new Stack<object>();
		private readonly List<string> pendingNames = new List<string>();
		private bool pending;

		public event EventHandler<SimpleProfileFigureValueChangeEventArgs> ValueChanged;

		public SectionDataNm SectionData { get; private set; }

		public abstract ISimpleProfileFigure Clone();

		public abstract void CopyValue(ISimpleProfileFigure src);

		public virtual void SetSectionData(SectionDataNm sectionData)
		{
			SectionData = sectionData;
		}

		/// <summary>更新中 (BeginUpdate が EndUpdate より多い) なら true</summary>
		protected bool IsUpdating => updates.Count > 0;

		/// <summary>更新を始める. 返した値を EndUpdate に渡す.</summary>
		protected object BeginUpdate()
		{
			var token = new object();
			updates.Push(token);
			return token;
		}

		/// <summary>更新を終える. 最も外側なら保留した変更をまとめて通知する.</summary>
		protected void EndUpdate(object token)
		{
			if (updates.Count == 0 || updates.Peek() != token)
			{
				throw new InvalidOperationException("EndUpdate does not match the last BeginUpdate.");
			}
			updates.Pop();
			if (!IsUpdating && pending)
			{
				var names = pendingNames.Distinct().ToArray();
				pendingNames.Clear();
				pending = false;
				ValueChanged?.Invoke(this, new SimpleProfileFigureValueChangeEventArgs(names));
			}
		}

		/// <summary>値の変更を通知する (更新中は保留する)</summary>
		protected void RaiseValueChanged(params string[] names)
		{
			if (IsUpdating)
			{
				pending = true;
				pendingNames.AddRange(names ?? new string[0]);
				return;
			}
			ValueChanged?.Invoke(this, new SimpleProfileFigureValueChangeEventArgs(names));
		}
	}
}
