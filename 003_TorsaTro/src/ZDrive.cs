namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the Z drive (ZDriveClass). It carries the GUID of its default interface
    /// IZDrive.
    /// </summary>
    [Guid("962D3580-F901-4AC4-9CF3-49A1CE779E45")]
    [CoClass(typeof(ZDriveClass))]
    [ComImport()]
    public interface ZDrive : IZDrive
    {
    }
}
