/*
 * Stand-in for the device contexts, bitmaps, fonts and WGL calls of the 3D view (011 MODULE1):
 * a plain renderer on an offscreen Mesa (OSMesa) context, so that the gl* calls (mapped to
 * Debian's libOSMesa) have a current context and glGet / glReadPixels answer.
 *  - GetDC / CreateCompatibleDC give device-context objects; CreateCompatibleBitmap gives a
 *    32-bit BGRA pixel buffer that a memory DC renders into once selected; CreatePen gives a pen
 *    whose colour and width win32.c's LineTo draws in once it is selected into a DC that is no
 *    object here (the graphics of Mono's Graphics.GetHdc);
 *  - wglMakeCurrent binds the context to the selected bitmap, or else to the context's own
 *    buffer of the screen's size; SwapBuffers finishes drawing and puts the frame (the window's
 *    size of it) on the window of a DC from GetDC (user32.c's put_frame);
 *  - fonts: a fixed 8 x 16 cell; glyph outlines and font display lists are not made;
 *  - TIFFOpenW: libtiff has no wide-character open on Linux, so the UTF-16 name is opened with
 *    TIFFOpen of Debian's libtiff.so.6.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t BOOL;

int32_t GetSystemMetrics(int index);

/* Debian's libOSMesa.so.8, loaded on first use and global, so that the gl* and glu* calls of the
 * view reach the same library and context (no -dev package is needed to build this file) */
typedef void *OSMesaContext;
#define OSMESA_BGRA 0x1
#define GL_UNSIGNED_BYTE 0x1401
static OSMesaContext (*OSMesaCreateContextExt)(unsigned, int, int, int, OSMesaContext);
static void (*OSMesaDestroyContext)(OSMesaContext);
static unsigned char (*OSMesaMakeCurrent)(OSMesaContext, void *, unsigned, int, int);
static OSMesaContext (*OSMesaGetCurrentContext)(void);
static unsigned char (*OSMesaGetColorBuffer)(OSMesaContext, int *, int *, int *, void **);
static void (*glFinish)(void);

static int load_osmesa(void)
{
	static void *lib;
	if (!lib && (lib = dlopen("libOSMesa.so.8", RTLD_NOW | RTLD_GLOBAL)) != NULL) {
		*(void **)&OSMesaCreateContextExt = dlsym(lib, "OSMesaCreateContextExt");
		*(void **)&OSMesaDestroyContext = dlsym(lib, "OSMesaDestroyContext");
		*(void **)&OSMesaMakeCurrent = dlsym(lib, "OSMesaMakeCurrent");
		*(void **)&OSMesaGetCurrentContext = dlsym(lib, "OSMesaGetCurrentContext");
		*(void **)&OSMesaGetColorBuffer = dlsym(lib, "OSMesaGetColorBuffer");
		*(void **)&glFinish = dlsym(lib, "glFinish");
	}
	return lib && OSMesaCreateContextExt && OSMesaDestroyContext && OSMesaMakeCurrent && OSMesaGetCurrentContext && OSMesaGetColorBuffer && glFinish;
}

enum { OBJ_DC = 1, OBJ_BITMAP = 2, OBJ_PEN = 3, OBJ_REGION = 4 };
enum { CELL_W = 8, CELL_H = 16 };

typedef struct Obj {
	struct Obj *next;
	int kind;
	struct Obj *selected;   /* DC: selected bitmap */
	void *hwnd;             /* DC of GetDC: its window */
	int w, h;               /* bitmap size; a pen's width is w */
	int color;              /* pen colour (COLORREF) */
	void *pixels;           /* bitmap pixels */
} Obj;

typedef struct {
	OSMesaContext ctx;
	void *pixels;
	int w, h;
} Context;

/* every object handed out, so that foreign handles (fonts, GDI+ objects) are never touched */
static Obj *objects;
/* the pen selected into the DCs that are no objects here (Graphics.GetHdc's), one for all */
static Obj *pen;

static Obj *find(void *h)
{
	for (Obj *o = objects; o; o = o->next)
		if (o == h)
			return o;
	return NULL;
}

void *gdi_new_object(int kind)
{
	Obj *o = calloc(1, sizeof *o);
	if (o) {
		o->kind = kind;
		o->next = objects;
		objects = o;
	}
	return o;
}

