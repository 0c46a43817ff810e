/*
 * Stand-in for the small pixel-format and point filters of DorveTra.dll that 013 declares
 * (Filter/FilterGrayscale, FilterRGB24, FilterBits, MirrorFilter), done for real:
 * each output pixel depends on one input pixel. The callers check sizes and formats first.
 */
#include <stdlib.h>
#include "dorvetra.h"

/* value v of depth from scaled to depth to, aligned to the upper bits */
static uint32_t rescale(uint64_t v, uint32_t from, uint32_t to)
{
	return (uint32_t)(to >= from ? v << (to - from) : v >> (from - to));
}

/* BGR to the grey format of the same depth: luminance */
BOOL VsiTransformToGray(const VsiImageData *src, VsiImageData *dst, BOOL parallel)
{
	(void)parallel;
	if (!VsiIsSameSize(src, dst) || vsi_format_bgr(dst->PixelFormat))
		return FALSE;
	uint32_t ds = VsiGetDepth(src->PixelFormat), dd = VsiGetDepth(dst->PixelFormat);
	for (int32_t y = 0; y < src->Height; y++)
		for (int32_t x = 0; x < src->Width; x++)
			vsi_write_channel(dst, x, y, 0, rescale(vsi_get_value(src, x, y, VsiChannelIndifference), ds, dd));
	return TRUE;
}

/* any image to 24-bit BGR: grey is copied to all three channels, indexed images use their palette */
BOOL VsiTransformToRGB24(const VsiImageData *src, VsiImageData *dst, BOOL parallel)
{
	(void)parallel;
	if (!VsiIsSameSize(src, dst) || dst->PixelFormat != Pixel24bppBgr)
		return FALSE;
	for (int32_t y = 0; y < src->Height; y++)
		for (int32_t x = 0; x < src->Width; x++) {
			VsiColor c;
			VsiGetPixelDataRGB(src, x, y, &c);
			VsiSetPixelDataRGB(dst, x, y, &c);
		}
	return TRUE;
}

int32_t VsiGetGrayTransformPixelFormat(int32_t f)
{
	switch (f) {
	case Pixel24bppBgr: case Pixel32bppBgr: case Pixel32bppBgra: return Pixel8bppGrayscale;
	case Pixel48bppBgr: case Pixel64bppBgra: return Pixel16bppGrayscale;
	case Pixel30_48bppBgr: case Bgr32_3x10: return Pixel10_16bppGrayscale;
	case Pixel36_48bppBgr: case Bgr64_3x12: return Pixel12_16bppGrayscale;
	default: return VsiIsFormatGrayscale(f) ? f : VsiPixelFormatUndefined;
	}
}

/* VsiTransformBitsParameter: widening High|Low, narrowing High|Max|Between */
typedef struct { int32_t Large, Small; } BitsParameter;
enum { LargeHigh, LargeLow };
enum { SmallHigh, SmallMax, SmallBetween };

/* the same image at another depth per channel */
BOOL VsiTransformBits(const VsiImageData *src, VsiImageData *dst, const BitsParameter *p, BOOL parallel)
{
	(void)parallel;
	if (!VsiIsSameSize(src, dst) || !p || vsi_format_bgr(src->PixelFormat) != vsi_format_bgr(dst->PixelFormat))
		return FALSE;
	uint32_t ds = VsiGetDepth(src->PixelFormat), dd = VsiGetDepth(dst->PixelFormat);
	uint64_t smax = (1ull << ds) - 1, dmax = (1ull << dd) - 1;
	int channels = vsi_format_bgr(src->PixelFormat) ? 3 : 1;
	for (int32_t y = 0; y < src->Height; y++)
		for (int32_t x = 0; x < src->Width; x++)
			for (int c = 0; c < channels; c++) {
				uint64_t v = vsi_read_channel(src, x, y, c);
				if (dd >= ds)
					v = p->Large == LargeLow ? v : v << (dd - ds);
				else if (p->Small == SmallMax)
					v = v > dmax ? dmax : v;
				else if (p->Small == SmallBetween)
					v = (v * dmax + smax / 2) / smax;
				else
					v >>= ds - dd;
				vsi_write_channel(dst, x, y, c, (uint32_t)v);
			}
	return TRUE;
}

/* VsiFilterMirrorType: Horizontal = 1 (left-right), Vertical = 2 (top-bottom), inside the ROI */
void VsiFilterMirror(const VsiImageData *src, VsiImageData *dst, const VsRect *roi, const int32_t *type, BOOL parallel)
{
	(void)parallel;
	Box r;
	if (!VsiIsSameSize(src, dst) || !type || !vsi_clip_roi(src, roi, &r))
		return;
	int channels = vsi_format_channels(src->PixelFormat);
	int32_t h = r.Bottom - r.Top, w = r.Right - r.Left;
	uint32_t *row = malloc(sizeof(uint32_t) * (size_t)w * (size_t)h * (size_t)channels);
	if (!row)
		return;
	for (int32_t y = 0; y < h; y++)
		for (int32_t x = 0; x < w; x++)
			for (int c = 0; c < channels; c++)
				row[((size_t)y * w + x) * channels + c] = vsi_read_channel(src, r.Left + x, r.Top + y, c);
	for (int32_t y = 0; y < h; y++)
		for (int32_t x = 0; x < w; x++) {
			int32_t sx = *type == 1 ? w - 1 - x : x, sy = *type == 2 ? h - 1 - y : y;
			for (int c = 0; c < channels; c++)
				vsi_write_channel(dst, r.Left + x, r.Top + y, c, row[((size_t)sy * w + sx) * channels + c]);
		}
	free(row);
}
