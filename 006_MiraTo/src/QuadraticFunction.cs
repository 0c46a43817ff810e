/*
 * Works like LinearFunction but for a quadratic. Coefficients live in a VsmCoefficient, evaluation
 * goes through VSMath.dll, and fitting uses the approximation import that LinearFunction exposes
 * internally. New instances start with C=1 and the other coefficients at 0.
 */
using System.Runtime.InteropServices;

namespace MiraTo
{
	public class QuadraticFunction : IFunction
	{
		VsmCoefficient coef;

		public QuadraticFunction()
		{
			coef.A = 0;
			coef.B = 0;
			coef.C = 1;
			coef.D = 0;
			coef.E = 0;
		}

		[DllImport("VSMath.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsmCalcQuadraticFunction")]
			private static extern bool VsmCalcQuadraticFunction(ref VsmCoefficient pCoefficient,double x,out double result);

		#region プロパティ 

		public double CoefA
		{
			get{return coef.A;}
			set{coef.A = value;}
		}

		public double CoefB
		{
			get{return coef.B;}
			set{coef.B = value;}
		}

		public double CoefC
		{
			get{return coef.C;}
			set{coef.C = value;}
		}

		#endregion

		#region IFunction メンバ 

		public double Calc(double x)
		{
			double ret = 0;
			// A false native result throws VsiException with ErrCalcFunction.
			if(!VsmCalcQuadraticFunction(ref coef,x,out ret)){
				throw new VsiException(VsiException.Errors.ErrCalcFunction);
			}

			return ret;
		}

		#endregion

		#region 近似 

		public bool CalculateApprox(VsPointD[] points)
		{
			// Overwrites coef with the fitted values and returns the native success flag.
			return LinearFunction.VsmCalcApproxEquation(
				VsiEquationTypes.QuadraticFunction,
				points,
				points.Length, 
				out coef);
		}

		#endregion
	}
}
