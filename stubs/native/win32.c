/*
 * Stand-in for the Win32 calls of the program (kernel32, user32, gdi32, SHCore, ole32, oleaut32,
 * msvcrt _finite) that no Linux library answers. It is reached only through the dllmap entries of
 * the parts' .dll.config files, so Mono's own libraries are not shadowed.
 *  - real where small: memory (RtlZero/RtlMove/RtlFillMemory, Global/Local alloc), files (CreateFileW,
 *    ReadFile, SetFilePointer, CloseHandle), private profile (.ini) strings, LoadLibrary via dlopen,
 *    MultiByteToWideChar, BSTRs, Sleep, _finite;
 *  - MoveToEx / LineTo draw in the selected pen (wgl.c) with libgdiplus on the graphics behind
 *    the HDC of Mono's Graphics.GetHdc (user32.c's put_line), R2_MERGEPEN as a plain copy; in the
 *    XOR / NOT raster modes (R2_NOT, R2_XORPEN, R2_NOTXORPEN) they draw nothing, as a plain draw
 *    cannot erase a rubber band drawn twice;
 *  - plain: other GDI drawing on window device contexts (regions, SetPixel, FillRect,
 *    MoveWindow) does nothing and reports success; window subclassing hooks nothing; the screen
 *    is 96 dpi; COM creation fails.
 * The device contexts, bitmaps and fonts of the 3D view are in wgl.c; window longs, system
 * metrics, painting, icons and cursors in user32.c.
 * Strings: "A" functions and default-marshalled strings are UTF-8 here, "W" ones UTF-16.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/sysinfo.h>
#include <unistd.h>

typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef uint16_t WCHAR;

/* ---- strings ---- */

static char *utf8_of(const WCHAR *s)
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
			*o++ = (char)c;
		} else if (c < 0x800) {
			*o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 63));
		} else {
			*o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 63)); *o++ = (char)(0x80 | (c & 63));
		}
	}
	*o = 0;
	return out;
}

/* a UTF-16 path as a Linux one (for wgl.c's TIFFOpenW) */
static char *path_of(const char *p);
char *wgl_utf8_of(const WCHAR *s)
{
	char *u = utf8_of(s), *p = path_of(u);
	free(u);
	return p;
}

/* UTF-8 to UTF-16; writes at most cap units (no terminator added), returns the count needed */
static int utf16_of(const char *s, int len, WCHAR *out, int cap)
{
	int n = 0;
	for (int i = 0; i < len;) {
		uint32_t c = (unsigned char)s[i];
		int k = c < 0x80 ? 1 : c < 0xE0 ? 2 : c < 0xF0 ? 3 : 4;
		if (k > 1)
			c &= 0x3F >> (k - 1);
		for (int j = 1; j < k && i + j < len; j++)
			c = c << 6 | ((unsigned char)s[i + j] & 63);
		i += k;
		if (c >= 0x10000) {
			if (out && n + 1 < cap) { out[n] = (WCHAR)(0xD800 + ((c - 0x10000) >> 10)); out[n + 1] = (WCHAR)(0xDC00 + (c & 0x3FF)); }
			n += 2;
		} else {
			if (out && n < cap) out[n] = (WCHAR)c;
			n++;
		}
	}
	return n;
}

/* a Windows path as a Linux one: "\" becomes "/" */
static char *path_of(const char *p)
{
	char *s = p ? strdup(p) : NULL;
	for (char *c = s; c && *c; c++)
		if (*c == '\\')
			*c = '/';
	return s;
}

int MultiByteToWideChar(uint32_t codePage, DWORD flags, const char *src, int cb, WCHAR *dst, int cch)
{
	(void)codePage; (void)flags;
	if (!src)
		return 0;
	int len = cb < 0 ? (int)strlen(src) + 1 : cb;
	int need = utf16_of(src, len, dst, cch);
	return cch == 0 ? need : need > cch ? 0 : need;
}

/* ---- memory ---- */

void RtlZeroMemory(void *d, size_t n) { memset(d, 0, n); }
void RtlMoveMemory(void *d, const void *s, uint32_t n) { memmove(d, s, n); }
void RtlFillMemory(void *d, int32_t n, uint8_t fill) { memset(d, fill, (size_t)n); }

#define GMEM_ZEROINIT 0x40
void *GlobalAlloc(uint32_t flags, size_t n) { return flags & GMEM_ZEROINIT ? calloc(1, n ? n : 1) : malloc(n ? n : 1); }
void *GlobalFree(void *h) { free(h); return NULL; }
void *GlobalLock(void *h) { return h; }
BOOL GlobalUnlock(void *h) { (void)h; return 0; }
void *LocalAlloc(uint32_t flags, size_t n) { return GlobalAlloc(flags, n); }
void *LocalFree(void *h) { free(h); return NULL; }

