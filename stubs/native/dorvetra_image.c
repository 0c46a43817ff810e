/*
 * Stand-in for the image-data part of DorveTra.dll (006 VSImaginDLL.cs): image data allocation,
 * binding, copy, fill and pixel access done for real on the VsiImageData layout; display DIB
 * helpers build a BITMAPINFO and 8/24-bit rows from the image data.
 */
#include <stdlib.h>
#include <string.h>
#include "dorvetra.h"

/* The header the C# side sees, followed by what only this library uses. */
typedef struct {
	VsiImageData d;
	int ownsPixels;
} ImageBlock;

int vsi_format_bits(int32_t f)
{
	switch (f) {
	case Pixel1bppIndexed: return 1;
	case Pixel4bppIndexed: return 4;
	case Pixel8bppGrayscale: case Pixel8bppIndexed: return 8;
	case Pixel16bppGrayscale: case Pixel16bppGrayscaleAlpha: case Pixel16bppIndexed:
	case Pixel10_16bppGrayscale: case Pixel10_16bppIndexed:
	case Pixel12_16bppGrayscale: case Pixel12_16bppIndexed: return 16;
	case Pixel32bppGrayscale: case Pixel32bppIndexed: return 32;
	case Pixel64bppGrayscale: case Pixel64bppIndexed: return 64;
	case Pixel24bppBgr: return 24;
	case Pixel32bppBgr: case Pixel32bppBgra: case Pixel32bppCmyk: case Bgr32_3x10: return 32;
	case Pixel48bppBgr: case Pixel30_48bppBgr: case Pixel36_48bppBgr: return 48;
	case Pixel64bppBgra: case Bgr64_3x12: return 64;
	default: return 0;
	}
}

/* channels stored per pixel (alpha and the 4th byte count) */
int vsi_format_channels(int32_t f)
{
	switch (f) {
	case Pixel24bppBgr: case Pixel48bppBgr: case Pixel30_48bppBgr: case Pixel36_48bppBgr: case Bgr32_3x10: return 3;
	case Pixel32bppBgr: case Pixel32bppBgra: case Pixel32bppCmyk: case Pixel64bppBgra: case Bgr64_3x12: return 4;
	case Pixel16bppGrayscaleAlpha: return 2;
	default: return vsi_format_bits(f) ? 1 : 0;
	}
}

/* significant bits of one channel */
uint32_t vsi_format_depth(int32_t f)
{
	switch (f) {
	case Pixel10_16bppGrayscale: case Pixel10_16bppIndexed: case Pixel30_48bppBgr: case Bgr32_3x10: return 10;
	case Pixel12_16bppGrayscale: case Pixel12_16bppIndexed: case Pixel36_48bppBgr: case Bgr64_3x12: return 12;
	case Pixel24bppBgr: case Pixel32bppBgr: case Pixel32bppBgra: case Pixel32bppCmyk:
	case Pixel16bppGrayscaleAlpha: return 8;
	case Pixel48bppBgr: case Pixel64bppBgra: return 16;
	default: return (uint32_t)vsi_format_bits(f);
	}
}

int vsi_format_indexed(int32_t f)
{
	return f == Pixel1bppIndexed || f == Pixel4bppIndexed || f == Pixel8bppIndexed || f == Pixel16bppIndexed
		|| f == Pixel32bppIndexed || f == Pixel64bppIndexed || f == Pixel10_16bppIndexed || f == Pixel12_16bppIndexed;
}

static int format_gray(int32_t f)
{
	return f == Pixel8bppGrayscale || f == Pixel16bppGrayscale || f == Pixel16bppGrayscaleAlpha
		|| f == Pixel32bppGrayscale || f == Pixel64bppGrayscale
		|| f == Pixel10_16bppGrayscale || f == Pixel12_16bppGrayscale;
}

int vsi_format_bgr(int32_t f) { return f >= 100 && f != Pixel32bppCmyk && vsi_format_channels(f) >= 3; }

static int32_t stride_of(int32_t w, int32_t f) { return ((w * vsi_format_bits(f) + 31) / 32) * 4; }

uint8_t *vsi_row(const VsiImageData *img, int32_t y)
{
	int32_t row = img->Origin == VsiOriginLower ? img->Height - y - 1 : y;
	return img->Scan0 + (size_t)row * img->Stride;
}

