/*
 * A 2D model that marks one integer point and can be shown or hidden.
 */
using System.Drawing;
using MiraTo.D2Model.Drawing;


namespace MiraTo.M3DApp.Common.ViewerModel
{
    internal interface ID2PointMark : ID2Model
    {
        void SetPoint(Point point);
        bool Enabled { get; set; }
    }
}