static BOOL delete_object(void *h, int kind)
{
	for (Obj **p = &objects; *p; p = &(*p)->next)
		if (*p == h && (kind == 0 || (*p)->kind == kind)) {
			Obj *o = *p;
			*p = o->next;
			for (Obj *d = objects; d; d = d->next)
				if (d->selected == o)
					d->selected = NULL;
			if (pen == o)
				pen = NULL;
			free(o->pixels);
			free(o);
			return 1;
		}
	return 0;
}

void *GetDC(void *hwnd)
{
	Obj *dc = gdi_new_object(OBJ_DC);
	if (dc)
		dc->hwnd = hwnd;
	return dc;
}

int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; return delete_object(hdc, OBJ_DC); }
void *CreateCompatibleDC(void *hdc) { (void)hdc; return gdi_new_object(OBJ_DC); }
BOOL DeleteDC(void *hdc) { return delete_object(hdc, OBJ_DC); }

void *CreateCompatibleBitmap(void *hdc, int w, int h)
{
	(void)hdc;
	if (w <= 0 || h <= 0)
		return NULL;
	Obj *b = gdi_new_object(OBJ_BITMAP);
	if (b) {
		b->w = w;
		b->h = h;
		b->pixels = calloc((size_t)w * (size_t)h, 4);
		if (!b->pixels) {
			delete_object(b, OBJ_BITMAP);
			return NULL;
		}
	}
	return b;
}

void *CreatePen(int style, int width, int color)
{
	(void)style;
	Obj *p = gdi_new_object(OBJ_PEN);
	if (p) {
		p->w = width;
		p->color = color;
	}
	return p;
}

/* a bitmap selected into a DC becomes its render target, a pen selected into a DC that is no
 * object here draws its lines (gdi_line); anything else is taken and forgotten */
void *SelectObject(void *hdc, void *obj)
{
	Obj *dc = find(hdc), *o = find(obj);
	if (!dc && o && o->kind == OBJ_PEN) {
		Obj *old = pen;
		pen = o;
		return old;
	}
	if (!dc || dc->kind != OBJ_DC || !o || o->kind != OBJ_BITMAP)
		return NULL;
	Obj *old = dc->selected;
	dc->selected = o;
	return old;
}

BOOL DeleteObject(void *h)
{
	Obj *o = find(h);
	return o ? delete_object(h, 0) : 1;
}

int ChoosePixelFormat(void *hdc, const void *pfd) { (void)hdc; (void)pfd; return 1; }
BOOL SetPixelFormat(void *hdc, int format, const void *pfd) { (void)hdc; (void)pfd; return format > 0; }

int put_frame(void *hwnd, const uint32_t *pixels, int width, int height);
void put_line(void *g, int x1, int y1, int x2, int y2, uint32_t color, int width);

/* a line (win32.c's LineTo) in the selected pen, or the default black one, on a DC that is no
 * object here: user32.c's put_line draws it on the graphics of Graphics.GetHdc */
void gdi_line(void *hdc, int x1, int y1, int x2, int y2)
{
	if (!find(hdc))
		put_line(hdc, x1, y1, x2, y2, pen ? (uint32_t)pen->color : 0, pen ? pen->w : 1);
}

BOOL SwapBuffers(void *hdc)
{
	Obj *dc = find(hdc);
	OSMesaContext ctx;
	int w, h, format;
	void *pixels;
	if (load_osmesa() && (ctx = OSMesaGetCurrentContext()) != NULL) {
		glFinish();
		if (dc && dc->hwnd && OSMesaGetColorBuffer(ctx, &w, &h, &format, &pixels))
			put_frame(dc->hwnd, pixels, w, h);
	}
	return 1;
}

void *wglCreateContext(void *hdc)
{
	(void)hdc;
	Context *c = load_osmesa() ? calloc(1, sizeof *c) : NULL;
	if (!c)
		return NULL;
	c->ctx = OSMesaCreateContextExt(OSMESA_BGRA, 24, 8, 0, NULL);
	c->w = GetSystemMetrics(0); /* SM_CXSCREEN */
	c->h = GetSystemMetrics(1); /* SM_CYSCREEN */
	c->pixels = calloc((size_t)c->w * c->h, 4);
	if (!c->ctx || !c->pixels) {
		if (c->ctx)
			OSMesaDestroyContext(c->ctx);
		free(c->pixels);
		free(c);
		return NULL;
	}
	return c;
}

