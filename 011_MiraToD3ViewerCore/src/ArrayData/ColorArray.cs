/*
 * Holds a color image as three native byte planes (red, green, blue). SetAll fills every plane,
 * CopyTo pairs each plane with the matching plane of dest, and Dispose(true) calls ReleaseArrays.
 */
global using static MiraTo.D3Viewer.Core.ArrayData.ArrayFunctions;
using System;

namespace MiraTo.D3Viewer.Core.ArrayData;
public unsafe partial class ColorArray:IDisposable
{
    private NativeByteArray* m_r;
    private NativeByteArray* m_g;
    private NativeByteArray* m_b;

    public void SetAll(byte r,byte g,byte b)
    {
        memset(m_r,r);
        memset(m_g,g);
        memset(m_b,b);
    }

    public void CopyTo(ColorArray dest)
    {
        memcpy(m_r,dest.m_r);
        memcpy(m_g,dest.m_g);
        memcpy(m_b,dest.m_b);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseArrays();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
