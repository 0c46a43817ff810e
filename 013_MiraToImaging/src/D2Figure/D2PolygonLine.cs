/*
 * Copies a native polygon's vertices into a managed array when constructed, then hands out copies
 * so the stored vertices can't be altered.
 */
namespace MiraTo.D2Figure
{
	/// <summary>
	/// 整数座標の多角形（折れ線）の図形。頂点はネイティブの多角形から複写して持ちます。
	/// </summary>
	public class D2PolygonLine : ID2Figure
	{
		private readonly VsPoint[] points;

		public unsafe D2PolygonLine(VsPolygon polygon)
		{
			this.points = new VsPoint[polygon.Count];
			for (int i = 0; i < polygon.Count; i++)
			{
				// Reads through the native pointer, which must stay valid while the constructor
				// runs.
				this.points[i] = polygon.Points[i];
			}
		}

		public VsPoint[] Points
		{
			// VsPoint is a struct, so the cloned array holds independent values.
			get { return (VsPoint[])this.points.Clone(); }
		}
	}
}
