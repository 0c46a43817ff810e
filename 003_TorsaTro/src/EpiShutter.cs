namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the Epi shutter (EpiShutterClass). It carries the GUID of its default
    /// interface IEpiShutter.
    /// </summary>
    [Guid("8D5E33BD-F8F8-4B3D-9B15-A17C2A41D98D")]
    [CoClass(typeof(EpiShutterClass))]
    [ComImport()]
    public interface EpiShutter : IEpiShutter
    {
    }
}
