/*
 * Stand-in for the data helpers of DorveTra.dll that 006 and 013 declare: trace log, histogram,
 * section (line profile of an image), profile buffers, pseudo-colour palettes, packed DIBs,
 * file type by name and the uncompressed BMP format, all done for real.
 * File names come as UTF-16 (Marshal.StringToHGlobalUni); Windows "\" separators become "/".
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include "dorvetra.h"

/* ---- UTF-16 <-> UTF-8 ---- */

static char *utf8_of(const uint16_t *s)
{
	size_t n = 0;
	while (s && s[n])
		n++;
	char *out = malloc(n * 3 + 1), *o = out;
	if (!out)
		return NULL;
	for (size_t i = 0; i < n; i++) {
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) {
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
			*o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 63));
			*o++ = (char)(0x80 | (c >> 6 & 63)); *o++ = (char)(0x80 | (c & 63));
		} else if (c < 0x80) {
			*o++ = (char)(c == '\\' ? '/' : c);
		} else if (c < 0x800) {
			*o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 63));
		} else {
			*o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 63)); *o++ = (char)(0x80 | (c & 63));
		}
	}
	*o = 0;
	return out;
}

/* ---- trace log (006 TraceLog.cs): lines appended to TraceLog.txt in the folder set ---- */

static char *traceFolder;
static BOOL puttingTraceLog = TRUE;

void VsiSetTraceLogFolder(const uint16_t *folder)
{
	free(traceFolder);
	traceFolder = folder && folder[0] ? utf8_of(folder) : NULL;
}

BOOL VsiIsPuttingTraceLog(void) { return puttingTraceLog; }
void VsiSetPuttingTraceLog(BOOL value) { puttingTraceLog = value; }

void VsiPutTraceLog(const char *sourceFileName, int32_t lineNo, const uint16_t *m1, const uint16_t *m2, const uint16_t *m3)
{
	if (!traceFolder || !puttingTraceLog)
		return;
	char path[4096];
	snprintf(path, sizeof path, "%s/TraceLog.txt", traceFolder);
	FILE *f = fopen(path, "a");
	if (!f)
		return;
	char when[32];
	time_t t = time(NULL);
	strftime(when, sizeof when, "%Y/%m/%d %H:%M:%S", localtime(&t));
	fprintf(f, "%s\t%s(%d)", when, sourceFileName ? sourceFileName : "", lineNo);
	const uint16_t *m[3] = { m1, m2, m3 };
	for (int i = 0; i < 3; i++) {
		char *s = m[i] ? utf8_of(m[i]) : NULL;
		fprintf(f, "\t%s", s ? s : "");
		free(s);
	}
	fputc('\n', f);
	fclose(f);
}

/* ---- histogram (013 VsiHistgram.cs) ---- */

#pragma pack(push, 1)
typedef struct { uint32_t *Histgram; uint32_t Count; int32_t Depth; } VsiHistgram;
typedef struct { int32_t *Section; VsPoint *Position; int32_t Count, Start, End; BOOL IsXAxis; } VsiSection;
typedef struct { double Coefficient; int32_t Unit; } VsiSimpleCalibration;
typedef struct {
	double *Data; int32_t Length; VsiSimpleCalibration Calibration;
	double Min, Max; int32_t MinIndex, MaxIndex;
} VsiProfile;
#pragma pack(pop)

/* One bin per tone of a channel: 256 for 8-bit images, 65536 for 16-bit (at most 2^16). */
void VsiAllocHistgram(VsiHistgram *h, int32_t format)
{
	uint32_t depth = VsiGetDepth(format);
	if (depth > 16)
		depth = 16;
	h->Depth = depth ? 1 << depth : 0;
	h->Count = 0;
	h->Histgram = h->Depth ? calloc((size_t)h->Depth, sizeof(uint32_t)) : NULL;
}

