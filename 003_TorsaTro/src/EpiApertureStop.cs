namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the Epi aperture stop (EpiApertureStopClass). It carries the GUID of its
    /// default interface IEpiApertureStop.
    /// </summary>
    [Guid("9EBCA7D1-99F5-4A12-9DFD-5A229396CCE8")]
    [CoClass(typeof(EpiApertureStopClass))]
    [ComImport()]
    public interface EpiApertureStop : IEpiApertureStop
    {
    }
}
