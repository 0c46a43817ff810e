/*
 * Stand-in for the user32 (and gdi32 GetDeviceCaps) calls of 005 (M3DUI), 011's window hook
 * and of 004 (M3DApp). Mono's window handles are X11 windows with no Win32 window behind them, so:
 *  - GetWindowLong / SetWindowLong keep a value per window and index (SetWindowLong returns the
 *    previous one); ShowScrollBar sets or clears WS_HSCROLL / WS_VSCROLL in the kept style;
 *    SetProp / RemoveProp keep named values per window;
 *  - one monitor, the X screen (MonitorFromPoint); a screen DC's GetDeviceCaps gives its size
 *    and 96 dpi;
 *  - GetSystemMetrics: the X screen's size (1024 x 768 without a display) and the metrics of a
 *    96 dpi Windows 10 window frame; GetSystemMetricsForDpi scales the frame metrics to the dpi;
 *  - SendMessage: there is no common control to answer, so it returns 0 (the trackbar's thumb and
 *    channel rectangles come back empty);
 *  - BeginPaint gives a GDI+ (libgdiplus) graphics on the X window, which Mono's
 *    Graphics.FromHdc takes, and the window's client rectangle; EndPaint frees it;
 *    put_frame (for wgl.c's SwapBuffers) draws a rendered frame on the X window the same way;
 *    put_line (for win32.c's LineTo) draws a line on the graphics of Mono's Graphics.GetHdc;
 *  - GetIconInfo / CreateIconIndirect: an icon is a libgdiplus bitmap (Mono's Bitmap.GetHicon);
 *    CreateIconIndirect makes an X cursor (libXcursor) of its pixels, which Mono's
 *    Cursor(IntPtr) takes.
 * libX11, libXcursor and libgdiplus are loaded on first use; without them (or a display)
 * BeginPaint and CreateIconIndirect return NULL.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t BOOL;
typedef struct { int32_t left, top, right, bottom; } RECT;

/* ---- window longs ---- */

#define GWL_STYLE (-16)
#define WS_HSCROLL 0x00100000
#define WS_VSCROLL 0x00200000

typedef struct Long {
	struct Long *next;
	void *hwnd;
	int index;
	intptr_t value;
} Long;

static Long *longs;

static Long *find_long(void *hwnd, int index, int add)
{
	for (Long *l = longs; l; l = l->next)
		if (l->hwnd == hwnd && l->index == index)
			return l;
	Long *l = add ? calloc(1, sizeof *l) : NULL;
	if (l) {
		l->hwnd = hwnd;
		l->index = index;
		l->next = longs;
		longs = l;
	}
	return l;
}

intptr_t GetWindowLongA(void *hwnd, int index)
{
	Long *l = find_long(hwnd, index, 0);
	return l ? l->value : 0;
}

intptr_t SetWindowLongA(void *hwnd, int index, intptr_t value)
{
	Long *l = find_long(hwnd, index, 1);
	if (!l)
		return 0;
	intptr_t old = l->value;
	l->value = value;
	return old;
}

int32_t GetWindowLong(void *hwnd, int index) { return (int32_t)GetWindowLongA(hwnd, index); }
int32_t SetWindowLong(void *hwnd, int index, int32_t value) { return (int32_t)SetWindowLongA(hwnd, index, value); }

BOOL ShowScrollBar(void *hwnd, int bar, BOOL show)
{
	/* SB_HORZ 0, SB_VERT 1, SB_CTL 2 (the window itself is the bar), SB_BOTH 3 */
	intptr_t bits = bar == 0 ? WS_HSCROLL : bar == 1 ? WS_VSCROLL : bar == 3 ? WS_HSCROLL | WS_VSCROLL : 0;
	intptr_t style = GetWindowLongA(hwnd, GWL_STYLE);
	SetWindowLongA(hwnd, GWL_STYLE, show ? style | bits : style & ~bits);
	return 1;
}

/* the trackbar messages that fill a RECT through lParam */
#define TBM_GETTHUMBRECT 0x0419
#define TBM_GETCHANNELRECT 0x041A

intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
	(void)hwnd; (void)wParam;
	if ((msg == TBM_GETTHUMBRECT || msg == TBM_GETCHANNELRECT) && lParam)
		*(RECT *)lParam = (RECT){ 0, 0, 0, 0 };
	return 0;
}

/* window properties (UTF-16 names) */
typedef struct Prop {
	struct Prop *next;
	void *hwnd;
	uint16_t *name;
	void *data;
} Prop;

static Prop *props;

static int same_name(const uint16_t *a, const uint16_t *b)
{
	while (*a && *a == *b)
		a++, b++;
	return *a == *b;
}

BOOL SetPropW(void *hwnd, const uint16_t *name, void *data)
{
	size_t n = 0;
	if (!name)
		return 0;
	for (Prop *p = props; p; p = p->next)
		if (p->hwnd == hwnd && same_name(p->name, name)) {
			p->data = data;
			return 1;
		}
	while (name[n])
		n++;
	Prop *p = calloc(1, sizeof *p);
	if (!p || !(p->name = malloc((n + 1) * sizeof *name))) {
		free(p);
		return 0;
	}
	memcpy(p->name, name, (n + 1) * sizeof *name);
	p->hwnd = hwnd;
	p->data = data;
	p->next = props;
	props = p;
	return 1;
}

void *RemovePropW(void *hwnd, const uint16_t *name)
{
	for (Prop **pp = &props; name && *pp; pp = &(*pp)->next)
		if ((*pp)->hwnd == hwnd && same_name((*pp)->name, name)) {
			Prop *p = *pp;
			void *data = p->data;
			*pp = p->next;
			free(p->name);
			free(p);
			return data;
		}
	return NULL;
}

/* ---- X11, Xcursor and libgdiplus, loaded on first use ---- */

typedef struct {
	uint32_t version;
	uint32_t size, width, height, xhot, yhot, delay;
	uint32_t *pixels;
} XcursorImage;

static void *(*XOpenDisplay)(const char *);
static int (*XDefaultScreen)(void *);
static int (*XDisplayWidth)(void *, int);
static int (*XDisplayHeight)(void *, int);
static int (*XGetGeometry)(void *, unsigned long, unsigned long *, int *, int *, unsigned *, unsigned *, unsigned *, unsigned *);
static int (*XSync)(void *, int);
static int (*XFlush)(void *);
static void *(*XSetErrorHandler)(int (*)(void *, void *));
static XcursorImage *(*XcursorImageCreate)(int, int);
static void (*XcursorImageDestroy)(XcursorImage *);
static unsigned long (*XcursorImageLoadCursor)(void *, const XcursorImage *);
static int (*GdipCreateFromXDrawable_linux)(unsigned long, void *, void **);
static int (*GdipDeleteGraphics)(void *);
static int (*GdipGetImageWidth)(void *, uint32_t *);
static int (*GdipGetImageHeight)(void *, uint32_t *);
static int (*GdipBitmapGetPixel)(void *, int, int, uint32_t *);
static int (*GdipCreateBitmapFromScan0)(int, int, int, int, void *, void **);
static int (*GdipDrawImageRectI)(void *, void *, int, int, int, int);
static int (*GdipDisposeImage)(void *);
static int (*GdipGetDC)(void *, void **);
static int (*GdipReleaseDC)(void *, void *);
static int (*GdipCreatePen1)(uint32_t, float, int, void **);
static int (*GdipDeletePen)(void *);
static int (*GdipDrawLineI)(void *, void *, int, int, int, int);
static int (*GdipSaveGraphics)(void *, unsigned *);
static int (*GdipRestoreGraphics)(void *, unsigned);
static int (*GdipResetWorldTransform)(void *);

#define SYM(lib, f) (*(void **)&f = dlsym(lib, #f))

