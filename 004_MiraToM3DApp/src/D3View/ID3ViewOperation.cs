/*
 * A disposable 3D view operation whose rotation can be switched off; IsInRotation is read-only and
 * BeginMouseUp takes a mouse-up event.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;


namespace MiraTo.M3DApp.D3View
{
    public interface ID3ViewOperation : 
        ID3ViewerControlOperation, IDisposable
    {
        bool RotationEnabled { get; set; }
        bool IsInRotation { get; }

        void BeginMouseUp(object sender, MouseEventArgs e);
    }
}
