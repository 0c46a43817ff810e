/*
 * Describes a disposable 2D viewer operation that can only be switched on or off, because Enabled
 * has no getter.
 */
using System;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    internal interface ID2AnnotationOperation :
        ID2ViewerControlOperation, IDisposable
    {
        bool Enabled { set; }
    }
}
