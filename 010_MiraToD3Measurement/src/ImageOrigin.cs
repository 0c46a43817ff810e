namespace MiraTo.D3Measurement
{
	/// <summary>
	/// 画像の XY 座標の原点の位置 (Y の向き)
	/// </summary>
	public enum ImageOrigin
	{
		/// <summary>左上: Y は下向き</summary>
		TopLeft,
		/// <summary>左下: Y は上向き</summary>
		BottomLeft,
		DownLeft = BottomLeft,
		XH = BottomLeft,
	}
}
