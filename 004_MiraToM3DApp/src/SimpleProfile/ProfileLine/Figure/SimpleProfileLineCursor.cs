/*
 * Base class for a cursor bound to one figure of type T. It holds a cursor type and a color, and
 * raises ColorChanged only when the color actually changes. Initialize fixes Start and End cursors
 * to white, and those cursors ignore any later color assignment.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	internal abstract class SimpleProfileLineCursor<T> : ISimpleProfileLineCursor<T>, ISimpleProfileLineCursor, IDisposable where T : ISimpleProfileFigure
	{
		public SimpleProfileLineCursorType Type
		{
			get;
			private set;
		}

		ISimpleProfileFigure ISimpleProfileLineCursor.SimpleProfileFigure => SimpleProfileFigure;

		public T SimpleProfileFigure
		{
			get;
			private set;
		}

		public event EventHandler ColorChanged;

		private Color color;

		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				switch (Type)
				{
				default:
					if (!value.Equals(color))
					{
						color = value;
						ColorChanged?.Invoke(this, EventArgs.Empty);
					}
					break;
				case SimpleProfileLineCursorType.Start:
				case SimpleProfileLineCursorType.End:
					break;
				}
			}
		}

		protected SimpleProfileLineCursor(Color defaultColor)
		{
			color = defaultColor;
		}

		public virtual void Dispose()
		{
		}

		public virtual void Initialize(T figure, SimpleProfileLineCursorType type)
		{
			// Initialize can run only once: a second call on a cursor that already has a figure
			// throws InvalidOperationException.
			if (SimpleProfileFigure != null)
			{
				throw new InvalidOperationException();
			}
			SimpleProfileFigure = figure;
			Type = type;
			switch (Type)
			{
			case SimpleProfileLineCursorType.Start:
			case SimpleProfileLineCursorType.End:
				// The field is set directly, so this change raises no ColorChanged.
				color = Color.White;
				break;
			}
		}
	}
}
