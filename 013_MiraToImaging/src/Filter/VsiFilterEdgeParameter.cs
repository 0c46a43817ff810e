/*
 * Wraps an edge-processing mode in a byte-packed sequential struct for native layout.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct VsiFilterEdgeParameter
    {
        public VsiFilterEdgeProc FilterEdgeProc;
    }
}
