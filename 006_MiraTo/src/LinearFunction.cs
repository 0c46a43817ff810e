/*
 * Evaluates and fits a linear function through VSMath.dll, keeping its coefficients in a
 * VsmCoefficient struct. New instances start with A=0, B=1 and C, D, E at 0.
 */
using System.Runtime.InteropServices;

namespace MiraTo
{
	public class LinearFunction : IFunction
	{
		VsmCoefficient coef;

		public LinearFunction()
		{
			coef.A = 0;
			coef.B = 1;
			coef.C = 0;
			coef.D = 0;
			coef.E = 0;
		}

		[DllImport("VSMath.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsmCalcLinearFunction")]
			private static extern bool VsmCalcLinearFunction(ref VsmCoefficient pCoefficient,double x,out double result);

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

		#endregion

		#region IFunction メンバ 

		public double Calc(double x)
		{
			double ret = 0;
			// A false native result throws VsiException with ErrCalcFunction.
			if(!VsmCalcLinearFunction(ref coef,x,out ret)){
				throw new VsiException(VsiException.Errors.ErrCalcFunction);
			}

			return ret;
		}

		#endregion

		#region 近似 

		/// <summary>
		/// Internal so that QuadraticFunction can use the same fitting import.
		/// </summary>
		[DllImport("VSMath.dll",
			 CallingConvention=CallingConvention.StdCall,
			 EntryPoint="VsmCalcApproxEquation")]
			internal static extern bool VsmCalcApproxEquation(
			VsiEquationTypes type,
			VsPointD[] pPoints,
			int count,
			out VsmCoefficient pCoefficient);

		public bool CalculateApprox(VsPointD[] points)
		{
			// The fit overwrites coef directly. The native success flag is returned rather than
			// thrown.
			return VsmCalcApproxEquation(
				VsiEquationTypes.LinearFunction,
				points,
				points.Length, 
				out coef);
		}

		#endregion
	}
}
