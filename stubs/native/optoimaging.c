/*
 * Stand-in for OptoImaging.dll, the data-process filters of the light-section (OptoComb) edit
 * jobs (004 Edit/OptoCombFilter, Edit/OptoCombCurvedSurfaceCorrection). Real work on the data
 * handed in:
 *   h  heights, float[ysize][xsize] (row after row), edited in place;
 *   r  reflected light intensity, float[ysize][xsize]; r <= 0 marks a pixel without a valid height.
 * A pixel is valid when r > 0, its height is finite and, where a range is given, it lies in
 * [lowerBound, lowerBound + lambda] (the callers pass BoundaryBottom and BoundaryTop - BoundaryBottom).
 * Results: 0 or a count >= 0 on success, -1 when memory runs out.
 */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define IDX(x, y) ((size_t)(y) * (size_t)xsize + (size_t)(x))

static int valid(const float *h, const float *r, size_t i, float lambda, float lowerBound)
{
	return r[i] > 0 && isfinite(h[i]) && h[i] >= lowerBound && h[i] <= lowerBound + lambda;
}

static float *gauss_kernel(float sigma, int *radius)
{
	if (!(sigma > 0) || !isfinite(sigma))
		sigma = 0;
	int rad = (int)ceilf(3 * sigma);
	if (rad > 1000)
		rad = 1000;
	float *k = malloc(sizeof(float) * (size_t)(2 * rad + 1));
	if (!k)
		return NULL;
	for (int i = -rad; i <= rad; i++)
		k[i + rad] = sigma > 0 ? expf(-(float)(i * i) / (2 * sigma * sigma)) : 1;
	*radius = rad;
	return k;
}

/*
 * Gaussian smoothing of the valid heights, weighted over valid neighbours only (normalised
 * convolution, separable in x and y). A smoothed height that leaves the range makes the
 * pixel invalid (r = 0). Invalid pixels are left as they are.
 */
int OptoImaging_GaussianC(float *h, float *r, int xsize, int ysize, float sigma_x, float sigma_y, float lambda, float lowerBound)
{
	if (!h || !r || xsize <= 0 || ysize <= 0)
		return -1;
	size_t n = (size_t)xsize * (size_t)ysize;
	int rx, ry;
	float *kx = gauss_kernel(sigma_x, &rx), *ky = gauss_kernel(sigma_y, &ry);
	float *num = malloc(n * sizeof(float)), *den = malloc(n * sizeof(float));
	unsigned char *ok = malloc(n);
	if (!kx || !ky || !num || !den || !ok) {
		free(kx); free(ky); free(num); free(den); free(ok);
		return -1;
	}
	for (size_t i = 0; i < n; i++)
		ok[i] = (unsigned char)valid(h, r, i, lambda, lowerBound);
	for (int y = 0; y < ysize; y++)
		for (int x = 0; x < xsize; x++) {
			double s = 0, w = 0;
			for (int k = -rx; k <= rx; k++) {
				int xx = x + k;
				if (xx < 0 || xx >= xsize || !ok[IDX(xx, y)])
					continue;
				s += kx[k + rx] * h[IDX(xx, y)];
				w += kx[k + rx];
			}
			num[IDX(x, y)] = (float)s;
			den[IDX(x, y)] = (float)w;
		}
	for (int y = 0; y < ysize; y++)
		for (int x = 0; x < xsize; x++) {
			size_t i = IDX(x, y);
			if (!ok[i])
				continue;
			double s = 0, w = 0;
			for (int k = -ry; k <= ry; k++) {
				int yy = y + k;
				if (yy < 0 || yy >= ysize)
					continue;
				s += ky[k + ry] * num[IDX(x, yy)];
				w += ky[k + ry] * den[IDX(x, yy)];
			}
			h[i] = (float)(s / w);
			if (!(h[i] >= lowerBound && h[i] <= lowerBound + lambda))
				r[i] = 0;
		}
	free(kx); free(ky); free(num); free(den); free(ok);
	return 0;
}

static int cmp_float(const void *a, const void *b)
{
	float x = *(const float *)a, y = *(const float *)b;
	return x < y ? -1 : x > y;
}

/*
 * Invalid-value removal: every invalid pixel whose k_x by k_y window holds at least vdmin valid
 * pixels gets the mean (or median) height and mean intensity of them and becomes valid. The
 * validity seen is that from before the pass, so each pass fills one more ring; the result is
 * the number of pixels filled (0 when nothing more can be filled).
 */
