using System;
using System.ComponentModel;
using MiraTo.M3DUI.Converter;
using Xunit;

namespace MiraTo.Tests
{
	public class NumericConverterTests
	{
		public class Setting
		{
			/// <summary>
			/// The tests below expect a 0 to 10 range, a 0.5 increment and one shown decimal from
			/// these arguments.
			/// </summary>
			[NumericConverterProperty(0.0, 10.0, 1, 0.5)]
			public double Step { get; set; }
		}

		private class Context : ITypeDescriptorContext
		{
			public Context(PropertyDescriptor descriptor) { PropertyDescriptor = descriptor; }
			public IContainer Container => null;
			public object Instance => null;
			public PropertyDescriptor PropertyDescriptor { get; }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() => true;
			public object GetService(Type serviceType) => null;
		}

		/// <summary>
		/// Only the property descriptor is filled in; the converter finds the attribute through it.
		/// </summary>
		private static readonly Context StepContext = new Context(TypeDescriptor.GetProperties(typeof(Setting))["Step"]);

		/// <summary>
		/// 1.3 snaps up to 1.5 and 1.2 down to 1.0 on the 0.5 grid; 25 and −1 clamp to 10 and 0.
		/// </summary>
		[Theory]
		[InlineData("1.3", 1.5)]
		[InlineData("1.2", 1.0)]
		[InlineData("25", 10.0)]
		[InlineData("-1", 0.0)]
		public void EnteredTextSnapsToTheIncrementAndIsClampedToTheRange(string text, double expected)
		{
			var converter = new NumericConverter();
			Assert.Equal(expected, converter.ConvertFrom(StepContext, null, text));
		}

		[Fact]
		public void ShownTextIsRoundedAndUnparsableInputKeepsTheShownValue()
		{
			var converter = new NumericConverter();
			// 2.25 is shown with one decimal, rounding half up to 2.3.
			Assert.Equal((2.3).ToString(), converter.ConvertTo(StepContext, null, 2.25, typeof(string)));
			// Unparsable text returns the value last shown by ConvertTo, so these two calls must
			// stay in this order.
			Assert.Equal(2.25, converter.ConvertFrom(StepContext, null, "abc"));
		}
	}
}