/* Clips roi (whole image when NULL or all zero) to the image; FALSE when nothing is left. */
int vsi_clip_roi(const VsiImageData *img, const VsRect *roi, Box *out)
{
	Box r = { 0, 0, img->Width, img->Height };
	if (roi && (roi->X | roi->Y | roi->Width | roi->Height)) {
		if (roi->X > r.Left) r.Left = roi->X;
		if (roi->Y > r.Top) r.Top = roi->Y;
		if (roi->X + roi->Width < r.Right) r.Right = roi->X + roi->Width;
		if (roi->Y + roi->Height < r.Bottom) r.Bottom = roi->Y + roi->Height;
	}
	*out = r;
	return r.Left < r.Right && r.Top < r.Bottom;
}

static void set_palette(VsiImageData *img)
{
	uint32_t depth = vsi_format_depth(img->PixelFormat);
	if (!vsi_format_indexed(img->PixelFormat) || depth > 16)
		return;
	VsiColorPalette *p = VsiAllocPalette(1u << depth);
	if (!p)
		return;
	for (uint32_t i = 0; i < p->PaletteCount; i++) {
		uint8_t v = (uint8_t)(depth >= 8 ? i >> (depth - 8) : i * 255 / (p->PaletteCount - 1));
		p->Palette[i].Red = p->Palette[i].Green = p->Palette[i].Blue = v;
	}
	img->Palette = p;
}

static void bind(VsiImageData *img, int32_t w, int32_t h, int32_t format, int32_t origin, void *scan0)
{
	img->Width = w;
	img->Height = h;
	img->PixelFormat = format;
	img->Origin = origin;
	img->BytesPerPixel = (vsi_format_bits(format) + 7) / 8;
	img->Stride = stride_of(w, format);
	img->Scan0 = scan0;
	if (!img->Palette)
		set_palette(img);
}

VsiImageData *VsiAllocImageDataEx(int32_t w, int32_t h, int32_t format, int32_t origin, int32_t memMode)
{
	(void)memMode;
	if (w <= 0 || h <= 0 || vsi_format_bits(format) == 0)
		return NULL;
	ImageBlock *b = calloc(1, sizeof *b);
	if (!b)
		return NULL;
	uint8_t *pixels = calloc((size_t)stride_of(w, format), (size_t)h);
	if (!pixels) {
		free(b);
		return NULL;
	}
	bind(&b->d, w, h, format, origin, pixels);
	b->ownsPixels = 1;
	return &b->d;
}

VsiImageData *VsiAllocImageData(int32_t w, int32_t h, int32_t format)
{
	return VsiAllocImageDataEx(w, h, format, VsiOriginUpper, 0);
}

VsiImageData *VsiFreeImageData(VsiImageData *p)
{
	if (p) {
		ImageBlock *b = (ImageBlock *)p;
		if (b->ownsPixels)
			free(p->Scan0);
		VsiFreePalette(p->Palette);
		free(b);
	}
	return NULL;
}

VsiImageData *VsiAllocImageDataHeader(void) { return calloc(1, sizeof(ImageBlock)); }

VsiImageData *VsiFreeImageDataHeader(VsiImageData *p)
{
	if (p) {
		VsiFreePalette(p->Palette);
		free(p);
	}
	return NULL;
}

void VsiBindImageData(VsiImageData *p, int32_t w, int32_t h, int32_t format, int32_t origin, void *scan0)
{
	if (p)
		bind(p, w, h, format, origin, scan0);
}

BOOL VsiIsSameSize(const VsiImageData *a, const VsiImageData *b) { return a && b && a->Width == b->Width && a->Height == b->Height; }
BOOL VsiIsSamePixelFormat(const VsiImageData *a, const VsiImageData *b) { return a && b && a->PixelFormat == b->PixelFormat; }
BOOL VsiIsSameOrigin(const VsiImageData *a, const VsiImageData *b) { return a && b && a->Origin == b->Origin; }

BOOL VsiIsSamePixelData(const VsiImageData *a, const VsiImageData *b)
{
	if (!VsiIsSameSize(a, b) || !VsiIsSamePixelFormat(a, b))
		return FALSE;
	size_t n = ((size_t)a->Width * vsi_format_bits(a->PixelFormat) + 7) / 8;
	for (int32_t y = 0; y < a->Height; y++)
		if (memcmp(vsi_row(a, y), vsi_row(b, y), n) != 0)
			return FALSE;
	return TRUE;
}

