namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the filter block collection (FilterBlocksClass). It carries the GUID of its
    /// default interface IFilterBlocks.
    /// </summary>
    [Guid("3064B5E9-E7DD-4272-B237-B5E6963461FC")]
    [CoClass(typeof(FilterBlocksClass))]
    [ComImport()]
    public interface FilterBlocks : IFilterBlocks
    {
    }
}
