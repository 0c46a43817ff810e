namespace MiraTo.D2Model.Roi
{
	/// <summary>
	/// 3 次元の整数座標を表します (モデル座標: X, Y は画素位置、Z は高さの段階値)。
	/// </summary>
	public struct Point3
	{
		public int X;
		public int Y;
		public int Z;

		public Point3(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}
