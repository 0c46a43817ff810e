namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the filter block cassette (FilterBlockCassetteClass). It carries the GUID
    /// of its default interface IFilterBlockCassette.
    /// </summary>
    [Guid("FC670EDD-4903-44CC-83D6-A2C7E664CC76")]
    [CoClass(typeof(FilterBlockCassetteClass))]
    [ComImport()]
    public interface FilterBlockCassette : IFilterBlockCassette
    {
    }
}
