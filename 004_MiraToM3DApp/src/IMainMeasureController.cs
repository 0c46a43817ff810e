/*
 * A disposable controller that can export to Excel and returns a bool.
 */
using System;

namespace MiraTo.M3DApp
{
	public interface IMainMeasureController : IController, IDisposable
	{
		bool ExportToExcel();
	}
}
