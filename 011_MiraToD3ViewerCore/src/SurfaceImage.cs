/*
 * Renders a 16-bit height map into a coloured surface image, optionally blended with a texture.
 * The constructor prepares shared lookup state: a 256-entry colour table, a 65536-entry table from
 * height to colour index, and a pointer to the raw or smoothed height buffer. MakeSurface and
 * MakeTextureSurfaceBlend each build a column map from output x to model x and store the open
 * destination stream (and texture stream) in fields. They then run a per-row method for every row,
 * either in parallel or in a loop, picking the masked variant when mask data exists. The streams
 * are closed and the fields cleared in finally blocks, so those fields hold open streams only
 * while a render call runs.
 */
using System;
using MiraTo.D2Model;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Runtime;
using System.Runtime.ExceptionServices;

namespace MiraTo.D3Viewer.Core
{
    partial class SurfaceImage : IDisposable
    {
        D3ViewerApplicationData m_applicationData;
        D3ViewerModelData m_modelData;
        Color[] m_colorTable;
        Byte[] m_indexTable;
        /// <summary>
        /// Points into the model's height buffer rather than a copy, so the model data must outlive
        /// this object.
        /// </summary>
        unsafe UInt16* m_pHeightData;
        IImageStream m_destImage;
        IImageStream m_textureImage;
        /// <summary>
        /// Source column for each destination column, rebuilt on every render call for the current
        /// output width.
        /// </summary>
        int [] m_sxTable;
        /// <summary>
        /// Fixed-point weights out of 256; the texture and surface ratios always sum to 256.
        /// </summary>
        int m_blendTextureRatio;
        int m_blendSurfeceRatio;
        public unsafe SurfaceImage(D3ViewerApplicationData applicationData, D3ViewerModelData modelData, bool is2D)
        {
            m_applicationData = applicationData;
            m_modelData = modelData;

            Color[] colorTable = new Color[256];
            if (!is2D)
                Create3DColorTable(applicationData, colorTable);
            else
                CreateD2ColorTable(applicationData, colorTable);
            m_colorTable = colorTable;

            // One entry for every possible UInt16 height, so a height value can index this table
            // directly.
            Byte[] palaIndex = new Byte[65536];
            int i;
            if (applicationData.ClippingData.ClipZ)
            {
                double maxZ = applicationData.ClippingData.MaxZ;
                double minZ = applicationData.ClippingData.MinZ;
                double lenZ = maxZ - minZ;

                for (i = 0; i < palaIndex.Length; ++i)
                {
                    // Linear map of the clip range onto 0–256. With MinZ 1000 and MaxZ 3000,
                    // height 2000 gives 128, and height 3000 gives 256, which is clamped to 255.
                    int indexValue = (int)(((i - minZ) / lenZ) * 256.0);
                    if (indexValue > 255)
                        palaIndex[i] = 255;
                    else if (indexValue < 0)
                        palaIndex[i] = 0;
                    else
                        palaIndex[i] = (Byte)indexValue;
                }
            }
            else
            {
                // Without clipping, the high byte of the height is the index. For example, 4660
                // (0x1234) gives 18 (0x12).
                for (i = 0; i < palaIndex.Length; ++i)
                    palaIndex[i] = (Byte)(i / 256);
            }
            m_indexTable = palaIndex;

            unsafe
            {
                UInt16 *pHeightData;
                // Both buffers are read as UInt16 samples; the choice is fixed at construction, so
                // a later change to Smoothing has no effect on this instance.
                if (applicationData.Smoothing)
                {
                    Byte *pSmoothedData = (byte*)modelData.HeightData.SmoothedData.ToPointer();
                    pHeightData = (UInt16*)pSmoothedData;
                }
                else
                {
                    pHeightData = (UInt16*)modelData.HeightData.Data.ToPointer();
                }
                m_pHeightData = pHeightData;
            }
            m_sxTable = null;
        }

        private void disposed()
        {
        }
        public static void Create3DColorTable(D3ViewerApplicationData applicationData, Color[] colorTable)
        {
            int i;
            // Dividing by the last index rather than the length makes i/lastIndex run from 0 to
            // exactly 1, so both ends of the colour scale are used.
            double lastIndex = (double)(colorTable.Length - 1);

            if (applicationData.PseudoColor != PseudoColors.User)
            {
                for (i = 0; i < colorTable.Length; ++i)
                    colorTable[i] = PseudoColor.GetColor(applicationData.PseudoColor, (double)i / lastIndex);
            }
            else
            {
                for (i = 0; i < colorTable.Length; ++i)
                {
                    // Stretches the user palette across 256 entries by truncation. With a
                    // 16-colour palette, i = 128 gives 15 × 0.502 = 7.5, so entry 7 is used, and i
                    // = 255 gives entry 15.
                    int index = (int)(((double)(applicationData.PseudoPalette.Length - 1)) * ((double)i / lastIndex));
                    Color c = applicationData.PseudoPalette[index];
                    colorTable[i] = c;
                }
            }
        }

