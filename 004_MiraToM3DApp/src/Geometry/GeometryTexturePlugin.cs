/*
 * Shows the selected region on top of a texture and restores the unmarked image afterwards. On
 * attach or a new image, SetupFields clones the texture's Dib and saves its raw pixel bytes.
 * Update draws the region over the texture's bitmap and transfers the result, and Detached copies
 * the saved bytes back into the clone and transfers that. transferOriginal records whether the
 * texture currently shows the unmarked image, so while the region is disabled the original is
 * transferred only once.
 */
using System.Runtime.InteropServices;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Geometry
{
    /// <summary>
    /// Texture Plugin for Geometry plug-in.
    /// </summary>
    internal class GeometryTexturePlugin : ITexturePlugin
    {
        private ITexture texture;

        private Dib dib;
        private byte[] original;

        private bool transferOriginal;

        public GeometryTexturePlugin()
        {
            // Starts true, since nothing has been drawn over the texture yet.
            this.transferOriginal = true;
        }

        public void Update(D2PointsRegion _selectedRegion)
        {
            if (this.texture == null)
            {
                return;
            }

            if (!_selectedRegion.Enabled)
            {
                // The unmarked image is transferred only if an overlay is currently shown, which
                // avoids repeated transfers.
                if (!this.transferOriginal)
                {
                    this.transferOriginal = true;
                    this.texture.TransferImage(this.texture.DibTexture);
                }
                return;
            }

            if (!_selectedRegion.IsPointEmpty)
            {
                // The region is drawn on the Bitmap taken from DibTexture, then converted to a Dib
                // for the transfer; both are disposed afterwards.
                using (System.Drawing.Bitmap tempImage = this.texture.DibTexture.Bitmap)
                {
                    _selectedRegion.Overlay(tempImage);
                    using (Dib dib = Dib.FromImage(tempImage))
                    {
                        this.transferOriginal = false;
                        this.texture.TransferImage(dib);
                    }
                }
            }
            else
            {
                this.transferOriginal = true;
                this.texture.TransferImage(this.texture.DibTexture);
            }
        }
        public void Attached(ITexture _texture)
        {
            this.texture = _texture;
            SetupFields();
        }
        public void Detached(ITexture _texture)
        {
            this.transferOriginal = true;
            // The saved bytes are written into the clone, so the texture returns to the image
            // captured at attach or at the last OnSetImage.
            Marshal.Copy(this.original, 0, this.dib.DibBits, this.original.Length);
            this.texture.TransferImage(this.dib);
            this.texture = null;
            if (this.dib != null)
            {
                this.dib.Dispose();
                this.dib = null;
            }
        }
        public void OnSetImage()
        {
            SetupFields();
        }
        private void SetupFields()
        {
            if (this.dib != null)
            {
                this.dib.Dispose();
            }
            // The previous clone is disposed first; the saved byte count is the scan size of one
            // row times the height.
            this.dib = (Dib)this.texture.DibTexture.Clone();
            int numDibBytes = GetDibBytes(this.dib);
            this.original = new byte[numDibBytes];
            Marshal.Copy(this.dib.DibBits, this.original, 0, this.original.Length);
        }
        private static int GetDibBytes(Dib _dib)
        {
            return Dib.GetScanSize(_dib.Width) * _dib.Height;
        }
    }
}
