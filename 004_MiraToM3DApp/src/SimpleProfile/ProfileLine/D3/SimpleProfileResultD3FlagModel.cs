/*
 * A D3Flag that moves itself to the profile line's start point on every render, so it follows the
 * line without needing change events.
 */
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
    internal class SimpleProfileResultD3FlagModel : D3Flag
    {
        SimpleProfileLine ProfileLine    { get; }
        
        public SimpleProfileResultD3FlagModel(D3ViewerData data, IRenderer renderer, SimpleProfileLine profileLine) : base(data, renderer) { ProfileLine = profileLine; }
        public override void Render()
        {
            // Set before base.Render so this frame draws at the current start.
            Position = ProfileLine.Location.Start;
            base.Render();
        }
    }
}
