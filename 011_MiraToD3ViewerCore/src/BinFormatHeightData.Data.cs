using System;
using System.Drawing;
using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// The raw heights of BIN data are floats, DataSize.Width x DataSize.Height, row after row; a
    /// height that is not finite is a point without measurement. The image holds them as 16-bit
    /// steps: height = step * DataCalibration + DataMinValue.
    /// </summary>
    public partial class BinFormatHeightData
    {
        /// <summary>The range of the finite heights among count floats; 0 to 0 when there is none.</summary>
        internal static unsafe void GetFiniteRange(float* heights, long count, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            for (long i = 0; i < count; i++)
            {
                float h = heights[i];
                if (!float.IsNaN(h) && !float.IsInfinity(h))
                {
                    min = Math.Min(min, h);
                    max = Math.Max(max, h);
                }
            }
            if (min > max)
            {
                min = 0f;
                max = 0f;
            }
        }

        /// <summary>
        /// Takes the range of the finite heights of data (DataMinValue, DataMaxValue), the step
        /// (DataCalibration, range / 65535, 1 when flat) and draws the image from the data by
        /// nearest neighbour; points without measurement get step 0.
        /// </summary>
        private unsafe void AnalyzeData(MemoryBlock data)
        {
            float* heights = (float*)data.Address.ToPointer();
            float min, max;
            GetFiniteRange(heights, (long)m_dataSize.Width * m_dataSize.Height, out min, out max);
            float calib = (max - min) / HeightData.MaxValue;
            if (calib <= 0f)
            {
                calib = 1f;
            }
            m_dataMinValue = min;
            m_dataMaxValue = max;
            m_dataCalib = calib;

            Dib dib = DibHeight;
            int[] xMap = new int[dib.Width];
            int[] yMap = new int[dib.Height];
            Module1.CreateEnlargeLineMap(m_dataSize, dib.Size, xMap, yMap);
            for (int y = 0; y < dib.Height; y++)
            {
                float* line = heights + (long)yMap[y] * m_dataSize.Width;
                for (int x = 0; x < dib.Width; x++)
                {
                    float h = line[xMap[x]];
                    int step = 0;
                    if (!float.IsNaN(h) && !float.IsInfinity(h))
                    {
                        step = (int)Math.Round((h - min) / calib);
                        step = Math.Min(HeightData.MaxValue, Math.Max(0, step));
                    }
                    dib.SetPixel(x, y, Dib.Plane.Gray, step);
                }
            }
            CreateLineMaps();
        }

        /// <summary>Builds the data-to-image line maps if they are not built yet.</summary>
        private void CreateLineMaps()
        {
            if (m_imageXLineMap == null || m_imageYLineMap == null)
            {
                m_imageXLineMap = new int[m_dataSize.Width];
                m_imageYLineMap = new int[m_dataSize.Height];
                MapUtil.CreateDataLineMap(m_dataSize, ImageSize, m_imageXLineMap, m_imageYLineMap);
            }
        }

        /// <summary>
        /// Copies the image and, from BIN data, its data size, range, step and line maps (Clone
        /// rests on this); raw heights are not copied.
        /// </summary>
        public override void Copy(HeightData srcData)
        {
            base.Copy(srcData);
            BinFormatHeightData src = srcData as BinFormatHeightData;
            if (src != null)
            {
                m_dataSize = src.m_dataSize;
                m_dataMinValue = src.m_dataMinValue;
                m_dataMaxValue = src.m_dataMaxValue;
                m_dataCalib = src.m_dataCalib;
                m_imageXLineMap = (src.m_imageXLineMap != null) ? (int[])src.m_imageXLineMap.Clone() : null;
                m_imageYLineMap = (src.m_imageYLineMap != null) ? (int[])src.m_imageYLineMap.Clone() : null;
            }
            // Raw heights held for an edit follow the copied image, so restoring a backup (undo)
            // does not leave the edited raw heights behind.
            if (m_data != null)
            {
                ReleaseRawData();
                RestoreRawData();
            }
        }

        /// <summary>
        /// Rebuilds the raw heights (RawData) from the image, one per data point, if they are not
        /// held: step * DataCalibration + DataMinValue. Release them with ReleaseRawData.
        /// </summary>
        public unsafe void RestoreRawData()
        {
            if (m_data != null)
            {
                return;
            }
            CreateLineMaps();
            MemoryBlock blk = DibMemoryManager.Allocate((ulong)m_dataSize.Width * (ulong)m_dataSize.Height * sizeof(float));
            float* heights = (float*)blk.Address.ToPointer();
            Dib dib = DibHeight;
            for (int y = 0; y < m_dataSize.Height; y++)
            {
                float* line = heights + (long)y * m_dataSize.Width;
                int imageY = m_imageYLineMap[y];
                for (int x = 0; x < m_dataSize.Width; x++)
                {
                    line[x] = dib.GetPixel(m_imageXLineMap[x], imageY, Dib.Plane.Gray) * m_dataCalib + m_dataMinValue;
                }
            }
            m_data = blk;
        }
    }
}
