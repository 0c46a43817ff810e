/*
 * A disposable 2D viewer ROI operation raises RoiChanged, takes an ROI through SetRoiValue,
 * reports its current mode, and answers for a mouse point and an ROI whether it is targeted and
 * whether the cursor was set.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;


namespace MiraTo.M3DApp.Common.ControlOperation
{
	public interface ID2RoiOperation :
		ID2ViewerControlOperation, IDisposable
	{
		event EventHandler RoiChanged;

		IRoiDrawing Drawer { get; }

        D2RoiOperationType Operating { get; }

        void SetRoiValue(IRoi roi);

		bool IsOperationTarget(Point mousePoint, IRoi roi);

		bool SetMouseCursor(Point mousePoint, IRoi roi);
	}

	public interface ID2RoiOperation<T> : ID2RoiOperation
        where T : IRoiDrawing
    {
        /// <summary>
        /// Hides the base Drawer with the typed T; since both share one name, an implementing class
        /// must give at least one as an explicit interface implementation.
        /// </summary>
        T Drawer { get; }
    }
}
