namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the presets (PresetsClass). It carries the GUID of its default interface
    /// IPresets.
    /// </summary>
    [Guid("6769FF13-B85B-4BF1-B340-894DF0AF6D1C")]
    [CoClass(typeof(PresetsClass))]
    [ComImport()]
    public interface Presets : IPresets
    {
    }
}
