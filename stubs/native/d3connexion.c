/*
 * Stand-in for D3connexion3DMouse.dll, the 3D mouse driver of 004 (D3connexion3DMouse.cs).
 * No 3D mouse is here: D3xInit gives no handle, no event ever comes, every query fails.
 */
#include <stdint.h>
typedef int32_t BOOL;
#define PLAIN_BOOL(n) BOOL n() { return 0; }
#define PLAIN_VOID(n) void n() { }

void *D3xInit() { return (void *)0; }
PLAIN_VOID(D3xClose) PLAIN_BOOL(D3xGetEvent) PLAIN_BOOL(D3xGetDeviceInformation)
PLAIN_BOOL(D3xGetAxesState) PLAIN_BOOL(D3xSetAxesState) PLAIN_BOOL(D3xGetButtonAssignment) PLAIN_BOOL(D3xSetButtonAssignment)
PLAIN_VOID(D3xGetButtonNumbers)
int32_t D3xGetButtonNumbersSize() { return 0; }
