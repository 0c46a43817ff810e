/*
 * Carries the operation mode and the profile line region to handlers of the slicer line's start,
 * progress and finish events.
 */
using System;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine
{
	internal class SimpleProfileLineOperationEventArgs : EventArgs
	{
		public SimpleProfileLineOperationMode Mode
		{
			get;
		}

		public ProfileLineRoi ProfileLine
		{
			get;
		}

		public SimpleProfileLineOperationEventArgs(SimpleProfileLineOperationMode mode, ProfileLineRoi profileLine)
		{
			Mode = mode;
			ProfileLine = profileLine;
		}
	}
}
