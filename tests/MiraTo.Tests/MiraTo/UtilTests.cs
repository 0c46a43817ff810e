/*
 * Tests the static helpers NumUtil, BitUtil and ByteUtil for rounding, range clamping, masked bit
 * reads and writes, and turning UTF-16 bytes into text.
 */
using Xunit;

namespace MiraTo.Tests
{
	public class UtilTests
	{
		/// <summary>
		/// -2.5 gives -2.0, so halves round toward positive infinity, not away from zero.
		/// </summary>
		[Theory]
		[InlineData(2.5, 3.0)]
		[InlineData(-2.5, -2.0)]
		[InlineData(2.49, 2.0)]
		public void HalfAdjustRoundsHalfUp(double num, double expected)
		{
			Assert.Equal(expected, NumUtil.HalfAdjust(num));
		}

		[Fact]
		public void AdjustRangeClampsAndMaxWinsOverMin()
		{
			Assert.Equal(0, NumUtil.AdjustRange(-5, 0, 255));
			Assert.Equal(255, NumUtil.AdjustRange(300, 0, 255));
			// With min 5 above max 3, the value 7 gives 3, so the upper bound is applied last.
			Assert.Equal(3, NumUtil.AdjustRange(7, 5, 3));
			Assert.True(NumUtil.IsInRange(255, 0, 255));
			Assert.False(NumUtil.IsInRange(256, 0, 255));
		}

		[Fact]
		public void BitValueNeedsEveryMaskBitAndClearsOnlyWholeMask()
		{
			uint bits = 0x1;
			// Bit 0x2 of the mask is missing from 0x1, so the read is false.
			Assert.False(BitUtil.GetBitValue(bits, 0x3));
			// Only part of the mask is set, so clearing leaves 0x1 unchanged.
			BitUtil.SetBitValue(ref bits, 0x3, false);
			Assert.Equal(0x1u, bits);
			BitUtil.SetBitValue(ref bits, 0x6, true);
			Assert.Equal(0x7u, bits);
			// All of 0x3 is now set in 0x7, so both bits clear and 0x4 is left.
			BitUtil.SetBitValue(ref bits, 0x3, false);
			Assert.Equal(0x4u, bits);
		}

		[Fact]
		public void UnicodeBytesToStringDropsTrailingZeros()
		{
			Assert.Equal("AB", ByteUtil.UnicodeBytesToString(new byte[] { 0x41, 0, 0x42, 0, 0, 0, 0, 0 }));
			Assert.Equal("\0\0", ByteUtil.UnicodeBytesToString(new byte[4]));
			// "あ" is 0x3042, so its last non-zero byte is the high one.
			Assert.Equal("あ", ByteUtil.UnicodeBytesToString(new byte[] { 0x42, 0x30, 0, 0 }));
		}
	}
}
