/*
 * Read-only real-valued segment whose Start and End build new D2PointD objects from the native
 * endpoints on each access.
 */
namespace MiraTo.D2Figure
{
	/// <summary>
	/// 実数座標の線分の図形
	/// </summary>
	public class D2SegmentD
	{
		private readonly VsSegmentD segment;

		public D2SegmentD(VsSegmentD segment)
		{
			this.segment = segment;
		}

		public D2PointD Start
		{
			get { return new D2PointD(this.segment.Point1); }
		}

		public D2PointD End
		{
			get { return new D2PointD(this.segment.Point2); }
		}
	}
}
