namespace TorsaTro
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// What a filter block is made of: its excitation filter, dichroic mirror and barrier filter,
    /// the three database elements (IDbExcitationFilter, IDbDichroicMirror, IDbBarrierFilter).
    /// Nested inline in FilterBlockData, so the layout and Pack = 8 must match the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("0770CEEF-8240-4DA4-B39E-4EA3E0A06011")]
    public struct CompositionData
    {
        public ElementData ExcitationFilter;
        public ElementData DichroicMirror;
        public ElementData BarrierFilter;
    }
}