BOOL VsiIsFormatGrayscale(int32_t f) { return format_gray(f); }
BOOL VsiIsFormatBgr(int32_t f) { return vsi_format_bgr(f); }
BOOL VsiIsFormatIndexed(int32_t f) { return vsi_format_indexed(f); }

uint32_t VsiGetDepth(int32_t f) { return vsi_format_depth(f); }
int32_t VsiGetBytesPerPixel(int32_t f) { return (vsi_format_bits(f) + 7) / 8; }

uint32_t VsiGetMaxVal(int32_t f)
{
	uint32_t d = vsi_format_depth(f);
	return d == 0 ? 0 : d >= 32 ? 0xFFFFFFFFu : (1u << d) - 1;
}

/* ---- channel access ---- */

/* value of channel ch (0 = the single channel / 1..3 = R, G, B / 3 = alpha index) */
uint32_t vsi_read_channel(const VsiImageData *img, int32_t x, int32_t y, int ch)
{
	const uint8_t *row = vsi_row(img, y);
	int bits = vsi_format_bits(img->PixelFormat);
	switch (bits) {
	case 1: return (row[x >> 3] >> (7 - (x & 7))) & 1;
	case 4: return (row[x >> 1] >> ((x & 1) ? 0 : 4)) & 15;
	default: break;
	}
	if (img->PixelFormat == Bgr32_3x10)
		return (((const uint32_t *)row)[x] >> (10 * ch)) & 0x3FF;
	int n = vsi_format_channels(img->PixelFormat);
	int size = bits / 8 / n;
	const uint8_t *p = row + (size_t)x * (bits / 8) + (size_t)ch * size;
	switch (size) {
	case 1: return *p;
	case 2: return *(const uint16_t *)p;
	case 4: return *(const uint32_t *)p;
	default: return (uint32_t)*(const uint64_t *)p;
	}
}

void vsi_write_channel(VsiImageData *img, int32_t x, int32_t y, int ch, uint32_t v)
{
	uint8_t *row = vsi_row(img, y);
	int bits = vsi_format_bits(img->PixelFormat);
	if (bits == 1) {
		uint8_t m = (uint8_t)(0x80 >> (x & 7));
		row[x >> 3] = (uint8_t)((row[x >> 3] & ~m) | (v & 1 ? m : 0));
		return;
	}
	if (bits == 4) {
		int sh = (x & 1) ? 0 : 4;
		row[x >> 1] = (uint8_t)((row[x >> 1] & ~(15 << sh)) | ((v & 15) << sh));
		return;
	}
	if (img->PixelFormat == Bgr32_3x10) {
		uint32_t *p = (uint32_t *)row + x;
		*p = (*p & ~(0x3FFu << (10 * ch))) | ((v & 0x3FF) << (10 * ch));
		return;
	}
	int n = vsi_format_channels(img->PixelFormat);
	int size = bits / 8 / n;
	uint8_t *p = row + (size_t)x * (bits / 8) + (size_t)ch * size;
	switch (size) {
	case 1: *p = (uint8_t)v; break;
	case 2: *(uint16_t *)p = (uint16_t)v; break;
	case 4: *(uint32_t *)p = v; break;
	default: *(uint64_t *)p = v; break;
	}
}

/* byte offset inside a BGR pixel of the VsiChannel */
static int bgr_index(int32_t channel)
{
	switch (channel) {
	case VsiChannelRed: return 2;
	case VsiChannelGreen: return 1;
	case VsiChannelBlue: return 0;
	default: return -1;
	}
}

static int inside(const VsiImageData *img, int32_t x, int32_t y)
{
	return img && x >= 0 && y >= 0 && x < img->Width && y < img->Height;
}

/* Indifference on a colour image gives the luminance of the pixel. */
uint32_t vsi_get_value(const VsiImageData *img, int32_t x, int32_t y, int32_t channel)
{
	if (!vsi_format_bgr(img->PixelFormat))
		return vsi_read_channel(img, x, y, 0);
	int i = bgr_index(channel);
	if (i >= 0)
		return vsi_read_channel(img, x, y, i);
	return (uint32_t)((299ull * vsi_read_channel(img, x, y, 2) + 587ull * vsi_read_channel(img, x, y, 1)
		+ 114ull * vsi_read_channel(img, x, y, 0) + 500) / 1000);
}

