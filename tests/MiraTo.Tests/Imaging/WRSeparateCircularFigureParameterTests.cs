/*
 * Writes a version-1 parameter file by hand, loads it, sets TargetBrightness, then saves and
 * reloads it. The test checks that the brightness survives next to the settings read from the old
 * layout.
 */
using System.IO;
using MiraTo.Imaging.SeparateCircularFigure;
using Xunit;

namespace MiraTo.Tests
{
	public class WRSeparateCircularFigureParameterTests
	{
		[Fact]
		public void BrightnessSetAfterLoadingAVersion1FileSurvivesSaveAndLoad()
		{
			string file = Path.GetTempFileName();
			try
			{
				// A version-1 file: version, size, then 16 settings without the brightness field.
				using (var writer = new BinaryWriter(File.Create(file)))
				{
					writer.Write(1);
					// The size field counts 18 four-byte ints: the version, this size and the 16
					// settings.
					writer.Write(18 * 4);
					for (int i = 0; i < 16; i++)
						writer.Write(i + 1);
				}

				var parameter = new WRSeparateCircularFigureParameter();
				parameter.Load(file);
				// The eighth setting is written as i + 1 = 8, so SobelFilterSize must be read from
				// that slot.
				Assert.Equal(8, parameter.SobelFilterSize);
				parameter.TargetBrightness = 120;
				parameter.Save(file);

				var reloaded = new WRSeparateCircularFigureParameter();
				reloaded.Load(file);
				Assert.Equal(8, reloaded.SobelFilterSize);
				Assert.Equal(120, reloaded.TargetBrightness);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
