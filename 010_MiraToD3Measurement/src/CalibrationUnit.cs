namespace MiraTo.D3Measurement
{
	/// <summary>
	/// キャリブレーション単位.
	/// The values follow D3ViewerCalibrationUnit, so a unit maps onto the viewer unit of the same
	/// number. The callers name one unit in several ways; those names are aliases of one value.
	/// </summary>
	public enum CalibrationUnit
	{
		/// <summary>不明</summary>
		Unknown = -1,

		/// <summary>キャリブレーション無し</summary>
		Pixel = 0,
		pixel = Pixel,
		PIX = Pixel,
		Image = Pixel,

		/// <summary>nm</summary>
		nm = 1,
		NM = nm,
		Nm = nm,
		Nanometer = nm,
		NanoMeter = nm,
		/// <summary>Stored roughness cutoffs are in nm (shown in μm after Convert(A, P)).</summary>
		A = nm,

		/// <summary>１００万分の１インチ</summary>
		uinch = 2,
		MicroInch = uinch,
		chou = uinch,
		Au = uinch,

		/// <summary>μm</summary>
		um = 3,
		μm = um,
		Um = um,
		Micron = um,
		Microns = um,
		Micrometer = um,
		/// <summary>μm (the roughness cutoff unit, "μm固定")</summary>
		P = um,
		MI = um,
		ASPECT_Calib = um,

		/// <summary>mil (1/1000 inch)</summary>
		mil = 4,
		Mil = mil,
		thou = mil,

		/// <summary>mm</summary>
		mm = 5,
		Millimeter = mm,
		MilliMeter = mm,

		/// <summary>cm</summary>
		cm = 6,
		Centimeter = cm,

		/// <summary>inch</summary>
		inch = 7,
		Inch = inch,
	}
}
