/*
 * Stand-in for the small pixel-format and point filters of DorveTra.dll that 013 declares
 * (Filter/FilterGrayscale, FilterRGB24, FilterBits, MirrorFilter, Min/Max/MedianFilter,
 * ImageRegularRotation), done for real. The callers check sizes and formats first.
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

/* ---- rank filters (Filter/MinFilter, MaxFilter, MedianFilter): VsiFilterSize 1..4 = 3x3..9x9 ---- */

static int cmp_u32(const void *a, const void *b)
{
	uint32_t x = *(const uint32_t *)a, y = *(const uint32_t *)b;
	return x < y ? -1 : x > y;
}

enum { RankMin, RankMax, RankMedian };

/* Each channel of each ROI pixel takes the minimum, maximum or median of its window; the
 * window is cut at the image edges. */
static void rank_filter(const VsiImageData *src, VsiImageData *dst, const VsRect *roi, const int32_t *size, int rank)
{
	Box r;
	if (!VsiIsSameSize(src, dst) || !size || *size < 1 || *size > 4 || !vsi_clip_roi(src, roi, &r))
		return;
	int half = *size, channels = vsi_format_bgr(src->PixelFormat) ? 3 : 1;
	uint32_t *win = malloc(sizeof(uint32_t) * (size_t)(2 * half + 1) * (size_t)(2 * half + 1));
	VsiImageData *copy = VsiAllocImageDataEx(src->Width, src->Height, src->PixelFormat, src->Origin, 0);
	if (!win || !copy) {
		free(win);
		VsiFreeImageData(copy);
		return;
	}
	VsiCopyImageData(src, copy, NULL, FALSE);   /* src and dst may be the same image */
	for (int32_t y = r.Top; y < r.Bottom; y++)
		for (int32_t x = r.Left; x < r.Right; x++)
			for (int c = 0; c < channels; c++) {
				int n = 0;
				for (int32_t yy = y - half; yy <= y + half; yy++)
					for (int32_t xx = x - half; xx <= x + half; xx++)
						if (xx >= 0 && yy >= 0 && xx < src->Width && yy < src->Height)
							win[n++] = vsi_read_channel(copy, xx, yy, c);
				uint32_t v = win[0];
				if (rank == RankMedian) {
					qsort(win, (size_t)n, sizeof *win, cmp_u32);
					v = win[n / 2];
				} else {
					for (int i = 1; i < n; i++)
						if (rank == RankMin ? win[i] < v : win[i] > v)
							v = win[i];
				}
				vsi_write_channel(dst, x, y, c, v);
			}
	free(win);
	VsiFreeImageData(copy);
}

void VsiFilterMin(const VsiImageData *s, VsiImageData *d, const VsRect *roi, const int32_t *size, BOOL parallel) { (void)parallel; rank_filter(s, d, roi, size, RankMin); }
void VsiFilterMax(const VsiImageData *s, VsiImageData *d, const VsRect *roi, const int32_t *size, BOOL parallel) { (void)parallel; rank_filter(s, d, roi, size, RankMax); }
void VsiFilterMedian(const VsiImageData *s, VsiImageData *d, const VsRect *roi, const int32_t *size, BOOL parallel) { (void)parallel; rank_filter(s, d, roi, size, RankMedian); }

/* ---- regular rotation (Filter/ImageRegularRotation): the ROI turned clockwise by 90, 180 or
 * 270 degrees (VsiRotationAngle 0, 1, 2) into the top-left of the destination ---- */

void VsiCalcRegularRotationImageSize(const VsiImageData *src, const VsRect *roi, const int32_t *angle, int32_t *width, int32_t *height)
{
	Box r;
	*width = *height = 0;
	if (!src || !angle || !vsi_clip_roi(src, roi, &r))
		return;
	int swap = *angle != 1;
	*width = swap ? r.Bottom - r.Top : r.Right - r.Left;
	*height = swap ? r.Right - r.Left : r.Bottom - r.Top;
}

void VsiImageRegularRotation(const VsiImageData *src, VsiImageData *dst, const VsRect *roi, const int32_t *angle, BOOL parallel)
{
	(void)parallel;
	Box r;
	int32_t w, h;
	if (!src || !dst || !angle || *angle < 0 || *angle > 2 || src->PixelFormat != dst->PixelFormat || !vsi_clip_roi(src, roi, &r))
		return;
	VsiCalcRegularRotationImageSize(src, roi, angle, &w, &h);
	if (w > dst->Width || h > dst->Height)
		return;
	int channels = vsi_format_channels(src->PixelFormat);
	int32_t rw = r.Right - r.Left, rh = r.Bottom - r.Top;
	for (int32_t y = 0; y < rh; y++)
		for (int32_t x = 0; x < rw; x++) {
			int32_t dx, dy;
			switch (*angle) {
			case 0: dx = rh - 1 - y; dy = x; break;            /* 90 */
			case 1: dx = rw - 1 - x; dy = rh - 1 - y; break;   /* 180 */
			default: dx = y; dy = rw - 1 - x; break;           /* 270 */
			}
			for (int c = 0; c < channels; c++)
				vsi_write_channel(dst, dx, dy, c, vsi_read_channel(src, r.Left + x, r.Top + y, c));
		}
}
