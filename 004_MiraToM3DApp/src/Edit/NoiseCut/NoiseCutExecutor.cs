using System;
using System.Collections.Generic;
using System.Drawing;
using Logging;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    /// <summary>
    /// Cuts the heights beyond the two cutting planes of the noise-cut dialog, in place.
    /// Outer works on each side on its own: heights above UpperCutHeight (when DoCutUpper) and below
    /// LowerCutHeight (when DoCutLower) are replaced by the side's algorithm, Interpolation averaging
    /// them from their neighbours and Fill setting them to the cut height. Inner has no per-side
    /// parameters: the heights between the two planes (both inclusive) are interpolated.
    /// </summary>
    internal class NoiseCutExecutor : IDisposable
    {
        /// <summary>
        /// The interpolation repeats until a pass changes no masked height (heights are integers).
        /// </summary>
        private const int DifferenceMax = 1;

        private NoiseCutMaskDataPool masks = new NoiseCutMaskDataPool();
        private MaskedNoiseCutter cutter;
        private volatile bool canceled;

        public NoiseCutExecutor()
        {
            cutter = new MaskedNoiseCutter(masks);
        }

        public void Dispose()
        {
            if (cutter != null)
            {
                cutter.Dispose();
                cutter = null;
            }
            if (masks != null)
            {
                masks.Dispose();
                masks = null;
            }
        }

        /// <summary>
        /// Reserves the full-size mask and the cutter's working buffers for an image of this size.
        /// </summary>
        public IMemorySizeChecker CreateMemorySizeChecker(Size imageSize)
        {
            return new MemorySizeChecker(masks, imageSize, cutter.GetMemorySize(imageSize.Width, imageSize.Height));
        }

        /// <summary>
        /// Returns false when the run was canceled; the heights then hold a partial result.
        /// </summary>
        public bool Execute(NoiseCutHeightData data, NoiseCutParameter parameter)
        {
            canceled = false;
            cutter.Initialize();

            NoiseCutMaskData mask = masks.LockData(data.Size);
            try
            {
                if (parameter.Target == NoiseCutTarget.Inner)
                {
                    Cut(data, mask, parameter.UpperCutHeight, parameter.LowerCutHeight, NoiseCutAlgorithm.Interpolation, 0);
                }
                else
                {
                    if (parameter.DoCutUpper && parameter.UpperCutHeight < ushort.MaxValue)
                    {
                        Cut(data, mask, ushort.MaxValue, parameter.UpperCutHeight + 1, parameter.UpperAlgorithm, parameter.UpperCutHeight);
                    }
                    if (parameter.DoCutLower && parameter.LowerCutHeight > ushort.MinValue && !canceled)
                    {
                        Cut(data, mask, parameter.LowerCutHeight - 1, ushort.MinValue, parameter.LowerAlgorithm, parameter.LowerCutHeight);
                    }
                }
            }
            finally
            {
                masks.UnlockData(mask);
            }
            return !canceled;
        }

        public void Cancel()
        {
            canceled = true;
            cutter.Cancel();
        }

        /// <summary>
        /// Masks the heights in [bottom, top] and replaces them.
        /// </summary>
        private void Cut(NoiseCutHeightData data, NoiseCutMaskData mask, int top, int bottom, NoiseCutAlgorithm algorithm, int fillHeight)
        {
            mask.LockBits();
            try
            {
                mask.Initialize(data, top, bottom);
            }
            finally
            {
                mask.UnlockBits();
            }

            if (algorithm == NoiseCutAlgorithm.Fill)
            {
                cutter.Fill(data, mask, fillHeight, null);
            }
            else
            {
                cutter.Interpolate(data, mask, DifferenceMax, null);
            }
        }

        private class MemorySizeChecker : IMemorySizeChecker
        {
            private NoiseCutMaskDataPool masks;
            private Size size;
            private IMemorySizeChecker cutterChecker;
            private List<NoiseCutMaskData> lockMasks = new List<NoiseCutMaskData>();

            public MemorySizeChecker(NoiseCutMaskDataPool masks, Size size, IMemorySizeChecker cutterChecker)
            {
                this.masks = masks;
                this.size = size;
                this.cutterChecker = cutterChecker;
            }

            public bool AllocMemory()
            {
                try
                {
                    lockMasks.Add(masks.LockData(size));
                }
                catch (Exception ex)
                {
                    TraceLog.WriteExceptionInfo(ex);
                    return false;
                }
                return cutterChecker.AllocMemory();
            }

            public void FreeMemory()
            {
                cutterChecker.FreeMemory();
                foreach (NoiseCutMaskData mask in lockMasks)
                {
                    masks.UnlockData(mask);
                }
                lockMasks.Clear();
            }
        }
    }
}
