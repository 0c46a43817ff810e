/*
 * Wraps a D3Line so that a profile line region can be drawn in the 3D view. Colour, dotted style
 * and width pass straight through to the wrapped line. The Roi setter keeps the full
 * ProfileLineRoi but hands the line only its start and end points. Unclip is stored here and
 * copied onto the line at each Render, so it takes effect at draw time.
 */
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.Profile.D3 {
internal class D3ProfileLineModel : D3ModelBase
{
    private D3Line core;
    private ProfileLineRoi roi = ProfileLineRoi.Empty;

    public D3ProfileLineModel(IRenderer renderer, D3ViewerData data)
    {
        core = new D3Line(renderer, data);
    }

    /// <summary>
    /// Releases the wrapped line once and nulls it, so a repeated call skips it.
    /// </summary>
    protected override void Dispose(bool p)
    {
        if (core != null)
        {
            core.Dispose();
            core = null;
        }
        base.Dispose(p);
    }

    public System.Drawing.Color Color
    {
        get { return core.Color; }
        set { core.Color = value; }
    }

    public bool Dotted
    {
        get { return core.Dotted; }
        set { core.Dotted = value; }
    }

    public ProfileLineRoi Roi
    {
        get { return roi; }
        set
        {
            roi = value;
            core.Roi = new LineRoi(roi.Start, roi.End);
        }
    }

    public float Width
    {
        get { return core.Width; }
        set { core.Width = value; }
    }

    public virtual bool Unclip
    {
        get; set;
    }

    public override void Render()
    {
        core.Unclip = Unclip;
        core.Render();
    }
}

}
