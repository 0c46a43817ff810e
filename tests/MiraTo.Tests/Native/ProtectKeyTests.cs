/*
 * Without a connected protection key, Hasp and HaspEx both refuse: Initialize throws
 * ErrConnectProtectKey, the app-type check reports failure, and HaspEx.Check throws.
 */
using Xunit;

namespace MiraTo.Tests
{
	public class ProtectKeyTests
	{
		[Fact]
		public void ProtectKeyCheckRefuses()
		{
			var hasp = new Hasp();
			var e = Assert.Throws<VsiException>(() => hasp.Initialize());
			Assert.Equal(VsiException.Errors.ErrConnectProtectKey, e.Error);
			Assert.False(hasp.IsEnableAppType(0));

			using (var haspEx = new HaspEx())
			{
				e = Assert.Throws<VsiException>(() => haspEx.Initialize());
				Assert.Equal(VsiException.Errors.ErrConnectProtectKey, e.Error);
				Assert.Equal(HaspEx.Result.Failed, haspEx.IsEnableAppType(0));
				Assert.Throws<VsiException>(() => haspEx.Check(1));
			}
		}
	}
}