static int partial(float *h, float *r, int xsize, int ysize, int k_x, int k_y, int vdmin, float lambda, float lowerBound, int median)
{
	if (!h || !r || xsize <= 0 || ysize <= 0)
		return -1;
	size_t n = (size_t)xsize * (size_t)ysize;
	int hx = (k_x > 1 ? k_x : 1) / 2, hy = (k_y > 1 ? k_y : 1) / 2;
	unsigned char *ok = malloc(n);
	float *nh = malloc(n * sizeof(float)), *nr = malloc(n * sizeof(float));
	float *buf = malloc(sizeof(float) * (size_t)(2 * hx + 1) * (size_t)(2 * hy + 1));
	if (!ok || !nh || !nr || !buf) {
		free(ok); free(nh); free(nr); free(buf);
		return -1;
	}
	for (size_t i = 0; i < n; i++)
		ok[i] = (unsigned char)valid(h, r, i, lambda, lowerBound);
	memcpy(nh, h, n * sizeof(float));
	memcpy(nr, r, n * sizeof(float));
	int filled = 0;
	for (int y = 0; y < ysize; y++)
		for (int x = 0; x < xsize; x++) {
			if (ok[IDX(x, y)])
				continue;
			int count = 0;
			double sh = 0, sr = 0;
			for (int yy = y - hy; yy <= y + hy; yy++)
				for (int xx = x - hx; xx <= x + hx; xx++) {
					if (xx < 0 || yy < 0 || xx >= xsize || yy >= ysize || !ok[IDX(xx, yy)])
						continue;
					buf[count++] = h[IDX(xx, yy)];
					sh += h[IDX(xx, yy)];
					sr += r[IDX(xx, yy)];
				}
			if (count == 0 || count < vdmin)
				continue;
			if (median) {
				qsort(buf, (size_t)count, sizeof(float), cmp_float);
				nh[IDX(x, y)] = count % 2 ? buf[count / 2] : (buf[count / 2 - 1] + buf[count / 2]) / 2;
			} else {
				nh[IDX(x, y)] = (float)(sh / count);
			}
			nr[IDX(x, y)] = (float)(sr / count);
			filled++;
		}
	memcpy(h, nh, n * sizeof(float));
	memcpy(r, nr, n * sizeof(float));
	free(ok); free(nh); free(nr); free(buf);
	return filled;
}

int OptoImaging_PartialMean(float *h, float *r, int xsize, int ysize, int k_x, int k_y, int vdmin, float lambda, float lowerBound)
{
	return partial(h, r, xsize, ysize, k_x, k_y, vdmin, lambda, lowerBound, 0);
}

int OptoImaging_PartialMedian(float *h, float *r, int xsize, int ysize, int k_x, int k_y, int vdmin, float lambda, float lowerBound)
{
	return partial(h, r, xsize, ysize, k_x, k_y, vdmin, lambda, lowerBound, 1);
}

/*
 * Local deviation filter: a valid pixel whose height is further than fSig standard deviations
 * from the mean of the other valid pixels of its kX by kY window (when they are at least vdMin)
 * becomes invalid (r = 0). Returns the number of pixels made invalid.
 */
int OptoImaging_DeviationFilter(float *h, float *r, int xSize, int ySize, int kX, int kY, int vdMin, float fSig)
{
	int xsize = xSize;
	if (!h || !r || xSize <= 0 || ySize <= 0)
		return -1;
	size_t n = (size_t)xSize * (size_t)ySize;
	int hx = (kX > 1 ? kX : 1) / 2, hy = (kY > 1 ? kY : 1) / 2;
	unsigned char *ok = malloc(n);
	if (!ok)
		return -1;
	for (size_t i = 0; i < n; i++)
		ok[i] = r[i] > 0 && isfinite(h[i]);
	int removed = 0;
	for (int y = 0; y < ySize; y++)
		for (int x = 0; x < xSize; x++) {
			if (!ok[IDX(x, y)])
				continue;
			int count = 0;
			double s = 0, s2 = 0;
			for (int yy = y - hy; yy <= y + hy; yy++)
				for (int xx = x - hx; xx <= x + hx; xx++) {
					if (xx < 0 || yy < 0 || xx >= xSize || yy >= ySize || (xx == x && yy == y) || !ok[IDX(xx, yy)])
						continue;
					double v = h[IDX(xx, yy)];
					s += v;
					s2 += v * v;
					count++;
				}
			if (count == 0 || count < vdMin)
				continue;
			double mean = s / count, var = s2 / count - mean * mean;
			double sd = var > 0 ? sqrt(var) : 0;
			if (fabs(h[IDX(x, y)] - mean) > fSig * sd) {
				r[IDX(x, y)] = 0;
				removed++;
			}
		}
	free(ok);
	return removed;
}

