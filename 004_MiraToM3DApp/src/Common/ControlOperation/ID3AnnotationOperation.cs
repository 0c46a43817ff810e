/*
 * The 3D counterpart of ID2AnnotationOperation, except that Enabled can also be read here.
 */
using System;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    internal interface ID3AnnotationOperation :
        ID3ViewerControlOperation, IDisposable
    {
        bool Enabled { get; set; }
    }
}
