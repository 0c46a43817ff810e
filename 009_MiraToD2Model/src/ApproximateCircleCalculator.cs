/*
 * Fits a circle to points by least squares, writing it as x² + y² = a·x + b·y + c so that the fit
 * becomes a 3×3 linear system. LeastSQMforArc runs the steps in a fixed order. BaseMatrix fills
 * the sums into tBB and tBA, InverseMatrix3D inverts tBB into inv, and MultipleMatrix3D puts
 * inv·tBA into res. These arrays are instance state that every call reuses, so one instance must
 * not run two fits at once.
 */
using System;
using System.Linq;

namespace MiraTo.D2Model
{
    public class ApproximateCircleCalculator
    {
        /// <summary>
        /// tBA holds Σx(x²+y²), Σy(x²+y²) and Σ(x²+y²). tBB is the symmetric normal matrix [[Σx²,
        /// Σxy, Σx], [Σxy, Σy², Σy], [Σx, Σy, n]].
        /// </summary>
        private double[] tBA = new double[3];
        private double[,] tBB = new double[3, 3];
        private double[,] inv = new double[3, 3];
        private double[] res = new double[3];

        /// <summary>
        /// Every failure sets cx, cy and cr to 0 and returns false. Example: the points (1,0),
        /// (0,1), (-1,0) and (0,-1) give tBB = diag(2, 2, 4) and tBA = (0, 0, 4), so res = (0, 0,
        /// 1) and the result is center (0, 0) with radius 1.
        /// </summary>
        public bool LeastSQMforArc( double[] pDataX, double[] pDataY, ref double cx, ref double cy, ref double cr )
        {
            // Points that all lie on one vertical or one horizontal line are rejected here. An
            // empty array makes Max throw before this test completes.
            if( pDataX.Max() == pDataX.Min() || pDataY.Max() == pDataY.Min() )
            {
                cx = 0;
                cy = 0;
                cr = 0;
                return false;
            }

            BaseMatrix( pDataX, pDataY, pDataX.Length );
            if( InverseMatrix3D() )
            {
                MultipleMatrix3D();
                // res is (a, b, c); completing the squares gives the center (a/2, b/2) and r² = c
                // + cx² + cy².
                cx = res[0] / 2;
                cy = res[1] / 2;
                cr = Math.Sqrt( res[2] + cx * cx + cy * cy );

                // A negative r² makes Math.Sqrt return NaN, and that is caught here.
                if((double.IsNaN(cx))||(double.IsNaN(cy))||(double.IsNaN(cr)))
                {
                    cx = 0;
                    cy = 0;
                    cr = 0;
                    return false;
                }
                return true;
            }
            else
            {
                cx = 0;
                cy = 0;
                cr = 0;
                return false;
            }

        }

        private void BaseMatrix( double[] pDataX, double[] pDataY, int n )
        {
            // The sums use +=, so they are reset first; otherwise a second call would add onto the
            // previous call's totals.
            Array.Clear( tBA, 0, tBA.Length );
            for( int i = 0; i < 3; i++ )
            {
                for( int j = 0; j < 3; j++ )
                {
                    tBB[i, j] = 0.0;
                }
            }

            for( int i = 0; i < n; i++ )
            {
                double tx = pDataX[i];
                double ty = pDataY[i];
                double tx2 = tx * tx;
                double ty2 = ty * ty;
                double txy = tx2 + ty2;
                tBA[0] += tx * txy;
                tBA[1] += ty * txy;
                tBA[2] += txy;

                double tyx = tx * ty;
                double txy2 = tyx;
                tBB[0, 0] += tx2;
                tBB[0, 1] += tyx;
                tBB[1, 0] += txy2;
                tBB[1, 1] += ty2;
                tBB[2, 0] += tx;
                tBB[2, 1] += ty;
            }
            tBB[0, 2] = tBB[2, 0];
            tBB[1, 2] = tBB[2, 1];
            tBB[2, 2] = n;
        }

        private bool InverseMatrix3D()
        {
            double d11, d12, d13, d21, d22, d23, d31, d32, d33;
            d11 = tBB[0, 0];
            d12 = tBB[0, 1];
            d13 = tBB[0, 2];
            d21 = tBB[1, 0];
            d22 = tBB[1, 1];
            d23 = tBB[1, 2];
            d31 = tBB[2, 0];
            d32 = tBB[2, 1];
            d33 = tBB[2, 2];
            double det = d11 * d22 * d33 - d11 * d23 * d32 + d21 * d13 * d32 - d21 * d12 * d33 + d31 * d12 * d23 - d31 * d13 * d22;
            bool nValue = false;
            // Only an exactly zero determinant is rejected.
            if( det != 0 )
            {
                inv[0, 0] = ( d22 * d33 - d23 * d32 ) / det;
                inv[0, 1] = ( d13 * d32 - d12 * d33 ) / det;
                inv[0, 2] = ( d12 * d23 - d13 * d22 ) / det;
                inv[1, 0] = ( d23 * d31 - d21 * d33 ) / det;
                inv[1, 1] = ( d11 * d33 - d13 * d31 ) / det;
                inv[1, 2] = ( d13 * d21 - d11 * d23 ) / det;
                inv[2, 0] = ( d21 * d32 - d22 * d31 ) / det;
                inv[2, 1] = ( d12 * d31 - d11 * d32 ) / det;
                inv[2, 2] = ( d11 * d22 - d12 * d21 ) / det;
                nValue = true;
            }

            return nValue;
        }

        private void MultipleMatrix3D()
        {
            res[0] = inv[0, 0] * tBA[0] + inv[0, 1] * tBA[1] + inv[0, 2] * tBA[2];
            res[1] = inv[1, 0] * tBA[0] + inv[1, 1] * tBA[1] + inv[1, 2] * tBA[2];
            res[2] = inv[2, 0] * tBA[0] + inv[2, 1] * tBA[1] + inv[2, 2] * tBA[2];
        }
    }
}
