using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using Xunit;

namespace MiraTo.Tests
{
	public class AreaHeightControllerTests
	{
		[Fact]
		public void ASelectedResultOutsideTheValidBoundsLeavesNothingToAdd()
		{
			var data = new D3ViewerData(new Size(8, 4));
			// A result whose area reaches past the right edge of the 8 x 4 image, selected before
			// the mode opens with no area of its own.
			var result = new AreaHeightAnalyzer(data).Analyze(new RectangleRoi(6, 1, 4, 2));
			GeometryControllerTests.InMode(data, D3MeasurementMode.Browse, (controllers, commands, document, documentManager) =>
			{
				document.Results.Add(result);
				document.Results.SelectedResult = result;
				documentManager.SetCurrentMode(D3MeasurementMode.AreaHeight, null);

				Assert.False(commands.ResultListCommands.AddCommand.Enabled);
				commands.ResultListCommands.AddCommand.PerformClick();
				Assert.Equal(1, document.Results.Count);
			});
		}
	}
}
