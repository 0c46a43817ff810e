/*
 * Checks the 3D view controller's first show. The parameter gives only a Z angle; the view takes
 * that angle and takes the X angle from the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	public class D3ViewControllerTests
	{
		[Fact]
		public void TheFirstShowTakesTheConfiguredViewWhereTheParameterGivesNone()
		{
			WindowControllerTests.WithMainForm(() =>
			{
				var windows = new WindowController(new DocumentManager());
				using (var main = (Form)windows.MainForm)
				using (var documentForm = new DocumentForm(new DocumentFormView()))
				{
					var data = new D3ViewerData(new Size(8, 6));
					for (int y = 0; y < 6; y++)
						for (int x = 0; x < 8; x++)
							data.ModelData.HeightData.SetHeight(1000 * x + 100 * y, x, y);
					var setting = new ApplicationSetting();
					var document = D3MeasurementDocument.FromData(data, setting, null);
					documentForm.Mode = D3DocumentFormMode.ShowD3;
					// The form needs the data before the controller is made, since the controller
					// works on its 3D viewer.
					documentForm.SetData(document.Data);
					var controller = new D3ViewController(document, windows.MainForm.CommandSet, documentForm, windows, new ApplicationState(), setting);
					controller.InitializeCommands();

					// Only AngleZ is set, so the X angle must come from the configured view.
					controller.ShowInit(new D3ViewInitParameter { AngleZ = 30 });

					ModelView view = documentForm.D3ViewerControl.ModelView;
					// The view holds angles in radians, so they are converted to degrees and
					// compared to six decimals.
					Assert.Equal(-60.0, view.AngleX * 180 / Math.PI, 6);
					Assert.Equal(30.0, view.AngleZ * 180 / Math.PI, 6);
					// A show with an explicit parameter leaves AngleZoomId at -1.
					Assert.Equal(-1, document.AngleZoomId);
					// Commands are uninitialized before Dispose, matching InitializeCommands.
					controller.UninitializeCommands();
					controller.Dispose();
				}
			});
		}
	}
}
