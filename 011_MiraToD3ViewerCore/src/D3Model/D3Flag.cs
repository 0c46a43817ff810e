/*
 * Presents the flag position from D3FlagBase in whole numbers, truncating the raw values on read
 * and widening integers into a PointD on write.
 */
using System.Drawing;
using MiraTo.D2Model;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public class D3Flag : D3FlagBase
    {
        #region Constructor and Destructor

        public D3Flag(D3ViewerData data, IRenderer renderer) : base(data, renderer)
        {
        }

        #endregion

        public int X => (int) RawX;

        public int Y => (int) RawY;

        public Point Position
        {
            // Casts truncate toward zero, so a raw position of (3.7, -2.5) reads as (3, -2).
            get => new Point((int) RawX, (int) RawY);
            set
            {
                var newPosition = new PointD(value.X, value.Y);
                RawPosition = newPosition;
            }
        }
    }
}
