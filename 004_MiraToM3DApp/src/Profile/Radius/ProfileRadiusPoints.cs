namespace MiraTo.M3DApp.Profile.Radius
{
    /// <summary>
    /// 半径計測で指定する点の数です。値は点の数そのもので、指定済みの点の数と比べます。
    /// </summary>
    public enum ProfileRadiusPoints
    {
        /// <summary>2点（円弧の両端、中心は線上）</summary>
        Points2 = 2,
        /// <summary>3点（円周上の3点）</summary>
        Points3 = 3,
    }
}