void VsiFreeHistgram(VsiHistgram *h)
{
	if (h) {
		free(h->Histgram);
		h->Histgram = NULL;
		h->Count = 0;
	}
}

static void histogram(const VsiImageData *img, const VsRect *roi, const VsiImageData *mask, int32_t channel, VsiHistgram *h)
{
	Box r;
	if (!img || !h->Histgram || !vsi_clip_roi(img, roi, &r))
		return;
	uint32_t shift = VsiGetDepth(img->PixelFormat) > 16 ? VsiGetDepth(img->PixelFormat) - 16 : 0;
	for (int32_t y = r.Top; y < r.Bottom; y++)
		for (int32_t x = r.Left; x < r.Right; x++) {
			if (mask && (x >= mask->Width || y >= mask->Height || vsi_get_value(mask, x, y, 0) != 255))
				continue;
			uint32_t v = vsi_get_value(img, x, y, channel) >> shift;
			if ((int32_t)v < h->Depth) {
				h->Histgram[v]++;
				h->Count++;
			}
		}
}

void VsiGetHistgram(const VsiImageData *img, const VsRect *roi, int32_t channel, VsiHistgram *h) { histogram(img, roi, NULL, channel, h); }
void VsiGetHistgramOnRoi(const VsiImageData *img, const VsRect *roi, const VsiImageData *mask, int32_t channel, VsiHistgram *h) { histogram(img, roi, mask, channel, h); }

/* ---- section: the pixel values along the segment (x1,y1)-(x2,y2), one per step of the longer axis ---- */

void VsiGetSection(const VsiImageData *img, int32_t x1, int32_t y1, int32_t x2, int32_t y2, int32_t channel, VsiSection *s)
{
	if (!img || !s)
		return;
	int32_t dx = x2 - x1, dy = y2 - y1;
	int32_t steps = abs(dx) > abs(dy) ? abs(dx) : abs(dy);
	s->IsXAxis = abs(dx) >= abs(dy);
	s->Start = s->IsXAxis ? x1 : y1;
	s->End = s->IsXAxis ? x2 : y2;
	s->Section = calloc((size_t)steps + 1, sizeof(int32_t));
	s->Position = calloc((size_t)steps + 1, sizeof(VsPoint));
	s->Count = 0;
	if (!s->Section || !s->Position)
		return;
	for (int32_t i = 0; i <= steps; i++) {
		int32_t x = x1 + (steps ? (int32_t)((int64_t)dx * i * 2 / steps + (dx * i >= 0 ? 1 : -1)) / 2 : 0);
		int32_t y = y1 + (steps ? (int32_t)((int64_t)dy * i * 2 / steps + (dy * i >= 0 ? 1 : -1)) / 2 : 0);
		if (x < 0 || y < 0 || x >= img->Width || y >= img->Height)
			continue;
		s->Position[s->Count].X = x;
		s->Position[s->Count].Y = y;
		s->Section[s->Count++] = (int32_t)vsi_get_value(img, x, y, channel);
	}
}

void VsiFreeSection(VsiSection *s)
{
	if (s) {
		free(s->Section);
		free(s->Position);
		s->Section = NULL;
		s->Position = NULL;
		s->Count = 0;
	}
}

/* ---- profiles (013 Profile.cs) ---- */

static void profile_extremes(VsiProfile *p)
{
	p->MinIndex = p->MaxIndex = 0;
	for (int32_t i = 0; i < p->Length; i++) {
		if (p->Data[i] < p->Data[p->MinIndex]) p->MinIndex = i;
		if (p->Data[i] > p->Data[p->MaxIndex]) p->MaxIndex = i;
	}
	p->Min = p->Length ? p->Data[p->MinIndex] : 0;
	p->Max = p->Length ? p->Data[p->MaxIndex] : 0;
}

void VsiAllocProfile(VsiProfile *p, int32_t length)
{
	memset(p, 0, sizeof *p);
	p->Data = length > 0 ? calloc((size_t)length, sizeof(double)) : NULL;
	p->Length = p->Data ? length : 0;
	p->Calibration.Coefficient = 1;
}