/* Reflection intensity range: pixels whose intensity is outside [lowerLimit, upperLimit] become invalid. */
int OptoImaging_RefRangeFilter(float *h, float *r, int xSize, int ySize, float lowerLimit, float upperLimit)
{
	(void)h;
	if (!r || xSize <= 0 || ySize <= 0)
		return -1;
	int removed = 0;
	for (size_t i = 0; i < (size_t)xSize * (size_t)ySize; i++)
		if (r[i] > 0 && (r[i] < lowerLimit || r[i] > upperLimit)) {
			r[i] = 0;
			removed++;
		}
	return removed;
}

/*
 * Curved-surface correction: the polynomial surface of the given order in the calibrated x, y
 * (order 1 a plane) is fitted by least squares to the finite heights where roi is 1, then taken
 * off every finite height. Returns 0, -1 when memory runs out, 1 when too few points or a
 * singular fit.
 */
int OptoImaging_SurfaceFitting(float *h, const int32_t *roi, int xsize, int ysize, float dx, float dy, int order)
{
	if (!h || !roi || xsize <= 0 || ysize <= 0 || order < 0 || order > 10)
		return 1;
	int terms = (order + 1) * (order + 2) / 2;
	double *m = calloc((size_t)terms * (size_t)(terms + 1), sizeof(double));
	double *t = malloc(sizeof(double) * (size_t)terms), *px = malloc(sizeof(double) * (size_t)(order + 1)), *py = malloc(sizeof(double) * (size_t)(order + 1));
	if (!m || !t || !px || !py) {
		free(m); free(t); free(px); free(py);
		return -1;
	}
	if (!(dx > 0)) dx = 1;
	if (!(dy > 0)) dy = 1;
	/* calibrated coordinates, centred and scaled to about -1..1 to keep the equations well conditioned */
	double cx = (xsize - 1) * dx / 2.0, cy = (ysize - 1) * dy / 2.0;
	double scale = fmax(cx, cy) > 0 ? fmax(cx, cy) : 1;
#define TERMS(x, y) do { \
		px[0] = py[0] = 1; \
		for (int k = 1; k <= order; k++) { px[k] = px[k - 1] * (((x) * dx - cx) / scale); py[k] = py[k - 1] * (((y) * dy - cy) / scale); } \
		int q = 0; \
		for (int d = 0; d <= order; d++) for (int j = 0; j <= d; j++) t[q++] = px[d - j] * py[j]; \
	} while (0)
	long used = 0;
	for (int y = 0; y < ysize; y++)
		for (int x = 0; x < xsize; x++) {
			float v = h[IDX(x, y)];
			if (roi[IDX(x, y)] != 1 || !isfinite(v))
				continue;
			TERMS(x, y);
			for (int i = 0; i < terms; i++) {
				for (int j = 0; j < terms; j++)
					m[i * (terms + 1) + j] += t[i] * t[j];
				m[i * (terms + 1) + terms] += t[i] * v;
			}
			used++;
		}
	int result = used < terms ? 1 : 0;
	for (int i = 0; result == 0 && i < terms; i++) {
		int best = i;
		for (int k = i + 1; k < terms; k++)
			if (fabs(m[k * (terms + 1) + i]) > fabs(m[best * (terms + 1) + i]))
				best = k;
		if (fabs(m[best * (terms + 1) + i]) < 1e-12) {
			result = 1;
			break;
		}
		for (int j = 0; j <= terms; j++) {
			double s = m[i * (terms + 1) + j]; m[i * (terms + 1) + j] = m[best * (terms + 1) + j]; m[best * (terms + 1) + j] = s;
		}
		for (int k = 0; k < terms; k++) {
			if (k == i)
				continue;
			double f = m[k * (terms + 1) + i] / m[i * (terms + 1) + i];
			for (int j = i; j <= terms; j++)
				m[k * (terms + 1) + j] -= f * m[i * (terms + 1) + j];
		}
	}
	if (result == 0)
		for (int y = 0; y < ysize; y++)
			for (int x = 0; x < xsize; x++) {
				if (!isfinite(h[IDX(x, y)]))
					continue;
				TERMS(x, y);
				double s = 0;
				for (int i = 0; i < terms; i++)
					s += t[i] * m[i * (terms + 1) + terms] / m[i * (terms + 1) + i];
				h[IDX(x, y)] -= (float)s;
			}
#undef TERMS
	free(m); free(t); free(px); free(py);
	return result;
}
