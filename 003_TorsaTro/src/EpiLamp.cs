namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the Epi lamp (EpiLampClass). It carries the GUID of its default interface
    /// IEpiLamp.
    /// </summary>
    [Guid("B805A40E-7BE6-417C-B5B3-293BF7B2E5B7")]
    [CoClass(typeof(EpiLampClass))]
    [ComImport()]
    public interface EpiLamp : IEpiLamp
    {
    }
}