void VsiFreeProfile(VsiProfile *p)
{
	if (p) {
		free(p->Data);
		p->Data = NULL;
		p->Length = 0;
	}
}

void VsiCopyProfile(VsiProfile *dest, const VsiProfile *src, int32_t destIndex, int32_t srcIndex, int32_t length)
{
	if (!dest || !src || destIndex < 0 || srcIndex < 0 || length <= 0
		|| destIndex + length > dest->Length || srcIndex + length > src->Length)
		return;
	memmove(dest->Data + destIndex, src->Data + srcIndex, (size_t)length * sizeof(double));
	dest->Calibration = src->Calibration;
	profile_extremes(dest);
}

void VsiSetProfile(VsiProfile *p, const double *data, int32_t length, const VsiSimpleCalibration *cal)
{
	VsiFreeProfile(p);
	VsiAllocProfile(p, length);
	if (p->Data && data)
		memcpy(p->Data, data, (size_t)length * sizeof(double));
	if (cal)
		p->Calibration = *cal;
	profile_extremes(p);
}

/* the average height is taken off every point */
void VsiOffsetProfileAverage(VsiProfile *p)
{
	if (!p || p->Length <= 0)
		return;
	double sum = 0;
	for (int32_t i = 0; i < p->Length; i++)
		sum += p->Data[i];
	for (int32_t i = 0; i < p->Length; i++)
		p->Data[i] -= sum / p->Length;
	profile_extremes(p);
}

/* ---- pseudo-colour palettes of 256 entries (VsiPseudoColorType order, 006 MiraTo.Define.cs) ---- */

static void ramp(RGBQUAD *c, int i, int r, int g, int b)
{
	c->Red = (uint8_t)(r * i / 255); c->Green = (uint8_t)(g * i / 255); c->Blue = (uint8_t)(b * i / 255);
}

/* blue -> cyan -> green -> yellow -> red over t = 0..1020 */
static void rainbow(RGBQUAD *c, int t)
{
	int s = t / 255, f = t % 255;
	switch (s) {
	case 0: c->Red = 0; c->Green = (uint8_t)f; c->Blue = 255; break;
	case 1: c->Red = 0; c->Green = 255; c->Blue = (uint8_t)(255 - f); break;
	case 2: c->Red = (uint8_t)f; c->Green = 255; c->Blue = 0; break;
	case 3: c->Red = 255; c->Green = (uint8_t)(255 - f); c->Blue = 0; break;
	default: c->Red = 255; c->Green = 0; c->Blue = 0; break;
	}
}

void VsiGetPseudoColorPalette(int32_t type, VsiColorPalette *pal)
{
	if (!pal)
		return;
	for (uint32_t n = 0; n < pal->PaletteCount && n < 256; n++) {
		RGBQUAD *c = &pal->Palette[n];
		int i = (int)n;
		switch (type) {
		case 0: rainbow(c, i * 4); break;                              /* Rainbow */
		case 1: rainbow(c, 1020 - i * 4); break;                       /* Rainbow2 */
		case 2: if (i == 0 || i == 255) ramp(c, i, 255, 255, 255); else rainbow(c, i * 4); break; /* SpecialRainbow */
		case 3: c->Red = (uint8_t)i; c->Green = (uint8_t)(i < 128 ? 0 : (i - 128) * 2); c->Blue = (uint8_t)(i < 128 ? i * 2 : (255 - i) * 2); break; /* PAL2 */
		case 4: c->Red = (uint8_t)(i < 128 ? i * 2 : 255); c->Green = (uint8_t)(i < 128 ? 0 : (i - 128) * 2); c->Blue = (uint8_t)(i < 192 ? 0 : (i - 192) * 4); break; /* PAL3 */
		case 5: ramp(c, i, 255, 215, 0); break;                        /* Gold */
		case 6: ramp(c, i, 0, 0, 255); break;                          /* Blue */
		case 7: ramp(c, i, 0, 255, 0); break;                          /* Green */
		case 8: ramp(c, i, 255, 0, 0); break;                          /* Red */
		case 9: ramp(c, i, 255, 255, 0); break;                        /* Yellow */
		case 10: ramp(c, i, 0, 255, 255); break;                       /* Cyan */
		case 11: ramp(c, i, 255, 0, 255); break;                       /* Magenta */
		case 12: rainbow(c, (i * 4 + 510) % 1021); break;              /* Color1 */
		case 13: c->Red = (uint8_t)i; c->Green = (uint8_t)(255 - i); c->Blue = (uint8_t)(i < 128 ? 255 - i * 2 : (i - 128) * 2); break; /* Color2 */
		default: c->Red = (uint8_t)(255 - i); c->Green = (uint8_t)i; c->Blue = (uint8_t)(i / 2); break; /* Color3 */
		}
		c->Reserved = 0;
	}
}

