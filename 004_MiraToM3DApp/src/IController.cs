/*
 * Contract for a disposable controller with paired initialize and uninitialize calls.
 */
using System;

namespace MiraTo.M3DApp {
	public interface IController : IDisposable {
		void Initialize( IControllerInitializeParameter param );
		void Uninitialize();
	}
}