/* the display of $DISPLAY, kept open: cursors made on it live as long as the connection */
static void *display(void)
{
	static int tried;
	static void *dpy;
	if (!tried) {
		tried = 1;
		void *x = dlopen("libX11.so.6", RTLD_NOW | RTLD_GLOBAL);
		if (x && SYM(x, XOpenDisplay) && SYM(x, XDefaultScreen) && SYM(x, XDisplayWidth) && SYM(x, XDisplayHeight)
			&& SYM(x, XGetGeometry) && SYM(x, XSync) && SYM(x, XFlush) && SYM(x, XSetErrorHandler))
			dpy = XOpenDisplay(NULL);
	}
	return dpy;
}

static int gdiplus(void)
{
	static void *lib;
	if (!lib && (lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL)) != NULL) {
		SYM(lib, GdipCreateFromXDrawable_linux); SYM(lib, GdipDeleteGraphics);
		SYM(lib, GdipGetImageWidth); SYM(lib, GdipGetImageHeight); SYM(lib, GdipBitmapGetPixel);
		SYM(lib, GdipCreateBitmapFromScan0); SYM(lib, GdipDrawImageRectI); SYM(lib, GdipDisposeImage);
		SYM(lib, GdipGetDC); SYM(lib, GdipReleaseDC); SYM(lib, GdipCreatePen1); SYM(lib, GdipDeletePen);
		SYM(lib, GdipDrawLineI); SYM(lib, GdipSaveGraphics); SYM(lib, GdipRestoreGraphics); SYM(lib, GdipResetWorldTransform);
	}
	return lib && GdipCreateFromXDrawable_linux && GdipDeleteGraphics && GdipGetImageWidth && GdipGetImageHeight && GdipBitmapGetPixel
		&& GdipCreateBitmapFromScan0 && GdipDrawImageRectI && GdipDisposeImage && GdipGetDC && GdipReleaseDC && GdipCreatePen1
		&& GdipDeletePen && GdipDrawLineI && GdipSaveGraphics && GdipRestoreGraphics && GdipResetWorldTransform;
}

static int x_failed;
static int trap(void *dpy, void *event) { (void)dpy; (void)event; x_failed = 1; return 0; }

/* the size of an X window; 0 when the handle is no window of this display */
static int window_size(void *dpy, void *hwnd, unsigned *w, unsigned *h)
{
	unsigned long root;
	int x, y;
	unsigned border, depth;
	x_failed = 0;
	XSync(dpy, 0);
	void *old = XSetErrorHandler(trap);
	int ok = XGetGeometry(dpy, (unsigned long)(uintptr_t)hwnd, &root, &x, &y, w, h, &border, &depth);
	XSync(dpy, 0);
	XSetErrorHandler(old);
	return ok && !x_failed;
}

/* ---- system metrics ---- */

enum { SM_CXSCREEN = 0, SM_CYSCREEN = 1, SM_CXVSCROLL = 2, SM_CYHSCROLL = 3, SM_CYCAPTION = 4,
	SM_CXBORDER = 5, SM_CYBORDER = 6, SM_CXSIZEFRAME = 32, SM_CYSIZEFRAME = 33, SM_CXPADDEDBORDER = 92 };

/* the metrics of a 96 dpi window frame; 0 for the others */
static int frame_metric(int index)
{
	switch (index) {
	case SM_CXVSCROLL: case SM_CYHSCROLL: return 17;
	case SM_CYCAPTION: return 23;
	case SM_CXBORDER: case SM_CYBORDER: return 1;
	case SM_CXSIZEFRAME: case SM_CYSIZEFRAME: case SM_CXPADDEDBORDER: return 4;
	default: return 0;
	}
}

int32_t GetSystemMetrics(int index)
{
	if (index == SM_CXSCREEN || index == SM_CYSCREEN) {
		void *dpy = display();
		if (!dpy)
			return index == SM_CXSCREEN ? 1024 : 768;
		int s = XDefaultScreen(dpy);
		return index == SM_CXSCREEN ? XDisplayWidth(dpy, s) : XDisplayHeight(dpy, s);
	}
	return frame_metric(index);
}

int32_t GetSystemMetricsForDpi(int index, uint32_t dpi)
{
	if (index == SM_CXSCREEN || index == SM_CYSCREEN)
		return GetSystemMetrics(index);
	return (int32_t)(((int64_t)frame_metric(index) * dpi + 48) / 96);
}