/* ---- packed DIBs: BITMAPINFOHEADER, palette, bottom-up rows padded to 4 bytes ---- */

#pragma pack(push, 1)
typedef struct {
	uint32_t biSize; int32_t biWidth, biHeight; uint16_t biPlanes, biBitCount;
	uint32_t biCompression, biSizeImage; int32_t biXPelsPerMeter, biYPelsPerMeter;
	uint32_t biClrUsed, biClrImportant;
} BIH;
typedef struct { uint16_t bfType; uint32_t bfSize; uint16_t r1, r2; uint32_t bfOffBits; } BFH;
#pragma pack(pop)

static uint32_t dib_colors(const BIH *h) { return h->biBitCount <= 8 ? (h->biClrUsed ? h->biClrUsed : 1u << h->biBitCount) : 0; }
static uint32_t dib_line(const BIH *h) { return (uint32_t)(((h->biWidth * h->biBitCount + 31) / 32) * 4); }

BIH *VsiAllocDIB(int32_t w, int32_t h, int32_t format)
{
	int bits = vsi_format_bits(format);
	if (w <= 0 || h <= 0 || bits == 0)
		return NULL;
	BIH t = { sizeof(BIH), w, h, 1, (uint16_t)bits, 0, 0, 0, 0, 0, 0 };
	t.biSizeImage = dib_line(&t) * (uint32_t)h;
	uint32_t colors = bits <= 8 ? 1u << bits : 0;
	t.biClrUsed = colors;
	BIH *dib = calloc(1, sizeof t + colors * sizeof(RGBQUAD) + t.biSizeImage);
	if (!dib)
		return NULL;
	*dib = t;
	RGBQUAD *pal = (RGBQUAD *)(dib + 1);
	for (uint32_t i = 0; i < colors; i++)
		pal[i].Red = pal[i].Green = pal[i].Blue = (uint8_t)(i * 255 / (colors - 1));
	return dib;
}

BIH *VsiFreeDIB(BIH *dib) { free(dib); return NULL; }

BOOL VsiGetDIBProperty(const BIH *dib, int32_t *w, int32_t *h, int32_t *bits, int32_t *widthBytes)
{
	if (!dib || dib->biSize < sizeof(BIH))
		return FALSE;
	*w = dib->biWidth;
	*h = dib->biHeight < 0 ? -dib->biHeight : dib->biHeight;
	*bits = dib->biBitCount;
	*widthBytes = (int32_t)dib_line(dib);
	return TRUE;
}

