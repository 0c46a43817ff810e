// Stand-in for the microscope's COM server (TorsaTro), which is not had here: the focus (Z) drive,
// its software travel limits, escape/refocus and a plain autofocus onto the sample's surface.
using TorsaTro;

namespace TorsaTroDevice
{
	/// <summary>
	/// Z drive. Positions are whole steps. A move stops at the software limits, which start at
	/// the drive's travel and can be set to the current position. Moves end at once.
	/// </summary>
	public class ZDriveDevice : Accessory, ZDrive
	{
		private int refocusPosition;

		/// <param name="lowest">lowest position the drive can reach</param>
		/// <param name="highest">highest position the drive can reach</param>
		/// <param name="surface">position at which the sample is in focus</param>
		public ZDriveDevice(string name, int lowest, int highest, int surface) : base(name)
		{
			Lowest = lowest;
			Highest = highest;
			Surface = surface;
			LowerLimit = lowest;
			UpperLimit = highest;
			Af = EnumAf.AfWait;
			AfStatus = EnumAfStatus.AfStatusUnknown;
		}

		public int Lowest { get; }

		public int Highest { get; }

		public int Surface { get; set; }

		public int Position { get; private set; }

		public int LowerLimit { get; private set; }

		public int UpperLimit { get; private set; }

		/// <summary>Whether the last move was stopped by a limit.</summary>
		public EnumLimitation Limitation { get; private set; }

		public bool Escaped { get; private set; }

		public EnumAf Af { get; private set; }

		public EnumAfStatus AfStatus { get; private set; }

		public void MoveAbsolute(int Pos)
		{
			Limitation = EnumLimitation.LimitationNone;
			if (Pos < LowerLimit)
			{
				Pos = LowerLimit;
				Limitation = EnumLimitation.LimitationLower;
			}
			else if (Pos > UpperLimit)
			{
				Pos = UpperLimit;
				Limitation = EnumLimitation.LimitationUpper;
			}
			Position = Pos;
			Report("position " + Position + (Limitation == EnumLimitation.LimitationNone ? "" : " (" + Limitation + ")"));
		}

		public void MoveRelative(int Pos)
		{
			MoveAbsolute(Position + Pos);
		}

		/// <summary>Moves end at once, so an abort only ends a running autofocus.</summary>
		public void AbortZ()
		{
			Af = EnumAf.AfWait;
			Report("stopped at " + Position);
		}

		public void InitSoftwareLowerLimit()
		{
			LowerLimit = Lowest;
			Report("lower limit " + LowerLimit);
		}

		public void CurrentToSoftwareLowerLimit()
		{
			LowerLimit = Position;
			Report("lower limit " + LowerLimit);
		}

		public void InitSoftwareUpperLimit()
		{
			UpperLimit = Highest;
			Report("upper limit " + UpperLimit);
		}

		public void CurrentToSoftwareUpperLimit()
		{
			UpperLimit = Position;
			Report("upper limit " + UpperLimit);
		}

		/// <summary>Lowers the stage to the lower limit, keeping the position for Refocus.</summary>
		public void ZEscape()
		{
			refocusPosition = Position;
			Escaped = true;
			MoveAbsolute(LowerLimit);
		}

		/// <summary>Goes back to the position kept by ZEscape.</summary>
		public void Refocus()
		{
			if (!Escaped)
				return;
			Escaped = false;
			MoveAbsolute(refocusPosition);
		}

		/// <summary>
		/// Searches for focus: the drive goes to the sample's surface, if that lies within the
		/// software limits.
		/// </summary>
		public void SearchAF(EnumAfSearch lValue)
		{
			Af = EnumAf.AfRun;
			Report("autofocus " + lValue);
			if (Surface < LowerLimit || Surface > UpperLimit)
			{
				AfStatus = EnumAfStatus.AfStatusOutOfRange;
			}
			else
			{
				MoveAbsolute(Surface);
				AfStatus = EnumAfStatus.AfStatusJustFocus;
			}
			StopAF();
		}

		public void StopAF()
		{
			Af = EnumAf.AfWait;
			Report("autofocus " + AfStatus);
		}
	}
}
