/*
 * Binds the native call that converts height data into image data under a conversion parameter and
 * a height calibration, reporting success.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging {
    class HeightData {
        [DllImport("DorveTra.dll", EntryPoint = "VsiHeightDataToImageData", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool VsiHeightDataToImageData(ref VsiHeightData pHeightData, System.IntPtr pImageData, ref VsiHeightDataToImageDataParameter pParameter, ref VsiHeightCalibration pCalibration);
    }
}
