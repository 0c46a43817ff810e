/*
 * Stand-in for VsCamera.dll, the camera driver of 007 (VsCameraDLL.cs). No camera is connected
 * here: every call does nothing and reports failure (FALSE, NULL, VsCaptureResults.Failure);
 * the camera list stays as the caller set it (empty).
 */
#include <stdint.h>
typedef int32_t BOOL;
#define PLAIN_BOOL(n) BOOL n() { return 0; }
#define PLAIN_VOID(n) void n() { }
#define PLAIN_NULL(n) void *n() { return (void *)0; }

PLAIN_NULL(VsCamAttachCamera) PLAIN_BOOL(VsCamDetachCamera) PLAIN_BOOL(VsCamIsDetachable) PLAIN_BOOL(VsCamIsConnecting)
PLAIN_VOID(VsCamGetCameraInfoList) PLAIN_VOID(VsCamFreeCameraInfoList) PLAIN_NULL(VsCamGetCameraInfo) PLAIN_NULL(VsCamGetCameraInfoByIndex)
PLAIN_BOOL(VsCamGetDeviceName) PLAIN_BOOL(VsCamFindCameraFunction) PLAIN_BOOL(VsCamGetFunctionProperty)
PLAIN_BOOL(VsCamGetProperty) PLAIN_BOOL(VsCamSetProperty) PLAIN_BOOL(VsCamGetPropertyRange) PLAIN_BOOL(VsCamGetDisplayRange)
PLAIN_BOOL(VsCamGetFrameSize) PLAIN_BOOL(VsCamGetOneShotSize) PLAIN_BOOL(VsCamCaptureOneShot)
PLAIN_VOID(VsCamStartLive) PLAIN_VOID(VsCamStopLive) PLAIN_BOOL(VsCamIsModifyView)
PLAIN_BOOL(VsCamAutoExposure) PLAIN_BOOL(VsCamAutoWhiteBalance) PLAIN_BOOL(VsCamAdjustBrightnessByLightness)
PLAIN_BOOL(VsCamLoadParam) PLAIN_BOOL(VsCamSaveParam) PLAIN_BOOL(VsCamGetSettingEnabled) PLAIN_BOOL(VsCamGetFormatSettingEnabled)
PLAIN_BOOL(VsCamShowFormatDialog) PLAIN_VOID(VsCamShowSettingDialog2) PLAIN_VOID(VsCamClosedSettingDialog)

/* VsCaptureResults.Failure */
int32_t VsCamCapture() { return 0; }
