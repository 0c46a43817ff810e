/*
 * An edit controller with a DocumentModeChanged method shaped as an EventHandler, so it can be
 * attached to an event, and a nullable startup mode.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DApp.Edit
{
	public interface IDocumentOperationEditController : IEditController
	{
		void DocumentModeChanged(object sender, EventArgs e);

		D3DocumentFormMode? StartupMode { get; }
	}
}
