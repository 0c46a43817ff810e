/*
 * Stand-in for the two DorveTra.dll functions the imaging library's example and tests run on a
 * mask (013 Filter/ThresholdFilter.cs, Particle/ExtractParticle.cs), done for real:
 * VsiFilterThreshold sets each pixel of an 8-bit (or 1-bit) destination to 255 (1) where the
 * source value lies within [Lo, Hi] and to 0 elsewhere; VsiExtractParticle finds each connected
 * region of Label pixels (4- or 8-connected), marks it with ExtractLabel while the caller's
 * callback looks at it, then with ExtractedLabel, and puts Label back at the end when asked.
 */
#include <stdlib.h>
#include "dorvetra.h"

#pragma pack(push, 1)
typedef struct { VsRange Threshold; } VsiFilterThresholdParameter;
typedef struct { int32_t BoxMode, BorderLine; double AreaRate; } VsiBoxModeSetting;
typedef struct {
	int32_t Connection;           /* 4 or 8 */
	VsiBoxModeSetting BoxModeSetting;
	int32_t Label, ExtractLabel, ExtractedLabel;
	BOOL RestoreLabel;
} VsiExtractParticleParameters;
typedef struct {
	int32_t Left, Top, Right, Bottom;   /* VsBounds: right and bottom pixels included */
	VsPoint StartPoint;
	int32_t Label, Connection;
} VsiParticle;
#pragma pack(pop)

typedef BOOL (*VsiExtractedParticleProc)(VsiParticle *pRegion, VsiImageData *pSrcImage, void *args);

static void put_binary(VsiImageData *img, int32_t x, int32_t y, int on)
{
	uint8_t *row = vsi_row(img, y);
	if (vsi_format_bits(img->PixelFormat) == 1) {
		uint8_t bit = (uint8_t)(0x80 >> (x & 7));
		row[x >> 3] = on ? (row[x >> 3] | bit) : (row[x >> 3] & ~bit);
	} else {
		row[x] = on ? 255 : 0;
	}
}

void VsiFilterThreshold(const VsiImageData *src, VsiImageData *dst, const VsRect *roi,
	const VsiFilterThresholdParameter *param, BOOL parallel)
{
	Box r;
	(void)parallel;
	if (!vsi_clip_roi(src, roi, &r))
		return;
	for (int32_t y = r.Top; y < r.Bottom; y++)
		for (int32_t x = r.Left; x < r.Right; x++) {
			int64_t v = vsi_get_value(src, x, y, VsiChannelIndifference);
			put_binary(dst, x, y, param->Threshold.Lo <= v && v <= param->Threshold.Hi);
		}
}

typedef struct { int32_t x, y; } Pos;

BOOL VsiExtractParticle(VsiImageData *mask, const VsRect *roi, const VsiExtractParticleParameters *param,
	VsiExtractedParticleProc proc, void *args)
{
	Box r;
	BOOL found = FALSE, go_on = TRUE;
	if (!vsi_clip_roi(mask, roi, &r))
		return FALSE;
	size_t cap = (size_t)(r.Right - r.Left) * (size_t)(r.Bottom - r.Top);
	Pos *pix = malloc(cap * sizeof(Pos));
	if (!pix)
		return FALSE;
	int eight = param->Connection == 8;
	for (int32_t y = r.Top; y < r.Bottom && go_on; y++)
		for (int32_t x = r.Left; x < r.Right && go_on; x++) {
			if (vsi_row(mask, y)[x] != (uint8_t)param->Label)
				continue;
			/* flood the region: pix[0..n) holds its pixels, pix[done..n) still to visit */
			VsiParticle p = { x, y, x, y, { x, y }, param->Label, param->Connection };
			size_t n = 0, done = 0;
			vsi_row(mask, y)[x] = (uint8_t)param->ExtractLabel;
			pix[n++] = (Pos){ x, y };
			while (done < n) {
				Pos c = pix[done++];
				if (c.x < p.Left) p.Left = c.x;
				if (c.x > p.Right) p.Right = c.x;
				if (c.y < p.Top) p.Top = c.y;
				if (c.y > p.Bottom) p.Bottom = c.y;
				for (int dy = -1; dy <= 1; dy++)
					for (int dx = -1; dx <= 1; dx++) {
						int32_t nx = c.x + dx, ny = c.y + dy;
						if ((dx == 0 && dy == 0) || (!eight && dx != 0 && dy != 0))
							continue;
						if (nx < r.Left || nx >= r.Right || ny < r.Top || ny >= r.Bottom)
							continue;
						uint8_t *q = vsi_row(mask, ny) + nx;
						if (*q != (uint8_t)param->Label)
							continue;
						*q = (uint8_t)param->ExtractLabel;
						pix[n++] = (Pos){ nx, ny };
					}
			}
			found = TRUE;
			go_on = proc(&p, mask, args);
			for (size_t i = 0; i < n; i++)
				vsi_row(mask, pix[i].y)[pix[i].x] = (uint8_t)param->ExtractedLabel;
		}
	if (param->RestoreLabel)
		for (int32_t y = r.Top; y < r.Bottom; y++)
			for (int32_t x = r.Left; x < r.Right; x++)
				if (vsi_row(mask, y)[x] == (uint8_t)param->ExtractedLabel)
					vsi_row(mask, y)[x] = (uint8_t)param->Label;
	free(pix);
	return found;
}
