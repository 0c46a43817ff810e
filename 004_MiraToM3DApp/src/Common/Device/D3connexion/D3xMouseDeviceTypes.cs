namespace MiraTo.M3DApp.Common.Device.D3connexion
{
    /// <summary>
    /// Only the unknown type is listed.
    /// </summary>
    internal enum D3xMouseDeviceTypes
    {
        // ReSharper disable InconsistentNaming
        Unknown = 0
        // ReSharper restore InconsistentNaming
    }
}
