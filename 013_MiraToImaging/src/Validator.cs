namespace MiraTo.Imaging
{
	/// <summary>
	/// Enum range checks that depend on the declared order of the enum members.
	/// </summary>
	internal static class Validator
	{
		public static bool ValidateLattice(VsiLattice value)
		{
			// Accepts only values from Square to Hexagon inclusive, so new members must go
			// inside that range.
			if (value < VsiLattice.Square)
			{
				return false;
			}
			if (value > VsiLattice.Hexagon)
			{
				return false;
			}
			return true;
		}

		public static bool ValidateConnection(VsiConnection value)
		{
			// Accepts only values from Four to Eight inclusive.
			if (value < VsiConnection.Four)
			{
				return false;
			}
			if (value > VsiConnection.Eight)
			{
				return false;
			}
			return true;
		}
	}
}
