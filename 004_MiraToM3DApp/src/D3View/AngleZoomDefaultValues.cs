namespace MiraTo.M3DApp.D3View
{
	/// <summary>
	/// 角度/ズームの登録パターンの初期値: the configured start view, the view from above and the
	/// view from the front, each at zoom 1.
	/// </summary>
	internal static class AngleZoomDefaultValues
	{
		/// <summary>
		/// A new array each time, so callers may change the values they get.
		/// </summary>
		public static AngleZoomValue[] Values
		{
			get
			{
				return new AngleZoomValue[]
				{
					new AngleZoomValue(1, "Pattern1", -60.0, 0.0, 0.0, 1.0),
					new AngleZoomValue(2, "Pattern2", 0.0, 0.0, 0.0, 1.0),
					new AngleZoomValue(3, "Pattern3", -90.0, 0.0, 0.0, 1.0),
				};
			}
		}
	}
}