static void set_value(VsiImageData *img, int32_t x, int32_t y, int32_t channel, uint32_t v)
{
	if (!vsi_format_bgr(img->PixelFormat)) {
		vsi_write_channel(img, x, y, 0, v);
		return;
	}
	int i = bgr_index(channel);
	if (i >= 0) {
		vsi_write_channel(img, x, y, i, v);
		return;
	}
	for (i = 0; i < 3; i++)
		vsi_write_channel(img, x, y, i, v);
}

static uint32_t clamp_value(const VsiImageData *img, int64_t v)
{
	uint32_t max = VsiGetMaxVal(img->PixelFormat);
	return v < 0 ? 0 : (uint64_t)v > max ? max : (uint32_t)v;
}

BOOL VsiGetPixel(const VsiImageData *img, int32_t x, int32_t y, int32_t channel, int32_t *val)
{
	if (!inside(img, x, y))
		return FALSE;
	*val = (int32_t)vsi_get_value(img, x, y, channel);
	return TRUE;
}

BOOL VsiSetPixel(VsiImageData *img, int32_t x, int32_t y, int32_t channel, int32_t val)
{
	if (!inside(img, x, y))
		return FALSE;
	set_value(img, x, y, channel, clamp_value(img, val));
	return TRUE;
}

BOOL VsiGetPixelData(const VsiImageData *img, int32_t x, int32_t y, int32_t *val)
{
	return VsiGetPixel(img, x, y, VsiChannelIndifference, val);
}

BOOL VsiSetPixelData(VsiImageData *img, int32_t x, int32_t y, int32_t val)
{
	return VsiSetPixel(img, x, y, VsiChannelIndifference, val);
}

/* 8-bit colour of a pixel: palette colour for indexed images, the top 8 bits otherwise */
static VsiColor color_at(const VsiImageData *img, int32_t x, int32_t y)
{
	VsiColor c = { 0, 0, 0, 0 };
	uint32_t d = vsi_format_depth(img->PixelFormat);
	if (vsi_format_bgr(img->PixelFormat)) {
		c.Blue = (uint8_t)(vsi_read_channel(img, x, y, 0) >> (d - 8));
		c.Green = (uint8_t)(vsi_read_channel(img, x, y, 1) >> (d - 8));
		c.Red = (uint8_t)(vsi_read_channel(img, x, y, 2) >> (d - 8));
		return c;
	}
	uint32_t v = vsi_read_channel(img, x, y, 0);
	const VsiColorPalette *pal = img->Palette;
	if (vsi_format_indexed(img->PixelFormat) && pal && v < pal->PaletteCount) {
		c.Blue = pal->Palette[v].Blue;
		c.Green = pal->Palette[v].Green;
		c.Red = pal->Palette[v].Red;
		return c;
	}
	uint8_t g = (uint8_t)(d > 8 ? (uint64_t)v >> (d - 8) : d < 8 ? v * 255 / ((1u << d) - 1) : v);
	c.Blue = c.Green = c.Red = g;
	return c;
}

static void put_color(VsiImageData *img, int32_t x, int32_t y, const VsiColor *c)
{
	uint32_t d = vsi_format_depth(img->PixelFormat);
	if (vsi_format_bgr(img->PixelFormat)) {
		vsi_write_channel(img, x, y, 0, (uint32_t)c->Blue << (d - 8));
		vsi_write_channel(img, x, y, 1, (uint32_t)c->Green << (d - 8));
		vsi_write_channel(img, x, y, 2, (uint32_t)c->Red << (d - 8));
		return;
	}
	uint32_t g = (299u * c->Red + 587u * c->Green + 114u * c->Blue + 500) / 1000;
	vsi_write_channel(img, x, y, 0, d >= 8 ? g << (d - 8) : g * ((1u << d) - 1) / 255);
}

BOOL VsiGetPixelDataRGB(const VsiImageData *img, int32_t x, int32_t y, VsiColor *color)
{
	if (!inside(img, x, y))
		return FALSE;
	*color = color_at(img, x, y);
	return TRUE;
}

