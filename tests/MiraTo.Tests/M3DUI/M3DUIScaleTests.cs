using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DUIScaleTests
	{
		[Fact]
		public void FontsScaleOnlyByWhatThePrimaryMonitorHasNotScaledAndSizesRoundUp()
		{
			try
			{
				M3DUIScale.Initialize(1.5f, 144, 144);
				// Equal second and third arguments leave no font scaling.
				Assert.Equal(1.0f, M3DUIScale.FontScale);
				// 25 × 1.5 = 37.5, rounded up to 38.
				Assert.Equal(38, M3DUIScale.ScaleControlSize(25));
			}
			finally
			{
				// scale 1 everywhere: the other tests see no scaling
				M3DUIScale.Initialize(1f, 96, 96);
			}
		}
	}
}