/* MEMORYSTATUS with 64-bit SIZE_T fields */
typedef struct {
	DWORD dwLength, dwMemoryLoad;
	uint64_t dwTotalPhys, dwAvailPhys, dwTotalPageFile, dwAvailPageFile, dwTotalVirtual, dwAvailVirtual;
} MEMORYSTATUS;

void GlobalMemoryStatus(MEMORYSTATUS *m)
{
	struct sysinfo si;
	if (!m || sysinfo(&si) != 0)
		return;
	m->dwLength = sizeof *m;
	m->dwTotalPhys = (uint64_t)si.totalram * si.mem_unit;
	m->dwAvailPhys = (uint64_t)si.freeram * si.mem_unit;
	m->dwMemoryLoad = m->dwTotalPhys ? (DWORD)(100 - m->dwAvailPhys * 100 / m->dwTotalPhys) : 0;
	m->dwTotalPageFile = m->dwTotalPhys + (uint64_t)si.totalswap * si.mem_unit;
	m->dwAvailPageFile = m->dwAvailPhys + (uint64_t)si.freeswap * si.mem_unit;
	m->dwTotalVirtual = m->dwTotalPageFile;
	m->dwAvailVirtual = m->dwAvailPageFile;
}

void Sleep(DWORD ms) { usleep((useconds_t)ms * 1000); }
int _finite(double d) { return isfinite(d); }

/* ---- libraries ---- */

void *LoadLibrary(const char *name)
{
	void *h = name ? dlopen(name, RTLD_LAZY) : NULL;
	if (!h && name) {
		char so[4096];
		size_t n = strlen(name);
		snprintf(so, sizeof so, "lib%.*s.so", (int)(n > 4 && strcasecmp(name + n - 4, ".dll") == 0 ? n - 4 : n), name);
		h = dlopen(so, RTLD_LAZY);
	}
	return h;
}

void *LoadLibraryA(const char *name) { return LoadLibrary(name); }
BOOL FreeLibrary(void *h) { return h && dlclose(h) == 0; }
void *GetProcAddress(void *h, const char *name) { return h ? dlsym(h, name) : NULL; }

/* ---- files ---- */

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define GENERIC_WRITE 0x40000000u
enum { CREATE_NEW = 1, CREATE_ALWAYS, OPEN_EXISTING, OPEN_ALWAYS, TRUNCATE_EXISTING };

void *CreateFileW(const WCHAR *name, DWORD access, DWORD share, void *security, DWORD disposition, DWORD flags, void *tmpl)
{
	(void)share; (void)security; (void)flags; (void)tmpl;
	char *u = utf8_of(name), *p = path_of(u);
	free(u);
	if (!p)
		return INVALID_HANDLE_VALUE;
	int o = access & GENERIC_WRITE ? O_RDWR : O_RDONLY;
	switch (disposition) {
	case CREATE_NEW: o |= O_CREAT | O_EXCL; break;
	case CREATE_ALWAYS: o |= O_CREAT | O_TRUNC; break;
	case OPEN_ALWAYS: o |= O_CREAT; break;
	case TRUNCATE_EXISTING: o |= O_TRUNC; break;
	default: break;
	}
	int fd = open(p, o, 0644);
	free(p);
	return fd < 0 ? INVALID_HANDLE_VALUE : (void *)(intptr_t)(fd + 1);
}

static int fd_of(void *h) { return (int)(intptr_t)h - 1; }

BOOL ReadFile(void *h, void *buf, DWORD n, DWORD *read_, void *overlapped)
{
	(void)overlapped;
	ssize_t r = read(fd_of(h), buf, n);
	if (read_)
		*read_ = r > 0 ? (DWORD)r : 0;
	return r >= 0;
}

DWORD SetFilePointer(void *h, int32_t lo, int32_t *hi, DWORD method)
{
	off_t off = hi ? (off_t)((uint64_t)(uint32_t)*hi << 32 | (uint32_t)lo) : lo;
	off_t r = lseek(fd_of(h), off, method == 1 ? SEEK_CUR : method == 2 ? SEEK_END : SEEK_SET);
	if (r < 0)
		return 0xFFFFFFFFu;
	if (hi)
		*hi = (int32_t)((uint64_t)r >> 32);
	return (DWORD)r;
}

BOOL CloseHandle(void *h) { return close(fd_of(h)) == 0; }

/* ---- private profile (.ini) strings ---- */