static int32_t format_of_dib(const BIH *dib)
{
	const RGBQUAD *pal = (const RGBQUAD *)((const uint8_t *)dib + dib->biSize);
	switch (dib->biBitCount) {
	case 1: return Pixel1bppIndexed;
	case 4: return Pixel4bppIndexed;
	case 8:
		for (uint32_t i = 0; i < dib_colors(dib); i++)
			if (pal[i].Red != i || pal[i].Green != i || pal[i].Blue != i)
				return Pixel8bppIndexed;
		return Pixel8bppGrayscale;
	case 16: return Pixel16bppGrayscale;
	case 24: return Pixel24bppBgr;
	case 32: return Pixel32bppBgr;
	default: return VsiPixelFormatUndefined;
	}
}

/* An image-data header over the DIB's own rows (free it with VsiFreeImageDataHeader). */
VsiImageData *VsiDibToImageData(BIH *dib)
{
	int32_t format;
	if (!dib || (format = format_of_dib(dib)) == VsiPixelFormatUndefined)
		return NULL;
	VsiImageData *img = VsiAllocImageDataHeader();
	if (!img)
		return NULL;
	uint8_t *bits = (uint8_t *)dib + dib->biSize + dib_colors(dib) * sizeof(RGBQUAD);
	VsiBindImageData(img, dib->biWidth, dib->biHeight < 0 ? -dib->biHeight : dib->biHeight, format,
		dib->biHeight < 0 ? VsiOriginUpper : VsiOriginLower, bits);
	VsiColorPalette *pal = img->Palette;
	if (pal)
		for (uint32_t i = 0; i < pal->PaletteCount && i < dib_colors(dib); i++)
			pal->Palette[i] = ((RGBQUAD *)((uint8_t *)dib + dib->biSize))[i];
	return img;
}

BIH *VsiAllocDIBFromImageData(const VsiImageData *img)
{
	if (!img)
		return NULL;
	BIH *dib = VsiAllocDIB(img->Width, img->Height, img->PixelFormat);
	VsiImageData *view = dib ? VsiDibToImageData(dib) : NULL;
	if (!view)
		return VsiFreeDIB(dib);
	VsiCopyImageData(img, view, NULL, FALSE);
	VsiFreeImageDataHeader(view);
	return dib;
}

/* ---- file types (013 VsiImageFileType.cs order) ---- */

int32_t VsiGetFileTypeFromFileName(const uint16_t *name)
{
	static const char *ext[][3] = {
		{ "frn" }, { "bmp", "dib" }, { "jpg", "jpeg", "jpe" }, { "png" }, { "tif", "tiff" },
	};
	char *s = utf8_of(name);
	const char *dot = s ? strrchr(s, '.') : NULL;
	int32_t type = -1;
	for (int t = 0; dot && type < 0 && t < (int)(sizeof ext / sizeof ext[0]); t++)
		for (int k = 0; k < 3 && ext[t][k]; k++)
			if (strcasecmp(dot + 1, ext[t][k]) == 0)
				type = t;
	free(s);
	return type;
}

/* ---- uncompressed BMP files ---- */