BOOL VsiSetPixelDataRGB(VsiImageData *img, int32_t x, int32_t y, const VsiColor *color)
{
	if (!inside(img, x, y))
		return FALSE;
	put_color(img, x, y, color);
	return TRUE;
}

BOOL VsiGetLinePixel(const VsiImageData *img, int32_t x, int32_t y, int32_t channel, int32_t *buf, uint32_t size)
{
	if (!inside(img, x, y) || x + (int64_t)size > img->Width)
		return FALSE;
	for (uint32_t i = 0; i < size; i++)
		buf[i] = (int32_t)vsi_get_value(img, x + (int32_t)i, y, channel);
	return TRUE;
}

BOOL VsiSetLinePixel(VsiImageData *img, int32_t x, int32_t y, int32_t channel, const int32_t *buf, uint32_t size)
{
	if (!inside(img, x, y) || x + (int64_t)size > img->Width)
		return FALSE;
	for (uint32_t i = 0; i < size; i++)
		set_value(img, x + (int32_t)i, y, channel, clamp_value(img, buf[i]));
	return TRUE;
}

void *VsiGetPixelAddress(const VsiImageData *img, int32_t x, int32_t y)
{
	if (!inside(img, x, y) || vsi_format_bits(img->PixelFormat) < 8)
		return NULL;
	return vsi_row(img, y) + (size_t)x * (vsi_format_bits(img->PixelFormat) / 8);
}

/* ---- copy and fill ---- */

static void copy_pixel(const VsiImageData *s, int32_t sx, int32_t sy, VsiImageData *d, int32_t dx, int32_t dy)
{
	if (s->PixelFormat == d->PixelFormat) {
		int n = vsi_format_channels(s->PixelFormat);
		for (int c = 0; c < n; c++)
			vsi_write_channel(d, dx, dy, c, vsi_read_channel(s, sx, sy, c));
	} else if (vsi_format_bgr(s->PixelFormat) || vsi_format_bgr(d->PixelFormat)) {
		VsiColor c = color_at(s, sx, sy);
		put_color(d, dx, dy, &c);
	} else {
		uint32_t ds = vsi_format_depth(s->PixelFormat), dd = vsi_format_depth(d->PixelFormat);
		uint64_t v = vsi_read_channel(s, sx, sy, 0);
		vsi_write_channel(d, dx, dy, 0, (uint32_t)(dd >= ds ? v << (dd - ds) : v >> (ds - dd)));
	}
}

/* copies the area [r] of s to d, shifted by (ox, oy) */
static void copy_area(const VsiImageData *s, VsiImageData *d, Box r, int32_t ox, int32_t oy)
{
	int bits = vsi_format_bits(s->PixelFormat);
	if (s->PixelFormat == d->PixelFormat && bits >= 8) {
		size_t bpp = (size_t)bits / 8;
		for (int32_t y = r.Top; y < r.Bottom; y++)
			memmove(vsi_row(d, y + oy) + (r.Left + ox) * bpp, vsi_row(s, y) + r.Left * bpp,
				(size_t)(r.Right - r.Left) * bpp);
		return;
	}
	for (int32_t y = r.Top; y < r.Bottom; y++)
		for (int32_t x = r.Left; x < r.Right; x++)
			copy_pixel(s, x, y, d, x + ox, y + oy);
}

void VsiCopyImageData(const VsiImageData *src, VsiImageData *dst, const VsRect *roi, BOOL parallel)
{
	(void)parallel;
	Box r, rd;
	if (!src || !dst || !vsi_clip_roi(src, roi, &r))
		return;
	VsRect inSrc = { r.Left, r.Top, r.Right - r.Left, r.Bottom - r.Top };
	if (vsi_clip_roi(dst, &inSrc, &rd))
		copy_area(src, dst, rd, 0, 0);
}

void VsiPasteImageData(const VsiImageData *src, VsiImageData *dst, int32_t x, int32_t y)
{
	if (!src || !dst)
		return;
	VsRect want = { x, y, src->Width, src->Height };
	Box r;
	if (!vsi_clip_roi(dst, &want, &r))
		return;
	Box s = { r.Left - x, r.Top - y, r.Right - x, r.Bottom - y };
	copy_area(src, dst, s, x, y);
}

