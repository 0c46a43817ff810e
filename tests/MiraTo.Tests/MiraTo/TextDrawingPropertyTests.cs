/*
 * Tests TextDrawingProperty: overlong font names are cut to 99 characters, modifier flags are kept
 * as separate bits, colour alpha is forced opaque, and the copy constructor keeps the flags.
 */
using System.Drawing;
using MiraTo.D2Figure;
using Xunit;

namespace MiraTo.Tests
{
	public class TextDrawingPropertyTests
	{
		[Fact]
		public void OverlongFontNameKeepsLastCharacterSlotZero()
		{
			var p = new TextDrawingProperty();
			// 150 characters read back as 99, so one slot of the name buffer stays zero.
			p.FontName = new string('x', 150);
			Assert.Equal(new string('x', 99), p.FontName);
			p.FontName = "Arial";
			Assert.Equal("Arial", p.FontName);
		}

		[Fact]
		public void ModifiersAreIndependentBitsAndColourDropsAlpha()
		{
			var p = new TextDrawingProperty();
			p.Bold = true;
			p.Edge = true;
			p.Italic = false;
			// Bold and Edge set and Italic clear give 0x9, so clearing Italic leaves the other
			// bits alone.
			Assert.Equal(0x9u, p.Property.Modifier);
			p.Color = Color.FromArgb(10, 1, 2, 3);
			// Alpha 10 reads back as 255 while the RGB values are kept.
			Assert.Equal(Color.FromArgb(255, 1, 2, 3), p.Color);

			var copy = new TextDrawingProperty(p);
			Assert.True(copy.Bold && copy.Edge && !copy.Italic && !copy.UnderLine);
		}
	}
}
