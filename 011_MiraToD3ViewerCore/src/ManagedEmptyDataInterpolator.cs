/*
 * Forwards raw image and mask buffers, given as IntPtr, to
 * EmptyDataInterpolator.DoLinearInterpolation; the private constructor leaves the static method as
 * the only entry point.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
  internal class ManagedEmptyDataInterpolator : IDisposable
  {
    private ManagedEmptyDataInterpolator()
    {
    }

    private void ReleaseManagedResources()
    {
    }

    public static unsafe void DoLinearInterpolation(
      IntPtr pData,
      IntPtr pMask,
      int imageWidth,
      int imageHeight,
      int searchLimitX,
      int judgmentMarginY,
      int searchLimitY,
      int judgmentMarginX)
    {
      // pData is read as ushort samples and pMask as bytes, and the interleaved X and Y limits and
      // margins are passed on in the same order they arrive.
      EmptyDataInterpolator.DoLinearInterpolation((ushort*) pData.ToPointer(), (byte*) pMask.ToPointer(), imageWidth, imageHeight, searchLimitX, judgmentMarginY, searchLimitY, judgmentMarginX);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