        public static void CreateD2ColorTable(D3ViewerApplicationData applicationData, Color[] colorTable)
        {
            int i;
            double lastIndex = (double)(colorTable.Length - 1);

            if (applicationData.D2PseudoColor != PseudoColors.User)
            {
                for (i = 0; i < colorTable.Length; ++i)
                    colorTable[i] = PseudoColor.GetColor(applicationData.D2PseudoColor, (double)i / lastIndex);
            }
            else
            {
                for (i = 0; i < colorTable.Length; ++i)
                {
                    // Same stretching as the 3D table, but it uses the 2D palette settings.
                    int index = (int)(((double)(applicationData.D2PseudoPalette.Length - 1)) * ((double)i / lastIndex));
                    Color c = applicationData.D2PseudoPalette[index];
                    colorTable[i] = c;
                }
            }
        }
        [HandleProcessCorruptedStateExceptions]
        public void MakeSurface(IImageStream image)
        {
            int i;
            int w;

            int[] sxTable = new int[image.Width];
            for (w = 0; w < image.Width; ++w)
            {
                // Nearest-lower sampling: multiplying before dividing keeps precision. With
                // ImageWidth 1000 and output width 400, column 399 maps to 997.
                int sx = m_modelData.ImageWidth * w / image.Width;
                sxTable[w] = sx;
            }
            m_sxTable = sxTable;


            m_destImage = image;

            // The stream is opened before the try block, so the finally block only closes a stream
            // that opened successfully.
            image.Open();
            try
            {
                if (m_modelData.MaskData != null)
                {
                    // The mask check is made once for the whole image, so every row uses the same
                    // per-row routine.
                    if (Module1.UseMultiThread(image.Height))
                        Parallel.For(0, image.Height, MakeSurfaceLineHasMask);
                    else
                        for (i = 0; i < image.Height; ++i)
                            MakeSurfaceLineHasMask(i);
                }
                else
                {
                    if (Module1.UseMultiThread(image.Height))
                        Parallel.For(0, image.Height, MakeSurfaceLine);
                    else
                        for (i = 0; i < image.Height; ++i)
                            MakeSurfaceLine(i);
                }
            }
            finally
            {
                m_destImage.Close();
                // Clearing the field drops the reference to the caller's stream once rendering
                // ends.
                m_destImage = null;
            }

        }


        [HandleProcessCorruptedStateExceptions]
        public void MakeTextureSurfaceBlend(IImageStream image)
        {
            int i;
            int w;

            int[] sxTable = new int[image.Width];
            for (w = 0; w < image.Width; ++w)
            {
                int sx = m_modelData.ImageWidth * w / image.Width;
                sxTable[w] = sx;
            }
            m_sxTable = sxTable;

            double ratio;

            ratio = m_applicationData.TextureSurfaceBlendRatio;
            

            // Converts the blend ratio to fixed point. A ratio of 0.25 gives 64 for the texture
            // and 192 for the surface.
            int tempRatio = (int)(ratio * 256);
            m_blendSurfeceRatio = 256 - tempRatio;
            m_blendTextureRatio = tempRatio;


            // The texture is wrapped in a fresh stream on each call and released in the finally
            // block below.
            m_textureImage = new DibRgbStream(m_modelData.DibTexture);
            m_textureImage.Open();

            m_destImage = image;

            image.Open();
            try
            {
                if (m_modelData.MaskData != null)
                {
                    if (Module1.UseMultiThread(image.Height))
                        Parallel.For(0, image.Height, MakeTextureSurfaceBlendLineHasMask);
                    else
                        for (i = 0; i < image.Height; ++i)
                            MakeTextureSurfaceBlendLineHasMask(i);
                }
                else
                {
                    if (Module1.UseMultiThread(image.Height))
                        Parallel.For(0, image.Height, MakeTextureSurfaceBlendLine);
                    else
                        for (i = 0; i < image.Height; ++i)
                            MakeTextureSurfaceBlendLine(i);
                }
            }
            finally
            {
                // Both streams are closed and cleared whichever branch ran, including after an
                // exception.
                m_textureImage.Close();
                m_textureImage = null;

                m_destImage.Close();
                m_destImage = null;
            }

        }

        #region IDisposable implementation
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path calls disposed; a finalizer-driven call with false
            // does nothing here.
            if (disposing)
                disposed();
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because cleanup has already run through Dispose(true).
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