static char *read_all(const char *path)
{
	FILE *f = fopen(path, "rb");
	if (!f)
		return NULL;
	fseek(f, 0, SEEK_END);
	long n = ftell(f);
	fseek(f, 0, SEEK_SET);
	char *s = malloc((size_t)(n > 0 ? n : 0) + 1);
	if (s) {
		size_t got = fread(s, 1, (size_t)(n > 0 ? n : 0), f);
		s[got] = 0;
	}
	fclose(f);
	return s;
}

static char *trim(char *s, char *end)
{
	while (s < end && isspace((unsigned char)*s))
		s++;
	while (end > s && isspace((unsigned char)end[-1]))
		end--;
	*end = 0;
	return s;
}

/*
 * Finds key in [section] of text; gives the value's span, or where the section's last line ends
 * (*at, -1 when the section is missing). Returns 1 when the key is there.
 */
static int ini_find(char *text, const char *section, const char *key, char **val, char **vend, char **lstart, char **lend, char **at)
{
	int in = 0;
	*at = NULL;
	for (char *line = text; line && *line;) {
		char *nl = strchr(line, '\n');
		char *end = nl ? nl : line + strlen(line);
		char *next = nl ? nl + 1 : NULL;
		char *s = line;
		while (s < end && isspace((unsigned char)*s))
			s++;
		if (s < end && *s == '[') {
			char *close = memchr(s, ']', (size_t)(end - s));
			if (close) {
				size_t n = (size_t)(close - s - 1);
				in = strlen(section) == n && strncasecmp(s + 1, section, n) == 0;
				if (in)
					*at = next ? next : end;
			}
		} else if (in) {
			char *eq = memchr(s, '=', (size_t)(end - s));
			if (s < end && *s != ';')
				*at = next ? next : end;
			if (eq) {
				char *k = s, *ke = eq;
				while (ke > k && isspace((unsigned char)ke[-1]))
					ke--;
				if (strlen(key) == (size_t)(ke - k) && strncasecmp(k, key, (size_t)(ke - k)) == 0) {
					*val = eq + 1;
					*vend = end > eq + 1 && end[-1] == '\r' ? end - 1 : end;
					*lstart = line;
					*lend = next ? next : end;
					return 1;
				}
			}
		}
		line = next;
	}
	return 0;
}

/* the value (or def) as UTF-8 text; NULL section or key lists are not kept */
static char *profile_get(const char *section, const char *key, const char *def, const char *file)
{
	char *p = path_of(file), *text = p ? read_all(p) : NULL, *val, *vend, *ls, *le, *at, *out;
	free(p);
	if (text && section && key && ini_find(text, section, key, &val, &vend, &ls, &le, &at)) {
		char save = *vend;
		*vend = 0;
		char *v = trim(val, vend);
		size_t n = strlen(v);
		if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) {
			v[n - 1] = 0;
			v++;
		}
		out = strdup(v);
		(void)save;
	} else {
		out = strdup(def ? def : "");
		char *e = out + strlen(out);
		while (e > out && e[-1] == ' ')
			*--e = 0;
	}
	free(text);
	return out;
}

DWORD GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, DWORD size, const char *file)
{
	char *v = profile_get(section, key, def, file);
	DWORD n = 0;
	if (v && buf && size) {
		n = (DWORD)strlen(v);
		if (n >= size)
			n = size - 1;
		memcpy(buf, v, n);
		buf[n] = 0;
	}
	free(v);
	return n;
}

DWORD GetPrivateProfileStringW(const WCHAR *section, const WCHAR *key, const WCHAR *def, WCHAR *buf, DWORD size, const WCHAR *file)
{
	char *s = section ? utf8_of(section) : NULL, *k = key ? utf8_of(key) : NULL, *d = def ? utf8_of(def) : NULL, *f = utf8_of(file);
	char *v = profile_get(s, k, d, f);
	DWORD n = 0;
	if (v && buf && size) {
		n = (DWORD)utf16_of(v, (int)strlen(v), buf, (int)size - 1);
		if (n >= size)
			n = size - 1;
		buf[n] = 0;
	}
	free(s); free(k); free(d); free(f); free(v);
	return n;
}