BOOL VsiClipImage(const VsiImageData *src, VsiImageData *dst, const VsRect *rect)
{
	Box r;
	if (!src || !dst || !rect || !vsi_clip_roi(src, rect, &r))
		return FALSE;
	if (r.Right - r.Left > dst->Width || r.Bottom - r.Top > dst->Height)
		return FALSE;
	copy_area(src, dst, r, -r.Left, -r.Top);
	return TRUE;
}

static int mask_on(const VsiImageData *mask, int32_t x, int32_t y)
{
	return !mask || (inside(mask, x, y) && vsi_read_channel(mask, x, y, 0) == 255);
}

static BOOL fill(VsiImageData *dst, const VsRect *roi, const VsiImageData *mask, int32_t gray, const VsiColor *color)
{
	Box r;
	if (!dst || !vsi_clip_roi(dst, roi, &r))
		return FALSE;
	for (int32_t y = r.Top; y < r.Bottom; y++)
		for (int32_t x = r.Left; x < r.Right; x++) {
			if (!mask_on(mask, x, y))
				continue;
			if (color)
				put_color(dst, x, y, color);
			else
				set_value(dst, x, y, VsiChannelIndifference, clamp_value(dst, gray));
		}
	return TRUE;
}

BOOL VsiFill(VsiImageData *dst, const VsRect *roi, int32_t gray, BOOL parallel) { (void)parallel; return fill(dst, roi, NULL, gray, NULL); }
BOOL VsiFillRGB(VsiImageData *dst, const VsRect *roi, const VsiColor *c) { return fill(dst, roi, NULL, 0, c); }
BOOL VsiFillOnMask(VsiImageData *dst, const VsRect *roi, const VsiImageData *mask, int32_t gray) { return mask && fill(dst, roi, mask, gray, NULL); }
BOOL VsiFillRGBOnMask(VsiImageData *dst, const VsRect *roi, const VsiImageData *mask, const VsiColor *c) { return mask && fill(dst, roi, mask, 0, c); }

/* Pixels of src whose value on channel is label become label2 in dst; the others are copied. */
void VsiChangeGray(const VsiImageData *src, VsiImageData *dst, const VsRect *roi, int32_t channel,
	int64_t label, int64_t label2, BOOL parallel)
{
	(void)parallel;
	Box r;
	if (!src || !dst || !VsiIsSameSize(src, dst) || !vsi_clip_roi(src, roi, &r))
		return;
	for (int32_t y = r.Top; y < r.Bottom; y++)
		for (int32_t x = r.Left; x < r.Right; x++) {
			if ((int64_t)vsi_get_value(src, x, y, channel) == label)
				set_value(dst, x, y, channel, clamp_value(dst, label2));
			else if (src != dst)
				set_value(dst, x, y, channel, vsi_get_value(src, x, y, channel));
		}
}

/* Bresenham line of value val */
void VsiDrawSegment(VsiImageData *img, int32_t x1, int32_t y1, int32_t x2, int32_t y2, int32_t val)
{
	if (!img)
		return;
	int32_t dx = abs(x2 - x1), dy = -abs(y2 - y1), sx = x1 < x2 ? 1 : -1, sy = y1 < y2 ? 1 : -1, e = dx + dy;
	for (;;) {
		if (inside(img, x1, y1))
			set_value(img, x1, y1, VsiChannelIndifference, clamp_value(img, val));
		if (x1 == x2 && y1 == y2)
			break;
		int32_t e2 = 2 * e;
		if (e2 >= dy) { e += dy; x1 += sx; }
		if (e2 <= dx) { e += dx; y1 += sy; }
	}
}

/* ---- display DIBs: 8-bit (grey or palette) or 24-bit, bottom-up, rows padded to 4 bytes ---- */

#pragma pack(push, 1)
typedef struct {
	uint32_t biSize; int32_t biWidth, biHeight; uint16_t biPlanes, biBitCount;
	uint32_t biCompression, biSizeImage; int32_t biXPelsPerMeter, biYPelsPerMeter;
	uint32_t biClrUsed, biClrImportant;
} BITMAPINFOHEADER;
#pragma pack(pop)

