/*
 * Tells whether the pointer has moved from a base point by more than the system drag size along
 * either axis.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    public static class MouseOperationUtility
    {
        public static bool IsDragSizeMoved(Point _base, Point _mouse)
        {
            return
            Math.Abs(_base.X - _mouse.X) > SystemInformation.DragSize.Width ||
            Math.Abs(_base.Y - _mouse.Y) > SystemInformation.DragSize.Height;
        }
    }
}
