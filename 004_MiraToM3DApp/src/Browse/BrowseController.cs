using MiraTo.M3DApp.D2View;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Browse
{
	/// <summary>
	/// 観察モードのコントローラーです。
	/// </summary>
	/// <remarks>
	/// Browse mode measures nothing: the 3D and 2D viewers of the document get the view
	/// controllers' own operations (rotate, zoom, move, magnify) for the views the window shows.
	/// The view controllers belong to the document's ControllerSet, which disposes them.
	/// </remarks>
	public class BrowseController : IController
	{
		private readonly IDocumentForm documentForm;
		private readonly D3ViewController d3ViewController;
		private readonly D2ViewController d2ViewController;
		private bool d3Initialized;
		private bool d2Initialized;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BrowseController(IDocumentForm _documentForm, D3ViewController _d3ViewController, D2ViewController _d2ViewController)
		{
			this.documentForm = _documentForm;
			this.d3ViewController = _d3ViewController;
			this.d2ViewController = _d2ViewController;
		}

		public void Initialize(IControllerInitializeParameter param)
		{
			if (this.documentForm.Mode.IsShowD3())
			{
				this.d3ViewController.Initialize(param);
				this.d3Initialized = true;
			}
			if (this.documentForm.Mode.IsShowD2())
			{
				this.d2ViewController.Initialize(param);
				this.d2Initialized = true;
			}
		}

		public void Uninitialize()
		{
			if (this.d3Initialized)
			{
				this.d3ViewController.Uninitialize();
				this.d3Initialized = false;
			}
			if (this.d2Initialized)
			{
				this.d2ViewController.Uninitialize();
				this.d2Initialized = false;
			}
		}

		public void Dispose()
		{
			this.Uninitialize();
		}
	}
}
