using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// 高さ情報クラス
    /// </summary>
    public partial class HeightData : IDisposable, ICloneable
    {
        public static int MinValue = 0;
        /// <summary>
        /// Top of the 16-bit sample range held in the image.
        /// </summary>
        public const int MaxValue = ushort.MaxValue;

        #region Private Fields
        static readonly int[] Weight2 = new int[3]
        {
            17, 12, -3
        };
        static readonly int[] Weight4 = new int[5]
        {
            59, 54, 39, 14, -21
        };
        static readonly int[] Weight8 = new int[9]
        {
            43, 42, 39, 34, 27, 18, 7, -6, -21
        };
        static readonly int[] Weight12 = new int[13]
        {
            467, 462, 447, 422, 387, 342, 287, 222, 147, 62, -33, -138, -253
        };

        Dib m_dib;
        IntPtr m_smoothedData;
        #endregion

        #region Public Member Functions
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dibHeight">高さ情報イメージ</param>
        public unsafe HeightData(Dib dibHeight)
        {
            m_smoothedData = IntPtr.Zero;

            // A null image throws NullReferenceException, not ArgumentNullException.
            if (dibHeight == null)
            {
                throw (new NullReferenceException());
            }

            //変換済み形状データの保持
            if (dibHeight.ImageType != ImageTypes.Gray16 && dibHeight.ImageType != ImageTypes.Index16)
            {
                m_dib = (Dib)dibHeight.ToGRAY16();
            }
            else
            {
                m_dib = dibHeight;
            }

            // Local Allocate
            unsafe
            {
                // One ushort per pixel, e.g. 640×480 gives 614400 bytes. It is sized from the
                // possibly converted image, not the argument.
                m_smoothedData = new IntPtr(Module1.LocalAlloc(0, (ulong)(m_dib.Size.Height * m_dib.Size.Width * sizeof(ushort))));
            }
        }


        /// <summary>
        /// Frees the smoothed buffer, then disposes the image. Both fields are cleared, so a second
        /// call does nothing.
        /// </summary>
        private unsafe void DisposeHeightData()
        {
            if (m_smoothedData != IntPtr.Zero)
            {
                unsafe
                {
                    Module1.LocalFree(m_smoothedData.ToPointer());
                }
                m_smoothedData = IntPtr.Zero;
            }

            if (m_dib != null)
            {
                m_dib.Dispose();
                m_dib = null;
            }
        }

        /// <summary>
        /// 高さ情報データが変更された時にできるイベント
        /// </summary>
        public event System.EventHandler Change;
        /// <summary>
        /// 高さ情報データが変更された時に呼び出すメソッド
        /// </summary>
        /// <param name="value0"></param>
        /// <param name="value1"></param>
        protected void raise_Change(object value0, System.EventArgs value1)
        {
            var evt = this.Change;
            if (evt != null)
            {
                evt(value0, value1);
            }
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// 高さ情報データへのポインタ
        /// </summary>
        public IntPtr Data
        {
            get { return (m_dib.DibBits); }
        }
        /// <summary>
        /// 平滑化済み高さ情報データへのポインタ
        /// </summary>
        public IntPtr SmoothedData
        {
            get { return (m_smoothedData); }
        }

        /// <summary>
        /// 続合高さ情報のX方向のサイズ
        /// </summary>
        public int ImageWidth
        {
            get { return (m_dib.Width); }
        }
        /// <summary>
        /// 連合高さ情報のY方向のサイズ
        /// </summary>
        public int ImageHeight
        {
            get { return (m_dib.Height); }
        }
        /// <summary>
        /// 連合高さ情報のWidth l Height
        /// </summary>
        public Size ImageSize
        {
            get
            {
                return m_dib.Size;
            }
        }

        /// <summary>
        /// 高さ情報イメージ
        /// </summary>
        public Dib DibHeight
        {
            get { return (m_dib); }
        }
        /// <summary>
        /// 高さ情報イメージ(Bitmap)
        /// </summary>
        public Bitmap Bitmap
        {
            get { return m_dib.Bitmap; }
        }
        #endregion
        #region Public Member Functions(Smoothing Functions)

        /// <summary>
        /// 平滑化済み高さ情報の作成
        /// </summary>
        /// <param name="method">Smoothing method</param>
        /// <param name="dimensional">Smoothing dimensional</param>
        /// <param name="points">Until points refered in smoothing</param>
        /// <param name="progress">Call this function when required to update progress bar</param>
        /// <param name="cancelRequest">Call this function when requesting to cancel processing</param>
        /// <returns>Whether the source image is same size as that of region</returns>
        public bool MakeSmoothedData(SmoothingMethods method, SmoothingDimensionals dimensional, int points, Action<int> progress, CancelRequest cancelRequest)
        {
            // The smoothed result is written into the buffer allocated by the constructor.
            return Smooth(method, dimensional, points, m_smoothedData, progress, cancelRequest);
        }

        /// <summary>
        /// Replaces the heights with the result of the last MakeSmoothedData.
        /// </summary>
        public void ApplySmooth()
        {
            m_dib.CopyDibBits(m_smoothedData);
        }
        #endregion

        #region Public Member Functions(Accessing High information)

        /// <summary>
        /// 高さ情報の複製を返す
        /// </summary>
        public virtual object Clone()
        {
            // The clone owns a deep copy of the image and a freshly allocated smoothed buffer.
            // Smoothed contents are not copied.
            return new HeightData((Dib)m_dib.Clone());
        }
        /// <summary>
        /// 高さ情報と位置情報を返す
        /// </summary>
        /// <param name="rect">クリッピングの領域Rectangle構造体で定義 </param>
        public virtual HeightData GetClippingData(Rectangle rect)
        {
            // Like Clone, the result owns a new image and a new smoothed buffer. The smoothed
            // contents of this object are not carried over.
            return new HeightData(m_dib.GetClippingData(rect));
        }

        /// <summary>
        /// 騷k8 高さ情報と位置情報を返す
        /// </summary>
        /// <param name="size">騷k8データのサイズを Size 構造体で定義 </param>
        public virtual HeightData GetResizeData(Size size)
        {
            return new HeightData(Utility.D3Utility.Resize(m_dib, size));
        }
        /// <summary>
        /// 高さ情報取得
        /// </summary> 
        /// <param name="pt">高さ情報を抽出するピクセルの位置を Point 構造体で定義 </param>
        /// <returns></returns> 
        public int GetHeight(Point pt)
        {
            return GetHeight(pt.X, pt.Y);
        }

        /// <summary>
        /// 高さ情報取得 
        /// </summary> 
        /// <param name="x">高さ情報を抽出するピクセルの X 座標 </param>
        /// <param name="y">高さ情報を抽出するピクセルの Y 座標 </param>
        public int GetHeight(int x, int y)
        {
            // Coordinates are checked by Dib.GetPixel, which throws ArgumentOutOfRangeException
            // outside the image.
            return m_dib.GetPixel(x, y, Dib.Plane.Gray);
        }

        /// <summary>
        /// 高さ情報設定 
        /// </summary> 
        /// <param name="h">半導体工程における高さ情報 </param> 
        /// <param name="pt">半導体工程における高さ情報を設定するピクセルの位置を Point 構造体で定義 </param>
        public void SetHeight(int h, Point pt)
        {
            SetHeight(h, pt.X, pt.Y);
        }

        /// <summary>
        /// 高さ情報設定 
        /// </summary> 
        /// <param name="h">半導体工程における高さ情報</param> 
        /// <param name="x">半導体工程における高さ情報を設定するピクセルの X 座標 </param> 
        /// <param name="y">半導体工程における高さ情報を設定するピクセルの Y 座標 </param>
        public void SetHeight(int h, int x, int y)
        {
            m_dib.SetPixel(x, y, Dib.Plane.Gray, h);
        }

        /// <summary>
        /// 割線情報を返す（起点指定）
        /// </summary>
        /// <param name="ptStart">起点を Point 構造体で定義 </param>
        /// <param name="ptEnd">終点を Point 構造体で定義 </param>
        public SectionData GetSectionData(Point ptStart, Point ptEnd)
        {
            return m_dib.GetSectionData(ptStart, ptEnd);
        }
        /// <summary>
        /// 割線情報を返す（起点指定
        /// </summary>
        /// <param name="x1">線分の始点の X 座標 </param>
        /// <param name="y1">線分の始点の Y 座標 </param>
        /// <param name="x2">線分の終点の X 座標 </param>
        /// <param name="y2">線分の終点の Y 座標 </param>
        public SectionData GetSectionData(int x1, int y1, int x2, int y2)
        {
            return m_dib.GetSectionData(x1, y1, x2, y2);
        }
        #endregion

        #region Virtual Member Functions(Accessing High information)

        /// <summary>
        /// 高さ情報の走査方向を反転する
        /// </summary>
        public virtual void InvertScanDirection()
        {
            // After Dispose the image field is null and this does nothing.
            m_dib?.InvertScanDirection();
        }

        /// <summary>
        ///高さ情報と位置情報の変更通知
        /// </summary>
        public virtual void EndUpdate()
        {
            EventArgs e = System.EventArgs.Empty;
            EventHandler evt;

            // 変更があったことを指示する。
            evt = Change;
            if (evt != null)
            {
                evt(this, e);
            }
        }
        /// <summary>
        ///データをコピーする
        /// </summary>
        /// <param name="srcData">コピー元</param>
        public virtual void Copy(HeightData srcData)
        {
            // Only the source's pixel pointer is passed on. This method compares neither size nor
            // type.
            IntPtr pt = srcData.m_dib.DibBits;
            m_dib.CopyDibBits(pt);
        }
        /// <summary>
        ///高さ情報イメージをビットマップイメージにコピーする
        /// </summary>
        /// <param name="destImage">高さ情報イメージのコピーされたビットマップイメージ</param>
        /// <param name="srcRect">原画像を含む矩形</param>
        /// <param name="destRect">高さ情報イメージの含まれる矩形</param>
        public void CopyDibToBitmap(Bitmap destImage, Rectangle srcRect, Rectangle destRect)
        {
            m_dib.CopyToBitmap(destImage, srcRect, destRect);
        }

        /// <summary>
        /// 高さ情報イメージが変更されたときに呼ばれる
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Data that is event-specific</param>
        void Dib_Change(object sender, EventArgs e)
        {
            // Re-raises the image's change with this HeightData as sender.
            EventArgs eNew = System.EventArgs.Empty;
            EventHandler evt;

            // 変更があったことを指示する。
            evt = Change;
            if (evt != null)
            {
                evt(this, eNew);
            }
        }
        #endregion
        #region Protected Member Functions

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeHeightData();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
