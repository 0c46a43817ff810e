/*
 * Stand-in for VSMath.dll (006 LinearFunction.cs / QuadraticFunction.cs, 013 VsmStatistics.cs):
 * evaluation and least-squares fitting of y = A + B x (+ C x^2), and the statistics of a set of
 * values (variance over all values). Real work: these are small.
 */
#include <math.h>
#include <stdint.h>
#include <string.h>

typedef int32_t BOOL;

#pragma pack(push, 1)
typedef struct { double A, B, C, D, E; } VsmCoefficient;
typedef struct { double X, Y; } VsPointD;
typedef struct { double Min, Max, Total, Average, Variance, StandardDeviation; } VsmStatistics;
#pragma pack(pop)

/* VsiEquationTypes (006): the fitted degree of each type */
enum { VsiEquationLinearFunction = 4, VsiEquationQuadraticFunction = 5 };

BOOL VsmCalcLinearFunction(const VsmCoefficient *c, double x, double *result)
{
	*result = c->A + c->B * x;
	return isfinite(*result);
}

BOOL VsmCalcQuadraticFunction(const VsmCoefficient *c, double x, double *result)
{
	*result = c->A + c->B * x + c->C * x * x;
	return isfinite(*result);
}

/* Least squares through the normal equations, solved by Gaussian elimination with pivoting. */
BOOL VsmCalcApproxEquation(int32_t type, const VsPointD *p, int32_t count, VsmCoefficient *c)
{
	int n = type == VsiEquationQuadraticFunction ? 3 : 2;
	double m[3][4] = { { 0 } };
	memset(c, 0, sizeof *c);
	if (!p || count < n)
		return 0;
	for (int32_t k = 0; k < count; k++) {
		double pw[5] = { 1, p[k].X, p[k].X * p[k].X, p[k].X * p[k].X * p[k].X, p[k].X * p[k].X * p[k].X * p[k].X };
		for (int i = 0; i < n; i++) {
			for (int j = 0; j < n; j++)
				m[i][j] += pw[i + j];
			m[i][n] += pw[i] * p[k].Y;
		}
	}
	for (int i = 0; i < n; i++) {
		int best = i;
		for (int r = i + 1; r < n; r++)
			if (fabs(m[r][i]) > fabs(m[best][i]))
				best = r;
		if (fabs(m[best][i]) < 1e-300)
			return 0;
		for (int j = 0; j <= n; j++) {
			double t = m[i][j]; m[i][j] = m[best][j]; m[best][j] = t;
		}
		for (int r = 0; r < n; r++) {
			if (r == i)
				continue;
			double f = m[r][i] / m[i][i];
			for (int j = i; j <= n; j++)
				m[r][j] -= f * m[i][j];
		}
	}
	double *out[3] = { &c->A, &c->B, &c->C };
	for (int i = 0; i < n; i++)
		*out[i] = m[i][n] / m[i][i];
	return 1;
}

static void statistics(const double *d, int32_t count, VsmStatistics *s, int single)
{
	memset(s, 0, sizeof *s);
	if (!d || count <= 0)
		return;
	s->Min = s->Max = d[0];
	for (int32_t i = 0; i < count; i++) {
		double v = single ? (float)d[i] : d[i];
		if (v < s->Min) s->Min = v;
		if (v > s->Max) s->Max = v;
		s->Total += v;
	}
	s->Average = s->Total / count;
	for (int32_t i = 0; i < count; i++) {
		double v = (single ? (float)d[i] : d[i]) - s->Average;
		s->Variance += v * v;
	}
	s->Variance /= count;
	s->StandardDeviation = sqrt(s->Variance);
}

void VsmCalcStatisticsPD(const double *d, int32_t count, VsmStatistics *s) { statistics(d, count, s, 0); }
void VsmCalcStatisticsSD(const double *d, int32_t count, VsmStatistics *s) { statistics(d, count, s, 1); }
