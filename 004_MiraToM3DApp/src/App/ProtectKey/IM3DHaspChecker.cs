/*
 * Answers yes or no for a numbered key and for a numbered option, and is disposable.
 */
using System;

namespace MiraTo.M3DApp.App.ProtectKey
{
	public interface IM3DHaspChecker : IDisposable
	{
		bool CheckHasp(int number);
		bool CheckOption(int number);
	}
}
