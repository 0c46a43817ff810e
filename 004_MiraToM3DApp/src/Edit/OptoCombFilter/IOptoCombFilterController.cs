/*
 * Exposes a DoFilter event carrying OptoCombFilterEventArgs.
 */
using System;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
	internal interface IOptoCombFilterController
	{
		event EventHandler<OptoCombFilterEventArgs> DoFilter;
	}
}
