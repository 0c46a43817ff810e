/*
 * Snap takes a Point and returns a bool, while IsSnapping and SnappingPoint are read-only, so
 * callers read the snap state through them between Initialize and Uninitialize.
 */
using System.Drawing;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    internal interface ID2OperationSnapping
    {
        void Initialize();
        void Uninitialize();

        bool Enabled { get; set; }

		bool IsSnapping { get; }

		Point SnappingPoint { get; }

        bool Snap(Point point);
    }
}
