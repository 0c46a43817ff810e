/*
 * After Initialize with a renderer, the mouse handlers each return a bool, and OnText tests
 * whether a point lies on a text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
	public interface IMeasurementResultTextOperation :
		IDisposable
	{
		void Initialize(IViewerControlRenderer renderer);
		void Uninitialize();

		bool IsOperating { get; }

		bool MouseDown(object sender, MouseEventArgs e);
		bool MouseUp(object sender, MouseEventArgs e);
		bool MouseMove(object sender, MouseEventArgs e);

		bool OnText(Point point);
	}
}