static int dib_bits(const VsiImageData *img) { return vsi_format_bgr(img->PixelFormat) ? 24 : 8; }

void *VsiAllocDIBHeaderFromImageData(const VsiImageData *img)
{
	if (!img)
		return NULL;
	int bits = dib_bits(img);
	int colors = bits == 8 ? 256 : 0;
	BITMAPINFOHEADER *h = calloc(1, sizeof *h + colors * sizeof(RGBQUAD));
	if (!h)
		return NULL;
	h->biSize = sizeof *h;
	h->biWidth = img->Width;
	h->biHeight = img->Height;
	h->biPlanes = 1;
	h->biBitCount = (uint16_t)bits;
	h->biSizeImage = (uint32_t)(((img->Width * bits + 31) / 32) * 4 * img->Height);
	h->biClrUsed = (uint32_t)colors;
	RGBQUAD *pal = (RGBQUAD *)(h + 1);
	const VsiColorPalette *src = img->Palette;
	for (int i = 0; i < colors; i++) {
		if (vsi_format_indexed(img->PixelFormat) && src && (uint32_t)i < src->PaletteCount
			&& vsi_format_depth(img->PixelFormat) <= 8)
			pal[i] = src->Palette[i];
		else
			pal[i].Red = pal[i].Green = pal[i].Blue = (uint8_t)i;
	}
	return h;
}

void *VsiFreeDIBHeader(void *p) { free(p); return NULL; }

/* The pixel memory itself, when it is already laid out as a DIB (8/24-bit, lower origin). */
void *VsiGetDIBData(const VsiImageData *img)
{
	if (!img || img->Origin != VsiOriginLower)
		return NULL;
	int32_t f = img->PixelFormat;
	return (f == Pixel8bppGrayscale || f == Pixel8bppIndexed || f == Pixel24bppBgr) ? img->Scan0 : NULL;
}

/* Rows of the DIB from the image; grey values are stretched from range to 0..255. */
void VsiCopyDIBDataFromImageData(uint8_t *data, uint32_t destBytesPerLine, const VsiImageData *img, const VsRange *range, BOOL parallel)
{
	(void)parallel;
	if (!data || !img)
		return;
	int bits = dib_bits(img);
	int32_t lo = range ? range->Lo : 0, hi = range ? range->Hi : (int32_t)VsiGetMaxVal(img->PixelFormat);
	int indexed8 = vsi_format_indexed(img->PixelFormat) && vsi_format_depth(img->PixelFormat) <= 8;
	for (int32_t y = 0; y < img->Height; y++) {
		uint8_t *d = data + (size_t)(img->Height - y - 1) * destBytesPerLine;
		for (int32_t x = 0; x < img->Width; x++) {
			if (bits == 24) {
				VsiColor c = color_at(img, x, y);
				d[3 * x] = c.Blue; d[3 * x + 1] = c.Green; d[3 * x + 2] = c.Red;
			} else if (indexed8) {
				d[x] = (uint8_t)vsi_read_channel(img, x, y, 0);
			} else {
				int64_t v = vsi_read_channel(img, x, y, 0);
				d[x] = (uint8_t)(hi <= lo ? (v >= hi ? 255 : 0) : v <= lo ? 0 : v >= hi ? 255 : (v - lo) * 255 / (hi - lo));
			}
		}
	}
}

void *VsiAllocDIBDataFromImageData(const VsiImageData *img, const VsRange *range, BOOL parallel)
{
	if (!img)
		return NULL;
	uint32_t line = (uint32_t)(((img->Width * dib_bits(img) + 31) / 32) * 4);
	uint8_t *data = calloc(line, (size_t)img->Height);
	if (data)
		VsiCopyDIBDataFromImageData(data, line, img, range, parallel);
	return data;
}

void *VsiFreeDIBData(void *p) { free(p); return NULL; }

/* ---- palettes (013 VsiPalette.cs) ---- */

VsiColorPalette *VsiAllocPalette(uint32_t count)
{
	VsiColorPalette *p = calloc(1, sizeof *p + (size_t)count * sizeof(RGBQUAD));
	if (p) {
		p->PaletteCount = count;
		p->Palette = (RGBQUAD *)(p + 1);
	}
	return p;
}

VsiColorPalette *VsiFreePalette(VsiColorPalette *p) { free(p); return NULL; }
