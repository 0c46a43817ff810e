/*
 * Contract for a disposable set of controllers. It exposes the active controller through
 * CurrentController, alongside the browse, profile, chart, geometry and result list controllers.
 * Initialize takes the measurement mode, the document form mode and a shared parameter, and
 * Uninitialize is its counterpart.
 */
using System;
using MiraTo.M3DApp.Browse;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Geometry;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp {
	public interface IControllerSet : IDisposable {
		IController CurrentController { get; }
		BrowseController BrowseController { get; }
		IProfileController ProfileController { get; }
		ProfileChartController ChartController { get; }
		GeometryController GeometryController { get; }
		IMeasurementResultListController MeasurementResultListController { get; }

		void Initialize( D3MeasurementMode _mode, D3DocumentFormMode _documentMode, IControllerInitializeParameter _param );

		void Uninitialize();
	}
}
