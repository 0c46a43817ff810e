namespace TorsaTro
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// One filter block of the cassette. Like _IElement its default member is Position; only the status
    /// member is declared.
    /// </summary>
    [DefaultMember("Position")]
    [TypeLibType(((short)(4160)))]
    [Guid("7067FA01-B8F6-4EFB-986B-50D2B451489D")]
    [ComImport()]
    public interface IFilterBlock : _IElement
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
    }
}
