namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the Dia lamp (DiaLampClass). It carries the GUID of its default interface
    /// IDiaLamp.
    /// </summary>
    [Guid("67AE8DF7-0941-47E6-AB7E-98C0A849101A")]
    [CoClass(typeof(DiaLampClass))]
    [ComImport()]
    public interface DiaLamp : IDiaLamp
    {
    }
}
