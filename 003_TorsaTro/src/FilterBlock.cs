namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the filter block (FilterBlockClass). It carries the GUID of its default
    /// interface IFilterBlock.
    /// </summary>
    [Guid("7067FA01-B8F6-4EFB-986B-50D2B451489D")]
    [CoClass(typeof(FilterBlockClass))]
    [ComImport()]
    public interface FilterBlock : IFilterBlock
    {
    }
}
