/*
 * Balloon whose anchor is held as two ints in the generic base. Location packs them into a Point
 * and unpacks them again, and drawing is inherited.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
	public class D2Balloon : D2BalloonBase<int>
	{
		public D2Balloon()
			: base()
		{
		}

		public D2Balloon( Point ptLocation, Point ptBalloonOffset, object data, Font font )
			: base( ptLocation.X, ptLocation.Y, ptBalloonOffset, data, font )
		{
		}

		public Point Location
		{
			get { return new Point( this.LocationX, this.LocationY ); }
			set
			{
				this.LocationX = value.X;
				this.LocationY = value.Y;
			}
		}

	}
}