/* one monitor, the X screen: MonitorFromPoint answers it for points on it, and outside it
 * NULL (MONITOR_DEFAULTTONULL) or the same monitor (nearest / primary) */
#define PRIMARY_MONITOR ((void *)(intptr_t)1)

typedef struct { int32_t x, y; } POINT;

void *MonitorFromPoint(POINT pt, uint32_t flags)
{
	int on = pt.x >= 0 && pt.y >= 0 && pt.x < GetSystemMetrics(SM_CXSCREEN) && pt.y < GetSystemMetrics(SM_CYSCREEN);
	return on || flags != 0 ? PRIMARY_MONITOR : NULL;
}

/* device capabilities of a screen DC (GetDC in wgl.c): 96 dpi, as GetDpiForMonitor says */
enum { HORZRES = 8, VERTRES = 10, BITSPIXEL = 12, PLANES = 14, LOGPIXELSX = 88, LOGPIXELSY = 90 };

int32_t GetDeviceCaps(void *hdc, int index)
{
	(void)hdc;
	switch (index) {
	case HORZRES: return GetSystemMetrics(SM_CXSCREEN);
	case VERTRES: return GetSystemMetrics(SM_CYSCREEN);
	case BITSPIXEL: return 32;
	case PLANES: return 1;
	case LOGPIXELSX: case LOGPIXELSY: return 96;
	default: return 0;
	}
}

/* ---- painting ---- */

typedef struct {
	void *hdc;
	BOOL fErase;
	RECT rcPaint;
	BOOL fRestore, fIncUpdate;
	uint8_t rgbReserved[32];
} PAINTSTRUCT;

void *BeginPaint(void *hwnd, PAINTSTRUCT *ps)
{
	void *dpy = display(), *g = NULL;
	unsigned w, h;
	if (!ps)
		return NULL;
	ps->hdc = NULL;
	ps->fErase = 0;
	ps->rcPaint = (RECT){ 0, 0, 0, 0 };
	if (dpy && gdiplus() && window_size(dpy, hwnd, &w, &h)
		&& GdipCreateFromXDrawable_linux((unsigned long)(uintptr_t)hwnd, dpy, &g) == 0) {
		ps->hdc = g;
		ps->rcPaint = (RECT){ 0, 0, (int32_t)w, (int32_t)h };
	}
	return ps->hdc;
}

BOOL EndPaint(void *hwnd, const PAINTSTRUCT *ps)
{
	(void)hwnd;
	if (ps && ps->hdc && gdiplus()) {
		GdipDeleteGraphics(ps->hdc);
		XFlush(display());
	}
	return 1;
}

#define PixelFormat32bppRGB 0x00022009

/* a rendered frame on the window: the window's size of the bottom-left corner of the buffer
 * (width x height 32-bit pixels, rows from the bottom, as the WGL stand-in's OSMesa keeps them);
 * the part of a window larger than the buffer is left as it is */
int put_frame(void *hwnd, const uint32_t *pixels, int width, int height)
{
	void *dpy = display(), *g = NULL, *bmp = NULL;
	unsigned w, h, window_h;
	if (!dpy || !gdiplus() || !window_size(dpy, hwnd, &w, &window_h))
		return 0;
	w = w < (unsigned)width ? w : (unsigned)width;
	h = window_h < (unsigned)height ? window_h : (unsigned)height;
	uint32_t *rows = malloc((size_t)w * h * 4);
	if (!rows)
		return 0;
	for (unsigned y = 0; y < h; y++)
		memcpy(rows + (size_t)y * w, pixels + (size_t)(h - 1 - y) * width, (size_t)w * 4);
	int ok = GdipCreateFromXDrawable_linux((unsigned long)(uintptr_t)hwnd, dpy, &g) == 0;
	if (ok) {
		ok = GdipCreateBitmapFromScan0((int)w, (int)h, (int)w * 4, PixelFormat32bppRGB, rows, &bmp) == 0;
		if (ok) {
			GdipDrawImageRectI(g, bmp, 0, (int)(window_h - h), (int)w, (int)h);
			GdipDisposeImage(bmp);
		}
		GdipDeleteGraphics(g);
	}
	free(rows);
	XFlush(dpy);
	return ok;
}

