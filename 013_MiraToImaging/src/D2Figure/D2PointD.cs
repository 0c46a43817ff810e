/*
 * Read-only wrapper over a real-valued native point that exposes its X and Y.
 */
namespace MiraTo.D2Figure
{
	/// <summary>
	/// 実数座標の点の図形
	/// </summary>
	public class D2PointD
	{
		private VsPointD point;

		public D2PointD(VsPointD point)
		{
			this.point = point;
		}

		public double X
		{
			get { return this.point.X; }
		}

		public double Y
		{
			get { return this.point.Y; }
		}
	}
}
