/*
 * A 3D view resolution that stays fixed whatever size the image has.
 */
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    public class DefaultD3ViewResolution : ID3ViewResolution
    {
        private Size m_resolution;

        public DefaultD3ViewResolution(int xResolution, int yResolution)
        {
            this.m_resolution.Width = xResolution;
            this.m_resolution.Height = yResolution;
        }

        /// <summary>
        /// Ignores imageSize and always returns the size given to the constructor.
        /// </summary>
        public virtual Size GetResolution(Size imageSize)
        {
            return this.m_resolution;
        }

        /// <summary>
        /// Returns a new instance with the same width and height, so changes to the copy do not
        /// touch the original.
        /// </summary>
        public virtual ID3ViewResolution Clone()
        {
            return new DefaultD3ViewResolution(this.m_resolution.Width, this.m_resolution.Height);
        }
    }
}
