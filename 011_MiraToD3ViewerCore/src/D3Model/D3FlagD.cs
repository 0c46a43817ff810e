/*
 * Presents the flag position from D3FlagBase at full double precision, passing reads and writes
 * straight through to the raw position without rounding.
 */
using MiraTo.D2Model;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public class D3FlagD : D3FlagBase
    {
        #region Constructor and Destructor

        public D3FlagD(D3ViewerData data, IRenderer renderer) : base(data, renderer)
        {
        }

        #endregion

        public double X => RawX;
        public double Y => RawY;

        public PointD Position
        {
            get => RawPosition;
            set => RawPosition = value;
        }
    }
}
