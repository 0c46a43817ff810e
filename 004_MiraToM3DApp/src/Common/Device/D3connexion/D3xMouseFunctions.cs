namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    /// <summary>
    /// Only the application function is listed besides undefined.
    /// </summary>
    internal enum D3xMouseFunctions
    {
        // ReSharper disable InconsistentNaming
        Undefined = -1,
        Application = 0
        // ReSharper restore InconsistentNaming
    }
}
