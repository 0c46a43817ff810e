using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	/// <summary>
	/// 画像校正情報（<see cref="VsiCalibration"/>）を操作するクラスです。
	/// </summary>
	public class Calibration
	{
		/// <summary>
		/// 単位の文字列から校正の単位を取得します。
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		internal static extern VsiCalibrationUnit VsiGetCalibrationUnit(IntPtr strUnit);

		/// <summary>
		/// 各単位の長さ（メートル）。Pixel は長さを持ちません。
		/// </summary>
		private static readonly double[] metersPerUnit = { 0, 1e-9, 1e-6, 1e-3, 1e-2, 1, 1e3, 25.4e-6, 25.4e-3 };

		private VsiCalibration calibration;

		public Calibration(VsiCalibration calibration)
		{
			this.calibration = calibration;
		}

		/// <summary>
		/// 校正情報の構造体を取得します。
		/// </summary>
		public VsiCalibration VsiCalibration
		{
			get { return this.calibration; }
		}

		/// <summary>
		/// 方程式の種類
		/// </summary>
		public VsiEquationTypes EquationType
		{
			get { return this.calibration.Type; }
			set { this.calibration.Type = value; }
		}

		/// <summary>
		/// 負の値を許可するかどうか
		/// </summary>
		public bool EnableMinus
		{
			get { return this.calibration.IsEnableMinus; }
			set { this.calibration.IsEnableMinus = value; }
		}

		/// <summary>
		/// 係数A（定数項）
		/// </summary>
		public double CoefficientA
		{
			get { return this.calibration.Coefficient.A; }
			set { this.calibration.Coefficient.A = value; }
		}

		/// <summary>
		/// 係数B（1次の係数）
		/// </summary>
		public double CoefficientB
		{
			get { return this.calibration.Coefficient.B; }
			set { this.calibration.Coefficient.B = value; }
		}

		/// <summary>
		/// 校正の単位
		/// </summary>
		public VsiCalibrationUnit Unit
		{
			get { return this.calibration.Unit; }
			set { this.calibration.Unit = value; }
		}

		/// <summary>
		/// 階調値 start から count 個の校正値を table[start] 以降に求めます。
		/// </summary>
		/// <remarks>
		/// Linear は A + Bx、それ以外は A + Bx + Cx^2 + Dx^3 + Ex^4 です。
		/// 負の値を許可しない場合、負の結果は 0 になります。
		/// </remarks>
		public void CreateCalibrationTable(double[] table, int start, int count)
		{
			VsmCoefficient c = this.calibration.Coefficient;
			for (int x = start; x < start + count; x++)
			{
				double y = (this.calibration.Type == VsiEquationTypes.Linear)
					? c.A + c.B * x
					: c.A + x * (c.B + x * (c.C + x * (c.D + x * c.E)));
				if (!this.calibration.IsEnableMinus && y < 0)
				{
					y = 0;
				}
				table[x] = y;
			}
		}

		/// <summary>
		/// 長さの値を単位 from から単位 to に変換します。どちらかが Pixel の場合は変換しません。
		/// </summary>
		public static double ConvertUnit(double value, VsiCalibrationUnit from, VsiCalibrationUnit to)
		{
			if (from == VsiCalibrationUnit.Pixel || to == VsiCalibrationUnit.Pixel)
			{
				return value;
			}
			return value * metersPerUnit[(int)from] / metersPerUnit[(int)to];
		}
	}
}