BOOL VsiLoadBitmap(const uint16_t *fileName, VsiImageData **ppImage)
{
	char *path = utf8_of(fileName);
	FILE *f = path ? fopen(path, "rb") : NULL;
	free(path);
	BFH fh;
	BIH ih;
	BOOL ok = FALSE;
	*ppImage = NULL;
	if (!f)
		return FALSE;
	if (fread(&fh, sizeof fh, 1, f) == 1 && fh.bfType == 0x4D42 && fread(&ih, sizeof ih, 1, f) == 1
		&& ih.biCompression == 0 && ih.biSize >= sizeof ih && ih.biWidth > 0 && ih.biHeight != 0) {
		uint32_t colors = dib_colors(&ih);
		size_t size = sizeof ih + colors * sizeof(RGBQUAD) + (size_t)dib_line(&ih) * (size_t)abs(ih.biHeight);
		BIH *dib = calloc(1, size);
		if (dib) {
			*dib = ih;
			dib->biSize = sizeof ih;
			fseek(f, (long)(sizeof fh + ih.biSize), SEEK_SET);
			RGBQUAD *pal = (RGBQUAD *)(dib + 1);
			uint8_t *bits = (uint8_t *)(pal + colors);
			if (fread(pal, sizeof(RGBQUAD), colors, f) == colors && fseek(f, (long)fh.bfOffBits, SEEK_SET) == 0
				&& fread(bits, 1, size - ((uint8_t *)bits - (uint8_t *)dib), f) == size - (size_t)(bits - (uint8_t *)dib)) {
				VsiImageData *view = VsiDibToImageData(dib);
				if (view) {
					*ppImage = VsiAllocImageData(view->Width, view->Height, view->PixelFormat);
					if (*ppImage) {
						VsiCopyImageData(view, *ppImage, NULL, FALSE);
						if (view->Palette && (*ppImage)->Palette)
							memcpy(((VsiColorPalette *)(*ppImage)->Palette)->Palette, ((VsiColorPalette *)view->Palette)->Palette,
								((VsiColorPalette *)view->Palette)->PaletteCount * sizeof(RGBQUAD));
						ok = TRUE;
					}
					VsiFreeImageDataHeader(view);
				}
			}
			free(dib);
		}
	}
	fclose(f);
	return ok;
}

BOOL VsiSaveBitmap(const uint16_t *fileName, const VsiImageData *img)
{
	if (!img)
		return FALSE;
	int32_t f8 = img->PixelFormat;
	int32_t format = VsiIsFormatBgr(f8) ? Pixel24bppBgr : (f8 == Pixel1bppIndexed || f8 == Pixel4bppIndexed || f8 == Pixel8bppIndexed) ? f8 : Pixel8bppGrayscale;
	BIH *dib = VsiAllocDIB(img->Width, img->Height, format);
	VsiImageData *view = dib ? VsiDibToImageData(dib) : NULL;
	BOOL ok = FALSE;
	if (view) {
		if (img->Palette && view->Palette && format == f8)
			memcpy(((VsiColorPalette *)view->Palette)->Palette, ((VsiColorPalette *)img->Palette)->Palette,
				((VsiColorPalette *)view->Palette)->PaletteCount * sizeof(RGBQUAD));
		VsiCopyImageData(img, view, NULL, FALSE);
		if (view->Palette)
			memcpy(dib + 1, ((VsiColorPalette *)view->Palette)->Palette, dib_colors(dib) * sizeof(RGBQUAD));
		size_t size = sizeof(BIH) + dib_colors(dib) * sizeof(RGBQUAD) + dib->biSizeImage;
		BFH fh = { 0x4D42, (uint32_t)(sizeof fh + size), 0, 0, (uint32_t)(sizeof fh + size - dib->biSizeImage) };
		char *path = utf8_of(fileName);
		FILE *f = path ? fopen(path, "wb") : NULL;
		free(path);
		if (f) {
			ok = fwrite(&fh, sizeof fh, 1, f) == 1 && fwrite(dib, size, 1, f) == 1;
			ok = fclose(f) == 0 && ok;
		}
		VsiFreeImageDataHeader(view);
	}
	VsiFreeDIB(dib);
	return ok;
}

/* ---- calibration unit from its name (013 VsiCalibrationUnit order); unknown names are Pixel ---- */

int32_t VsiGetCalibrationUnit(const uint16_t *unit)
{
	static const char *names[][3] = {
		{ "pixel", "px" }, { "nm" }, { "um", "\xC2\xB5m", "\xCE\xBCm" }, { "mm" }, { "cm" }, { "m" }, { "km" }, { "mil" }, { "inch", "in" },
	};
	char *s = utf8_of(unit);
	int32_t found = 0;
	for (int u = 0; s && u < (int)(sizeof names / sizeof names[0]); u++)
		for (int k = 0; k < 3 && names[u][k]; k++)
			if (strcasecmp(s, names[u][k]) == 0)
				found = u;
	free(s);
	return found;
}
