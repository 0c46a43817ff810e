namespace MiraTo.M3DApp.Profile.Angle
{
    /// <summary>
    /// 角度計測で指定する点の数です。値は点の数そのもので、指定済みの点の数と比べます。
    /// </summary>
    public enum ProfileAnglePoints
    {
        /// <summary>2点</summary>
        Points2 = 2,
        /// <summary>3点</summary>
        Points3 = 3,
        /// <summary>4点</summary>
        Points4 = 4,
    }
}
