namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Collection of the filter blocks mounted in the cassette. Only the enumerator is declared,
    /// as in FilterBlocksClass; foreach goes through the enumerator marshaler.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("3064B5E9-E7DD-4272-B237-B5E6963461FC")]
    [ComImport()]
    public interface IFilterBlocks : System.Collections.IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
}
