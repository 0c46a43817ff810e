/*
 * Describes a cursor on a simple profile line that is bound to a measurement figure. It exposes
 * the cursor's kind, its figure, and a settable colour with a change event. The generic form
 * narrows the figure to T and adds Initialize, which receives the figure and the kind together.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	/// <summary>
	/// 計測図形に結び付いた、プロファイルライン上のカーソル
	/// </summary>
	internal interface ISimpleProfileLineCursor : IDisposable
	{
		SimpleProfileLineCursorType Type { get; }

		/// <summary>カーソルの元の図形</summary>
		ISimpleProfileFigure SimpleProfileFigure { get; }

		Color Color { get; set; }

		event EventHandler ColorChanged;
	}

	/// <summary>
	/// 型 T の図形に 1 度だけ結び付けるカーソル
	/// </summary>
	internal interface ISimpleProfileLineCursor<T> : ISimpleProfileLineCursor where T : ISimpleProfileFigure
	{
		/// <summary>
		/// Hides the non-generic property with a typed one, so callers holding the generic
		/// interface get T without a cast.
		/// </summary>
		new T SimpleProfileFigure { get; }

		void Initialize(T figure, SimpleProfileLineCursorType type);
	}
}
