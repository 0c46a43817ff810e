/*
 * Stand-in for VSFocus.dll, the focus-composition unit of 012 (VsFocusAPIDLL.cs, VSFocusWrapDLL.cs).
 * No focus unit is here: every call does nothing and reports failure (VsfResult.FailAlloc = -2,
 * FALSE, NULL, 0 %); void calls leave their outputs as the caller set them. VsfAllocFocusComposition
 * gives its failure cause CauseHasp (1, VsfErrorCauses' only cause of failure).
 */
#include <stdint.h>
typedef int32_t BOOL;
#define PLAIN_BOOL(n) BOOL n() { return 0; }
#define PLAIN_VOID(n) void n() { }
#define PLAIN_NULL(n) void *n() { return (void *)0; }
#define PLAIN_RESULT(n) int32_t n() { return -2; }

/* VsFocusAPIDLL.cs */
void *VsfAllocFocusComposition(int32_t *pError) { *pError = 1; return (void *)0; }
PLAIN_VOID(VsfFreeFocusComposition) PLAIN_NULL(VsfAllocHalationRemoval) PLAIN_VOID(VsfFreeHalationRemoval)
PLAIN_NULL(VsfAllocProgress) PLAIN_VOID(VsfFreeProgress) PLAIN_VOID(VsfAppendProgress) PLAIN_VOID(VsfProgressCompleteProc)
PLAIN_NULL(VsfProgressCreateSubList) PLAIN_NULL(VsfProgressGetArgs) PLAIN_NULL(VsfProgressGetParent) PLAIN_VOID(VsfProgressSetPersent)
int32_t VsfProgressGetPersent() { return 0; }
PLAIN_RESULT(VsfFocusInitialize) PLAIN_VOID(VsfFocusTerminate) PLAIN_RESULT(VsfFocusAddImage) PLAIN_RESULT(VsfFocusAddImageFileWidthHeight)
PLAIN_RESULT(VsfFocusAddImageWithHeight) PLAIN_RESULT(VsfFocusMakeCompImage) PLAIN_RESULT(VsfFocusCopyCompImage) PLAIN_RESULT(VsfFocusExtractCompImage)
PLAIN_RESULT(VsfFocusGetCompImage) PLAIN_RESULT(VsfFocusGetCompImageInfo) PLAIN_RESULT(VsfFocusGetHeightData) PLAIN_RESULT(VsfFocusGetHeightImage16Bit)
PLAIN_RESULT(VsfFocusGetCuttedAntNoiseHeightImage16Bit) PLAIN_RESULT(VsfFocusGetDifferentiationMap)
PLAIN_RESULT(VsfFocusStart2DSelection) PLAIN_RESULT(VsfFocusStart3DSafe) PLAIN_RESULT(VsfFocusStartKurutto) PLAIN_VOID(VsfSet3DSelectionParameter)
PLAIN_RESULT(VsfExecuteFileFocusComposition) PLAIN_VOID(VsfGetFileFocusCompositionResult)
PLAIN_BOOL(VsfFilterHeightNoiseCut) PLAIN_VOID(VsfPreviewFilterHeightNoiseCut)
PLAIN_RESULT(VsfHalationInitialize) PLAIN_RESULT(VsfHalationAddImage) PLAIN_RESULT(VsfHalationStart) PLAIN_RESULT(VsfHalationGetRemovalImage) PLAIN_RESULT(VsfHalationTerminate)

/* VSFocusWrapDLL.cs */
PLAIN_VOID(VsfLoadFocusCompositionParameter) PLAIN_VOID(VsfSaveFocusCompositionParameter) PLAIN_BOOL(VsfSetFocusCompositionParameter) PLAIN_VOID(VsfSetLanguageType)
