using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	public class AreaHeightControllerTests
	{
		[Fact]
		public void ASelectedResultOutsideTheValidBoundsLeavesNothingToAdd()
		{
			WindowControllerTests.WithMainForm(() =>
			{
				var factory = M3DFactory.Instance;
				var data = new D3ViewerData(new Size(8, 4));
				var appSetting = factory.CreateApplicationSetting();
				appSetting.Reload();
				var documentManager = new DocumentManager();
				var window = new WindowController(documentManager);
				using (var main = (Form)window.MainForm)
				{
					var document = D3MeasurementDocument.FromData(data, appSetting, null);
					var form = ProfileControllerTests.ShowDocumentForm(main, document, D3DocumentFormMode.ShowD3D2);
					var commands = window.MainForm.CommandSet;
					var controllers = new ControllerSet(document, form, commands, documentManager, window, appSetting, factory.CreateApplicationState(), factory);
					documentManager.AddDocument(document, form, controllers, null);
					documentManager.CurrentForm = form;

					// A result whose area reaches past the right edge of the 8 x 4 image, selected
					// before the mode opens with no area of its own.
					var result = new AreaHeightAnalyzer(data).Analyze(new RectangleRoi(6, 1, 4, 2));
					document.Results.Add(result);
					document.Results.SelectedResult = result;
					documentManager.SetCurrentMode(D3MeasurementMode.AreaHeight, null);

					Assert.False(commands.ResultListCommands.AddCommand.Enabled);
					commands.ResultListCommands.AddCommand.PerformClick();
					Assert.Equal(1, document.Results.Count);

					documentManager.Remove(form);
				}
			});
		}
	}
}
