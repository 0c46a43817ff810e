using System;
using System.Runtime.InteropServices;
using MiraTo.D2Figure;


namespace MiraTo.Imaging
{
	/// <summary>
	/// 方程式を定義する列挙型です。
	/// </summary>
	/// <remarks>
	/// 画像校正情報の座標系に設定することで、校正形態を指定します。
	/// </remarks>
	/// <seealso cref="VsiCalibration"/>
	public enum VsiEquationTypes :int
	{
		/// <summary>
		/// 線形
		/// </summary>
		Linear,
        
		/// <summary>
		/// 点対称
		/// </summary>
        PointSymmetrical,
        
		///<summary>
		/// 線対称
		/// </summary>
        LineSymmetrical,

		/// <summary>
		/// 多項式（A + Bx + Cx^2 + Dx^3 + Ex^4）
		/// </summary>
		OrdinaryEquation,
	}

    /// <summary>
    /// 画像校正情報を表します。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsiCalibration
    {
        /// <summary>
        /// 方程式の種類
        /// </summary>
        public VsiEquationTypes Type;

        /// <summary>
        /// 係数
        /// </summary>
        public VsmCoefficient Coefficient;

        /// <summary>
        /// 校正の単位
        /// </summary>
        public VsiCalibrationUnit Unit;

        /// <summary>
        /// 負の値を許可するかどうか
        /// </summary>
        public bool IsEnableMinus;
    }
    
    /// <summary>
	/// 校正の単位を定義する列挙体
	/// </summary>
    public enum VsiCalibrationUnit :int
    {
        /// <summary>
        /// Pixel is 0, and the units after it count up in order, so inserting a value would
        /// renumber the rest.
        /// </summary>
        Pixel=0,
        Nm,      // Nano
        Um,      // Micro
        Mm,      // Milli
        Cm,      // Centi
        M,
        Km,      // Kilo
        Mil,     // Mili Inch
        Inch,    // Inch
		/// <summary>
		/// Count is not a unit. It equals the number of units above it, which is 9.
		/// </summary>
		Count,
    };
}
