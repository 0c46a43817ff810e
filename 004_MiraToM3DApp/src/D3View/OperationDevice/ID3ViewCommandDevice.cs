/*
 * A disposable device with an Initialize and Uninitialize pair.
 */
using System;

namespace MiraTo.M3DApp.D3View.OperationDevice
{
    internal interface ID3ViewCommandDevice : IDisposable
    {
        void Initialize();
        void Uninitialize();
    }
}
