/*
 * Stand-in for the DorveTra.dll imaging library (no such library exists on Linux): the shared
 * types of libDorveTra.so. Layouts follow the C# interop types that pass them (Pack=1 where
 * the C# side says so). BOOL is the 4-byte Win32 BOOL that the default bool marshalling uses.
 */
#ifndef DORVETRA_H
#define DORVETRA_H

#include <stdint.h>
#include <stddef.h>

typedef int32_t BOOL;
#define TRUE 1
#define FALSE 0

/* VsiPixelFormat (006 MiraTo.Define.cs) */
enum {
	VsiPixelFormatUndefined = -1,
	Pixel1bppIndexed = 1, Pixel4bppIndexed = 2, Pixel8bppGrayscale = 3, Pixel8bppIndexed = 4,
	Pixel16bppGrayscale = 5, Pixel16bppGrayscaleAlpha = 6, Pixel16bppIndexed = 7,
	Pixel32bppGrayscale = 8, Pixel32bppIndexed = 9, Pixel64bppGrayscale = 10, Pixel64bppIndexed = 11,
	Pixel24bppBgr = 100, Pixel32bppBgr = 101, Pixel32bppBgra = 102, Pixel32bppCmyk = 103,
	Pixel48bppBgr = 104, Pixel64bppBgra = 105,
	Pixel10_16bppGrayscale = 200, Pixel10_16bppIndexed = 201, Pixel12_16bppGrayscale = 202,
	Pixel12_16bppIndexed = 203, Pixel30_48bppBgr = 204, Pixel36_48bppBgr = 205,
	Bgr32_3x10 = 206 /* 10-bit B, G, R packed from bit 0 in 32 bits */, Bgr64_3x12 = 207,
};

/* VsiOrigin: with the lower-left origin, row y lies at (Height - y - 1) * Stride (013 RoiBase.cs). */
enum { VsiOriginUpper = 0, VsiOriginLower = 1 };

#pragma pack(push, 1)
typedef struct { uint8_t Blue, Green, Red, Reserved; } RGBQUAD;

/* VSImaginDLL.VsiImageData */
typedef struct {
	int32_t Width, Height, Stride, BytesPerPixel;
	int32_t Origin, PixelFormat;
	uint8_t *Scan0;
	void *Palette;            /* VsiColorPalette*, for indexed formats */
	void *Reserved;
} VsiImageData;

/* 013 VsiPalette.VsiColorPalette */
typedef struct {
	uint32_t PaletteCount;
	RGBQUAD *Palette;
} VsiColorPalette;

/* VsRect (006 VsStruct.cs): X, Y, Width, Height */
typedef struct { int32_t X, Y, Width, Height; } VsRect;
typedef struct { int32_t Lo, Hi; } VsRange;
typedef struct { int32_t X, Y; } VsPoint;
typedef struct { uint8_t Blue, Green, Red, Alpha; } VsiColor;
#pragma pack(pop)

/* an area inside an image; Right and Bottom lie outside it */
typedef struct { int32_t Left, Top, Right, Bottom; } Box;

/* VsiChannel */
enum { VsiChannelIndifference = 0, VsiChannelRed = 1, VsiChannelGreen = 2, VsiChannelBlue = 3 };

/* shared helpers of dorvetra_image.c */
int vsi_format_bits(int32_t format);
int vsi_format_channels(int32_t format);
uint32_t vsi_format_depth(int32_t format);
int vsi_format_indexed(int32_t format);
uint8_t *vsi_row(const VsiImageData *img, int32_t y);
uint32_t vsi_read_channel(const VsiImageData *img, int32_t x, int32_t y, int ch);
void vsi_write_channel(VsiImageData *img, int32_t x, int32_t y, int ch, uint32_t v);
int vsi_format_bgr(int32_t f);
uint32_t vsi_get_value(const VsiImageData *img, int32_t x, int32_t y, int32_t channel);
uint32_t VsiGetDepth(int32_t format);
int vsi_clip_roi(const VsiImageData *img, const VsRect *roi, Box *out);
VsiImageData *VsiAllocImageData(int32_t w, int32_t h, int32_t format);
VsiImageData *VsiFreeImageData(VsiImageData *p);
VsiImageData *VsiAllocImageDataEx(int32_t w, int32_t h, int32_t format, int32_t origin, int32_t memMode);
VsiColorPalette *VsiAllocPalette(uint32_t count);
VsiColorPalette *VsiFreePalette(VsiColorPalette *p);
VsiImageData *VsiAllocImageDataHeader(void);
VsiImageData *VsiFreeImageDataHeader(VsiImageData *p);
void VsiBindImageData(VsiImageData *p, int32_t w, int32_t h, int32_t format, int32_t origin, void *scan0);
void VsiCopyImageData(const VsiImageData *src, VsiImageData *dst, const VsRect *roi, BOOL parallel);
BOOL VsiIsFormatBgr(int32_t f);
BOOL VsiIsFormatGrayscale(int32_t f);
BOOL VsiIsSameSize(const VsiImageData *a, const VsiImageData *b);
BOOL VsiGetPixelDataRGB(const VsiImageData *img, int32_t x, int32_t y, VsiColor *color);
BOOL VsiSetPixelDataRGB(VsiImageData *img, int32_t x, int32_t y, const VsiColor *color);

#endif
