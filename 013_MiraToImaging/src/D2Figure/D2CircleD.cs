/*
 * Wraps a native real-valued circle as a read-only figure, and Center and Radius read straight
 * from the stored struct copy.
 */
namespace MiraTo.D2Figure
{
	/// <summary>
	/// 実数座標の円の図形
	/// </summary>
	public class D2CircleD : ID2Figure
	{
		private readonly VsCircle circle;

		public D2CircleD(VsCircle circle)
		{
			this.circle = circle;
		}

		public VsPointD Center
		{
			get { return this.circle.Center; }
		}

		public double Radius
		{
			get { return this.circle.Radius; }
		}
	}
}