BOOL wglDeleteContext(void *hglrc)
{
	Context *c = hglrc;
	if (!c)
		return 0;
	if (OSMesaGetCurrentContext() == c->ctx)
		OSMesaMakeCurrent(NULL, NULL, 0, 0, 0);
	OSMesaDestroyContext(c->ctx);
	free(c->pixels);
	free(c);
	return 1;
}

BOOL wglMakeCurrent(void *hdc, void *hglrc)
{
	Context *c = hglrc;
	if (!c)
		return !load_osmesa() || OSMesaMakeCurrent(NULL, NULL, 0, 0, 0) || 1;
	Obj *dc = find(hdc);
	Obj *bmp = dc ? dc->selected : NULL;
	if (bmp)
		return OSMesaMakeCurrent(c->ctx, bmp->pixels, GL_UNSIGNED_BYTE, bmp->w, bmp->h);
	return OSMesaMakeCurrent(c->ctx, c->pixels, GL_UNSIGNED_BYTE, c->w, c->h);
}

BOOL wglUseFontBitmapsW(void *hdc, uint32_t first, uint32_t count, uint32_t listBase)
{
	(void)hdc; (void)first; (void)count; (void)listBase;
	return 1;
}

/* TEXTMETRICA: the first five LONGs are height, ascent, descent, internal and external leading */
typedef struct {
	int32_t tmHeight, tmAscent, tmDescent, tmInternalLeading, tmExternalLeading;
	int32_t tmAveCharWidth, tmMaxCharWidth, tmWeight, tmOverhang, tmDigitizedAspectX, tmDigitizedAspectY;
	uint8_t tmFirstChar, tmLastChar, tmDefaultChar, tmBreakChar;
	uint8_t tmItalic, tmUnderlined, tmStruckOut, tmPitchAndFamily, tmCharSet;
} TEXTMETRICA;

BOOL GetTextMetricsA(void *hdc, TEXTMETRICA *tm)
{
	(void)hdc;
	if (!tm)
		return 0;
	memset(tm, 0, sizeof *tm);
	tm->tmHeight = CELL_H;
	tm->tmAscent = CELL_H * 3 / 4;
	tm->tmDescent = CELL_H - tm->tmAscent;
	tm->tmAveCharWidth = tm->tmMaxCharWidth = CELL_W;
	tm->tmWeight = 400;
	tm->tmDigitizedAspectX = tm->tmDigitizedAspectY = 96;
	tm->tmFirstChar = 0x20;
	tm->tmLastChar = 0xFF;
	tm->tmDefaultChar = '?';
	tm->tmBreakChar = ' ';
	return 1;
}

typedef struct { int32_t cx, cy; } SIZE;

BOOL GetTextExtentPoint32A(void *hdc, const char *s, int n, SIZE *size)
{
	(void)hdc; (void)s;
	if (!size)
		return 0;
	size->cx = n * CELL_W;
	size->cy = CELL_H;
	return 1;
}

uint32_t GetGlyphOutlineA(void *hdc, uint32_t ch, uint32_t format, void *gm, uint32_t size, void *buf, const void *mat)
{
	(void)hdc; (void)ch; (void)format; (void)gm; (void)size; (void)buf; (void)mat;
	return 0xFFFFFFFFu; /* GDI_ERROR */
}

/* tiff* TIFFOpenW(const wchar_t *name, const char *mode) */
char *wgl_utf8_of(const uint16_t *s);

void *TIFFOpenW(const uint16_t *name, const char *mode)
{
	static void *(*open_)(const char *, const char *);
	if (!open_) {
		void *lib = dlopen("libtiff.so.6", RTLD_NOW | RTLD_GLOBAL);
		*(void **)&open_ = lib ? dlsym(lib, "TIFFOpen") : NULL;
	}
	char *path = wgl_utf8_of(name);
	void *tif = open_ && path ? open_(path, mode) : NULL;
	free(path);
	return tif;
}
