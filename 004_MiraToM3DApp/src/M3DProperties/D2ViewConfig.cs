/*
 * Reports the 2D view's surface display mode as a fixed default, DisplayMethods.Surface; the
 * virtual getter lets derived configurations return another mode.
 */
using MiraTo.M3DApp.M3DProperties;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.M3DProperties
{
    public class D2ViewConfig
    {
        public virtual DisplayMethods SurfaceDisplayMode
        {
            get { return Default.SurfaceDisplayMode; }
        }

        private static class Default
        {
            public const DisplayMethods SurfaceDisplayMode = DisplayMethods.Surface;
        }
    }
}
