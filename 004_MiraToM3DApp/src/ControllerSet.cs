using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.M3DApp.AreaHeight;
using MiraTo.M3DApp.Browse;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.D2View;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Geometry;
using MiraTo.M3DApp.PointHeight;
using MiraTo.M3DApp.PointHeightEx.CircleMeasurement;
using MiraTo.M3DApp.PointHeightEx.LineIntersection;
using MiraTo.M3DApp.PointHeightEx.RelativePoint;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.SurfaceRoughness;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 1つのドキュメントのコントローラーの組です。
	/// </summary>
	/// <remarks>
	/// Builds, for one document window, the 3D and 2D view controllers, the result list and one
	/// controller per measurement mode, all sharing the document's result labels. Initialize binds
	/// the view commands to this document, shows the palettes of the mode and starts the mode's
	/// controller; Uninitialize undoes it, so only the current document listens to the commands.
	/// </remarks>
	public class ControllerSet : IControllerSet
	{
		private readonly IDocumentForm documentForm;
		private readonly IPaletteSet palettes;
		private readonly D3ViewController d3ViewController;
		private readonly D2ViewController d2ViewController;
		private readonly IMeasurementResultListController resultListController;
		private readonly BrowseController browseController;
		private readonly ProfileController profileController;
		private readonly GeometryController geometryController;
		private readonly MeasurementResultTextSet d3ResultTextSet;
		private readonly MeasurementResultTextSet d2ResultTextSet;
		private readonly Dictionary<D3MeasurementMode, IController> modeControllers = new Dictionary<D3MeasurementMode, IController>();

		private IController currentController;
		private bool initialized;
		private D3MeasurementMode mode;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ControllerSet(D3MeasurementDocument _document, IDocumentForm _documentForm, ICommandSet _commands,
			DocumentManager _documentManager, WindowController _windowController,
			ApplicationSetting _appSetting, ApplicationState _appState, IM3DFactory _factory)
		{
			this.documentForm = _documentForm;
			this.palettes = _windowController.Palettes;
			// Clicking the other view of a 3D+2D window brings up that view's palette.
			_documentForm.SelectedViewerChanged += (sender, e) =>
			{
				if (this.initialized)
				{
					this.ShowPalettes(this.mode, this.documentForm.Mode);
				}
			};
			ResultCountManager resultCountManager = _documentManager.ResultCountManager;

			// The labels of every mode's results are drawn by one collection per view, so results
			// measured in one mode stay labelled in the others.
			MeasurementResultDrawingData measurementResultDrawing = new MeasurementResultDrawingData();
			MeasurementResultTextCollection d3Texts = new MeasurementResultD3FlagCollection(_documentForm.D3ViewerControl, _document.Results);
			this.d3ResultTextSet = new MeasurementResultTextSet(d3Texts, new MeasurementResultD3FlagOperation(d3Texts),
				new MeasurementResultD3FlagRenderer(_documentForm.D3ViewerControl, d3Texts, measurementResultDrawing, _appSetting.MeasurementResultLabel, _document.Results));
			MeasurementResultTextCollection d2Texts = new MeasurementResultD2LabelCollection(_document.Results);
			this.d2ResultTextSet = new MeasurementResultTextSet(d2Texts, new MeasurementResultD2LabelOperation(d2Texts),
				new MeasurementResultD2LabelRenderer(_documentForm.D2ViewerControl, d2Texts, measurementResultDrawing, _appSetting.MeasurementResultLabel, _document.Results));

			this.resultListController = _factory.CreateResultListController(_document, _commands, _documentManager, _windowController, _appSetting);

			this.d3ViewController = new D3ViewController(_document, _commands, _documentForm, _windowController, _appState, _appSetting);
			this.d2ViewController = new D2ViewController(_document, _commands, _documentForm);

			this.browseController = new BrowseController(_documentForm, this.d3ViewController, this.d2ViewController);
			this.profileController = new ProfileController(_document, _commands, _documentForm, _windowController,
				this.resultListController, resultCountManager, new MeasurementController(_documentManager),
				this.palettes.D3ProfileControl, this.palettes.D2ProfileControl, _appState.Profile, _appSetting,
				measurementResultDrawing, this.d3ResultTextSet, this.d2ResultTextSet);
			this.geometryController = new GeometryController(_document, _commands, _documentForm, this.resultListController,
				resultCountManager, this.palettes.GeometryControl, _appSetting, this.d3ResultTextSet, this.d2ResultTextSet, _documentManager);

			this.modeControllers[D3MeasurementMode.Browse] = this.browseController;
			this.modeControllers[D3MeasurementMode.Profile] = this.profileController;
			this.modeControllers[D3MeasurementMode.Geometry] = this.geometryController;
			this.modeControllers[D3MeasurementMode.PointHeight] = new PointHeightController(_document, _commands, _documentForm,
				this.resultListController, resultCountManager, this.palettes.PointHeightControl, _appSetting, this.d3ResultTextSet, this.d2ResultTextSet);
			this.modeControllers[D3MeasurementMode.AreaHeight] = new AreaHeightController(_document, _commands, _documentForm,
				this.resultListController, resultCountManager, this.palettes.AreaHeightControl, _appState.AreaHeight, _appSetting, this.d3ResultTextSet, this.d2ResultTextSet);
			this.modeControllers[D3MeasurementMode.Circle] = new CircleController(_document, _commands, _documentForm,
				this.resultListController, resultCountManager, this.palettes.CircleControl, _appState.Circle, _appSetting, this.d3ResultTextSet, this.d2ResultTextSet);
			this.modeControllers[D3MeasurementMode.LineIntersection] = new LineIntersectionController(_document, _commands, _documentForm,
				this.resultListController, resultCountManager, this.palettes.LineIntersectionControl, _appState.LineIntersection, _appSetting, this.d3ResultTextSet, this.d2ResultTextSet);
			this.modeControllers[D3MeasurementMode.RelativePoint] = new RelativePointController(_document, _commands, _documentForm,
				this.resultListController, resultCountManager, this.palettes.RelativePointControl, _appState.RelativePoint, _appSetting, this.d3ResultTextSet, this.d2ResultTextSet);
			// A main form without the surface roughness commands (the standard one passes null)
			// has no such mode.
			if (_commands.SurfaceRoughnessCommands != null)
			{
				this.modeControllers[D3MeasurementMode.SurfaceRoughness] = new SurfaceRoughnessController(_document, _commands, _documentForm,
					this.resultListController, resultCountManager, _appSetting, this.d3ResultTextSet, this.d2ResultTextSet);
			}
		}

		#region IControllerSet

		public IController CurrentController
		{
			get { return this.currentController; }
		}

		public BrowseController BrowseController
		{
			get { return this.browseController; }
		}

		public IProfileController ProfileController
		{
			get { return this.profileController; }
		}

		public ProfileChartController ChartController
		{
			get { return this.profileController.ChartController; }
		}

		public GeometryController GeometryController
		{
			get { return this.geometryController; }
		}

		public IMeasurementResultListController MeasurementResultListController
		{
			get { return this.resultListController; }
		}

		/// <summary>
		/// 指定のモードで、このドキュメントのコントローラーを開始します。
		/// </summary>
		public void Initialize(D3MeasurementMode _mode, D3DocumentFormMode _documentMode, IControllerInitializeParameter _param)
		{
			this.Uninitialize();

			this.d3ViewController.InitializeCommands();
			this.d2ViewController.InitializeCommands();

			this.mode = _mode;
			this.ShowPalettes(_mode, _documentMode);

			this.currentController = this.modeControllers[_mode];
			this.currentController.Initialize(_param);
			this.initialized = true;
		}

		/// <summary>
		/// Shows the 3D view the first time; it must follow Initialize, which joins the view commands.
		/// </summary>
		public void ShowInit(D3ViewInitParameter _parameter)
		{
			this.d3ViewController.ShowInit(_parameter);
		}

		/// <summary>
		/// 現在のモードのコントローラーを終了し、コマンドから外します。
		/// </summary>
		public void Uninitialize()
		{
			if (!this.initialized)
			{
				return;
			}
			this.initialized = false;

			this.currentController.Uninitialize();
			this.currentController = null;

			this.d3ViewController.UninitializeCommands();
			this.d2ViewController.UninitializeCommands();
		}

		public void Dispose()
		{
			this.Uninitialize();
			foreach (IController controller in this.modeControllers.Values)
			{
				controller.Dispose();
			}
			this.modeControllers.Clear();
			this.resultListController.Dispose();
			this.d3ViewController.Dispose();
			this.d2ViewController.Dispose();
			this.d3ResultTextSet.Dispose();
			this.d2ResultTextSet.Dispose();
		}

		#endregion

		/// <summary>
		/// The palettes share the top of the main window's measurement panel (AutoScrollPanel), so
		/// one shows at a time: the view palette in the browse mode, else the current mode's; of a
		/// 3D and a 2D palette, the one of the view shown, or selected when the window shows both.
		/// </summary>
		private void ShowPalettes(D3MeasurementMode _mode, D3DocumentFormMode _documentMode)
		{
			bool d3 = _documentMode.IsShowD3() && this.documentForm.SelectedViewer != DocumentViewerType.D2;
			Tuple<object, bool>[] shown =
			{
				Tuple.Create<object, bool>(this.palettes.D3ViewControl, _mode == D3MeasurementMode.Browse && d3),
				Tuple.Create<object, bool>(this.palettes.D2ViewControl, _mode == D3MeasurementMode.Browse && !d3),
				Tuple.Create<object, bool>(this.palettes.D3ProfileControl, _mode == D3MeasurementMode.Profile && d3),
				Tuple.Create<object, bool>(this.palettes.D2ProfileControl, _mode == D3MeasurementMode.Profile && !d3),
				Tuple.Create<object, bool>(this.palettes.ProfileControl, _mode == D3MeasurementMode.Profile),
				Tuple.Create<object, bool>(this.palettes.PointHeightControl, _mode == D3MeasurementMode.PointHeight),
				Tuple.Create<object, bool>(this.palettes.GeometryControl, _mode == D3MeasurementMode.Geometry),
				Tuple.Create<object, bool>(this.palettes.AreaHeightControl, _mode == D3MeasurementMode.AreaHeight),
				Tuple.Create<object, bool>(this.palettes.CircleControl, _mode == D3MeasurementMode.Circle),
				Tuple.Create<object, bool>(this.palettes.LineIntersectionControl, _mode == D3MeasurementMode.LineIntersection),
				Tuple.Create<object, bool>(this.palettes.RelativePointControl, _mode == D3MeasurementMode.RelativePoint),
				Tuple.Create<object, bool>(this.palettes.SurfaceRoughnessControl, _mode == D3MeasurementMode.SurfaceRoughness),
			};
			// All are hidden before the mode's palette shows: the panel sizes its scroll bar when a
			// palette shows, by the palettes visible then.
			foreach (Tuple<object, bool> palette in shown)
			{
				SetVisible(palette.Item1, false);
			}
			foreach (Tuple<object, bool> palette in shown)
			{
				if (palette.Item2)
				{
					SetVisible(palette.Item1, true);
				}
			}
			if (this.palettes.GeometryControl != null)
			{
				this.palettes.GeometryControl.SetMode(_documentMode);
			}
		}

		/// <summary>
		/// A palette is an IControlPalette or a plain control; one the main form lacks is null.
		/// </summary>
		private static void SetVisible(object _palette, bool _visible)
		{
			IControlPalette palette = _palette as IControlPalette;
			if (palette != null)
			{
				palette.Visible = _visible;
				return;
			}
			Control control = _palette as Control;
			if (control != null)
			{
				control.Visible = _visible;
			}
		}
	}
}