/* sets key=value in [section] (NULL value deletes the key), creating section and file as needed */
BOOL WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	if (!section || !key)
		return 0;
	char *p = path_of(file);
	if (!p)
		return 0;
	char *text = read_all(p), *val, *vend, *ls, *le, *at;
	if (!text)
		text = strdup("");
	size_t n = strlen(text), extra = strlen(section) + strlen(key) + (value ? strlen(value) : 0) + 16;
	char *out = malloc(n + extra);
	if (!out) {
		free(text);
		free(p);
		return 0;
	}
	if (ini_find(text, section, key, &val, &vend, &ls, &le, &at)) {
		if (value)
			sprintf(out, "%.*s%s=%s%s", (int)(ls - text), text, key, value, vend);
		else
			sprintf(out, "%.*s%s", (int)(ls - text), text, le);
	} else if (!value) {
		strcpy(out, text);
	} else if (at) {
		int nl = at > text && at[-1] != '\n';
		sprintf(out, "%.*s%s%s=%s\r\n%s", (int)(at - text), text, nl ? "\r\n" : "", key, value, at);
	} else {
		int nl = n > 0 && text[n - 1] != '\n';
		sprintf(out, "%s%s[%s]\r\n%s=%s\r\n", text, nl ? "\r\n" : "", section, key, value);
	}
	FILE *f = fopen(p, "wb");
	BOOL ok = f && fputs(out, f) >= 0;
	if (f)
		ok = fclose(f) == 0 && ok;
	free(out);
	free(text);
	free(p);
	return ok;
}

/* ---- window drawing: plain ---- */

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;

static int rop2 = 13; /* R2_COPYPEN */
static POINT at;      /* MoveToEx's position */
int SetROP2(void *hdc, int mode) { (void)hdc; int old = rop2; rop2 = mode; return old; }
int GetROP2(void *hdc) { (void)hdc; return rop2; }
BOOL MoveToEx(void *hdc, int x, int y, POINT *old) { (void)hdc; if (old) *old = at; at = (POINT){ x, y }; return 1; }

void gdi_line(void *hdc, int x1, int y1, int x2, int y2);
BOOL LineTo(void *hdc, int x, int y)
{
	/* R2_NOT, R2_XORPEN, R2_NOTXORPEN: nothing (see the top) */
	if (rop2 != 6 && rop2 != 7 && rop2 != 10)
		gdi_line(hdc, at.x, at.y, x, y);
	at = (POINT){ x, y };
	return 1;
}
int SetPixel(void *hdc, int x, int y, int color) { (void)hdc; (void)x; (void)y; return color; }
int FillRect(void *hdc, const RECT *r, void *brush) { (void)hdc; (void)r; (void)brush; return 1; }
int SelectClipRgn(void *hdc, void *rgn) { (void)hdc; return rgn ? 2 : 1; /* SIMPLEREGION / NULLREGION */ }
BOOL MoveWindow(void *hwnd, int x, int y, int w, int h, BOOL repaint) { (void)hwnd; (void)x; (void)y; (void)w; (void)h; (void)repaint; return 1; }

/* window subclassing: Mono's window handles have no Win32 window procedure, so nothing is hooked
 * (SetWindowLongA, in user32.c, only keeps the value) and no message is passed on */
intptr_t CallWindowProcA(void *proc, void *hwnd, int msg, intptr_t wParam, intptr_t lParam) { (void)proc; (void)hwnd; (void)msg; (void)wParam; (void)lParam; return 0; }

/* regions are handles that are only created and deleted (see wgl.c for the object list and pens) */
void *gdi_new_object(int kind);
void *CreateRectRgn(int l, int t, int r, int b) { (void)l; (void)t; (void)r; (void)b; return gdi_new_object(4); }

/* SHCore: a 96 dpi screen */
int32_t GetDpiForMonitor(void *monitor, int type, uint32_t *dpiX, uint32_t *dpiY)
{
	(void)monitor; (void)type;
	if (dpiX) *dpiX = 96;
	if (dpiY) *dpiY = 96;
	return 0;
}

/* ---- COM: no class is registered here ---- */

int32_t CoCreateInstance(const void *clsid, void *outer, DWORD ctx, const void *iid, void **ppv)
{
	(void)clsid; (void)outer; (void)ctx; (void)iid;
	if (ppv)
		*ppv = NULL;
	return (int32_t)0x80040154; /* REGDB_E_CLASSNOTREG */
}

/* BSTR: length in bytes before the characters, two zero bytes after them */
WCHAR *SysAllocStringLen(const WCHAR *s, uint32_t len)
{
	uint32_t *b = malloc(4 + (size_t)len * 2 + 2);
	if (!b)
		return NULL;
	*b = len * 2;
	WCHAR *str = (WCHAR *)(b + 1);
	if (s)
		memcpy(str, s, (size_t)len * 2);
	else
		memset(str, 0, (size_t)len * 2);
	str[len] = 0;
	return str;
}

void SysFreeString(WCHAR *s) { if (s) free((uint32_t *)s - 1); }
void VariantInit(void *v) { if (v) *(uint16_t *)v = 0; /* VT_EMPTY */ }
