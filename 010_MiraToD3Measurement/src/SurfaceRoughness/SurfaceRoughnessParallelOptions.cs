/*
 * Chooses a maximum thread count from a loop count: one for small loops, otherwise one per
 * processor.
 */
using System;

namespace MiraTo.D3Measurement.SurfaceRoughness
{
    internal static class SurfaceRoughnessParallelOptions
    {
        public static int GetMaxDegreeOfParallelism(int loopCount)
        {
            // The boundary is inclusive, so 480 gives 1 and 481 gives Environment.ProcessorCount.
            if (loopCount <= 480)
                return 1;
            return Environment.ProcessorCount;
        }
    }
}
