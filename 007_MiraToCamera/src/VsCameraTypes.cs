namespace MiraTo.Camera
{
    /// <summary>
    /// カメラ識別
    /// </summary>
    public enum VsCameraTypes
    {
        /// <summary>
        /// 0 is the default of an unassigned VsCameraTypes field.
        /// </summary>
        VCam = 0,

        /// <summary>
        /// Implicitly 1, one after VCam.
        /// </summary>
        Cam,
    }
}
