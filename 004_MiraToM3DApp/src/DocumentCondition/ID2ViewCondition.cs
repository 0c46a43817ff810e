/*
 * Keeps the 2D view state of a document: display method, auto fit, zoom factor and display
 * position in integer coordinates.
 */
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DApp.DocumentCondition
{
    public interface ID2ViewCondition
    {
        DisplayMethods DisplayMethod { get; set; }
        bool AutoFit { get; set; }
        double Zoom { get; set; }
        Point DisplayPosition { get; set; }
    }
}
