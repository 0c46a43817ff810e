using System.Collections.Generic;
using System.Linq;
using MiraTo.M3DUI.M3DChart;
using Xunit;

namespace MiraTo.Tests
{
	public class M3DChartItemTests
	{
		[Fact]
		public void MovingALineToTheFrontReordersWithoutAddOrRemoveEvents()
		{
			var lines = new M3DChartItemCollection<string>();
			var events = new List<string>();
			lines.Added += (s, e) => events.Add("+" + e.Data);
			lines.Removed += (s, e) => events.Add("-" + e.Data);
			lines.Add("a");
			lines.Add("b");
			lines.Add("c");

			// Move reorders in place, so only the three adds and the one remove show up as events.
			lines.Move("c", 0);
			Assert.Equal(new[] { "c", "a", "b" }, lines.ToArray());
			// Removing an absent item returns false and raises no event.
			Assert.False(lines.Remove("x"));
			Assert.True(lines.Remove("a"));
			Assert.Equal(new[] { "+a", "+b", "+c", "-a" }, events);
		}
	}
}
