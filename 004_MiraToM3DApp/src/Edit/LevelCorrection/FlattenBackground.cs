/*
 * Removes a tilt from a 16-bit height image by subtracting a reference plane from every sample.
 * The plane comes from LevelCorrectionBasePlane, built either from three chosen points and a peak
 * size or from the image alone. The plane is built lazily by the first call to IsAbleFlatten or
 * Correct. Correct samples the source by nearest neighbour, so the destination may be a different
 * size. Each result is clamped into the 16-bit range, and a base height is added so results stay
 * above the minimum.
 */
using System;
using System.Drawing;

using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
    /// <summary>
    /// 選択した点を 3 つ利用して高さデータの背景を直線化する
    /// </summary>
    internal class FlattenBackground
    {
        /// <summary>
        /// 補正元高さデータ
        /// </summary>
        private Dib srcHeightImage;

        /// <summary>
        /// 基本面を作成するのに利用する 3 点
        /// </summary>
        private Point[] points;

        /// <summary>
        /// ピークサイズ
        /// </summary>
        private int peekSize;

        /// <summary>
        /// Null until Initialize runs on the first IsAbleFlatten call, then reused by every later
        /// IsAbleFlatten and Correct.
        /// </summary>
        private LevelCorrectionBasePlane basePlane;

        #region // public メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcHeightImage">補正対象データ</param>
        public FlattenBackground(Dib srcHeightImage)
        {
            this.srcHeightImage = srcHeightImage;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcHeightImage">補正対象データ</param>
        /// <param name="pt1">面を作成するのに利用する 1 点目</param>
        /// <param name="pt2">面を作成するのに利用する 2 点目</param>
        /// <param name="pt3">面を作成するのに利用する 3 点目</param>
        /// <param name="peekSize">ピークサイズ</param>
        public FlattenBackground(Dib srcHeightImage, int peekSize, Point pt1, Point pt2, Point pt3)
            : this(srcHeightImage)
        {
            //データ成型
            this.points = new Point[]
            {
                pt1,
                pt2,
                pt3
            };

            // peekSize only reaches the plane builder when points were given, because Initialize
            // uses the plain Create overload otherwise.
            this.peekSize = peekSize;
        }

        /// <summary>
        /// 設定してある補正画像の背景を平坦化できるかどうかを判定する
        /// </summary>
        /// <returns>平坦化可能な場合は true</returns>
        public bool IsAbleFlatten()
        {
            // Lazy build: the plane is created only once for this instance, so changing the source
            // afterwards has no effect on it.
            if (this.basePlane == null)
            {
                this.Initialize();
            }
            // The height is solved by dividing by -C, so a zero C coefficient means no height can
            // be derived from the plane.
            return (this.basePlane.Plane.CoeffC != 0);
        }

        /// <summary>
        /// 平坦化を実行する
        /// </summary>
        /// <param name="_dest">平坦化の結果</param>
        /// <returns>平坦化時に、最低高さ（0）となるように全体に加えられた高さ。平坦化結果の各高さは、この値を減じて実際の高さを得る。</returns>
        public unsafe int Correct(Dib _dest)
        {
            // Correct refuses to run on a plane it could not solve, rather than dividing by zero.
            if (this.IsAbleFlatten() == false)
            {
                throw new System.InvalidOperationException();
            }

            // Maps destination indices to source indices; e.g. source height 1000 and destination
            // height 500 give ratioH 2, so destination row 10 reads source row 20.
            double ratioH = (double)this.srcHeightImage.Height / (double)_dest.Height;
            double ratioW = (double)this.srcHeightImage.Width / (double)_dest.Width;

            ushort* sp = (ushort*)(this.srcHeightImage.DibBits).ToPointer();
            ushort* dp = (ushort*)(_dest.DibBits).ToPointer();

            // 補正処理
            for (int i = 0; i < _dest.Height; i++)
            {
                int si = (int)(i * ratioH);
                // Rows are addressed from the end of the buffer (Height - 1 - index), in both
                // source and destination.
                ushort* inHeightImage = sp + (this.srcHeightImage.Height - 1 - si) * this.srcHeightImage.Width;
                ushort* outHeightImage = dp + (_dest.Height - 1 - i) * _dest.Width;

                for (int j = 0; j < _dest.Width; j++)
                {
                    int sj = (int)(j * ratioW);
                    ushort h1 = inHeightImage[sj];
                    // 平坦化は、基準面の平面式を利用する　※C + Ax + By = 0
                    double aveHeight = ((sj - this.basePlane.BasePoint.X) * this.basePlane.Plane.CoeffA)
                                       + ((si - this.basePlane.BasePoint.Y) * this.basePlane.Plane.CoeffB);
                    // Solves C·z + A·(x−x0) + B·(y−y0) = 0 for z, giving z = −(A·dx + B·dy)/C, and
                    // then adds the base point's Z; x and y are the source indices sj and si.
                    aveHeight /= -this.basePlane.Plane.CoeffC;
                    aveHeight += this.basePlane.BasePoint.Z;

                    // Example: h1 = 1200, plane height 1000.4, BaseHeight 50 gives (int)249.6 =
                    // 249.
                    int outheight = (int)(h1 - aveHeight + this.basePlane.BaseHeight);
                    // Clamped to the ushort maximum and to HeightData.MinValue before the
                    // narrowing cast, so values cannot wrap around.
                    if (outheight > 65535)
                    {
                        outheight = 65535;
                    }
                    else if (outheight < HeightData.MinValue)
                    {
                        outheight = HeightData.MinValue;
                    }
                    outHeightImage[j] = (ushort)outheight;
                }
            }

            // Callers subtract this offset from each output value to recover the true height
            // relative to the plane.
            return this.basePlane.BaseHeight;
        }
        #endregion

        #region プライベート メソッド

        private void Initialize()
        {
            this.basePlane = new LevelCorrectionBasePlane();

            // 平坦化の準備
            if (this.points == null)
            {
                // Without chosen points the plane builder works from the image alone.
                this.basePlane.Create(this.srcHeightImage, 1, 1);
            }
            else
            {
                this.basePlane.Create(this.srcHeightImage, 1, 1, this.points, this.peekSize);
            }
        }
        #endregion
    }
}
