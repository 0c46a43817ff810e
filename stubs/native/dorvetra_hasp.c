/*
 * Stand-in for the protect-key (HASP) functions of DorveTra.dll (006 Hasp.cs, HaspEx.cs).
 * There is no protect key here, and none is made: every check refuses. Initialisation reports
 * that the key cannot be reached, no handle is handed out, no application type is enabled and
 * no key bit is set.
 */
#include <stdint.h>
#include <string.h>
#include "dorvetra.h"

/* VsiHaspErrors (006 HaspEx.cs) */
enum { HaspSuccess, HaspNotFoundDll, HaspLoadDll, HaspNotFoundFunction, HaspConnectProtectKey, HaspInvalidHandle };

int32_t VsiInitializeHasp(void *hasp) { (void)hasp; return HaspConnectProtectKey; }
void VsiUninitializeHasp(void *hasp) { (void)hasp; }
BOOL VsiIsHaspEnableAppType(void *hasp, int32_t applType) { (void)hasp; (void)applType; return FALSE; }

int32_t VsiCheckHasp(void *hasp, int32_t *keys, BOOL results, int32_t count)
{
	(void)hasp; (void)keys; (void)results; (void)count;
	return HaspConnectProtectKey;
}

void *VsiInitializeHaspEx(void *parameter, int32_t *errorHasp, int32_t *errorNet)
{
	(void)parameter;
	if (errorHasp)
		*errorHasp = HaspConnectProtectKey;
	if (errorNet)
		*errorNet = HaspConnectProtectKey;
	return NULL;
}

int32_t VsiUninitializeHaspEx(void *h) { (void)h; return HaspInvalidHandle; }

/* VsiHaspAppTypeExResult: Result, OverExpirationYear, Month, Day */
void VsiIsHaspEnableAppTypeEx(void *h, void *parameter, int32_t *result)
{
	(void)h; (void)parameter;
	if (result)
		memset(result, 0, 4 * sizeof(int32_t)), result[0] = HaspConnectProtectKey;
}

int32_t VsiCheckHaspEx(void *h, const int32_t *keys, int32_t *results, int32_t count)
{
	(void)h; (void)keys;
	for (int32_t i = 0; results && i < count; i++)
		results[i] = 0;
	return HaspConnectProtectKey;
}

int32_t VsiIsHaspTypeUSB(void *h, BOOL *enable) { (void)h; if (enable) *enable = FALSE; return HaspConnectProtectKey; }
int32_t VsiIsHaspTypeNet(void *h, BOOL *enable) { (void)h; if (enable) *enable = FALSE; return HaspConnectProtectKey; }
int32_t VsiGetHaspCount(void *h) { (void)h; return 0; }

int32_t VsiGetHaspID(void *h, int32_t index, uint16_t *id)
{
	(void)h; (void)index;
	if (id)
		id[0] = 0;
	return HaspConnectProtectKey;
}

/*
 * Licence file look-up (UTF-16 strings): the install folders it searches do not exist here,
 * so the file name is handed back as it is, as the last step of the search does.
 */
static void copy_name(const uint16_t *fileName, uint16_t *filePath, uint32_t bufSize)
{
	uint32_t i = 0;
	if (!filePath || bufSize == 0)
		return;
	for (; fileName && fileName[i] && i + 1 < bufSize; i++)
		filePath[i] = fileName[i];
	filePath[i] = 0;
}

void VsiGetNetLicenceFilePath(const uint16_t *fileName, uint16_t *filePath, uint32_t bufSize) { copy_name(fileName, filePath, bufSize); }
void VsiGetNetLicenceFilePathForCloudVersion(const uint16_t *fileName, uint16_t *filePath, uint32_t bufSize) { copy_name(fileName, filePath, bufSize); }
