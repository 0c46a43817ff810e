/*
 * The disposable 3D counterpart of ID2PointMark, also placed by an integer 2D Point.
 */
using System;
using System.Drawing;
using MiraTo.D3Viewer.Core.D3Model;


namespace MiraTo.M3DApp.Common.ViewerModel
{
    internal interface ID3PointMark : ID3Model, IDisposable
    {
        void SetPoint(Point point);
        bool Enabled { get; set; }
    }
}