/* a line in device pixels (no world transform, as on a Windows HDC) on the libgdiplus graphics
 * that is the HDC of Mono's Graphics.GetHdc: GdipGetDC gives the graphics itself and keeps it
 * busy (drawing on it fails) until GdipReleaseDC, so it is released for the line and taken again;
 * a graphics that GetHdc did not take is left as it is */
void put_line(void *g, int x1, int y1, int x2, int y2, uint32_t color, int width)
{
	void *pen, *hdc;
	unsigned state;
	if (!gdiplus() || GdipReleaseDC(g, g) != 0)
		return;
	/* COLORREF 0x00BBGGRR as opaque ARGB, the width in pixels (UnitPixel) */
	if (GdipCreatePen1(0xFF000000u | (color & 0xFF) << 16 | (color & 0xFF00) | (color >> 16 & 0xFF), (float)width, 2, &pen) == 0) {
		GdipSaveGraphics(g, &state);
		GdipResetWorldTransform(g);
		GdipDrawLineI(g, pen, x1, y1, x2, y2);
		GdipRestoreGraphics(g, state);
		GdipDeletePen(pen);
	}
	GdipGetDC(g, &hdc);
}

/* ---- icons and cursors ---- */

typedef struct {
	BOOL fIcon;
	int32_t xHotspot, yHotspot;
	void *hbmMask, *hbmColor;
} ICONINFO;

/* an icon's bitmap is the libgdiplus bitmap itself; its alpha is the mask */
BOOL GetIconInfo(void *hicon, ICONINFO *info)
{
	uint32_t w = 0, h = 0;
	if (!hicon || !info || !gdiplus() || GdipGetImageWidth(hicon, &w) != 0 || GdipGetImageHeight(hicon, &h) != 0)
		return 0;
	info->fIcon = 1;
	info->xHotspot = (int32_t)(w / 2);
	info->yHotspot = (int32_t)(h / 2);
	info->hbmMask = hicon;
	info->hbmColor = hicon;
	return 1;
}

void *CreateIconIndirect(const ICONINFO *info)
{
	static void *xc;
	void *dpy = display(), *bmp = info ? (info->hbmColor ? info->hbmColor : info->hbmMask) : NULL;
	uint32_t w = 0, h = 0;
	if (!xc && (xc = dlopen("libXcursor.so.1", RTLD_NOW)) != NULL) {
		SYM(xc, XcursorImageCreate); SYM(xc, XcursorImageDestroy); SYM(xc, XcursorImageLoadCursor);
	}
	if (!bmp || !dpy || !xc || !XcursorImageCreate || !XcursorImageDestroy || !XcursorImageLoadCursor || !gdiplus()
		|| GdipGetImageWidth(bmp, &w) != 0 || GdipGetImageHeight(bmp, &h) != 0 || w == 0 || h == 0)
		return NULL;
	XcursorImage *img = XcursorImageCreate((int)w, (int)h);
	if (!img)
		return NULL;
	img->xhot = info->xHotspot >= 0 && (uint32_t)info->xHotspot < w ? (uint32_t)info->xHotspot : 0;
	img->yhot = info->yHotspot >= 0 && (uint32_t)info->yHotspot < h ? (uint32_t)info->yHotspot : 0;
	for (uint32_t y = 0; y < h; y++)
		for (uint32_t x = 0; x < w; x++) {
			/* Xcursor takes premultiplied ARGB */
			uint32_t c = 0, a;
			GdipBitmapGetPixel(bmp, (int)x, (int)y, &c);
			a = c >> 24;
			img->pixels[y * w + x] = a << 24 | ((c >> 16 & 255) * a / 255) << 16 | ((c >> 8 & 255) * a / 255) << 8 | (c & 255) * a / 255;
		}
	unsigned long cursor = XcursorImageLoadCursor(dpy, img);
	XcursorImageDestroy(img);
	XFlush(dpy);
	return (void *)(uintptr_t)cursor;
}
