using Xunit;

namespace MiraTo.Tests
{
	public class FunctionTests
	{
		[Fact]
		public void LinearFunctionFitsAndEvaluates()
		{
			var f = new LinearFunction();
			// The points lie on y = 2x + 1, so x = 10 gives 21.
			Assert.True(f.CalculateApprox(new[] { P(0, 1), P(1, 3), P(2, 5) }));
			Assert.Equal(21.0, f.Calc(10), 9);
		}

		[Fact]
		public void QuadraticFunctionFitsAndEvaluates()
		{
			IFunction f = new QuadraticFunction();
			// The points lie on y = 2x² + 1, so x = 3 gives 2 × 9 + 1 = 19.
			Assert.True(((QuadraticFunction)f).CalculateApprox(new[] { P(-1, 3), P(0, 1), P(1, 3), P(2, 9) }));
			Assert.Equal(19.0, f.Calc(3), 9);
		}

		[Fact]
		public void CalcThrowsWhenTheResultIsNotANumber()
		{
			var f = new LinearFunction();
			// An infinite coefficient gives a non-finite result, which Calc reports as
			// ErrCalcFunction.
			f.CoefB = double.PositiveInfinity;
			var ex = Assert.Throws<VsiException>(() => f.Calc(0));
			Assert.Equal(VsiException.Errors.ErrCalcFunction, ex.Error);
		}

		static VsPointD P(double x, double y)
		{
			return new VsPointD { X = x, Y = y };
		}
	}
}
