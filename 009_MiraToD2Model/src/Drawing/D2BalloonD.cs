/*
 * Balloon whose anchor is held as two doubles in the generic base. Location converts them to and
 * from a PointD, and drawing is inherited.
 */
using System.Drawing;

namespace MiraTo.D2Model.Drawing
{
	public class D2BalloonD : D2BalloonBase<double>
	{
		public D2BalloonD()
			: base()
		{
		}

		public D2BalloonD( PointD ptLocation, Point ptBalloonOffset, object data, Font font )
			: base( ptLocation.X, ptLocation.Y, ptBalloonOffset, data, font )
		{
		}

		public PointD Location
		{
			get { return new PointD( this.LocationX, this.LocationY ); }
			set
			{
				this.LocationX = value.X;
				this.LocationY = value.Y;
			}
		}
	}
}
