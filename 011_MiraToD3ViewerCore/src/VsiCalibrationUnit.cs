namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// 画像ファイルに記録された較正単位です (Module1.VsiUnitToString で文字列にします)。
	/// </summary>
	public enum VsiCalibrationUnit
	{
		Pixel = 0,
		Nanometer,
		UMicron,
		Millimeter,
		Centimeter,
		Mil,
		MicroInch
	}
}
