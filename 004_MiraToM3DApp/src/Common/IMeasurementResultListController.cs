/*
 * Set up for one measurement mode, the controller exposes the list text as a jagged string array,
 * the same shape ExcelReportHelper.OutputResultList writes.
 */
using System;

namespace MiraTo.M3DApp.Common
{
	public interface IMeasurementResultListController : IDisposable
	{
		string[][] Cells { get; }

		void Initilize(D3MeasurementMode measurementMode);
		void Uninitialize();

		void Update();
		void UpdateColumns();
		void EnsureVisibleSelectedResult();
	}
}
